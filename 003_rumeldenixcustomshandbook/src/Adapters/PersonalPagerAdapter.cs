using System.Collections.Generic;
using Android.Views;
using AndroidX.Fragment.App;
using ru.meldenix.customs.handbook.Fragments;
using RU.Meldenix.Replacement;

namespace ru.meldenix.customs.handbook.Adapters
{
    /// <summary>
    /// Personal goods calculation tabs: the calculation with its goods, and the payments. Live
    /// fragments are tracked by tab position so callers can reach them through the indexer.
    /// </summary>
    public class PersonalPagerAdapter : FragmentStateSubAdapter
    {
        private static readonly string[] PersonalPageTitles = { "Расчет", "Платежи" };

        // Структура содержит объекты Фагментов (ключ - номер вкладки)
        private Dictionary<int, Fragment> _retainFragments = new Dictionary<int, Fragment>();

        /// <summary>
        /// Only the visible tab is resumed; the other stays started.
        /// </summary>
        public PersonalPagerAdapter(FragmentManager fm) : base(fm, BehaviorResumeOnlyCurrentFragment)
        {
        }

        public override Java.Lang.ICharSequence GetPageTitleFormatted(int position)
        {
            return new Java.Lang.String(PersonalPageTitles[position]);
        }

        public override int Count => PersonalPageTitles.Length;

        public override Fragment GetItem(int position)
        {
            // Any position past 0 gives the payments tab, so Count must match the number of
            // titles.
            return position == 0 ? PersonalHeadFragment.NewInstance() : PersonalPaymentsFragment.NewInstance();
        }

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            var fragment = (Fragment)base.InstantiateItem(container, position);

            // Add throws if the position is already tracked, so DestroyItem must always run before
            // the same page is instantiated again.
            _retainFragments.Add(position, fragment);

            return fragment;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            _retainFragments.Remove(position);

            base.DestroyItem(container, position, @object);
        }

        /// <summary>
        /// Returns null for a tab whose fragment is not currently instantiated.
        /// </summary>
        public Fragment this[int position] => _retainFragments.ContainsKey(position)
            ? _retainFragments[position] : null;
    }
}
