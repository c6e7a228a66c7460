/*
 * Loads the whole contracts journal, upcasts it to BaseQualifierModel and passes it to
 * SelectCallBack. The query task is built once and kept, so later ReceiveData calls deliver the
 * same results again without querying.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ru.meldenix.customs.handbook.Adapters;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.DataBase;
using ru.meldenix.customs.handbook.Models;

namespace ru.meldenix.customs.handbook.ViewModels
{
    public class ContractsJournalSelectViewModel : SelectViewModelCommon
    {

        #region Переменные

        private Task<List<ContractsCalcJournalModel>> _selectTask;

        #endregion

        protected override void ReceiveData()
        {
            // The token from this new source governs the continuation. The query itself only sees
            // the token of the call that first created the task.
            this._tokenSource = new CancellationTokenSource();

            if (this._selectTask == null)
            {
                this._selectTask = ContractsContent.GetContractsJournalAsync(this._tokenSource.Token);
            }

            this._selectTask.ContinueWith(t =>
            {

                // A null source means this run has already finished or was cleaned up, so nothing
                // is delivered.
                if (this._tokenSource != null)
                {
                    this._dataList = t.Result.ConvertAll(x => (BaseQualifierModel) x).ToList();

                    this.SelectCallBack.OnReceived(this._dataList);

                    lock (this._tokenLock)
                    {
                        this._tokenSource?.Dispose();
                        this._tokenSource = null;
                    }
                }

            }, this._tokenSource.Token, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.FromCurrentSynchronizationContext());
        }

    }

}
