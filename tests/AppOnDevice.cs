using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using ru.meldenix.customs.handbook.Common;
using Srv = CustomsServer.CustomsServer;

namespace CustomsHandbook.Tests
{
    /// <summary>
    /// The app's server stand-in on a free port and a fresh data folder for the device: what a
    /// test of a job starts from.
    /// </summary>
    public sealed class AppOnDevice : IDisposable
    {
        public AppOnDevice(CustomsServer.ServerOptions options = null, string dataFolder = null)
        {
            Server = Srv.Start(0, options);
            Environment.SetEnvironmentVariable("HANDBOOK_SERVER", Server.BaseUrl);
            DataFolder = dataFolder ?? Path.Combine(Path.GetTempPath(), "handbook-device-" + Guid.NewGuid().ToString("N"));
            Device.Phone.NetworkConnected = true;
            Device.Phone.NetworkWifi = true;
            Device.Phone.Location = null;
            Device.Phone.Manufacturer = "Device";
            Device.Phone.OutsideActivities.Clear();
        }

        static string _deployedFolder;

        /// <summary>
        /// The app on a copy of a data folder in which it has deployed its databases (once a run),
        /// the app's static state as a new process has it.
        /// </summary>
        public static AppOnDevice Deployed()
        {
            if (_deployedFolder == null)
            {
                using var first = new AppOnDevice();
                first.Launch();
                first.Do("grant");
                first.WaitFor("#tnvedselect_listview", 60);
                // The first launch's usage report has its answer before the folder is copied.
                for (var end = DateTime.UtcNow.AddSeconds(10); Options.MaxInfoForce && DateTime.UtcNow < end;)
                    Device.Phone.RunLooper(0.2);
                _deployedFolder = first.DataFolder;
            }
            var app = new AppOnDevice(dataFolder: Path.Combine(Path.GetTempPath(), "handbook-device-" + Guid.NewGuid().ToString("N")));
            foreach (var file in Directory.GetFiles(_deployedFolder, "*", SearchOption.AllDirectories))
            {
                var copy = Path.Combine(app.DataFolder, Path.GetRelativePath(_deployedFolder, file));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
            Options.TnvedViewDate = DateTime.Today;
            Options.CustomsViewDate = Options.BanksViewDate = Options.CountriesViewDate = Options.MeasureUnitsViewDate = Options.IntelPropsViewDate = Options.UserCurrenciesViewDate = DateTime.Today;
            Options.CurrencyCalcDate = DateTime.MinValue;
            foreach (var page in GlossaryCommon.GlossaryPages)
                page.DataSet = null;
            return app;
        }

        /// <summary>Starts the app (with a text handed by another app) and waits for its first screen.</summary>
        public string Start(string extraText = null, string screen = "#tnvedselect_listview")
        {
            Device.Phone.LaunchApp(App, DataFolder, extraText);
            return WaitFor(screen);
        }

        public Srv Server { get; }
        public string DataFolder { get; }

        public static System.Reflection.Assembly App => typeof(ApplicationCommon).Assembly;

        /// <summary>Starts the app as the device does and lets its first work run.</summary>
        public string Launch()
        {
            Device.Phone.LaunchApp(App, DataFolder);
            return Device.Phone.Screen();
        }

        /// <summary>The row of a list on the screen that is drawn as the selected one, or -1.</summary>
        public static int SelectedRow(string listId)
        {
            var list = (Android.Widget.ListView)Device.Phone.FindView(listId);
            var index = list.RowViews.ToList().FindIndex(r => r.Background?.ResourceName == "drawable/list_background_state_selected");
            return index < 0 ? -1 : list.FirstVisiblePosition + index;
        }

        /// <summary>One input, then what the screen shows.</summary>
        public string Do(string command)
        {
            Device.Phone.Execute(command);
            return Device.Phone.Screen();
        }

        /// <summary>Lets background work run until the screen shows the text, at most for the time.</summary>
        public string WaitFor(string text, double seconds = 30)
        {
            var end = DateTime.UtcNow.AddSeconds(seconds);
            string screen;
            do
            {
                Device.Phone.RunLooper(1);
                screen = Device.Phone.Screen();
            }
            while (!screen.Contains(text) && DateTime.UtcNow < end);
            return screen;
        }

        /// <summary>
        /// Starts the app again in a process of its own, as after the phone closed it, runs the
        /// commands in it and returns the screens it showed.
        /// </summary>
        public string Restart(params string[] commands)
        {
            var output = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
            var start = Path.Combine(output.Parent.Parent.Parent.Parent.FullName, "start", "bin", output.Parent.Name, output.Name, "start.dll");
            var info = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
            info.ArgumentList.Add(start);
            info.ArgumentList.Add("--data");
            info.ArgumentList.Add(DataFolder);
            using var process = Process.Start(info);
            process.StandardInput.Write(string.Join("\n", commands.Append("quit")) + "\n");
            process.StandardInput.Close();
            var screens = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return screens;
        }

        public void Dispose()
        {
            Server.Dispose();
        }
    }
}
