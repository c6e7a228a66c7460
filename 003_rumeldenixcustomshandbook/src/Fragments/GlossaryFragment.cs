/*
 * Shows one glossary page as an animated expandable list and lets a numeric entry jump into the
 * Tnved tree. OnCreate hands the page position and ready callback to GlossaryViewModel, and
 * OnViewCreated starts Select. OnReady then takes the page's DataSet, restores the selection from
 * the hosting GlossaryActivity and swaps the progress wheel for the list. QueryTextChange filters
 * the loaded groups and their children, and returns to the full list when the query is cleared.
 * Click handlers pass a row's title to BranchTnved, which opens or returns the matching Tnved
 * node.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Core.View;
using AndroidX.Core.Widget;
using ru.meldenix.customs.handbook.Adapters;
using ru.meldenix.customs.handbook.Common;
using static ru.meldenix.customs.handbook.Common.Options;
using ru.meldenix.customs.handbook.DataBase;
using ru.meldenix.customs.handbook.Dialogs;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.Utils;
using ru.meldenix.customs.handbook.ViewModels;
using ru.meldenix.customs.handbook.Views;
using static ru.meldenix.customs.handbook.Common.GlossaryCommon;
using static ru.meldenix.customs.handbook.Common.JavaObjectConvertExtensions;
using static ru.meldenix.customs.handbook.Common.TreeViewContentCommon;

namespace ru.meldenix.customs.handbook.Fragments
{
    public class GlossaryFragment : RetainedFragment, GlossaryViewModel.IOnReadyCallBack
        , ExpandableListView.IOnChildClickListener, AdapterView.IOnItemLongClickListener
    {
        private const string PositionKey = "positionKey";

        #region Protected Fields
        protected override Type ViewModelType => typeof(GlossaryViewModel);
        #endregion
        /// <summary>
        /// Index into GlossaryPages. It is set by NewInstance and restored from the saved bundle
        /// after recreation.
        /// </summary>
        private int _position;

        private ProgressWheel _progress;
        /// <summary>
        /// _treeDataList is the page's full dataset. _currentDataList is what the list shows:
        /// either that same list or the filtered clones from QueryTextChange.
        /// </summary>
        private List<ApuGroupItem> _treeDataList;
        private List<ApuGroupItem> _currentDataList;
        private AnimatedExpandableListView _glossaryListView;
        /// <summary>
        /// Index taken from the activity in OnReady, used to pick the group and child to select.
        /// </summary>
        private string _selectedIndex;

        private GlossaryViewModel _glossaryModel => (GlossaryViewModel)_commonViewModel;

        public static GlossaryFragment NewInstance(int position)
        {
            var fragment = new GlossaryFragment { _position = position };
            return fragment;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            if (savedInstanceState != null)
            {
                // Falls back to the value NewInstance set when the bundle lacks the key.
                _position = savedInstanceState.GetInt(PositionKey, _position);
            }
            // The callback and page position are given to the model here, before OnViewCreated
            // calls Select.
            _glossaryModel.ReadyCallBack = this;
            _glossaryModel.Position = _position;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var viewPage = inflater.Inflate(Resource.Layout.glossary_viewpage_fragment, container, false);
            _progress = viewPage.FindViewById<ProgressWheel>(Resource.Id.glossary_progress);
            // The wheel spins until OnReady hides it and reveals the list.
            _progress.SpinSpeed = 5;
            _progress.Spin();

            _glossaryListView = viewPage.FindViewById<AnimatedExpandableListView>(Resource.Id.lstGlossary);
            _glossaryListView.SetOnChildClickListener(this);
            _glossaryListView.OnItemLongClickListener = this;
            _glossaryListView.SetGroupIndicator(null);
            _glossaryListView.SetOnGroupClickListener(new GlossaryListViewGroupClickListener(this));
            // Places the group indicator in the last 50 dp of the window width. Devices below API
            // 18 lack the relative variant, so the absolute one is used there.
            int width = Tools.GetWindowSize().X;
            var delta = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 50, Resources.DisplayMetrics);
            if (((int)Build.VERSION.SdkInt) < 18)
            {
                _glossaryListView.SetIndicatorBounds(width - delta, width);
            }
            else
            {
                _glossaryListView.SetIndicatorBoundsRelative(width - delta, width);
            }
            ViewCompat.SetElevation(viewPage, 50f);
            return viewPage;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            _glossaryModel.Select();
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            outState.PutInt(PositionKey, _position);
        }

        public override void OnDestroy()
        {
            // Releases the model only when the activity is really finishing, not when it is
            // recreated for a configuration change.
            if (this.Activity.IsFinishing)
            {
                _glossaryModel.OnDestroy();
            }
            base.OnDestroy();
        }

        /// <summary>
        /// Returns the first group whose trimmed index is a prefix of the trimmed selected index,
        /// or -1. For example, selected " 0101" matches a group "01" before any later group is
        /// checked.
        /// </summary>
        protected int SelectGropPosition
        {
            get
            {
                if (!string.IsNullOrEmpty(_selectedIndex))
                {
                    for (int i = 0; i < _treeDataList.Count(); i++)
                    {
                        if (_selectedIndex.TrimStart().StartsWith(_treeDataList[i].Index.TrimStart()))
                        {
                            return i;
                        }
                    }
                }
                return -1;
            }
        }

        /// <summary>
        /// Returns the child position whose index equals the selected index exactly, or -1. It only
        /// searches when the trimmed selected index is longer than five characters and the group
        /// has children. Children not loaded yet are first filled from GlossaryContent, and the
        /// group keeps them afterwards.
        /// </summary>
        protected int SelectPosition(ApuGroupItem group)
        {
            if (!string.IsNullOrEmpty(_selectedIndex) && _selectedIndex.TrimStart().Length > 5
                    && group.HasChilds)
            {
                if (group.HasChilds && !group.Items.Any())
                {
                    foreach (var item in GlossaryContent.GetGlossaryQualifierLeveList(group.Index))
                    {
                        ApuChildItem child = new ApuChildItem { Title = item.Title, Name = item.Name, Detail = item.DetailName, Index = item.Index };
                        group.Items.Add(child);
                    }
                }
                for (int i = 0; i < group.Items.Count(); i++)
                {
                    if (group.Items[i].Index == _selectedIndex)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        #region IGlossaryModelEvent

        public void OnReady()
        {
            // Only the reference read is locked; later reads of the list happen outside the lock.
            lock (GlossaryPages[_position].LockAccess)
            {
                _treeDataList = GlossaryPages[_position].DataSet;
            }
            _currentDataList = _treeDataList;
            // The hosting activity must be a GlossaryActivity, or the cast throws.
            _selectedIndex = ((GlossaryActivity)Activity).SelectedIndex;
            int groppPosition = SelectGropPosition;
            int position = -1;
            if (groppPosition >= 0)
            {
                position = SelectPosition(_treeDataList[groppPosition]);
            }
            // The adapter gets the chosen group and child positions, with -1 meaning none.
            var adapter = new GlossaryListViewAdapter(Activity, _treeDataList, groppPosition, position);
            _glossaryListView.SetAdapter(adapter);
            if (groppPosition >= 0)
            {
                if (position >= 0)
                {
                    // The child is expanded and selected by a runnable posted 100 ms later, after
                    // the new adapter has been set. With no child match, only the group is
                    // selected.
                    _glossaryListView.PostDelayed(new ChildItemSelectRunnable(this, groppPosition, position), 100);
                }
                else
                {
                    _glossaryListView.SetSelectedGroup(groppPosition);
                }
            }
            _progress.StopSpinning();
            _progress.Visibility = ViewStates.Gone;
            _glossaryListView.Visibility = ViewStates.Visible;
        }

        public void QueryTextChange(string queryText)
        {
            // A null _treeDataList means OnReady has not run yet, so queries are ignored.
            if (_treeDataList == null)
            {
                return;
            }
            if (string.IsNullOrEmpty(queryText))
            {
                // Before restoring the full list, finds the group whose index prefixes the first
                // shown item's index, so the list returns to where the filtered view was. This
                // only happens when a shorter, non-empty filtered list is showing.
                var index = -1;
                if (_currentDataList != null && _currentDataList.Count < _treeDataList.Count && _currentDataList.Count > 0)
                {
                    string localSearchIndex = _currentDataList[0].Index.TrimStart();
                    for (int i = 0; i < _treeDataList.Count; i++)
                    {
                        if (localSearchIndex.StartsWith(_treeDataList[i].Index.TrimStart()))
                        {
                            index = i;
                            break;
                        }
                    }
                }
                _currentDataList = _treeDataList;
                _glossaryListView.SetAdapter(new GlossaryListViewAdapter(Activity, _treeDataList, false));
                if (index >= 0)
                {
                    _glossaryListView.SetSelectedGroup(index);
                }
            }
            else
            {
                // Spaces are dropped only when what remains is a number, so "01 01" searches
                // "0101" while word queries keep their spaces.
                if (queryText.Replace(" ", string.Empty).IsNumber())
                {
                    queryText = queryText.Replace(" ", string.Empty);
                }
                // Keeps groups whose own lowercased text, or any child's lowercased text, contains
                // the query. Each match is cloned before its children are trimmed.
                List<ApuGroupItem> resultList = _treeDataList.Where((dataModel, i) =>
                    dataModel.ToString().ToLower().Contains(queryText)
                        || dataModel.Items.FirstOrDefault((childModel) => childModel.ToString().ToLower().Contains(queryText)) != null)
                    .Select((x) => x.Clone() as ApuGroupItem).ToList();
                // In groups matched only through children, removes the children that lack the
                // query. It iterates backwards so RemoveAt does not shift indices still to be
                // checked.
                for (int i = 0; i < resultList.Count(); i++)
                {
                    if (!resultList[i].ToString().ToLower().Contains(queryText))
                    {
                        for (int j = resultList[i].Items.Count - 1; j >= 0; j--)
                        {
                            if (!resultList[i].Items[j].ToString().ToLower().Contains(queryText))
                            {
                                resultList[i].Items.RemoveAt(j);
                            }
                        }
                    }
                }
                _currentDataList = resultList;
                _glossaryListView.SetAdapter(new GlossaryListViewSearchAdapter(Activity, _currentDataList, false,
                    new QualifierSearchContent(queryText, 0, false)));
                // Groups matched only through children are expanded so their remaining children
                // are visible.
                for (int i = 0; i < resultList.Count(); i++)
                {
                    if (!resultList[i].ToString().ToLower().Contains(queryText))
                    {
                        _glossaryListView.ExpandGroup(i);
                    }
                }
            }
        }

        #endregion //IGlossaryModelEvent

        /// <summary>
        /// Returns false for empty or non-numeric titles. Otherwise navigation runs through
        /// SuccessToTnved: directly when HideGlossaryGo is set, or from the dialog's positive
        /// button.
        /// </summary>
        private bool BranchTnved(string code)
        {
            if (string.IsNullOrEmpty(code))
            {
                return false;
            }
            string goodsCode = code.TrimEnd().Replace(" ", string.Empty);
            if (!goodsCode.IsNumber())
            {
                return false;
            }
            bool isCancel = false;
            if (!HideGlossaryGo)
            {
                var stateDialog = new Android.App.AlertDialog.Builder(Activity, Tools.AlertDialogColorTheme());
                stateDialog.SetIcon(Resource.Drawable.ic_attention);
                stateDialog.SetTitle(Resource.String.dtQuest);
                // Ticking the box sets HideGlossaryGo, so later taps skip the dialog.
                stateDialog.SetMultiChoiceItems(new Java.Lang.ICharSequence[] { new Java.Lang.String("Больше не спрашивать") }, null,
                    (sender, args) => HideGlossaryGo = args.IsChecked);
                stateDialog.SetPositiveButton(Resource.String.select_title, (a, b) => isCancel = !SuccessToTnved(goodsCode));
                stateDialog.SetNegativeButton(Resource.String.cancelbutton_title, (a, b) => isCancel = true);
                stateDialog.Create().Show();
            }
            else
            {
                isCancel = !SuccessToTnved(goodsCode);
            }
            return !isCancel;
        }

        /// <summary>
        /// Looks the code up for TnvedViewDate. Returns false when nothing is found, or when the
        /// match has no parent level and its trimmed index length differs from TreeViewOffsetWidth.
        /// On success it passes the parent index, level, caption and found index as extras. It then
        /// starts the tree activity, or returns the intent as the result when this activity was
        /// started for one, and finishes in both cases.
        /// </summary>
        private bool SuccessToTnved(string code)
        {
            var finded = TnvedContent.FindTnvedQualifierCodeDirty(code, TnvedViewDate);
            if (finded != null)
            {
                TnvedTreeViewQualifierModel data = TnvedContent.GetTnvedQualifierPrevLevel(finded.Index, TnvedViewDate);
                if (data == null && (finded.Index.Trim().Length != TreeViewOffsetWidth))
                {
                    return false;
                }
                Intent intent = new Intent(Activity, typeof(TnvedTreeViewActivity));
                if (data != null)
                {
                    intent.PutExtra(CommonConstants.TreeViewParentIndexOption, data.Index);
                    intent.PutExtra(CommonConstants.TreeViewParentLevelOption, Convert.ToInt32(data.Level));
                    intent.PutExtra(CommonConstants.TreeViewCaptionTitleOption, data.Title);
                    // LongName is preferred for the caption text, with Name as the fallback.
                    intent.PutExtra(CommonConstants.TreeViewCaptionTextOption, !string.IsNullOrEmpty(data.LongName) ? data.LongName : data.Name);
                }
                intent.PutExtra(CommonConstants.SelectedIndexOption, finded.Index);
                if (Activity.CallingActivity == null)
                {
                    Activity.StartActivity(intent);
                }
                else
                {
                    Activity.SetResult(Android.App.Result.Ok, intent);
                }
                Activity.Finish();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Group taps on rows with a titled view holder go to BranchTnved and return false, leaving
        /// the list's default expand handling. Other rows toggle with animation and return true to
        /// consume the click.
        /// </summary>
        private class GlossaryListViewGroupClickListener : Java.Lang.Object, ExpandableListView.IOnGroupClickListener
        {
            private GlossaryFragment _owner;
            private AnimatedExpandableListView _listView;

            public GlossaryListViewGroupClickListener(GlossaryFragment owner)
            {
                _owner = owner;
                // Captures the list view at construction, so the listener must be created after
                // _glossaryListView is assigned, as OnCreateView does.
                _listView = owner._glossaryListView;
            }

            public bool OnGroupClick(ExpandableListView parent, View clickedView, int groupPosition, long id)
            {
                GlossaryListViewAdapter.ViewHolder vh = clickedView?.Tag.Cast<GlossaryListViewAdapter.ViewHolder>();
                if (vh != null && vh.Title != null)
                {
                    _owner.BranchTnved(vh.Title.Text);
                    return false;
                }
                if (_listView.IsGroupExpanded(groupPosition))
                {
                    _listView.CollapseGroupWithAnimation(groupPosition);
                }
                else
                {
                    _listView.ExpandGroupWithAnimation(groupPosition);
                }
                return true;
            }
        }

        /// <summary>
        /// Carries the group and child positions chosen in OnReady so they can be applied later on
        /// the list's queue.
        /// </summary>
        private class ChildItemSelectRunnable : Java.Lang.Object, Java.Lang.IRunnable
        {
            public ChildItemSelectRunnable(GlossaryFragment owner, int groupPosition, int position)
            {
                _owner = owner;
                _groupPosition = groupPosition;
                _position = position;
            }
            private readonly GlossaryFragment _owner;
            private readonly int _groupPosition;
            private readonly int _position;

            public void Run()
            {
                _owner._glossaryListView.ExpandGroup(_groupPosition);
                _owner._glossaryListView.SetSelectedChild(_groupPosition, _position, true);
            }
        }

        /// <summary>
        /// Long clicks and child clicks are consumed only when BranchTnved returns true.
        /// </summary>
        public bool OnItemLongClick(AdapterView parent, View view, int position, long id)
        {
            var vh = view?.Tag.Cast<GlossaryListViewAdapter.ViewHolder>();
            return vh != null && vh.Title != null && BranchTnved(vh.Title.Text);
        }

        public bool OnChildClick(ExpandableListView parent, View clickedView, int groupPosition, int childPosition, long id)
        {
            GlossaryListViewAdapter.ViewHolder vh = clickedView?.Tag.Cast<GlossaryListViewAdapter.ViewHolder>();
            return vh != null && vh.Title != null && BranchTnved(vh.Title.Text);
        }

    }
}
