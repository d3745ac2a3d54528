/*
 * Checks two device states through the program's own view models. The footer test registers a fake
 * AxisCloud service in Splat's locator, captures the handler the footer subscribes, fires it, and
 * runs the UI thread's queued jobs before reading the footer's properties. The scales test saves a
 * Protocol 100 LAN setting twice: first against a loopback listener that answers every request,
 * then against a port where nothing listens. After each save it reads the last device-connection
 * event published through the environment's aggregator. Each test removes its locator registration
 * in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.Threading;
using AvaloniaControls11.Services.MainWindow;
using AxisInfrastructure.Interfaces;
using AxisInfrastructure.ViewModels;
using BuildingBlocks.Enums;
using BuildingBlocks.Services.AxisCloud;
using BuildingBlocks.Services.DialogBox;
using BuildingBlocks.Services.Network;
using BuildingBlocks.Services.Protective;
using Infrastructure.Services.Navigation;
using BuildingBlocks.Services.ActivityObserver;
using BuildingBlocks.Services.Models;
using BuildingBlocks.Services.Settings;
using Infrastructure.Models.ViewModel.Devices;
using Infrastructure.Services.GlobalEvents.EventsArgs;
using Infrastructure.Services.Scales;
using Splat;
using Xunit;

namespace AxisInfrastructure.Tests
{
    /// <summary>
    /// Device states: saving the scales settings checks the connection (the scales answer with a weight or they are not
    /// connected); the footer's AxisCloud mark follows the listener.
    /// </summary>
    public class ScalesSettingsTests
    {
        /// <summary>
        /// A minimal concrete footer built on the environment's services, with every other service
        /// a Fake that returns defaults; the overrides give an empty menu and a plain default view.
        /// </summary>
        private class MainWindow : AbstractMainWindowViewModel
        {
            public MainWindow(TestEnvironment env)
                : base(env.Settings, env.Configuration, env.Translation, env.Events, Fake<IAvaloniaNavigationService>.Create((m, a) => null),
                      Fake<IProtectiveService>.Create((m, a) => null), Fake<INetworkService>.Create((m, a) => null),
                      Fake<IDialogBoxService>.Create((m, a) => null), Fake<IMainWindowProvider>.Create((m, a) => null), 5) { }

            protected override List<IMainMenuItem> InitMenuItems() => new();
            protected override Control InitDefaultView() => new Border();
            protected override string GetSettingsViewModelFullPath() => "Settings";
        }

        [AvaloniaFact]
        public void The_footer_AxisCloud_mark_follows_the_listener()
        {
            using var env = new TestEnvironment();
            bool isRunning = false;
            Action<bool> stateChanged = null;
            // The fake answers by member name: subscribing to ConnectionStateChanged stores the
            // handler in stateChanged, and both getters read isRunning, so flipping that local
            // changes what the service reports. If nothing subscribes while the footer is built,
            // stateChanged stays null and the later call throws.
            Locator.CurrentMutable.RegisterConstant(Fake<IAxisCloudService>.Create((m, a) => m.Name switch
            {
                "add_ConnectionStateChanged" => stateChanged = (Action<bool>)a[0],
                "get_IsConnected" => isRunning,
                "get_StatusDescription" => isRunning ? "running" : string.Empty,
                _ => null,
            }));
            try
            {
                var footer = new MainWindow(env);
                Assert.False(footer.IsAxisCloudConnected);

                var changed = new List<string>();
                footer.PropertyChanged += (_, e) => changed.Add(e.PropertyName);
                isRunning = true;
                stateChanged(true);
                // Runs the jobs queued on the headless UI thread, so a property change the footer
                // posts there in reply to the event is applied before the asserts.
                Dispatcher.UIThread.RunJobs();

                Assert.Contains(nameof(MainWindow.IsAxisCloudConnected), changed);
                Assert.True(footer.IsAxisCloudConnected);
                Assert.Equal("running", footer.AxisCloudConnectedToolTip);
            }
            finally
            {
                Locator.CurrentMutable.UnregisterCurrent(typeof(IAxisCloudService));
            }
        }

        [Fact]
        public async Task Saved_scales_are_connected_when_a_peer_answers_with_a_weight_and_not_when_none_listens()
        {
            using var env = new TestEnvironment();
            Locator.CurrentMutable.RegisterConstant<ISettingsService>(env.Settings);
            using var scales = new ScalesService();
            DeviceConnectionEventArgs state = null;
            // Keeps only the most recent event, so each assert below sees the outcome of the last
            // save.
            env.Events.AddCallBack<DeviceConnectionEventArgs>(args => state = args);
            var model = new ScalesSettingsModel(scales, env.Events, env.Logger, env.Settings, env.Translation, env.Validation,
                Fake<IModelsService>.Create((m, a) => null), Fake<IActivityObserverService>.Create((m, a) => null))
            {
                ScalesModel = "Protocol_100_LAN",
                IPAddress = "127.0.0.1",
            };
            try
            {
                // Protocol 100: 'D' gives the weight, 'H' the resolution (4: 0.01 kg), 'E' the weight again.
                using (var peer = new TcpListener(IPAddress.Loopback, 0))
                {
                    peer.Start();
                    // Started without awaiting; it serves the one connection it accepts and ends
                    // when that client closes.
                    _ = Answer(peer);
                    // Port 0 let the system choose a free port, and the model is pointed at
                    // whichever one was bound.
                    model.IPPort = ((IPEndPoint)peer.LocalEndpoint).Port;
                    Assert.True((await model.SaveAsync()).IsValid);
                    Assert.Equal((EDevices.Scales, true, string.Empty), (state.Device, state.IsConnected, state.Description));
                }

                // With no listener on this port the connect fails, yet the save completes, and the
                // event reports the scales as not connected with the localized hint to check and
                // save the settings.
                model.IPPort = FreePort();
                await model.SaveAsync();
                Assert.False(state.IsConnected);
                Assert.Equal(env.Translation.LocalizeInterface("msgCheckDeviceSettingsAndSaveThem"), state.Description);
            }
            finally
            {
                Locator.CurrentMutable.UnregisterCurrent(typeof(ISettingsService));
            }
        }

        /// <summary>
        /// Replies to every read: one starting with 'H' gets the two resolution bytes, any other
        /// gets the two weight bytes. Only the first byte of a read is checked, and the loop ends
        /// when ReadAsync returns 0 because the client closed.
        /// </summary>
        private static async Task Answer(TcpListener peer)
        {
            using TcpClient client = await peer.AcceptTcpClientAsync();
            NetworkStream stream = client.GetStream();
            var buffer = new byte[16];
            while (await stream.ReadAsync(buffer, 0, buffer.Length) > 0)
            {
                byte[] reply = buffer[0] == (byte)'H' ? new byte[] { 0, 4 } : new byte[] { 0xD2, 0x04 };
                await stream.WriteAsync(reply, 0, reply.Length);
            }
        }

        /// <summary>
        /// Binds port 0 so the system picks a free port, reads it back and stops listening, leaving
        /// that port with nothing on it.
        /// </summary>
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
