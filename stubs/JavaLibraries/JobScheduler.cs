// Stand-in for the Java side of the job scheduling library (com.evernote.android.job): the job
// manager keeps the scheduled requests, and when the device runs due jobs it creates each job
// through the app's registered creators and runs it with its request's extras.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Java.Interop;

namespace JavaLibraries.Job
{
    /// <summary>A constant of a Java enum class.</summary>
    public class JavaEnum
    {
        protected JavaEnum(string name) { Name = name; }
        public string Name { get; }
        public override string ToString() => Name;
    }

    [JavaClass("com/evernote/android/job/Job$Result")]
    public sealed class JobResult : JavaEnum
    {
        JobResult(string name) : base(name) { }

        [JavaMember("SUCCESS.Lcom/evernote/android/job/Job$Result;")]
        public static readonly JobResult Success = new JobResult("SUCCESS");
        [JavaMember("FAILURE.Lcom/evernote/android/job/Job$Result;")]
        public static readonly JobResult Failure = new JobResult("FAILURE");
        [JavaMember("RESCHEDULE.Lcom/evernote/android/job/Job$Result;")]
        public static readonly JobResult Reschedule = new JobResult("RESCHEDULE");
    }

    [JavaClass("com/evernote/android/job/JobRequest$NetworkType")]
    public sealed class NetworkType : JavaEnum
    {
        NetworkType(string name) : base(name) { }

        internal static readonly NetworkType Any = new NetworkType("ANY");
        [JavaMember("CONNECTED.Lcom/evernote/android/job/JobRequest$NetworkType;")]
        public static readonly NetworkType Connected = new NetworkType("CONNECTED");
    }

    [JavaClass("com/evernote/android/job/JobRequest$BackoffPolicy")]
    public sealed class BackoffPolicy : JavaEnum
    {
        BackoffPolicy(string name) : base(name) { }

        [JavaMember("LINEAR.Lcom/evernote/android/job/JobRequest$BackoffPolicy;")]
        public static readonly BackoffPolicy Linear = new BackoffPolicy("LINEAR");
        internal static readonly BackoffPolicy Exponential = new BackoffPolicy("EXPONENTIAL");
    }

    [JavaClass("com/evernote/android/job/util/support/PersistableBundleCompat")]
    public sealed class PersistableBundleCompat
    {
        readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        [JavaMember("()V")]
        public PersistableBundleCompat() { }

        internal PersistableBundleCompat(PersistableBundleCompat source) { _values = new Dictionary<string, object>(source._values); }

        [JavaMember("putBoolean.(Ljava/lang/String;Z)V")]
        public void PutBoolean(string key, bool value) => _values[key] = value;

        [JavaMember("getBoolean.(Ljava/lang/String;Z)Z")]
        public bool GetBoolean(string key, bool defaultValue) => _values.TryGetValue(key, out var value) && value is bool b ? b : defaultValue;
    }

    [JavaClass("com/evernote/android/job/Job$Params")]
    public sealed class JobParams
    {
        internal JobParams(JobRequest request) { Request = request; }

        public JobRequest Request { get; }

        [JavaMember("getExtras.()Lcom/evernote/android/job/util/support/PersistableBundleCompat;")]
        public PersistableBundleCompat Extras => Request.Extras;
    }

    /// <summary>The Java object of a job; its onRunJob is the app's override.</summary>
    [JavaClass("com/evernote/android/job/Job")]
    public sealed class Job
    {
        [JavaMember("()V")]
        public Job() { }

        [JavaMember("getContext.()Landroid/content/Context;")]
        public Context Context { get; internal set; }

        public JobRequest Request { get; internal set; }
        public JobResult Result { get; internal set; }
    }

    [JavaClass("com/evernote/android/job/JobRequest")]
    public sealed class JobRequest
    {
        /// <summary>Fifteen minutes: the shortest period of a periodic job.</summary>
        [JavaMember("MIN_INTERVAL.J")]
        public static readonly long MinInterval = 15 * 60 * 1000L;

        /// <summary>Five minutes: the shortest flex window of a periodic job.</summary>
        [JavaMember("MIN_FLEX.J")]
        public static readonly long MinFlex = 5 * 60 * 1000L;

