/*
 * Connects the shared search fragment to Options.OkpD2SearchHist, so search history for this
 * qualifier is read from and saved to that list.
 */
using System.Collections.Generic;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.DataBase;
using ru.meldenix.customs.handbook.Models;


namespace ru.meldenix.customs.handbook.Fragments
{
    public class OkpD2SearchFragment : SearchFragmentCommon
    {
        protected override List<Options.QualifierSearchContent> History 
        { 
            get => Options.OkpD2SearchHist;
            set => Options.OkpD2SearchHist = value; 
        }
    }
}
