/*
 * Adapts four delegates to the framework's ActionMode.ICallback, so a caller can build an action
 * mode from lambdas; each callback passes its arguments straight to the matching delegate and
 * returns its result.
 */
using System;
using Android.Views;

namespace ru.meldenix.customs.handbook.Common
{
    /// <summary>
    /// An action mode callback made of the four delegates that handle its steps.
    /// </summary>
    public class CreateActionModeImpl : Java.Lang.Object, ActionMode.ICallback
    {
        private readonly Func<ActionMode, IMenu, bool> _onCreate;
        private readonly Func<ActionMode, IMenu, bool> _onPrepare;
        private readonly Func<ActionMode, IMenuItem, bool> _onActionItemClicked;
        private readonly Action<ActionMode> _onDestroy;

        /// <summary>
        /// None of the delegates is checked, so each must be non-null or its callback throws when
        /// the framework calls it.
        /// </summary>
        public CreateActionModeImpl(Func<ActionMode, IMenu, bool> onCreate, Func<ActionMode, IMenu, bool> onPrepare,
            Func<ActionMode, IMenuItem, bool> onActionItemClicked, Action<ActionMode> onDestroy)
        {
            _onCreate = onCreate;
            _onPrepare = onPrepare;
            _onActionItemClicked = onActionItemClicked;
            _onDestroy = onDestroy;
        }

        /// <summary>
        /// If onCreate returns false, the framework does not start the action mode.
        /// </summary>
        public bool OnCreateActionMode(ActionMode mode, IMenu menu) => _onCreate(mode, menu);

        public bool OnPrepareActionMode(ActionMode mode, IMenu menu) => _onPrepare(mode, menu);

        public bool OnActionItemClicked(ActionMode mode, IMenuItem item) => _onActionItemClicked(mode, item);

        public void OnDestroyActionMode(ActionMode mode) => _onDestroy(mode);
    }
}
