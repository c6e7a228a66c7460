/*
 * Searches the customs qualifier for the owner's search text, as of Options.CustomsViewDate, and
 * passes the results to the owner in a tree view search adapter. The search task is built once and
 * reused, and its continuation runs on the captured synchronization context only when the task
 * completed. CreateIntentExtra locates a tapped result in the tree by looking up its parent node
 * for the same date. The extras it returns say which branch to open and which index to select.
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
    public class CustomsFoundViewModel : FoundViewModelCommon
    {

        #region Переменные

        private Task<List<CustomTreeViewQualifierModel>> _searchTask;

        private List<CustomTreeViewQualifierModel> _foundList;

        #endregion

        public override int FoundCount => this._foundList.Count;

        public override void ReceiveData()
        {
            this._tokenSource = new CancellationTokenSource();

            if (this._searchTask == null)
            {
                // The search text and date are read only when the task is first built. Later calls
                // reuse that task even if either value has changed.
                this._searchTask = CustomsContent.FindCustomsQualifierValueAsync(this.Owner.SearchActivity.SearchContent, Options.CustomsViewDate, this._tokenSource);
            }

            this._searchTask.ContinueWith(t =>
            {

                if (this._tokenSource != null)
                {
                    this._foundList = t.Result;

                    this.Owner.OnFindEnd(new CustomsTreeViewSearchAdapter(Owner.Activity, this._foundList.ConvertAll(x => (CommonTreeViewQualifierModel)x).ToList(), true, this.Owner.SearchActivity.SearchContent));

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
            // The parent is looked up with the current CustomsViewDate, which may differ from the
            // date the search was run with.
            CustomTreeViewQualifierModel parentModel =
                CustomsContent.GetCustomsQualifierPrevLevel(this._foundList[listPosition].Index, Options.CustomsViewDate);
            // A result with no parent is accepted only when its trimmed index has exactly
            // TreeViewOffsetWidth characters. Any other parentless result returns null, so the
            // caller gets no intent.
            if (parentModel == null && this._foundList[listPosition].Index.Trim().Length != TreeViewContentCommon.TreeViewOffsetWidth)
            {
                return null;
            }

            // The intent names no target component; it only carries extras for the caller to use.
            Intent intentExtra = new Intent();
            if (parentModel != null)
            {
                intentExtra.PutExtra(CommonConstants.TreeViewParentIndexOption, parentModel.Index);
                // The parent's Level is converted to an int before it is stored.
                intentExtra.PutExtra(CommonConstants.TreeViewParentLevelOption, Convert.ToInt32(parentModel.Level));
                intentExtra.PutExtra(CommonConstants.TreeViewCaptionTitleOption, parentModel.Title);
                intentExtra.PutExtra(CommonConstants.TreeViewCaptionTextOption, parentModel.Name);
            }

            // The selected index is always added, with or without a parent.
            intentExtra.PutExtra(CommonConstants.SelectedIndexOption, this._foundList[listPosition].Index);

            return intentExtra;
        }

    }
}
