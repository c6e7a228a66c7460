// Stand-in for Android.Animation of Mono.Android. There are no frames on the text device: an
// animator that is started tells its listeners it started, and when its start delay and duration
// have passed on the main looper it sets its target's property to the end value and tells them it
// ended, as a finished animation does on a phone. One that repeats forever never ends until it is
// cancelled.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.OS;
using Android.Runtime;

namespace Android.Animation
{
    [Register("android/animation/TimeInterpolator", "", "Android.Animation.ITimeInterpolatorInvoker")]
    public interface ITimeInterpolator : IJavaObject
    {
        float GetInterpolation(float input);
    }

    [Register("android/animation/Animator", DoNotGenerateAcw = true)]
    public abstract class Animator : Java.Lang.Object
    {
        [Register("android/animation/Animator$AnimatorListener", "", "Android.Animation.Animator/IAnimatorListenerInvoker")]
        public interface IAnimatorListener : IJavaObject
        {
            void OnAnimationCancel(Animator animation);
            void OnAnimationEnd(Animator animation);
            void OnAnimationRepeat(Animator animation);
            void OnAnimationStart(Animator animation);
        }

        readonly List<IAnimatorListener> _listeners = new List<IAnimatorListener>();
        int _run;

        protected Animator() { }
        protected Animator(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public virtual long Duration { get; set; } = 300;
        public virtual long StartDelay { get; set; }
        public ITimeInterpolator Interpolator { get; private set; }
        public bool IsStarted { get; private set; }
        public virtual bool IsRunning => IsStarted;

        public IList<IAnimatorListener> Listeners => _listeners.ToList();

        public virtual Animator SetDuration(long duration)
        {
            if (duration < 0)
                throw new ArgumentException("Animators cannot have negative duration: " + duration);
            Duration = duration;
            return this;
        }

        public virtual void SetInterpolator(ITimeInterpolator value) => Interpolator = value;

        public void AddListener(IAnimatorListener listener)
        {
            if (!_listeners.Contains(listener))
                _listeners.Add(listener);
        }

        public void RemoveListener(IAnimatorListener listener) => _listeners.Remove(listener);

        public void RemoveAllListeners() => _listeners.Clear();

        /// <summary>True when the animator repeats forever and so never ends by itself.</summary>
        internal virtual bool RepeatsForever => false;

        /// <summary>Starts the animator: listeners hear of it now, and of its end on the main looper.</summary>
        public virtual void Start()
        {
            if (IsStarted)
                Cancel();
            IsStarted = true;
            int run = ++_run;
            OnStarted();
            foreach (var listener in Listeners)
                listener.OnAnimationStart(this);
            if (!RepeatsForever)
                new Handler(Looper.MainLooper).PostDelayed(() =>
                {
                    if (run == _run && IsStarted)
                        Finish(false);
                }, Math.Max(0, StartDelay) + Math.Max(0, TotalDuration));
        }

        /// <summary>Stops the animator where it is; listeners hear of the cancel and the end.</summary>
        public virtual void Cancel()
        {
            if (!IsStarted)
                return;
            _run++;
            IsStarted = false;
            foreach (var listener in Listeners)
                listener.OnAnimationCancel(this);
            foreach (var listener in Listeners)
                listener.OnAnimationEnd(this);
        }

        /// <summary>Jumps to the end values and ends the animator.</summary>
        public virtual void End()
        {
            if (!IsStarted)
            {
                IsStarted = true;
                OnStarted();
                foreach (var listener in Listeners)
                    listener.OnAnimationStart(this);
            }
            _run++;
            Finish(true);
        }

        void Finish(bool jumped)
        {
            IsStarted = false;
            OnEnded(jumped);
            foreach (var listener in Listeners)
                listener.OnAnimationEnd(this);
        }

        /// <summary>How long one full run takes, with its repeats.</summary>
        internal virtual long TotalDuration => Duration;

        /// <summary>Sets the start values on the target.</summary>
        internal virtual void OnStarted() { }

        /// <summary>Sets the end values on the target; jumped is true when End() cut the run short.</summary>
        internal virtual void OnEnded(bool jumped) { }
    }

