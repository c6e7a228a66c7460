// Stand-in of the app's web server: the settings a test or the command line gives the server.
using System;
using System.IO;

namespace CustomsServer
{
    /// <summary>
    /// How the server answers. Every property has a default, so <c>new ServerOptions()</c> serves
    /// a consistent set of files for today.
    /// </summary>
    public sealed class ServerOptions
    {
        /// <summary>
        /// The app version code that both manifests require (Versions/@VersionCode). An app whose
        /// own version code is lower refuses the install and stops its updates.
        /// </summary>
        public int VersionCode { get; set; } = 100;

        /// <summary>
        /// When set, both manifests advertise a CRC-32 that differs from their zip's, so the app
        /// must throw the downloaded archive away.
        /// </summary>
        public bool WrongCrc { get; set; }

        /// <summary>
        /// The server's date: the rate letter announces the rates of Today + 1, the daily rate
        /// page has no rows past Today + 1, and the user database ships rates up to Today. Null
        /// means DateTime.Today at the moment of use.
        /// </summary>
        public DateTime? Today { get; set; }

        /// <summary>
        /// How many days of rates, ending with Today, are added to CurrencyRates of the shipped
        /// user database (for the currencies that userdata.sql already lists). 0 adds none.
        /// </summary>
        public int RecentRateDays { get; set; } = 7;

        /// <summary>
        /// Where one line per received request goes; null keeps the server silent.
        /// </summary>
        public TextWriter Log { get; set; }

        internal DateTime CurrentDate => (Today ?? DateTime.Today).Date;
    }
}
