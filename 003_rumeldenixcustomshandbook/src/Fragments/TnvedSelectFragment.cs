/*
 * Selection list fragment for TNVED data, bound to TnvedSelectViewModel. Both constructors start
 * its date at Options.TnvedViewDate; the second also passes a selected key to the base class.
 */
using System;
using ru.meldenix.customs.handbook.Common;
using static ru.meldenix.customs.handbook.Common.Options;
using ru.meldenix.customs.handbook.ViewModels;

namespace ru.meldenix.customs.handbook.Fragments
{
    public class TnvedSelectFragment : SelectFragmentDate
    {
        public TnvedSelectFragment() => DataSelectedDate = Options.TnvedViewDate;
        public TnvedSelectFragment(string selectedKey) : base(selectedKey) => DataSelectedDate = Options.TnvedViewDate;
        protected override Type ViewModelType => typeof(TnvedSelectViewModel);
    }
}
