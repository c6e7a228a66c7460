/*
 * Filters the in-memory country list Globals.WorldCountriesQualifier on a worker task. One method
 * returns every country valid on a date, and the other also requires a match against free-text
 * search words, checked by ValidConditional. A country is valid when its BeginDate is on or before
 * the date and its EndDate is empty or on or after it, and results are sorted by ShortName.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ru.meldenix.customs.handbook.CustomsTools;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.Utils;

namespace ru.meldenix.customs.handbook.DataBase
{
    public class WorldCountriesContent : NsiContentCommon
    {
        public static Task<List<WorldCountriesSimplifiedModel>> GetWorldCountriesQualifierListAsync(DateTime date, CancellationToken token)
        {
            return Task.Factory.StartNew<List<WorldCountriesSimplifiedModel>>(() =>
            {
                try
                {
                    // On any exception the task returns an empty list.
                    return Globals.WorldCountriesQualifier.Where(x => x.BeginDate <= date &&
                                                                (CommonUtil.Empty(x.EndDate) || x.EndDate >= date))
                      .Select(x => x).OrderBy(x => x.ShortName).ToList();
                }
                catch
                {
                    return new List<WorldCountriesSimplifiedModel>();
                }
            }, token);
        }

        /// <summary>
        /// The code is searched only when the alpha code is non-empty, as "[alpha] code", while the
        /// name text is the short name plus the note. Unless the search is case sensitive, the
        /// texts and the search value are lower-cased.
        /// </summary>
        static bool ValidConditional(string code, string alphaCode, string shortName, string note, Options.QualifierSearchContent searchContent)
        {
            string text = !string.IsNullOrEmpty(alphaCode) ? '[' + alphaCode + "] " + code : string.Empty;
            string name = shortName + ' ' + note;
            string searchValue = searchContent.SearchValue;
            if (!searchContent.CaseSensitive)
            {
                text = text.ToLower();
                name = name.ToLower();
                searchValue = searchValue.ToLower();
            }

            foreach (string item in CommonUtil.CharOne(' ', searchValue).Split(' '))
            {
                string qualityRenameCountry = CommonUtil.QualityRenameCountry(item);
                // A word matches if either text contains it, or if CommonUtil.QualityRenameCountry
                // gives a non-empty alternative that the name contains, ignoring case.
                bool internalReturn = text.Contains(item) || name.Contains(item) || (!string.IsNullOrEmpty(qualityRenameCountry) && name.Contains(qualityRenameCountry, StringComparison.OrdinalIgnoreCase));
                if (!internalReturn && searchContent.SearchMode == ComboSearchMode.AllWords) { return false; }
                else if (internalReturn && searchContent.SearchMode == ComboSearchMode.AnyWord) { return true; }
            }

            // Reaching here means AllWords matched every word, which gives true, or AnyWord
            // matched none, which gives false; any other mode also gives false.
            return searchContent.SearchMode == ComboSearchMode.AllWords;
        }

        public static Task<List<WorldCountriesSimplifiedModel>> FindWorldCountriesQualifierValueAsync(Options.QualifierSearchContent searchContent, DateTime date, CancellationTokenSource tokenSource)
        {
            return Task.Factory.StartNew<List<WorldCountriesSimplifiedModel>>(() =>
            {
                try
                {
                    return Globals.WorldCountriesQualifier.Where(x =>
                        ValidConditional(x.Code, x.AlphaCode, x.ShortName, x._Note, searchContent)
                        && x.BeginDate <= date && (CommonUtil.Empty(x.EndDate) || x.EndDate >= date))
                        .Select(x => x).OrderBy(x => x.ShortName).ToList();
                }
                catch
                {
                    // Unlike the unfiltered list, a failure here returns null rather than an empty
                    // list.
                    return null;
                }
            }, tokenSource.Token);
        }
    }
}
