// Stand-in for Java.Net of Mono.Android: URL connections made for real through .NET's HTTP.
using System;
using System.Net.Http;
using Android.Runtime;

namespace Java.Net
{
    public enum HttpStatus
    {
        Ok = 200,
        Accepted = 202,
        NotFound = 404,
    }

    [Register("java/net/UnknownHostException", DoNotGenerateAcw = true)]
    public class UnknownHostException : Java.IO.IOException
    {
        public UnknownHostException(string message) : base(message) { }
    }

    [Register("java/net/URL", DoNotGenerateAcw = true)]
    public sealed class URL : Java.Lang.Object
    {
        public URL(string spec)
        {
            // Any absolute URI passes here, so a scheme Java has no handler for, which Java
            // rejects with MalformedURLException, gets an HttpURLConnection below.
            if (!System.Uri.TryCreate(spec, UriKind.Absolute, out var uri))
                throw new MalformedURLException(spec);
            Uri = uri;
        }

        internal System.Uri Uri { get; }

        public URLConnection OpenConnection() =>
            Uri.Scheme == "https" ? new Javax.Net.Ssl.HttpsURLConnection(this) : new HttpURLConnection(this);

        public override string ToString() => Uri.ToString();
    }

    [Register("java/net/MalformedURLException", DoNotGenerateAcw = true)]
    public class MalformedURLException : Java.IO.IOException
    {
        public MalformedURLException(string message) : base(message) { }
    }

    [Register("java/net/URLConnection", DoNotGenerateAcw = true)]
    public abstract class URLConnection : Java.Lang.Object
    {
        protected URLConnection(URL url) { Url = url; }

        public URL Url { get; }

        /// <summary>The response's Content-Length, or -1 when it sends none; connects on first use.</summary>
        public abstract int ContentLength { get; }
    }

    [Register("java/net/HttpURLConnection", DoNotGenerateAcw = true)]
    public class HttpURLConnection : URLConnection
    {
        static readonly HttpClient _client = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };
        HttpResponseMessage _response;

        internal HttpURLConnection(URL url) : base(url) { }

        HttpResponseMessage Response
        {
            get
            {
                if (_response != null)
                    return _response;
                try
                {
                    return _response = _client.Send(new HttpRequestMessage(HttpMethod.Get, Url.Uri), HttpCompletionOption.ResponseHeadersRead);
                }
                catch (HttpRequestException e) when (e.InnerException is System.Net.Sockets.SocketException socket
                    && socket.SocketErrorCode == System.Net.Sockets.SocketError.HostNotFound)
                {
                    throw new UnknownHostException(Url.Uri.Host);
                }
                catch (Exception e) when (e is HttpRequestException || e is System.Threading.Tasks.TaskCanceledException)
                {
                    throw new Java.IO.IOException(e.Message, e);
                }
            }
        }

        /// <summary>
        /// A length above int.MaxValue gives int.MaxValue here; Java's getContentLength gives -1.
        /// </summary>
        public override int ContentLength => Response.Content.Headers.ContentLength is long length ? (int)Math.Min(length, int.MaxValue) : -1;

        public HttpStatus ResponseCode => (HttpStatus)(int)Response.StatusCode;

        public void Disconnect() => _response?.Dispose();
    }

}
