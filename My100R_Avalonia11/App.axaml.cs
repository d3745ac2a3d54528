using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Markup.Xaml;
using BuildingBlocks.Services.StartUp;
using Infrastructure.Extensions;
using My100R_Avalonia11.Services;
using My100R_Avalonia11.Views;
using Splat;

namespace My100R_Avalonia11
{
	/// <summary>
	/// The program: registers the services, runs the start-up work, asks country and language on the first start and
	/// shows the main window.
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

			if (ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
			{
				// MainWindow ends the program itself (Shutdown after the closing confirmation).
				desktop.ShutdownMode = ShutdownMode.OnExplicitShutdown;

				// On the first start (no database yet) the user picks country and language first.
				await Locator.Current.GetRequiredService<IStartUpService>().StartAsync(() => new LocalizationView().ShowDialog());

				desktop.MainWindow = new MainWindow(desktop.Args ?? Array.Empty<string>());
				desktop.MainWindow.Show();
			}
		}
	}
}
