/*
 * Editing screen for one contract. It loads or creates a ContractModel held in ContractBundle and
 * shows it in a tabbed ViewPager. Recalculation of customs payments is coordinated through a
 * RecalcContractFragment that is found or added by tag. Subscribers register through
 * OnSetExchanger and get broadcasts from OnExchangeData, such as goods changes and save-state
 * requests. A recalculation goes from RecalcContract to OnRecalcReady to the fragment's
 * Recalculate with the progress wheel shown, and ends in OnRecalculated. Leaving with changes
 * saves the contract, or first demands a recalculation.
 */
using System;
using System.Linq;
using Android;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.ViewPager.Widget;
using com.refractored;
using Java.Lang.Ref;
using ru.meldenix.customs.handbook.Adapters;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.DataBase;
using ru.meldenix.customs.handbook.Fragments;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.Utils;
using ru.meldenix.customs.handbook.Views;
using AlertDialog = Android.App.AlertDialog;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace ru.meldenix.customs.handbook
{
    [Activity(Label = "@string/ContractActivityName",
    Theme = "@style/AppTheme.ActionMode",
    WindowSoftInputMode = SoftInput.StateAlwaysHidden,
    ScreenOrientation = Android.Content.PM.ScreenOrientation.User,
    ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class PersonalActivity : TitledHomeActivity,
        ViewPager.IOnPageChangeListener, Toolbar.IOnMenuItemClickListener,
        IOnExchangeContractDataCallBack, RecalcContractFragment.IOnRecalcCallBack
    {
        #region Локальные переменные
        private PersonalPagerAdapter _adapter;
        private ViewPager _pager;
        private PagerSlidingTabStrip _tabs;
        private View _pagerLayout;
        private ProgressWheel _progress;
        private RecalcContractFragment _recalcFragment;
        /// <summary>
        /// This is set by the back-press dialog so that OnRecalculated saves the contract and
        /// finishes instead of returning to the pager.
        /// </summary>
        private bool _saveAfter;
        /// <summary>
        /// It stays null until OnCreateOptionsMenu runs, hence the null-conditional calls in
        /// GoodsChanged.
        /// </summary>
        private IMenuItem _recalcMenuItem;
        const string GoodsWizardDialogTag = "PersonalWizardDialog";
        const string RecalcFragmentTag = "RecalcContract";
        #endregion

        #region Структуры данных
        /// <summary>
        /// The contract lives in ContractBundle, not in this activity. A recreated activity with
        /// saved state therefore keeps the same instance, and OnCreate on a fresh start and OnStop
        /// when finishing clear it.
        /// </summary>
        private ContractModel _contract
        {
            get { return ContractBundle.Contract; }
            set { ContractBundle.Contract = value; }
        }
        public bool ShouldReCalc
        {
            get { return _contract.ShouldReCalc; }
            set
            {
                // Only a real change does anything. Turning the flag on with goods present shows
                // the reminder and stores true; with no goods it stores false. Example: false to
                // true with two goods rows toasts and stores true, but with no rows it stores
                // false silently.
                if (_contract.ShouldReCalc != value)
                {
                    if (value && !_contract.ContractGoods.IsEmpty())
                    {
                        ShowRecalcInfo();
                    }

                    _contract.ShouldReCalc = value && !_contract.ContractGoods.IsEmpty();
                }
            }
        }
        /// <summary>
        /// This shows a toast and then blinks the recalc toolbar item: alpha goes 1 to 0 over 200
        /// ms and reverses without end until a post 3500 ms later clears it. When the item has no
        /// view, only the toast appears.
        /// </summary>
        private void ShowRecalcInfo()
        {
            ru.meldenix.customs.handbook.Utils.Tools.ShowToast(this, "Необходимо пересчитать таможенные платежи", 3);
            View itemView = FindViewById(Resource.Id.PersonalMenuRecalc);
            if (itemView != null)
            {
                Android.Views.Animations.Animation animation = new Android.Views.Animations.AlphaAnimation(1, 0)
                {
                    Duration = 200,
                    Interpolator = new Android.Views.Animations.LinearInterpolator(),
                    RepeatCount = Android.Views.Animations.Animation.Infinite,
                    RepeatMode = Android.Views.Animations.RepeatMode.Reverse
                };
                itemView.StartAnimation(animation);
                itemView.Handler?.PostDelayed(() =>
                {
                    itemView.ClearAnimation();
                }, 3500);
            }
        }
        #endregion

        #region События

        /// <summary>
        /// Multicast delegate filled by OnSetExchanger and reduced by OnRemoveExchanger;
        /// OnExchangeData invokes each subscriber.
        /// </summary>
        private event ExchangeData onExchange;
        #endregion

        #region События формы

        protected override ThemeOptionFlags ThemeOption => ThemeOptionFlags.toActionMode;

        protected override int ContentId => Resource.Layout.personal;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // A missing bundle or key gives record id 0 and clone false.
            int recorId = Intent.Extras?.GetInt(CommonConstants.CalculateRecordID, 0) ?? 0;
            bool clone = Intent.Extras?.GetBoolean(CommonConstants.CalculateClone, false) ?? false;

            _pager = FindViewById<ViewPager>(Resource.Id.PersonalViewPager);
            _tabs = FindViewById<PagerSlidingTabStrip>(Resource.Id.PersonalViewTabStrip);
            _pagerLayout = FindViewById(Resource.Id.PersonalPagerLayout);
            _progress = FindViewById<ProgressWheel>(Resource.Id.PersonalViewProgress);

            // Only a fresh start builds the contract. After recreation the instance already in
            // ContractBundle is used as is.
            if (savedInstanceState == null)
            {
                ContractBundle.ClearBundle();

                // An id of 0 or below creates a new contract, and any other id is loaded through
                // ContractsContent.GetContract.
                _contract = (recorId <= 0) ?
                     new ContractModel() { IsNew = true } :
                     ContractsContent.GetContract(recorId);

                _contract.EditMode = true;
                _contract.UpdateOwned();
                // New contracts get defaults. Existing ones are cloned only when the clone extra
                // is set and are otherwise edited in place.
                if (_contract.IsNew)
                {
                    _contract.CreateDefault(true);
                }
                else if (clone)
                {
                    _contract.CreateClone();
                    if (_contract.ShouldReCalc)
                    {
                        // The reminder is posted 500 ms later on the main looper instead of being
                        // called here, so it runs after OnCreate has returned.
                        new Handler(Looper.MainLooper).PostDelayed(() => { ShowRecalcInfo(); }, 500);
                    }
                }
            }

            _adapter = new PersonalPagerAdapter(SupportFragmentManager);
            _pager.Adapter = _adapter;
            // ViewPager keeps up to two pages on each side of the current one alive.
            _pager.OffscreenPageLimit = 2;
            _tabs.SetViewPager(_pager);

            // 4 dp is converted to pixels for this screen, for example 8 px at density 2.0.
            int pageMargin = (int)Android.Util.TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip, 4, Resources.DisplayMetrics);
            _pager.PageMargin = pageMargin;
            _pager.CurrentItem = 0;
            _tabs.OnPageChangeListener = this;
            Toolbar.SetOnMenuItemClickListener(this);

            // Reusing the fragment found by tag avoids adding a second one after recreation. It is
            // added without a container view.
            _recalcFragment = (RecalcContractFragment)SupportFragmentManager.FindFragmentByTag(RecalcFragmentTag);
            if (_recalcFragment == null)
            {
                _recalcFragment = new RecalcContractFragment();
                SupportFragmentManager.BeginTransaction()
                   .Add(_recalcFragment, RecalcFragmentTag)
                   .Commit();
            }
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            // From API 28 Android calls OnSaveInstanceState after OnStop. So the save-state
            // broadcast is sent here only on older versions and from OnStop on newer ones, in both
            // cases before state is written.
            if ((int)Build.VERSION.SdkInt < 28)
            {
                OnExchangeData(ExchangeTypes.etSaveParentState, null);
            }
            outState.PutString("WORKAROUND_FOR_BUG_19917_KEY", "WORKAROUND_FOR_BUG_19917_VALUE");
            base.OnSaveInstanceState(outState);
        }

        protected override void OnStop()
        {
            // The broadcast is skipped when the activity is finishing.
            if (((int)Build.VERSION.SdkInt >= 28) && (!IsFinishing))
            {
                OnExchangeData(ExchangeTypes.etSaveParentState, null);
            }
            base.OnStop();
            // The shared contract is dropped only when finishing, so a stop for recreation keeps
            // it for the next OnCreate.
            if (IsFinishing)
            {
                ContractBundle.ClearBundle();
            }
        }

        protected override void OnBackButtonPressed(out bool defaultBehave)
        {
            // Unmodified or empty contracts leave with default handling and are not saved.
            if (_contract != null && _contract.Modified && !(_contract.IsEmpty()))
            {
                // With recalculation pending, the back press is consumed and the dialog decides
                // between calculating then saving and finishing, or finishing without saving.
                if (ShouldReCalc)
                {
                    defaultBehave = false;
                    AlertDialog.Builder confirm = new AlertDialog.Builder(this, Tools.AlertDialogColorTheme());
                    confirm.SetIconAttribute(Android.Resource.Attribute.AlertDialogIcon);
                    confirm.SetTitle(Resource.String.CommonInfoText);

                    string orderString = string.Empty;
                    // Order numbers are listed only when some goods, but not all, need
                    // recalculation. Example: flagged goods 2, 5, 7 and 9 give "2,5,7...", and
                    // goods 4 alone gives "4".
                    if (!(_contract.ContractGoods.TrueForAll(x => x.ShouldReCalc)))
                    {
                        var orderList = _contract.ContractGoods
                            .Where(x => x.ShouldReCalc)
                            .Select(x => x.OrderNumber.ToString()).ToList();
                        int listCount = orderList.Count > 3 ? 3 : orderList.Count;
                        orderString = orderList
                            .TakeWhile((_, i) => i < listCount)
                            .Aggregate((prev, cur) => prev + "," + cur);
                        if (orderList.Count > 3)
                        {
                            orderString += "...";
                        }
                    }

                    // A comma in the list selects the plural wording; otherwise the singular one
                    // is used.
                    confirm.SetMessage("Для сохранения изменений необходимо пересчитать таможенные платежи" +
                        (string.IsNullOrEmpty(orderString) ? string.Empty : $" для товар{((orderString.IndexOf(',') < 0) ? "а № " : "ов №№ ")}" + orderString) + "!");
                    confirm.SetPositiveButton(Resource.String.CalculateButton, (a, b) =>
                    {
                        RecalcContract();
                        _saveAfter = true;
                    });
                    confirm.SetNegativeButton(Resource.String.CancelButton, (a, b) =>
                    {
                        FinishActivity();
                    });
                    confirm.Create().Show();
                    return;
                }
                else
                {
                    // Without pending recalculation, the contract is saved and the base back
                    // handling follows.
                    SaveContract();
                }
            }
            base.OnBackButtonPressed(out defaultBehave);
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.personal, menu);
            // GoodsChanged here depends on _recalcFragment having been set in OnCreate.
            _recalcMenuItem = menu.FindItem(Resource.Id.PersonalMenuRecalc);
            GoodsChanged();
            return true;
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
        }

        public bool OnMenuItemClick(IMenuItem item)
        {
            try
            {
                switch (item.ItemId)
                {
                    case Resource.Id.PersonalMenuGoodsAdd:
                        // The view switches to the second page before the wizard opens for a new
                        // goods row.
                        _pager.CurrentItem = 1;
                        AddNewGoods();
                        break;
                    case Resource.Id.PersonalMenuRecalc:
                        RecalcContract();
                        break;
                }
            }
            catch (Exception)
            {
                throw;
            }

            return true;
        }

        public void OnPageScrollStateChanged(int state)
        {
        }

        public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
        {
        }

        public void OnPageSelected(int position)
        {
        }
        #endregion

        #region Локальные процедуры

        public void AddNewGoods()
        {
            // The new row is owned by the contract, takes the contract's country as its origin
            // country and starts with origin certificate presence set.
            new PersonalWizardDialogFragment() { Goods = new ContractGoodsModel() { Owner = _contract, IsNew = true, OriginCountryAlpha = _contract.CountryAlpha, OriginCertPresence = true } }.Show(SupportFragmentManager, GoodsWizardDialogTag);
        }
        public void EditGoods()
        {
            // This always edits the first goods row, so the list must not be empty.
            new PersonalWizardDialogFragment() { Goods = _contract.ContractGoods[0] }.Show(SupportFragmentManager, GoodsWizardDialogTag);
        }
        #endregion

        #region IOnContractOperation
        private void RecalcContract()
        {
            // The flag marks a pending request. OnRecalcReady runs it only while the flag is set,
            // and GoodsChanged keeps the recalc item disabled meanwhile.
            _recalcFragment.IsRecalculate = true;
            OnRecalcReady();
        }
        private void SaveContract()
        {
            try
            {
                // JournalIntent is reset and then given this contract's _id, which is read after
                // the save. On failure the toast shows and no result is set.
                JournalIntent.ClearIntent();
                ContractsContent.SaveContract(_contract);
                JournalIntent.ContractIdOption = _contract._id;
                SetResult(Result.Ok);
            }
            catch
            {
                Tools.ShowToast(this, "Ошибка при сохранении расчета", 3);
            }
        }
        /// <summary>
        /// As the IOnRecalcCallBack method this can also be called from outside, and it starts work
        /// only when a request is pending.
        /// </summary>
        public void OnRecalcReady()
        {
            if (_recalcFragment.IsRecalculate)
            {
                ShowProgress();
                _recalcFragment.Recalculate();
            }
        }
        public void OnRecalculated()
        {
            // IsRecalculate is cleared before the goods notify, so GoodsChanged can enable the
            // recalc item again.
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
        public void OnExchangeData(ExchangeTypes et, object data)
        {
            // A goods change refreshes the recalc item before subscribers are told.
            if (et == ExchangeTypes.etGoodsNotify)
            {
                GoodsChanged();
            }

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

        #region Прочие методы
        private void GoodsChanged()
        {
            // The item is enabled only with goods present and no recalculation running. A disabled
            // icon is dimmed to alpha 130 of 255.
            bool enabled = !(_contract.ContractGoods.IsEmpty()) && !_recalcFragment.IsRecalculate;
            _recalcMenuItem?.SetEnabled(enabled);
            _recalcMenuItem?.Icon.SetAlpha(enabled ? 255 : 130);
        }

        public void ShowProgress()
        {
            // GoodsChanged runs first, so the recalc item is disabled while RecalcContract's flag
            // is on.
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
        #endregion
    }
}
