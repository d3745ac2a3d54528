using Avalonia;
using Avalonia.ReactiveUI;

namespace My100R_Avalonia11
{
	/// <summary>
	/// Entry point of the program.
	/// </summary>
	internal static class Program
	{
		/// <summary>
		/// Starts the program with the classic desktop lifetime; the arguments reach <see cref="Views.MainWindow"/> as app flags.
		/// </summary>
		[STAThread]
		public static void Main(string[] args) => BuildAvaloniaApp().StartWithClassicDesktopLifetime(args);

		/// <summary>
		/// Avalonia configuration (also used by the designer).
		/// </summary>
		public static AppBuilder BuildAvaloniaApp() => AppBuilder.Configure<App>()
			.UsePlatformDetect()
			.WithInterFont()
			.LogToTrace()
			.UseReactiveUI();
	}
}
