// Stand-in of the app's web server: the link fragments of the files it publishes. The app makes a
// download URL as BaseUrl + fragment, where a fragment is "<21-char id>/<file name>?<25-char key>".
namespace CustomsServer
{
    /// <summary>
    /// The published files. The two selector fragments are the ones the app holds
    /// (DBInitializer.InstallSelectorLinks); the others are the server's own choice and reach the
    /// app through the selectors and manifests, except the update manifest and the rate letter,
    /// whose fragments the app's update core must hold.
    /// </summary>
    public static class Fragments
    {
        public const string Selector = "lbtac8hk3k6itugl1stve/selector.txt?isxpifn8wb97vp58piqkyem57";

        public const string SelectorBackup = "z03sa2faarke2ld1zahbs/selector_backup.txt?3higc2hczrptmmhbu11m0fkx5";

        public const string InstallManifest = "k2v9rx7m4qt1bz8wn3hds/InstallDatabase.xml?p6f0ya3ce9lu2tj5wq8rnm1xo";

        public const string InstallZip = "f8nq2w6zt0yk4rb1mv7cx/CustomsReference.zip?e3s9gd0wq5kh7tj2nv4pz8ayb";

        public const string UpdateManifest = "h3xq9mv1tz7kc4bn0wpe2/UpdateDatabase.xml?u1q8wd3mf6zk0cv9nb2xr5t7e";

        public const string UpdateZip = "u7m3kc9xq2vt5bz0pw4hn/Update.zip?j1r6yd8fq3mw0ek5tx9cz2bvg";

        public const string RateLetter = "r5ws0cqmt8vz1nlx3jdpa/letter.txt?k7b2e9hq4m1vz6xw3ct8pfa0n";

        /// <summary>
        /// Path of the daily rate page in the layout of the Bank of Russia's page; it takes
        /// "?date_req=dd.MM.yyyy".
        /// </summary>
        public const string CbrDailyPath = "cbr/daily";

        /// <summary>
        /// Path of the usage report that the app's UsageReceiver sends.
        /// </summary>
        public const string UsagePath = "usage";

        /// <summary>
        /// The database version that the update manifest announces and Update.DB carries.
        /// </summary>
        public const string UpdateDataBaseVersion = "1.216|10.12.2026";
    }
}
