/*
 * Loads the OkpD2 tree level named by SelectedKey once and passes it to SelectCallBack on the UI
 * thread, as base qualifier models kept in _dataList. Each ReceiveData call replaces the token
 * source but reuses the task from the first call, so changing SelectedKey starts no new query on
 * the same instance.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ru.meldenix.customs.handbook.DataBase;
using System.Threading;
using System.Linq;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Models;

namespace ru.meldenix.customs.handbook.ViewModels
{
    public class OkpD2SelectViewModel : SelectViewModelCommon
    {
        private Task<List<OkpD2TreeViewQualifierModel>> _selectTask;

        protected override void ReceiveData()
        {
            _tokenSource = new CancellationTokenSource();

            if (_selectTask == null)
            {
                _selectTask = OkpD2Content.GetOkpD2QualifierLeveListAsync(SelectedKey, _tokenSource.Token);
            }

            // Runs only when loading ran to completion and the token source is still set;
            // afterwards it disposes and clears the source under _tokenLock.
            _selectTask.ContinueWith(t =>
            {
                if (_tokenSource != null)
                {
                    _dataList = t.Result.ConvertAll(x => (BaseQualifierModel)x).ToList();
                    SelectCallBack.OnReceived(_dataList);

                    lock (_tokenLock)
                    {
                        _tokenSource?.Dispose();
                        _tokenSource = null;
                    }
                }
            }
            , _tokenSource.Token, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.FromCurrentSynchronizationContext());
        }
    }
}
