/*
 * Drives the job-scheduling binding against a fake clock, the way the app schedules its update
 * job. The constructor resets the Java-side manager, points its Clock at the instance field _now
 * and registers a Creator. Each test then moves time by adding to _now and calls RunDueJobs to let
 * due jobs execute. RecordingJob records each run in the static Runs list, and the static
 * NextResult decides what that run returns. Dispose restores the clock captured before the test
 * and resets the manager again.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Com.Evernote.Android.Job;
using Com.Evernote.Android.Job.Util.Support;
using Xunit;
using JavaJobManager = JavaLibraries.Job.JobManager;

namespace CustomsHandbook.Tests.Bindings
{
    /// <summary>The job scheduler binding, called the way the app's UpdateCommon calls it.</summary>
    [Collection("Device")]
    public class JobSchedulerTests : IDisposable
    {
        const string Tag = "test_tag";
        /// <summary>
        /// Static because the library builds the jobs through Creator, not through the test
        /// instance. The constructor clears it, and the Device collection keeps these tests from
        /// running at the same time.
        /// </summary>
        static readonly List<(string tag, bool periodic)> Runs = new List<(string, bool)>();
        /// <summary>
        /// Null means success. A test sets it before a run to make that run return something else.
        /// </summary>
        static Job.Result NextResult;
        /// <summary>
        /// The fake time read by the clock lambda; each test advances it by plain additions.
        /// </summary>
        long _now = 1_000_000;

        class AppContext : Context { }

        class RecordingJob : Job
        {
            protected override Result OnRunJob(Params parameters)
            {
                // Records Tag only when the job was given the AppContext from the constructor, so
                // a wrong context shows up as "no context". The second value comes from the extras
                // that SchedulePeriodic stores, and defaults to false when they are absent.
                Runs.Add((Context is AppContext ? Tag : "no context", parameters.Extras.GetBoolean("periodicKey", false)));
                return NextResult ?? Result.Success;
            }
        }

        class Creator : Java.Lang.Object, IJobCreator
        {
            /// <summary>
            /// Returning null for any other tag leaves unknown tags without a job.
            /// </summary>
            public Job Create(string tag) => tag == Tag ? new RecordingJob() : null;
        }

        /// <summary>
        /// The field initializer runs before the constructor body replaces the clock, so this holds
        /// the previous clock for Dispose to put back.
        /// </summary>
        readonly Func<long> _clock = JavaJobManager.Clock;

        public void Dispose()
        {
            JavaJobManager.Clock = _clock;
            JavaJobManager.Reset();
        }

        public JobSchedulerTests()
        {
            JavaJobManager.Reset();
            JavaJobManager.Clock = () => _now;
            Runs.Clear();
            NextResult = null;
            // The manager is created after the clock is replaced, so schedule times are taken from
            // _now.
            JobManager.Create(new AppContext()).AddJobCreator(new Creator());
        }

        static int SchedulePeriodic()
        {
            var extras = new PersistableBundleCompat();
            extras.PutBoolean("periodicKey", true);
            // Interval of four minimums with the smallest flex, and network and battery
            // requirements that are enforced, so those requirements can hold a due run back.
            return new JobRequest.Builder(Tag)
                .SetPeriodic(JobRequest.MinInterval * 4, JobRequest.MinFlex)
                .SetRequiredNetworkType(JobRequest.NetworkType.Connected)
                .SetRequiresBatteryNotLow(true)
                .SetRequirementsEnforced(true)
                .SetExtras(extras)
                .Build()
                .Schedule();
        }

        /// <summary>
        /// A one-off job due between 1000 and 4000 after scheduling, with a linear backoff of 5000
        /// used when a run asks to be rescheduled.
        /// </summary>
        static int ScheduleOneOff() =>
            new JobRequest.Builder(Tag)
                .SetBackoffCriteria(5000, JobRequest.BackoffPolicy.Linear)
                .SetExecutionWindow(1000L, 4000L)
                .Build()
                .Schedule();

        [Fact]
        public void ScheduledJobRunsThroughCreatorWithItsExtras()
        {
            var id = SchedulePeriodic();
            // Scheduling alone creates no job instance; GetJob finds one only after a run.
            Assert.Null(JobManager.Instance().GetJob(id));

            _now += JobRequest.MinInterval * 4;
            JavaJobManager.Current.RunDueJobs();

            Assert.Equal(new[] { (Tag, true) }, Runs);
            Assert.IsAssignableFrom<RecordingJob>(JobManager.Instance().GetJob(id));
        }

        [Fact]
        public void CancelledJobDoesNotRun()
        {
            var id = ScheduleOneOff();
            Assert.True(JobManager.Instance().Cancel(id));
            ScheduleOneOff();
            // The first request is already cancelled, so only the second is still pending and one
            // is counted.
            Assert.Equal(1, JobManager.Instance().CancelAllForTag(Tag));

            _now += 10_000;
            JavaJobManager.Current.RunDueJobs();

            Assert.Empty(Runs);
        }

        [Fact]
        public void OneOffJobIsGoneAfterSuccessAndKeptWithBackoffOnReschedule()
        {
            ScheduleOneOff();
            // _now is 500 after scheduling, before the window's start at 1000, so nothing runs.
            _now += 500;
            JavaJobManager.Current.RunDueJobs();
            Assert.Empty(Runs);

            NextResult = Job.Result.Reschedule;
            // At 1000 the window opens and the job runs once, returning Reschedule.
            _now += 500;
            JavaJobManager.Current.RunDueJobs();
            Assert.Single(Runs);

            NextResult = Job.Result.Success;
            // The backoff counts from that run: 1000 + 5000 = 6000. At 5999 the job still waits,
            // and at 6000 it runs again, this time with success.
            _now += 4999;
            JavaJobManager.Current.RunDueJobs();
            Assert.Single(Runs);
            _now += 1;
            JavaJobManager.Current.RunDueJobs();
            Assert.Equal(2, Runs.Count);

            // A one-off job that succeeded is removed, so even much later there is no third run.
            _now += 1_000_000;
            JavaJobManager.Current.RunDueJobs();
            Assert.Equal(2, Runs.Count);
        }

        [Fact]
        public void PeriodicJobStaysAndWaitsForEnforcedRequirements()
        {
            SchedulePeriodic();
            _now += JobRequest.MinInterval * 4;
            // The job is due by time, but with the network reported as down the enforced
            // requirement holds it back.
            JavaJobManager.Current.RunDueJobs(networkConnected: false);
            Assert.Empty(Runs);

            // With the default call the held run now happens. Moving on by interval minus flex
            // then reaches the next run, giving two in all.
            JavaJobManager.Current.RunDueJobs();
            _now += JobRequest.MinInterval * 4 - JobRequest.MinFlex;
            JavaJobManager.Current.RunDueJobs();
            Assert.Equal(2, Runs.Count);
        }

        [Fact]
        public void BuilderRefusesWhatTheLibraryRefuses()
        {
            // Each builder call that the library rejects throws: an interval one below the
            // minimum, a window whose start is after its end, and a build with nothing but a tag.
            Assert.Throws<ArgumentOutOfRangeException>(() => new JobRequest.Builder(Tag).SetPeriodic(JobRequest.MinInterval - 1, JobRequest.MinFlex));
            Assert.Throws<ArgumentOutOfRangeException>(() => new JobRequest.Builder(Tag).SetExecutionWindow(4000L, 1000L));
            Assert.Throws<ArgumentException>(() => new JobRequest.Builder(Tag).Build());
        }
    }
}
