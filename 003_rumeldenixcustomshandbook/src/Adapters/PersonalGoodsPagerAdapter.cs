/*
 * Keeps a pager's fragments in a dictionary keyed by page position, so that pages the caller
 * supplies can be appended or removed while the pager runs. InstantiateItem records each fragment
 * the base adapter yields, and GetItem serves pages only from that dictionary. GetItemPosition
 * reports PositionNone for any fragment not stored, so after NotifyDataSetChanged the pager drops
 * it. AddFragment and RemoveFragment change the dictionary and the count together and then ask the
 * pager to refresh.
 */
using System.Collections.Generic;
using System.Linq;
using AndroidX.Fragment.App;
using Java.Lang;
using RU.Meldenix.Replacement;
using Object = Java.Lang.Object;

namespace ru.meldenix.customs.handbook.Adapters;

public class PersonalGoodsPagerAdapter : FragmentStateSubAdapter
{
    private int _pagesCount;
    /// <summary>
    /// GetItem reads this map without a check, so a fragment must be stored under a position before
    /// the pager asks for that page.
    /// </summary>
    private readonly Dictionary<int, Object> _retainFragments = new Dictionary<int, Object>();

    public PersonalGoodsPagerAdapter(FragmentManager fm, int pagesCount) : base(fm, FragmentStatePagerAdapter.BehaviorResumeOnlyCurrentFragment)
    {
        _pagesCount = pagesCount;
    }

    public override int Count
    {
        get { return _pagesCount; }
    }

    #region переопределение всех методов, которые мешают полному перерисовыванию фрагментов

    public override Fragment GetItem(int position)
    {
        return (Fragment)_retainFragments[position];
    }

    private int GetPosition(Object @object)
    {
        // When nothing matches, FirstOrDefault yields a default pair whose value is null, and that
        // becomes -1.
        var pair = _retainFragments.FirstOrDefault(x => x.Value == @object);

        if (pair.Value != null)
            return pair.Key;

        return -1;
    }

    public override int GetItemPosition(Object @object)
    {
        var position = GetPosition(@object);
        if (position != -1)
            return position;
        return PositionNone;
    }

    public override Object InstantiateItem(Android.Views.ViewGroup container, int position)
    {
        var fragment = (Fragment)base.InstantiateItem(container, position);
        // Dictionary.Add throws on a duplicate key, so a fragment is recorded only when it is not
        // stored yet.
        if (GetPosition(fragment) < 0)
            _retainFragments.Add(position, fragment);
        return fragment;
    }

    public override void DestroyItem(Android.Views.ViewGroup container, int position, Object @object)
    {
        // Fragments inside the page range stay stored when their views are destroyed, so GetItem
        // can return the same instance later.
        if (position >= _pagesCount)
            _retainFragments.Remove(position);
        base.DestroyItem(container, position, @object);
    }

    #endregion

    public Fragment this[int position]
    {
        get
        {
            if (_retainFragments.ContainsKey(position))
            {
                return (Fragment)_retainFragments[position];
            }

            return null;
        }
    }

    public void AddFragment(Fragment fragment)
    {
        // The new fragment is keyed by the old count, which is the slot after the last page: with
        // 3 pages it goes under key 3 and the count becomes 4.
        _retainFragments.Add(_pagesCount, fragment);
        _pagesCount++;
        NotifyDataSetChanged();
    }

    public void RemoveFragment(int position)
    {
        _retainFragments.Remove(position);
        _pagesCount--;
        NotifyDataSetChanged();
    }
}
