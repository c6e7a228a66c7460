/*
 * Shows the customs goods nomenclature as a navigable tree and adds the nomenclature-specific
 * actions to the generic tree screen it inherits. The base class drives the screen and calls the
 * overridden members here for the layout, menus, adapters, root index, date and title.
 * Context-menu items act on the checked row of `_currentDataList` and open customs rule info,
 * bookmarks, code history, explanatory notes or practice lookups. The view date is shared through
 * `Common.Options.TnvedViewDate`, and scroll positions are saved before leaving the screen.
 * Choosing a bookmark rewrites the Intent extras and recreates the activity, so the tree reopens
 * at the bookmarked item's parent.
 */
using Android.App;
using Android.Widget;
using Android.Views;
using Android.Content;
using Android.OS;
using System;
using System.Collections.Generic;
using System.Linq;
using ru.meldenix.customs.handbook.Views.Fab;
using ru.meldenix.customs.handbook.CustomsTools;
using ru.meldenix.customs.handbook.DataBase;
using ru.meldenix.customs.handbook.Adapters;
using ru.meldenix.customs.handbook.Utils;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.Fragments;

namespace ru.meldenix.customs.handbook
{
	[Activity(Label = "@string/TnvedTreeViewActivityName", Theme = "@style/AppTheme.ActionMode", WindowSoftInputMode = SoftInput.StateAlwaysHidden)]
	public class TnvedTreeViewActivity : ActivityTreeViewFabMenu, ViewBookmarksDialogFragment.IOnSelectCallBack
	{
		/// <summary>
		/// Fragment tags let the fragment manager find these fragments again after the activity is
		/// recreated.
		/// </summary>
		private const string SelectTag = "TnvedSelect";
		private const string BookmarksDialogTag = "ViewBookmarksDialog";
		private const string CodeHistoryDialogTag = "CodeHistoryDialog";

		protected override int ContentId => Resource.Layout.tnved_tree_view;

		protected override string SelectFragmentTag => SelectTag;

		protected override string DefParentIndex => TnvedContent.TnvedRootIndex;

		protected override Enum DefParentLevel => TnvedLevel.tlNone;

		/// <summary>
		/// The level arrives as an int extra and is cast back to `TnvedLevel`; it is read from the
		/// current Intent each time, so extras rewritten by `OnSelectBookmark` take effect.
		/// </summary>
		protected override Enum ParentLevel => (TnvedLevel)Intent.Extras.GetInt(CommonConstants.TreeViewParentLevelOption);

		protected override int TreeViewContextMenuID => Resource.Menu.tnv_tv_context_menu;

		protected override int TreeViewTitleMenuID => Resource.Menu.tnv_tv_title_menu;

		protected override CommonTreeViewQualifierModel TreeViewPrevLevel => TnvedContent.GetTnvedQualifierPrevLevel(_parentIndex, TreeViewDate);

		protected override string GetTitle(Bundle extras)
		{
			var title = base.GetTitle(extras);
			// `TnvedLevel` is tested as bit flags. Only when the parent is a position, subposition
			// or code is the title treated as a goods code and given its typographic form; other
			// levels keep the base title.
			if (((TnvedLevel)_parentLevel & (TnvedLevel.tlPos | TnvedLevel.tlSubPos | TnvedLevel.tlCode)) == 0)
			{
				return title;
			}
			else
			{
                return CustomsRuleLibrary.GoodsCodeTypographicView(title, false);
			}
		}

		protected override SelectFragmentCommon CreateSelectFragment(string parentIndex) => new TnvedSelectFragment(_parentIndex);

