/*
 * Loads the accredited banks list for DataSelectedDate off the calling thread and passes it to
 * SelectCallBack as base qualifier models, on the synchronization context ReceiveData was called
 * on.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ru.meldenix.customs.handbook.ViewModels
{
    /// <summary>
    /// Loads the accredited banks list as of DataSelectedDate for selection.
    /// </summary>
    public class AccreditedBanksSelectViewModel : Common.SelectViewModelDate
    {
        private Task<List<Models.AccreditedBanksSimplifiedModel>> _selectTask;

        protected override void ReceiveData()
        {
            _tokenSource = new System.Threading.CancellationTokenSource();

            // Чтение данных в отдельном потоке
            if (_selectTask == null)
            {
                // Only the first call starts the query. Later calls attach to the same task, so a
                // changed DataSelectedDate is not read again and the query keeps the first call's
                // token.
                _selectTask = DataBase.AccreditedBanksContent.GetAccreditedBanksQualifierListAsync(DataSelectedDate, _tokenSource.Token);
            }

            // Runs only after a successful load, on the caller's context, and not at all once this
            // call's token is cancelled.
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
