// Stand-in for Android.OS of Mono.Android: Bundle keeps its values; Handler posts to its looper,
// which the device runs.
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Android.OS
{
    [Register("android/os/Bundle", DoNotGenerateAcw = true)]
    public sealed class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public Bundle() { }
        public Bundle(Bundle source)
        {
            if (source != null)
                foreach (var pair in source._values)
                    _values[pair.Key] = pair.Value;
        }

        public ICollection<string> KeySet() => _values.Keys;
        public bool ContainsKey(string key) => _values.ContainsKey(key);
        public void Remove(string key) => _values.Remove(key);
        public bool IsEmpty => _values.Count == 0;
        public int Size() => _values.Count;

        T Get<T>(string key, T defaultValue) => key != null && _values.TryGetValue(key, out var value) && value is T typed ? typed : defaultValue;

        public void PutBoolean(string key, bool value) => _values[key] = value;
        public void PutInt(string key, int value) => _values[key] = value;
        public void PutLong(string key, long value) => _values[key] = value;
        public void PutDouble(string key, double value) => _values[key] = value;
        public void PutString(string key, string value) => _values[key] = value;
        public void PutBundle(string key, Bundle value) => _values[key] = value;
        public void PutStringArray(string key, string[] value) => _values[key] = value;
        public string[] GetStringArray(string key) => Get<string[]>(key, null);
        internal void Put(string key, object value) => _values[key] = value;
        public object Get(string key) => _values.TryGetValue(key, out var value) ? value : null;
        public bool GetBoolean(string key, bool defaultValue = false) => Get(key, defaultValue);
        public int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public long GetLong(string key, long defaultValue = 0) => Get(key, defaultValue);
        public double GetDouble(string key, double defaultValue = 0) => Get(key, defaultValue);
        public string GetString(string key) => Get<string>(key, null);
        public string GetString(string key, string defaultValue) => Get(key, defaultValue);
        public Bundle GetBundle(string key) => Get<Bundle>(key, null);
    }

    /// <summary>A queue of work that one thread runs in order; the device runs the main one.</summary>
    public sealed class Looper : Java.Lang.Object
    {
        static readonly Looper _main = new Looper();
        readonly List<(long due, Action action)> _queue = new List<(long, Action)>();

        System.Threading.Thread _thread;

        public static Looper MainLooper => _main;

        /// <summary>The looper of the calling thread: the main one on the thread that the device runs it on.</summary>
        public static Looper MyLooper() => System.Threading.Thread.CurrentThread == _main._thread ? _main : null;

        /// <summary>Called by the device on the thread that runs the main looper.</summary>
        public static void PrepareMainLooper()
        {
            _main._thread = System.Threading.Thread.CurrentThread;
            _main.Thread = Java.Lang.Thread.CurrentThread();
            System.Threading.SynchronizationContext.SetSynchronizationContext(new MainContext());
        }

        /// <summary>Continuations posted on the main thread run on the main looper, as on the device.</summary>
        sealed class MainContext : System.Threading.SynchronizationContext
        {
            public override void Post(System.Threading.SendOrPostCallback d, object state) => _main.Enqueue(() => d(state), 0);

            public override System.Threading.SynchronizationContext CreateCopy() => this;
        }

        public Java.Lang.Thread Thread { get; private set; }

        internal void Enqueue(Action action, long delayMillis)
        {
            lock (_queue)
                _queue.Add((System.Environment.TickCount64 + Math.Max(0, delayMillis), action));
        }

        /// <summary>Runs the work that is due now; returns how many ran.</summary>
        public int RunPending()
        {
            int ran = 0;
            while (true)
            {
                Action next = null;
                lock (_queue)
                {
                    var now = System.Environment.TickCount64;
                    // Takes the first due item in the order it was queued, not the one due
                    // earliest; Android's message queue runs messages in order of their time.
                    var index = _queue.FindIndex(item => item.due <= now);
                    if (index >= 0)
                    {
                        next = _queue[index].action;
                        _queue.RemoveAt(index);
                    }
                }
                if (next == null)
                    return ran;
                next();
                ran++;
            }
        }

        internal void Clear()
        {
            lock (_queue)
                _queue.Clear();
        }

        public int PendingCount
        {
            get { lock (_queue) return _queue.Count; }
        }
    }

    [Register("android/os/Handler", DoNotGenerateAcw = true)]
    public class Handler : Java.Lang.Object
    {
        readonly Looper _looper;

        /// <summary>
        /// Always the main looper in this stub; on Android the parameterless Handler takes the
        /// calling thread's looper and throws when that thread has none.
        /// </summary>
        public Handler() : this(Looper.MainLooper) { }
        public Handler(Looper looper) { _looper = looper; }
        protected Handler(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { _looper = Looper.MainLooper; }

        public Looper Looper => _looper;

        public bool Post(Action action)
        {
            _looper.Enqueue(action, 0);
            // Always true here; on Android, Post gives false when the looper is exiting and the
            // work was not queued.
            return true;
        }

        public bool Post(Java.Lang.IRunnable runnable) => Post(runnable.Run);

        public bool PostDelayed(Action action, long delayMillis)
        {
            _looper.Enqueue(action, delayMillis);
            return true;
        }

        public bool PostDelayed(Java.Lang.IRunnable runnable, long delayMillis) => PostDelayed(runnable.Run, delayMillis);
    }
}

