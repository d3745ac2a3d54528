/*
 * Scales protocol tests against a loopback TCP peer that answers each command byte with a canned
 * reply. The data-driven test puts a model and a LAN communicator into private fields of
 * ScalesService, so that protocols built for serial links are read over TCP. The other tests use
 * SetLanScales. A weight of -1 means the read failed: a rejected frame, a refused handshake or a
 * timeout.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Telbebex.DeviceService.Enums;
using Telbebex.DeviceService.Exceptions;
using Telbebex.DeviceService.Helpers.ScalesCommunicators;
using Xunit;

namespace Telbebex.DeviceService.Tests
{
    /// <summary>
    /// Each scales protocol reads its weight from what a peer on a loopback socket answers.
    /// </summary>
    public class ScalesServiceTests
    {
        /// <summary>
        /// The two frames differ only in their status letter, which lets one row test that an
        /// unstable reading is rejected.
        /// </summary>
        private static readonly byte[] casFrame = Encoding.ASCII.GetBytes("\u0001\u0002S 01.250 kg\r\n");
        private static readonly byte[] casFrameNoStable = Encoding.ASCII.GetBytes("\u0001\u0002U 01.250 kg\r\n");

        /// <summary>
        /// Each row holds the model, the peer's replies keyed by command byte, and the expected
        /// weight; the property builds a new list on each read, so rows never share dictionaries.
        /// </summary>
        public static IEnumerable<object[]> Frames => new List<object[]>
        {
            // Elicom: the bytes before the last are read as hex digits.
            new object[] { EScalesModels.Evl_6_15, Replies((170, new byte[] { 0x01, 0x23, 0x45, 0x0D })), 12345 },
            new object[] { EScalesModels.Evl_6_15, Replies((170, new byte[] { 0x01, 0xAB, 0x0D })), -1 },
            // Massa-K protocol 2: resolution code 1 (0.1) and a 15-bit weight.
            new object[] { EScalesModels.MK_15_TH21, Replies((72, new byte[] { 0, 1 }), (69, new byte[] { 0x10, 0x27 })), 1000 },
            new object[] { EScalesModels.MK_15_TH21, Replies((72, new byte[] { 0, 1 }), (69, new byte[] { 0x10, 0x27, 0 })), -1 },
            new object[] { EScalesModels.MK_15_TH21, Replies((72, new byte[] { 0, 9 }), (69, new byte[] { 0x10, 0x27 })), -1 },
            // CAS: ENQ must be acknowledged, then DC1 gives a 15-character stable frame.
            new object[] { EScalesModels.CAS_AD_10, Replies((5, new byte[] { 6 }), (17, casFrame)), 1250 },
            new object[] { EScalesModels.CAS_AD_10, Replies((5, new byte[] { 21 }), (17, casFrame)), -1 },
            new object[] { EScalesModels.CAS_AD_10, Replies((5, new byte[] { 6 }), (17, casFrameNoStable)), -1 },
        };

        [Theory]
        [MemberData(nameof(Frames))]
        public async Task GetWeightAsync_ReadsTheFrameThePeerSends(EScalesModels model, Dictionary<byte, byte[]> replies, int expected)
        {
            using var peer = new ScalesPeer(replies);
            using var service = new ScalesService();
            // The serial-only models are read over the LAN transport, so the peer can answer.
            SetField(service, "scalesModel", model);
            SetField(service, "communicator", new LanCommunicator("127.0.0.1", peer.Port));

            // 2000 is the read timeout in milliseconds, long enough for a loopback round trip.
            Assert.Equal(expected, await service.GetWeightAsync(2000));
        }

        [Fact]
        public async Task LanScales_ReadTheWeightEachTimeAndConvertTheResolution()
        {
            // The peer answers three commands for this model; the same bytes come back on every
            // request, so both reads must give the same 12340.
            using var peer = new ScalesPeer(Replies((68, new byte[] { 0xD2, 0x04 }), (72, new byte[] { 0, 4 }), (69, new byte[] { 0xD2, 0x04 })));
            using var service = new ScalesService();
            service.SetLanScales(EScalesModels.Protocol_100_LAN, "127.0.0.1", peer.Port);

            // CheckConnectionAsync runs first, and the weight is then read twice over the same
            // configured link.
            Assert.True(await service.CheckConnectionAsync(2000));
            Assert.Equal(12340, await service.GetWeightAsync(2000));
            Assert.Equal(12340, await service.GetWeightAsync(2000));
        }

        [Fact]
        public void SetLanScales_RefusesAModelWithoutLan()
        {
            using var service = new ScalesService();
            // Evl_6_15 has no LAN variant, so SetLanScales throws before any connection is tried.
            Assert.Throws<UnsupportedProtocolException>(() => service.SetLanScales(EScalesModels.Evl_6_15, "127.0.0.1", 1));
        }

        [Fact]
        public async Task GetWeightAsync_GivesUpAfterTheTimeoutInMilliseconds()
        {
            // With an empty reply table the peer reads every command but never answers, so only
            // the timeout can end the read.
            using var peer = new ScalesPeer(new Dictionary<byte, byte[]>());
            using var service = new ScalesService();
            service.SetLanScales(EScalesModels.Protocol_100_LAN, "127.0.0.1", peer.Port);
            var watch = Stopwatch.StartNew();

            Assert.Equal(-1, await service.GetWeightAsync(300));
            // The bound is loose on purpose: if 300 were read as seconds, the call would take five
            // minutes, far over 10 seconds.
            Assert.True(watch.Elapsed < TimeSpan.FromSeconds(10), watch.Elapsed.ToString());
        }

        /// <summary>
        /// ToDictionary throws ArgumentException if two replies use the same command byte.
        /// </summary>
        private static Dictionary<byte, byte[]> Replies(params (int command, byte[] reply)[] replies) =>
            replies.ToDictionary(r => (byte)r.command, r => r.reply);

        private static void SetField(object target, string name, object value) =>
            target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);

        /// <summary>
        /// A scales peer on a loopback port: answers each command byte it knows and keeps the
        /// connection open, as scales do.
        /// </summary>
        private sealed class ScalesPeer : IDisposable
        {
            /// <summary>
            /// Port 0 lets the operating system pick a free port; Port reads back the one it chose.
            /// </summary>
            private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            private readonly CancellationTokenSource stop = new CancellationTokenSource();

            public ScalesPeer(Dictionary<byte, byte[]> replies)
            {
                listener.Start();
                // The accept loop runs in the background, and each client gets its own task, so a
                // test can open more than one connection.
                _ = Task.Run(async () =>
                {
                    while (!stop.IsCancellationRequested)
                    {
                        TcpClient client = await listener.AcceptTcpClientAsync(stop.Token);
                        _ = Task.Run(() => Serve(client, replies));
                    }
                });
            }

            public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

            /// <summary>
            /// The peer reads up to 16 bytes and replies by the first byte only; unknown commands
            /// get no answer. The loop ends when the client closes (a zero-byte read) or the token
            /// is cancelled.
            /// </summary>
            private async Task Serve(TcpClient client, Dictionary<byte, byte[]> replies)
            {
                using (client)
                {
                    var stream = client.GetStream();
                    var buffer = new byte[16];
                    int count;
                    while ((count = await stream.ReadAsync(buffer, 0, buffer.Length, stop.Token)) > 0)
                    {
                        if (replies.TryGetValue(buffer[0], out byte[] reply))
                        {
                            await stream.WriteAsync(reply, 0, reply.Length, stop.Token);
                        }
                    }
                }
            }

            /// <summary>
            /// Cancelling first ends the accept and read loops; stopping the listener then frees
            /// the port.
            /// </summary>
            public void Dispose()
            {
                stop.Cancel();
                listener.Stop();
            }
        }
    }
}
