/*
 * Keeps page margins, orientation, format and size as reactive properties that raise change
 * notifications, and derives the printable work area from them. Format and orientation are stored
 * independently of PageSize. The size changes only through the constructor or UpdatePageSize.
 */
using BuildingBlocks.Services.Document;
using Telbebex.CommonLibrary.Enums;
using Telbebex.CommonLibrary.Helpers;
using ReactiveUI;

namespace Infrastructure.Services.Document;

public class PageParameters : ReactiveObject, IPageParameters
{
    private double leftMargin;
    private double topMargin;
    private double rightMargin;
    private double bottomMargin;
    private EPageOrientations pageOrientation;
    private ESupportedPageFormats pageFormat;
    private SizeHelper pageSize;

    public PageParameters(SizeHelper pageSize)
    {
        // Margins, orientation and format go through their setters, but pageSize is assigned to
        // the field directly, so the constructor raises no notification for PageSize.
        LeftMargin = 0;
        TopMargin = 0;
        RightMargin = 0;
        BottomMargin = 0;
        PageOrientation = EPageOrientations.Portrait;
        PageFormat = ESupportedPageFormats.A4;

        this.pageSize = pageSize;
    }

    public double LeftMargin
    {
        get => leftMargin;
        set => this.RaiseAndSetIfChanged(ref leftMargin, value);
    }

    public double TopMargin
    {
        get => topMargin;
        set => this.RaiseAndSetIfChanged(ref topMargin, value);
    }

    public double RightMargin
    {
        get => rightMargin;
        set => this.RaiseAndSetIfChanged(ref rightMargin, value);
    }

    public double BottomMargin
    {
        get => bottomMargin;
        set => this.RaiseAndSetIfChanged(ref bottomMargin, value);
    }

    public EPageOrientations PageOrientation
    {
        get => pageOrientation;
        set => this.RaiseAndSetIfChanged(ref pageOrientation, value);
    }

    public ESupportedPageFormats PageFormat
    {
        get => pageFormat;
        set => this.RaiseAndSetIfChanged(ref pageFormat, value);
    }

    public SizeHelper PageSize
    {
        get => pageSize;
        private set => this.RaiseAndSetIfChanged(ref pageSize, value);
    }

    /// <summary>
    /// Computed on every read and raises no notification of its own. A width of 210 with margins 20
    /// and 15 gives 175, and margins wider than the page give a negative value.
    /// </summary>
    public double WorkAreaWidth
        => PageSize.Width - LeftMargin - RightMargin;

    public double WorkAreaHeight
        => PageSize.Height - TopMargin - BottomMargin;

    public void UpdatePageSize(SizeHelper newPageSize)
    {
        PageSize = newPageSize;
    }
}
