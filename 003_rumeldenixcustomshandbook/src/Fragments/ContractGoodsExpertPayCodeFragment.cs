/*
 * Lets the user choose one payment code for a goods item and writes the choice into the goods
 * object held in the shared ContractBundle. The choices come from the comma-separated code string
 * of the current payment's rate at index ValidRate. OnCreateView inflates the layout and builds
 * the adapter from that code string and the contract date. OnViewCreated then calls AssignData,
 * which fills the title, binds the list, splits the codes and preselects a row. OnItemClick
 * overwrites the duty code when the payment type is duty, and the excise code otherwise.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Com.Nhaarman.Listviewanimations.Itemmanipulation;
using ru.meldenix.customs.handbook.Adapters;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.CustomsTools;

using System;
using System.Collections.Generic;
using System.Linq;

using static ru.meldenix.customs.handbook.Common.ContractBundle;
using static ru.meldenix.customs.handbook.CustomsTools.CustomsRuleLibrary;
using static ru.meldenix.customs.handbook.CustomsTools.CustomsRuleTypes;

namespace ru.meldenix.customs.handbook.Fragments
{
    /// <summary>
    /// Фрагмент уточнения кода вида платежа для товара
    /// </summary>
    public class ContractGoodsExpertPayCodeFragment : ContractCommonGoodsFragment, AdapterView.IOnItemClickListener
    {
        /// <summary>
        /// Ccтвойства товара
        /// </summary>
        private CustomsGood _calcGoods
        {
            get
            {
                // Re-read from the shared bundle slot on every access, so it always reflects what
                // is stored there now; it is null if that slot holds another type.
                return ContractBundle.Arguments[100] as CustomsGood;
            }
        }

        /// <summary>
        /// Ccтвойства текущего платежа
        /// </summary>
        private CustomsPayment _currentPayment
        {
            get
            {
                // _ptInd is both the payment index and the key into ContractBundle.Arguments, so
                // the slot at that key must hold a CustomsPayment.
                return ContractBundle.Arguments[_ptInd] as CustomsPayment;
            }
        }

        /// <summary>
        /// Текущий режим
        /// </summary>
        public override GoodsFragmentDialogMode Mode
        {
            get
            {
                return GoodsFragmentDialogMode.dmPayCodes;
            }
        }

        public ContractGoodsExpertPayCodeFragment() { }

        /// <summary>
        /// The parameterless constructor is for re-creation; in that case both fields are refilled
        /// from saved state in OnCreate.
        /// </summary>
        public ContractGoodsExpertPayCodeFragment(int goodsNumber, int ptInd)
        {
            _goodsNumber = goodsNumber;

            _ptInd = ptInd;
        }

        protected override void ExchangeData(ExchangeTypes et, object data)
        {
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            if (savedInstanceState != null)
            {
                // The defaults are the current field values, so a missing key leaves the
                // constructor value in place.
                _goodsNumber = savedInstanceState.GetInt("goodsNumberKey", _goodsNumber);

                _ptInd = savedInstanceState.GetInt("paymentTypeIndKey", _ptInd);
            }
        }

        /// <summary>
        /// {0} receives " № n" or an empty string; {1} receives the payment type name.
        /// </summary>
        private const string SelectPayCodeTitle = "Для товара{0} определено несколько кодов вида платежа {1}. Выберите требуемый";

        /// <summary>
        /// Заголовок окна выбора кода вида платежа
        /// </summary>
        private TextView _selectPayCodeTitle;

        /// <summary>
        /// Индекс платежа (пошлина или акциз и НДС)
        /// </summary>
        private int _ptInd;

        /// <summary>
        /// Номер товара
        /// </summary>
        private int _goodsNumber;

        /// <summary>
        /// Динамическое меню выбора кода вида платежа
        /// </summary>
        private DynamicListView _listView;

        /// <summary>
        /// Адаптер выбора кода вида платежа
        /// </summary>
        private ContractsGoodsSelectPayCodeAdapter _adapter;

        /// <summary>
        /// Список кодов вида платежа
        /// </summary>
        private List<string> _codes;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_contract_goods_expert_pay_code, container, false);

            _selectPayCodeTitle = view.FindViewById<TextView>(Resource.Id.select_pay_code_title);

            _listView = view.FindViewById<DynamicListView>(Resource.Id.goods_select_pay_code_listview);

            _listView.ChoiceMode = ChoiceMode.Single;

            // Preconditions: Rates must be a List<CustomsRate> and ValidRate must be in range, or
            // the indexing throws.
            _adapter = new ContractsGoodsSelectPayCodeAdapter(Activity, (_currentPayment.Rates as List<CustomsRate>)[_currentPayment.ValidRate].Code, _goods.Owner.ContractDate);

            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            AssignData();
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            if (IsStateSaved)
            {
                // Only written when IsStateSaved is true; OnCreate reads these keys back.
                outState.PutInt("goodsNumberKey", _goodsNumber);

                outState.PutInt("paymentTypeIndKey", _ptInd);
            }
        }

        private void AssignData()
        {
            // Example: goods 3 gives " № 3" for {0}; goods 0 gives an empty {0}. The name for {1}
            // is indexed by the payment type's int value.
            _selectPayCodeTitle.Text = String.Format(SelectPayCodeTitle, (_goodsNumber > 0) ? $" № {_goodsNumber}" : String.Empty, CustomsRuleTypes.PaymentOfNames[(int)_currentPayment.InternalType]);

            _listView.Adapter = _adapter;

            _listView.OnItemClickListener = this;

            // Split keeps the order of the codes; for example "A,B" becomes ["A","B"]. OnItemClick
            // maps a row position back through this list.
            _codes = (_currentPayment.Rates as List<CustomsRate>)[_currentPayment.ValidRate].Code.Split(',').ToList();

            var payCode = (_currentPayment.InternalType == PaymentType.ptDuty) ? _calcGoods.DutyPaymentCode : _calcGoods.ExcisePaymentCode;

            // An empty stored code maps to 0. A code that is not in the list yields -1, which is
            // clamped to 0 below.
            var position = (String.IsNullOrEmpty(payCode) ? 0 : _codes.IndexOf(payCode));

            if (position < 0)
            {
                position = 0;
            }

            // Position 0 means either no match or that the stored code is first, so the first code
            // is written back. This way the goods item always carries a code once the page is
            // shown.
            if (position == 0)
            {
                if (_currentPayment.InternalType == PaymentType.ptDuty)
                {
                    _calcGoods.DutyPaymentCode = _codes[position];
                }
                else
                {
                    _calcGoods.ExcisePaymentCode = _codes[position];
                }
            }

            // Posted so that checking and scrolling run after the list has been attached and laid
            // out.
            _listView.Post(() =>
            {
                _listView.SetItemChecked(position < 0 ? 0 : position, true);

                SetSelection(position);
            });
        }

        private void SetSelection(int position)
        {
            // Jumps to the row, smooth-scrolls it to the top over 200 ms, then repeats the jump
            // after the queued work so the final position holds.
            _listView.SetSelection(position);

            _listView.SmoothScrollToPositionFromTop(position, 0, 200);

            _listView.Post(() =>
            {
                _listView.SetSelection(position);
            });
        }

        /// <summary>
        /// Проверка значений контролов фрагмента
        /// </summary>
        /// <returns>Признак валидности значений контролов</returns>
        public override bool IsValid(bool isPageSelected)
        {
            // No input here can be invalid, so leaving this page is never blocked.
            return true;
        }

        public void OnItemClick(AdapterView parent, View view, int position, long id)
        {
            // Ignores clicks on rows that have no matching entry in _codes.
            if (position < _codes.Count)
            {
                if (_currentPayment.InternalType == PaymentType.ptDuty)
                {
                    _calcGoods.DutyPaymentCode = _codes[position];
                }
                else
                {
                    _calcGoods.ExcisePaymentCode = _codes[position];
                }

                _listView.Post(() =>
                {
                    SetSelection(position);
                });
            }
        }
    }
}
