/*
 * Hosts a LocalizationViewModel in a window and turns its ConfirmGot event into an awaitable
 * result. Confirming completes the shared TaskCompletionSource with OK and then closes the window.
 * Any other close completes it with the enum's default value.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using AvaloniaControls11.Controls.MessageBox.Enums;
using My100R_Avalonia11.ViewModels;
using System;
using System.Threading.Tasks;

namespace My100R_Avalonia11.Views;
public class LocalizationView : Window
{
    private readonly LocalizationViewModel dataContext;
    private readonly TaskCompletionSource<EButtonResults> taskSource;

    internal Window window;

    public LocalizationView()
    {
        this.InitializeComponent();
        taskSource = new TaskCompletionSource<EButtonResults>();
        dataContext = new LocalizationViewModel();
        DataContext = dataContext;
        dataContext.ConfirmGot += ConfirmGot;
        // TrySetResult is needed here because ConfirmGot has already set OK before calling Close,
        // and this second attempt is then ignored.
        Closed += (s, e) => taskSource.TrySetResult(default(EButtonResults));
    }

    /// <summary>
    /// Shows the window non-modally; the returned task completes when the view model raises
    /// ConfirmGot or when the window is closed.
    /// </summary>
    public async Task<EButtonResults> ShowDialog()
    {
        Show();
        return await taskSource.Task;
    }

    private void ConfirmGot()
    {
        taskSource.TrySetResult(EButtonResults.OK);
        Close();
    }

    public void InitializeComponent(bool loadXaml = true, bool attachDevTools = true)
    {
        if (loadXaml)
        {
            AvaloniaXamlLoader.Load(this);
        }
        window = this.FindControl<Window>("window");
    }
}
