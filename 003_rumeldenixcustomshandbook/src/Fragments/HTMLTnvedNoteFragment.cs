/*
 * Binds the shared HTML info fragment to HtmlTnvedNoteViewModel. The base class drives the
 * display, and Select passes the requested key, which defaults to null, unchanged to that view
 * model.
 */
using System;

using Android.App;
using Android.OS;
using Android.Runtime;
using AndroidX.AppCompat.Widget;

using AndroidX.Fragment.App;

using Object = Java.Lang.Object;
using Android.Views;
using Android.Widget;
using ru.meldenix.customs.handbook.Common;
using Android.Webkit;
using ru.meldenix.customs.handbook.ViewModels;
using ru.meldenix.customs.handbook.DataBase;
using Android.Text;

namespace ru.meldenix.customs.handbook.Fragments
{
    public class HtmlTnvedNoteFragment : HtmlInfoFragmentCommon
    {
        protected override Type ViewModelType => typeof(HtmlTnvedNoteViewModel);

        public override void Select(string key = null)
        {
            _infoModel.Select(key);
        }
    }
}
