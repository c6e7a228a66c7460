/*
 * Loads the full taxonomic decisions list on a background task and passes it, cast to
 * BaseQualifierModel, to SelectCallBack on the calling thread's synchronization context. The
 * continuation then disposes and clears the token source under _tokenLock.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ru.meldenix.customs.handbook.ViewModels
{
    public class TaxonomicDecisionsSelectViewModel : Common.SelectViewModelCommon
    {
        private Task<List<Models.TaxonomicDecisionsModel>> _selectTask;

        protected override void ReceiveData()
        {
            _tokenSource = new System.Threading.CancellationTokenSource();

            // Чтение данных в отдельном потоке
            if (_selectTask == null)
            {
                // The task is cached after the first call, so repeat calls reuse this result while
                // each call still gets a new token source.
                _selectTask = DataBase.TaxonomicDecisionsContent.GetTaxonomicDecisionsQualifierListAsync(_tokenSource.Token);
            }

            _selectTask.ContinueWith(t =>
            {
                // When _tokenSource has already been cleared, nothing is delivered.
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
