// Stand-in of the app's web server: access to the SQL scripts of data/, which the build embeds in
// the assembly, and a runner that executes a whole script on a SQLite connection.
using System;
using System.IO;
using System.Reflection;
using SQLite;

namespace CustomsServer
{
    internal static class DataScripts
    {
        public const string Reference = "reference.sql";
        public const string UserData = "userdata.sql";
        public const string Update = "update.sql";
        public const string BaseRates = "baserates.sql";

        public static string Read(string fileName)
        {
            var assembly = typeof(DataScripts).Assembly;
            using Stream stream = assembly.GetManifestResourceStream("CustomsServer.data." + fileName)
                ?? throw new FileNotFoundException("The server's data script is not embedded", "data/" + fileName);
            using var reader = new StreamReader(stream);
            return reader.ReadToEnd();
        }

        /// <summary>
        /// Runs every statement of the script (sqlite3_exec takes several) and throws with
        /// SQLite's message on the first failure.
        /// </summary>
        public static void Execute(SQLiteConnection connection, string fileName)
        {
            int rc = SQLitePCL.raw.sqlite3_exec(connection.Handle, Read(fileName), out string message);
            if (rc != SQLitePCL.raw.SQLITE_OK)
            {
                throw new InvalidOperationException($"data/{fileName}: SQLite error {rc}: {message}");
            }
        }
    }
}
