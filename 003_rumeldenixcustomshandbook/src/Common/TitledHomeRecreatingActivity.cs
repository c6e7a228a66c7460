/*
 * Restarts the activity with its own intent and no transition animation. PostActivityRecreate
 * wraps RecreateActivity in a runnable so the restart can be posted. Finish runs before
 * StartActivity, and API 34 and up use OverrideActivityTransition.
 */
using Android.App;
using Android.Content;
using Android.OS;

namespace ru.meldenix.customs.handbook.Common
{
	public abstract class TitledHomeRecreatingActivity : TitledHomeActivity
	{
		#region Nested types

		protected class PostActivityRecreate : Java.Lang.Object, Java.Lang.IRunnable
		{
			private readonly TitledHomeRecreatingActivity _owner;
			public PostActivityRecreate(TitledHomeRecreatingActivity owner)
			{
				_owner = owner;
			}

			public void Run()
			{
				_owner.RecreateActivity();
			}
		}

		#endregion

		#region Instance members

		#region Actions

		protected void RecreateActivity()
		{
			Finish();
			if ((int)Build.VERSION.SdkInt < 34)
				OverridePendingTransition(0, 0);
			else
				OverrideActivityTransition(OverrideTransition.Open, 0, 0);
			StartActivity(Intent);
		}

		#endregion

		#endregion
	}
}
