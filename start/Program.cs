// Plays the host's part: launches the app on the device (its data in the folder given with
// --data, ./device-data by default; with --text, as another app starts it with that text) and
// passes it the commands typed on standard input, one a line, showing the device's screen after
// each.
using System;
using System.IO;

namespace Start
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var dataFolder = "device-data";
            string text = null;
            for (int i = 0; i + 1 < args.Length; i++)
                if (args[i] == "--data")
                    dataFolder = args[i + 1];
                else if (args[i] == "--text")
                    text = args[i + 1];
            var app = typeof(ru.meldenix.customs.handbook.Resource).Assembly;
            Device.Phone.LaunchApp(app, Path.GetFullPath(dataFolder), text);
            Console.WriteLine(Device.Phone.Screen());
            Console.WriteLine("commands: " + Device.Phone.Help);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                try
                {
                    if (!Device.Phone.Execute(line))
                        break;
                }
                catch (Exception e) when (e is ArgumentException || e is InvalidOperationException || e is FormatException)
                {
                    Console.WriteLine("! " + e.Message);
                }
                Console.WriteLine(Device.Phone.Screen());
                if (Device.Phone.TopActivity == null || Device.Phone.Killed)
                    break;
            }
            return 0;
        }
    }
}
