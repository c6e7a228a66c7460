/*
 * Lets the user switch each part of the goods information on or off, holding the choices as one
 * GoodsInfoPartFlags bit set that reaches Options.GoodsInfoParts only when Completed is called.
 * OnCreate loads the two display strings. OnCreateView binds every row and registers this fragment
 * as the click listener of each row layout. OnViewCreated picks the starting value (saved bundle
 * first, then Options) and paints all rows through ApplyData. OnClick flips one flag per tapped
 * row and refreshes just that row's label, and OnSaveInstanceState stores the pending value so
 * edits survive recreation of the fragment.
 */
using System;

using Android.OS;
using Android.Views;
using Android.Widget;
using ru.meldenix.customs.handbook.Common;

namespace ru.meldenix.customs.handbook.Fragments
{
    /// <summary>
    /// The class is its own View.IOnClickListener, so a single OnClick handles every toggle row;
    /// Completed overrides a member of OptionsBaseFragment, which the parent uses to commit the
    /// choices.
    /// </summary>
    internal class OptionsGoodsInfoFragment : OptionsBaseFragment, View.IOnClickListener
    {
        /// <summary>
        /// Bundle key for the pending flag value; OnSaveInstanceState writes it and OnViewCreated
        /// reads it, so both must use this same constant.
        /// </summary>
        const string GoodsInfoPartsKey = "goodiInfoPartsKey";

        /// <summary>
        /// Labels shown for an enabled and a disabled part; they are loaded in OnCreate, which runs
        /// before OnViewCreated, so ApplyData and OnClick never see them unset.
        /// </summary>
        string _valueOn;
        string _valueOff;

        /// <summary>
        /// Working copy of the choices: every tap changes only this field, and
        /// Options.GoodsInfoParts keeps its previous value until Completed copies this over it.
        /// </summary>
        GoodsInfoPartFlags _goodsInfoPartsValue;

        /// <summary>
        /// Container of the warranties row; unlike the other rows it gets no click listener in
        /// OnCreateView, and ApplyData passes it to CheckView with false.
        /// </summary>
        LinearLayout _warrantiesLayout;

        /// <summary>
        /// Value labels, one per toggle row, each showing _valueOn or _valueOff for its flag; they
        /// are set in OnCreateView and written by ApplyData and OnClick.
        /// </summary>
        TextView _custProhibition;
        TextView _recycling;
        TextView _licensing;
        TextView _safetyCert;
        TextView _originCert;
        TextView _presentDocs;

        TextView _checkCost;
        TextView _expertOp;
        TextView _specRequirements;
        TextView _culturalValue;
        TextView _averagePrices;

        TextView _intelPropsCode;
        TextView _intelPropsCommon;
        TextView _taxDecisions;
        TextView _deliveryPlaces;
        TextView _praxisCode;
        TextView _greyImport;
        TextView _ecolog;
        TextView _warranties;

        /// <summary>
        /// Takes no arguments because the starting state comes from Options or the saved bundle in
        /// OnViewCreated, not from fragment arguments.
        /// </summary>
        public static OptionsGoodsInfoFragment NewInstance()
        {
            return new OptionsGoodsInfoFragment();
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Resolved once here instead of on every update; OnCreate runs with the fragment
            // attached, so the resources are available.
            _valueOn = GetString(Resource.String.display_on);
            _valueOff = GetString(Resource.String.display_off);
        }