        internal JobRequest(Builder builder)
        {
            Tag = builder.Tag;
            IntervalMs = builder.IntervalMs;
            FlexMs = builder.FlexMs;
            StartMs = builder.StartMs;
            EndMs = builder.EndMs;
            BackoffMs = builder.BackoffMs;
            BackoffPolicy = builder.BackoffPolicy;
            NetworkType = builder.NetworkType;
            RequiresBatteryNotLow = builder.RequiresBatteryNotLow;
            RequirementsEnforced = builder.RequirementsEnforced;
            Extras = builder.Extras == null ? new PersistableBundleCompat() : new PersistableBundleCompat(builder.Extras);
        }

        public int JobId { get; internal set; }
        public string Tag { get; }
        public long IntervalMs { get; }
        public long FlexMs { get; }
        public long StartMs { get; }
        public long EndMs { get; }
        public long BackoffMs { get; }
        public BackoffPolicy BackoffPolicy { get; }
        public NetworkType NetworkType { get; }
        public bool RequiresBatteryNotLow { get; }
        public bool RequirementsEnforced { get; }
        public PersistableBundleCompat Extras { get; }
        public bool IsPeriodic => IntervalMs > 0;
        public int FailureCount { get; internal set; }

        /// <summary>The time (ms) from which the job may run.</summary>
        public long DueAt { get; internal set; }

        [JavaMember("schedule.()I")]
        public int Schedule() => JobManager.Instance().Schedule(this);

        [JavaClass("com/evernote/android/job/JobRequest$Builder")]
        public sealed class Builder
        {
            [JavaMember("(Ljava/lang/String;)V")]
            public Builder(string tag)
            {
                if (string.IsNullOrEmpty(tag))
                    throw new ArgumentException("tag can't be empty");
                Tag = tag;
            }

            internal string Tag { get; }
            internal long IntervalMs { get; private set; }
            internal long FlexMs { get; private set; }
            internal long StartMs { get; private set; } = -1;
            internal long EndMs { get; private set; } = -1;
            internal long BackoffMs { get; private set; } = 30000;
            internal BackoffPolicy BackoffPolicy { get; private set; } = BackoffPolicy.Exponential;
            internal NetworkType NetworkType { get; private set; } = NetworkType.Any;
            internal bool RequiresBatteryNotLow { get; private set; }
            internal bool RequirementsEnforced { get; private set; }
            internal PersistableBundleCompat Extras { get; private set; }

            [JavaMember("setPeriodic.(JJ)Lcom/evernote/android/job/JobRequest$Builder;")]
            public Builder SetPeriodic(long intervalMs, long flexMs)
            {
                if (intervalMs < MinInterval)
                    throw new ArgumentOutOfRangeException(nameof(intervalMs), $"intervalMs is out of range of [{MinInterval}, {long.MaxValue}]");
                if (flexMs < MinFlex || flexMs > intervalMs)
                    throw new ArgumentOutOfRangeException(nameof(flexMs), $"flexMs is out of range of [{MinFlex}, {intervalMs}]");
                IntervalMs = intervalMs;
                FlexMs = flexMs;
                return this;
            }

            [JavaMember("setExecutionWindow.(JJ)Lcom/evernote/android/job/JobRequest$Builder;")]
            public Builder SetExecutionWindow(long startMs, long endMs)
            {
                if (startMs <= 0)
                    throw new ArgumentOutOfRangeException(nameof(startMs), "startInMs must be greater than 0");
                if (endMs < startMs)
                    throw new ArgumentOutOfRangeException(nameof(endMs), "endInMs must be greater than or equal to startInMs");
                StartMs = startMs;
                EndMs = endMs;
                return this;
            }

            [JavaMember("setBackoffCriteria.(JLcom/evernote/android/job/JobRequest$BackoffPolicy;)Lcom/evernote/android/job/JobRequest$Builder;")]
            public Builder SetBackoffCriteria(long backoffMs, BackoffPolicy backoffPolicy)
            {
                if (backoffMs <= 0)
                    throw new ArgumentOutOfRangeException(nameof(backoffMs), "backoffMs must be greater than 0");
                BackoffMs = backoffMs;
                BackoffPolicy = backoffPolicy ?? throw new ArgumentNullException(nameof(backoffPolicy));
                return this;
            }

            [JavaMember("setRequiredNetworkType.(Lcom/evernote/android/job/JobRequest$NetworkType;)Lcom/evernote/android/job/JobRequest$Builder;")]
            public Builder SetRequiredNetworkType(NetworkType networkType)
            {
                NetworkType = networkType ?? NetworkType.Any;
                return this;
            }

