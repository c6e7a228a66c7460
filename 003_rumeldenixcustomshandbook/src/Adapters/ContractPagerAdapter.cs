/*
 * Supplies the contract screen's pager tabs. The page count and titles come from
 * ContractsCommon.ContractPageTitles. Page 0 is the head form, expert or simple by the expert-mode
 * flag, page 1 is the goods list, and every later position is the payments fragment. Fragments are
 * recorded by position when instantiated and removed when destroyed, so the indexer returns only
 * fragments that currently exist and null otherwise.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using AndroidX.Core.OS;
using AndroidX.Fragment.App;
using AndroidX.ViewPager.Widget;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Fragments;
using ru.meldenix.customs.handbook.Models;
using RU.Meldenix.Replacement;
using Android.OS;
using static ru.meldenix.customs.handbook.Common.Options;

namespace ru.meldenix.customs.handbook.Adapters
{
    public class ContractPagerAdapter : FragmentStateSubAdapter
    {
        // Структура содержит объекты Фагментов (ключ - номер вкладки)
        private Dictionary<int, Fragment> _retainFragments = new Dictionary<int, Fragment>();

        public ContractPagerAdapter(FragmentManager fm) : base(fm, BehaviorResumeOnlyCurrentFragment)
        {
        }

        public override Java.Lang.ICharSequence GetPageTitleFormatted(int position)
        {
            return new Java.Lang.String(ContractsCommon.ContractPageTitles[position]);
        }

        public override int Count => ContractsCommon.ContractPageTitles.Length;

        public override Fragment GetItem(int position)
        {
            switch (position)
            {
                case 0:
                    // The expert-mode flag is checked only here, when the head page's fragment is
                    // created.
                    return CalculatePayments.HasFlag(CalculatePaymentsFlags.pfExpertMode) 
                        ? ContractExpertHeadFragment.NewInstance() : (Fragment)ContractHeadFragment.NewInstance();
                case 1:
                    return ContractGoodsFragment.NewInstance();
                default:
                    return ContractPaymentsFragment.NewInstance();
            }
        }

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            var fragment = (Fragment)base.InstantiateItem(container, position);

            // Dictionary.Add throws if the position is already registered, so DestroyItem has to
            // remove a page before it can be instantiated again.
            _retainFragments.Add(position, fragment);

            return fragment;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            _retainFragments.Remove(position);

            base.DestroyItem(container, position, @object);
        }

        /// <summary>
        /// Returns null for a page that is not currently instantiated, so callers must check the
        /// result.
        /// </summary>
        public Fragment this[int position] => _retainFragments.ContainsKey(position) 
            ? _retainFragments[position] : null;
    }
}
