// Stand-in for the outside servers' HTTP front: one loopback listener that hands each request to the licence/activation
// stand-in, the version stand-in or the catalogue search stand-in by its path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace StandInServers
{
    /// <summary>
    /// Answer of a stand-in: HTTP status, content type and body.
    /// </summary>
    public sealed record Answer(HttpStatusCode Status, string ContentType, string Body)
    {
        /// <summary>
        /// An empty answer with the status.
        /// </summary>
        public static Answer Empty(HttpStatusCode status) => new Answer(status, "text/plain; charset=utf-8", string.Empty);
    }

    /// <summary>
    /// Serves the stand-ins on 127.0.0.1 until disposed.
    /// </summary>
    public sealed class StandInServer : IDisposable
    {
        /// <summary>
        /// Port of the activation and version services when the command line names none (the program's default).
        /// </summary>
        public const int DefaultServicesPort = 5080;

        /// <summary>
        /// Port of the catalogue search when the command line names none (the program's default).
        /// </summary>
        public const int DefaultCataloguePort = 5081;

        private readonly HttpListener listener = new HttpListener();
        private readonly ActivationStandIn activation = new ActivationStandIn();
        private readonly VersionStandIn version;
        private readonly CatalogueStandIn catalogue;

        private StandInServer(IEnumerable<int> ports, VersionStandIn version, CatalogueStandIn catalogue)
        {
            this.version = version;
            this.catalogue = catalogue;
            foreach (int port in ports.Distinct())
            {
                listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            }
        }

        /// <summary>
        /// The addresses listened on.
        /// </summary>
        public IEnumerable<string> Prefixes => listener.Prefixes;

        /// <summary>
        /// Reads the command line (see <see cref="Program"/>), loads the data files and starts listening.
        /// </summary>
        public static StandInServer Start(string[] args)
        {
            var options = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < args.Length; i += 2)
            {
                if (!args[i].StartsWith("--", StringComparison.Ordinal) || i + 1 >= args.Length)
                {
                    throw new ArgumentException($"Expected '--option value', got '{args[i]}'.");
                }

                options[args[i][2..]] = args[i + 1];
            }

            string Option(string name, string fallback) => options.TryGetValue(name, out string value) ? value : fallback;
            var server = new StandInServer(
                new[]
                {
                    int.Parse(Option("services-port", DefaultServicesPort.ToString())),
                    int.Parse(Option("catalogue-port", DefaultCataloguePort.ToString()))
                },
                VersionStandIn.Load(Option("version-file", Path.Combine(AppContext.BaseDirectory, "version.json")), Option("last-version", null)),
                CatalogueStandIn.Load(Option("catalogue", Path.Combine(AppContext.BaseDirectory, "catalogue.xml"))));
            server.listener.Start();
            _ = server.ServeAsync();
            return server;
        }

        /// <summary>
        /// Stops listening.
        /// </summary>
        public void Dispose() => listener.Close();

        private async Task ServeAsync()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception ex) when (ex is HttpListenerException or ObjectDisposedException or InvalidOperationException)
                {
                    return;
                }

                _ = Task.Run(() => Respond(context));
            }
        }

        private void Respond(HttpListenerContext context)
        {
            Answer answer;
            try
            {
                answer = Route(context.Request);
            }
            catch (Exception ex)
            {
                answer = new Answer(HttpStatusCode.InternalServerError, "text/plain; charset=utf-8", ex.Message);
            }

            Console.WriteLine($"{context.Request.HttpMethod} {context.Request.Url?.PathAndQuery} -> {(int)answer.Status}");
            try
            {
                byte[] body = Encoding.UTF8.GetBytes(answer.Body);
                context.Response.StatusCode = (int)answer.Status;
                context.Response.ContentType = answer.ContentType;
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body);
                context.Response.Close();
            }
            catch (Exception ex) when (ex is HttpListenerException or IOException or ObjectDisposedException)
            {
                // The client went away; nothing to answer.
            }
        }

        private Answer Route(HttpListenerRequest request)
        {
            string path = request.Url.AbsolutePath.TrimEnd('/');
            return path switch
            {
                "/api/activation/getstatus" => activation.GetStatus(request.QueryString),
                "/api/activation/trylicense" => activation.TryLicense(request.QueryString),
                "/api/version/getlastversion" => version.GetLastVersion(),
                CatalogueStandIn.CompanyEndPoint or CatalogueStandIn.ProductEndPoint or CatalogueStandIn.ProductsEndPoint
                    => request.HttpMethod == "POST" ? catalogue.Respond(path, request.Headers["data"]) : Answer.Empty(HttpStatusCode.MethodNotAllowed),
                _ => Answer.Empty(HttpStatusCode.NotFound)
            };
        }
    }
}
