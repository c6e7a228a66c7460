/*
 * Connects the shared search fragment to Options.OkpSearchHist, so this qualifier's search history
 * is read from and written back to that list.
 */
using System.Collections.Generic;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.DataBase;
using ru.meldenix.customs.handbook.Models;


namespace ru.meldenix.customs.handbook.Fragments
{
    public class OkpSearchFragment : SearchFragmentCommon
    {
        protected override List<Options.QualifierSearchContent> History 
        { 
            get => Options.OkpSearchHist;
            set => Options.OkpSearchHist = value; 
        }
    }
}
