/*
 * Creates update jobs for the job library: the one known tag yields a new UpdateJob, and any other
 * tag yields null.
 */
using Com.Evernote.Android.Job;

namespace ru.meldenix.customs.handbook.Update
{
    class UpdateJobCreator : Java.Lang.Object, IJobCreator
    {
        public Job Create(string tag)
        {
            switch (tag)
            {
                case "hnd_job_update_tag":
                    return new UpdateJob();
                default:
                    return null;
            }
        }
    }
}
