using System.Collections.Generic;
using System.Threading;
using AndroidX.Lifecycle;
using ru.meldenix.customs.handbook.Models;

namespace ru.meldenix.customs.handbook.Common
{
    /// <summary>
    /// Reads a reference list for a select fragment and hands it to SelectCallBack. The list, once
    /// read, outlives the screen's recreation and is handed over again at once; a read still
    /// running is not started twice and delivers to the callback set last.
    /// </summary>
    public abstract class SelectViewModelCommon : ViewModel
    {
        #region Fields

        protected readonly object _tokenLock = new object();
        protected CancellationTokenSource _tokenSource;
        protected List<BaseQualifierModel> _dataList;

        #endregion

        #region Properties

        public SelectFragmentCommon.IOnSelectCallBack SelectCallBack { get; set; }

        public string SelectedKey { get; set; }

        #endregion

        #region Methods

        protected abstract void ReceiveData();

        public void Select()
        {
            if (_dataList != null)
            {
                SelectCallBack.OnReceived(_dataList);
                return;
            }
            lock (_tokenLock)
            {
                if (_tokenSource != null)
                    return;
            }
            ReceiveData();
        }

        public void Cancel()
        {
            lock (_tokenLock)
            {
                _tokenSource?.Cancel();
            }
        }

        protected override void OnCleared()
        {
            Cancel();
            base.OnCleared();
        }

        #endregion
    }
}
