/*
 * Presents goods information through HtmlGoodsInfoViewModel inside the shared HTML info fragment.
 * Select, Apply, the three Write methods and TokenSource are thin pass-throughs to that view
 * model. Callers work with the fragment while the state stays in the view model. The view model's
 * own OnDestroy is called only when the activity is finishing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using Android.App;
using Android.OS;
using Android.Runtime;

using AndroidX.Fragment.App;



using Object = Java.Lang.Object;
using Android.Views;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.ViewModels;

using Android.Content;


using OxyPlot;
using OxyPlot.Series;

using Android.Text;




using Android.Graphics;

using Android.Webkit;

using ru.meldenix.customs.handbook.CustomsTools;


using ru.meldenix.customs.handbook.DataBase;


using ru.meldenix.customs.handbook.Models;


using ru.meldenix.customs.handbook.Utils;
using OxyPlot.Xamarin.Android;
using Android.Widget;

namespace ru.meldenix.customs.handbook.Fragments
{
    public class HtmlGoodsInfoFragment : HtmlInfoFragmentCommon
    {
        protected override Type ViewModelType => typeof(HtmlGoodsInfoViewModel);

        /// <summary>
        /// Casts the base _infoModel on each access. The cast holds only while the model behind
        /// this fragment is an HtmlGoodsInfoViewModel, the type ViewModelType names.
        /// </summary>
        private HtmlGoodsInfoViewModel _goodsInfoModel => (HtmlGoodsInfoViewModel)_infoModel;

        public CancellationTokenSource TokenSource => _goodsInfoModel.TokenSource;

        public override void Select(string key = null)
        {
            _goodsInfoModel.Select(key);
        }

        public void Apply()
        {
            _goodsInfoModel.Apply();
        }

        public void WriteHistoryPaymentInfo(GenericCustomsDocumentCore historyCustomsDocument, PaymentType pt, DateTime beginDate)
        {
           _goodsInfoModel.WriteHistoryPaymentInfo(historyCustomsDocument, pt, beginDate);
        }

        public void WriteIntelPropInfo(string goodsCode)
        {
            _goodsInfoModel.WriteIntelPropInfo(goodsCode);
        }

        public void WriteDeliveryPlaces(List<DeliveryPlacesModel> deliveryPlaces, DateTime docDate, bool isImport, string countryCode)
        {
           _goodsInfoModel.WriteDeliveryPlaces(deliveryPlaces, docDate, isImport, countryCode);
        }

        /// <summary>
        /// The view model's OnDestroy runs only when the activity is finishing. A fragment
        /// destroyed for other reasons, such as a configuration change, leaves the view model
        /// intact.
        /// </summary>
        public override void OnDestroy()
        {
            if (Activity.IsFinishing)
                _goodsInfoModel.OnDestroy();

            base.OnDestroy();
        }
    }
}
