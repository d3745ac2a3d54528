using Avalonia;
using Avalonia.Headless;
using Avalonia.ReactiveUI;

[assembly: AvaloniaTestApplication(typeof(My100R_Avalonia11.Tests.TestApp))]

namespace My100R_Avalonia11.Tests
{
    /// <summary>
    /// The program's own App on the headless platform: its start registers every service (Bootstrapper.Register).
    /// </summary>
    public static class TestApp
    {
        public static AppBuilder BuildAvaloniaApp() => AppBuilder.Configure<App>()
            .UseHeadless(new AvaloniaHeadlessPlatformOptions())
            .UseReactiveUI();
    }
}
