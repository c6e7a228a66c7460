using System;

namespace ru.meldenix.customs.handbook.Common
{
    /// <summary>
    /// A select view model whose list is read as of a date.
    /// </summary>
    public abstract class SelectViewModelDate : SelectViewModelCommon
    {
        public DateTime DataSelectedDate { get; set; }
    }
}
