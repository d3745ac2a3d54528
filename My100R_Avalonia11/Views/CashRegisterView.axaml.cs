/*
 * Loads this control's XAML, binds seven named RichTextBlock parts to fields, and then takes its
 * DataContext, a CashRegisterViewModel, from the Splat service locator.
 */
using System;

using AvaloniaControls11.Controls.Containers;

using Splat;

using Avalonia.Controls;
using Avalonia.Markup.Xaml;

using My100R_Avalonia11.ViewModels;

using Infrastructure.Enums;
using Infrastructure.Extensions;

namespace My100R_Avalonia11.Views;

/// <summary>
/// "Фискален регистър" контейнер
/// </summary>
public class CashRegisterView : UserControl
{
    #region Fields

    /// <summary>
    /// These seven fields are set only in InitializeComponent, by looking up a control whose name
    /// matches the field name. They stay null before that call, or if the XAML has no such control.
    /// </summary>
    internal AvaloniaControls11.Controls.Extensions.RichTextBlock PART_TextBlockZReport;
    internal AvaloniaControls11.Controls.Extensions.RichTextBlock PART_TextBlockXReport;
    internal AvaloniaControls11.Controls.Extensions.RichTextBlock PART_TextBlockMonthReports;
    internal AvaloniaControls11.Controls.Extensions.RichTextBlock PART_TextBlockDuplicateCheck;
    internal AvaloniaControls11.Controls.Extensions.RichTextBlock PART_TextBlockDepositMoney;
    internal AvaloniaControls11.Controls.Extensions.RichTextBlock PART_TextBlockWithdrawMoney;
    internal AvaloniaControls11.Controls.Extensions.RichTextBlock PART_TextBlockResetPOSTerminal;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="CashRegisterView"></see> class
    /// </summary>
    public CashRegisterView()
    {
        // The XAML is loaded before the view model is assigned, so the assignment below replaces
        // any DataContext the XAML itself sets.
        InitializeComponent();
        DataContext = Locator.Current.GetRequiredService<CashRegisterViewModel>();
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Load XAML &amp; finds controls 
    /// </summary>
    /// <param name="loadXaml">A value indicating whether to load the XAML</param>
    public void InitializeComponent(Boolean loadXaml = true)
    {
        if (loadXaml)
            AvaloniaXamlLoader.Load(this);

        PART_TextBlockZReport = this.FindControl<AvaloniaControls11.Controls.Extensions.RichTextBlock>("PART_TextBlockZReport");
        PART_TextBlockXReport = this.FindControl<AvaloniaControls11.Controls.Extensions.RichTextBlock>("PART_TextBlockXReport");
        PART_TextBlockMonthReports = this.FindControl<AvaloniaControls11.Controls.Extensions.RichTextBlock>("PART_TextBlockMonthReports");
        PART_TextBlockDuplicateCheck = this.FindControl<AvaloniaControls11.Controls.Extensions.RichTextBlock>("PART_TextBlockDuplicateCheck");
        PART_TextBlockDepositMoney = this.FindControl<AvaloniaControls11.Controls.Extensions.RichTextBlock>("PART_TextBlockDepositMoney");
        PART_TextBlockWithdrawMoney = this.FindControl<AvaloniaControls11.Controls.Extensions.RichTextBlock>("PART_TextBlockWithdrawMoney");
        PART_TextBlockResetPOSTerminal = this.FindControl<AvaloniaControls11.Controls.Extensions.RichTextBlock>("PART_TextBlockResetPOSTerminal");
    }

    #endregion
}
