/*
 * Schedules, cancels and gates the background database update through the job library's
 * JobManager. InitializeJobApi registers the job creator and has to run before the other methods,
 * which reach the manager through JobManager.Instance(). RunUpdateJob cancels the job recorded in
 * Options.UpdateJobLastId before scheduling a new one, then records the new ID there for
 * CancelUpdateJob to read later. CheckConnection separately combines the device's connection state
 * with the update mode option into one of three verdicts.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.Core.App;
using Com.Evernote.Android.Job;
using Com.Evernote.Android.Job.Util.Support;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Utils;

namespace ru.meldenix.customs.handbook.Update
{
    /// <summary>
    /// Its message is always empty, so only the exception type sets it apart.
    /// </summary>
    public class UpdateFaultException : System.Exception
    {
        public UpdateFaultException() : base(string.Empty) { }
    }

    internal static class UpdateCommon
    {
        /// <summary>
        /// vcNeedWiFi is returned whenever the update mode demands Wi-Fi and Wi-Fi is not the
        /// active connection, including when there is no connection at all.
        /// </summary>
        public enum ValidConnectivity { vcNone, vcValid, vcNeedWiFi }

        public static void InitializeJobApi(Context context)
        {
            JobManager.Create(context).AddJobCreator(new UpdateJobCreator());
        }

        public static void RunUpdateJob(bool isPeriodic)
        {
            // Periodic scheduling is skipped entirely while the failure message holds the "***"
            // marker; one-off requests are not affected.
            if (isPeriodic && Options.UpdateFailureMessage == "***")
                return;

            // A new request never stacks on top of the recorded one; CancelUpdateJob also drops
            // every other job carrying the update tag.
            if (Options.UpdateJobLastId != 0)
                CancelUpdateJob();

            int jobId;

            // Only API 21 and above get a true periodic job. Older devices take the one-off branch
            // even for periodic requests, and without the extras, so UpdateJob reads the periodic
            // flag as false there.
            if (isPeriodic && (int)Build.VERSION.SdkInt >= 21)
            {
                var extras = new PersistableBundleCompat();
                extras.PutBoolean(UpdateJob.PeriodicKey, true);
                // The interval is four times the library minimum, and the next step raises it to
                // twenty times unless the failure message is the "!!!" marker.
                var interval = JobRequest.MinInterval * 4;
                
                if(Options.UpdateFailureMessage != "!!!")
                    interval *= 5;

                jobId = new JobRequest.Builder(UpdateJob.JobTag)
                            .SetPeriodic(interval, JobRequest.MinFlex)
                            .SetRequiredNetworkType(JobRequest.NetworkType.Connected)
                            .SetRequiresBatteryNotLow(true)
                            .SetRequirementsEnforced(true)
                            .SetExtras(extras)
                            .Build()
                            .Schedule();
            }
            else
            {
                // One-off job that starts within 1 to 4 seconds. If it asks to be rescheduled,
                // retries back off linearly from 120000 ms for periodic requests or from 5000 ms
                // otherwise.
                jobId = new JobRequest.Builder(UpdateJob.JobTag)
                            .SetBackoffCriteria(isPeriodic ? 120000L : 5000,
                                JobRequest.BackoffPolicy.Linear)
                            .SetExecutionWindow(1000L, 4000L)
                            .Build()
                            .Schedule();
            }

            // The sign records the kind of request: a periodic request that gets job ID 7 is
            // stored as -7, a one-off request as 7. CancelUpdateJob strips the sign with Math.Abs,
            // and zero means nothing is recorded.
            Options.UpdateJobLastId = isPeriodic ? -jobId : jobId;
        }

        public static void CancelUpdateJob()
        {
            if (Options.UpdateJobLastId != 0)
            {
                // The lookup avoids cancelling an ID that the manager no longer knows.
                if (JobManager.Instance().GetJob(Math.Abs(Options.UpdateJobLastId)) != null)
                    JobManager.Instance().Cancel(Math.Abs(Options.UpdateJobLastId));

                Options.UpdateJobLastId = 0;
            }

            // Runs even when no ID was recorded, so it also catches any job scheduled under the
            // tag that the stored ID missed.
            JobManager.Instance().CancelAllForTag(UpdateJob.JobTag);
        }

        public static ValidConnectivity CheckConnection()
        {
            // The Connectivity instance is disposed once the checks are done.
            using (var conn = new Connectivity(Application.Context))
            {
                if (conn.IsConnected)
                {
                    if (conn.IsConnectedWifi || Options.DataBaseUpdateMode != DataBaseUpdateFlags.ufWiFi)
                        return ValidConnectivity.vcValid;

                    return ValidConnectivity.vcNeedWiFi;
                }

                if (Options.DataBaseUpdateMode == DataBaseUpdateFlags.ufWiFi)
                    return ValidConnectivity.vcNeedWiFi;
                else
                    return ValidConnectivity.vcNone;
            }
        }
    }
}
