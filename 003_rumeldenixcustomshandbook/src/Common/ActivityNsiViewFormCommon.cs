/*
 * Shows one record of a reference table read-only. OnCreate reads a qualifier type and a record id
 * from the intent extras and picks the matching model description. SelectData then loads the row,
 * and OnCreate walks the model's field list. For each field with a same-named property on the row,
 * it adds either a label/value block or a disabled checkbox to the container. The layout
 * parameters and inflater are built before that loop because the two view-building helpers read
 * them.
 */
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using ru.meldenix.customs.handbook.CustomsTools;
using ru.meldenix.customs.handbook.Fonts;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.SQLite;
using ru.meldenix.customs.handbook.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ru.meldenix.customs.handbook.Common
{
    public abstract class ActivityNsiViewFormCommon : SimpleAppCompatActivity
    {
        public const string NsiQualifierTypeOption = "NsiQualifierType";
        public const string NsiRecordIdOption = "NsiRecordId";
        protected int _id;
        private int _margins = 0;
        private EditViewQualifierModel _model;
        private Rect _bounds;
        private Point _dspsize;
        private LinearLayout _contaner;
        private LinearLayout.LayoutParams _params;
        private LinearLayout.LayoutParams _titleParams;
        private LinearLayout.LayoutParams _textParams;
        private LayoutInflater _inflater;

        /// <summary>
        /// Builds a closed generic Query&lt;T&gt; for the model's runtime row type and invokes it
        /// on Globals.NsiData. It uses the model's SQL, or else a select by _id, and always binds
        /// the single argument _id. Any exception is turned into null, so a failed query and an
        /// empty result both end in the same ArgumentException naming the model title.
        /// </summary>
        protected virtual BaseQualifierModel SelectData()
        {
            IList records;
            try
            {
                // Reflection is needed because the row type comes from _model.DataModelType only
                // at runtime, so Query<T> cannot be written directly.
                records = (IList)typeof(SQLiteConnection)
                  .GetMethod("Query", new[] { typeof(string), typeof(object[]) })
                  .MakeGenericMethod(_model.DataModelType)
                  .Invoke(Globals.NsiData, new object[] {
                      string.IsNullOrEmpty(_model.SQL) ? "select * from " + _model.DataBaseName + " where _id=?" : _model.SQL,
                      new object[]{_id} });
            }
            catch
            {
                records = null;
            }

            if (records == null || records.Count == 0)
            {
                throw new ArgumentException($"Ошибка чтения \"{_model.Title}\"");
            }
            // Only the first row is used, even if the query returns several.
            return (BaseQualifierModel)records[0];
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.activity_nsi_view_form);
            _contaner = FindViewById<LinearLayout>(Resource.Id.container);

            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            if (Intent.Extras != null)
            {
                int type = Intent.Extras.GetInt(NsiQualifierTypeOption);
                _model = EditViewQualifierModels.Models[type];
                _id = Intent.Extras.GetInt(NsiRecordIdOption);
            }
            else
            {
                throw new ArgumentException($"Не переданы параметры для просмотра записи \"{_model?.Title}\"");
            }
            Title = _model.Title;

            // Must run after _model and _id are assigned, since SelectData reads both.
            var data = SelectData();

            _bounds = new Rect();
            _dspsize = Tools.GetWindowSize();
            _inflater = (LayoutInflater)GetSystemService(Android.Content.Context.LayoutInflaterService);
            // _margins starts as a 3dp outer margin. Later the 14dp text margin is added and the
            // sum doubled: with 3dp = 3 px and 14dp = 14 px this gives (3 + 14) * 2 = 34.
            _margins = (int)Tools.DpToPx(3);
            // Shared by every block and checkbox; the vertical margins of 5 are raw pixels, not
            // dp.
            _params = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            _params.SetMargins(_margins, 5, _margins, 5);
            _titleParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            var paddingHorizontal1 = (int)Tools.DpToPx(7);
            _titleParams.SetMargins(paddingHorizontal1, 2, paddingHorizontal1, 2);
            _textParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            var paddingHorizontal2 = (int)Tools.DpToPx(14);
            _textParams.SetMargins(paddingHorizontal2, 2, paddingHorizontal2, 2);
            _margins += paddingHorizontal2;
            _margins *= 2;

            // Properties are matched to field names ignoring case; a field with no matching
            // property, or of a type not handled below, produces no view.
            var props = data.GetType().GetProperties();
            foreach (var field in _model.Fields)
            {
                var prop = props.FirstOrDefault(x => x.Name.Equals(field.FieldName, StringComparison.OrdinalIgnoreCase));
                if (prop != null)
                {
                    object value = prop.GetValue(data);
                    if (_model.DataBaseName.Equals("OKPD2", StringComparison.OrdinalIgnoreCase))
                    {
                        // For OKPD2 the comma-separated TNVED codes are each formatted by
                        // GoodsCodeTypographicView, trimmed at the end and rejoined with ", ". An
                        // empty value skips the field entirely.
                        if (field.FieldName.Equals("TnvedCodes"))
                        {
                            if (string.IsNullOrEmpty((string)value)) continue;
                            value = ((string)value).Split(',').Select(x => CustomsRuleLibrary.GoodsCodeTypographicView(x, false).TrimEnd()).Aggregate((string prev, string cur) => prev + ", " + cur);
                        }
                        else if (field.FieldName.Equals("Note") && !string.IsNullOrEmpty((string)value))
                        {
                            // Carriage returns become newlines so the note breaks into lines; a
                            // "\r\n" pair becomes two newlines.
                            value = ((string)value).Replace('\r', '\n');
                        }
                    }

                    if (prop.PropertyType == typeof(string))
                    {
                        // A null string is shown as an empty value, not omitted.
                        СreateTextBlock(field.Title, value != null ? (string)value : string.Empty);
                    }
                    else if (prop.PropertyType == typeof(DateTime))
                    {
                        // A date counted as empty by the Empty() extension is shown blank; others
                        // use CommonConstants.DateFormat.
                        СreateTextBlock(field.Title, value != null && !((DateTime)value).Empty() ? ((DateTime)value).ToString(CommonConstants.DateFormat) : string.Empty);
                    }
                    else if (prop.PropertyType == typeof(int) || prop.PropertyType == typeof(double))
                    {
                        // With NumberFormat "F2", a double 3.14159 becomes "3.14", using the
                        // current culture's decimal separator. Without a format the default
                        // ToString is used.
                        var str = string.IsNullOrEmpty(field.NumberFormat) ? value.ToString() : prop.PropertyType == typeof(int) ? ((int)value).ToString(field.NumberFormat) : ((double)value).ToString(field.NumberFormat);
                        СreateTextBlock(field.Title, str);
                    }
                    else if (prop.PropertyType == typeof(bool))
                    {
                        // Booleans become a disabled checkbox instead of a text block.
                        CreateCheckBox(field.Title, Convert.ToBoolean(value));
                    }
                }
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Android.Resource.Id.Home)
            {
                // Routes the Up arrow through the back dispatcher so it behaves like the system
                // Back.
                OnBackPressedDispatcher.OnBackPressed();
                return true;
            }
            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// Adds a vertical pair to the container: a 16sp medium-italic label and an 18sp condensed
        /// ellipsizing value. The pair uses _titleParams, _textParams and _params, and is followed
        /// by an inflated separator line.
        /// </summary>
        private void СreateTextBlock(string label, string text)
        {
            var container = new LinearLayout(this);
            container.Orientation = Orientation.Vertical;

            var tv1 = new RobotoTextView(this) { Text = label };
            tv1.SetTextSize(Android.Util.ComplexUnitType.Sp, 16);
            // The context-taking SetTextAppearance overload serves API levels below 23. The
            // typeface is set afterwards so the Roboto face replaces any typeface the style
            // carries.
            if ((int)Build.VERSION.SdkInt < 23)
            {
                tv1.SetTextAppearance(this, Resource.Style.TextNormal);
            }
            else
            {
                tv1.SetTextAppearance(Resource.Style.TextNormal);
            }
            tv1.Typeface = tv1.GetRoboto(CustomRobotoTextView.FontType.MediumItalic);
            container.AddView(tv1, _titleParams);

            var tv2 = new RobotoEllipsizingTextView(this) { Text = text };
            tv2.SetTextSize(Android.Util.ComplexUnitType.Sp, 18);
            if ((int)Build.VERSION.SdkInt < 23)
            {
                tv2.SetTextAppearance(this, Resource.Style.TextLarge);
            }
            else
            {
                tv2.SetTextAppearance(Resource.Style.TextLarge);
            }
            tv2.Typeface = tv2.GetRoboto(CustomRobotoTextView.FontType.Condensed);
            container.AddView(tv2, _textParams);

            _contaner.AddView(container, _params);

            // Inflated without a parent, so it takes the container's default layout parameters
            // when added.
            var line = _inflater.Inflate(Resource.Layout.form_line, null, false);
            _contaner.AddView(line);
        }

        /// <summary>
        /// Read-only display of a boolean. The static GetRoboto is used because CheckBox is not a
        /// Roboto view.
        /// </summary>
        private void CreateCheckBox(string label, bool isChecked)
        {
            var cb = new CheckBox(this) { Checked = isChecked, Enabled = false, Text = label };
            cb.SetTextSize(Android.Util.ComplexUnitType.Sp, 18);
            if ((int)Build.VERSION.SdkInt < 23)
            {
                cb.SetTextAppearance(this, Resource.Style.TextLarge);
            }
            else
            {
                cb.SetTextAppearance(Resource.Style.TextLarge);
            }
            cb.Typeface = CustomRobotoTextView.GetRoboto(cb.Context, CustomRobotoTextView.FontType.Condensed);
            _contaner.AddView(cb, _params);
        }
    }
}
