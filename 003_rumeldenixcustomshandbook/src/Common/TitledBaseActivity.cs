/*
 * Inflates ContentId and, if the layout has a toolbar, titles it with the label resource declared
 * for this activity class and installs it as the support action bar. A back press is consumed
 * while the toolbar has an expanded action view.
 */
using Android.Content;
using Android.Content.PM;
using Android.OS;
using AndroidX.AppCompat.Widget;

namespace ru.meldenix.customs.handbook.Common
{
	public abstract class TitledBaseActivity : SimpleAppCompatActivity
	{
		#region Abstract members

		protected abstract int ContentId { get; }

		#endregion

		#region Fields

		private Toolbar _toolbar;

		#endregion

		#region Properties

		/// <summary>
		/// Null when the layout has no toolbar. Callers that read its size rely on the layout
		/// providing one.
		/// </summary>
		public Toolbar Toolbar => _toolbar;

		#endregion

		#region Instance members

		#region Lifecycle

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			SetContentView(ContentId);

			_toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
			if (null != _toolbar)
			{
				var componentName = new ComponentName(this, Java.Lang.Class.FromType(GetType()));
				// The API 33 deprecated the PackageManager.GetActivityInfo(ComponentName, PackageInfoFlags) method for particular type using PackageManager.ComponentInfoFlags instead.
#pragma warning disable CS0618 // Type or member is obsolete
				var labelRes = (Build.VERSION.SdkInt < BuildVersionCodes.Tiramisu) ?
					PackageManager.GetActivityInfo(componentName, 0).LabelRes :
					PackageManager.GetActivityInfo(componentName, PackageManager.ComponentInfoFlags.Of(0)).LabelRes;
#pragma warning restore CS0618 // Type or member is obsolete
				_toolbar.SetTitle(labelRes);
				SetSupportActionBar(_toolbar);
			}
		}

		#endregion

		#region Actions

		protected override void OnBackButtonPressed(out bool defaultBehave)
		{
			// An expanded action view, such as an open search field, stops the back press here, so
			// the fragment stack is not popped and the activity does not finish.
			if (null != _toolbar && _toolbar.HasExpandedActionView)
			{
				defaultBehave = false;
				return;
			}
			base.OnBackButtonPressed(out defaultBehave);
		}

		#endregion

		#endregion
	}
}
