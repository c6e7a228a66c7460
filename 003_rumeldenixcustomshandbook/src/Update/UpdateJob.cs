/*
 * Runs one database sync through UpdateEngine whenever the job library fires the update tag. It
 * passes the periodic flag from the job extras, which is false when absent, as it is for one-off
 * jobs. When the sync reports failure, the job asks to be rescheduled under the backoff rules it
 * was built with.
 */
using Android.OS;
using Com.Evernote.Android.Job;
using Com.Evernote.Android.Job.Util.Support;
using Android.Content;
using ru.meldenix.customs.handbook.Common;

namespace ru.meldenix.customs.handbook.Update
{
    internal class UpdateJob : Job
    {
        public const string JobTag = "hnd_job_update_tag";
        public const string PeriodicKey = "periodicKey";

        protected override Result OnRunJob(Params parameters)
        {
            var synced = new UpdateEngine(Context, parameters.Extras.GetBoolean(PeriodicKey, false)).Sync();

            return synced ? Result.Success : Result.Reschedule;
        }
    }
}