		protected override bool ContextMenuClickedDone(int menuItemID)
		{
			// Each action works on the row currently checked in the list. Handled items return
			// true, and unknown IDs fall through to the base class.
			switch (menuItemID)
			{
				case Resource.Id.tnv_common_rule_item:
					FormCustomsRuleInfo(_treeListView.CheckedItemPosition);
					break;
				case Resource.Id.tnv_bookmark_item:
					AddBookmark(_treeListView.CheckedItemPosition);
					break;
				case Resource.Id.tnv_history_item:
					ShowHistoryInfo(_treeListView.CheckedItemPosition);
					break;
				case Resource.Id.tnv_note_item:
					ShowExplanationInfo(_treeListView.CheckedItemPosition);
					break;
				case Resource.Id.tnv_praxis_code_item:
					ShowPraxisForCode(_treeListView.CheckedItemPosition);
					break;
				case Resource.Id.tnv_tv_context_copy_code_a:
					// A null code is copied as an empty string rather than passed to the
					// clipboard.
					Clipboard.PrimaryClip = ClipData.NewPlainText("Code", _currentDataList[_treeListView.CheckedItemPosition].Title ?? string.Empty);
					break;
				case Resource.Id.tnv_tv_context_copy_name_a:
					// The long name is copied when present; otherwise the short name is used,
					// matching `GetCaptionText`.
					Clipboard.PrimaryClip = ClipData.NewPlainText("Name", string.IsNullOrEmpty(((TnvedTreeViewQualifierModel)_currentDataList[_treeListView.CheckedItemPosition]).LongName) ? _currentDataList[_treeListView.CheckedItemPosition].Name : ((TnvedTreeViewQualifierModel)_currentDataList[_treeListView.CheckedItemPosition]).LongName);
					break;
				default:
					return base.ContextMenuClickedDone(menuItemID);
			}
			return true;
		}

		protected override void ToolbarMenuClicked(int menuItemID)
		{
			switch (menuItemID)
			{
				case Resource.Id.act_find_tnv_act:
					FindTnved();
					break;
				case Resource.Id.glo_find_tnv_act:
					FindGlossary();
					break;
				case Resource.Id.tnv_view_bookmarks_item:
					ViewBookmarks();
					break;
			}
		}

        protected override BaseAdapter TreeViewAdapter(int listPosition) => new TnvedTreeViewAdapter(this, _treeDataList, listPosition);

        protected override BaseAdapter TreeViewAdapter(bool nextAll) => new TnvedTreeViewAdapter(this, _treeDataList, nextAll);

        protected override BaseAdapter TreeViewSearchAdapter(List<CommonTreeViewQualifierModel> dataList, bool nextAll, Common.Options.QualifierSearchContent searchContent) => new TnvedTreeViewSearchAdapter(this, dataList, nextAll, searchContent);

        protected override Dictionary<string, Common.Options.ListViewScrollPosition> ListViewPositions => Common.Options.TnvedListViewPositions;

		protected override bool DefActionExecute(int listPosition)
		{
			// Only a leaf row at code level opens the customs rule info directly. Returning false
			// leaves the default action to the caller.
			if ((TnvedLevel)_currentDataList[listPosition].Level == TnvedLevel.tlCode && !_currentDataList[listPosition].HasChild)
			{
				FormCustomsRuleInfo(listPosition);
                return true;
			}
			return false;
		}

		protected override string CheckNewDate(DateTime date)
		{
			// The returned text is a confirmation question; an empty string means the date needs
			// no confirmation. A future date is checked first, so it is the only warning given
			// even if it would also fail the second test.
			if (date > DateTime.Today)
			{
				return $"Введенная дата превышает дату, установленную в системе. Отображение элементов ТН ВЭД и расчеты могут оказаться некорректными. Вы настаиваете на установке даты {date.ToString(CommonConstants.DateFormat)}?";
			}
			// The date is turned into a string with `DtoS` and compared ordinally against the
			// earliest supported date string.
			if (string.Compare(CommonUtil.DtoS(date), CommonConstants.CustomsSupportFromDtoS, StringComparison.Ordinal) < 0)
			{
				return $"Программой осуществляется поддержка ТН ВЭД начиная с {CommonUtil.StoD(CommonConstants.CustomsSupportFromDtoS).ToString(CommonConstants.DateFormat)}. Ввод более ранних дат может привести к некорректному отображению элементов ТН ВЭД и расчетов. Вы настаиваете на установке даты {date.ToString(CommonConstants.DateFormat)}?";
			}
			return string.Empty;
		}

		protected override void SetNewDate(DateTime date)
		{
			Common.Options.TnvedViewDate = date;
			// The tree is rebuilt only when the stored date differs from the date the current tree
			// was built for, so setting the same date again does nothing.
			if (_treeDate != Common.Options.TnvedViewDate)
			{
				RecreateThis();
			}
		}

		protected override DateTime TreeViewDate => Common.Options.TnvedViewDate;

