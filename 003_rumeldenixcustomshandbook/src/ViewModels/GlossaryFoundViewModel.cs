/*
 * Searches the glossary for the owner's search text and passes the matches to the owner in a
 * glossary tree view search adapter. The search task is created once and reused. Its continuation
 * runs on the captured synchronization context only when the task completed and the token source
 * is still set. CreateIntentExtra opens GlossaryActivity for the tapped match.
 */
using System;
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
    public class GlossaryFoundViewModel : FoundViewModelCommon
    {

        #region Переменные

        private Task<List<ApuTreeViewQualifierModel>> _searchTask;

        private List<ApuTreeViewQualifierModel> _foundList;

        #endregion

        public override int FoundCount => this._foundList.Count;

        public override void ReceiveData()
        {
            this._tokenSource = new CancellationTokenSource();

            if (this._searchTask == null)
            {
                // The whole token source is passed, not only its token, so the search gets the
                // source this first call created.
                this._searchTask = GlossaryContent.FindGlossaryQualifierValueAsync(this.Owner.SearchActivity.SearchContent, this._tokenSource);
            }

            this._searchTask.ContinueWith(t =>
            {

                // A null source means cleanup already ran for this run, so nothing is delivered.
                if (this._tokenSource != null)
                {
                    this._foundList = t.Result;

                    this.Owner.OnFindEnd(new GlossaryTreeViewSearchAdapter(Owner.Activity, this._foundList.ConvertAll(x => (CommonTreeViewQualifierModel)x).ToList(), Owner.SearchActivity.SearchContent));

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
            Intent intent = new Intent(this.Owner.Activity, typeof(GlossaryActivity));
            // The index of the tapped match is passed so that GlossaryActivity can select it; this
            // throws if the position is outside _foundList.
            intent.PutExtra(CommonConstants.SelectedIndexOption, this._foundList[listPosition].Index);

            return intent;
        }

    }

}
