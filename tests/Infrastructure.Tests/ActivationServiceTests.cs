/*
 * Exercises ActivationService over real HTTP. AgainstServer opens a listener on a free loopback
 * port, lets the service send one request to it, and returns both the service's result and the URL
 * the listener saw. The network service given to ActivationService is assembled from per-member
 * handlers, so its base address points at that listener and its parameter string is built from the
 * sorted dictionary the service passes. Each test checks how a status code and body become a
 * response or an exception. The first test also checks the request's path and its signed query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using BuildingBlocks.Enums;
using BuildingBlocks.Services.Activation;
using BuildingBlocks.Services.Network;
using Infrastructure.Helpers;
using Infrastructure.Services.Activation;
using Xunit;

namespace Infrastructure.Tests
{
    /// <summary>ActivationService against a licence server stand-in on the loopback address that refuses.</summary>
    public class ActivationServiceTests
    {
        /// <summary>Answers one request with <paramref name="status"/> and <paramref name="body"/>; returns the request's URL.</summary>
        private static async Task<(T result, Uri requested)> AgainstServer<T>(HttpStatusCode status, string body, Func<ActivationService, Task<T>> call)
        {
            // Binding to port 0 makes the system pick a free port. The probe is stopped at once so
            // that HttpListener can take the same port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            using var listener = new HttpListener();
            // HttpListener prefixes must end with a slash, and this address matches the
            // BaseAddress handed to the service below.
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            // Serves exactly one request and then completes with its URL. It is started before the
            // service is called, so the request has something to answer it.
            Task<Uri> serve = Task.Run(async () =>
            {
                HttpListenerContext context = await listener.GetContextAsync();
                byte[] data = Encoding.UTF8.GetBytes(body);
                context.Response.StatusCode = (int)status;
                await context.Response.OutputStream.WriteAsync(data);
                context.Response.Close();
                return context.Request.Url;
            });

            // Handlers are keyed by member name, with get_ naming property getters.
            // PrepareParamString joins the sorted pairs without escaping, so {hash=H,
            // serialnumber=SN-1} becomes ?hash=H&serialnumber=SN-1.
            var network = Fake<INetworkService>.Create(
                ("get_BaseAddress", (_, _) => $"http://127.0.0.1:{port}"),
                ("get_UserAgent", (_, _) => "tests"),
                ("PrepareParamString", (_, a) => "?" + string.Join("&", ((SortedDictionary<string, string>)a[0]).Select(p => $"{p.Key}={p.Value}"))));
            T result = await call(new ActivationService(network, Doubles.Translator()));
            // If no request arrives within ten seconds, WaitAsync throws TimeoutException and the
            // test fails. If call throws, the exception leaves before the server task is awaited
            // and the listener is disposed.
            return (result, await serve.WaitAsync(TimeSpan.FromSeconds(10)));
        }

        [Fact]
        public async Task GetStatus_ARefusalIsReadWithItsErrorAndStatusCode_AndTheRequestIsSigned()
        {
            var (response, requested) = await AgainstServer<IActivationResponse>(HttpStatusCode.Forbidden,
                "{\"serialnumber\":\"SN-1\",\"status\":0,\"error\":4,\"message\":\"refused\"}",
                service => service.GetStatusAsync("SN-1"));

            Assert.Equal(HttpStatusCode.Forbidden, response.StatusCode);
            Assert.Equal(EActivationErrors.SerialNumberNotFound, response.ErrorType);
            // The expected description is the resource key itself, as Doubles.Translator() gives
            // it back.
            Assert.Equal("msgSerialNumberNotFound", response.ErrorDescription);
            Assert.Equal("refused", response.Message);

            Assert.Equal("/api/activation/getstatus/", requested.AbsolutePath);
            // The hash covers the serial number alone. The service then adds it as a parameter,
            // and the sorted keys put hash before serialnumber.
            string hash = HashComputer.ComputeRequestHash(new SortedDictionary<string, string> { { "serialnumber", "SN-1" } });
            Assert.Equal($"?hash={hash}&serialnumber=SN-1", requested.Query);
        }

        [Fact]
        public async Task ActivateLicense_AnUnreadableBodyBecomesAResponseExceptionError()
        {
            var (response, _) = await AgainstServer<IActivationResponse>(HttpStatusCode.ServiceUnavailable, "<html>busy</html>",
                service => service.ActivateLicenseAsync("SN-1", "KEY"));

            Assert.Equal(HttpStatusCode.ServiceUnavailable, response.StatusCode);
            Assert.Equal(EActivationErrors.ActivationResponseExceptionError, response.ErrorType);
            Assert.Equal("<html>busy</html>", response.Message);
        }

        [Fact]
        public async Task GetSoftwareId_FailsWhenTheServerRefuses()
        {
            // ThrowsAsync<Exception> passes only for an exception of exactly the Exception type,
            // not for a derived one.
            await Assert.ThrowsAsync<Exception>(() => AgainstServer<string>(HttpStatusCode.Forbidden, "{\"error\":4}",
                service => service.GetSoftwareIdAsync("SN-1")));
        }
    }
}