		protected override string GetCaptionText(CommonTreeViewQualifierModel treeViewData) => string.IsNullOrEmpty(((TnvedTreeViewQualifierModel)treeViewData).LongName) ? treeViewData.Name : ((TnvedTreeViewQualifierModel)treeViewData).LongName;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			_floatingActionView.FindViewById<FloatingActionButton>(Resource.Id.act_set_date_fab).Title = "Дата ТН ВЭД";
			// A dialog restored by the fragment manager after recreation is a new instance, so its
			// selection callback is reattached here; otherwise picking a bookmark would not reach
			// `OnSelectBookmark`.
			if (SupportFragmentManager.FindFragmentByTag(BookmarksDialogTag) is ViewBookmarksDialogFragment viewBookmarksDialog)
			{
				viewBookmarksDialog.SelectCallBack = this;
			}
		}

		private void FormCustomsRuleInfo(int position)
		{
			// The scroll position is saved before any other step, so it is kept even when
			// validation fails and only a toast is shown.
			SaveListViewPosition();
			var goodsInfo = default(GoodsInfoParams);
			// `ValidForGoodsInfo` fills `goodsInfo` through the ref parameter; when it fails, the
			// row is not specific enough and the user is asked to refine the code.
			if (!CustomsGoodsInfo.ValidForGoodsInfo((TnvedTreeViewQualifierModel)_currentDataList[position], Common.Options.TnvedViewDate, ref goodsInfo))
			{
				Tools.ShowToast(this, "[для получения сведений о ставках таможенных платежей и мерах нетарифного регулирования уточните код товара...]", 4);
				return;
			}
			// Import/export direction and country come from the saved options, not from the row.
			goodsInfo.IsImport = Common.Options.CustomsInfoIsImport;
			goodsInfo.CountryCode = Common.Options.CustomsInfoCountryCode;
			try
			{
				CustomsGoodsInfo.ShowCustomsGoodsInfo(this, goodsInfo, false);
			}
			catch (Exception e)
			{
				Tools.ShowToast(this, $"ошибка получения мер тарифного и нетарифного регулирования:\n[{e.Message}]", 6);
			}
		}

		private void AddBookmark(int position)
		{
			var tnvedTreeViewModel = (TnvedTreeViewQualifierModel)_currentDataList[position];
			// An existing bookmark is matched by title. Rows without a title get 0 and so always
			// create a new bookmark.
			var bookmarkNumber = !string.IsNullOrEmpty(tnvedTreeViewModel.Title) ? 
                Globals.UserData.Query<TnvedBookmarksQualifierModel>("select _id from bookmarks where tablename=? and title=?", "TnvedHead", tnvedTreeViewModel.Title)
                    .Select(x => x._id)
                    .FirstOrDefault() 
                : 0;
			// New and refreshed bookmarks take one less than the smallest existing order number,
			// so they sort first. With no bookmarks the query yields 0 and the base becomes
			// 1000001, so the first bookmark gets 1000000; if the smallest is 999998, the next
			// gets 999997.
			var tnvedBookmarkFirstOrderNumber = Globals.UserData
                .Query<TnvedBookmarksQualifierModel>("select ordernumber from bookmarks where tablename='TnvedHead' order by ordernumber limit 1")
                .Select(x => x.OrderNumber)
                .FirstOrDefault();
            if (tnvedBookmarkFirstOrderNumber == 0)
            {
                tnvedBookmarkFirstOrderNumber = 1000001;
            }
			try
			{
                // Zero means no matching bookmark: insert a row, with a level-dependent
                // placeholder title for untitled subgroups and subpositions. Otherwise update the
                // existing row so it moves to the top with a fresh name, position index and date.
                if (bookmarkNumber == 0) // new bookmark
                {
                    Globals.UserData.Execute(
                        "insert into bookmarks (tablename,title,ordernumber,name,positionindex,createdate) values(?,?,?,?,?,?)",
                        "TnvedHead",
                        !string.IsNullOrEmpty(tnvedTreeViewModel.Title) ? tnvedTreeViewModel.Title : (TnvedLevel)tnvedTreeViewModel.Level == TnvedLevel.tlSubGroup ? "подгруппа" : "подпозиция",
                        tnvedBookmarkFirstOrderNumber - 1,
                        string.IsNullOrEmpty(tnvedTreeViewModel.LongName) ? tnvedTreeViewModel.Name : tnvedTreeViewModel.LongName,
                        tnvedTreeViewModel.Index,
                        DateTime.Now);
                }
                else
                {
                    Globals.UserData.Execute(
                        "update bookmarks set ordernumber=?,name=?,positionindex=?,createdate=? where _id=?",
                        tnvedBookmarkFirstOrderNumber - 1,
                        string.IsNullOrEmpty(tnvedTreeViewModel.LongName) ? tnvedTreeViewModel.Name : tnvedTreeViewModel.LongName,
                        tnvedTreeViewModel.Index,
                        DateTime.Now,
                        bookmarkNumber);
                }
                Tools.ShowToast(this, "Закладка добавлена", 2);
            }
			catch(Exception e)
			{
                Tools.ShowToast(this, $"Ошибка при добавлении закладки {e.Message}!", 4);
            }
		}

