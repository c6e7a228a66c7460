/*
 * Picks the customs qualifier tree node to reopen for a date. A non-empty code is resolved to an
 * index; otherwise the given index is used. That node's parent level then fills the parent index,
 * level and caption fields.
 */
using System;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.DataBase;
using ru.meldenix.customs.handbook.Models;

namespace ru.meldenix.customs.handbook.Fragments
{
    public class CustomsSaveTreeViewState : SaveTreeViewState
    {
        /// <summary>
        /// Root index and clNone stay in place when no index results or no parent level is found.
        /// </summary>
        public sealed override string ParentIndex { get; set; } = CustomsContent.CustomsRootIndex;
        public sealed override Enum ParentLevel { get; set; } = CustomLevel.clNone;

        public CustomsSaveTreeViewState(string code, string index, DateTime date)
        {
            if (!string.IsNullOrEmpty(code))
            {
                Index = FindIndex(code, date);
            }
            else
            {
                Index = index;
            }
            if (!String.IsNullOrEmpty(Index))
            {
                var prevLevel = CustomsContent.GetCustomsQualifierPrevLevel(Index, date);
                if (prevLevel != null)
                {
                    ParentIndex = prevLevel.Index;
                    ParentLevel = prevLevel.Level;
                    CaptionTitle = prevLevel.Title;
                    CaptionText = prevLevel.Name;
                }
            }
        }

        /// <summary>
        /// While nothing is found, retries with the last character dropped; e.g. "1000501" tries
        /// "100050" next. It stops at a code not starting with '1', including an emptied one.
        /// </summary>
        string FindIndex(string code, DateTime date)
        {
            string res = CustomsContent.GeCustomsQualifierIndex(code, date);
            if (String.IsNullOrEmpty(res) && code.StartsWith('1') &&  code != "10000000")
            {
                return FindIndex(code.Substring(0, code.Length - 1), date);
            }
            return res;
        }
    }
}