        public override View OnCreateView(LayoutInflater layoutInflater, ViewGroup viewGroup, Bundle bundle)
        {
            // Inflated with attachToRoot false because the fragment manager adds the returned view
            // to the container itself.
            View rootView = layoutInflater.Inflate(Resource.Layout.FragmentOptionsGoodsInfo, viewGroup, false);

            // Each pair registers the whole row layout for clicks and keeps the row's value
            // TextView. OnClick dispatches on the layout's id, so an id registered here needs a
            // matching case there.
            rootView.FindViewById(Resource.Id.optGoodCustProhLayout).SetOnClickListener(this);
            _custProhibition = rootView.FindViewById<TextView>(Resource.Id.optGoodCustProh);

            rootView.FindViewById(Resource.Id.optGoodReclDepLayout).SetOnClickListener(this);
            _recycling = rootView.FindViewById<TextView>(Resource.Id.optGoodReclDep);
            rootView.FindViewById(Resource.Id.optGoodLicensLayout).SetOnClickListener(this);
            _licensing = rootView.FindViewById<TextView>(Resource.Id.optGoodLicens);
            rootView.FindViewById(Resource.Id.optGoodSafetyCertLayout).SetOnClickListener(this);
            _safetyCert = rootView.FindViewById<TextView>(Resource.Id.optGoodSafetyCert);
            rootView.FindViewById(Resource.Id.optGoodOriginCertLayout).SetOnClickListener(this);
            _originCert = rootView.FindViewById<TextView>(Resource.Id.optGoodOriginCert);
            rootView.FindViewById(Resource.Id.optGoodPresentDocLayout).SetOnClickListener(this);
            _presentDocs = rootView.FindViewById<TextView>(Resource.Id.optGoodPresentDoc);

            rootView.FindViewById(Resource.Id.optGoodCheckCostLayout).SetOnClickListener(this);
            _checkCost = rootView.FindViewById<TextView>(Resource.Id.optGoodCheckCost);
            rootView.FindViewById(Resource.Id.optGoodExpertOpLayout).SetOnClickListener(this);
            _expertOp = rootView.FindViewById<TextView>(Resource.Id.optGoodExpertOp);
            rootView.FindViewById(Resource.Id.optGoodSpecRequirementsLayout).SetOnClickListener(this);
            _specRequirements = rootView.FindViewById<TextView>(Resource.Id.optGoodSpecRequirements);
            rootView.FindViewById(Resource.Id.optGoodCulturalValueLayout).SetOnClickListener(this);
            _culturalValue = rootView.FindViewById<TextView>(Resource.Id.optGoodCulturalValue);
            rootView.FindViewById(Resource.Id.optGoodAveragePricesLayout).SetOnClickListener(this);
            _averagePrices = rootView.FindViewById<TextView>(Resource.Id.optGoodAveragePrices);

            rootView.FindViewById(Resource.Id.optGoodIntelPropsCodeLayout).SetOnClickListener(this);
            _intelPropsCode = rootView.FindViewById<TextView>(Resource.Id.optGoodIntelPropsCode);
            rootView.FindViewById(Resource.Id.optGoodIntelPropsCommLayout).SetOnClickListener(this);
            _intelPropsCommon = rootView.FindViewById<TextView>(Resource.Id.optGoodIntelPropsComm);
            rootView.FindViewById(Resource.Id.optGoodTaxDecisionsLayout).SetOnClickListener(this);
            _taxDecisions = rootView.FindViewById<TextView>(Resource.Id.optGoodTaxDecisions);
            rootView.FindViewById(Resource.Id.optGoodDeliveryPlacesLayout).SetOnClickListener(this);
            _deliveryPlaces = rootView.FindViewById<TextView>(Resource.Id.optGoodDeliveryPlaces);
            rootView.FindViewById(Resource.Id.optGoodPraxisCodeLayout).SetOnClickListener(this);
            _praxisCode = rootView.FindViewById<TextView>(Resource.Id.optGoodPraxisCode);
            rootView.FindViewById(Resource.Id.optGoodGreyImportLayout).SetOnClickListener(this);
            _greyImport = rootView.FindViewById<TextView>(Resource.Id.optGoodGreyImport);
            rootView.FindViewById(Resource.Id.optGoodEcologLayout).SetOnClickListener(this);
            _ecolog = rootView.FindViewById<TextView>(Resource.Id.optGoodEcolog);
            // The warranties row only gets references and no click listener, so tapping it changes
            // nothing in this fragment.
            _warrantiesLayout = rootView.FindViewById<LinearLayout>(Resource.Id.optGoodWarrantiesLayout);
            _warranties= rootView.FindViewById<TextView>(Resource.Id.optGoodWarranties);

            return rootView;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // After recreation the bundle holds the user's uncommitted edits and takes precedence;
            // Options.GoodsInfoParts also serves as the default if a non-null bundle lacks the
            // key.
            if (savedInstanceState != null)
            {
                _goodsInfoPartsValue = (GoodsInfoPartFlags)savedInstanceState.GetInt(GoodsInfoPartsKey, (int)Options.GoodsInfoParts);
            }
            else
            {
                // First display: start from the committed setting.
                _goodsInfoPartsValue = Options.GoodsInfoParts;
            }

            // Must follow the value choice above and the view binding in OnCreateView, because
            // ApplyData writes into every TextView field.
            ApplyData();
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            // Stored as an int because Bundle has no enum slot; the cast back in OnViewCreated
            // restores the same bits.
            outState.PutInt(GoodsInfoPartsKey, (int)_goodsInfoPartsValue);
        }