		private void ShowHistoryInfo(int position)
		{
			var tnvedTreeViewModel = (TnvedTreeViewQualifierModel)_currentDataList[position];
			var code6 = string.Empty;
			// An empty subposition has no code of its own, so the loop climbs through parents
			// until it reaches one that is not an empty subposition, or runs out of parents.
			// Without one, `code6` stays empty and the check below rejects it.
			if ((TnvedLevel)tnvedTreeViewModel.Level == TnvedLevel.tlEmpSubPos)
			{
				var tnvedQualifier = tnvedTreeViewModel;
				do
				{
					tnvedQualifier = TnvedContent.GetTnvedQualifierPrevLevel(tnvedQualifier.Index, Common.Options.TnvedViewDate);
				}
				while (tnvedQualifier != null && ((TnvedLevel)tnvedTreeViewModel.Level == TnvedLevel.tlSubGroup || (TnvedLevel)tnvedQualifier.Level == TnvedLevel.tlEmpSubPos));
				if (tnvedQualifier != null)
				{
					code6 = tnvedQualifier.Title;
				}
			}
			else
			{
				code6 = tnvedTreeViewModel.Title;
			}
			// The history dialog needs a numeric code of at least four characters; anything
			// shorter or non-numeric only produces a toast.
			if (!CommonUtil.IsNumber(code6) || code6.Length < 4)
			{
				Tools.ShowToast(this, "[уточните код товара...]", 3);
                return;
			}
			var htmlTnvedNoteHistory = new HtmlTnvedCodeHistoryDialogFragment { InitialCode = code6 };
			htmlTnvedNoteHistory.Show(SupportFragmentManager, CodeHistoryDialogTag);
		}

