using System.Collections.Generic;
using System.Linq;
using Android.OS;

namespace ru.meldenix.customs.handbook.Common
{
    /// <summary>
    /// A fragment without a view that keeps the HTML view model of an information screen. Once
    /// started it asks the screen to get ready, and the screen selects the page to show; a page
    /// already formed before the screen was recreated is shown again without forming it anew.
    /// </summary>
    public abstract class HtmlInfoFragmentCommon : RetainedFragment
    {
        #region Nested types

        public interface IOnFormInfoCallBack
        {
            void OnGetReady();
            void OnFormed();
        }

        #endregion

        #region Fields

        private const string HistoryKey = "htmlInfoHistory";
        private bool _isReady;

        #endregion

        #region Properties

        protected HtmlInfoModelCommon _infoModel => (HtmlInfoModelCommon)_commonViewModel;

        public string HtmlString
        {
            get => _infoModel.HtmlString;
            set => _infoModel.HtmlString = value;
        }

        public bool IsEmptyHtml => string.IsNullOrEmpty(HtmlString);

        public List<HtmlInfoModelCommon.HistoryItemCommon> History => _infoModel.History;

        private IOnFormInfoCallBack FormInfoCallBack => Activity as IOnFormInfoCallBack;

        #endregion

        #region Lifecycle

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            _infoModel.Owner = this;
            _infoModel.FormInfoCallBack = FormInfoCallBack;
            var history = savedInstanceState?.GetStringArray(HistoryKey);
            if (history != null)
                _infoModel.RestoreHistory(history);
        }

        public override void OnStart()
        {
            base.OnStart();
            if (_isReady)
                return;
            _isReady = true;
            if (IsEmptyHtml)
                FormInfoCallBack.OnGetReady();
            else
                FormInfoCallBack.OnFormed();
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            outState.PutStringArray(HistoryKey, History.Select(x => x.ToString()).ToArray());
        }

        #endregion

        #region Methods

        public abstract void Select(string key = null);

        public byte[] GetImage(string imageName) => _infoModel.GetImage(imageName);

        #endregion
    }
}
