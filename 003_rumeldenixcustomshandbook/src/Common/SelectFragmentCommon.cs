using System.Collections.Generic;
using Android.OS;
using ru.meldenix.customs.handbook.Models;

namespace ru.meldenix.customs.handbook.Common
{
    /// <summary>
    /// A fragment without a view that keeps the select view model of a list screen. Once started it
    /// tells its SelectCallBack that it is ready; the callback then asks it to Select, and the list
    /// read comes back through OnReceived. The key given to the constructor (the parent of a tree
    /// level, for instance) is kept in the arguments, so a recreated fragment reads the same list.
    /// </summary>
    public abstract class SelectFragmentCommon : RetainedFragment
    {
        #region Nested types

        public interface IOnSelectCallBack
        {
            void OnSelectReady();
            void OnReceived(List<BaseQualifierModel> dataList);
        }

        #endregion

        #region Fields

        private const string SelectedKeyKey = "selectedKey";
        private bool _isReady;

        #endregion

        #region Constructors

        protected SelectFragmentCommon()
        {
        }

        protected SelectFragmentCommon(string selectedKey)
        {
            Arguments = new Bundle();
            Arguments.PutString(SelectedKeyKey, selectedKey);
        }

        #endregion

        #region Properties

        /// <summary>
        /// The activity by default; a fragment that serves a dialog gives the dialog instead.
        /// </summary>
        protected virtual IOnSelectCallBack SelectCallBack => Activity as IOnSelectCallBack;

        protected SelectViewModelCommon SelectViewModel => (SelectViewModelCommon)_commonViewModel;

        #endregion

        #region Lifecycle

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SelectViewModel.SelectedKey = Arguments?.GetString(SelectedKeyKey);
        }

        public override void OnStart()
        {
            base.OnStart();
            if (!_isReady)
            {
                _isReady = true;
                SelectCallBack?.OnSelectReady();
            }
        }

        public override void OnDestroy()
        {
            if (!IsStateSaved)
                SelectViewModel.Cancel();
            base.OnDestroy();
        }

        #endregion

        #region Methods

        public void Select()
        {
            SelectViewModel.SelectCallBack = SelectCallBack;
            SelectViewModel.Select();
        }

        #endregion
    }
}
