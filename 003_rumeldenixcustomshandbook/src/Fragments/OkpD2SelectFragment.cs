/*
 * Binds the shared select fragment to OkpD2SelectViewModel; one constructor passes an initially
 * selected key to the base, the other passes none.
 */
using System;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.ViewModels;

namespace ru.meldenix.customs.handbook.Fragments
{
    public class OkpD2SelectFragment : SelectFragmentCommon
    {
        protected override Type ViewModelType => typeof(OkpD2SelectViewModel);

        public OkpD2SelectFragment() : base() { }
        public OkpD2SelectFragment(string selectedKey) : base(selectedKey) { }
    }
}
