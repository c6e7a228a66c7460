/*
 * Loads the measure units list for DataSelectedDate once and passes it to SelectCallBack on the UI
 * thread, cast to base qualifier models and kept in _dataList. Later ReceiveData calls reuse the
 * started task but replace the token source.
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
    public class MeasureUnitsSelectViewModel : SelectViewModelDate
    {
        private Task<List<MeasureUnitsQualifierModel>> _selectTask;

        protected override void ReceiveData()
        {
            _tokenSource = new CancellationTokenSource();

            if (_selectTask == null)
            {
                // Only the first call's token reaches the loading task.
                _selectTask = MeasureUnitsContent.GetMeasureUnitsQualifierListAsync(DataSelectedDate, _tokenSource.Token);
            }

            // Runs only on successful completion and is skipped when the token source is already
            // null; afterwards it disposes and clears the source under _tokenLock.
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