            [JavaMember("setRequiresBatteryNotLow.(Z)Lcom/evernote/android/job/JobRequest$Builder;")]
            public Builder SetRequiresBatteryNotLow(bool requiresBatteryNotLow)
            {
                RequiresBatteryNotLow = requiresBatteryNotLow;
                return this;
            }

            [JavaMember("setRequirementsEnforced.(Z)Lcom/evernote/android/job/JobRequest$Builder;")]
            public Builder SetRequirementsEnforced(bool enforced)
            {
                RequirementsEnforced = enforced;
                return this;
            }

            [JavaMember("setExtras.(Lcom/evernote/android/job/util/support/PersistableBundleCompat;)Lcom/evernote/android/job/JobRequest$Builder;")]
            public Builder SetExtras(PersistableBundleCompat extras)
            {
                Extras = extras;
                return this;
            }

            [JavaMember("build.()Lcom/evernote/android/job/JobRequest;")]
            public JobRequest Build()
            {
                if (IntervalMs > 0 && StartMs > 0)
                    throw new ArgumentException("Can't call setExecutionWindow() on a periodic job.");
                if (IntervalMs == 0 && StartMs < 0)
                    throw new ArgumentException("You're trying to build a job with no constraints, this is not allowed.");
                return new JobRequest(this);
            }
        }
    }

    [JavaClass("com/evernote/android/job/JobManager")]
    public sealed class JobManager
    {
        static JobManager _instance;
        readonly object _lock = new object();
        readonly List<object> _creators = new List<object>();
        readonly Dictionary<int, JobRequest> _requests = new Dictionary<int, JobRequest>();
        readonly Dictionary<int, Job> _jobs = new Dictionary<int, Job>();
        int _lastJobId;

        JobManager(Context context) { Context = context; }

        public Context Context { get; }

        /// <summary>The clock that schedules and due times are read from, in milliseconds.</summary>
        public static Func<long> Clock { get; set; } = () => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

        [JavaMember("create.(Landroid/content/Context;)Lcom/evernote/android/job/JobManager;")]
        public static JobManager Create(Context context)
        {
            if (context == null)
                throw new ArgumentNullException(nameof(context));
            lock (typeof(JobManager))
            {
                // Another application object is another run of the app: a process starts with no manager.
                if (_instance == null || _instance.Context != context && context is Android.App.Application && _instance.Context is Android.App.Application)
                {
                    _instance = new JobManager(context);
                    Device.Phone.Jobs = () => _instance?.RunDueJobs(Device.Phone.NetworkConnected);
                }
                return _instance;
            }
        }

        [JavaMember("instance.()Lcom/evernote/android/job/JobManager;")]
        public static JobManager Instance()
        {
            lock (typeof(JobManager))
                return _instance ?? throw new InvalidOperationException("You need to call create() at least once to create the singleton");
        }

        /// <summary>The manager if the app has created it.</summary>
        public static JobManager Current
        {
            get { lock (typeof(JobManager)) return _instance; }
        }

        /// <summary>Forgets the manager, as a process that ends does.</summary>
        public static void Reset()
        {
            lock (typeof(JobManager))
                _instance = null;
        }

        [JavaMember("addJobCreator.(Lcom/evernote/android/job/JobCreator;)V")]
        public void AddJobCreator(IntPtr creator)
        {
            lock (_lock)
                _creators.Add(JavaSide.Target(creator));
        }

        internal int Schedule(JobRequest request)
        {
            lock (_lock)
            {
                // Throws in this stub when no creator has been added. The library itself only logs
                // a warning and still schedules the request.
                if (_creators.Count == 0)
                    throw new InvalidOperationException("You haven't registered a JobCreator with addJobCreator(), it's likely that your job never will be executed");
                request.JobId = ++_lastJobId;
                var now = Clock();
                request.DueAt = request.IsPeriodic ? now + request.IntervalMs - request.FlexMs : now + request.StartMs;
                _requests[request.JobId] = request;
                return request.JobId;
            }
        }

        public IReadOnlyCollection<JobRequest> Requests
        {
            get { lock (_lock) return _requests.Values.ToList(); }
        }

        [JavaMember("getJob.(I)Lcom/evernote/android/job/Job;")]
        public Job GetJob(int jobId)
        {
            lock (_lock)
                return _jobs.TryGetValue(jobId, out var job) ? job : null;
        }

