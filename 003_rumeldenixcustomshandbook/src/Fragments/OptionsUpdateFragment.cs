/*
 * Lets the user pick a database update mode from a spinner, keeps it as a pending value, and
 * stores it in Options on Completed. The spinner position and the DataBaseUpdateFlags value are
 * converted both ways: the position becomes a flag on selection, and the flag's integer is used as
 * the adapter index when the text is shown. The order of the enum and the options_update_mode
 * array must therefore match. Choosing a mode can also start an update job right away, before
 * Completed runs.
 */
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Android.Widget;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Update;
using ru.meldenix.customs.handbook.Utils;
using ru.meldenix.customs.handbook.Views;
using static Android.Widget.AdapterView;

namespace ru.meldenix.customs.handbook.Fragments
{
    internal class OptionsUpdateFragment : OptionsBaseFragment
    {
        private const string UpdateModeKey = "updateModeKey";

        private CustomSpinner _updateMode;
        DataBaseUpdateFlags _updateModeValue;

        public static OptionsUpdateFragment NewInstance()
        {
            return new OptionsUpdateFragment();
        }

        public override View OnCreateView(LayoutInflater layoutInflater, ViewGroup viewGroup, Bundle bundle)
        {
            View view = layoutInflater.Inflate(Resource.Layout.fragment_options_update, viewGroup, false);

            _updateMode = view.FindViewById<CustomSpinner>(Resource.Id.odUpdateMode);
            // The handler is attached before the adapter is set, so any selection event raised
            // during setup is also handled. The inequality check in the handler makes such an
            // event harmless when the value is unchanged.
            _updateMode.ItemSelected += updateMode_ItemSelected;
            ArrayAdapter adapter = ArrayAdapter.CreateFromResource(Activity, Resource.Array.options_update_mode, Resource.Layout.adapter_center_centersmall);
            _updateMode.Adapter = adapter;
            _updateMode.DialogIncreaseDP = 8;
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            if (savedInstanceState != null)
            {
                _updateModeValue = (DataBaseUpdateFlags)savedInstanceState.GetInt(UpdateModeKey, (int)Options.DataBaseUpdateMode);
            }
            else
            {
                _updateModeValue = Options.DataBaseUpdateMode;
            }
            // Casts the flag straight to an adapter position. For example, ufAny must sit at index
            // 1 to match the mapping in updateMode_ItemSelected.
            _updateMode.SpinnerText = ((ArrayAdapter)_updateMode.Adapter).GetItem((int)_updateModeValue).ToString();
        }

        public override void OnConfigurationChanged(Configuration newConfig)
        {
            // The spinner's popup is removed on configuration changes and on pause, so it does not
            // outlive the layout it was shown over.
            _updateMode.RemovePopup();
            base.OnConfigurationChanged(newConfig);
        }

        public override void OnPause()
        {
            _updateMode.RemovePopup();
            base.OnPause();
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            outState.PutInt(UpdateModeKey, (int)_updateModeValue);
        }

        private void updateMode_ItemSelected(object sender, ItemSelectedEventArgs e)
        {
            // Any position above 1 maps to ufWiFi.
            DataBaseUpdateFlags value = e.Position == 0 ? DataBaseUpdateFlags.ufNone : e.Position == 1 ? DataBaseUpdateFlags.ufAny : DataBaseUpdateFlags.ufWiFi;
            if (_updateModeValue != value)
            {
                _updateModeValue = value;
                // Choosing "none" shows a five-unit warning toast and stops, with no job
                // scheduled.
                if (_updateModeValue == DataBaseUpdateFlags.ufNone)
                {
                    Tools.ShowToast(Activity, "Не рекомендуется полностью отключать обновление! Таможенная нормативно-справочная информация очень динамична и быстро устаревает", 5);
                    return;
                }
                // Moving away from a stored "none" mode starts the update job immediately, because
                // the stored mode is still "none" until Completed writes the new one.
                if (Options.DataBaseUpdateMode == DataBaseUpdateFlags.ufNone)
                {
                    UpdateCommon.RunUpdateJob(false);
                    return;
                }
            }
        }

        public override void Completed()
        {
            // Writes the pending mode whether or not it changed.
            Options.DataBaseUpdateMode = _updateModeValue;
        }
    }
}
