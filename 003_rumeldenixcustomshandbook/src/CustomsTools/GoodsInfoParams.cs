/*
 * Holds seven settable values: a code, a date, a measure unit code, an import flag, a country
 * code, a name and an error text.
 */
using System;
using ru.meldenix.customs.handbook;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Dialogs;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.Utils;

namespace ru.meldenix.customs.handbook.CustomsTools
{
    /// <summary>
    /// Because this is a struct, assigning or passing it copies every value, so changes made to a
    /// copy do not reach the original.
    /// </summary>
    public struct GoodsInfoParams
    {
        public string Code { get; set; }

        public DateTime Date { get; set; }

        public string MeasureUnitCode { get; set; }

        public bool IsImport { get; set; }

        public string CountryCode { get; set; }

        public string Name { get; set; }

        public string ErrorText { get; set; }
    }
}
