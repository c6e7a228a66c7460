/*
 * Runs a personal calculation journal search for the owner's search text on a background task,
 * keeps the hits in _foundList, and hands the owner a PersonalJournalSearchAdapter over them on
 * the caller's synchronization context. CreateIntentExtra maps a list position back to a hit's
 * _id, so it and FoundCount work only after a search has completed.
 */
using Android.Content;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ru.meldenix.customs.handbook.ViewModels
{
    public class PersonalFoundViewModel : Common.FoundViewModelCommon
    {
        private Task<List<Models.PersonalCalcJournalModel>> _searchTask;
        private List<Models.PersonalCalcJournalModel> _foundList;

        public override int FoundCount
        {
            // Throws NullReferenceException until the first successful search has filled
            // _foundList.
            get { return this._foundList.Count; }
        }

        public override void ReceiveData()
        {
            _tokenSource = new System.Threading.CancellationTokenSource();

            // Чтение данных в отдельном потоке
            if (_searchTask == null)
            {
                // The task is cached after the first call, so later calls reuse its result; the
                // whole token source is passed, not just its token.
                _searchTask = DataBase.ContractsContent.FindPersonalValueAsync(this.Owner.SearchActivity.SearchContent, _tokenSource);
            }
            _searchTask.ContinueWith(t =>
            {
                if (_tokenSource != null)
                {
                    _foundList = t.Result;

                    // Наполняем список данных классификатора и отображаем данные в списке
                    this.Owner.OnFindEnd(new Adapters.PersonalJournalSearchAdapter(this.Owner.Activity, _foundList.ConvertAll(x => (Models.BaseCalcJournalModel)x).ToList(), true, this.Owner.SearchActivity.SearchContent));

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
            Intent extraData = new Intent(this.Owner.Activity, typeof(PersonalJournalActivity));
            // The returned intent carries no extras; the chosen _id is handed over through static
            // Common.JournalIntent state, which is reset here before the key is set.
            Common.JournalIntent.ClearIntent();
            // Взять ключ выбранного документа
            Common.JournalIntent.SelectedIndexOption = _foundList[listPosition]._id;
            return extraData;
        }
    }
}
