/*
 * An abstract Android activity base that shows goods information as HTML in a WebView fragment and
 * turns custom links in that page into actions. A tapped link reaches HtmlViewClient.ParseUri. The
 * client either saves the current page and scroll position in History and rebuilds the page
 * through GoodsTaxedInformer, or it opens another app or a tree-view activity. The toolbar's
 * overflow button opens a popup menu that the subclass builds. Its open state can be restored
 * after recreation by a delayed runnable, which acts only while the activity sits between OnStart
 * and OnStop. The send menu item builds email and messenger share intents from the page HTML.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using ru.meldenix.customs.handbook.CustomsTools;
using ru.meldenix.customs.handbook.DataBase;
using ru.meldenix.customs.handbook.Dialogs;
using ru.meldenix.customs.handbook.Fragments;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.Utils;
using SQLitePCL;
using System;
using System.Collections.Generic;
using System.Linq;
using Enum = System.Enum;
using Exception = System.Exception;
using File = Java.IO.File;

namespace ru.meldenix.customs.handbook.Common
{
	/// <summary>
	/// Subclasses supply the popup menu and the way goods data is rebuilt. This class handles link
	/// routing, popup lifecycle, restarting and sharing.
	/// </summary>
	public abstract class ActivityHtmlGoodsInfoCommon : ActivityHtmlInfoCommon, TnvedCommonMenuPopup.IOnSelectOptionsCallBack, PopupWindow.IOnDismissListener, AndroidX.AppCompat.Widget.Toolbar.IOnMenuItemClickListener
	{
		private const string HtmlFragmentTag = "FormGoodsInfo";
		protected const string PopupMenuOpenedKey = "popupMenuOpenedKey";
		protected const string PopupMenuImportKey = "popupMenuImportKey";
		protected const string PopupMenuCountryKey = "popupMenuCountryKey";
		protected const string PopupDialogKindKey = "popupDialogKindKey";

		/// <summary>
		/// Saved popup state waiting to be reapplied when the options menu is created again. It is
		/// cleared once used or found not needed.
		/// </summary>
		protected TnvedCommonMenuPopupInstanceState _popupState;
		/// <summary>
		/// Non-null only while a popup is showing, because OnDismiss resets it.
		/// </summary>
		protected TnvedCommonMenuPopup _customPopMenu;
		/// <summary>
		/// True between OnStart and OnStop, and checked by PostShowMenuPopup before it shows
		/// anything.
		/// </summary>
		private bool _isActive;

		protected abstract TnvedCommonMenuPopup CreateCustInfoPopupMenu(View overflowButton);

		protected abstract void RecreateCustomsGoodsInfo();

		protected override int ContentId => Resource.Layout.activity_html_goods;

		protected override string HtmlInfoFragmentTag => HtmlFragmentTag;

		protected override int HtmlInfoTitleMenuID => Resource.Menu.action_html_info_help;

		protected class HtmlViewClient : HtmlViewClientCommon
		{
			public HtmlViewClient(ActivityHtmlInfoCommon owner): base(owner) { }

			/// <summary>
			/// Returns true when the link was handled here; false lets the WebView treat it
			/// normally. Nothing is done unless the base client accepts the URI first.
			/// </summary>
			protected override bool ParseUri(WebView view, Uri uri)
			{
				if (base.ParseUri(view, uri))
				{
					string requestType = CommonUtil.ExtractLinkFromRef(uri.AbsoluteUri);
					if (string.IsNullOrEmpty(requestType))
						return false;

					// A pt, rt or gi prefix is not enough on its own. The whole reference must
					// also equal a member name of the matching enum, ignoring case, so that
					// Enum.Parse below cannot fail.
					if (requestType.Equals("okpd2", StringComparison.InvariantCulture) ||
						requestType.Equals("dutydetails", StringComparison.InvariantCulture) ||
						(requestType.StartsWith("pt", StringComparison.OrdinalIgnoreCase) && Enum.GetNames(typeof(PaymentType)).Any(x => x.Equals(requestType, StringComparison.OrdinalIgnoreCase))) ||
						(requestType.StartsWith("rt", StringComparison.OrdinalIgnoreCase) && Enum.GetNames(typeof(RequirementType)).Any(x => x.Equals(requestType, StringComparison.OrdinalIgnoreCase))) ||
						(requestType.StartsWith("gi", StringComparison.OrdinalIgnoreCase) && Enum.GetNames(typeof(GoodsInfoPartFlags)).Any(x => x.Equals(requestType, StringComparison.OrdinalIgnoreCase))))
					{
						// The page is pushed before it is replaced so back navigation can restore
						// its content and scroll percentage.
						_owner.History.Add(new HtmlInfoModelCommon.HistoryItemCommon { Content = _owner._htmlFragment.HtmlString, PercentScrollY = _owner.GetProgression() });

						if (requestType.Equals("okpd2", StringComparison.InvariantCulture))
							GoodsTaxedInformer.Instance.FormTnvedOkpd2TransitionInfo(true, false);
						else if (requestType.Equals("dutydetails", StringComparison.InvariantCulture))
							GoodsTaxedInformer.Instance.FormDutyDetailsInfo();
						else if (requestType.StartsWith("pt", StringComparison.OrdinalIgnoreCase))
						{
							// The same payment reference builds different content depending on the
							// scheme. A hist: link builds payment history, and any other scheme
							// builds the hot-spot payment text.
							if (!uri.AbsoluteUri.StartsWith("hist:"))
								GoodsTaxedInformer.Instance.FormHotSpotPaymentInfo((PaymentType)Enum.Parse(typeof(PaymentType), requestType, true), false);
							else
								GoodsTaxedInformer.Instance.FormHistoryPaymentInfo(_owner, (PaymentType)Enum.Parse(typeof(PaymentType), requestType, true));
						}
						else if (requestType.StartsWith("rt", StringComparison.OrdinalIgnoreCase))
							GoodsTaxedInformer.Instance.FormHotSpotRequirementInfo((RequirementType)Enum.Parse(typeof(RequirementType), requestType, true), false);
						else
							GoodsTaxedInformer.Instance.FormHotSpotAdditionalInfo(_owner, (GoodsInfoPartFlags)Enum.Parse(typeof(GoodsInfoPartFlags), requestType, true));


						((HtmlGoodsInfoFragment)_owner._htmlFragment).Apply();
						// After Apply the fragment holds the new HTML. An empty result loads a
						// blank page rather than empty data.
						if (_owner._htmlFragment.IsEmptyHtml)
							view.LoadUrl("about:blank");
						else
							view.LoadDataWithBaseURL(null, _owner._htmlFragment.HtmlString, "text/html", "utf-8", null);
						ClearHistory = true;
						return true;
					}
					else if (CommonUtil.IsNumber(requestType.Replace(".", string.Empty)))
					{
						// doc: and tnv: links are handed to other apps with the full URI. okp: and
						// okpd2: links open the matching classifier tree.
						if (uri.AbsoluteUri.StartsWith("doc:", StringComparison.OrdinalIgnoreCase))
						{
							Tools.OpenLegislationApp(_owner, uri.AbsoluteUri);
							return true;
						}
						else if (uri.AbsoluteUri.StartsWith("okp:", StringComparison.OrdinalIgnoreCase))
						{
							OkpTreeViewQualifierModel targetmodel = OkpContent.GetOkpQualifierIndex(requestType);
							if (targetmodel != null)
							{
								OkpTreeViewQualifierModel parentmodel = OkpContent.GetOkpQualifierPrevLevel(targetmodel.Index);
								// With no parent, the node is opened only if its trimmed index has
								// exactly the top-level width. Any other length returns false.
								if (parentmodel == null && targetmodel.Index.Trim().Length != TreeViewContentCommon.TreeViewOffsetWidth)
									return false;
								Intent startintent = new Intent(_owner, typeof(OkpTreeViewActivity));
								// Parent extras let the tree activity open on the parent's level
								// and caption. The selected index is always passed.
								if (parentmodel != null)
								{
									startintent.PutExtra(CommonConstants.TreeViewParentIndexOption, parentmodel.Index);
									startintent.PutExtra(CommonConstants.TreeViewParentLevelOption, Convert.ToInt32(parentmodel.Level));
									startintent.PutExtra(CommonConstants.TreeViewCaptionTitleOption, parentmodel.Title);
									startintent.PutExtra(CommonConstants.TreeViewCaptionTextOption, parentmodel.Name);
								}
								startintent.PutExtra(CommonConstants.SelectedIndexOption, targetmodel.Index);
								_owner.StartActivity(startintent);
							}
							// Returns true even when the code is not found, so an unknown code
							// does nothing and never falls through to the WebView.
							return true;
						}
						else if (uri.AbsoluteUri.StartsWith("okpd2:", StringComparison.OrdinalIgnoreCase))
						{
							// Same flow as the okp: branch, but it uses the OKPD2 content and
							// activity.
							OkpD2TreeViewQualifierModel targetmodel = OkpD2Content.GetOkpD2QualifierIndex(requestType);
							if (targetmodel != null)
							{
								OkpD2TreeViewQualifierModel parentmodel = OkpD2Content.GetOkpD2QualifierPrevLevel(targetmodel.Index);
								if (parentmodel == null && targetmodel.Index.Trim().Length != TreeViewContentCommon.TreeViewOffsetWidth)
									return false;
								Intent startintent = new Intent(_owner, typeof(OkpD2TreeViewActivity));
								if (parentmodel != null)
								{
									startintent.PutExtra(CommonConstants.TreeViewParentIndexOption, parentmodel.Index);
									startintent.PutExtra(CommonConstants.TreeViewParentLevelOption, Convert.ToInt32(parentmodel.Level));
									startintent.PutExtra(CommonConstants.TreeViewCaptionTitleOption, parentmodel.Title);
									startintent.PutExtra(CommonConstants.TreeViewCaptionTextOption, parentmodel.Name);
								}
								startintent.PutExtra(CommonConstants.SelectedIndexOption, targetmodel.Index);
								_owner.StartActivity(startintent);
							}
							return true;
						}
						else if (uri.AbsoluteUri.StartsWith("tnv:", StringComparison.OrdinalIgnoreCase))
						{
							Tools.OpenPraxisApp(_owner, uri.AbsoluteUri);
							return true;
						}
					}
				}
				// Reached for links the base rejects and for numeric links with an unknown scheme.
				return false;
			}
		}

		protected override HtmlViewClientCommon CreateHtmlViewClient()
		{
			return new HtmlViewClient(this);
		}

		protected override HtmlInfoFragmentCommon CreateHtmlInfoFragment()
		{
			return new HtmlGoodsInfoFragment();
		}

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			// The toolbar routes its item clicks to OnMenuItemClick, which handles the send
			// action.
			Toolbar.SetOnMenuItemClickListener(this);
		}

		protected override void OnBackButtonPressed(out bool defaultBehave)
		{
			// The fragment's pending work is cancelled only when the base leaves the default back
			// behaviour in place, that is when the activity is actually leaving.
			base.OnBackButtonPressed(out defaultBehave);
			if (defaultBehave)
				((HtmlGoodsInfoFragment)_htmlFragment).TokenSource?.Cancel();
		}

		public override bool OnCreateOptionsMenu(IMenu menu)
		{
			base.OnCreateOptionsMenu(menu);
			IMenuItem item = menu.FindItem(Resource.Id.action_share);

			// The share item gets a custom overflow view. Both click and long click open a fresh
			// popup without saved state.
			item.SetActionView(Resource.Layout.butt_overflow_menu);
			View overflowButton = item.ActionView;
			if (overflowButton != null)
			{
				overflowButton.Click += (a, b) =>
				{
					ShowCustomPopupMenu(overflowButton, null);
				};
				overflowButton.LongClick += (a, b) =>
				{
					ShowCustomPopupMenu(overflowButton, null);
				};
			}
			// Restores a popup that was open before recreation if none is showing yet, posting it
			// 200 ms later on the main looper. In every other case the stale state is dropped.
			if (_popupState != null && _popupState.IsOpened && _customPopMenu == null)
				new Handler(Looper.MainLooper).PostDelayed(new PostShowMenuPopup(this, overflowButton), 200);
			else
				_popupState = null;
			return true;
		}

		protected class PostShowMenuPopup : Java.Lang.Object, Java.Lang.IRunnable
		{
			private readonly ActivityHtmlGoodsInfoCommon _owner;
			private readonly View _overflowButton;

			public PostShowMenuPopup(ActivityHtmlGoodsInfoCommon owner, View overflowButton)
			{
				_owner = owner;
				_overflowButton = overflowButton;
			}

			/// <summary>
			/// Does nothing after OnStop. Clearing the state after showing means it is applied only
			/// once.
			/// </summary>
			public void Run()
			{
				if (_owner._isActive)
				{
					_owner.ShowCustomPopupMenu(_overflowButton, _owner._popupState);
					_owner._popupState = null;
				}
			}
		}

		/// <summary>
		/// Builds a new popup on each call. The dismiss listener is set so that _customPopMenu
		/// returns to null when the popup closes.
		/// </summary>
		private void ShowCustomPopupMenu(View overflowButton, TnvedCommonMenuPopupInstanceState inst)
		{
			_customPopMenu = CreateCustInfoPopupMenu(overflowButton);
			_customPopMenu.SetOnDismissListener(this);
			if (inst != null)
				_customPopMenu.InstanceState = inst;
			_customPopMenu.Show();
		}

		public override void OnGetReady()
		{
			// Signals the fragment with a null selection once it is ready.
			_htmlFragment.Select(null);
		}

		public void OnDismiss()
		{
			_customPopMenu = null;
		}

		/// <summary>
		/// Reloads the screen after popup options change. The subclass rebuilds the data, the
		/// fragment is removed, and the activity finishes and restarts with its own Intent.
		/// </summary>
		public void OnSelectOptions()
		{
			RecreateCustomsGoodsInfo();
			SupportFragmentManager.BeginTransaction().Remove(_htmlFragment).Commit();
			Finish();
			// Below API 34 the older pending-transition call turns the animation off. Newer
			// versions use the activity-transition override.
			if ((int)Build.VERSION.SdkInt < 34)
				OverridePendingTransition(0, 0);
			else
				OverrideActivityTransition(OverrideTransition.Open, 0, 0);
			StartActivity(this.Intent);
		}

		protected override void OnStart()
		{
			base.OnStart();
			_isActive = true;
		}

		protected override void OnStop()
		{
			// Work is cancelled only when finishing, so an ordinary stop such as moving to the
			// background leaves it running.
			if (IsFinishing)
				((HtmlGoodsInfoFragment)_htmlFragment).TokenSource?.Cancel();
			_isActive = false;
			base.OnStop();
		}

		protected ActivityHtmlGoodsInfoCommon()
		{ }

		public bool OnMenuItemClick(IMenuItem item)
		{
			if (item.ItemId == Resource.Id.action_send)
			{
				ShareGoodsInfo();
				return true;
			}
			return false;
		}

		private void ShareGoodsInfo()
		{
			// Nothing is shared while the page is empty.
			if (string.IsNullOrEmpty(_htmlFragment.HtmlString))
				return;
			// The subject uses the first goods item's code in typographic form. It is also reused
			// in the header of the history-based body.
			string subject = $"Справка о товаре {CustomsRuleLibrary.GoodsCodeTypographicView(GoodsTaxedInformer.Instance.CustomsDocument.Goods[0].GoodsCode, false)}";
			string body;
			// With no navigation history the full share HTML is built afresh. Otherwise the
			// currently shown sub-page is shared.
			if (!History.Any())
				body = GoodsTaxedInformer.Instance.FormHtmlShareInfo();
			else
			{
				// Swaps the page's head and style block for a line with the goods code. The swap
				// only takes place when the HTML contains this exact text, including its CRLF line
				// breaks.
				body = _htmlFragment.HtmlString.Replace(
					"<html><head><style type=\"text/css\">\r\n            @font-face {\r\n                font-family: Roboto;\r\n                src: url(\"file:///android_asset/fonts/Roboto-Light.ttf\") format('truetype');\r\n                font-weight: normal;\r\n                font-style: normal;\r\n            }\r\n            body {\r\n                font-family: Roboto;\r\n                font-size: medium;\r\n                text-align: justify;\r\n            }\r\n            .vcenterimg {\r\n                margin-bottom: 5px;\r\n            }\r\n        </style></head>", $@"<html>Код товара <b>{CustomsRuleLibrary.GoodsCodeTypographicView(GoodsTaxedInformer.Instance.CustomsDocument.Goods[0].GoodsCode, false)}</b><br>");
				// When the rate-history link text is present, everything from the last
				// heading-link block up to the last closing body tag is cut out.
				string substrEnd = ">история ставки...<";
				if (body.IndexOf(substrEnd, StringComparison.OrdinalIgnoreCase) > 0)
				{
					string startBloc = "<br><br><h5><a href=";
					int startIndex = body.LastIndexOf(startBloc, StringComparison.InvariantCulture);
					if (startIndex > 0)
						body = body.Remove(startIndex, body.LastIndexOf(@"</body>", StringComparison.InvariantCulture) - startIndex);
				}
			}
			// Bodies longer than 64000 characters are not shared; a toast is shown instead.
			if (body.Length > 64000)
			{
				Tools.ShowToast(this, "Слишком большой объем данных", 3);
				return;
			}
			// The email intent is the chooser's main target. Other apps are added as initial
			// intents.
			Intent emailIntent = new Intent(Intent.ActionSend);
			emailIntent.SetType("message/rfc822");
			emailIntent.PutExtra(Intent.ExtraSubject, subject);
			emailIntent.PutExtra(Intent.ExtraText, body.FromHtml());
			LabeledIntent emIntent = null;
			Intent otherShareIntent = new Intent(Intent.ActionSend);
			otherShareIntent.SetType("text/plain");
			Intent chooserIntent = Intent.CreateChooser(emailIntent, $"{Resources.GetString(Resource.String.str66)}...");
			PackageManager packageManager = PackageManager;
			// API 33 and later require the ResolveInfoFlags overload of QueryIntentActivities.
			IList<ResolveInfo> resInfos = Build.VERSION.SdkInt < BuildVersionCodes.Tiramisu ?
				packageManager.QueryIntentActivities(otherShareIntent, 0) :
				packageManager.QueryIntentActivities(otherShareIntent, PackageManager.ResolveInfoFlags.Of(0));
			List<LabeledIntent> intents = new List<LabeledIntent>();
			// Apps are found by querying plain-text ACTION_SEND handlers and filtering on
			// substrings of their package names.
			foreach (ResolveInfo info in resInfos)
			{
				string packageName = info.ActivityInfo.PackageName;
				// An email package is not listed separately. Instead the main email intent is
				// pinned to that package.
				if (packageName.Contains("android.email"))
					emailIntent.SetPackage(packageName);
				else if (packageName.Contains("android.gm") || (packageName.Contains("android") && packageName.Contains("messaging") || packageName.Contains("mms") || packageName.Contains("icq")
					|| packageName.Contains("skype") || packageName.Contains("whatsapp") || packageName.Contains("telegram") || packageName.Contains("facebook") || packageName.Contains("twitter")))
				{
					Intent intent = new Intent(Intent.ActionSend);
					intent.SetComponent(new ComponentName(packageName, info.ActivityInfo.Name));
					intent.PutExtra(Intent.ExtraSubject, subject);
					// A package containing android.gm gets an rfc822 intent with the HTML-derived
					// text. All other matched apps get plain text.
					if (packageName.Contains("android.gm"))
					{
						intent.SetType("message/rfc822");
						intent.PutExtra(Intent.ExtraText, body.FromHtml());
					}
					else
					{
						intent.SetType("text/plain");
						intent.PutExtra(Intent.ExtraText, body.FromHtml().ToString());
					}
					// Only the last android.gm match is kept, and it is not added to the list yet.
					if (packageName.Contains("android.gm"))
						emIntent = new LabeledIntent(intent, packageName, info.LoadLabel(packageManager), info.Icon);
					else
						intents.Add(new LabeledIntent(intent, packageName, info.LoadLabel(packageManager), info.Icon));
				}
			}
			// The android.gm entry is offered only if an email package was also found.
			if (emailIntent.Package != null && emIntent != null)
				intents.Add(emIntent);
			// Initial intents must be passed as an array of parcelables.
			IParcelable[] extraIntents = intents.ConvertAll(x => x as IParcelable).ToArray();
			chooserIntent.PutExtra(Intent.ExtraInitialIntents, extraIntents);
			StartActivity(chooserIntent);
		}
	}
}
