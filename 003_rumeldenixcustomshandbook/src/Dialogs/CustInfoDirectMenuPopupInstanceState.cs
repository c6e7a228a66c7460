using System;

namespace ru.meldenix.customs.handbook.Dialogs
{
    /// <summary>
    /// State of the goods information popup that asks for a code and a date: the code typed, the
    /// position shown in the open tariff dialog, and the date.
    /// </summary>
    public class CustInfoDirectMenuPopupInstanceState : TnvedCommonMenuPopupInstanceState
    {
        public string TnvedCode { get; set; }
        public string LastPosition { get; set; }
        public DateTime CustInfoDate { get; set; }
    }
}
