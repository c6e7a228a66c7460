/*
 * Supplies the shared search fragment with history kept in Options.MeasureUnitsSearchHist, which
 * is both read and replaced through this property.
 */
using System.Collections.Generic;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.DataBase;
using ru.meldenix.customs.handbook.Models;


namespace ru.meldenix.customs.handbook.Fragments
{
    public class MeasureUnitsSearchFragment : SearchFragmentCommon
    {
        protected override List<Options.QualifierSearchContent> History 
        { 
            get => Options.MeasureUnitsSearchHist;
            set => Options.MeasureUnitsSearchHist = value; 
        }
    }
}
