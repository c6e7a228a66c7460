// Stand-in for AndroidX.Fragment.App and AndroidX.Lifecycle: fragments with their lifecycle, the
// fragment manager that adds, shows, hides and removes them in its activity's views and keeps the
// back stack, dialog fragments, fragment activities, and view models kept across recreation.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace AndroidX.Fragment.App
{
    [Register("androidx/fragment/app/Fragment", DoNotGenerateAcw = true)]
    public class Fragment : Java.Lang.Object, AndroidX.Lifecycle.IViewModelStoreOwner
    {
        internal enum State { Initial, Created, Started, Resumed }

        FragmentManager _childFragmentManager;

        public Fragment() { }
        protected Fragment(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        #region State

        public string Tag { get; internal set; }
        public int Id { get; internal set; }
        public Bundle Arguments { get; set; }
        public FragmentManager FragmentManager { get; internal set; }
        public FragmentManager ParentFragmentManager => FragmentManager ?? throw new Java.Lang.IllegalStateException($"Fragment {this} not associated with a fragment manager.");
        public FragmentActivity Activity => FragmentManager?.Host;
        public Context Context => Activity;
        /// <summary>
        /// A fragment with no activity gets the application's resources here. In AndroidX,
        /// Resources, and so GetString, throws IllegalStateException when the fragment is not
        /// attached.
        /// </summary>
        public Resources Resources => (Context ?? Application.Context).Resources;
        public View View { get; private set; }
        public bool IsAdded => FragmentManager != null;
        public bool IsHidden { get; internal set; }
        public bool IsDetached { get; internal set; }
        public bool IsVisible => IsAdded && !IsHidden && View != null;
        public bool IsStateSaved => FragmentManager?.IsStateSaved ?? false;
        internal State Current { get; set; }
        /// <summary>The page this fragment is in a state pager adapter, or -1.</summary>
        internal int PagerPosition { get; set; } = -1;

        public FragmentManager ChildFragmentManager => _childFragmentManager ??= new FragmentManager(this);

        public AndroidX.Lifecycle.ViewModelStore ViewModelStore { get; internal set; } = new AndroidX.Lifecycle.ViewModelStore();

        public string GetString(int resId) => Resources.GetString(resId);

        public string GetString(int resId, params Java.Lang.Object[] formatArgs) => Resources.GetString(resId, formatArgs);

        public void StartActivity(Intent intent) => Activity.StartActivity(intent);

        public void StartActivityForResult(Intent intent, int requestCode) => Activity.StartActivityForResult(intent, requestCode);

        public AndroidX.Activity.Result.ActivityResultLauncher RegisterForActivityResult(
            AndroidX.Activity.Result.Contract.ActivityResultContract contract, AndroidX.Activity.Result.IActivityResultCallback callback) =>
            new AndroidX.Activity.Result.ActivityResultLauncher(() => Activity, contract, callback);

        #endregion

        #region Lifecycle

        public virtual void OnAttach(Context context) { }
        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnViewCreated(View view, Bundle savedInstanceState) { }
        public virtual void OnStart() { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnStop() { }
        public virtual void OnDestroyView() { }
        public virtual void OnDestroy() { }
        public virtual void OnDetach() { }
        public virtual void OnSaveInstanceState(Bundle outState) { }
        public virtual void OnConfigurationChanged(Configuration newConfig) { }
        public virtual void OnHiddenChanged(bool hidden) { }
        public virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data) { }

        internal virtual void PerformCreate(Bundle savedInstanceState)
        {
            OnAttach(Activity);
            OnCreate(savedInstanceState);
            Current = State.Created;
        }

        internal virtual void PerformCreateView(ViewGroup container, Bundle savedInstanceState)
        {
            View = OnCreateView(LayoutInflater.From(Activity), container, savedInstanceState);
            if (View != null)
            {
                container?.AddView(View);
                OnViewCreated(View, savedInstanceState);
                if (savedInstanceState != null)
                    AndroidX.ViewPager.Widget.ViewPager.RestoreCurrentItems(View, savedInstanceState);
            }
        }

        internal virtual void PerformStart()
        {
            OnStart();
            Current = State.Started;
            _childFragmentManager?.DispatchState(State.Started);
        }

        internal virtual void PerformResume()
        {
            OnResume();
            Current = State.Resumed;
            _childFragmentManager?.DispatchState(State.Resumed);
        }

        internal virtual void PerformPause()
        {
            _childFragmentManager?.DispatchState(State.Started);
            OnPause();
            Current = State.Started;
        }

        internal virtual void PerformStop()
        {
            _childFragmentManager?.DispatchState(State.Created);
            OnStop();
            Current = State.Created;
        }

        internal virtual void PerformDestroyView()
        {
            // Here the child fragments are removed and destroyed along with the view. In AndroidX
            // they stay added and only lose their views.
            _childFragmentManager?.RemoveAll();
            OnDestroyView();
            (View?.Parent as ViewGroup)?.RemoveView(View);
            View = null;
        }

        internal virtual void PerformDestroy()
        {
            OnDestroy();
            OnDetach();
            Current = State.Initial;
        }

        #endregion
    }

    [Register("androidx/fragment/app/DialogFragment", DoNotGenerateAcw = true)]
    public class DialogFragment : Fragment, IDialogInterfaceOnDismissListener, IDialogInterfaceOnCancelListener
    {
        public const int StyleNormal = 0;
        public const int StyleNoTitle = 1;
        public const int StyleNoFrame = 2;

        public DialogFragment() { }
        protected DialogFragment(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public Dialog Dialog { get; private set; }
        public bool Cancelable { get; set; } = true;
        public int Style { get; private set; }

        /// <summary>
        /// The theme is ignored and the style is only stored. AndroidX applies both to the dialog
        /// it makes.
        /// </summary>
        public void SetStyle(int style, int theme) => Style = style;

        /// <summary>Adds the dialog to the manager under its tag, where FindFragmentByTag finds it.</summary>
        public virtual void Show(FragmentManager manager, string tag) => manager.BeginTransaction().Add(this, tag).Commit();

        /// <summary>
        /// The removal commits allowing state loss, so Dismiss does not throw after the state is
        /// saved, and DismissAllowingStateLoss does the same. In AndroidX, only
        /// DismissAllowingStateLoss allows state loss.
        /// </summary>
        public virtual void Dismiss() => FragmentManager?.BeginTransaction().Remove(this).CommitAllowingStateLoss();

        public void DismissAllowingStateLoss() => Dismiss();

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(Activity);

        public virtual void OnDismiss(IDialogInterface dialog) { }

        public virtual void OnCancel(IDialogInterface dialog) { }

        internal override void PerformCreateView(ViewGroup container, Bundle savedInstanceState)
        {
            Dialog = OnCreateDialog(savedInstanceState);
            base.PerformCreateView(null, savedInstanceState);
            if (View != null)
                Dialog.SetContentView(View);
            Dialog.SetCancelable(Cancelable);
            Dialog.DismissEvent += DialogDismissed;
            Dialog.CancelEvent += (sender, e) => OnCancel(Dialog);
        }

        internal override void PerformStart()
        {
            base.PerformStart();
            Dialog?.Show();
        }

        internal override void PerformDestroyView()
        {
            if (Dialog != null)
            {
                Dialog.DismissEvent -= DialogDismissed;
                if (Dialog.IsShowing)
                {
                    Dialog.Dismiss();
                    OnDismiss(Dialog);
                }
            }
            base.PerformDestroyView();
        }

        /// <summary>The user closed the dialog (a button, back): the fragment goes too.</summary>
        void DialogDismissed(object sender, EventArgs e)
        {
            OnDismiss(Dialog);
            Dialog.DismissEvent -= DialogDismissed;
            if (IsAdded)
                Dismiss();
        }
    }

    [Register("androidx/fragment/app/FragmentTransaction", DoNotGenerateAcw = true)]
    public class FragmentTransaction : Java.Lang.Object
    {
        internal enum Op { Add, Remove, Show, Hide, Attach, Detach }

        readonly FragmentManager _manager;
        internal readonly List<(Op op, Fragment fragment, int containerId, string tag)> Ops = new List<(Op, Fragment, int, string)>();
        internal string BackStackName { get; private set; }
        internal bool AddedToBackStack { get; private set; }

        internal FragmentTransaction(FragmentManager manager) { _manager = manager; }

        FragmentTransaction With(Op op, Fragment fragment, int containerId = 0, string tag = null)
        {
            Ops.Add((op, fragment, containerId, tag));
            return this;
        }

        public FragmentTransaction Add(Fragment fragment, string tag) => With(Op.Add, fragment, 0, tag);
        public FragmentTransaction Add(int containerViewId, Fragment fragment) => With(Op.Add, fragment, containerViewId);
        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) => With(Op.Add, fragment, containerViewId, tag);

        public FragmentTransaction Replace(int containerViewId, Fragment fragment) => Replace(containerViewId, fragment, null);

        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag)
        {
            foreach (var old in _manager.Fragments.Where(f => f.Id == containerViewId && f != fragment))
                With(Op.Remove, old);
            return With(Op.Add, fragment, containerViewId, tag);
        }

        public FragmentTransaction Remove(Fragment fragment) => With(Op.Remove, fragment);
        public FragmentTransaction Show(Fragment fragment) => With(Op.Show, fragment);
        public FragmentTransaction Hide(Fragment fragment) => With(Op.Hide, fragment);
        public FragmentTransaction Attach(Fragment fragment) => With(Op.Attach, fragment);
        public FragmentTransaction Detach(Fragment fragment) => With(Op.Detach, fragment);
        /// <summary>
        /// Animations and transitions are ignored, and operations take effect with no animation.
        /// </summary>
        public FragmentTransaction SetCustomAnimations(int enter, int exit) => this;
        public FragmentTransaction SetCustomAnimations(int enter, int exit, int popEnter, int popExit) => this;
        public FragmentTransaction SetTransition(int transition) => this;

        public FragmentTransaction AddToBackStack(string name)
        {
            AddedToBackStack = true;
            BackStackName = name;
            return this;
        }

        /// <summary>
        /// Commit applies the operations at once and returns 0. AndroidX queues them for the main
        /// thread and returns the back stack entry's id, or a negative number without
        /// AddToBackStack.
        /// </summary>
        public int Commit()
        {
            if (_manager.IsStateSaved)
                throw new Java.Lang.IllegalStateException("Can not perform this action after onSaveInstanceState");
            return CommitAllowingStateLoss();
        }

        public int CommitAllowingStateLoss()
        {
            _manager.Execute(this);
            return 0;
        }

        /// <summary>
        /// CommitNow accepts and records a transaction added to the back stack. AndroidX rejects
        /// such a transaction here.
        /// </summary>
        public void CommitNow() => CommitAllowingStateLoss();
    }

    [Register("androidx/fragment/app/FragmentManager", DoNotGenerateAcw = true)]
    public class FragmentManager : Java.Lang.Object
    {
        readonly List<Fragment> _fragments = new List<Fragment>();
        readonly List<FragmentTransaction> _backStack = new List<FragmentTransaction>();
        readonly FragmentActivity _host;
        readonly Fragment _parent;

        /// <summary>A manager of no activity, for fragments shown outside any screen.</summary>
        public FragmentManager() { }

        internal FragmentManager(FragmentActivity host) { _host = host; }

        internal FragmentManager(Fragment parent) { _parent = parent; }

        internal FragmentActivity Host => _host ?? _parent?.Activity;

        internal Fragment.State HostState => _parent?.Current ?? _host?.FragmentState ?? Fragment.State.Resumed;

        public bool IsStateSaved { get; internal set; }

        public IList<Fragment> Fragments => _fragments.ToList();

        public int BackStackEntryCount => _backStack.Count;

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

        /// <summary>
        /// Only added fragments are searched. AndroidX also finds fragments kept on the back stack.
        /// </summary>
        public Fragment FindFragmentByTag(string tag) => _fragments.LastOrDefault(f => f.Tag == tag && tag != null);

        public Fragment FindFragmentById(int id) => _fragments.LastOrDefault(f => f.Id == id && id != 0);

        /// <summary>
        /// Always false here, since commits run at once and leave nothing pending.
        /// </summary>
        public bool ExecutePendingTransactions() => false;

        public bool PopBackStackImmediate()
        {
            if (_backStack.Count == 0)
                return false;
            var last = _backStack[_backStack.Count - 1];
            _backStack.RemoveAt(_backStack.Count - 1);
            foreach (var (op, fragment, containerId, tag) in Enumerable.Reverse(last.Ops))
            {
                switch (op)
                {
                    case FragmentTransaction.Op.Add: Remove(fragment); break;
                    // Remove destroyed the fragment, so popping it back in runs it again from
                    // PerformCreate with no saved state. AndroidX keeps a fragment removed by a
                    // back stack entry created, with only its view destroyed, along with its
                    // state.
                    case FragmentTransaction.Op.Remove: Add(fragment, containerId == 0 ? fragment.Id : containerId, fragment.Tag, null); break;
                    case FragmentTransaction.Op.Show: SetHidden(fragment, true); break;
                    case FragmentTransaction.Op.Hide: SetHidden(fragment, false); break;
                    case FragmentTransaction.Op.Attach: Detach(fragment); break;
                    case FragmentTransaction.Op.Detach: Attach(fragment); break;
                }
            }
            return true;
        }

        /// <summary>
        /// Pops at once. In AndroidX, PopBackStack is queued and only PopBackStackImmediate runs
        /// now.
        /// </summary>
        public void PopBackStack() => PopBackStackImmediate();

        internal void Execute(FragmentTransaction transaction)
        {
            foreach (var (op, fragment, containerId, tag) in transaction.Ops)
            {
                switch (op)
                {
                    case FragmentTransaction.Op.Add: Add(fragment, containerId, tag, null); break;
                    case FragmentTransaction.Op.Remove: Remove(fragment); break;
                    case FragmentTransaction.Op.Show: SetHidden(fragment, false); break;
                    case FragmentTransaction.Op.Hide: SetHidden(fragment, true); break;
                    case FragmentTransaction.Op.Attach: Attach(fragment); break;
                    case FragmentTransaction.Op.Detach: Detach(fragment); break;
                }
            }
            if (transaction.AddedToBackStack)
                _backStack.Add(transaction);
        }

        /// <summary>
        /// Containers made known by the view that holds them, such as a view pager whose view is
        /// still being built and cannot be found from the host yet.
        /// </summary>
        readonly Dictionary<int, ViewGroup> _knownContainers = new Dictionary<int, ViewGroup>();

        internal void KnowContainer(ViewGroup container) => _knownContainers[container.Id] = container;

        ViewGroup Container(int containerId)
        {
            if (containerId == 0)
                return null;
            if (_knownContainers.TryGetValue(containerId, out var known))
                return known;
            var view = _parent?.View?.FindViewById(containerId) ?? Host?.FindViewById(containerId);
            return view as ViewGroup ?? throw new Java.Lang.IllegalArgumentException($"No view found for id 0x{containerId:x} for fragment");
        }

        readonly List<(Fragment fragment, Bundle state)> _pendingViews = new List<(Fragment, Bundle)>();

        internal void Add(Fragment fragment, int containerId, string tag, Bundle savedState, bool deferView = false)
        {
            if (fragment.FragmentManager != null && fragment.FragmentManager != this)
                throw new Java.Lang.IllegalStateException("Fragment already added to another manager");
            if (_fragments.Contains(fragment))
                return;
            fragment.Tag = tag ?? fragment.Tag;
            fragment.Id = containerId;
            fragment.FragmentManager = this;
            _fragments.Add(fragment);
            if (Host == null)
                return;
            fragment.PerformCreate(savedState);
            if (deferView)
            {
                _pendingViews.Add((fragment, savedState));
                return;
            }
            fragment.PerformCreateView(Container(containerId), savedState);
            MoveTo(fragment, HostState);
        }

        /// <summary>Creates the views of restored fragments once their activity has its content.</summary>
        internal void CreatePendingViews()
        {
            foreach (var (fragment, state) in _pendingViews.ToList())
            {
                _pendingViews.Remove((fragment, state));
                if (!_fragments.Contains(fragment))
                    continue;
                fragment.PerformCreateView(Container(fragment.Id), state);
                if (fragment.IsHidden && fragment.View != null)
                    fragment.View.Visibility = ViewStates.Gone;
                MoveTo(fragment, HostState);
            }
        }

        internal void Remove(Fragment fragment)
        {
            if (!_fragments.Remove(fragment))
                return;
            if (Host != null && fragment.Current != Fragment.State.Initial)
            {
                MoveTo(fragment, Fragment.State.Created);
                fragment.PerformDestroyView();
                fragment.PerformDestroy();
            }
            fragment.FragmentManager = null;
        }

        void SetHidden(Fragment fragment, bool hidden)
        {
            if (fragment.IsHidden == hidden)
                return;
            fragment.IsHidden = hidden;
            if (fragment.View != null)
                fragment.View.Visibility = hidden ? ViewStates.Gone : ViewStates.Visible;
            fragment.OnHiddenChanged(hidden);
        }

        void Detach(Fragment fragment)
        {
            if (fragment.IsDetached)
                return;
            fragment.IsDetached = true;
            MoveTo(fragment, Fragment.State.Created);
            fragment.PerformDestroyView();
        }

        void Attach(Fragment fragment)
        {
            if (!fragment.IsDetached)
                return;
            fragment.IsDetached = false;
            fragment.PerformCreateView(Container(fragment.Id), null);
            MoveTo(fragment, HostState);
        }

        static void MoveTo(Fragment fragment, Fragment.State target)
        {
            if (fragment.IsDetached && target > Fragment.State.Created)
                target = Fragment.State.Created;
            while (fragment.Current < target)
            {
                if (fragment.Current == Fragment.State.Created)
                    fragment.PerformStart();
                else if (fragment.Current == Fragment.State.Started)
                    fragment.PerformResume();
                else
                    break;
            }
            while (fragment.Current > target)
            {
                if (fragment.Current == Fragment.State.Resumed)
                    fragment.PerformPause();
                else if (fragment.Current == Fragment.State.Started)
                    fragment.PerformStop();
                else
                    break;
            }
        }

        internal void DispatchState(Fragment.State state)
        {
            foreach (var fragment in _fragments.ToList())
                MoveTo(fragment, state);
        }

        internal void DispatchConfigurationChanged(Configuration config)
        {
            foreach (var fragment in _fragments.ToList())
                fragment.OnConfigurationChanged(config);
        }

        /// <summary>
        /// Every fragment gets every result here. AndroidX delivers a result only to the fragment
        /// that started the request.
        /// </summary>
        internal void DispatchActivityResult(int requestCode, Result resultCode, Intent data)
        {
            foreach (var fragment in _fragments.ToList())
                fragment.OnActivityResult(requestCode, resultCode, data);
        }

        /// <summary>Saves each fragment (its class, tag, container, arguments and state) for recreation.</summary>
        internal List<(Type type, string tag, int id, bool hidden, Bundle arguments, Bundle state, AndroidX.Lifecycle.ViewModelStore store)> Save()
        {
            IsStateSaved = true;
            var saved = new List<(Type, string, int, bool, Bundle, Bundle, AndroidX.Lifecycle.ViewModelStore)>();
            foreach (var fragment in _fragments)
            {
                var state = new Bundle();
                fragment.OnSaveInstanceState(state);
                if (fragment.PagerPosition >= 0)
                    state.PutInt(PagerPositionKey, fragment.PagerPosition);
                if (fragment.View != null)
                    AndroidX.ViewPager.Widget.ViewPager.SaveCurrentItems(fragment.View, state);
                saved.Add((fragment.GetType(), fragment.Tag, fragment.Id, fragment.IsHidden, fragment.Arguments, state, fragment.ViewModelStore));
            }
            return saved;
        }

        internal void Restore(List<(Type type, string tag, int id, bool hidden, Bundle arguments, Bundle state, AndroidX.Lifecycle.ViewModelStore store)> saved)
        {
            foreach (var (type, tag, id, hidden, arguments, state, store) in saved)
            {
                // With nonPublic true, a fragment without a public parameterless constructor is
                // still made. AndroidX throws an InstantiationException for such a fragment.
                var fragment = (Fragment)Activator.CreateInstance(type, true);
                fragment.Arguments = arguments;
                fragment.ViewModelStore = store;
                fragment.IsHidden = hidden;
                Add(fragment, id, tag, state, true);
                if (state.GetInt(PagerPositionKey, -1) is var position && position >= 0)
                    _restoredPages[(id, position)] = fragment;
            }
        }

        const string PagerPositionKey = "android:pager:position";

        /// <summary>Restored pages of state pager adapters by their pager and position, until the new adapter takes them.</summary>
        readonly Dictionary<(int container, int position), Fragment> _restoredPages = new Dictionary<(int, int), Fragment>();

        internal Fragment TakeRestoredPage(int containerId, int position) =>
            _restoredPages.Remove((containerId, position), out var page) && _fragments.Contains(page) ? page : null;

        internal void RemoveAll()
        {
            foreach (var fragment in _fragments.ToList())
                Remove(fragment);
        }
    }

    [Register("androidx/fragment/app/FragmentActivity", DoNotGenerateAcw = true)]
    public class FragmentActivity : AndroidX.Activity.ComponentActivity
    {
        FragmentManager _fragmentManager;

        public FragmentActivity() { }
        protected FragmentActivity(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public FragmentManager SupportFragmentManager => _fragmentManager ??= new FragmentManager(this);

        internal Fragment.State FragmentState { get; private set; } = Fragment.State.Initial;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            FragmentState = Fragment.State.Created;
            if (savedInstanceState?.Get(Device.Phone.SavedFragmentsKey) is List<(Type, string, int, bool, Bundle, Bundle, AndroidX.Lifecycle.ViewModelStore)> saved)
                SupportFragmentManager.Restore(saved);
        }

        internal override void PerformCreate(Bundle savedInstanceState)
        {
            FragmentState = Fragment.State.Created;
            base.PerformCreate(savedInstanceState);
            SupportFragmentManager.CreatePendingViews();
        }

        internal override void PerformStart()
        {
            SupportFragmentManager.IsStateSaved = false;
            base.PerformStart();
            FragmentState = Fragment.State.Started;
            SupportFragmentManager.DispatchState(Fragment.State.Started);
        }

        internal override void PerformResume()
        {
            base.PerformResume();
            FragmentState = Fragment.State.Resumed;
            SupportFragmentManager.DispatchState(Fragment.State.Resumed);
        }

        internal override void PerformPause()
        {
            FragmentState = Fragment.State.Started;
            SupportFragmentManager.DispatchState(Fragment.State.Started);
            base.PerformPause();
        }

        internal override void PerformStop()
        {
            FragmentState = Fragment.State.Created;
            SupportFragmentManager.DispatchState(Fragment.State.Created);
            base.PerformStop();
        }

        internal override void PerformDestroy()
        {
            SupportFragmentManager.RemoveAll();
            base.PerformDestroy();
        }

        public override void OnConfigurationChanged(Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            SupportFragmentManager.DispatchConfigurationChanged(newConfig);
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            SupportFragmentManager.DispatchActivityResult(requestCode, resultCode, data);
        }
    }

    [Register("androidx/fragment/app/FragmentStatePagerAdapter", DoNotGenerateAcw = true)]
    public abstract class FragmentStatePagerAdapter : AndroidX.ViewPager.Widget.PagerAdapter
    {
        public const int BehaviorSetUserVisibleHint = 0;
        public const int BehaviorResumeOnlyCurrentFragment = 1;

        readonly FragmentManager _manager;
        readonly Dictionary<int, Fragment> _fragments = new Dictionary<int, Fragment>();

        protected FragmentStatePagerAdapter(FragmentManager fm) : this(fm, BehaviorSetUserVisibleHint) { }
        /// <summary>
        /// The behavior is ignored, so every page moves to the host's state. AndroidX with
        /// BehaviorResumeOnlyCurrentFragment keeps every page other than the current one only
        /// started.
        /// </summary>
        protected FragmentStatePagerAdapter(FragmentManager fm, int behavior) { _manager = fm; }

        public abstract Fragment GetItem(int position);

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            if (_fragments.TryGetValue(position, out var existing))
                return existing;
            // The page goes into the pager that asks for it, even while the pager's own view is
            // being built.
            _manager.KnowContainer(container);
            // After recreation the page that the manager restored is taken again, as the adapter's
            // restored state gives it on Android.
            var fragment = _manager.TakeRestoredPage(container.Id, position);
            if (fragment == null)
            {
                fragment = GetItem(position);
                _manager.BeginTransaction().Add(container.Id, fragment).CommitAllowingStateLoss();
            }
            fragment.PagerPosition = position;
            _fragments[position] = fragment;
            return fragment;
        }

        /// <summary>
        /// The page's fragment is removed without keeping its state, so a page made again gets a
        /// new fragment from GetItem. AndroidX saves the fragment's state and gives it back to the
        /// new one.
        /// </summary>
        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            _fragments.Remove(position);
            _manager.BeginTransaction().Remove((Fragment)@object).CommitAllowingStateLoss();
        }

        public override bool IsViewFromObject(View view, Java.Lang.Object @object) => ((Fragment)@object).View == view;
    }
}

namespace AndroidX.Lifecycle
{
    public interface IViewModelStoreOwner : IJavaObject
    {
        ViewModelStore ViewModelStore { get; }
    }

    public sealed class ViewModelStore : Java.Lang.Object
    {
        internal readonly Dictionary<Type, ViewModel> Models = new Dictionary<Type, ViewModel>();
    }

    [Register("androidx/lifecycle/ViewModel", DoNotGenerateAcw = true)]
    public abstract class ViewModel : Java.Lang.Object
    {
        protected virtual void OnCleared() { }
    }

    /// <summary>Gives the owner's view model of a class, the same one across recreation of the owner.</summary>
    [Register("androidx/lifecycle/ViewModelProvider", DoNotGenerateAcw = true)]
    public class ViewModelProvider : Java.Lang.Object
    {
        readonly IViewModelStoreOwner _owner;

        public ViewModelProvider(IViewModelStoreOwner owner) { _owner = owner; }

        public Java.Lang.Object Get(Java.Lang.Class modelClass)
        {
            var models = _owner.ViewModelStore.Models;
            if (!models.TryGetValue(modelClass.Type, out var model))
                models[modelClass.Type] = model = (ViewModel)Activator.CreateInstance(modelClass.Type, true);
            return model;
        }
    }
}
