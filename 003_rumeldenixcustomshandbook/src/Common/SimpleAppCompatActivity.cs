/*
 * Applies the user's chosen theme style the first time Theme is read, and routes the system back
 * action through an overridable hook. OnCreate registers a back callback that calls
 * OnBackButtonPressed. When the hook reports default behaviour, the activity finishes, after its
 * exit transition on API 21 and up. The default hook pops the fragment back stack while state is
 * not yet saved.
 */
using System;
using Android.Content.Res;
using Android.OS;
using AndroidX.Activity;
using ru.meldenix.customs.handbook.Utils;

namespace ru.meldenix.customs.handbook.Common
{
	public abstract class SimpleAppCompatActivity : AndroidX.AppCompat.App.AppCompatActivity
	{
		#region Abstract members

		protected abstract ThemeOptionFlags ThemeOption { get; }

		#endregion

		#region Nested types

		private class OnBackPressedCB : OnBackPressedCallback
		{
			private SimpleAppCompatActivity _owner;

			public OnBackPressedCB(SimpleAppCompatActivity owner) : base(true)
			{
				_owner = owner;
			}

			/// <summary>
			/// The callback is created enabled, so it receives back presses. The activity finishes
			/// only through FinishActivity, when the hook leaves defaultBehave true.
			/// </summary>
			public override void HandleOnBackPressed()
			{
				_owner.OnBackButtonPressed(out var defaultBehave);
				if (defaultBehave)
					_owner.FinishActivity();
			}
		}

		#endregion

		#region Fields
		/// <summary>
		/// Set once a style is applied, so later reads return the theme without applying the style
		/// again. It stays false while the user theme is undefined, so every read retries.
		/// </summary>
		private bool _isThemeApplied;
		#endregion

		#region Instance members

		#region Properties

		public static GlobalObjs Globals => ApplicationCommon.Globals;

		public override Resources.Theme Theme
		{
			get
			{
				var result = base.Theme;

				// Apply theme if necessary
				if (!_isThemeApplied)
				{
					// Only the no-action-bar option asks SmartUserTheme, passing this context.
					// Every other option uses the stored UserTheme.
					var userTheme = ThemeOptionFlags.toNoActionBar == ThemeOption
						? Options.SmartUserTheme(this)
						: Options.UserTheme;
					if (UserThemeFlags.utUndefined != userTheme)
					{
						switch (ThemeOption)
						{
							case ThemeOptionFlags.toTranslucent:
								// Translucent has only a blue variant. Every other user theme,
								// night ones included, gets the plain translucent style.
								result.ApplyStyle(userTheme == UserThemeFlags.utBlue
									? Resource.Style.AppTheme_Translucent_BLUE
									: Resource.Style.AppTheme_Translucent, true);
								break;
							case ThemeOptionFlags.toStandard:
								result.ApplyStyle(userTheme switch
									{
										UserThemeFlags.utBlueNight => Resource.Style.AppTheme_Standard_BLUE_NIGHT,
										UserThemeFlags.utDefaultNight => Resource.Style.AppTheme_Standard_NIGHT,
										UserThemeFlags.utTeal => Resource.Style.AppTheme_Standard_TEAL,
										UserThemeFlags.utBlue => Resource.Style.AppTheme_Standard_BLUE,
										_ => Resource.Style.AppTheme_Standard,
									}, true);
								break;
							case ThemeOptionFlags.toNoActionBar:
								result.ApplyStyle(userTheme switch
									{
										UserThemeFlags.utBlueNight => Resource.Style.AppTheme_NoActionBar_BLUE_NIGHT,
										UserThemeFlags.utDefaultNight => Resource.Style.AppTheme_NoActionBar_NIGHT,
										UserThemeFlags.utTeal => Resource.Style.AppTheme_NoActionBar_TEAL,
										UserThemeFlags.utBlue => Resource.Style.AppTheme_NoActionBar_BLUE,
										_ => Resource.Style.AppTheme_NoActionBar,
									}, true);
								break;
							case ThemeOptionFlags.toActionMode:
								result.ApplyStyle(userTheme switch
									{
										UserThemeFlags.utBlueNight => Resource.Style.AppTheme_ActionMode_BLUE_NIGHT,
										UserThemeFlags.utDefaultNight => Resource.Style.AppTheme_ActionMode_NIGHT,
										UserThemeFlags.utTeal => Resource.Style.AppTheme_ActionMode_TEAL,
										UserThemeFlags.utBlue => Resource.Style.AppTheme_ActionMode_BLUE,
										_ => Resource.Style.AppTheme_ActionMode,
									}, true);
								break;
							default:
								// A ThemeOption value not listed above throws instead of leaving
								// the theme unstyled.
								throw new ArgumentOutOfRangeException();
						}
						_isThemeApplied = true;
					}
				}
				return result;
			}
		}

		#endregion

		#region Lifecycle

		protected override void OnCreate(Bundle bundle)
		{
			// The night style is set before base.OnCreate. No-action-bar activities skip this and
			// rely on the Theme getter.
			if ((ThemeOptionFlags.toNoActionBar != ThemeOption) && Tools.IsNightModeActive(this))
				SetTheme(Resource.Style.AppTheme_Standard_NIGHT);
			base.OnCreate(bundle);

			OnBackPressedDispatcher.AddCallback(new OnBackPressedCB(this));
		}

		#endregion

		#region Actions

		protected virtual void OnBackButtonPressed(out bool defaultBehave)
		{
			// Popping is skipped once state is saved, because FragmentManager rejects back-stack
			// changes then.
			if (!SupportFragmentManager.IsStateSaved)
				if (SupportFragmentManager.PopBackStackImmediate())
				{
					defaultBehave = false;
					return;
				}
			defaultBehave = true;
		}

		protected void FinishActivity()
		{
			if ((int)Build.VERSION.SdkInt >= 21)
				FinishAfterTransition();
			else
				Finish();
		}

		#endregion

		#endregion
	}
}
