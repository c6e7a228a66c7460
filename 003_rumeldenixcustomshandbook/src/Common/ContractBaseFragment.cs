using Android.Content;
using Android.OS;
using Android.Views;
using AndroidX.Fragment.App;

namespace ru.meldenix.customs.handbook.Common
{
    /// <summary>
    /// A fragment of a contract calculator: while it has its view it hears the data that the
    /// calculator's pages and wizard exchange through the activity, in ExchangeData.
    /// </summary>
    public abstract class ContractBaseFragment : Fragment
    {
        #region Nested types

        /// <summary>
        /// The keys of ContractBundle.Arguments that are not a payment's type.
        /// </summary>
        public static class ArgsKeys
        {
            public const int aaCalcGoods = 100;
            public const int aaAggregateTnvedCode = 210;
        }

        #endregion

        #region Fields

        protected IOnExchangeContractDataCallBack _exchangeDataCallBack;

        #endregion

        #region Methods

        protected virtual void ExchangeData(ExchangeTypes et, object data)
        {
        }

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);
            _exchangeDataCallBack = context as IOnExchangeContractDataCallBack;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            _exchangeDataCallBack?.OnSetExchanger(ExchangeData);
        }

        public override void OnDestroyView()
        {
            _exchangeDataCallBack?.OnRemoveExchanger(ExchangeData);
            base.OnDestroyView();
        }

        #endregion
    }
}
