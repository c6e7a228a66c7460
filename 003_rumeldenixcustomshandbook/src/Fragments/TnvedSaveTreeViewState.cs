/*
 * Builds the saved tree position for the TNVED code tree from either a typed code or a known
 * index. A code is first resolved to an index by lookup. The record one level up then supplies the
 * parent index, level and caption. If nothing resolves, the root defaults stay in place.
 */
using System;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.DataBase;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.Utils;

namespace ru.meldenix.customs.handbook.Fragments
{
    public class TnvedSaveTreeViewState : SaveTreeViewState
    {
        /// <summary>
        /// Root index and tlNone stay as the parent when no previous-level record is found.
        /// </summary>
        public sealed override string ParentIndex { get; set; } = TnvedContent.TnvedRootIndex;
        public sealed override Enum ParentLevel { get; set; } = TnvedLevel.tlNone;

        public TnvedSaveTreeViewState(string title, string index, DateTime date)
        {
            // A non-empty title wins over the index argument, even when both are given.
            if(!string.IsNullOrEmpty(title))
                Index = FindIndex(title, date);
            else
                Index = index;
            if (!string.IsNullOrEmpty(Index))
            {
                var currentTnved = TnvedContent.GetTnvedQualifierPrevLevel(Index, date);
                if (currentTnved != null)
                {
                    ParentIndex = currentTnved.Index;
                    ParentLevel = currentTnved.Level;
                    CaptionTitle = currentTnved.Title;
                    // The caption prefers LongName and falls back to Name when LongName is empty.
                    CaptionText = !string.IsNullOrEmpty(currentTnved.LongName) ? currentTnved.LongName : currentTnved.Name;
                }
            }
        }

        string FindIndex(string title, DateTime date)
        {
            string index = TnvedContent.GetTnvedQualifierIndex(title, date);
            // An unknown numeric code is retried with its last digit dropped, down to four digits.
            // For example, "12345678" tries "1234567", then "123456", and so on to "1234". A
            // non-numeric title is looked up only once.
            if (string.IsNullOrEmpty(index) && title.IsNumber() && title.Length > 4)
                index = FindIndex(title.Substring(0, title.Length - 1), date);
            return index;
        }
    }
}
