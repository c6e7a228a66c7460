// Stand-in for Android.Net of Mono.Android: the network state that the device reports (settable
// on the device), and URIs.
using System;
using Android.Runtime;

namespace Android.Net
{
    /// <summary>
    /// Imitates Android network, telephony and location classes by reading the simulated phone's
    /// state on Device.Phone: connection, Wi-Fi versus cellular, and last location fix.
    /// </summary>
    public enum TransportType
    {
        Cellular = 0,
        Wifi = 1,
    }

    public enum NetCapability
    {
        Internet = 12,
    }

    public enum ConnectivityType
    {
        Mobile = 0,
        Wifi = 1,
    }

    [Register("android/net/Network", DoNotGenerateAcw = true)]
    public class Network : Java.Lang.Object
    {
        internal Network(bool wifi) { IsWifi = wifi; }
        internal bool IsWifi { get; }
    }

    [Register("android/net/NetworkCapabilities", DoNotGenerateAcw = true)]
    public sealed class NetworkCapabilities : Java.Lang.Object
    {
        readonly Network _network;

        internal NetworkCapabilities(Network network) { _network = network; }

        public bool HasTransport(TransportType transport) => transport == (_network.IsWifi ? TransportType.Wifi : TransportType.Cellular);
    }

    [Register("android/net/NetworkInfo", DoNotGenerateAcw = true)]
    public class NetworkInfo : Java.Lang.Object
    {
        internal NetworkInfo(bool wifi) { Type = wifi ? ConnectivityType.Wifi : ConnectivityType.Mobile; }

        public ConnectivityType Type { get; }
        /// <summary>
        /// Fixed true here; on Android it reports the network's actual state.
        /// </summary>
        public bool IsConnected => true;
    }

    [Register("android/net/LinkProperties", DoNotGenerateAcw = true)]
    public sealed class LinkProperties : Java.Lang.Object
    {
    }

    [Register("android/net/NetworkRequest", DoNotGenerateAcw = true)]
    public class NetworkRequest : Java.Lang.Object
    {
        public class Builder : Java.Lang.Object
        {
            public Builder AddCapability(NetCapability capability) => this;
            public Builder AddTransportType(TransportType transport) => this;
            public NetworkRequest Build() => new NetworkRequest();
        }
    }

    [Register("android/net/ConnectivityManager", DoNotGenerateAcw = true)]
    public class ConnectivityManager : Java.Lang.Object
    {
        public class NetworkCallback : Java.Lang.Object
        {
            public virtual void OnAvailable(Network network) { }
            public virtual void OnCapabilitiesChanged(Network network, NetworkCapabilities networkCapabilities) { }
            public virtual void OnLinkPropertiesChanged(Network network, LinkProperties linkProperties) { }
            public virtual void OnLosing(Network network, int maxMsToLive) { }
            public virtual void OnLost(Network network) { }
        }

        internal ConnectivityManager() { }

        public Network ActiveNetwork => Device.Phone.NetworkConnected ? new Network(Device.Phone.NetworkWifi) : null;

        public NetworkInfo ActiveNetworkInfo => Device.Phone.NetworkConnected ? new NetworkInfo(Device.Phone.NetworkWifi) : null;

        public NetworkCapabilities GetNetworkCapabilities(Network network) => network == null ? null : new NetworkCapabilities(network);

        /// <summary>
        /// The request is ignored, so the callback gets every network Device.Phone reports; Android
        /// matches networks to the request.
        /// </summary>
        public void RequestNetwork(NetworkRequest request, NetworkCallback callback) => Device.Phone.AddNetworkCallback(callback);

        public void UnregisterNetworkCallback(NetworkCallback callback) => Device.Phone.RemoveNetworkCallback(callback);
    }

    [Register("android/net/Uri", DoNotGenerateAcw = true)]
    public sealed class Uri : Java.Lang.Object
    {
        readonly string _text;

        Uri(string text) { _text = text; }

        public static Uri Parse(string text) => new Uri(text);

        public string Scheme => _text.Contains(':') ? _text.Substring(0, _text.IndexOf(':')) : null;

        public override string ToString() => _text;
    }
}

namespace Android.Telephony
{
    public enum NetworkType
    {
        Unknown = 0, Gprs = 1, Edge = 2, Umts = 3, Cdma = 4, Evdo0 = 5, EvdoA = 6, OneXrtt = 7, Hsdpa = 8, Hsupa = 9,
        Hspa = 10, Iden = 11, EvdoB = 12, Lte = 13, Ehrpd = 14, Hspap = 15,
    }

    [Register("android/telephony/TelephonyManager", DoNotGenerateAcw = true)]
    public class TelephonyManager : Java.Lang.Object
    {
        internal TelephonyManager() { }

        public static TelephonyManager FromContext(Android.Content.Context context) => new TelephonyManager();

        /// <summary>
        /// Roaming and country codes are fixed here, and any cellular connection reports Lte;
        /// Android reads these from the SIM and network.
        /// </summary>
        public bool IsNetworkRoaming => false;
        public NetworkType NetworkType => Device.Phone.NetworkConnected && !Device.Phone.NetworkWifi ? NetworkType.Lte : NetworkType.Unknown;
        public NetworkType DataNetworkType => NetworkType;
        public string NetworkCountryIso => "ru";
        public string SimCountryIso => "ru";
    }
}

namespace Android.Locations
{
    [Register("android/location/Location", DoNotGenerateAcw = true)]
    public class Location : Java.Lang.Object
    {
        public Location(string provider) { Provider = provider; }

        public string Provider { get; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public long Time { get; set; }
    }

    [Register("android/location/LocationManager", DoNotGenerateAcw = true)]
    public class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";
        public const string NetworkProvider = "network";

        internal LocationManager() { }

        /// <summary>The device's last fix, the same from either provider.</summary>
        public Location GetLastKnownLocation(string provider)
        {
            var fix = Device.Phone.Location;
            return fix == null ? null : new Location(provider) { Latitude = fix.Value.latitude, Longitude = fix.Value.longitude, Time = fix.Value.time };
        }

        /// <summary>
        /// Ignores the provider and is true only when a fix exists; Android reports whether that
        /// provider is turned on.
        /// </summary>
        public bool IsProviderEnabled(string provider) => Device.Phone.Location != null;
    }
}

namespace Android.Annotation
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class TargetApiAttribute : Attribute
    {
        public TargetApiAttribute() { }
        public TargetApiAttribute(int value) { Value = value; }
        public int Value { get; set; }
    }
}

namespace Javax.Net.Ssl
{
    [Register("javax/net/ssl/HttpsURLConnection", DoNotGenerateAcw = true)]
    public class HttpsURLConnection : Java.Net.HttpURLConnection
    {
        internal HttpsURLConnection(Java.Net.URL url) : base(url) { }
    }
}
