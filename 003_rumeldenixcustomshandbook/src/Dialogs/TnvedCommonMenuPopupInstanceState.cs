/*
 * Holds the popup state shared by menu popups: open flag, import flag, country and open child
 * dialog kind.
 */
using System;

namespace ru.meldenix.customs.handbook.Dialogs
{
    public class TnvedCommonMenuPopupInstanceState
    {
        public bool IsOpened { get; set; }
        public bool IsImport { get; set; }
        public string CountryCode { get; set; }
        public Enum DialogKind { get; set; }
    }
}
