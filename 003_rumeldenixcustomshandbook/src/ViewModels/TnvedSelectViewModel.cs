/*
 * Loads the Tnved level under SelectedKey as of DataSelectedDate on a background task and passes
 * the rows, cast to BaseQualifierModel, to SelectCallBack on the calling thread's synchronization
 * context, then disposes and clears the token source under _tokenLock.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ru.meldenix.customs.handbook.ViewModels
{
    public class TnvedSelectViewModel : Common.SelectViewModelDate
    {
        private Task<List<Models.TnvedTreeViewQualifierModel>> _selectTask;

        protected override void ReceiveData()
        {
            _tokenSource = new System.Threading.CancellationTokenSource();

            // Чтение данных в отдельном потоке
            if (_selectTask == null)
            {
                // The task is created once, and later calls reuse it even if SelectedKey or
                // DataSelectedDate has changed.
                _selectTask = DataBase.TnvedContent.GetTnvedQualifierLeveListAsync(SelectedKey, DataSelectedDate, _tokenSource.Token);
            }

            // Runs only after the query ran to completion and only if the token was not cancelled
            // first.
            _selectTask.ContinueWith(t =>
            {
                if (_tokenSource != null)
                {
                    // Заполняем список данных классификатора и отображаем данные в списке
                    this._dataList = t.Result.ConvertAll(x => (Models.BaseQualifierModel)x).ToList();
                    this.SelectCallBack.OnReceived(_dataList);

                    lock (_tokenLock)
                    {
                        _tokenSource?.Dispose();
                        _tokenSource = null;
                    }
                }
            }, _tokenSource.Token, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.FromCurrentSynchronizationContext());
        }
    }
}