    [Register("android/animation/AnimatorListenerAdapter", DoNotGenerateAcw = true)]
    public abstract class AnimatorListenerAdapter : Java.Lang.Object, Animator.IAnimatorListener
    {
        protected AnimatorListenerAdapter() { }
        protected AnimatorListenerAdapter(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public virtual void OnAnimationCancel(Animator animation) { }
        public virtual void OnAnimationEnd(Animator animation) { }
        public virtual void OnAnimationRepeat(Animator animation) { }
        public virtual void OnAnimationStart(Animator animation) { }
        public virtual void OnAnimationPause(Animator animation) { }
        public virtual void OnAnimationResume(Animator animation) { }
    }

    public enum ValueAnimatorRepeatMode
    {
        Restart = 1,
        Reverse = 2,
    }

    /// <summary>An animator over values; its animated value is the last one set (the end value once ended).</summary>
    [Register("android/animation/ValueAnimator", DoNotGenerateAcw = true)]
    public class ValueAnimator : Animator
    {
        public const int Infinite = -1;

        float[] _values = Array.Empty<float>();

        public ValueAnimator() { }
        protected ValueAnimator(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public int RepeatCount { get; set; }
        public ValueAnimatorRepeatMode RepeatMode { get; set; } = ValueAnimatorRepeatMode.Restart;

        /// <summary>The value last set on the target: the start value once started, the end value once ended.</summary>
        public float? AnimatedFloat { get; private set; }

        public float[] FloatValues => (float[])_values.Clone();

        public static ValueAnimator OfFloat(params float[] values)
        {
            var animator = new ValueAnimator();
            animator.SetFloatValues(values);
            return animator;
        }

        public virtual void SetFloatValues(params float[] values) => _values = (float[])(values ?? Array.Empty<float>()).Clone();

        public override Animator SetDuration(long duration)
        {
            base.SetDuration(duration);
            return this;
        }

        internal override bool RepeatsForever => RepeatCount == Infinite;

        internal override long TotalDuration => Duration * (RepeatCount + 1);

        /// <summary>The value at the end of the run: the last value, or the first after an odd number of reversals.</summary>
        internal float? EndValue
        {
            get
            {
                if (_values.Length == 0)
                    return null;
                bool reversed = RepeatMode == ValueAnimatorRepeatMode.Reverse && RepeatCount % 2 == 1;
                return reversed ? _values[0] : _values[_values.Length - 1];
            }
        }

        internal float? StartValue => _values.Length == 0 ? (float?)null : _values[0];

        internal override void OnStarted()
        {
            if (StartValue != null)
                SetAnimatedValue(StartValue.Value);
        }

        internal override void OnEnded(bool jumped)
        {
            if (EndValue != null)
                SetAnimatedValue(EndValue.Value);
        }

        internal virtual void SetAnimatedValue(float value) => AnimatedFloat = value;
    }

    /// <summary>An animator of a float property of a target object: "alpha", "scaleX" ... set the C# property of the same name.</summary>
    [Register("android/animation/ObjectAnimator", DoNotGenerateAcw = true)]
    public sealed class ObjectAnimator : ValueAnimator
    {
        ObjectAnimator() { }
        internal ObjectAnimator(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public Java.Lang.Object Target { get; set; }
        public string PropertyName { get; set; }

        public static ObjectAnimator OfFloat(Java.Lang.Object target, string propertyName, params float[] values)
        {
            var animator = new ObjectAnimator { Target = target, PropertyName = propertyName };
            animator.SetFloatValues(values);
            return animator;
        }

        public new ObjectAnimator SetDuration(long duration)
        {
            base.SetDuration(duration);
            return this;
        }

        /// <summary>
        /// Sets the target's property. As on Android, a target without a settable float property of
        /// that name is left as it is.
        /// </summary>
        internal override void SetAnimatedValue(float value)
        {
            base.SetAnimatedValue(value);
            if (Target == null || string.IsNullOrEmpty(PropertyName))
                return;
            var name = char.ToUpperInvariant(PropertyName[0]) + PropertyName.Substring(1);
            var property = Target.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            if (property != null && property.CanWrite && property.PropertyType == typeof(float))
                property.SetValue(Target, value);
        }
    }

