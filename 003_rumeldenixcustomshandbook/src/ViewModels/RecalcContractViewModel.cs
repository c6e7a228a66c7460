/*
 * Recalculates customs payments for every good of the contract held in ContractBundle on a
 * background task, then reports back through RecalcCallBack on the caller's synchronization
 * context. Only one recalculation task exists at a time: the continuation disposes the token
 * source and clears _reacalcTask under _tokenLock, and OnDestroy cancels through the same lock.
 */
using AndroidX.Lifecycle;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.CustomsTools;
using ru.meldenix.customs.handbook.Fragments;
using System.Threading;
using System.Threading.Tasks;

namespace ru.meldenix.customs.handbook.ViewModels
{
    public class RecalcContractViewModel : ViewModel
    {
        private CancellationTokenSource _tokenSource;

        private Task _reacalcTask;

        /// <summary>
        /// Договор
        /// </summary>
        private Models.ContractModel _contract { get { return ContractBundle.Contract; } }

        /// <summary>
        /// Обратный вызов
        /// </summary>
        public RecalcContractFragment.IOnRecalcCallBack RecalcCallBack { private get; set; }

        public void Recalculate()
        {
            if (_reacalcTask == null)
            {
                _tokenSource = new CancellationTokenSource();

                // The token only stops the task from starting; the loop body never checks it, so a
                // recalculation that has started runs to the end.
                _reacalcTask = Task.Factory.StartNew(() =>
                {
                    GenericCustomsDocument document = new GenericCustomsDocument();

                    foreach (var contractGoodRow in _contract.ContractGoods)
                    {
                        // One document is reused, so its goods are cleared and refilled for each
                        // contract row, and Goods[0] is then read as this row's good.
                        document.Goods.Clear();
                        CustomsGoodsInfo.CreateCustomsCalculateInfo(document, contractGoodRow);

                        // Платежи по первому товару размазываем по договору(на всякий случай, как в проекте "Договор")
                        if (contractGoodRow.OrderNumber == 1)
                        {
                            contractGoodRow.ExportDutySign = document.Goods[0].ExportDutySign;
                            _contract.CalculateCustomsDues(contractGoodRow);
                        }

                        document.CalculatePayments(0);
                        contractGoodRow.ClonePayments(document.Goods[0]);
                    }

                    _contract.CalculatePayPaids();
                }, _tokenSource.Token);
            }

            // A call made while a recalculation runs attaches another continuation to the same
            // task, so OnRecalculated can fire once per attached continuation.
            _reacalcTask.ContinueWith(t =>
            {
                if (t.Status == TaskStatus.RanToCompletion)
                    this.RecalcCallBack.OnRecalculated();

                lock (_tokenLock)
                {
                    _tokenSource?.Dispose();
                    _tokenSource = null;
                    _reacalcTask = null;
                }
            }, _tokenSource.Token, TaskContinuationOptions.None, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private readonly object _tokenLock = new object();

        public void OnDestroy()
        {
            lock (_tokenLock)
            {
                _tokenSource?.Cancel();
            }
        }
    }
}
