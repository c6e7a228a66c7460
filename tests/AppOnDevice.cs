using System;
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

        public void Dispose()
        {
            Server.Dispose();
        }
    }
}