    /// <summary>Animators played together or one after another; their durations add up as they are ordered.</summary>
    [Register("android/animation/AnimatorSet", DoNotGenerateAcw = true)]
    public sealed class AnimatorSet : Animator
    {
        // Each child with the children it must follow.
        readonly List<(Animator animator, List<Animator> after)> _nodes = new List<(Animator, List<Animator>)>();
        long? _duration;

        public AnimatorSet() { }

        public IList<Animator> ChildAnimations => _nodes.Select(n => n.animator).ToList();

        public override long Duration
        {
            get => _duration ?? -1;
            set => _duration = value;
        }

        public override Animator SetDuration(long duration)
        {
            if (duration < 0)
                throw new ArgumentException("duration must be a value of zero or greater");
            _duration = duration;
            return this;
        }

        public override void SetInterpolator(ITimeInterpolator value)
        {
            base.SetInterpolator(value);
            foreach (var node in _nodes)
                node.animator.SetInterpolator(value);
        }

        (Animator animator, List<Animator> after) Node(Animator animator)
        {
            var node = _nodes.FirstOrDefault(n => n.animator == animator);
            if (node.animator == null)
            {
                node = (animator, new List<Animator>());
                _nodes.Add(node);
            }
            return node;
        }

        public Builder Play(Animator anim)
        {
            Node(anim);
            return new Builder(this, anim);
        }

        public void PlayTogether(params Animator[] items)
        {
            foreach (var item in items)
                Node(item);
        }

        public void PlaySequentially(params Animator[] items)
        {
            for (int i = 0; i < items.Length; i++)
            {
                var node = Node(items[i]);
                if (i > 0)
                    node.after.Add(items[i - 1]);
            }
        }

        long ChildDuration(Animator child) => _duration ?? child.Duration;

        long EndOf(Animator child, HashSet<Animator> seen)
        {
            if (!seen.Add(child))
                return 0;
            var node = Node(child);
            long start = node.after.Count == 0 ? 0 : node.after.Max(a => EndOf(a, seen));
            seen.Remove(child);
            return start + Math.Max(0, child.StartDelay) + (child is ValueAnimator v && v.RepeatCount > 0 ? ChildDuration(child) * (v.RepeatCount + 1) : ChildDuration(child));
        }

        internal override bool RepeatsForever => _nodes.Any(n => n.animator is ValueAnimator v && v.RepeatCount == ValueAnimator.Infinite);

        internal override long TotalDuration => _nodes.Count == 0 ? 0 : _nodes.Max(n => EndOf(n.animator, new HashSet<Animator>()));

        /// <summary>Starts each child when the children it follows have ended.</summary>
        internal override void OnStarted()
        {
            foreach (var node in _nodes)
            {
                var child = node.animator;
                if (_duration != null)
                    child.SetDuration(_duration.Value);
                long offset = node.after.Count == 0 ? 0 : node.after.Max(a => EndOf(a, new HashSet<Animator>()));
                if (offset == 0)
                    child.Start();
                else
                    new Handler(Looper.MainLooper).PostDelayed(() =>
                    {
                        if (IsStarted)
                            child.Start();
                    }, offset);
            }
        }

        public override void Cancel()
        {
            if (IsStarted)
                foreach (var node in _nodes)
                    node.animator.Cancel();
            base.Cancel();
        }

        /// <summary>When End() cuts the set short, each child jumps to its end too.</summary>
        internal override void OnEnded(bool jumped)
        {
            if (jumped)
                foreach (var node in _nodes)
                    if (node.animator.IsStarted)
                        node.animator.End();
        }

        [Register("android/animation/AnimatorSet$Builder", DoNotGenerateAcw = true)]
        public sealed class Builder : Java.Lang.Object
        {
            readonly AnimatorSet _set;
            readonly Animator _current;

            internal Builder(AnimatorSet set, Animator current)
            {
                _set = set;
                _current = current;
            }

            public Builder With(Animator anim)
            {
                var node = _set.Node(anim);
                node.after.AddRange(_set.Node(_current).after);
                return this;
            }

            public Builder Before(Animator anim)
            {
                _set.Node(anim).after.Add(_current);
                return this;
            }

            public Builder After(Animator anim)
            {
                _set.Node(anim);
                _set.Node(_current).after.Add(anim);
                return this;
            }
        }
    }
}
