/*
 * Searches taxonomic decisions for the owner's search text on a background task, stores the hits
 * in _foundList and hands the owner a TaxonomicDecisionsSearchAdapter over them, cast to
 * CommonQualifierModel, on the caller's synchronization context. CreateIntentExtra turns a list
 * position into an intent for TaxonomicDecisionsActivity carrying that hit's _id, so it and
 * FoundCount rely on a finished search.
 */
using Android.Content;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ru.meldenix.customs.handbook.ViewModels
{
    public class TaxonomicDecisionsFoundViewModel : Common.FoundViewModelCommon
    {
        private Task<List<Models.TaxonomicDecisionsModel>> _searchTask;
        private List<Models.TaxonomicDecisionsModel> _foundList;

        public override int FoundCount
        {
            // _foundList is null until a search completes, so reading this earlier throws
            // NullReferenceException.
            get { return this._foundList.Count; }
        }

        public override void ReceiveData()
        {
            _tokenSource = new System.Threading.CancellationTokenSource();

            // Чтение данных в отдельном потоке
            if (_searchTask == null)
            {
                // The task is created once and later calls reuse its result; it receives the token
                // source itself, not only its token.
                _searchTask = DataBase.TaxonomicDecisionsContent.FindTaxonomicDecisionsQualifierValueAsync(this.Owner.SearchActivity.SearchContent, _tokenSource);
            }
            _searchTask.ContinueWith(t =>
            {
                if (_tokenSource != null)
                {
                    _foundList = t.Result;

                    // Наполняем список данных классификатора и отображаем данные в списке
                    this.Owner.OnFindEnd(new Adapters.TaxonomicDecisionsSearchAdapter(this.Owner.Activity, _foundList.ConvertAll(x => (Models.CommonQualifierModel)x).ToList(), true, this.Owner.SearchActivity.SearchContent));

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
            Intent extraData = new Intent(this.Owner.Activity, typeof(TaxonomicDecisionsActivity));
            // Взять ключ выбранного документа
            extraData.PutExtra(Common.CommonConstants.SelectedIndexOption, _foundList[listPosition]._id);
            return extraData;
        }
    }
}