		private void ShowExplanationInfo(int position)
		{
			var tnvedTreeViewModel = (TnvedTreeViewQualifierModel)_currentDataList[position];
			var code6 = string.Empty;
			var codeIndex = string.Empty;
			// For a subgroup, the code found for its index is tried first. When it yields a title,
			// the note is looked up as a position with contents type 4 instead of the default 5.
			if ((TnvedLevel)tnvedTreeViewModel.Level == TnvedLevel.tlSubGroup)
			{
				var prevLevel = TnvedContent.GetTnvedQualifierCode(tnvedTreeViewModel.Index, Common.Options.TnvedViewDate);
				if (prevLevel != null)
				{
					code6 = prevLevel.Title;
					codeIndex = prevLevel.Index;
				}
			}
			var ContextType = 5;
			var headerKind = TnvedLevel.tlNone;
			if (!string.IsNullOrEmpty(code6))
			{
				headerKind = TnvedLevel.tlPos;
				ContextType = 4;
			}
			else if ((TnvedLevel)tnvedTreeViewModel.Level == TnvedLevel.tlSubGroup || (TnvedLevel)tnvedTreeViewModel.Level == TnvedLevel.tlEmpSubPos)
			{
				var tnvedQualifier = tnvedTreeViewModel;
				do
				{
					tnvedQualifier = TnvedContent.GetTnvedQualifierPrevLevel(tnvedQualifier.Index, Common.Options.TnvedViewDate);
				}
				while (tnvedQualifier != null && ((TnvedLevel)tnvedTreeViewModel.Level == TnvedLevel.tlSubGroup || (TnvedLevel)tnvedQualifier.Level == TnvedLevel.tlEmpSubPos));
				if (tnvedQualifier != null)
				{
					code6 = tnvedQualifier.Title;
					codeIndex = tnvedQualifier.Index;
					headerKind = (TnvedLevel)tnvedQualifier.Level;
				}
			}
			else
			{
				code6 = tnvedTreeViewModel.Title;
				codeIndex = tnvedTreeViewModel.Index;
				headerKind = (TnvedLevel)tnvedTreeViewModel.Level;
			}
			string noteContext;
			// The chosen level picks the note anchor. With no code, the root note is used;
			// sections and groups get named anchors; numeric codes are looked up in
			// `TnvedNoteHead`.
			if (string.IsNullOrEmpty(code6))
			{
				noteContext = CommonConstants.TnvedNoteRoot;
			}
			else if (headerKind == TnvedLevel.tlSection)
			{
				// The section number is the integer value of the last two characters of its index,
				// e.g. an index ending in "07" gives 7, which `ToRoman` turns into the `PARA_`
				// suffix.
				noteContext = $"PARA_{CommonUtil.ToRoman(int.Parse(codeIndex.Substring(codeIndex.Length - 2)))}";
			}
			else if (headerKind == TnvedLevel.tlGroup)
			{
				// The group number starts at the first digit in the title, and two characters from
				// there are padded to "05"-style width. A title with no digit, or one starting
				// with a digit, falls back to the root note.
				var firstNumIndex = code6.IndexOfAny("0123456789".ToCharArray());
				noteContext = firstNumIndex > 0 ? $"GROUP_{CommonUtil.Substring(code6, firstNumIndex, 2).PadLeft(2, '0')}" : CommonConstants.TnvedNoteRoot;
			}
			else if (!CommonUtil.IsNumber(code6))
			{
				noteContext = CommonConstants.TnvedNoteRoot;
			}
			else
			{
				// Codes are right-padded to ten characters so they compare as strings against the
				// stored ranges, e.g. "0101" becomes "0101000000". The query keeps notes whose
				// begin/end code range contains the code and whose optional dates include the view
				// date; the first match's `hrefname` is used.
				code6 = code6.PadRight(10, '0');
				var queryDate = CommonUtil.SQLiteDate(Common.Options.TnvedViewDate);
				var notesContents = Globals.NsiData.Query<TnvedNoteHeadModel>("select hrefname from TnvedNoteHead where contentstype = ? and begincode <= ? and endcode >= ? and (begindate is null or begindate <= ?) and (enddate is null or enddate >= ?)", ContextType, code6, code6, queryDate, queryDate);
				noteContext = notesContents.Any() ? notesContents[0].HRefName : CommonConstants.TnvedNoteRoot;
			}
			SaveListViewPosition();
			var htmlTnvedExplanationIntent = new Intent(this, typeof(HtmlTnvedNoteActivity));
			htmlTnvedExplanationIntent.PutExtra("TnvedNoteContext", noteContext);
			StartActivity(htmlTnvedExplanationIntent);
		}

