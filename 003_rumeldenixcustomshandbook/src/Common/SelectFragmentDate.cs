using System;
using Android.OS;

namespace ru.meldenix.customs.handbook.Common
{
    /// <summary>
    /// A select fragment whose list is read as of DataSelectedDate; the concrete fragments set the
    /// date from the options of their screen.
    /// </summary>
    public abstract class SelectFragmentDate : SelectFragmentCommon
    {
        protected SelectFragmentDate()
        {
        }

        protected SelectFragmentDate(string selectedKey) : base(selectedKey)
        {
        }

        public DateTime DataSelectedDate { get; set; }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            ((SelectViewModelDate)SelectViewModel).DataSelectedDate = DataSelectedDate;
        }
    }
}
