/*
 * Pager adapter with one GlossaryFragment per entry of GlossaryCommon.GlossaryPages, which also
 * supplies the tab titles. It keeps a map from position to live fragment: InstantiateItem adds an
 * entry, DestroyItem removes it, and the indexer returns null for any page that is not currently
 * instantiated.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using AndroidX.Fragment.App;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Fragments;
using RU.Meldenix.Replacement;
using String = Java.Lang.String;

namespace ru.meldenix.customs.handbook.Adapters
{

    public class GlossaryPagerAdapter : FragmentStateSubAdapter
    {
        /// <summary>
        /// Holds only pages that the pager currently has instantiated.
        /// </summary>
        private Dictionary<int, GlossaryFragment> _retainFragments = new Dictionary<int, GlossaryFragment>();

        public GlossaryPagerAdapter(FragmentManager fm) : base(fm, 1)
        {
        }

        public override Java.Lang.ICharSequence GetPageTitleFormatted(int position)
        {
            return new String(GlossaryCommon.GlossaryPages[position].Title.ToString());
        }

        public override int Count => GlossaryCommon.GlossaryPages.Length;

        public override Fragment GetItem(int position)
        {
           return GlossaryFragment.NewInstance(position);
        }

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            GlossaryFragment glossaryFragment = (GlossaryFragment)base.InstantiateItem(container, position);
            // Dictionary.Add throws on a duplicate key, so this relies on DestroyItem removing a
            // position before that position is instantiated again.
            _retainFragments.Add(position, glossaryFragment);
            return glossaryFragment;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            _retainFragments.Remove(position);
            base.DestroyItem(container, position, @object);
        }

        /// <summary>
        /// Lets callers reach the live fragment for a page; a null result means the page is not
        /// currently instantiated.
        /// </summary>
        public GlossaryFragment this[int position]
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
}
