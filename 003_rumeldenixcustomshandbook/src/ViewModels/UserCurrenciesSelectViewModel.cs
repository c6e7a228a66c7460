/*
 * Loads the user currency list for DataSelectedDate on a background task and passes it, cast to
 * BaseQualifierModel, to SelectCallBack on the calling thread's synchronization context.
 * Afterwards the token source is disposed and cleared under _tokenLock.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ru.meldenix.customs.handbook.ViewModels
{
    public class UserCurrenciesSelectViewModel : Common.SelectViewModelDate
    {
        private Task<List<Models.UserCurrencyQualifierModel>> _selectTask;

        protected override void ReceiveData()
        {
            _tokenSource = new System.Threading.CancellationTokenSource();

            // Чтение данных в отдельном потоке
            if (_selectTask == null)
            {
                // The task is cached on the first call, so a later DataSelectedDate does not
                // trigger a new query.
                _selectTask = DataBase.UserCurrenciesContent.GetUserCurrencyQualifierListAsync(DataSelectedDate, _tokenSource.Token);
            }

            // FromCurrentSynchronizationContext requires ReceiveData to run on a thread with a
            // synchronization context, such as the UI thread.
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
