using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;
using AndroidX.Fragment.App;
using AndroidX.ViewPager.Widget;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Fragments;
using RU.Meldenix.Replacement;
using Android.OS;

namespace ru.meldenix.customs.handbook.Adapters
{
    /// <summary>
    /// Goods pages whose count changes at run time; fragments are supplied by AddFragment rather
    /// than built in GetItem.
    /// </summary>
    public class ContractGoodsPagerAdapter : FragmentStateSubAdapter
    {
        private int _pagesCount;

        // Структура содержит объекты Фагментов (ключ - номер вкладки)
        private Dictionary<int, object> _retainFragments = new Dictionary<int, object>();

        public ContractGoodsPagerAdapter(FragmentManager fm, int pagesCount) : base(fm, BehaviorResumeOnlyCurrentFragment)
        {
            _pagesCount = pagesCount;
        }

        public override int Count => _pagesCount;

        // Called to instantiate the fragment for the given page. Return the Fragment that is associated with the page at position.
        public override Fragment GetItem(int position)
        {
            // GetItem only works for positions already registered, otherwise the dictionary lookup
            // throws.
            return (Fragment) _retainFragments[position];
        }

        // Найти позицию в коллекции Фрагментов по объекту Фрагмента, который нужно получить
        private int GetPosition(Java.Lang.Object @object)
        {
            var fragm = _retainFragments.FirstOrDefault(x => x.Value == @object);

            if (fragm.Value != null)
            {
                return fragm.Key;
            }

            return -1;
        }

        public override int GetItemPosition(Java.Lang.Object @object)
        {
            var position = GetPosition(@object);

            // Unknown fragments report PositionNone so the pager drops them after
            // NotifyDataSetChanged.
            return position != -1 ? position : PositionNone;
        }

        // create the fragment and initialize it
        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            var fragment = (Fragment) base.InstantiateItem(container, position);

            // A fragment already registered by AddFragment is not added a second time.
            if (GetPosition(fragment) < 0)
            {
                _retainFragments.Add(position, fragment);
            }

            return fragment;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            // The fragment stays registered so GetItem can return it when the page is rebuilt.
            base.DestroyItem(container, position, @object);
        }

        public ContractCommonGoodsFragment this[int position] => _retainFragments.ContainsKey(position)
            ? (ContractCommonGoodsFragment) _retainFragments[position] : null;

        // добавить фрагмент
        public void AddFragment(Fragment fragment)
        {
            // The new fragment goes at the next free position, e.g. with 3 pages it becomes key 3
            // and the count becomes 4.
            _retainFragments.Add(_pagesCount, fragment);

            _pagesCount++;

            NotifyDataSetChanged();
        }

        // удалить фрагмент
        public void RemoveFragment(int position)
        {
            // Later positions are not shifted, so removing a page other than the last leaves a gap
            // in the keys.
            _retainFragments.Remove(position);

            _pagesCount--;

            NotifyDataSetChanged();
        }
    }
}
