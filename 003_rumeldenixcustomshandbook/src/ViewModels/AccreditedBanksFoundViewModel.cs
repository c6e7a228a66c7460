using Android.Content;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ru.meldenix.customs.handbook.ViewModels
{
    /// <summary>
    /// Searches accredited banks as of the banks viewing date and opens the chosen bank.
    /// </summary>
    class AccreditedBanksFoundViewModel : Common.FoundViewModelCommon
    {
        private Task<List<Models.AccreditedBanksSimplifiedModel>> _searchTask;
        private List<Models.AccreditedBanksSimplifiedModel> _foundList;

        /// <summary>
        /// Valid only after a result has been received.
        /// </summary>
        public override int FoundCount
        {
            get { return this._foundList.Count; }
        }

        public override void ReceiveData()
        {
            _tokenSource = new System.Threading.CancellationTokenSource();

            // Чтение данных в отдельном потоке
            if (_searchTask == null)
            {
                // The date is read once, on the first call, and later calls replay the cached
                // search.
                _searchTask = DataBase.AccreditedBanksContent.FindAccreditedBanksQualifierValueAsync(this.Owner.SearchActivity.SearchContent, Common.Options.BanksViewDate, _tokenSource);
            }
            // Runs on the UI thread only after a successful search that was not cancelled.
            _searchTask.ContinueWith(t =>
            {
                if (_tokenSource != null)
                {
                    _foundList = t.Result;

                    // Наполняем список данных классификатора и отображаем данные в списке
                    this.Owner.OnFindEnd(new Adapters.AccreditedBanksSearchAdapter(this.Owner.Activity, _foundList.ConvertAll(x => (Models.CommonQualifierModel)x).ToList(), true, this.Owner.SearchActivity.SearchContent));

                    lock (_tokenLock)
                    {
                        _tokenSource?.Dispose();
                        _tokenSource = null;
                    }
                }
            }, _tokenSource.Token, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Passes the bank's _id to the list activity; listPosition must fall within
        /// _foundList.
        /// </summary>
        public override Intent CreateIntentExtra(int listPosition)
        {
            Intent extraData = new Intent(this.Owner.Activity, typeof(AccreditedBanksActivity));
            // Взять ключ выбранного документа
            extraData.PutExtra(Common.CommonConstants.SelectedIndexOption, _foundList[listPosition]._id);
            return extraData;
        }
    }
}
