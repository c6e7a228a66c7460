/*
 * Loads one level of the customs qualifier tree for SelectedKey on DataSelectedDate and passes it,
 * upcast to BaseQualifierModel, to SelectCallBack. The load task is created once and kept, and
 * each later ReceiveData call re-delivers its results.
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
    public class CustomsSelectViewModel : SelectViewModelDate
    {

        #region Переменные

        private Task<List<CustomTreeViewQualifierModel>> _selectTask;

        #endregion

        protected override void ReceiveData()
        {
            this._tokenSource = new CancellationTokenSource();

            if (this._selectTask == null)
            {
                // The key and date are captured only here. After the first call, changing
                // SelectedKey or DataSelectedDate has no effect on this view model.
                this._selectTask = CustomsContent.GetCustomsQualifierLeveListAsync(this.SelectedKey, this.DataSelectedDate, this._tokenSource.Token);
            }

            this._selectTask.ContinueWith(t =>
            {

                // A null token source means this run was cleaned up, so the results are dropped.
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
