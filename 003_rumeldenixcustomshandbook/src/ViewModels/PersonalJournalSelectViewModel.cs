/*
 * Loads the personal calculation journal on a background task and passes its entries, cast to
 * BaseQualifierModel, to SelectCallBack on the calling thread's synchronization context, then
 * disposes and clears the token source under _tokenLock.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ru.meldenix.customs.handbook.ViewModels
{
    public class PersonalJournalSelectViewModel : Common.SelectViewModelCommon
    {
        private Task<List<Models.PersonalCalcJournalModel>> _selectTask;

        protected override void ReceiveData()
        {
            _tokenSource = new System.Threading.CancellationTokenSource();

            // Чтение данных в отдельном потоке
            if (_selectTask == null)
            {
                // The query takes no key, and the task is cached, so every later call shows the
                // first result.
                _selectTask = DataBase.ContractsContent.GetPersonalJournalAsync(_tokenSource.Token);
            }

            // Skipped when the query faults or is cancelled, and also when the token is cancelled
            // before the continuation starts.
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
