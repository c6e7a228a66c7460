using System;
using System.Collections.Generic;

namespace ru.meldenix.customs.handbook.CustomsTools
{
    /// <summary>
    /// A measure unit as the rules engine knows it: the code of a rate's unit and its short name
    /// for the period it is valid.
    /// </summary>
    public class MeasureUnitsQualifierCore
    {
        public string Code { get; set; }
        public string ShortName { get; set; }
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }
    }

    /// <summary>
    /// The rules of customs payments shared by the engine and the screens.
    /// </summary>
    public static partial class CustomsRuleLibrary
    {
        /// <summary>The measure units of the reference database, loaded when it is opened.</summary>
        public static List<MeasureUnitsQualifierCore> MeasureUnitsQualifier { get; set; } = new List<MeasureUnitsQualifierCore>();
    }
}
