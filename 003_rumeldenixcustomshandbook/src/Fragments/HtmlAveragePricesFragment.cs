/*
 * Binds the shared HTML info fragment to HtmlAveragePricesViewModel. Select just forwards the key,
 * null by default, to that view model.
 */
using System;

using OxyPlot.Xamarin.Android;

using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.CustomsTools;
using ru.meldenix.customs.handbook.DataBase;
using ru.meldenix.customs.handbook.Utils;
using ru.meldenix.customs.handbook.ViewModels;
namespace ru.meldenix.customs.handbook.Fragments
{
    public class HtmlAveragePricesFragment : HtmlInfoFragmentCommon
    {
        protected override Type ViewModelType => typeof(HtmlAveragePricesViewModel);

        public override void Select(string key = null)
        {
            _infoModel.Select(key);
        }
    }
}
