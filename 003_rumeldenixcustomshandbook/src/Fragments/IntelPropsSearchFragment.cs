/*
 * Gives the shared search fragment its own stored history by reading and writing
 * Options.IntelPropsSearchHist, so this qualifier keeps a separate list.
 */
using System.Collections.Generic;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.DataBase;
using ru.meldenix.customs.handbook.Models;


namespace ru.meldenix.customs.handbook.Fragments
{
    public class IntelPropsSearchFragment : SearchFragmentCommon
    {
        protected override List<Options.QualifierSearchContent> History 
        { 
            get => Options.IntelPropsSearchHist;
            set => Options.IntelPropsSearchHist = value; 
        }
    }
}
