/*
 * Shows the splash window, awaits the model's loading service until application startup finishes,
 * then closes the window on the UI thread after a half-second pause. The async Show hides the base
 * Window.Show and only works after the constructor that takes a model, because it reads that
 * model.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Platform;
using Avalonia.Threading;

namespace AvaloniaControls11.Controls.Windows
{
    public class SplashScreen : Window
    {
        private readonly SplashScreenModel dataContext;
        private TaskCompletionSource<Task> taskSource;

        public SplashScreen()
        {
            InitializeComponent();
        }

        public SplashScreen(SplashScreenModel dataContext)
        {
            InitializeComponent();

            this.dataContext = dataContext;
            DataContext = dataContext;
        }

        public SplashScreenModel DataModel => dataContext;

        public async Task Show()
        {
            taskSource = new TaskCompletionSource<Task>();
            base.Show();

            // After the parameterless constructor the field is null, so this line throws
            // NullReferenceException.
            await dataContext.LoadingService.StartUpApplicationAsync();

            taskSource.TrySetResult(Task.CompletedTask);
            // The sleep runs on a thread-pool thread so the UI thread stays free; Close must be
            // marshalled back through the dispatcher.
            await Task.Run(async () =>
            {
                Thread.Sleep(500);
                await Dispatcher.UIThread.InvokeAsync(
                    () =>
                    {
                        Close();
                    });
            });

            // The source was completed before the delay, so this await finishes at once.
            await taskSource.Task;
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }

        /// <summary>
        /// Initializes the component.
        /// </summary>
        /// <param name="loadXaml">Indicates whether the xaml should be loaded.</param>
        /// <param name="attachDevTools">Indicates whether the devtools should be attached.</param>
        public void InitializeComponent(bool loadXaml = true, bool attachDevTools = true)
        {
            if (loadXaml)
            {
                AvaloniaXamlLoader.Load(this);
            }
        }
    }
}
