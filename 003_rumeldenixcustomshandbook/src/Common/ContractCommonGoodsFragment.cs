using Android.Views;
using Android.Widget;
using ru.meldenix.customs.handbook.Models;

namespace ru.meldenix.customs.handbook.Common
{
    /// <summary>
    /// A page of the goods wizard. The wizard makes the page it shows active and lets it go on
    /// only when it is valid; Mode tells which step of the calculation the page is.
    /// </summary>
    public abstract class ContractCommonGoodsFragment : ContractBaseFragment, View.IOnFocusChangeListener
    {
        #region Properties

        protected static GlobalObjs Globals => ApplicationCommon.Globals;

        public abstract GoodsFragmentDialogMode Mode { get; }

        public bool IsActive { get; set; }

        protected ContractGoodsModel _goods => ContractBundle.Goods;

        #endregion

        #region Methods

        public virtual bool IsValid(bool isPageSelected) => true;

        /// <summary>
        /// A field that gets the focus has its text selected, so that typing replaces it.
        /// </summary>
        public virtual void OnFocusChange(View v, bool hasFocus)
        {
            if (hasFocus && v is EditText editText)
                editText.SelectAll();
        }

        #endregion
    }
}
