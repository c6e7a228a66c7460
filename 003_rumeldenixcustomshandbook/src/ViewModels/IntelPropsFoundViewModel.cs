/*
 * Runs the intellectual property search for the owner's search text, hands the results to a search
 * adapter on the UI thread, and turns a chosen row into an intent for IntelPropsActivity.
 * ReceiveData can be called again: each call makes a new token source but reuses the first search
 * task and adds one more continuation to it.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using Android.Content;
using ru.meldenix.customs.handbook.DataBase;
using ru.meldenix.customs.handbook.Adapters;
using System.Collections.Generic;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Models;

namespace ru.meldenix.customs.handbook.ViewModels
{
    public class IntelPropsFoundViewModel : FoundViewModelCommon
    {
        private Task<List<IntelPropertyModel>> _searchTask;
        private List<IntelPropertyModel> _foundList;

        /// <summary>
        /// Valid only after the continuation has stored _foundList; before that it throws.
        /// </summary>
        public override int FoundCount { get { return _foundList.Count; } }

        public override void ReceiveData()
        {
            _tokenSource = new CancellationTokenSource();

            if (_searchTask == null)
            {
                _searchTask = IntelPropsContent.FindIntelPropsQualifierValueAsync(Owner.SearchActivity.SearchContent, Options.IntelPropsViewDate, _tokenSource);
            }

            // Runs only when the search finished without fault or cancellation, on the calling
            // thread's synchronization context, so the caller must have one.
            _searchTask.ContinueWith(t =>
            {
                // Skips delivery when the token source has already been cleared; after delivering,
                // it disposes and nulls the source under _tokenLock.
                if (_tokenSource != null)
                {
                    _foundList = t.Result;
                    Owner.OnFindEnd(new IntelPropsSearchAdapter(Owner.Activity, _foundList.ConvertAll(x => (CommonQualifierModel)x).ToList(), true, Owner.SearchActivity.SearchContent));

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
            var intent = new Intent(Owner.Activity, typeof(IntelPropsActivity));
            // Passes the record's _id; listPosition must be a valid index into _foundList.
            intent.PutExtra(CommonConstants.SelectedIndexOption, _foundList[listPosition]._id);
            return intent;
        }
    }
}