namespace Android.OS
{
    public enum BuildVersionCodes
    {
        IceCreamSandwichMr1 = 15,
        JellyBean = 16,
        JellyBeanMr1 = 17,
        JellyBeanMr2 = 18,
        Kitkat = 19,
        Lollipop = 21,
        LollipopMr1 = 22,
        M = 23,
        N = 24,
        NMr1 = 25,
        O = 26,
        OMr1 = 27,
        P = 28,
        Q = 29,
        R = 30,
        S = 31,
        SV2 = 32,
        Tiramisu = 33,
        UpsideDownCake = 34,
    }

    public static class Build
    {
        public static string Manufacturer => Device.Phone.Manufacturer;
        public static string Model => Device.Phone.Model;

        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => Device.Phone.SdkInt;
        }
    }

    /// <summary>The device's storage state.</summary>
    public static class Environment
    {
        public const string MediaMounted = "mounted";
        public const string MediaRemoved = "removed";

        public static string ExternalStorageState => Device.Phone.SdCardMounted ? MediaMounted : MediaRemoved;
    }

    /// <summary>The free space of the file system that holds a path.</summary>
    [Register("android/os/StatFs", DoNotGenerateAcw = true)]
    public sealed class StatFs : Java.Lang.Object
    {
        const int Block = 4096;
        readonly long _available;

        public StatFs(string path)
        {
            if (!System.IO.Directory.Exists(path))
                throw new System.ArgumentException("Invalid path: " + path);
            _available = Device.Phone.FreeSpace;
        }

        public int AvailableBlocks => (int)Math.Min(int.MaxValue, _available / Block);
        public int BlockSize => Block;
        public long AvailableBlocksLong => _available / Block;
        public long BlockSizeLong => Block;
    }

    public class NetworkOnMainThreadException : Java.Lang.RuntimeException
    {
        public NetworkOnMainThreadException() { }
    }

    public static class Process
    {
        public static int MyPid() => System.Environment.ProcessId;

        /// <summary>
        /// The pid is ignored and the app itself ends, whereas Android's KillProcess signals only
        /// the process with the given pid.
        /// </summary>
        public static void KillProcess(int pid) => Device.Phone.KillApp();
    }

    public static class SystemClock
    {
        /// <summary>
        /// Both clocks read the same counter in this stub; on Android uptime stops during deep
        /// sleep while elapsed realtime keeps counting.
        /// </summary>
        public static long UptimeMillis() => System.Environment.TickCount64;
        public static long ElapsedRealtime() => System.Environment.TickCount64;
    }
}

namespace Android.OS
{
    /// <summary>Counts down on the main looper: a tick each interval, then the finish.</summary>
    [Register("android/os/CountDownTimer", DoNotGenerateAcw = true)]
    public abstract class CountDownTimer : Java.Lang.Object
    {
        readonly long _millisInFuture;
        readonly long _countDownInterval;
        readonly Handler _handler = new Handler(Looper.MainLooper);
        long _end;
        bool _cancelled;

        protected CountDownTimer(long millisInFuture, long countDownInterval)
        {
            _millisInFuture = millisInFuture;
            _countDownInterval = countDownInterval;
        }

        public abstract void OnTick(long millisUntilFinished);
        public abstract void OnFinish();

        public CountDownTimer Start()
        {
            _cancelled = false;
            _end = SystemClock.ElapsedRealtime() + _millisInFuture;
            _handler.Post(Step);
            return this;
        }

        public void Cancel() => _cancelled = true;

        void Step()
        {
            if (_cancelled)
                return;
            var left = _end - SystemClock.ElapsedRealtime();
            if (left <= 0)
            {
                OnFinish();
                return;
            }
            OnTick(left);
            _handler.PostDelayed(Step, Math.Min(left, _countDownInterval));
        }
    }
}

namespace Android.OS
{
    [Register("android/os/VibrationEffect", DoNotGenerateAcw = true)]
    public sealed class VibrationEffect : Java.Lang.Object
    {
        public const int DefaultAmplitude = -1;

        VibrationEffect(long milliseconds) { Milliseconds = milliseconds; }

        public long Milliseconds { get; }

        /// <summary>
        /// The amplitude is ignored and never checked here; Android throws for a value outside 1 to
        /// 255 that is not DefaultAmplitude.
        /// </summary>
        public static VibrationEffect CreateOneShot(long milliseconds, int amplitude) => new VibrationEffect(milliseconds);
    }

    /// <summary>The device's vibrator: it keeps how long it last vibrated.</summary>
    [Register("android/os/Vibrator", DoNotGenerateAcw = true)]
    public class Vibrator : Java.Lang.Object
    {
        internal static readonly Vibrator Instance = new Vibrator();

        internal Vibrator() { }

        public long LastVibration { get; private set; }

        public void Vibrate(long milliseconds) => LastVibration = milliseconds;
        public void Vibrate(VibrationEffect effect) => LastVibration = effect.Milliseconds;
    }

    [Register("android/os/VibratorManager", DoNotGenerateAcw = true)]
    public class VibratorManager : Java.Lang.Object
    {
        internal VibratorManager() { }

        public Vibrator DefaultVibrator => Vibrator.Instance;
    }

    /// <summary>A value that can travel in a bundle between components.</summary>
    public interface IParcelable : IJavaObject { }
}
