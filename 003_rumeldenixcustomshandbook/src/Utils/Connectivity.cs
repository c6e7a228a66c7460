/*
 * Wraps the Android connectivity and telephony services so callers can ask whether the device is
 * online, over which transport, whether the link is fast, and whether it is roaming. On API 23 and
 * up it keeps a snapshot of the active Network. That snapshot changes only through UpdateNetwork
 * or the Network setter, for example from an INetworkObserver fed by SimpleNetworkCallback once
 * RequestNetworkCallback has registered it. Below API 23 it reads a single NetworkInfo in the
 * constructor instead. IsHostReachable is a separate static check that opens a URL connection and
 * reads its headers.
 */
using Android.Annotation;
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Telephony;

using Javax.Net.Ssl;

using System;

using JavaException = Java.Lang.Exception;
using IOException = Java.IO.IOException;
using URL = Java.Net.URL;
using UnknownHostException = Java.Net.UnknownHostException;
using URLConnection = Java.Net.URLConnection;

namespace ru.meldenix.customs.handbook.Utils
{
    /// <summary>
    /// Every answer comes from the managers captured at construction plus one snapshot of the
    /// network; call Dispose when done to release the snapshot's Java handles.
    /// </summary>
    internal class Connectivity : IDisposable
    {
        private readonly ConnectivityManager _connMgr;
        private readonly TelephonyManager _teleMan;
        /// <summary>
        /// Filled only below API 23, once, in the constructor; it is not refreshed later.
        /// </summary>
        private NetworkInfo _netInfo;
        /// <summary>
        /// Filled only on API 23 and up; it stays as captured until UpdateNetwork or the setter
        /// replaces it, so readings can lag behind real changes.
        /// </summary>
        private Network _network;

