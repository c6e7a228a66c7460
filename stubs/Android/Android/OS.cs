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
        long _sequence;

        public static Looper MainLooper => _main;

        internal void Enqueue(Action action, long delayMillis)
        {
            lock (_queue)
                _queue.Add((Environment.TickCount64 + Math.Max(0, delayMillis) + (++_sequence) * 0, action));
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
                    var now = Environment.TickCount64;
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

        public int PendingCount
        {
            get { lock (_queue) return _queue.Count; }
        }
    }

    [Register("android/os/Handler", DoNotGenerateAcw = true)]
    public class Handler : Java.Lang.Object
    {
        readonly Looper _looper;

        public Handler() : this(Looper.MainLooper) { }
        public Handler(Looper looper) { _looper = looper; }
        protected Handler(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { _looper = Looper.MainLooper; }

        public Looper Looper => _looper;

        public bool Post(Action action)
        {
            _looper.Enqueue(action, 0);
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