		private void ShowPraxisForCode(int position)
		{
			var tnvedTreeViewModel = (TnvedTreeViewQualifierModel)_currentDataList[position];
			var code6 = string.Empty;
			// The same parent climb as in `ShowHistoryInfo` finds a usable code for an empty
			// subposition.
			if ((TnvedLevel)tnvedTreeViewModel.Level == TnvedLevel.tlEmpSubPos)
			{
				var tnvedQualifier = tnvedTreeViewModel;
				do
				{
					tnvedQualifier = TnvedContent.GetTnvedQualifierPrevLevel(tnvedQualifier.Index, Common.Options.TnvedViewDate);
				}
				while (tnvedQualifier != null && ((TnvedLevel)tnvedTreeViewModel.Level == TnvedLevel.tlSubGroup || (TnvedLevel)tnvedQualifier.Level == TnvedLevel.tlEmpSubPos));
				if (tnvedQualifier != null)
				{
					code6 = tnvedQualifier.Title;
				}
			}
			else
			{
				code6 = tnvedTreeViewModel.Title;
			}
			if (!CommonUtil.IsNumber(code6) || code6.Length < 4)
			{
				Tools.ShowToast(this, "[уточните код товара...]", 3);
				return;
			}
			// `Item1` is the practice code found for this code; empty means none was found at all.
			var praxisCodes = NsiContent.SelectPraxisCode(code6);
			if (string.IsNullOrEmpty(praxisCodes.Item1))
			{
				Tools.ShowToast(this, $"{CommonConstants.PraxisCodeNotFound}!", 3);
				return;
			}
			// An exact match opens the practice app at once. Otherwise the user is asked whether
			// to open the closest code returned in `Item1`.
			if (code6 == praxisCodes.Item1)
			{
				Tools.OpenPraxisApp(this, CommonUtil.FormLinkRef("tnv", praxisCodes.Item1));
				return;
			}
			var dialog = new AlertDialog.Builder(this, Tools.AlertDialogColorTheme());
			dialog.SetIconAttribute(Android.Resource.Attribute.AlertDialogIcon);
			dialog.SetTitle(Resource.String.menu_exit);
			dialog.SetMessage($"{CommonConstants.PraxisCodeNotFound}, показать ближайший код?");
			dialog.SetPositiveButton(Resource.String.tnv_title_yes, (a, b) => Tools.OpenPraxisApp(this, CommonUtil.FormLinkRef("tnv", praxisCodes.Item1)));
			dialog.SetNegativeButton(Resource.String.tnv_title_no, (a, b) => { });
			dialog.Show();
		}

		private void FindTnved()
		{
			SaveListViewPosition();
			// The scroll position is saved first so it can be restored after returning; both
			// searches use request code 0.
			StartActivityForResult(new Intent(this, Java.Lang.Class.FromType(typeof(TnvedSearchActivity))), 0);
		}

		private void FindGlossary()
		{
			SaveListViewPosition();
			StartActivityForResult(new Intent(this, Java.Lang.Class.FromType(typeof(GlossaryActivity))), 0);
		}

		private void ViewBookmarks()
		{
			// The callback is set here and reattached in `OnCreate` after recreation.
			var viewBookmarksDialog = new ViewBookmarksDialogFragment { SelectCallBack = this };
			viewBookmarksDialog.Show(SupportFragmentManager, BookmarksDialogTag);
		}

		public void OnSelectBookmark(string index)
		{
			// The bookmark's parent is looked up for the current view date. If there is none, only
			// an index of the top-level width is accepted and treated as a root item; other
			// indexes are ignored.
			var treeViewQualifierModel = TnvedContent.GetTnvedQualifierPrevLevel(index, Common.Options.TnvedViewDate);
			if (treeViewQualifierModel == null && index.Trim().Length != TreeViewContentCommon.TreeViewOffsetWidth)
			{
				return;
			}
			if (treeViewQualifierModel != null)
			{
				// The tree reopens at the parent, with its level stored as an int as `ParentLevel`
				// expects and with a caption built the same way as `GetCaptionText`.
				Intent.PutExtra(CommonConstants.TreeViewParentIndexOption, treeViewQualifierModel.Index);
				Intent.PutExtra(CommonConstants.TreeViewParentLevelOption, Convert.ToInt32(treeViewQualifierModel.Level));
				Intent.PutExtra(CommonConstants.TreeViewCaptionTitleOption, treeViewQualifierModel.Title);
				Intent.PutExtra(CommonConstants.TreeViewCaptionTextOption, GetCaptionText(treeViewQualifierModel));
			}
			else
			{
				// A top-level bookmark reopens at the root, so stale caption extras are removed.
				Intent.PutExtra(CommonConstants.TreeViewParentIndexOption, DefParentIndex);
				Intent.PutExtra(CommonConstants.TreeViewParentLevelOption, Convert.ToInt32(DefParentLevel));
				Intent.RemoveExtra(CommonConstants.TreeViewCaptionTitleOption);
				Intent.RemoveExtra(CommonConstants.TreeViewCaptionTextOption);
			}
			// The bookmarked index is passed so the rebuilt screen can pick out that item. Saved
			// scroll positions are cleared first so they cannot override it, then the activity is
			// recreated from the rewritten Intent.
			Intent.PutExtra(CommonConstants.SelectedIndexOption, index);
			ListViewPositions.Clear();
			RecreateThis();
		}
	}
}
