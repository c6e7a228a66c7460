/*
 * Reads the commodity tree bookmarks from the user database into a list view, one row per
 * bookmark, with its creation date shown as the note. A tap hands the bookmark's position index to
 * SelectCallBack and then dismisses the dialog. A long tap asks for confirmation, deletes the row
 * by its _id and reloads the whole list, so the adapter and _bookmarks always come from the same
 * query. Read and delete errors are shown as toasts instead of being thrown, and a failed read
 * leaves an empty list with the empty-state text visible.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using ru.meldenix.customs.handbook.Adapters;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.Utils;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace ru.meldenix.customs.handbook.Fragments
{
    /// <summary>
    /// The commodity code bookmarks, latest first. A tapped bookmark is handed to SelectCallBack,
    /// which opens the tree at it, and the dialog closes; a long tap offers to delete it.
    /// </summary>
    public class ViewBookmarksDialogFragment : ResizesibleDialogFragmentCommon, AdapterView.IOnItemClickListener,
        AdapterView.IOnItemLongClickListener, Toolbar.IOnMenuItemClickListener
    {
        #region Nested types

        /// <summary>
        /// The opener implements this interface; it receives the bookmark's stored PositionIndex,
        /// not its row id.
        /// </summary>
        public interface IOnSelectCallBack
        {
            void OnSelectBookmark(string index);
        }

        /// <summary>
        /// Uses the item layout that has a note field, which the base view holder does not cover.
        /// </summary>
        private class BookmarksAdapter : AdapterQualifierCommon
        {
            public BookmarksAdapter(Context context, List<CommonQualifierModel> bookmarks) : base(context, bookmarks, true)
            {
            }

            protected override int QualifierItemID => Resource.Layout.QualifierItemWC;

            /// <summary>
            /// The base creates holders through this method, so returning the nested holder is what
            /// lets ShowData cast the tag and fill Note.
            /// </summary>
            protected override AdapterQualifierCommon.ViewHolder CreateNewViewHolder(View convertView) => new ViewHolder
            {
                NextIcon = convertView.FindViewById<TextView>(Resource.Id.IconItemNext),
                Code = convertView.FindViewById<TextView>(Resource.Id.innerCode),
                Text = convertView.FindViewById<TextView>(Resource.Id.innerText),
                Note = convertView.FindViewById<TextView>(Resource.Id.innerNote)
            };

            /// <summary>
            /// The cast to TnvedBookmarksQualifierModel holds because ShowBookmarks fills the list
            /// only from that query.
            /// </summary>
            protected override void ShowData(AdapterQualifierCommon.ViewHolder tag, CommonQualifierModel model)
            {
                base.ShowData(tag, model);
                ((ViewHolder)tag).Note.Text = ((TnvedBookmarksQualifierModel)model).CreateDate.ToString(CommonConstants.DateTimeFormat);
            }

            private new class ViewHolder : AdapterQualifierCommon.ViewHolder
            {
                public TextView Note;
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// The query filters on this value, so only bookmarks stored for this table name appear.
        /// </summary>
        private const string BookmarksTableName = "TnvedHead";
        private ListView _bookmarksView;
        private TextView _emptyView;
        /// <summary>
        /// This is the same list the adapter holds, and list positions index into it, so it is
        /// always replaced together with the adapter.
        /// </summary>
        private List<CommonQualifierModel> _bookmarks;

        #endregion

        #region Properties

        public IOnSelectCallBack SelectCallBack { get; set; }

        private static GlobalObjs Globals => ApplicationCommon.Globals;

        #endregion

        #region Lifecycle

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            // The style is set before the base builds the dialog, because a DialogFragment style
            // only applies to dialogs created after it is set.
            SetStyle(StyleNoFrame, Resource.Style.AppDialogTheme);
            return base.OnCreateDialog(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater layoutInflater, ViewGroup viewGroup, Bundle bundle)
        {
            var view = layoutInflater.Inflate(Resource.Layout.dialog_bookmarks, viewGroup, false);
            var toolbar = view.FindViewById<Toolbar>(Resource.Id.toolbar);
            toolbar.Title = "Закладки";
            toolbar.InflateMenu(Resource.Menu.dlg_toolbar_menu);
            toolbar.SetOnMenuItemClickListener(this);
            _emptyView = view.FindViewById<TextView>(Resource.Id.bookmarksEmpty);
            _bookmarksView = view.FindViewById<ListView>(Resource.Id.bookmarksList);
            _bookmarksView.OnItemClickListener = this;
            _bookmarksView.OnItemLongClickListener = this;
            // The list is loaded after the listeners are attached, and again each time the view is
            // created.
            ShowBookmarks();
            return view;
        }

        #endregion

        #region Actions

        private void ShowBookmarks()
        {
            try
            {
                // The title column is aliased as code to match the model's property, and rows come
                // in ordernumber order. They are converted to the base type so the shared adapter
                // can take the list.
                _bookmarks = Globals.UserData.Query<TnvedBookmarksQualifierModel>(
                    "select _id,title as code,name,ordernumber,positionindex,createdate from bookmarks where tablename=? order by ordernumber",
                    BookmarksTableName).ConvertAll(x => (CommonQualifierModel)x);
            }
            catch (Exception e)
            {
                // An empty list keeps the adapter and the position checks working after a failed
                // read.
                _bookmarks = new List<CommonQualifierModel>();
                Tools.ShowToast(Activity, $"Ошибка чтения закладок {e.Message}!", 4);
            }
            _bookmarksView.Adapter = new BookmarksAdapter(Activity, _bookmarks);
            _emptyView.Visibility = _bookmarks.Any() ? ViewStates.Gone : ViewStates.Visible;
        }

        public void OnItemClick(AdapterView parent, View view, int position, long id)
        {
            // Positions outside _bookmarks are ignored instead of indexing past the list.
            if (position < 0 || position >= _bookmarks.Count)
                return;
            // With no callback set, the dialog still closes.
            SelectCallBack?.OnSelectBookmark(((TnvedBookmarksQualifierModel)_bookmarks[position]).PositionIndex);
            Dismiss();
        }

        public bool OnItemLongClick(AdapterView parent, View view, int position, long id)
        {
            if (position < 0 || position >= _bookmarks.Count)
                return false;
            // The bookmark is captured now, so confirming deletes the row that was long-tapped
            // even if the list has been reloaded in the meantime.
            var bookmark = _bookmarks[position];
            new AlertDialog.Builder(Activity, Tools.AlertDialogColorTheme())
                .SetIconAttribute(Android.Resource.Attribute.AlertDialogIcon)
                .SetTitle(Resource.String.attention)
                .SetMessage($"Удалить закладку {bookmark._Title}?")
                .SetPositiveButton(Resource.String.OK, (sender, e) => DeleteBookmark(bookmark))
                .SetNegativeButton(Resource.String.Cancel, (sender, e) => { })
                .Show();
            // Returning true consumes the long tap, so no ordinary item click follows it.
            return true;
        }

        private void DeleteBookmark(CommonQualifierModel bookmark)
        {
            try
            {
                // The row is deleted by its _id, not by its list position.
                Globals.UserData.Execute("delete from bookmarks where _id=?", bookmark._id);
            }
            catch (Exception e)
            {
                Tools.ShowToast(Activity, $"Ошибка при удалении закладки {e.Message}!", 4);
            }
            // The list is reloaded even after a failed delete, so it shows what the database
            // actually holds.
            ShowBookmarks();
        }

        public bool OnMenuItemClick(IMenuItem item)
        {
            // Only dlgCancel closes the dialog, but every menu item is reported as handled.
            if (item.ItemId == Resource.Id.dlgCancel)
                Dismiss();
            return true;
        }

        #endregion
    }
}
