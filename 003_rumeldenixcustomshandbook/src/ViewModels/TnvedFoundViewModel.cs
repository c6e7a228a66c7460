/*
 * Searches the Tnved classifier for the owner's search text as of Options.TnvedViewDate on a
 * background task, keeps the hits, and hands the owner a TnvedTreeViewSearchAdapter over them on
 * the caller's synchronization context. CreateIntentExtra looks up the chosen hit's parent so the
 * tree can be opened at that node, and returns null when a non-root hit has no parent.
 */
using Android.Content;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ru.meldenix.customs.handbook.ViewModels
{
    public class TnvedFoundViewModel : Common.FoundViewModelCommon
    {
        private Task<List<Models.TnvedTreeViewQualifierModel>> _searchTask;
        private List<Models.TnvedTreeViewQualifierModel> _foundList;

        public override int FoundCount
        {
            // Valid only after a completed search; before that, _foundList is null.
            get { return this._foundList.Count; }
        }

        public override void ReceiveData()
        {
            _tokenSource = new System.Threading.CancellationTokenSource();

            // Чтение данных в отдельном потоке
            if (_searchTask == null)
            {
                // The task is cached after the first call, so a later change of the search text or
                // TnvedViewDate does not re-query.
                _searchTask = DataBase.TnvedContent.FindTnvedQualifierValueAsync(this.Owner.SearchActivity.SearchContent, Common.Options.TnvedViewDate, _tokenSource);
            }
            _searchTask.ContinueWith(t =>
            {
                if (_tokenSource != null)
                {
                    _foundList = t.Result;

                    // Наполняем список данных классификатора и отображаем данные в списке
                    this.Owner.OnFindEnd(new Adapters.TnvedTreeViewSearchAdapter(this.Owner.Activity, _foundList.ConvertAll(x => (Models.CommonTreeViewQualifierModel)x).ToList(), true, this.Owner.SearchActivity.SearchContent));

                    lock (_tokenLock)
                    {
                        _tokenSource?.Dispose();
                        _tokenSource = null;
                    }
                }
            }, _tokenSource.Token, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.FromCurrentSynchronizationContext());
        }

        public override Intent CreateIntentExtra(int listPosition)
        {
            // The parent lookup uses the same TnvedViewDate as the search.
            var selectedItem = DataBase.TnvedContent.GetTnvedQualifierPrevLevel(_foundList[listPosition].Index, Common.Options.TnvedViewDate);

            // Если нет родительского узла и выбранный индекс корневого узла
            if (selectedItem == null && _foundList[listPosition].Index.Trim().Length != Common.TreeViewContentCommon.TreeViewOffsetWidth)
            {
                return null;
            }

            // No target component is set on this intent; it only carries extras for the tree view.
            Intent extraData = new Intent();

            if (selectedItem != null)
            {
                // Построение родительских данных и развертка дерева от корневого узла до искомого элемента
                extraData.PutExtra(Common.CommonConstants.TreeViewParentIndexOption, selectedItem.Index);
                extraData.PutExtra(Common.CommonConstants.TreeViewParentLevelOption, Convert.ToInt32(selectedItem.Level));
                extraData.PutExtra(Common.CommonConstants.TreeViewCaptionTitleOption, selectedItem.Title);
                // An empty LongName falls back to Name.
                extraData.PutExtra(Common.CommonConstants.TreeViewCaptionTextOption, !String.IsNullOrEmpty(selectedItem.LongName) ? selectedItem.LongName : selectedItem.Name);
            }
            extraData.PutExtra(Common.CommonConstants.SelectedIndexOption, _foundList[listPosition].Index);

            return extraData;
        }
    }
}
