/*
 * Loads the OKP rows under SelectedKey on a background task and passes them, cast to
 * BaseQualifierModel, to SelectCallBack on the calling thread's synchronization context. The
 * continuation then disposes and clears the CancellationTokenSource under _tokenLock.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ru.meldenix.customs.handbook.ViewModels
{
    public class OkpSelectViewModel : Common.SelectViewModelCommon
    {
        private Task<List<Models.OkpTreeViewQualifierModel>> _selectTask;

        protected override void ReceiveData()
        {
            _tokenSource = new System.Threading.CancellationTokenSource();

            // Чтение данных в отдельном потоке
            if (_selectTask == null)
            {
                // The task is created only once and then cached, so later calls reuse the first
                // query even if SelectedKey has since changed.
                _selectTask = DataBase.OkpContent.GetOkpQualifierLeveListAsync(this.SelectedKey, _tokenSource.Token);
            }

            // Runs only if the query completed without fault or cancellation.
            // FromCurrentSynchronizationContext throws when ReceiveData is called on a thread with
            // no synchronization context.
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
