/*
 * Groups several TouchDelegates behind one, so a parent view can route touches to more than one
 * child. A Down event is offered to each delegate in insertion order, and the first that accepts
 * it becomes the current delegate. Move, Up and Cancel then go only to that delegate, and Up or
 * Cancel release it.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Java.Lang;

namespace ru.meldenix.customs.handbook.Views.Fab
{
    class FabTouchDelegateGroup : TouchDelegate
    {
        /// <summary>
        /// These empty bounds are passed to the base constructor; the OnTouchEvent override never
        /// calls the base, so they are not used for hit testing.
        /// </summary>
        static readonly Rect UselessHackyRect = new Rect();
        readonly List<TouchDelegate> _touchDelegates = new List<TouchDelegate>();
        TouchDelegate _currentTouchDelegate;

        public FabTouchDelegateGroup(View uselessHackyView) : base(UselessHackyRect, uselessHackyView)
        {
        }

        public void AddTouchDelegate(TouchDelegate touchDelegate)
        {
            _touchDelegates.Add(touchDelegate);
        }

        public void RemoveTouchDelegate(TouchDelegate touchDelegate)
        {
            _touchDelegates.Remove(touchDelegate);
            // Removing the active delegate keeps the rest of its gesture from reaching it.
            if (_currentTouchDelegate == touchDelegate)
                _currentTouchDelegate = null;
        }

        public void ClearTouchDelegates()
        {
            _touchDelegates.Clear();
            _currentTouchDelegate = null;
        }

        /// <summary>
        /// Defaults to false, so every event is refused until this is set.
        /// </summary>
        public bool Enabled { get; set; }
        public override bool OnTouchEvent(MotionEvent mevent)
        {
            if (!Enabled)
                return false;
            
            TouchDelegate targetDelegate = null;
            switch (mevent.Action)
            {
            case MotionEventActions.Down:
                for (int i = 0; i < _touchDelegates.Count(); i++)
                {
                    var touchDelegate = _touchDelegates[i];
                    if (touchDelegate.OnTouchEvent(mevent))
                    {
                        _currentTouchDelegate = touchDelegate;
                        return true;
                    }
                }
                break;
            case MotionEventActions.Move:
                targetDelegate = _currentTouchDelegate;
                break;
            case MotionEventActions.Cancel:
            case MotionEventActions.Up:
                targetDelegate = _currentTouchDelegate;
                _currentTouchDelegate = null;
                break;
            }
            // Returns false for a Down that no delegate accepted, for gestures with no current
            // delegate, and for any other action.
            return targetDelegate != null && targetDelegate.OnTouchEvent(mevent);
        }
    }
}
