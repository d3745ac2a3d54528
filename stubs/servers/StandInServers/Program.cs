// Starts the local stand-ins of the outside servers (licence/activation server, version server, online catalogue
// search) on this machine; the program is pointed at them through POS_SERVICES_ADDRESS and POS_CATALOG_ADDRESS.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace StandInServers
{
    /// <summary>
    /// Command line: <c>StandInServers [--services-port 5080] [--catalogue-port 5081] [--last-version 1.2.3]
    /// [--version-file version.json] [--catalogue catalogue.xml]</c>; runs until Ctrl+C.
    /// </summary>
    internal static class Program
    {
        private static async Task<int> Main(string[] args)
        {
            StandInServer server;
            try
            {
                server = StandInServer.Start(args);
            }
            catch (Exception ex) when (ex is ArgumentException or FormatException or System.IO.IOException or System.Net.HttpListenerException)
            {
                Console.Error.WriteLine(ex.Message);
                return 1;
            }

            using (server)
            {
                foreach (string prefix in server.Prefixes)
                {
                    Console.WriteLine($"Listening on {prefix}");
                }

                using var stop = new CancellationTokenSource();
                Console.CancelKeyPress += (_, e) =>
                {
                    e.Cancel = true;
                    stop.Cancel();
                };
                await Task.Delay(Timeout.Infinite, stop.Token).ContinueWith(_ => { });
            }

            return 0;
        }
    }
}
