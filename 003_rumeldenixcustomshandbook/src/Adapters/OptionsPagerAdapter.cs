/*
 * Serves the four option pages in a fixed order, with their titles and a way to reach whichever
 * page fragments are live. The position picks both the title from Titles and the fragment GetItem
 * builds. InstantiateItem records each fragment the base class hands back under its position,
 * DestroyItem drops it before the base destroys it, and the indexer reads that record, giving null
 * for a page not currently held.
 */
using System.Collections.Generic;
using Android.Views;
using AndroidX.Fragment.App;
using ru.meldenix.customs.handbook.Fragments;
using RU.Meldenix.Replacement;
using Object = Java.Lang.Object;
using String = Java.Lang.String;

namespace ru.meldenix.customs.handbook.Adapters;

/// <summary>
/// Options pager with the fixed calculation, goods information, theme and update pages; the
/// calculation page comes first.
/// </summary>
public class OptionsPagerAdapter : FragmentStateSubAdapter
{
    /// <summary>
    /// The order here must match the cases in GetItem, and Count is taken from this array, so a new
    /// page needs both a title and a case.
    /// </summary>
    static readonly string[] Titles = { "Расчет", "Сведения о товаре", "Оформление", "Обновление" };

    /// <summary>
    /// Filled only by InstantiateItem and emptied only by DestroyItem.
    /// </summary>
    private readonly Dictionary<int, Fragment> _retainFragments = new Dictionary<int, Fragment>();

    public OptionsPagerAdapter(FragmentManager fm) : base(fm, FragmentStatePagerAdapter.BehaviorResumeOnlyCurrentFragment)
    {
    }

    public override Java.Lang.ICharSequence GetPageTitleFormatted(int position)
    {
        // Positions outside the four titles throw IndexOutOfRangeException.
        return new String(Titles[position]);
    }

    public override int Count
    {
        get { return Titles.Length; }
    }

    public override Fragment GetItem(int position)
    {
        switch (position)
        {
            case 0:
                return OptionsCalculateFragment.NewInstance();
            case 1:
                return OptionsGoodsInfoFragment.NewInstance();
            case 2:
                return OptionsThemeFragment.NewInstance();
            // Takes position 3 and any other position outside 0 to 2.
            default:
                return OptionsUpdateFragment.NewInstance();
        }
    }

    public override Object InstantiateItem(ViewGroup container, int position)
    {
        var fragment = (Fragment) base.InstantiateItem(container, position);
        // Dictionary.Add throws ArgumentException if the position is already recorded, so the page
        // at that position must have gone through DestroyItem first.
        _retainFragments.Add(position, fragment);
        return fragment;
    }

    public override void DestroyItem(ViewGroup container, int position, Object @object)
    {
        _retainFragments.Remove(position);
        base.DestroyItem(container, position, @object);
    }

    public Fragment this[int position]
    {
        get
        {
            if (_retainFragments.ContainsKey(position))
            {
                return _retainFragments[position];
            }

            return null;
        }
    }
}