        /// <summary>
        /// Only removes the pending request in this stub. A job of that id that is already running
        /// is left alone and does not make the result true, whereas the library also cancels a
        /// running job.
        /// </summary>
        [JavaMember("cancel.(I)Z")]
        public bool Cancel(int jobId)
        {
            lock (_lock)
                return _requests.Remove(jobId);
        }

        /// <summary>
        /// Counts and removes only pending requests with this tag. Jobs of the tag that are already
        /// running are not cancelled in this stub, unlike in the library.
        /// </summary>
        [JavaMember("cancelAllForTag.(Ljava/lang/String;)I")]
        public int CancelAllForTag(string tag)
        {
            lock (_lock)
            {
                var ids = _requests.Values.Where(r => r.Tag == tag).Select(r => r.JobId).ToList();
                foreach (var id in ids)
                    _requests.Remove(id);
                return ids.Count;
            }
        }

        /// <summary>
        /// Runs the jobs that are due at the manager's clock and whose enforced requirements the
        /// device meets. A one-off job is then gone unless it asks to be rescheduled; a periodic one
        /// waits for its next period. Returns the jobs that ran.
        /// </summary>
        public IList<Job> RunDueJobs(bool networkConnected = true, bool batteryNotLow = true)
        {
            List<JobRequest> due;
            var now = Clock();
            lock (_lock)
                due = _requests.Values.Where(r => r.DueAt <= now && MeetsRequirements(r, networkConnected, batteryNotLow)).OrderBy(r => r.JobId).ToList();
            var ran = new List<Job>();
            foreach (var request in due)
            {
                var job = CreateJob(request.Tag);
                lock (_lock)
                {
                    if (!_requests.ContainsKey(request.JobId))
                        continue;
                    if (job == null)
                    {
                        _requests.Remove(request.JobId);
                        continue;
                    }
                    _jobs[request.JobId] = job;
                }
                job.Context = Context;
                job.Request = request;
                job.Result = RunOnWorkerThread(job, request);
                ran.Add(job);
                lock (_lock)
                    AfterRun(request, job.Result, Clock());
            }
            return ran;
        }

        /// <summary>A job runs on the library's worker thread, never on the main one.</summary>
        static JobResult RunOnWorkerThread(Job job, JobRequest request)
        {
            JobResult result = null;
            Exception failure = null;
            var worker = new System.Threading.Thread(() =>
            {
                try
                {
                    result = (JobResult)JavaSide.CallManaged(JavaSide.HandleOf(job), "onRunJob",
                        "(Lcom/evernote/android/job/Job$Params;)Lcom/evernote/android/job/Job$Result;", new JobParams(request));
                }
                catch (Exception e)
                {
                    failure = e;
                }
            });
            worker.Start();
            worker.Join();
            if (failure != null)
                throw new AggregateException(failure);
            return result;
        }

        static bool MeetsRequirements(JobRequest request, bool networkConnected, bool batteryNotLow) =>
            !request.RequirementsEnforced
            || (request.NetworkType == NetworkType.Any || networkConnected) && (!request.RequiresBatteryNotLow || batteryNotLow);

        Job CreateJob(string tag)
        {
            object[] creators;
            lock (_lock)
                creators = _creators.ToArray();
            foreach (var creator in creators)
            {
                var job = JavaSide.CallManaged(JavaSide.HandleOf(creator), "create", "(Ljava/lang/String;)Lcom/evernote/android/job/Job;", tag);
                if (job != null)
                    return (Job)job;
            }
            return null;
        }

        void AfterRun(JobRequest request, JobResult result, long now)
        {
            if (!_requests.ContainsKey(request.JobId))
                return;
            if (request.IsPeriodic)
            {
                request.DueAt = now + request.IntervalMs - request.FlexMs;
                return;
            }
            if (result != JobResult.Reschedule)
            {
                _requests.Remove(request.JobId);
                return;
            }
            request.FailureCount++;
            var backoff = request.BackoffPolicy == BackoffPolicy.Linear
                ? request.BackoffMs * request.FailureCount
                : request.BackoffMs * (1L << Math.Min(request.FailureCount - 1, 30));
            request.DueAt = now + Math.Min(backoff, 5 * 60 * 60 * 1000L);
        }
    }
}
