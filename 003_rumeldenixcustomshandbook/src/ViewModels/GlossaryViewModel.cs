/*
 * Loads one alphabetical glossary page into the shared GlossaryCommon.GlossaryPages entry at
 * Position and tells ReadyCallBack once data is present. Select signals at once when the page
 * already has a DataSet; otherwise it starts a load unless one is already running. The
 * continuation turns the models into ApuGroupItem entries, stores them only if the page is still
 * empty, and then signals. Whatever the outcome, it clears the token source and the selecting
 * flag. OnDestroy cancels a pending load so its results are discarded. Position and ReadyCallBack
 * must be set before Select.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using AndroidX.Lifecycle;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.DataBase;
using ru.meldenix.customs.handbook.Fragments;
using ru.meldenix.customs.handbook.Models;

namespace ru.meldenix.customs.handbook.ViewModels
{
    public class GlossaryViewModel : ViewModel
    {

        /// <summary>
        /// This guards _tokenSource and _isSelecting across Select, the load continuation and
        /// OnDestroy.
        /// </summary>
        private readonly object _tokenLock = new object();

        private CancellationTokenSource _tokenSource;

        /// <summary>
        /// This is true from the start of a load until the continuation's finally block, so
        /// repeated Select calls do not start a second load.
        /// </summary>
        private bool _isSelecting;

        #region Переменные

        public IOnReadyCallBack ReadyCallBack { get; set; }

        public int Position { get; set; }

        #endregion

        public void Select()
        {
            // This is a quick check without the lock; both conditions are checked again under the
            // lock before loading.
            if (!this.IsSelected)
            {
                lock (this._tokenLock)
                {
                    if (this._isSelecting || this.IsSelected)
                    {
                        return;
                    }
                }

                this.ReceiveData();
            }
            else
            {
                // The page is already filled, for example by another view model for the same
                // Position, so the callback is signalled without loading.
                this.ReadyCallBack.OnReady();
            }
        }

        private void ReceiveData()
        {
            this._tokenSource = new CancellationTokenSource();

            Task<List<ApuTreeViewQualifierModel>> task;

            lock (this._tokenLock)
            {
                // The same token reaches the query, so OnDestroy can also stop the database work.
                task = GlossaryContent.GetGlossaryQualifierAlphabeticalListAsync(this.Position, this._tokenSource.Token);
                this._isSelecting = true;
            }

            task.ContinueWith(t =>
            {

                try
                {
                    // The continuation uses TaskContinuationOptions.None, so it also runs after a
                    // fault or a cancellation. Without the status check, t.Result would throw
                    // there. A cancelled or failed load never calls OnReady.
                    if (t.Status == TaskStatus.RanToCompletion && !this._tokenSource.IsCancellationRequested)
                    {
                        this.OnReceived(t.Result);
                    }
                }
                finally
                {
                    // Cleanup runs in finally, so a throwing OnReceived still clears the flag and
                    // lets a later Select retry.
                    lock (this._tokenLock)
                    {
                        this._tokenSource.Dispose();
                        this._tokenSource = null;
                        this._isSelecting = false;
                    }
                }

            }, CancellationToken.None, TaskContinuationOptions.None, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// A page counts as loaded as soon as its DataSet is not null, even when the list is empty.
        /// It is read under the page's own LockAccess.
        /// </summary>
        private bool IsSelected
        {
            get
            {
                lock (GlossaryCommon.GlossaryPages[this.Position].LockAccess)
                {
                    return GlossaryCommon.GlossaryPages[this.Position].DataSet != null;
                }
            }
        }

        /// <summary>
        /// Copies each model into an ApuGroupItem: HasChild becomes HasChilds and DetailName
        /// becomes Detail. An empty dataList stores an empty page.
        /// </summary>
        public void OnReceived(List<ApuTreeViewQualifierModel> dataList)
        {
            List<GlossaryCommon.ApuGroupItem> childDataItems = new List<GlossaryCommon.ApuGroupItem>();
            foreach (ApuTreeViewQualifierModel model in dataList)
            {
                GlossaryCommon.ApuGroupItem item = new GlossaryCommon.ApuGroupItem
                {
                    Title = model.Title,
                    HasChilds = model.HasChild,
                    Name = model.Name,
                    Detail = model.DetailName,
                    Index = model.Index
                };

                childDataItems.Add(item);
            }

            lock (GlossaryCommon.GlossaryPages[this.Position].LockAccess)
            {
                // The first writer wins. If another loader filled the page first, this list is
                // discarded but OnReady is still called.
                if (GlossaryCommon.GlossaryPages[this.Position].DataSet == null)
                {
                    GlossaryCommon.GlossaryPages[this.Position].DataSet = childDataItems;
                }
            }

            this.ReadyCallBack.OnReady();
        }

        public void OnDestroy()
        {
            lock (this._tokenLock)
            {
                // Cancel only sets the token; the continuation still runs and does the cleanup.
                // The null check covers the case where no load is pending.
                this._tokenSource?.Cancel();
            }
        }

        /// <summary>
        /// The view model calls this when the page at Position has its data.
        /// </summary>
        public interface IOnReadyCallBack
        {
            void OnReady();
        }
    }

}
