/*
 * Binds the shared select fragment to OkpSelectViewModel, optionally passing an initially selected
 * key through to the base constructor.
 */
using System;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.ViewModels;

namespace ru.meldenix.customs.handbook.Fragments
{
    public class OkpSelectFragment : SelectFragmentCommon
    {
        protected override Type ViewModelType => typeof(OkpSelectViewModel);

        public OkpSelectFragment() : base() { }
        public OkpSelectFragment(string selectedKey) : base(selectedKey) { }
    }
}