        /// <summary>
        /// Sets every label from the current bits in one pass. For example, with only giLicensing
        /// and giEcolog set, _licensing and _ecolog show _valueOn and the other sixteen flag rows
        /// show _valueOff.
        /// </summary>
        void ApplyData()
        {
            _custProhibition.Text = _goodsInfoPartsValue.HasFlag(GoodsInfoPartFlags.giCustomsProhibition) ? _valueOn : _valueOff;
            _recycling.Text = _goodsInfoPartsValue.HasFlag(GoodsInfoPartFlags.giRecyclingDeposit) ? _valueOn : _valueOff;
            _licensing.Text = _goodsInfoPartsValue.HasFlag(GoodsInfoPartFlags.giLicensing) ? _valueOn : _valueOff;
            _safetyCert.Text = _goodsInfoPartsValue.HasFlag(GoodsInfoPartFlags.giSafetyCertificate) ? _valueOn : _valueOff;
            _originCert.Text = _goodsInfoPartsValue.HasFlag(GoodsInfoPartFlags.giOriginCertificate) ? _valueOn : _valueOff;
            _presentDocs.Text = _goodsInfoPartsValue.HasFlag(GoodsInfoPartFlags.giPresentDocuments) ? _valueOn : _valueOff;

            _checkCost.Text = _goodsInfoPartsValue.HasFlag(GoodsInfoPartFlags.giCheckingCustomsCost) ? _valueOn : _valueOff;
            _expertOp.Text = _goodsInfoPartsValue.HasFlag(GoodsInfoPartFlags.giExpertOperations) ? _valueOn : _valueOff;
            _specRequirements.Text = _goodsInfoPartsValue.HasFlag(GoodsInfoPartFlags.giSpecialGoodsRequirements) ? _valueOn : _valueOff;
            _culturalValue.Text = _goodsInfoPartsValue.HasFlag(GoodsInfoPartFlags.giCulturalValue) ? _valueOn : _valueOff;
            _averagePrices.Text = _goodsInfoPartsValue.HasFlag(GoodsInfoPartFlags.giAveragePrices) ? _valueOn : _valueOff;

            _intelPropsCode.Text = _goodsInfoPartsValue.HasFlag(GoodsInfoPartFlags.giIntelPropertyCode) ? _valueOn : _valueOff;
            _intelPropsCommon.Text = _goodsInfoPartsValue.HasFlag(GoodsInfoPartFlags.giIntelPropertyCommon) ? _valueOn : _valueOff;
            _taxDecisions.Text = _goodsInfoPartsValue.HasFlag(GoodsInfoPartFlags.giTaxonomicDecisions) ? _valueOn : _valueOff;
            _deliveryPlaces.Text = _goodsInfoPartsValue.HasFlag(GoodsInfoPartFlags.giDeliveryPlaces) ? _valueOn : _valueOff;
            _praxisCode.Text = _goodsInfoPartsValue.HasFlag(GoodsInfoPartFlags.giPraxisCode) ? _valueOn : _valueOff;
            _greyImport.Text = _goodsInfoPartsValue.HasFlag(GoodsInfoPartFlags.giGreyImport) ? _valueOn : _valueOff;
            _ecolog.Text = _goodsInfoPartsValue.HasFlag(GoodsInfoPartFlags.giEcolog) ? _valueOn : _valueOff;
            // Warranties has no flag behind it: its label is fixed to the off text whatever
            // _goodsInfoPartsValue holds.
            _warranties.Text = _valueOff;
            CheckView(_warrantiesLayout, false);
        }

