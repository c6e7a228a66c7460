/*
 * Binds SearchFragmentCommon's search history to the customs list: reading and writing History go
 * directly to Options.CustomsSearchHist.
 */
using System.Collections.Generic;
using ru.meldenix.customs.handbook.Common;
using static ru.meldenix.customs.handbook.Common.Options;


namespace ru.meldenix.customs.handbook.Fragments
{
	public class CustomsSearchFragment : SearchFragmentCommon
	{
		protected override List<QualifierSearchContent> History
		{
			get
			{
				return Options.CustomsSearchHist;
			}
			set
			{
                Options.CustomsSearchHist = value;
            }
		}
	}
}
