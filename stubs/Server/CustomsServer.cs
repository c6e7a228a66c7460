// Stand-in of the app's web server: an HTTP server on 127.0.0.1 that publishes the database
// deploy files (selectors, install manifest, zip), the database update (manifest and zip) and the
// currency rates (letter and daily page), and answers the app's usage reports. Tests run it
// in-process; Program runs it from the command line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace CustomsServer
{
    public sealed class CustomsServer : IDisposable
    {
        private const int StartAttempts = 10;

        /// <summary>
        /// A file of the catalog: its content is made on each request, so the rate letter follows
        /// the server's date.
        /// </summary>
        private sealed class PublishedFile
        {
            public string ContentType { get; init; }

            public Func<byte[]> Content { get; init; }
        }

        private readonly ServerOptions _options;
        private readonly TextWriter _log;
        private readonly Dictionary<string, PublishedFile> _catalog = new Dictionary<string, PublishedFile>(StringComparer.Ordinal);
        private readonly List<string> _requests = new List<string>();
        private readonly object _requestsLock = new object();
        private readonly object _usageLock = new object();
        private int _usageReports;
        private int _usageMaxCount;
        private DateTime _usageMaxDate;
        private RateTable _rates;
        private DataPackage _data;
        private string _folder;
        private HttpListener _listener;
        private Task _acceptLoop;
        private volatile bool _stopping;
        private int _disposed;

        private CustomsServer(ServerOptions options)
        {
            _options = options;
            // Handlers write from several threads; a caller's writer need not be thread-safe.
            _log = options.Log == null ? null : TextWriter.Synchronized(options.Log);
        }

        /// <summary>
        /// Builds the databases and zips in a new temporary folder, then listens on
        /// 127.0.0.1:port (a free port when port is 0).
        /// </summary>
        public static CustomsServer Start(int port = 0, ServerOptions options = null)
        {
            var server = new CustomsServer(options ?? new ServerOptions());
            try
            {
                server.Prepare();
                server.Listen(port);
            }
            catch
            {
                server.Dispose();
                throw;
            }
            return server;
        }

        /// <summary>
        /// "http://127.0.0.1:PORT/"; a download URL is BaseUrl + fragment.
        /// </summary>
        public string BaseUrl { get; private set; }

        public int Port { get; private set; }

        /// <summary>
        /// Path and query of every request received, in order, as sent (e.g.
        /// "/lbtac8hk3k6itugl1stve/selector.txt?isxpifn8wb97vp58piqkyem57", "/" for the
        /// reachability test). The list is a copy taken when read.
        /// </summary>
        public IReadOnlyList<string> Requests
        {
            get
            {
                lock (_requestsLock)
                {
                    return _requests.ToArray();
                }
            }
        }

        /// <summary>
        /// The folder holding CustomsReference.DB, UserData.DB, Update.DB and the two zips as
        /// served; it is deleted by Dispose.
        /// </summary>
        public string DataFolder => _data?.Folder;

        /// <summary>
        /// The CRC-32 of CustomsReference.zip (the install manifest advertises another value when
        /// ServerOptions.WrongCrc is set).
        /// </summary>
        public uint InstallZipCrc => _data.InstallZipCrc;

        public uint UpdateZipCrc => _data.UpdateZipCrc;

        public RateTable Rates => _rates;

        public ServerOptions Options => _options;

        private void Prepare()
        {
            _rates = RateTable.Load();
            _folder = Path.Combine(Path.GetTempPath(), "CustomsServer-" + Guid.NewGuid().ToString("N"));
            _data = DataPackage.Build(_folder, _rates, _options.CurrentDate, _options.RecentRateDays);

            string selector = ManifestLine(Fragments.InstallManifest);
            Publish(Fragments.Selector, "text/plain; charset=utf-8", () => Utf8(selector));
            Publish(Fragments.SelectorBackup, "text/plain; charset=utf-8", () => Utf8(selector));
            Publish(Fragments.InstallManifest, "text/xml; charset=utf-8", () => Utf8(
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>"
                + $"<Root><Versions VersionCode=\"{_options.VersionCode.ToString(CultureInfo.InvariantCulture)}\"/>"
                + $"<Install Path=\"{Fragments.InstallZip}\" Crc=\"{AdvertisedCrc(_data.InstallZipCrc)}\"/></Root>"));
            Publish(Fragments.InstallZip, "application/zip", () => _data.InstallZip);
            Publish(Fragments.UpdateManifest, "text/xml; charset=utf-8", () => Utf8(
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>"
                + $"<Root><Versions VersionCode=\"{_options.VersionCode.ToString(CultureInfo.InvariantCulture)}\" DataBaseVersion=\"{Fragments.UpdateDataBaseVersion}\"/>"
                + $"<File Path=\"{Fragments.UpdateZip}\" Crc=\"{AdvertisedCrc(_data.UpdateZipCrc)}\"/></Root>"));
            Publish(Fragments.UpdateZip, "application/zip", () => _data.UpdateZip);
            Publish(Fragments.RateLetter, "text/plain; charset=utf-8", () => Utf8(RatePages.Letter(_rates, _options.CurrentDate)));
        }

        private static string ManifestLine(string fragment) => fragment + "\r\n";

        private string AdvertisedCrc(uint crc)
        {
            // Any other value makes the app's check fail; flipping the low bit never gives 0,
            // which the app would take for "no check", unless the CRC is 1.
            uint advertised = _options.WrongCrc ? (crc == 1 ? 2u : crc ^ 1u) : crc;
            return advertised.ToString(CultureInfo.InvariantCulture);
        }

        private static byte[] Utf8(string text) => new UTF8Encoding(false).GetBytes(text);

        private void Publish(string fragment, string contentType, Func<byte[]> content)
        {
            _catalog[fragment] = new PublishedFile { ContentType = contentType, Content = content };
        }

        private void Listen(int port)
        {
            for (int attempt = 1; ; attempt++)
            {
                int candidate = port != 0 ? port : FreePort();
                var listener = new HttpListener();
                listener.Prefixes.Add($"http://127.0.0.1:{candidate}/");
                try
                {
                    listener.Start();
                }
                catch (HttpListenerException) when (port == 0 && attempt < StartAttempts)
                {
                    // Another process took the port between the probe and the start.
                    listener.Close();
                    continue;
                }
                catch
                {
                    listener.Close();
                    throw;
                }
                _listener = listener;
                Port = candidate;
                BaseUrl = $"http://127.0.0.1:{candidate}/";
                _acceptLoop = Task.Run(AcceptLoopAsync);
                return;
            }
        }

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            try
            {
                return ((IPEndPoint)probe.LocalEndpoint).Port;
            }
            finally
            {
                probe.Stop();
            }
        }

        private async Task AcceptLoopAsync()
        {
            while (!_stopping)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync().ConfigureAwait(false);
                }
                catch (Exception) when (_stopping)
                {
                    break;
                }
                catch (HttpListenerException)
                {
                    continue;
                }
                catch (ObjectDisposedException)
                {
                    break;
                }
                catch (InvalidOperationException)
                {
                    break;
                }

                string rawUrl = context.Request.RawUrl ?? "/";
                lock (_requestsLock)
                {
                    _requests.Add(rawUrl);
                }
                _log?.WriteLine($"{context.Request.HttpMethod} {rawUrl}");
                _ = Task.Run(() => Handle(context, rawUrl));
            }
        }

        private void Handle(HttpListenerContext context, string rawUrl)
        {
            try
            {
                string method = context.Request.HttpMethod;
                if (method != "GET" && method != "HEAD")
                {
                    Respond(context, 405, "text/plain; charset=utf-8", Utf8("method not allowed"));
                    return;
                }

                string fragment = rawUrl.TrimStart('/');
                int queryStart = fragment.IndexOf('?');
                string path = queryStart >= 0 ? fragment.Substring(0, queryStart) : fragment;
                string query = queryStart >= 0 ? fragment.Substring(queryStart + 1) : string.Empty;

                if (path.Length == 0)
                {
                    // Reachability test of the app (Connectivity.IsHostReachable).
                    Respond(context, 200, "text/plain; charset=utf-8", Utf8("ok"));
                }
                else if (_catalog.TryGetValue(fragment, out PublishedFile file))
                {
                    Respond(context, 200, file.ContentType, file.Content());
                }
                else if (path == Fragments.CbrDailyPath)
                {
                    AnswerDailyPage(context, query);
                }
                else if (path == Fragments.UsagePath)
                {
                    AnswerUsage(context, query);
                }
                else
                {
                    Respond(context, 404, "text/plain; charset=utf-8", Utf8("not found"));
                }
            }
            catch (Exception error)
            {
                _log?.WriteLine($"error on {rawUrl}: {error.Message}");
                try
                {
                    Respond(context, 500, "text/plain; charset=utf-8", Utf8("server error"));
                }
                catch
                {
                    // The response may already be gone (client closed, server stopping).
                }
            }
        }

        private void AnswerDailyPage(HttpListenerContext context, string query)
        {
            DateTime today = _options.CurrentDate;
            DateTime date = today;
            string dateText = QueryValue(query, "date_req");
            if (dateText != null && !RatePages.TryParseDate(dateText, out date))
            {
                Respond(context, 400, "text/plain; charset=utf-8", Utf8("date_req must be dd.MM.yyyy"));
                return;
            }
            Respond(context, 200, "text/html; charset=utf-8", Utf8(RatePages.DailyPage(_rates, date, today)));
        }

        /// <summary>
        /// Counts a usage report ("?count=N&amp;date=yyyyMMdd&amp;force=0|1") and answers with what it
        /// has counted: "reports;date of the largest count (yyyyMMdd);largest count reported".
        /// </summary>
        private void AnswerUsage(HttpListenerContext context, string query)
        {
            if (!int.TryParse(QueryValue(query, "count"), NumberStyles.None, CultureInfo.InvariantCulture, out int count)
                || !DateTime.TryParseExact(QueryValue(query, "date"), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out _))
            {
                Respond(context, 400, "text/plain; charset=utf-8", Utf8("count and date (yyyyMMdd) are required"));
                return;
            }
            string answer;
            lock (_usageLock)
            {
                _usageReports++;
                if (count >= _usageMaxCount)
                {
                    _usageMaxCount = count;
                    _usageMaxDate = _options.CurrentDate;
                }
                answer = string.Format(CultureInfo.InvariantCulture, "{0};{1:yyyyMMdd};{2}", _usageReports, _usageMaxDate, _usageMaxCount);
            }
            Respond(context, 200, "text/plain; charset=utf-8", Utf8(answer));
        }

        private static string QueryValue(string query, string name)
        {
            foreach (string pair in query.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int equals = pair.IndexOf('=');
                string key = equals >= 0 ? pair.Substring(0, equals) : pair;
                if (string.Equals(Uri.UnescapeDataString(key), name, StringComparison.OrdinalIgnoreCase))
                {
                    return equals >= 0 ? Uri.UnescapeDataString(pair.Substring(equals + 1).Replace('+', ' ')) : string.Empty;
                }
            }
            return null;
        }

        private static void Respond(HttpListenerContext context, int status, string contentType, byte[] body)
        {
            HttpListenerResponse response = context.Response;
            try
            {
                response.StatusCode = status;
                response.ContentType = contentType;
                response.ContentLength64 = body.Length;
                if (context.Request.HttpMethod != "HEAD")
                {
                    response.OutputStream.Write(body, 0, body.Length);
                }
            }
            finally
            {
                response.Close();
            }
        }

        public void Dispose()
        {
            if (Interlocked.Exchange(ref _disposed, 1) != 0)
            {
                return;
            }
            _stopping = true;
            if (_listener != null)
            {
                try
                {
                    _listener.Stop();
                    _listener.Close();
                }
                catch (ObjectDisposedException)
                {
                }
                try
                {
                    _acceptLoop?.Wait(TimeSpan.FromSeconds(5));
                }
                catch (AggregateException)
                {
                }
            }
            if (_folder != null && Directory.Exists(_folder))
            {
                try
                {
                    Directory.Delete(_folder, true);
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
        }
    }
}
