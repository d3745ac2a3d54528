using System.Reflection;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using AvaloniaControls11.Controls.Extensions;
using AvaloniaControls11.Controls.PrintForm.Models;
using AvaloniaControls11.Extensions;

namespace AvaloniaControls11.Controls.PrintForm
{
    /// <summary>
    /// Окно предварительного просмотра документов для печати
    /// </summary>
    public partial class PrintView : UserControl
    {
        /// <summary>
        /// Stays null with the parameterless constructor, and then scrolling reports nothing.
        /// </summary>
        private readonly IPrintViewModel? dataContext;

        /// <summary>
        /// Initializes a new instance of the <see cref="PrintView"/> class
        /// </summary>
        public PrintView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PrintView"/> class
        /// </summary>
        public PrintView(IPrintViewModel dataContext)
            : this()
        {
            this.dataContext = dataContext;
            this.DataContext = dataContext;
        }

        private void PagesScroll_ScrollChanged(object? sender, ScrollChangedEventArgs e)
        {
            if (this.dataContext != null && this.PART_PagesList != null && this.PART_PagesList.Items != null)
            {
                int pagesCount = this.PART_PagesList.Items.Count();
                // With one page or none, the current page index is not updated.
                if (pagesCount > 1)
                {
                    // The scroll range is the extent height less the viewport height; the
                    // offset is the current scroll position.
                    {
                        double? maximumValue = this.PART_PagesContainer.Extent.Height - this.PART_PagesContainer.Viewport.Height;
                        double? currentValue = this.PART_PagesContainer.Offset.Y;

                        if (maximumValue > 0 && currentValue != null)
                        {
                            // Pages are taken as equal in height across the scroll range. With
                            // maximum 3000 and 3 pages, each page spans 1000, so value 1500 gives
                            // page 2.
                            double pageHeight = (double)maximumValue / pagesCount;
                            int currentPage = (int)((double)currentValue / pageHeight) + 1;
                            // At the very bottom the value equals the maximum, which would give
                            // page 4 of 3, so the result is capped at the page count. The index is
                            // 1-based.
                            this.dataContext.CurrentPageIndex = currentPage > pagesCount ? pagesCount : currentPage;
                        }
                    }
                }
            }
        }
    }
}
