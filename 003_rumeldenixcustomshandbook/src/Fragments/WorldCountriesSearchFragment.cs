using System.Collections.Generic;

namespace ru.meldenix.customs.handbook.Fragments
{
  public class WorldCountriesSearchFragment
    : ru.meldenix.customs.handbook.Common.SearchFragmentCommon
  {
    /// <summary>
    /// Search history is kept in shared options, so the country search list survives across
    /// fragment instances.
    /// </summary>
    protected override List<Common.Options.QualifierSearchContent> History
    {
      get { return Common.Options.CountriesSearchHist; }
      set { Common.Options.CountriesSearchHist = value; }
    }
  }
}