        public Connectivity(Context context)
        {
            _connMgr = (ConnectivityManager)context.GetSystemService(Context.ConnectivityService);
            _teleMan = TelephonyManager.FromContext(context);
            if ((int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.M)
            {
                // A null ActiveNetwork, meaning no default network, leaves the snapshot null, and
                // every transport check then returns false.
                _network = _connMgr.ActiveNetwork;
            }
            else
            {
                _netInfo = _connMgr.ActiveNetworkInfo;
            }
        }

        /// <summary>
        /// Always null on API 23 and up, because the constructor fills only _network there.
        /// </summary>
        public NetworkInfo NetworkInfo => _netInfo;

        [TargetApi(Value = 23)]
        public Network Network
        {
            get => _network;
            set => _network = value;
        }

        public bool IsConnected
        {
            get
            {
                if ((int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.M)
                {
                    // Only Wi-Fi and cellular count as connected, so a network with neither
                    // transport, such as Ethernet, reports false.
                    return IsWifi || IsMobile;
                }
                // A null NetworkInfo, meaning no active network when the object was built, counts
                // as disconnected.
                return _netInfo != null && _netInfo.IsConnected;
            }
        }

        public bool IsConnectedWifi => IsConnected && IsWifi;

        public bool IsConnectedMobile => IsConnected && IsMobile;

        public bool IsRoaming => _teleMan != null && _teleMan.IsNetworkRoaming;

        private bool IsWifi
        {
            get
            {
                if ((int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.M)
                {
                    // GetNetworkCapabilities can return null for a network that has gone away; the
                    // null-conditional call plus "== true" turns that into false instead of
                    // throwing.
                    return _network != null && _connMgr.GetNetworkCapabilities(_network)?.HasTransport(TransportType.Wifi) == true;
                }
                // The older path compares the legacy connection type of the snapshot taken in the
                // constructor.
                return _netInfo.Type == ConnectivityType.Wifi;
            }
        }

        private bool IsMobile
        {
            get
            {
                if ((int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.M)
                {
                    return _network != null && _connMgr.GetNetworkCapabilities(_network)?.HasTransport(TransportType.Cellular) == true;
                }
                return _netInfo.Type == ConnectivityType.Mobile;
            }
        }

        public bool IsConnectedFast => IsConnected && IsConnectionFast;

        [TargetApi(Value = 23)]
        public void UpdateNetwork()
        {
            // Goes through the public setter, so this works the same as a caller assigning Network
            // directly.
            Network = _connMgr.ActiveNetwork;
        }

        private bool IsConnectionFast
        {
            get
            {
                // Wi-Fi counts as fast whatever its real speed.
                if (IsWifi)
                {
                    return true;
                }
                if (IsMobile)
                {
                    // On API 29 and below the code reads NetworkType, and on later versions
                    // DataNetworkType, which reports the type of the data connection.
                    NetworkType networkType = (int)Build.VERSION.SdkInt <= 29 ? _teleMan.NetworkType : _teleMan.DataNetworkType;
                    switch (networkType)
                    {
                        case NetworkType.Cdma:
                        case NetworkType.Edge:
                        case NetworkType.Gprs:
                        case NetworkType.Iden:
                        case NetworkType.OneXrtt:
                        case NetworkType.Unknown:
                        // The default sits with the 2G cases, so any type not listed in the true
                        // group, including any added later, reports slow.
                        default:
                            return false;
                        case NetworkType.Evdo0:
                        case NetworkType.EvdoA:
                        case NetworkType.EvdoB:
                        case NetworkType.Hsdpa:
                        case NetworkType.Hspa:
                        case NetworkType.Hspap:
                        case NetworkType.Hsupa:
                        case NetworkType.Umts:
                        case NetworkType.Ehrpd:
                        case NetworkType.Lte:
                            // The 3G family (EVDO, HSPA variants, UMTS, eHRPD) and LTE count as
                            // fast.
                            return true;
                    }
                }
                return false;
            }
        }

        public void Dispose()
        {
            // Disposes only the Java peers of the snapshots; the two system managers are left
            // alone.
            _netInfo?.Dispose();
            _network?.Dispose();
        }

        [TargetApi(Value = 23)]
        public void RequestNetworkCallback(ConnectivityManager.NetworkCallback networkCallback)
        {
            NetworkRequest.Builder builder = new NetworkRequest.Builder();
            // Several AddTransportType calls mean either Wi-Fi or cellular will match, and the
            // network must also offer Internet capability.
            builder.AddCapability(NetCapability.Internet).AddTransportType(TransportType.Wifi).AddTransportType(TransportType.Cellular);
            // The callback stays registered until ReleaseNetworkCallback is called with this same
            // instance.
            _connMgr.RequestNetwork(builder.Build(), networkCallback);
        }

        [TargetApi(Value = 23)]
        public void ReleaseNetworkCallback(ConnectivityManager.NetworkCallback networkCallback)
        {
            // The argument must be the same instance passed to RequestNetworkCallback.
            _connMgr.UnregisterNetworkCallback(networkCallback);
        }

        /// <summary>
        /// The host must be a full URL with a scheme, because the Java URL parser gets it as is;
        /// null or empty input returns false at once.
        /// </summary>
        public static bool IsHostReachable(string host)
        {
            if (string.IsNullOrEmpty(host))
            {
                return false;
            }
            bool success = true;
            try
            {
#pragma warning disable CA1416 // Проверка совместимости платформы
                URLConnection urlConnection = new URL(host).OpenConnection();
                // Reading ContentLength opens the connection and fetches the headers. If the
                // length is known, the host counts as reachable with no check of the status code.
                if (urlConnection.ContentLength == -1)
                {
#pragma warning disable CA1416, CA1422 // Проверка совместимости платформы
                    if (urlConnection is Java.Net.HttpURLConnection httpURLConnection)
                    {
                        // With no length header, an HTTP connection passes only on status 200 or
                        // 202.
                        if (httpURLConnection.ResponseCode != Java.Net.HttpStatus.Ok && httpURLConnection.ResponseCode != Java.Net.HttpStatus.Accepted)
                        {
                            success = false;
                        }
                    }
                    else
                    {
                        // A connection that is not HTTP and gives no length is treated as
                        // unreachable.
                        success = false;
                    }
#pragma warning restore CA1416, CA1422 // Проверка совместимости платформы
                }
#pragma warning restore CA1416 // Проверка совместимости платформы
            }
            catch (UnknownHostException)
            {
                // An unresolved name or any Java I/O failure gives false; other exception types
                // are not caught here and reach the caller.
                success = false;
            }
            catch (IOException)
            {
                success = false;
            }
            return success;
        }


        /// <summary>
        /// Adapts the system NetworkCallback to INetworkObserver, so observers see only "connected
        /// with this network" or "disconnected".
        /// </summary>
        [TargetApi(Value = 23)]
        public class SimpleNetworkCallback : ConnectivityManager.NetworkCallback
        {
            private readonly INetworkObserver _observer;
            public SimpleNetworkCallback(INetworkObserver observer)
            {
                _observer = observer;
            }

            public override void OnAvailable(Network network)
            {
                // Availability, capability changes and link changes all become connect events, so
                // one network can reach the observer several times in a row.
                OnNetworkChanged(network);
            }

            public override void OnCapabilitiesChanged(Network network, NetworkCapabilities networkCapabilities)
            {
                OnNetworkChanged(network);
            }

            public override void OnLinkPropertiesChanged(Network network, LinkProperties linkProperties)
            {
                OnNetworkChanged(network);
            }

            /// <summary>
            /// A network that is about to be lost raises nothing; only OnLost reports a disconnect.
            /// </summary>
            public override void OnLosing(Network network, int maxMsToLive) { }

            public override void OnLost(Network network)
            {
                _observer.OnNetworkDisconnect();
            }

            private void OnNetworkChanged(Network network)
            {
                _observer.OnNetworkConnect(network);
            }
        }

        /// <summary>
        /// Implemented by whatever receives network events from SimpleNetworkCallback, usually to
        /// pass the new Network into the Network setter.
        /// </summary>
        [TargetApi(Value = 23)]
        public interface INetworkObserver
        {
            void OnNetworkConnect(Network network);
            void OnNetworkDisconnect();
        }

    }
}
