namespace ru.meldenix.customs.handbook.Dialogs
{
    /// <summary>
    /// State of the average prices popup: the code typed and the position shown in the open
    /// tariff dialog.
    /// </summary>
    public class AveragePricesMenuPopupInstanceState : TnvedCommonMenuPopupInstanceState
    {
        public string TnvedCode { get; set; }
        public string LastPosition { get; set; }
    }
}
