/*
 * On creation, fetches a view model of the subclass-chosen type from a ViewModelProvider scoped to
 * this fragment and keeps it in _commonViewModel.
 */
using System;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;

namespace ru.meldenix.customs.handbook.Common
{
	public abstract class RetainedFragment : Fragment
	{
		#region Exemplar structure
		protected ViewModel _commonViewModel;
		#endregion

		#region Abstract members

		protected abstract Type ViewModelType { get; }

		#endregion

		#region Lifecycle

		public override void OnCreate(Android.OS.Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			_commonViewModel = new ViewModelProvider(this).Get(Java.Lang.Class.FromType(ViewModelType)) as ViewModel;
		}

		#endregion
	}
}
