/*
 * Searches the OkpD2 tree for the owner's search text and delivers the matches to an
 * OkpD2TreeViewSearchAdapter on the UI thread. It also builds an intent that opens
 * OkpD2TreeViewActivity at a found node, under that node's parent. The search task is created on
 * the first ReceiveData call and reused; each call brings a new token source and continuation.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using Android.Content;
using ru.meldenix.customs.handbook.DataBase;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Adapters;
using System.Collections.Generic;
using ru.meldenix.customs.handbook.Models;

namespace ru.meldenix.customs.handbook.ViewModels
{
    public class OkpD2FoundViewModel : FoundViewModelCommon
    {
        private Task<List<OkpD2TreeViewQualifierModel>> _searchTask;
        private List<OkpD2TreeViewQualifierModel> _foundList;

        /// <summary>
        /// Throws until the continuation has filled _foundList.
        /// </summary>
        public override int FoundCount { get { return _foundList.Count; } }

        public override void ReceiveData()
        {
            _tokenSource = new CancellationTokenSource();

            if (_searchTask == null)
            {
                _searchTask = OkpD2Content.FindOkpD2QualifierValueAsync(Owner.SearchActivity.SearchContent, _tokenSource);
            }

            // Runs on successful completion only, on the calling thread's synchronization context.
            // It skips delivery when the token source was already cleared, then disposes and
            // clears the source under _tokenLock.
            _searchTask.ContinueWith(t =>
            {
                if (_tokenSource != null)
                {
                    _foundList = t.Result;
                    Owner.OnFindEnd(new OkpD2TreeViewSearchAdapter(Owner.Activity, _foundList.ConvertAll(x => (CommonTreeViewQualifierModel)x).ToList(), true, Owner.SearchActivity.SearchContent));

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
            // Looks up the node one level above the found index.
            var parentItem = OkpD2Content.GetOkpD2QualifierPrevLevel(_foundList[listPosition].Index);

            // Returns null instead of an intent when no parent exists, unless the trimmed index is
            // exactly TreeViewOffsetWidth characters long; such a node is opened with no parent
            // extras.
            if (parentItem == null && (_foundList[listPosition].Index.Trim().Length != TreeViewContentCommon.TreeViewOffsetWidth)) return null;

            var intent = new Intent(Owner.Activity, typeof(OkpD2TreeViewActivity));

            // The parent's index, level, title and name are passed so the tree activity gets the
            // parent's level and caption; the level is converted to int first.
            if (parentItem != null)
            {
                intent.PutExtra(CommonConstants.TreeViewParentIndexOption, parentItem.Index);
                intent.PutExtra(CommonConstants.TreeViewParentLevelOption, Convert.ToInt32(parentItem.Level));
                intent.PutExtra(CommonConstants.TreeViewCaptionTitleOption, parentItem.Title);
                intent.PutExtra(CommonConstants.TreeViewCaptionTextOption, parentItem.Name);
            }

            // The found node's own index goes under SelectedIndexOption whether or not a parent
            // was found.
            intent.PutExtra(CommonConstants.SelectedIndexOption, _foundList[listPosition].Index);

            return intent;
        }
    }
}
