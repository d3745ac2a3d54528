using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Markup.Xaml;
using AxisUnoUI.Services;
using AxisUnoUI.Views;
using BuildingBlocks.Services.StartUp;
using Infrastructure.Extensions;
using Splat;
using System;

namespace AxisUnoUI
{
    /// <summary>
    /// The program: registers the services, runs the start-up work and shows the main window.
    /// </summary>
    public class App : Application
    {
        /// <inheritdoc/>
        public override void Initialize()
        {
            AvaloniaXamlLoader.Load(this);
        }

        /// <inheritdoc/>
        public override async void OnFrameworkInitializationCompleted()
        {
            base.OnFrameworkInitializationCompleted();

            Bootstrapper.Register(Locator.CurrentMutable, Locator.Current);
            // Language, devices, licence check and backup, in that order (errors are logged, not thrown).
            await Locator.Current.GetRequiredService<IStartUpService>().StartAsync();

            if (ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
            {
                // MainWindow ends the program itself (Shutdown after the closing confirmation).
                desktop.ShutdownMode = ShutdownMode.OnExplicitShutdown;
                desktop.MainWindow = new MainWindow(desktop.Args ?? Array.Empty<string>());
                desktop.MainWindow.Show();
            }
        }
    }
}
