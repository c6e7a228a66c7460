using System.Threading;
using Android.Content;
using AndroidX.Lifecycle;

namespace ru.meldenix.customs.handbook.Common
{
    /// <summary>
    /// Runs a search for a found fragment, its Owner, and hands the result to it as an adapter; it
    /// tells the intent that opens a found row.
    /// </summary>
    public abstract class FoundViewModelCommon : ViewModel
    {
        #region Fields

        protected readonly object _tokenLock = new object();
        protected CancellationTokenSource _tokenSource;

        #endregion

        #region Properties

        public FoundFragmentCommon Owner { get; set; }

        public abstract int FoundCount { get; }

        /// <summary>
        /// True while a search started by ReceiveData has not delivered its result.
        /// </summary>
        public bool IsReceiving
        {
            get
            {
                lock (_tokenLock)
                    return _tokenSource != null;
            }
        }

        #endregion

        #region Methods

        public abstract void ReceiveData();

        public abstract Intent CreateIntentExtra(int listPosition);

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
