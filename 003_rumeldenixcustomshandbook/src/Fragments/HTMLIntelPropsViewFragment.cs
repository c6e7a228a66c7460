/*
 * Binds the shared HTML info fragment to HtmlIntelPropsViewModel. Select hands the key, which
 * defaults to null, straight to that view model and adds no logic of its own.
 */
using System;

using Android.App;
using Android.OS;
using Android.Runtime;

using AndroidX.Fragment.App;

using Object = Java.Lang.Object;
using Android.Views;
using Android.Widget;
using ru.meldenix.customs.handbook.Common;
using Android.Webkit;
using ru.meldenix.customs.handbook.ViewModels;
using ru.meldenix.customs.handbook.DataBase;


namespace ru.meldenix.customs.handbook.Fragments
{
    public class HtmlIntelPropsViewFragment : HtmlInfoFragmentCommon
    {
        protected override Type ViewModelType => typeof(HtmlIntelPropsViewModel);
        public override void Select(string key = null)
        {
            _infoModel.Select(key);
        }
    }
}
