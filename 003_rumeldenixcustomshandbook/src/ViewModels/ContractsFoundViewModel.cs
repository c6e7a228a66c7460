/*
 * Runs a contracts search for the owner's search text and passes the results to the owner, wrapped
 * in a journal search adapter. It also turns a tapped result into an intent for the contracts
 * journal. The search task is created once and kept, so later ReceiveData calls attach a new
 * continuation to the same task. CreateIntentExtra and FoundCount read _foundList, so the search
 * must have completed first.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using ru.meldenix.customs.handbook.Adapters;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.DataBase;
using ru.meldenix.customs.handbook.Models;

namespace ru.meldenix.customs.handbook.ViewModels
{
    public class ContractsFoundViewModel : FoundViewModelCommon
    {

        #region Переменные

        private Task<List<ContractsCalcJournalModel>> _searchTask;

        private List<ContractsCalcJournalModel> _foundList;

        #endregion

        /// <summary>
        /// This reads _foundList directly, so it throws if called before the search continuation
        /// has filled the list.
        /// </summary>
        public override int FoundCount => this._foundList.Count;

        public override void ReceiveData()
        {
            // Each call makes a new token source, and the continuation is registered against its
            // token. Cancelling that token before the search finishes keeps the results from being
            // delivered.
            this._tokenSource = new CancellationTokenSource();

            if (this._searchTask == null)
            {
                this._searchTask = ContractsContent.FindContractsValueAsync(this.Owner.SearchActivity.SearchContent, this._tokenSource);
            }

            this._searchTask.ContinueWith(t =>
            {

                // A null token source means this run was already cleaned up, so the results are
                // dropped.
                if (this._tokenSource != null)
                {
                    this._foundList = t.Result;

                    // The models are upcast to BaseCalcJournalModel for the shared journal
                    // adapter.
                    this.Owner.OnFindEnd(new ContractsJournalSearchAdapter(Owner.Activity, this._foundList.ConvertAll(x => (BaseCalcJournalModel)x).ToList(), true, this.Owner.SearchActivity.SearchContent));

                    lock (this._tokenLock)
                    {
                        this._tokenSource?.Dispose();
                        this._tokenSource = null;
                    }
                }

            }, this._tokenSource.Token, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.FromCurrentSynchronizationContext());
        }

        public override Intent CreateIntentExtra(int listPosition)
        {
            Intent intent = new Intent(this.Owner.Activity, typeof(ContractsJournalActivity));
            // The selection travels through the static JournalIntent and not as an extra on the
            // returned intent. It is reset first so that no earlier options carry over.
            JournalIntent.ClearIntent();
            JournalIntent.SelectedIndexOption = this._foundList[listPosition]._id;

            return intent;
        }

    }
}
