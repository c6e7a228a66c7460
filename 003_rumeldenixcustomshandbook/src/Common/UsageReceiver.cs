/*
 * Each call sends one usage report on a thread-pool task and returns at once. Nothing is sent when
 * the callback's ValidConnection returns false. The answer counts only with a success status and a
 * body of exactly three semicolon-separated fields: an integer, a yyyyMMdd date and an integer.
 * Only then is OnReceiveMax called; any other answer is logged with its status code. All callback
 * methods run on the worker thread.
 */
using System;
using System.Globalization;
using System.Net.Http;
using System.Threading.Tasks;

namespace ru.meldenix.customs.handbook.Common
{
    /// <summary>
    /// Reports the app's use to the data server in the background and hands its answer (the
    /// server's max code, date and count) back through the callback.
    /// </summary>
    public static class UsageReceiver
    {
        /// <summary>
        /// Implemented by the caller; it decides whether a connection is worth trying and receives
        /// the parsed answer or log text.
        /// </summary>
        public interface IOnReceiveMaxCallBack
        {
            void Log(string Info);
            bool ValidConnection();
            void OnReceiveMax(int maxCode, DateTime maxDate, int maxReal);
        }

        public static void RunMaxBackground(int count, DateTime date, bool force, IOnReceiveMaxCallBack callBack)
        {
            Task.Run(() =>
            {
                if (!callBack.ValidConnection())
                    return;
                try
                {
                    using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) })
                    {
                        // The date goes as yyyyMMdd and force as 1 or 0; count is sent as given.
                        var url = $"{CommonConstants.ServerUrl}usage?count={count}&date={date:yyyyMMdd}&force={(force ? 1 : 0)}";
                        // The blocking Result waits out the 30-second timeout at most. Failures
                        // surface as an AggregateException, which is caught below.
                        var response = client.GetAsync(url).Result;
                        // The body is trimmed before splitting, so a trailing newline does not
                        // spoil the last field.
                        var answer = response.Content.ReadAsStringAsync().Result.Trim().Split(';');
                        // For example, a body "5;x;3" fails the date parse and is only logged,
                        // even with a success status.
                        if (response.IsSuccessStatusCode && answer.Length == 3
                            && int.TryParse(answer[0], out var maxCode)
                            && DateTime.TryParseExact(answer[1], "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var maxDate)
                            && int.TryParse(answer[2], out var maxReal))
                            callBack.OnReceiveMax(maxCode, maxDate, maxReal);
                        else
                            callBack.Log($"Usage report refused: {(int)response.StatusCode}");
                    }
                }
                catch (AggregateException e)
                {
                    // The inner exception usually carries the real network or timeout cause, so
                    // its message is preferred.
                    callBack.Log(e.InnerException?.Message ?? e.Message);
                }
            });
        }
    }
}
