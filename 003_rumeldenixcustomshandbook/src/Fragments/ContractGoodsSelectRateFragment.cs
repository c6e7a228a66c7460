/*
 * Lets the user pick one of several rates found for one payment of a goods item. The payment is
 * ContractBundle.Arguments[_ptInd], and the chosen index is kept in _validRateValue and saved
 * across recreation. IsValid alone writes the choice back to the payment, sends etHardModify and
 * marks the goods modified.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using Com.Nhaarman.Listviewanimations.Itemmanipulation;
using ru.meldenix.customs.handbook.Adapters;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.CustomsTools;

namespace ru.meldenix.customs.handbook.Fragments
{
    //-----------------------------------------------------------
    //-----------------------------------------------------------
    public class ContractGoodsSelectRateFragment: ContractCommonGoodsFragment, AdapterView.IOnItemClickListener
    {
        /// <summary>
        /// A goods number of 0 or less leaves the number out of the title.
        /// </summary>
        private Int32 _goodsNumber;
        private Int32 _ptInd;
        private CustomsPayment _currentPayment
        {
            // Read from the bundle on every access; the other members assume the argument at
            // _ptInd is a CustomsPayment.
            get{ return ContractBundle.Arguments[_ptInd] as CustomsPayment; } 
        }
        
        private Int32 _validRateValue;
        private const String ValidRateKey="validRateKey";
        /// <summary>
        /// {0} receives " № n" or an empty string, and {1} receives the payment's name.
        /// </summary>
        private const String SelectRateTitle = "Для товара{0} определено несколько ставок {1}. Выберите требуемую";
        private TextView _selectRateTitle;
        private DynamicListView _listView;
        private ContractsGoodsSelectRateAdapter _adapter;
        //---------------------------------------------------------
        public ContractGoodsSelectRateFragment()
        {
        }
        //---------------------------------------------------------
        public ContractGoodsSelectRateFragment(Int32 goodsNumber, Int32 ptInd): base()
        {
            _goodsNumber=goodsNumber;
            _ptInd=ptInd;
        }

        public override GoodsFragmentDialogMode Mode { get { return GoodsFragmentDialogMode.dmRates; } }

        //---------------------------------------------------------
        //---------------------------------------------------------
        protected override void ExchangeData(ExchangeTypes et, object data)
        {
        }
        //---------------------------------------------------------
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // A fresh start takes the payment's current ValidRate. A restore reads _ptInd back
            // before _currentPayment is used for the default rate.
            if(savedInstanceState==null)
                _validRateValue=_currentPayment.ValidRate;
            else
            {
                _goodsNumber=savedInstanceState.GetInt("goodsNumberKey", _goodsNumber);
                _ptInd=savedInstanceState.GetInt("paymentTypeIndKey", _ptInd);
                _validRateValue=savedInstanceState.GetInt(ValidRateKey, _currentPayment.ValidRate);
            }
        }

        //---------------------------------------------------------
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view=inflater.Inflate(Resource.Layout.ContractMixPaymentContent, container, false);

            _selectRateTitle=view.FindViewById<TextView>(Resource.Id.titleText);
            _listView=view.FindViewById<DynamicListView>(Resource.Id.goodsListView);
            _listView.ChoiceMode=ChoiceMode.Single;
            _adapter=new ContractsGoodsSelectRateAdapter(Activity, _currentPayment.Rates);
            return view;
        }

        //---------------------------------------------------------
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            AssignData();
        }

        //---------------------------------------------------------
        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            if (IsStateSaved)
            {
                outState.PutInt("goodsNumberKey", _goodsNumber);
                outState.PutInt("paymentTypeIndKey", _ptInd);
                outState.PutInt(ValidRateKey, _validRateValue);
            }
        }
        //-----------------------------------------------------------
        private void AssignData()
        {
            _selectRateTitle.Text=String.Format(SelectRateTitle,
                                                _goodsNumber>0 ? $" № {_goodsNumber}" : String.Empty, 
                                                CustomsRuleTypes.PaymentOfNames[(int)_currentPayment.InternalType]);
            _listView.Adapter=_adapter;
            _listView.OnItemClickListener=this;
            
            // Out-of-range indices fall back to 0; with 3 rates, a stored 3 becomes 0.
            if(_validRateValue<0)
                _validRateValue=0;
            else if(_validRateValue>=_currentPayment.Rates.Count)
                _validRateValue=0;
            // Posted so that checking and scrolling run after the list has attached its adapter
            // and laid out.
            _listView.Post(new Action(() =>
            {
                _listView.SetItemChecked(_validRateValue, true); 
                SetSelection(_validRateValue);
            }));
        }
        //-----------------------------------------------------------
        private void SetSelection(Int32 position)
        {
            _listView.SetSelection(position);
            // Sets the selection now and again after the next layout pass.
            _listView.Post(new Action(() => _listView.SetSelection(position)));
        }

        //---------------------------------------------------------
        public override Boolean IsValid(Boolean isPageSelected)
        {
            // A changed choice is committed here and returns !isPageSelected, so it gives false
            // while this page is selected; an unchanged choice returns true.
            if(_currentPayment.ValidRate != _validRateValue)
            {
                _currentPayment.ValidRate=_validRateValue;
                _exchangeDataCallBack.OnExchangeData(ExchangeTypes.etHardModify, Mode);
                _goods.Modified=true;
                return !isPageSelected;
            }
            else
                return true;
        }

        //---------------------------------------------------------
        public void OnItemClick(AdapterView parent, View view, Int32 position, long id)
        {
            // Positions past the last rate are ignored; a valid tap only records the index, which
            // IsValid commits later.
            if (position < _currentPayment.Rates.Count)
            {
                _validRateValue=position;
                _listView.Post(new Action(() => SetSelection(position)));
            }
        }
    }
}
