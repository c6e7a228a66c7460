/*
 * Searches measure units for the owner's search text, filtered by Options.CountriesViewDate, and
 * passes the matches to a MeasureUnitsSearchAdapter on the UI thread. It also builds an intent to
 * MeasureUnitsActivity for a chosen row. The search task starts on the first ReceiveData call and
 * is reused afterwards, while every call replaces _tokenSource and adds another continuation.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using ru.meldenix.customs.handbook.DataBase;
using Android.Content;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Adapters;
using System.Collections.Generic;
using ru.meldenix.customs.handbook.Models;

namespace ru.meldenix.customs.handbook.ViewModels
{
    public class MeasureUnitsFoundViewModel : FoundViewModelCommon
    {
        private Task<List<MeasureUnitsQualifierModel>> _searchTask;
        private List<MeasureUnitsQualifierModel> _foundList;

        /// <summary>
        /// Throws until the continuation has stored _foundList.
        /// </summary>
        public override int FoundCount { get { return _foundList.Count; } }

        public override void ReceiveData()
        {
            _tokenSource = new CancellationTokenSource();

            if (_searchTask == null)
            {
                // Started only once; later calls keep this task and the token source it was given.
                _searchTask = MeasureUnitsContent.FindMeasureUnitsQualifierValueAsync(Owner.SearchActivity.SearchContent, Options.CountriesViewDate, _tokenSource);
            }

            // Runs only if the search ran to completion, on the calling thread's synchronization
            // context, and the token of the source made by this call cancels it.
            _searchTask.ContinueWith(t =>
            {

                // The first continuation to run nulls the source, so a later pending continuation
                // on the same task finds it null and does nothing.
                if (_tokenSource != null)
                {
                    _foundList = t.Result;
                    Owner.OnFindEnd(new MeasureUnitsSearchAdapter(Owner.Activity, _foundList.ConvertAll(x => (CommonQualifierModel)x).ToList(), true, Owner.SearchActivity.SearchContent));

                    lock (_tokenLock)
                    {
                        _tokenSource?.Dispose();
                        _tokenSource = null;
                    }
                }
            }
            , _tokenSource.Token, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.FromCurrentSynchronizationContext());
        }

        public override Intent CreateIntentExtra(int listPosition)
        {
            var intent = new Intent(Owner.Activity, typeof(MeasureUnitsActivity));
            // Opens the record by _id; listPosition must be within _foundList.
            intent.PutExtra(CommonConstants.SelectedIndexOption, _foundList[listPosition]._id);
            return intent;
        }

    }
}
