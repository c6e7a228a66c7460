/*
 * Loads the intellectual property list for DataSelectedDate once and delivers it to SelectCallBack
 * on the UI thread as base qualifier models, keeping it in _dataList. Each ReceiveData call
 * creates a new token source but reuses the task started by the first call.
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
    public class IntelPropsSelectViewModel : SelectViewModelDate
    {
        private Task<List<IntelPropertyModel>> _selectTask;

        protected override void ReceiveData()
        {
            _tokenSource = new CancellationTokenSource();

            if (_selectTask == null)
            {
                // Only the first call's token reaches the loading task; later sources cancel just
                // their own continuation.
                _selectTask = IntelPropsContent.GetIntelPropsQualifierListAsync(DataSelectedDate, _tokenSource.Token);
            }

            // Runs only on successful completion, on the calling thread's synchronization context,
            // and is skipped once the source is null; it then disposes and clears the source under
            // _tokenLock.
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
