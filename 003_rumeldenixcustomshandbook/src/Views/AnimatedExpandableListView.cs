using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace ru.meldenix.customs.handbook.Views
{
    /// <summary>
    /// Expandable list whose groups open and close with an animation. The device draws no
    /// animation, so a group opens or closes at once.
    /// </summary>
    public class AnimatedExpandableListView : ExpandableListView
    {
        public AnimatedExpandableListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public bool ExpandGroupWithAnimation(int groupPosition)
        {
            return ExpandGroup(groupPosition);
        }

        public bool CollapseGroupWithAnimation(int groupPosition)
        {
            return CollapseGroup(groupPosition);
        }

        /// <summary>
        /// Adapter of an animated list: subclasses give the real children, and the list's child
        /// rows are made from them.
        /// </summary>
        public abstract class AnimatedExpandableListAdapter : BaseExpandableListAdapter
        {
            public abstract View GetRealChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent);

            public abstract int GetRealChildrenCount(int groupPosition);

            public sealed override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
            {
                return GetRealChildView(groupPosition, childPosition, isLastChild, convertView, parent);
            }

            public sealed override int GetChildrenCount(int groupPosition)
            {
                return GetRealChildrenCount(groupPosition);
            }
        }
    }
}
