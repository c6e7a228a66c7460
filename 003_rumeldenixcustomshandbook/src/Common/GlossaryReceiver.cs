/*
 * Fills the shared GlossaryPages array on a thread-pool task, one page at a time and in array
 * order. RunGlossaryBackground lets at most one run go at a time, using _tokenSource under
 * _tokenLock as the marker. A continuation clears that marker and disposes the source.
 * StopGlossaryBackground cancels the current source and drops it, so a new run can start at once
 * while the old one finishes its current page. Each page's DataSet is checked and set under that
 * page's LockAccess, but the database read itself runs outside the lock.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ru.meldenix.customs.handbook.DataBase;
using static ru.meldenix.customs.handbook.Common.GlossaryCommon;

namespace ru.meldenix.customs.handbook.Common
{
    /// <summary>
    /// Reads the glossary's pages into GlossaryPages in the background, so that the glossary
    /// opens at once. A page already read is left as it is; stopping lets the page being read
    /// finish and reads no further one.
    /// </summary>
    public class GlossaryReceiver
    {
        #region Fields

        /// <summary>
        /// Guards _tokenSource, which is touched by the caller's thread and by the run's
        /// continuation.
        /// </summary>
        private readonly object _tokenLock = new object();
        /// <summary>
        /// Non-null only while a run is going and has not been stopped; null lets the next
        /// RunGlossaryBackground start.
        /// </summary>
        private CancellationTokenSource _tokenSource;

        #endregion

        #region Methods

        public void RunGlossaryBackground()
        {
            lock (_tokenLock)
            {
                if (_tokenSource != null)
                    return;
                _tokenSource = new CancellationTokenSource();
                // The local copy ties the continuation to this run's source, even if a stop and a
                // new run replace the field first.
                var tokenSource = _tokenSource;
                Task.Run(() => ReceivePages(tokenSource.Token)).ContinueWith(t =>
                {
                    lock (_tokenLock)
                    {
                        // After Stop and then Run, the field already holds the newer run's source;
                        // clearing only on a match keeps that run marked as running.
                        if (_tokenSource == tokenSource)
                            _tokenSource = null;
                    }
                    // Disposal comes only after the field no longer points at this source, so
                    // StopGlossaryBackground never cancels a disposed source.
                    tokenSource.Dispose();
                });
            }
        }

        public void StopGlossaryBackground()
        {
            lock (_tokenLock)
            {
                // Cancelling does not interrupt a page being read, because ReceivePages looks at
                // the token only between pages.
                _tokenSource?.Cancel();
                _tokenSource = null;
            }
        }

        private static void ReceivePages(CancellationToken token)
        {
            // The token is checked before each page. With four pages, a stop during page 1 still
            // lets page 1 finish, and pages 2 and 3 are skipped.
            for (var position = 0; position < GlossaryPages.Length && !token.IsCancellationRequested; position++)
            {
                var page = GlossaryPages[position];
                lock (page.LockAccess)
                {
                    // Pages already filled, by an earlier run or by the glossary screen, are
                    // skipped without a database read.
                    if (page.DataSet != null)
                        continue;
                }
                try
                {
                    // The page's position in GlossaryPages is the page number handed to the
                    // database query.
                    var dataSet = GlossaryContent.GetGlossaryQualifierAlphabeticalList(position).Select(model => new ApuGroupItem
                    {
                        Title = model.Title,
                        HasChilds = model.HasChild,
                        Name = model.Name,
                        Detail = model.DetailName,
                        Index = model.Index
                    }).ToList();
                    lock (page.LockAccess)
                    {
                        // If another reader set DataSet during the read, its list is kept and this
                        // one is dropped.
                        page.DataSet ??= dataSet;
                    }
                }
                catch (Exception e)
                {
                    // A failed page ends the whole run. Later pages stay null until a new run or
                    // the screen reads them.
                    Android.Util.Log.Warn(nameof(GlossaryReceiver), $"Glossary page {position} not read: {e.Message}");
                    return;
                }
            }
        }

        #endregion
    }
}
