// Stand-in of the app's web server: the command line that runs it until Ctrl+C, SIGTERM or the end
// of standard input.
//   CustomsServer [--port N] [--version-code N] [--wrong-crc] [--today yyyy-MM-dd] [--no-stdin]
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Threading;

namespace CustomsServer
{
    public static class Program
    {
        private const int DefaultPort = 5080;

        public static int Main(string[] args)
        {
            int port = DefaultPort;
            var options = new ServerOptions { Log = Console.Out };
            bool watchStdin = true;
            try
            {
                for (int i = 0; i < args.Length; i++)
                {
                    switch (args[i])
                    {
                        case "--port":
                            port = int.Parse(Value(args, ref i), CultureInfo.InvariantCulture);
                            break;
                        case "--version-code":
                            options.VersionCode = int.Parse(Value(args, ref i), CultureInfo.InvariantCulture);
                            break;
                        case "--wrong-crc":
                            options.WrongCrc = true;
                            break;
                        case "--today":
                            options.Today = DateTime.ParseExact(Value(args, ref i), "yyyy-MM-dd", CultureInfo.InvariantCulture);
                            break;
                        case "--no-stdin":
                            watchStdin = false;
                            break;
                        case "-h":
                        case "--help":
                            PrintUsage();
                            return 0;
                        default:
                            throw new ArgumentException($"unknown argument {args[i]}");
                    }
                }
            }
            catch (Exception error) when (error is ArgumentException || error is FormatException || error is OverflowException)
            {
                Console.Error.WriteLine(error.Message);
                PrintUsage();
                return 2;
            }

            using var stop = new ManualResetEventSlim(false);
            using CustomsServer server = CustomsServer.Start(port, options);
            Console.WriteLine(server.BaseUrl);
            Console.Error.WriteLine($"Databases and zips in {server.DataFolder}; Ctrl+C stops the server.");

            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                stop.Set();
            };
            using PosixSignalRegistration sigterm = PosixSignalRegistration.Create(PosixSignal.SIGTERM, context =>
            {
                context.Cancel = true;
                stop.Set();
            });
            if (watchStdin)
            {
                var stdinWatcher = new Thread(() =>
                {
                    try
                    {
                        while (Console.In.ReadLine() != null)
                        {
                        }
                    }
                    catch (Exception)
                    {
                    }
                    stop.Set();
                })
                {
                    IsBackground = true,
                    Name = "stdin watcher"
                };
                stdinWatcher.Start();
            }

            stop.Wait();
            return 0;
        }

        private static string Value(string[] args, ref int i)
        {
            if (i + 1 >= args.Length)
            {
                throw new ArgumentException($"{args[i]} needs a value");
            }
            return args[++i];
        }

        private static void PrintUsage()
        {
            Console.Error.WriteLine("usage: CustomsServer [--port N] [--version-code N] [--wrong-crc] [--today yyyy-MM-dd] [--no-stdin]");
            Console.Error.WriteLine($"  --port N          port on 127.0.0.1 (default {DefaultPort}; 0 = any free port)");
            Console.Error.WriteLine("  --version-code N  app version code the manifests require (default 100)");
            Console.Error.WriteLine("  --wrong-crc       advertise CRC-32 values that differ from the zips'");
            Console.Error.WriteLine("  --today DATE      the server's date for the rates (default: today)");
            Console.Error.WriteLine("  --no-stdin        keep running when standard input ends (for background runs)");
        }
    }
}
