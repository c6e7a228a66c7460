/*
 * Shows HTML produced by a companion fragment in a WebView, with in-page search in the toolbar,
 * back navigation through the fragment's history list, and scroll position kept as a fraction of
 * content height. OnCreate builds the views and finds or adds the fragment by tag. OnFormed then
 * loads the fragment's HTML and marks the activity as formed; until then, search and scroll saving
 * do nothing. After each load, the client's OnPageFinished clears WebView history and restores
 * scroll, either from the last history item or from saved state, and reapplies a saved query. By
 * default the client treats link clicks as handled and answers resource requests with image bytes
 * from the fragment.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using ru.meldenix.customs.handbook.Utils;
using ru.meldenix.customs.handbook.Views;
using SearchView = AndroidX.AppCompat.Widget.SearchView;
using Path = System.IO.Path;

namespace ru.meldenix.customs.handbook.Common
{
	public abstract class ActivityHtmlInfoCommon : TitledHomeActivity, HtmlInfoFragmentCommon.IOnFormInfoCallBack
	{
		#region Abstract members

		/// <summary>
		/// Tag used to look up an existing fragment before a new one is created, so the fragment
		/// found after recreation is reused.
		/// </summary>
		protected abstract string HtmlInfoFragmentTag { get; }
		/// <summary>
		/// Menu resource inflated in OnCreateOptionsMenu. It must contain action_search with a
		/// SearchView action view, because both are used without null checks.
		/// </summary>
		protected abstract int HtmlInfoTitleMenuID { get; }

		protected abstract HtmlViewClientCommon CreateHtmlViewClient();
		protected abstract HtmlInfoFragmentCommon CreateHtmlInfoFragment();

		#endregion

		#region Nested types

		/// <summary>
		/// Scrolls to a stored fraction of the content. For example, with Top 100, ContentHeight
		/// 2000 and fraction 0.25, the target is 100 + 1900 × 0.25 = 575.
		/// </summary>
		private class ScrollRunnable : Java.Lang.Object, Java.Lang.IRunnable
		{
			private readonly WebView _view;
			private readonly double _percentScrollY;

			public ScrollRunnable(WebView view, double percentScrollY)
			{
				_view = view;
				_percentScrollY = percentScrollY;
			}

			public void Run()
			{
				// A view that is gone, for example while ShowProgress has hidden it, is not
				// scrolled.
				if ((null != _view) && _view.IsShown)
					_view.ScrollTo(0, (int)Math.Round(_view.Top + (_view.ContentHeight - _view.Top) * _percentScrollY));
			}
		}

		protected abstract class HtmlViewClientCommon : WebViewClient
		{
			#region Properties

			/// <summary>
			/// Write-only one-shot flag. It is set after a LoadDataWithBaseURL call and consumed by
			/// the next OnPageFinished.
			/// </summary>
			public bool ClearHistory { private get; set; }
			protected readonly ActivityHtmlInfoCommon _owner;

			#endregion

			public HtmlViewClientCommon(ActivityHtmlInfoCommon owner)
			{
				_owner = owner;
			}

			#region Web view  

			public override bool ShouldOverrideUrlLoading(WebView view, string url)
			{
				// Both overloads, the string one and the API 24 request one, go through ParseUri,
				// so subclasses override only one place.
				return ParseUri(view, new Uri(url));
			}

			[Android.Annotation.TargetApi(24)]
			public override bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request)
			{
				return ParseUri(view, new Uri(((Java.Lang.Object)(request.Url)).ToString()));
			}

			/// <summary>
			/// For any non-empty URI it returns true, which stops WebView from navigating on its
			/// own. Dropping _queryText keeps OnPageFinished from reapplying an old query on the
			/// next page.
			/// </summary>
			protected virtual bool ParseUri(WebView view, Uri uri)
			{
				if (string.IsNullOrEmpty(uri.AbsoluteUri)) // внутри страницы
					return false;

				// клик ссылки при поиске в драбезге
				if (null != _owner._searchMenuItem)
				{
					_owner._searchMenuItem.CollapseActionView();
					_owner._queryText = null;
				}

				return true;
			}

			public override void OnPageFinished(WebView view, string url)
			{
				// Очищаем историю загрузок после загрузки.
				if (ClearHistory)
				{
					ClearHistory = false;
					view.ClearHistory();
				}
				// Set by a back press: the last history item supplies the scroll fraction and is
				// then removed, so each back press uses up one entry.
				if (_owner._hasRestore)
				{
					_owner._hasRestore = false;
					_owner.SetProgression(_owner.History[_owner.History.Count() - 1].PercentScrollY);
					_owner.History.RemoveAt(_owner.History.Count() - 1);
				}
				else
				{
					// Order matters. Scroll to top only when no saved scroll is pending, then
					// search, then apply the saved scroll. For example, after rotation with 0.4
					// pending, the first call is skipped and the view ends at 0.4, after which the
					// value is reset to 0.
					if (CommonUtil.Empty(_owner._stateChangeScrollY))
						_owner.SetProgression(0);

					if (!string.IsNullOrEmpty(_owner._queryText))
						_owner.SetQuery();
					if (!CommonUtil.Empty(_owner._stateChangeScrollY))
					{
						_owner.SetProgression(_owner._stateChangeScrollY);
						_owner._stateChangeScrollY = 0;
					}
				}
			}

			public override WebResourceResponse ShouldInterceptRequest(WebView view, string url)
			{
				// Every resource request passes through GetImage. A null result lets WebView load
				// the resource itself.
				return GetImage(new Uri(url));
			}

			[Android.Annotation.TargetApi(21)]
			public override WebResourceResponse ShouldInterceptRequest(WebView view, IWebResourceRequest request)
			{
				return GetImage(new Uri(((Java.Lang.Object)(request.Url)).ToString()));
			}

			protected virtual WebResourceResponse GetImage(Uri uri)
			{
				if (string.IsNullOrEmpty(uri.AbsoluteUri))
					return null;

				// The lookup key is the extracted link's file name without extension, in upper
				// case. For example, "pic.png" becomes "PIC".
				var fileName = Path.GetFileNameWithoutExtension(CommonUtil.ExtractLinkFromRef(uri.AbsoluteUri));
				if (null != fileName)
				{
					var imageArray = _owner.GetImage(fileName.ToUpper());
					if (null == imageArray)
						return null;

					var imageStream = new MemoryStream(imageArray);
					return new WebResourceResponse("text/html", "utf-8", imageStream);
				}
				else
					return null;
			}

			#endregion
		}

		#endregion

		#region Fields

		private const string QueryTextKey = "queryText";
		private const string ProgressionKey = "progression";
		public HtmlInfoFragmentCommon _htmlFragment;
		protected WebView _htmlView;
		protected HtmlViewClientCommon _htmlViewClient;
		private ProgressWheel _progress;
		public IMenuItem _searchMenuItem;
		private SearchView _searchView;
		/// <summary>
		/// Query restored from saved state and applied by SetQuery after the page loads. It is
		/// cleared when a link is followed.
		/// </summary>
		private string _queryText;
		private ImageButton _btnNext;
		private ImageButton _btnPrev;
		/// <summary>
		/// Trimmed current search text. Both find buttons do nothing while it is empty.
		/// </summary>
		private string _searched;

		/// <summary>
		/// Pending scroll fraction from saved state. Zero means none is pending.
		/// </summary>
		private double _stateChangeScrollY;
		private bool _isFormed;
		private bool _hasRestore;
		/// <summary>
		/// Lets the first empty text change after the menu is built pass without calling
		/// ClearMatches.
		/// </summary>
		private bool _firstSearch;

		#endregion

		#region Properties

		protected override ThemeOptionFlags ThemeOption => ThemeOptionFlags.toNoActionBar;

		/// <summary>
		/// History is held by the fragment, not the activity.
		/// </summary>
		public List<HtmlInfoModelCommon.HistoryItemCommon> History => _htmlFragment.History;

		#endregion

		#region Instance members

		#region Lifecycle

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			_progress = FindViewById<ProgressWheel>(Resource.Id.progress_wheel);
			_htmlView = FindViewById<WebView>(Resource.Id.webViewInfo);
			// The WebView stays hidden behind the progress wheel until OnFormed calls
			// HideProgress.
			ShowProgress();
			// Загружаем здесь, если загружать в конце OnCreate, то меню будет мигать при подгрузке.
			if (Tools.IsNightModeActive(this))
				_htmlView.SetBackgroundColor(new Color(1, 0, 0, 0));
			_htmlView.VerticalScrollBarEnabled = true;
			_htmlViewClient = CreateHtmlViewClient();
			_htmlView.SetWebViewClient(_htmlViewClient);
			_htmlView.Settings.BuiltInZoomControls = true;
			_htmlView.Settings.DisplayZoomControls = false;

			var typedValue = new TypedValue();
			// Resolves the theme's selectable-item background so the find buttons get the standard
			// pressed look.
			Theme.ResolveAttribute(Android.Resource.Attribute.SelectableItemBackground, typedValue, true);
			// Both buttons start gone. OnCreateOptionsMenu makes them visible and places them
			// inside the SearchView.
			_btnNext = new ImageButton(this) { Visibility = ViewStates.Gone };
			_btnNext.SetImageResource(Resource.Drawable.ic_navigate_next_white_24dp);
			_btnNext.SetBackgroundResource(typedValue.ResourceId);
			TooltipCompat.SetTooltipText(_btnNext, "Найти следующее");
			_btnNext.Click += (sender, e) =>
			{
				if (!string.IsNullOrEmpty(_searched))
					_htmlView.FindNext(true);
			};
			_btnPrev = new ImageButton(this) { Visibility = ViewStates.Gone };
			_btnPrev.SetImageResource(Resource.Drawable.ic_navigate_before_white_24dp);
			_btnPrev.SetBackgroundResource(typedValue.ResourceId);
			TooltipCompat.SetTooltipText(_btnPrev, "Найти предыдущее");
			_btnPrev.Click += (sender, e) =>
			{
				if (!string.IsNullOrEmpty(_searched))
					_htmlView.FindNext(false);
			};

			// Reuses a fragment already registered under the tag. Otherwise a new one is added;
			// Commit is asynchronous.
			_htmlFragment = (HtmlInfoFragmentCommon)SupportFragmentManager.FindFragmentByTag(HtmlInfoFragmentTag);
			// retain instance
			if (null == _htmlFragment)
			{
				_htmlFragment = CreateHtmlInfoFragment();
				SupportFragmentManager.BeginTransaction().Add(_htmlFragment, HtmlInfoFragmentTag).Commit();
			}
		}

		#endregion

		#region Actions

		/// <summary>
		/// Reloads the last history item instead of leaving the activity. The item is removed later
		/// in OnPageFinished, not here.
		/// </summary>
		protected override void OnBackButtonPressed(out bool defaultBehave)
		{
			if (History.Any())
			{
				_hasRestore = true;
				_htmlFragment.HtmlString = History[History.Count() - 1].Content;
				_htmlView.LoadDataWithBaseURL(null, _htmlFragment.HtmlString, "text/html", "utf-8", null);
				_htmlViewClient.ClearHistory = true;
				defaultBehave = false;

				return;
			}
			base.OnBackButtonPressed(out defaultBehave);
		}

		private void OnQueryTextChange(object sender, SearchView.QueryTextChangeEventArgs args)
		{
			// Text changes are ignored until OnFormed has loaded the content.
			if (!_isFormed)
				return;

			_searched = args.NewText.Trim();
			_btnNext.Enabled = !string.IsNullOrEmpty(_searched);
			_btnPrev.Enabled = !string.IsNullOrEmpty(_searched);
			if (string.IsNullOrEmpty(_searched))
			{
				if (_firstSearch)
				{
					_firstSearch = false;
					return;
				}
				_htmlView.ClearMatches();
				return;
			}
			// Below API 16 the synchronous FindAll is used, followed by SetFindIsUp. Newer systems
			// use FindAllAsync.
			if ((int)Build.VERSION.SdkInt < 16)
			{
				_htmlView.FindAll(_searched);
				SetFindIsUp();
			}
			else
			{
				_htmlView.FindAllAsync(_searched);
			}
		}

		private void SetFindIsUp()
		{
			// Вызов HtmlInfoWebView.setFindIsUp через рефлексию (своя реализация firstResultFound)
			try
			{
				// Looks up the Java method setFindIsUp(boolean) through JNI. For ObservableWebView
				// the lookup moves to the superclass. Any exception is swallowed.
				IntPtr objectClass = JNIEnv.GetObjectClass(_htmlView.Handle);
				if (_htmlView is ObservableWebView)
					objectClass = JNIEnv.GetSuperclass(objectClass);
				IntPtr methodID = JNIEnv.GetMethodID(objectClass, "setFindIsUp", "(Z)V");
				JNIEnv.CallVoidMethod(_htmlView.Handle, methodID, new JValue(true));
			}
			catch (Exception)
			{
			}
		}

		#endregion

		#region Menu

		public override bool OnCreateOptionsMenu(IMenu menu)
		{
			MenuInflater.Inflate(HtmlInfoTitleMenuID, menu);
			_searchMenuItem = menu.FindItem(Resource.Id.action_search);
			_searchView = (SearchView)_searchMenuItem.ActionView;
			_searchView.QueryHint = "Поиск на странице";
			_searchView.SetBackgroundResource(Resource.Drawable.abc_item_background_holo_dark);
			_searchView.QueryTextChange += OnQueryTextChange;
			_btnNext.Visibility = ViewStates.Visible;
			_btnPrev.Visibility = ViewStates.Visible;
			_btnNext.Enabled = false;
			_btnPrev.Enabled = false;
			// The buttons are detached from any earlier parent, since a view can have only one
			// parent and this method can run again.
			var btnNext = (ViewGroup)_btnNext.Parent;
			btnNext?.RemoveView(_btnNext);
			var btnPrev = (ViewGroup)_btnPrev.Parent;
			btnPrev?.RemoveView(_btnPrev);
			// Buttons are two thirds of the toolbar height; for example, a 168 px toolbar gives
			// 112 px.
			var lp = new LinearLayout.LayoutParams(Toolbar.Height * 2 / 3, Toolbar.Height * 2 / 3);
			((LinearLayout)_searchView.GetChildAt(0)).AddView(_btnPrev, lp);
			((LinearLayout)_searchView.GetChildAt(0)).AddView(_btnNext, lp);
			_firstSearch = true;
			return true;
		}

		#endregion

		#region State

		protected override void OnRestoreInstanceState(Bundle savedInstanceState)
		{
			base.OnRestoreInstanceState(savedInstanceState);
			// The query is always read, defaulting to empty. The scroll fraction is kept only when
			// content is already formed.
			_queryText = savedInstanceState.GetString(QueryTextKey, string.Empty);
			var percentScrollY = savedInstanceState.GetDouble(ProgressionKey, 0);
			if (!CommonUtil.Empty(percentScrollY) && _isFormed)
				_stateChangeScrollY = percentScrollY;
		}

		protected override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);

			if (null != _searchView)
				outState.PutString(QueryTextKey, _searchView.Query);
			// Scroll is saved only after OnFormed, because before that ContentHeight has no
			// meaning for this page.
			if (_isFormed)
				outState.PutDouble(ProgressionKey, GetProgression());
		}

		#endregion

		#region Progression

		/// <summary>
		/// Fraction of content scrolled past Top. For example, ScrollY 600, Top 100 and
		/// ContentHeight 2000 give 0.25. A zero height returns 0 instead of dividing by zero.
		/// </summary>
		public double GetProgression()
		{
			if (_htmlView.ContentHeight == 0)
				return 0;
			return (double)(_htmlView.ScrollY - _htmlView.Top) / _htmlView.ContentHeight;
		}

		protected virtual void SetProgression(double value)
		{
			// Each call posts its own runnable. Several calls in one OnPageFinished run after 300
			// ms, in posting order.
			_htmlView.PostDelayed(new ScrollRunnable(_htmlView, value), 300);
		}

		#endregion

		#region GetImage

		/// <summary>
		/// Returns null when the fragment has no image under that key, which makes the client
		/// return no response.
		/// </summary>
		protected virtual byte[] GetImage(string imageName)
		{
			return _htmlFragment.GetImage(imageName);
		}

		#endregion

		#region IHtmlOwner

		public virtual void OnFormed()
		{
			HideProgress();
			_htmlView.ClearCache(false);
			_htmlView.ClearFormData();
			_htmlView.LoadDataWithBaseURL(null, _htmlFragment.HtmlString, "text/html", "utf-8", null);
			// ClearHistory is set after the load call, as the note says, and takes effect in
			// OnPageFinished.
			_htmlViewClient.ClearHistory = true; //ClearHistory перед загрузкой - после загрузки не работает
			_isFormed = true;
			// A query typed before content was ready is run now. Clearing _firstSearch ensures
			// nothing is skipped.
			if ((null != _searchView) && (_searchView.Query != string.Empty))
			{
				_firstSearch = false;
				OnQueryTextChange(null, new SearchView.QueryTextChangeEventArgs(false, _searchView.Query));
			}
		}

		#endregion

		/// <summary>
		/// Expands the search item and submits _queryText. The resulting text change runs
		/// OnQueryTextChange, which performs the search.
		/// </summary>
		private void SetQuery()
		{
			if (null == _searchMenuItem)
				return;
			_searchMenuItem.ExpandActionView();
			_searchView.SetQuery(_queryText, true);
			_searchView.ClearFocus();
		}

		#region IOnHtmlInfoCallBack

		public abstract void OnGetReady();

		#endregion

		#region Progress bar

		/// <summary>
		/// ShowProgress and HideProgress swap visibility between the WebView and the progress
		/// wheel.
		/// </summary>
		public void ShowProgress()
		{
			_htmlView.Visibility = ViewStates.Gone;
			_progress.Visibility = ViewStates.Visible;
			_progress.SpinSpeed = 5;
			_progress.Spin();
		}

		public void HideProgress()
		{
			_progress.StopSpinning();
			_progress.Visibility = ViewStates.Gone;
			_htmlView.Visibility = ViewStates.Visible;
		}

		#endregion

		#endregion
	}
}