        /// <summary>
        /// Every case follows one pattern: test the row's flag, clear it if set or add it if not,
        /// then refresh only that row's label. A set flag is cleared and shows _valueOff; a second
        /// tap sets it again and shows _valueOn.
        /// </summary>
        public void OnClick(View v)
        {
            // Ids without a case here, such as the warranties row, leave the value unchanged.
            switch (v.Id)
            {
                case Resource.Id.optGoodCustProhLayout:
                    if (_goodsInfoPartsValue.HasFlag(GoodsInfoPartFlags.giCustomsProhibition))
                    {
                        // Masking with the complement clears only this flag and keeps all other
                        // parts as they were.
                        _goodsInfoPartsValue &= ~GoodsInfoPartFlags.giCustomsProhibition;
                    }
                    else
                    {
                        // HasFlag has just reported this flag as not set, so the XOR adds it,
                        // acting like an OR.
                        _goodsInfoPartsValue ^= GoodsInfoPartFlags.giCustomsProhibition;
                    }
                    
                    // Only this row is refreshed; the other labels already match because their
                    // flags did not change.
                    _custProhibition.Text = _goodsInfoPartsValue.HasFlag(GoodsInfoPartFlags.giCustomsProhibition) ? _valueOn : _valueOff;
                    break;
                
                case Resource.Id.optGoodReclDepLayout:
                    if (_goodsInfoPartsValue.HasFlag(GoodsInfoPartFlags.giRecyclingDeposit))
                    {
                        _goodsInfoPartsValue &= ~GoodsInfoPartFlags.giRecyclingDeposit;
                    }
                    else
                    {
                        _goodsInfoPartsValue ^= GoodsInfoPartFlags.giRecyclingDeposit;
                    }
                    
                    _recycling.Text = _goodsInfoPartsValue.HasFlag(GoodsInfoPartFlags.giRecyclingDeposit) ? _valueOn : _valueOff;
                    break;
                
                case Resource.Id.optGoodLicensLayout:
                    if (_goodsInfoPartsValue.HasFlag(GoodsInfoPartFlags.giLicensing))
                    {
                        _goodsInfoPartsValue &= ~GoodsInfoPartFlags.giLicensing;
                    }
                    else
                    {
                        _goodsInfoPartsValue ^= GoodsInfoPartFlags.giLicensing;
                    }
                    
                    _licensing.Text = _goodsInfoPartsValue.HasFlag(GoodsInfoPartFlags.giLicensing) ? _valueOn : _valueOff;
                    break;
                
                case Resource.Id.optGoodSafetyCertLayout:
                    if (_goodsInfoPartsValue.HasFlag(GoodsInfoPartFlags.giSafetyCertificate))
                    {
                        _goodsInfoPartsValue &= ~GoodsInfoPartFlags.giSafetyCertificate;
                    }
                    else
                    {
                        _goodsInfoPartsValue ^= GoodsInfoPartFlags.giSafetyCertificate;
                    }
                    
                    _safetyCert.Text = _goodsInfoPartsValue.HasFlag(GoodsInfoPartFlags.giSafetyCertificate) ? _valueOn : _valueOff;
                    break;
                
                case Resource.Id.optGoodOriginCertLayout:
                    if (_goodsInfoPartsValue.HasFlag(GoodsInfoPartFlags.giOriginCertificate))
                    {
                        _goodsInfoPartsValue &= ~GoodsInfoPartFlags.giOriginCertificate;
                    }
                    else
                    {
                        _goodsInfoPartsValue ^= GoodsInfoPartFlags.giOriginCertificate;
                    }
                    
                    _originCert.Text = _goodsInfoPartsValue.HasFlag(GoodsInfoPartFlags.giOriginCertificate) ? _valueOn : _valueOff;
                    break;
                
                case Resource.Id.optGoodPresentDocLayout:
                    if (_goodsInfoPartsValue.HasFlag(GoodsInfoPartFlags.giPresentDocuments))
                    {
                        _goodsInfoPartsValue &= ~GoodsInfoPartFlags.giPresentDocuments;
                    }
                    else
                    {
                        _goodsInfoPartsValue ^= GoodsInfoPartFlags.giPresentDocuments;
                    }
                    
                    _presentDocs.Text = _goodsInfoPartsValue.HasFlag(GoodsInfoPartFlags.giPresentDocuments) ? _valueOn : _valueOff;
                    break;
                
                case Resource.Id.optGoodCheckCostLayout:
                    if (_goodsInfoPartsValue.HasFlag(GoodsInfoPartFlags.giCheckingCustomsCost))
                    {
                        _goodsInfoPartsValue &= ~GoodsInfoPartFlags.giCheckingCustomsCost;
                    }
                    else
                    {
                        _goodsInfoPartsValue ^= GoodsInfoPartFlags.giCheckingCustomsCost;
                    }
                    
                    _checkCost.Text = _goodsInfoPartsValue.HasFlag(GoodsInfoPartFlags.giCheckingCustomsCost) ? _valueOn : _valueOff;
                    break;
                
                case Resource.Id.optGoodExpertOpLayout:
                    if (_goodsInfoPartsValue.HasFlag(GoodsInfoPartFlags.giExpertOperations))
                    {
                        _goodsInfoPartsValue &= ~GoodsInfoPartFlags.giExpertOperations;
                    }
                    else
                    {
                        _goodsInfoPartsValue ^= GoodsInfoPartFlags.giExpertOperations;
                    }
                    
                    _expertOp.Text = _goodsInfoPartsValue.HasFlag(GoodsInfoPartFlags.giExpertOperations) ? _valueOn : _valueOff;
                    break;
                
                case Resource.Id.optGoodSpecRequirementsLayout:
                    if (_goodsInfoPartsValue.HasFlag(GoodsInfoPartFlags.giSpecialGoodsRequirements))
                    {
                        _goodsInfoPartsValue &= ~GoodsInfoPartFlags.giSpecialGoodsRequirements;
                    }
                    else
                    {
                        _goodsInfoPartsValue ^= GoodsInfoPartFlags.giSpecialGoodsRequirements;
                    }
                    
                    _specRequirements.Text = _goodsInfoPartsValue.HasFlag(GoodsInfoPartFlags.giSpecialGoodsRequirements) ? _valueOn : _valueOff;
                    break;
                
                case Resource.Id.optGoodCulturalValueLayout:
                    if (_goodsInfoPartsValue.HasFlag(GoodsInfoPartFlags.giCulturalValue))
                    {
                        _goodsInfoPartsValue &= ~GoodsInfoPartFlags.giCulturalValue;
                    }
                    else
                    {
                        _goodsInfoPartsValue ^= GoodsInfoPartFlags.giCulturalValue;
                    }
                    
                    _culturalValue.Text = _goodsInfoPartsValue.HasFlag(GoodsInfoPartFlags.giCulturalValue) ? _valueOn : _valueOff;
                    break;
                
                case Resource.Id.optGoodAveragePricesLayout:
                    if (_goodsInfoPartsValue.HasFlag(GoodsInfoPartFlags.giAveragePrices))
                    {
                        _goodsInfoPartsValue &= ~GoodsInfoPartFlags.giAveragePrices;
                    }
                    else
                    {
                        _goodsInfoPartsValue ^= GoodsInfoPartFlags.giAveragePrices;
                    }
                    
                    _averagePrices.Text = _goodsInfoPartsValue.HasFlag(GoodsInfoPartFlags.giAveragePrices) ? _valueOn : _valueOff;
                    break;
                
                case Resource.Id.optGoodIntelPropsCodeLayout:
                    if (_goodsInfoPartsValue.HasFlag(GoodsInfoPartFlags.giIntelPropertyCode))
                    {
                        _goodsInfoPartsValue &= ~GoodsInfoPartFlags.giIntelPropertyCode;
                    }
                    else
                    {
                        _goodsInfoPartsValue ^= GoodsInfoPartFlags.giIntelPropertyCode;
                    }
                    
                    _intelPropsCode.Text = _goodsInfoPartsValue.HasFlag(GoodsInfoPartFlags.giIntelPropertyCode) ? _valueOn : _valueOff;
                    break;
                
                case Resource.Id.optGoodIntelPropsCommLayout:
                    if (_goodsInfoPartsValue.HasFlag(GoodsInfoPartFlags.giIntelPropertyCommon))
                    {
                        _goodsInfoPartsValue &= ~GoodsInfoPartFlags.giIntelPropertyCommon;
                    }
                    else
                    {
                        _goodsInfoPartsValue ^= GoodsInfoPartFlags.giIntelPropertyCommon;
                    }
                    
                    _intelPropsCommon.Text = _goodsInfoPartsValue.HasFlag(GoodsInfoPartFlags.giIntelPropertyCommon) ? _valueOn : _valueOff;
                    break;
                
                case Resource.Id.optGoodTaxDecisionsLayout:
                    if (_goodsInfoPartsValue.HasFlag(GoodsInfoPartFlags.giTaxonomicDecisions))
                    {
                        _goodsInfoPartsValue &= ~GoodsInfoPartFlags.giTaxonomicDecisions;
                    }
                    else
                    {
                        _goodsInfoPartsValue ^= GoodsInfoPartFlags.giTaxonomicDecisions;
                    }
                    
                    _taxDecisions.Text = _goodsInfoPartsValue.HasFlag(GoodsInfoPartFlags.giTaxonomicDecisions) ? _valueOn : _valueOff;
                    break;

                case Resource.Id.optGoodDeliveryPlacesLayout:
                    if (_goodsInfoPartsValue.HasFlag(GoodsInfoPartFlags.giDeliveryPlaces))
                    {
                        _goodsInfoPartsValue &= ~GoodsInfoPartFlags.giDeliveryPlaces;
                    }
                    else
                    {
                        _goodsInfoPartsValue ^= GoodsInfoPartFlags.giDeliveryPlaces;
                    }
                    
                    _deliveryPlaces.Text = _goodsInfoPartsValue.HasFlag(GoodsInfoPartFlags.giDeliveryPlaces) ? _valueOn : _valueOff;
                    break;
                
                case Resource.Id.optGoodPraxisCodeLayout:
                    if (_goodsInfoPartsValue.HasFlag(GoodsInfoPartFlags.giPraxisCode))
                    {
                        _goodsInfoPartsValue &= ~GoodsInfoPartFlags.giPraxisCode;
                    }
                    else
                    {
                        _goodsInfoPartsValue ^= GoodsInfoPartFlags.giPraxisCode;
                    }
                    
                    _praxisCode.Text = _goodsInfoPartsValue.HasFlag(GoodsInfoPartFlags.giPraxisCode) ? _valueOn : _valueOff;
                    break;

                case Resource.Id.optGoodGreyImportLayout:
                    if (_goodsInfoPartsValue.HasFlag(GoodsInfoPartFlags.giGreyImport))
                    {
                        _goodsInfoPartsValue &= ~GoodsInfoPartFlags.giGreyImport;
                    }
                    else
                    {
                        _goodsInfoPartsValue ^= GoodsInfoPartFlags.giGreyImport;
                    }
                    
                    _greyImport.Text = _goodsInfoPartsValue.HasFlag(GoodsInfoPartFlags.giGreyImport) ? _valueOn : _valueOff;
                    break;
                
                // Last toggle row; every case above repeats this same clear-or-add step for its
                // own flag and label.
                case Resource.Id.optGoodEcologLayout:
                    if (_goodsInfoPartsValue.HasFlag(GoodsInfoPartFlags.giEcolog))
                    {
                        _goodsInfoPartsValue &= ~GoodsInfoPartFlags.giEcolog;
                    }
                    else
                    {
                        _goodsInfoPartsValue ^= GoodsInfoPartFlags.giEcolog;
                    }
                    
                    _ecolog.Text = _goodsInfoPartsValue.HasFlag(GoodsInfoPartFlags.giEcolog) ? _valueOn : _valueOff;
                    break;
            }
        }

        /// <summary>
        /// Commits the working copy. OptionsMainFragment.Completed calls this on each page, and
        /// within this fragment it is the only place that writes Options.GoodsInfoParts.
        /// </summary>
        public override void Completed()
        {
            Options.GoodsInfoParts = _goodsInfoPartsValue;
        }
    }
}
