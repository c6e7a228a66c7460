/*
 * Turns on the action bar's up button and treats a tap on it as a back press, sent through the
 * same dispatcher callback as the hardware key. It needs the toolbar, because SupportActionBar is
 * used without a null check.
 */
using Android.OS;
using Android.Views;

namespace ru.meldenix.customs.handbook.Common
{
	public abstract class TitledHomeActivity : TitledBaseActivity
	{
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SupportActionBar.SetDisplayShowHomeEnabled(true);
			SupportActionBar.SetDisplayHomeAsUpEnabled(true);
			SupportActionBar.SetHomeButtonEnabled(true);
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			if (item.ItemId == global::Android.Resource.Id.Home)
			{
				base.OnBackPressedDispatcher.OnBackPressed();
				return true;
			}
			return base.OnOptionsItemSelected(item);
		}
	}
}
