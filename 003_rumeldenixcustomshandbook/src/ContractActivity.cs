/*
 * Edits one customs payment contract calculation with its list of goods, using tabbed fragments in
 * a ViewPager. The contract model lives in the static ContractBundle rather than in the activity,
 * so it survives recreation, and it is reset only on a fresh start or when the activity finishes.
 * Fragments subscribe through OnSetExchanger and receive every ExchangeTypes notification except
 * goods selection, which opens the goods wizard here. Recalculation runs through a headless
 * RecalcContractFragment: RecalcContract raises its flag, the fragment calculates, and
 * OnRecalculated either saves and closes (after the back-button dialog) or restores the pager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using AndroidX.ViewPager.Widget;
using com.refractored;
using ru.meldenix.customs.handbook.Adapters;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.DataBase;
using ru.meldenix.customs.handbook.Fragments;
using ru.meldenix.customs.handbook.Utils;
using ru.meldenix.customs.handbook.Views;
using ContractModel = ru.meldenix.customs.handbook.Models.ContractModel;
using ContractGoodsModel = ru.meldenix.customs.handbook.Models.ContractGoodsModel;
using Exception = Java.Lang.Exception;
using ContractBundle = ru.meldenix.customs.handbook.Common.ContractBundle;

namespace ru.meldenix.customs.handbook
{
    /// <summary>
    /// Orientation and screen-size changes are declared as handled, so rotation does not recreate
    /// the activity or rebuild the pager.
    /// </summary>
    [Activity(Label = "@string/ContractActivityName", Theme = "@style/AppTheme.ActionMode", WindowSoftInputMode = Android.Views.SoftInput.StateAlwaysHidden, ScreenOrientation = ScreenOrientation.User, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class ContractActivity : TitledHomeActivity, ViewPager.IOnPageChangeListener, AndroidX.AppCompat.Widget.Toolbar.IOnMenuItemClickListener, IOnExchangeContractDataCallBack, Fragments.RecalcContractFragment.IOnRecalcCallBack
    {
        const string GoodsWizardDialogTag = "GoodsWizardDialog";
        const string RecalcFragmentTag = "RecalcContract";

        /// <summary>
        /// Reads and writes the static ContractBundle, so every activity instance and fragment sees
        /// the same contract object.
        /// </summary>
        private ContractModel _contract
        {
            get { return ContractBundle.Contract; }
            set
            {
                ContractBundle.Contract = value;
            }
        }

        ContractPagerAdapter _adapter;
        ViewPager _pager;
        PagerSlidingTabStrip _tabs;
        View _pagerLayout;
        ProgressWheel _progress;
        RecalcContractFragment _recalcFragment;

        IMenuItem _recalcMenuItem, _newGoodsMenuItem;

        /// <summary>
        /// Set by the back-button dialog's OK; it makes OnRecalculated save the contract and finish
        /// instead of returning to editing.
        /// </summary>
        bool _saveAfter = false;

        /// <summary>
        /// Необходимо-ли пересчитать
        /// </summary>
        public Boolean ShouldReCalc
        {
            get { return _contract.ShouldReCalc; }
            // The value only changes on a real transition. Turning it on when the contract has no
            // goods stores false and shows no message, so an empty contract never waits on a
            // recalculation.
            set
            {
                if (_contract.ShouldReCalc != value)
                {
                    if (value && !_contract.ContractGoods.IsEmpty())
                        ShowRecalcInfo();
                    _contract.ShouldReCalc = value && !_contract.ContractGoods.IsEmpty();
                }
            }
        }

        /// <summary>
        /// Shows a toast and blinks the recalc toolbar button. Each fade lasts 200 ms and reverses
        /// without end until the delayed ClearAnimation stops it after 3500 ms, about 17 fades. If
        /// the menu view does not exist yet, only the toast appears.
        /// </summary>
        private void ShowRecalcInfo()
        {
            Tools.ShowToast(this, "Необходимо пересчитать таможенные платежи", 3);
            View itemView = FindViewById(Resource.Id.MenuReCalc);
            if (itemView != null)
            {
                AlphaAnimation anim = new AlphaAnimation(1, 0)
                {
                    Duration = 200, //This is the time of one flash
                    Interpolator = new LinearInterpolator(),
                    RepeatCount = Animation.Infinite,
                    RepeatMode = RepeatMode.Reverse
                };

                itemView.StartAnimation(anim);
                itemView.Handler?.PostDelayed(() =>
                {
                    itemView.ClearAnimation();
                }, 3500);
            }
        }

        /// <summary>
        /// Fragments add and remove their handlers through OnSetExchanger and OnRemoveExchanger; it
        /// is null until one subscribes.
        /// </summary>
        private event ExchangeData onExchange;

        protected override ThemeOptionFlags ThemeOption => ThemeOptionFlags.toActionMode;

        protected override int ContentId => Resource.Layout.activity_main_implitedcontract;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Missing extras fall back to 0 and false, and any record id of 0 or below creates a
            // new contract.
            int recordID = Intent.Extras?.GetInt("CalculateRecordID", 0) ?? 0;
            Boolean cloneRequest = Intent.Extras?.GetBoolean("CalculateClone", false) ?? false;

            _pager = FindViewById<ViewPager>(Resource.Id.Pager);
            _tabs = FindViewById<PagerSlidingTabStrip>(Resource.Id.Tabs);
            _pagerLayout = FindViewById(Resource.Id.PagerLayout);
            _progress = FindViewById<ProgressWheel>(Resource.Id.Progress);

            // A null savedInstanceState means a fresh start, so stale data in the static bundle is
            // discarded. On recreation the bundle still holds the contract being edited and is
            // reused unchanged.
            if (savedInstanceState == null)
            {
                ContractBundle.ClearBundle();

                _contract = recordID <= 0 ? new ContractModel() { IsNew = true } : ContractsContent.GetContract(recordID);
                _contract.EditMode = true;

                _contract.UpdateOwned();

                if (_contract.IsNew)
                    _contract.CreateDefault(false);
                else
                {
                    if (cloneRequest)
                    {
                        _contract.CreateClone();
                        // The message is posted 500 ms later on the main looper, after OnCreate
                        // returns and the screen is set up.
                        if (_contract.ShouldReCalc)
                            new Handler(Looper.MainLooper).PostDelayed(ShowRecalcInfo, 500);
                    }
                }
            }

            _adapter = new ContractPagerAdapter(SupportFragmentManager);
            _pager.Adapter = _adapter;
            // Keeps up to two pages on each side of the current one alive instead of destroying
            // their fragments.
            _pager.OffscreenPageLimit = 2;

            _tabs.SetViewPager(_pager);

            // The 4 dp gap is converted to pixels for the current density; at a density of 2.0 it
            // becomes 8 px.
            Int32 pageMargin = (Int32)TypedValue.ApplyDimension(ComplexUnitType.Dip, 4, Resources.DisplayMetrics);
            _pager.PageMargin = pageMargin;
            _pager.CurrentItem = 0;

            _tabs.OnPageChangeListener = this;

            Toolbar.SetOnMenuItemClickListener(this);

            // After recreation the fragment manager restores the fragment under this tag, so the
            // existing instance and its IsRecalculate state are reused. Only a fresh start adds a
            // new one, without a view container.
            _recalcFragment = (RecalcContractFragment)SupportFragmentManager.FindFragmentByTag(RecalcFragmentTag);
            if (_recalcFragment == null)
            {
                _recalcFragment = new RecalcContractFragment();
                SupportFragmentManager.BeginTransaction()
                    .Add(_recalcFragment, RecalcFragmentTag)
                    .Commit();
            }
        }

        /// <summary>
        /// Below API 28, OnSaveInstanceState runs before OnStop, so fragments are told to save
        /// parent state here. From API 28 it runs after OnStop, where OnStop sends the same
        /// notification. A fixed key/value pair is also written so the bundle holds an entry of its
        /// own.
        /// </summary>
        protected override void OnSaveInstanceState(Bundle outState)
        {
            if ((Int32)Android.OS.Build.VERSION.SdkInt < 28)
                OnExchangeData(ExchangeTypes.etSaveParentState, null);
            outState.PutString("WORKAROUND_FOR_BUG_19917_KEY", "WORKAROUND_FOR_BUG_19917_VALUE");
            base.OnSaveInstanceState(outState);
        }

        protected override void OnStop()
        {
            if ((Int32)Android.OS.Build.VERSION.SdkInt >= 28 && !IsFinishing)
                OnExchangeData(ExchangeTypes.etSaveParentState, null);
            base.OnStop();

            // Once the activity is finishing, the shared contract is dropped so the next start
            // cannot pick it up.
            if (IsFinishing)
                ContractBundle.ClearBundle();
        }

        /// <summary>
        /// Only a modified, non-empty contract gets special handling. If a recalculation is
        /// pending, a dialog replaces the default back action; otherwise the contract is saved and
        /// the base behaviour runs.
        /// </summary>
        protected override void OnBackButtonPressed(out Boolean defaultBehave)
        {
            if (_contract != null && _contract.Modified && !_contract.IsEmpty())
            {
                if (ShouldReCalc)
                {
                    defaultBehave = false;

                    Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(this, Tools.AlertDialogColorTheme());
                    builder.SetIconAttribute(Android.Resource.Attribute.AlertDialogIcon);
                    builder.SetTitle(Resource.String.warning_title);
                    String goodsNumbers = String.Empty;

                    // Goods numbers are listed only when some goods do not need recalculation. At
                    // most three are shown, with "..." added after them: pending goods 2, 5, 7 and
                    // 9 give "2,5,7...", and the plural wording is chosen because the text
                    // contains a comma. A single good 4 gives the singular form with "4".
                    if (!_contract.ContractGoods.TrueForAll(delegate (ContractGoodsModel x) { return x.ShouldReCalc; }))
                    {
                        List<String> numbers = _contract.ContractGoods.Where(x => x.ShouldReCalc).Select(x => x.OrderNumber.ToString()).ToList();
                        Int32 maxCount = (numbers.Count > 3) ? 3 : numbers.Count;
                        goodsNumbers = numbers.TakeWhile((_, i) => i < maxCount).Aggregate((prev, cur) => prev + "," + cur);
                        if (numbers.Count > 3)
                            goodsNumbers += "...";
                    }

                    builder.SetMessage($"Для сохранения изменений необходимо пересчитать таможенные платежи{(String.IsNullOrEmpty(goodsNumbers) ? string.Empty : " для товар" + ((goodsNumbers.IndexOf(',') < 0) ? "а № " : "ов №№ ") + goodsNumbers)}!");
                    // OK starts the recalculation with save-and-finish set; Cancel closes the
                    // activity without saving.
                    builder.SetPositiveButton(Resource.String.dialog_ok, (a, b) =>
                    {
                        RecalcContract();
                        _saveAfter = true;
                    });
                    builder.SetNegativeButton(Resource.String.dialog_cancel, (a, b) =>
                    {
                        FinishActivity();
                    });
                    builder.Create().Show();
                    return;
                }
                else
                    SaveContract();
            }

            base.OnBackButtonPressed(out defaultBehave);
        }

        /// <summary>
        /// Menu items exist only after inflation, so GoodsChanged is called here to give them their
        /// initial enabled state. Its earlier calls do nothing to the items because the fields are
        /// still null.
        /// </summary>
        public override Boolean OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.implitedcontract, menu);

            _recalcMenuItem = menu.FindItem(Resource.Id.MenuReCalc);
            _newGoodsMenuItem = menu.FindItem(Resource.Id.MenuNewGoods);

            GoodsChanged();

            return true;
        }

        protected override void OnActivityResult(Int32 requestCode, Android.App.Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
        }

        public Boolean OnMenuItemClick(IMenuItem item)
        {
            try
            {
                if (item.ItemId == Resource.Id.MenuNewGoods)
                {
                    // Switches to page index 1 before opening the goods wizard.
                    _pager.CurrentItem = 1;
                    AddNewGoods();
                }
                if (item.ItemId == Resource.Id.MenuReCalc)
                {
                    RecalcContract();
                }
            }
            catch (Exception)
            {
                throw;
            }


            return true;
        }

        #region ViewPager
        public void OnPageScrollStateChanged(int state)
        {
        }

        public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
        {
        }

        /// <summary>
        /// Every page switch is forwarded to the subscribed fragments.
        /// </summary>
        public void OnPageSelected(int position)
        {
            OnExchangeData(ExchangeTypes.etPageSelected, null);
        }
        #endregion
        #region Work with goods
        public void AddNewGoods()
        {
            // A new good starts tied to this contract, with the contract's country as its origin
            // country and the origin certificate marked as present.
            new GoodsWizardDialogFragment() { Goods = new ContractGoodsModel() { Owner = _contract, IsNew = true, OriginCountryAlpha = _contract.CountryAlpha, OriginCertPresence = true } }.Show(SupportFragmentManager, GoodsWizardDialogTag);
        }

        void EditGoods(ContractGoodsModel goods)
        {
            new GoodsWizardDialogFragment() { Goods = goods }.Show(SupportFragmentManager, GoodsWizardDialogTag);
        }

        /// <summary>
        /// The flag must be set before OnRecalcReady, because OnRecalcReady does nothing while it
        /// is false.
        /// </summary>
        void RecalcContract()
        {
            _recalcFragment.IsRecalculate = true;
            OnRecalcReady();
        }
        #endregion

        /// <summary>
        /// On success the saved contract id is stored in JournalIntent and the result is set to Ok
        /// for the calling journal. If saving throws, only a toast is shown and no result is set.
        /// </summary>
        void SaveContract()
        {
            try
            {
                JournalIntent.ClearIntent();
                ContractsContent.SaveContract(_contract);
                JournalIntent.ContractIdOption = _contract._id;
                SetResult(Android.App.Result.Ok);
            }
            catch
            {
                Tools.ShowToast(this, "Ошибка при сохранении расчета", 3);
            }
        }

        #region IOnRecalcCallback
        /// <summary>
        /// Also the fragment's callback, so any call while IsRecalculate is false is ignored. While
        /// it is true, progress is shown and the fragment recalculates.
        /// </summary>
        public void OnRecalcReady()
        {
            if (_recalcFragment.IsRecalculate)
            {
                ShowProgress();
                _recalcFragment.Recalculate();
            }
        }

        /// <summary>
        /// Clearing ShouldReCalc here means back navigation afterwards saves directly. The
        /// etGoodsNotify call re-enables the menu items through GoodsChanged and tells the
        /// fragments that goods values changed.
        /// </summary>
        public void OnRecalculated()
        {
            _recalcFragment.IsRecalculate = false;
            ShouldReCalc = false;
            if (_saveAfter)
            {
                SaveContract();
                FinishActivity();
            }
            else
            {
                HideProgress();
                OnExchangeData(ExchangeTypes.etGoodsNotify, null);
            }
        }
        #endregion
        #region OnExchangeData
        /// <summary>
        /// Goods selection is handled only here and not forwarded. A goods notice refreshes the
        /// menu state and is then forwarded like every other type.
        /// </summary>
        public void OnExchangeData(ExchangeTypes et, Object data)
        {
            if (et == ExchangeTypes.etGoodsSelected)
            {
                EditGoods((ContractGoodsModel)data);
                return;
            }
            if (et == ExchangeTypes.etGoodsNotify)
                GoodsChanged();

            onExchange?.Invoke(et, data);
        }

        public void OnSetExchanger(ExchangeData method)
        {
            onExchange += method;
        }

        public void OnRemoveExchanger(ExchangeData method)
        {
            onExchange -= method;
        }
        #endregion

        /// <summary>
        /// Recalc needs at least one good and no recalculation running; adding goods needs only the
        /// latter. Disabled items keep their icon at alpha 130 of 255.
        /// </summary>
        void GoodsChanged()
        {
            Boolean enabled = !_contract.ContractGoods.IsEmpty() && !_recalcFragment.IsRecalculate;
            _recalcMenuItem?.SetEnabled(enabled);
            _recalcMenuItem?.Icon.SetAlpha(enabled ? 255 : 130);

            enabled = !_recalcFragment.IsRecalculate;
            _newGoodsMenuItem?.SetEnabled(enabled);
            _newGoodsMenuItem?.Icon.SetAlpha(enabled ? 255 : 130);
        }

        /// <summary>
        /// Called after IsRecalculate is set, so GoodsChanged disables both menu items while the
        /// pager is swapped for the spinning wheel.
        /// </summary>
        public void ShowProgress()
        {
            GoodsChanged();

            _pagerLayout.Visibility = ViewStates.Gone;
            _progress.Visibility = ViewStates.Visible;
            _progress.SpinSpeed = 5;
            _progress.Spin();
        }

        public void HideProgress()
        {
            _progress.StopSpinning();
            _progress.Visibility = ViewStates.Gone;
            _pagerLayout.Visibility = ViewStates.Visible;
        }
    }
}
