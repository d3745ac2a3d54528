/*
 * Builds PDF business documents and a tabular report from an items table, VAT records, customer
 * data and company settings, then saves the rendered PDF or converts it to images. Callers set
 * ItemsData, DocumentDescription and CustomerData, add VAT records with AddNewVATRecord, and then
 * call a Generate method. Each Generate method first runs SetColumnsWidth, which also turns the
 * collected VAT records into the PDF's VAT model, and then lays out headers, content and sections
 * on the one PDF document object this service keeps for its whole lifetime. After every generation
 * attempt the items are cloned into a temporary table and the VAT list is emptied, so a later call
 * whose items table has no columns reuses the previous items. Page margins, orientation and format
 * stay in step with the PDF object through PropertyChanged events of the page parameters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using BuildingBlocks.Enums;
using BuildingBlocks.Factories.Document;
using BuildingBlocks.Repositories.Models;
using BuildingBlocks.Services.Document;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Models;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Translation;
using Infrastructure.Extensions;
using Infrastructure.Factories.Document;
using Infrastructure.Helpers;
using Infrastructure.Models.Document;
using Telbebex.CommonLibrary.Enums;
using Telbebex.CommonLibrary.Helpers;
using Telbebex.PDFCreator;
using Telbebex.PDFCreator.Enums;
using Telbebex.PDFCreator.Helpers;
using Telbebex.PDFCreator.Models;

namespace Infrastructure.Services.Document
{
  /// <summary>
  /// Document generation service
  /// </summary>
  public class DocumentService : IDocumentService, IDisposable
  {
    #region FIELDS    
    /// <summary>
    /// Settings service
    /// </summary>
    private readonly ISettingsService settings;

    /// <summary>
    /// Logger service
    /// </summary>
    private readonly ILoggerService logger;

    /// <summary>
    /// The document object
    /// </summary>
    private readonly TelbebexPdfDocument pdfDocument;

    /// <summary>
    /// Translation service
    /// </summary>
    private readonly ITranslationService translationService;

    /// <summary>
    /// Page parameters
    /// </summary>
    private IPageParameters pageParameters;

    /// <summary>
    /// First page header height
    /// </summary>
    private readonly double firstPageHeaderHeight;

    /// <summary>
    /// Header image
    /// </summary>
    private readonly Stream headerImage;

    /// <summary>
    /// Footer image
    /// </summary>
    private readonly Stream footerImage;

    /// <summary>
    /// Document description
    /// </summary>
    private IDocumentModel documentDescription;

    /// <summary>
    /// The table columns width
    /// </summary>
    private double[] tableColumnsWidth;

    /// <summary>
    /// Items
    /// </summary>
    private ITable dataTable;

    /// <summary>
    /// Temporary items
    /// </summary>
    private ITable tmpDataTable;

    /// <summary>
    /// Temporary VATs records
    /// </summary>
    private IList<IVATRecord> vATsList;
    #endregion

    #region PROPERTIES
    /// <summary>
    /// Gets the header image
    /// </summary>
    private Stream HeaderImage
    {
      // Always a MemoryStream, because the constructor builds it from file bytes or from the
      // default image; GenerateDocument relies on this when it casts the value to MemoryStream.
      get { return this.headerImage; }
    }

    /// <summary>
    /// Gets the footer image
    /// </summary>
    private Stream FooterImage
    {
      // Also always a MemoryStream; when the footer file is missing, the constructor fills it from
      // the PDF object's default image bytes.
      get { return this.footerImage; }
    }

    /// <inheritdoc cref="IDocumentService"/>
    public ITable ItemsData
    {
      // Creates an empty TableModel on the first read, so the generators never see null here;
      // assigning null only makes the next read create a fresh table.
      get { return this.dataTable ?? (this.dataTable = new TableModel()); }
      set { this.dataTable = value; }
    }

    /// <inheritdoc cref="IDocumentService"/>
    public double[] ItemsTableColumnsWidth
    {
      get
      {
        if (this.tableColumnsWidth == null)
        {
          // Only when no widths are set, the printable width (page width minus left and right
          // indentation) is split equally between the columns, using one column when the table has
          // none. Example: a page width of 21 with indentations of 0.5 leaves 20, so four columns
          // get 5 each. Once created or assigned, the array is returned unchanged until it is
          // replaced, even if the column count changes.
          this.tableColumnsWidth = new double[this.ItemsData.Columns.Count > 0 ? this.ItemsData.Columns.Count : 1];
          double columnWidth = (this.pdfDocument.PageWidth - this.pdfDocument.LeftIndentation - this.pdfDocument.RightIndentation) / this.tableColumnsWidth.Length;
          for (int i = 0; i < this.tableColumnsWidth.Length; i++)
          {
            this.tableColumnsWidth[i] = columnWidth;
          }
        }

        return this.tableColumnsWidth;
      }
      // Assigning null makes the next read compute the equal split again.
      set { this.tableColumnsWidth = value; }
    }

    /// <inheritdoc cref="IDocumentService"/>
    public IBasePartner CustomerData
    {
      set
      {
        // Objects that can convert themselves are turned into the PDF company model directly;
        // other values are copied field by field, each with its localized label. A null value
        // leaves the current client unchanged.
        if (value is ICasting<IBasePartner> casting)
        {
          this.pdfDocument.Client = casting.ParseTo<PDFDocumentCompanyModel>();
        }
        else if (value is not null)
        {
          IBasePartner data = value;
          // The address is built as "City, Address", and Trim(',') removes commas only at the very
          // ends of that joined string.
          this.pdfDocument.Client = new PDFDocumentCompanyModel()
          {
            Name = new PDFDocumentRecord(DocumentsHelper.GetDocumentLabel("strCustomer_DocumentHeader"), data.Name),
            Address = new PDFDocumentRecord(DocumentsHelper.GetDocumentLabel("strAddress"), string.Format("{0}, {1}", data.City, data.Address).Trim(',')),
            Principal = new PDFDocumentRecord(DocumentsHelper.GetDocumentLabel("strPrincipal"), data.Principal),
            TaxNumber = new PDFDocumentRecord(DocumentsHelper.GetDocumentLabel("strTaxNumber"), data.TaxNumber),
            VATNumber = new PDFDocumentRecord(DocumentsHelper.GetDocumentLabel("strVATNumber"), data.VATNumber),
            BankName = new PDFDocumentRecord(DocumentsHelper.GetDocumentLabel("strBank"), data.BankName),
            BIC = new PDFDocumentRecord(DocumentsHelper.GetDocumentLabel("strBankBIC"), data.BankBIC),
            IBAN = new PDFDocumentRecord(DocumentsHelper.GetDocumentLabel("strIBAN"), data.IBAN),
            Phone = new PDFDocumentRecord(DocumentsHelper.GetDocumentLabel("strPhone"), data.Phone),
          };
        }
      }
    }

    /// <inheritdoc cref="IDocumentService"/>
    public IDocumentModel DocumentDescription
    {
      // The getter is private because only the generators read the description, and it must be set
      // before they run, since its number, descriptions and authenticity are read during
      // generation.
      private get { return this.documentDescription; }
      set { this.documentDescription = value; }
    }

    /// <inheritdoc cref="IDocumentService"/>
    public IPageParameters PageParameters
    {
      get { return this.pageParameters; }
      set
      {
        // Detaches the handler from the previous parameters, so that object no longer changes this
        // PDF document once it has been replaced.
        if (this.pageParameters is INotifyPropertyChanged oldData)
        {
          oldData.PropertyChanged -= this.PageParameters_PropertyChanged;
        }

        this.pageParameters = value;

        if (this.pageParameters is INotifyPropertyChanged newData)
        {
          newData.PropertyChanged += this.PageParameters_PropertyChanged;
        }

        // Pushes every value of the new parameters into the PDF object at once, because no change
        // event fires for values that are already set. The value must not be null, since its
        // margins are read here.
        this.pdfDocument.LeftIndentation = this.pageParameters.LeftMargin;
        this.pdfDocument.TopIndentation = this.pageParameters.TopMargin;
        this.pdfDocument.RightIndentation = this.pageParameters.RightMargin;
        this.pdfDocument.BottomIndentation = this.pageParameters.BottomMargin;
        this.pdfDocument.Orientation = this.pageParameters.PageOrientation;
        this.pdfDocument.PageFormat = this.pageParameters.PageFormat;
      }
    }
    #endregion

    #region CONSTRUCTORS
    /// <summary>
    /// Initializes a new instance of the <see cref="DocumentService"/> class.
    /// </summary>
    /// <param name="settings">Settings service</param>
    /// <param name="logger">logger service</param>
    /// <param name="translationService">translation service</param>
    /// <param name="headerPath">Header path</param>
    /// <param name="footerPath">Footer path</param>
    public DocumentService(ISettingsService settings, ILoggerService logger, ITranslationService translationService, string headerPath, string footerPath)
    {
      this.settings = settings;
      this.logger = logger;
      this.translationService = translationService;
      // The static helper receives the translation service here, so the labels built by
      // DocumentsHelper.GetDocumentLabel in the CustomerData setter and in SetSalerData depend on
      // this constructor having run.
      DocumentsHelper.InitTranslationService(translationService);

      this.vATsList = new List<IVATRecord>();

      // Starts as portrait A4 with an indentation of 0.5 on every side; the page parameters built
      // below copy these values and the PDF's page size, so both objects begin in agreement.
      this.pdfDocument = new TelbebexPdfDocument(ESupportedPageFormats.A4, EPageOrientations.Portrait, 0.5, 0.5, 0.5, 0.5, true);
      // Keeps the library's first-page header height, because GenerateReport sets it to 0 and
      // GenerateDocument restores it from this copy.
      this.firstPageHeaderHeight = this.pdfDocument.FirstPageHeaderHeight;
      this.pageParameters = new PageParameters(new SizeHelper((float)this.pdfDocument.PageWidth, (float)this.pdfDocument.PageHeight))
      {
        LeftMargin = this.pdfDocument.LeftIndentation,
        TopMargin = this.pdfDocument.TopIndentation,
        RightMargin = this.pdfDocument.RightIndentation,
        BottomMargin = this.pdfDocument.BottomIndentation,
        PageOrientation = this.pdfDocument.Orientation,
        PageFormat = this.pdfDocument.PageFormat,
      };

      // Subscribes directly instead of using the PageParameters setter, since the values were just
      // copied from the PDF object and do not need to be pushed back.
      if (this.pageParameters is INotifyPropertyChanged newData)
      {
        newData.PropertyChanged += this.PageParameters_PropertyChanged;
      }

      // A header or footer image not saved yet (clean install) falls back to the default image.
      if (File.Exists(headerPath))
      {
        // The whole file is read into memory, so later changes to the file do not affect this
        // instance; the stream stays open until Dispose.
        var imageBytes = File.ReadAllBytes(headerPath);
        this.headerImage = new MemoryStream(imageBytes);
      }
      else
      {
        this.headerImage = new MemoryStream(this.pdfDocument.DefaultHeaderImage);
      }

      if (File.Exists(footerPath))
      {
        var imageBytes = File.ReadAllBytes(footerPath);
        this.footerImage = new MemoryStream(imageBytes);
      }
      else
      {
        this.footerImage = new MemoryStream(this.pdfDocument.DefaultHeaderImage);
      }
    }
    #endregion

    #region METHODS

    /// <inheritdoc cref="IDocumentService"/>
    public void AddNewVATRecord(IVATRecord vAT)
    {
      // The Contains overload that takes a rate is used here as a lookup that returns the record
      // with the same VAT rate, or null. A match absorbs the new record through Increase instead
      // of being added, so there is one entry per rate as long as every record is added through
      // this method.
      var checkedVATModel = this.vATsList.Contains(vAT.VATRate);
      if (checkedVATModel != null)
      {
        checkedVATModel.Increase(vAT);
      }
      else
      {
        this.vATsList.Add(vAT);
      }
    }

    /// <inheritdoc cref="IDocumentService"/>
    public bool GenerateReport()
    {
      // Scales the current column widths to the work area and converts the collected VAT records.
      // This runs outside the try, so its exceptions reach the caller instead of producing a false
      // result.
      this.SetColumnsWidth(EDocumentTypes.Report);
      // The report uses the same header and footer on every page and starts from an emptied
      // document.
      this.pdfDocument.DifferentFirstPageHeaderFooter = false;
      this.pdfDocument.Clear();

      try
      {
        #region Content
        // The report has no first-page header band; GenerateDocument restores the saved height for
        // the other document types.
        this.pdfDocument.FirstPageHeaderHeight = 0;

        // Title block: the document number is centered in bold at size 19.5, followed by the
        // description at size 13.5.
        this.pdfDocument.AddNewItemToContent(
          this.pdfDocument.CreateParagraph(
            this.DocumentDescription.DocumentNumber,
            new PDFDocumentFontModel() { FontName = EPDFDocumentSupportedFontFamilies.RobotoCondensed_Bold, FontSize = 19.5, IsBold = true },
            EPDFDocumentHorizontalAlignments.Center));
        this.pdfDocument.AddNewItemToContent(
          this.pdfDocument.CreateParagraph(
            this.DocumentDescription.DocumentDescription,
            new PDFDocumentFontModel() { FontName = EPDFDocumentSupportedFontFamilies.RobotoCondensed_Bold, FontSize = 13.5 },
            EPDFDocumentHorizontalAlignments.Center));

        // empty line after header
        this.pdfDocument.AddNewItemToContent(this.pdfDocument.CreateSpace(1));

        // fill documents number cells
        var columnsWidth = this.ItemsTableColumnsWidth.Sum() / 2.0;
        // Each half of the grid gets half of the summed table width. The source document number
        // therefore sits at the left and today's date, formatted with the settings' date format,
        // at the right edge of the table.
        var firstCell = new PDFDocumentCellModel()
        {
          Value = this.DocumentDescription.SourceDocumentNumber,
        };

        firstCell.Font.FontSize = 12;

        var secondCell = new PDFDocumentCellModel()
        {
          Value = DateTime.Now.ToString(settings.DateFormat),
          HorizontalAlignment = EPDFDocumentHorizontalAlignments.Right,
        };

        secondCell.Font.FontSize = 13.5;

        this.pdfDocument.AddNewItemToContent(this.pdfDocument.CreateAndFillGrid(new List<PDFDocumentTwoColumnsDataModel>()
          {
            new ()
            {
              FirstColumnValue = firstCell,
              SecondColumnValue = secondCell,
            },
          }, columnsWidth, columnsWidth, null));

        // The items table has a header background of RGB 30, 144, 255, bold header text and
        // alternating row backgrounds; its columns and rows are copied from ItemsData as they are.
        var dataTable = new PDFDocumentTableModel();
        dataTable.HeaderBackground.Color_R = 30;
        dataTable.HeaderBackground.Color_G = 144;
        dataTable.HeaderBackground.Color_B = 255;

        dataTable.HeaderFont.IsBold = true;
        dataTable.DifferentEvenRowsBackground = true;

        foreach (var column in this.ItemsData.Columns)
        {
          dataTable.Columns.Add(new PDFDocumentTableCellModel(column.Value, column.ValueType));
        }

        foreach (var row in this.ItemsData.Rows)
        {
          dataTable.AddRow(row);
        }

        // Uses the widths scaled by SetColumnsWidth, so the table spans the work area.
        this.pdfDocument.AddNewItemToContent(this.pdfDocument.CreateAndFillTable(dataTable, this.ItemsTableColumnsWidth));

        // Rendering is what lets SaveDocument and ConvertDocumentToImageList act. If anything
        // above throws, the error is logged and false is returned.
        this.pdfDocument.RenderDocument();
        return true;
        #endregion
      }
      catch (Exception e)
      {
        this.logger.RegisterError(this, e, nameof(this.GenerateReport));
        return false;
      }
      finally
      {
        // Runs on success and on failure. The items are cloned into the temporary table before
        // ItemsData.Refresh, so SetColumnsWidth can restore them on the next call, and the VAT
        // list ends up empty so old records do not carry over into the next document.
        this.CacheTempData();
        this.ItemsData.Refresh();
        this.vATsList.Clear();
      }
    }

    /// <inheritdoc cref="IDocumentService"/>
    public bool GenerateInvoice(EDocumentVersionsPrinting versionPrinting = EDocumentVersionsPrinting.Single)
    {
      // Column widths and VAT totals are prepared before GenerateDocument clears and rebuilds the
      // PDF. A wrong column count throws here, outside GenerateDocument's try.
      this.SetColumnsWidth(EDocumentTypes.Invoice);
      return this.GenerateDocument(EDocumentTypes.Invoice, versionPrinting);
    }

    /// <inheritdoc cref="IDocumentService"/>
    public bool GenerateCreditNote(EDocumentVersionsPrinting versionPrinting = EDocumentVersionsPrinting.Single)
    {
      // Same flow as GenerateInvoice; the document type then decides which description fields are
      // cleared and whether the bank and deal blocks appear.
      this.SetColumnsWidth(EDocumentTypes.CreditNote);
      return this.GenerateDocument(EDocumentTypes.CreditNote, versionPrinting);
    }

    /// <inheritdoc cref="IDocumentService"/>
    public bool GenerateDebitNote(EDocumentVersionsPrinting versionPrinting = EDocumentVersionsPrinting.Single)
    {
      this.SetColumnsWidth(EDocumentTypes.DebitNote);
      return this.GenerateDocument(EDocumentTypes.DebitNote, versionPrinting);
    }

    /// <inheritdoc cref="IDocumentService"/>
    public bool GenerateProformInvoice(EDocumentVersionsPrinting versionPrinting = EDocumentVersionsPrinting.Single)
    {
      this.SetColumnsWidth(EDocumentTypes.ProformaInvoice);
      return this.GenerateDocument(EDocumentTypes.ProformaInvoice, versionPrinting);
    }

    /// <inheritdoc cref="IDocumentService"/>
    public bool GenerateSaleReceipt(EDocumentVersionsPrinting versionPrinting = EDocumentVersionsPrinting.Single)
    {
      this.SetColumnsWidth(EDocumentTypes.SaleReceipt);
      return this.GenerateDocument(EDocumentTypes.SaleReceipt, versionPrinting);
    }

    /// <inheritdoc cref="IDocumentService"/>
    public bool GenerateDeliveryReceipt(EDocumentVersionsPrinting versionPrinting = EDocumentVersionsPrinting.Single)
    {
      this.SetColumnsWidth(EDocumentTypes.DeliveryReceipt);

      // Keeps the client's name value but relabels it with the strSupplier label. CustomerData
      // must be set first, because Client.Name is read here.
      this.pdfDocument.Client.Name = new PDFDocumentRecord(DocumentsHelper.GetDocumentLabel("strSupplier"), this.pdfDocument.Client.Name.Value);
      return this.GenerateDocument(EDocumentTypes.DeliveryReceipt, versionPrinting);
    }

    /// <inheritdoc cref="IDocumentService"/>
    public bool GenerateRefundProtocol(EDocumentVersionsPrinting versionPrinting = EDocumentVersionsPrinting.Single)
    {
      this.SetColumnsWidth(EDocumentTypes.RefundProtocol);

      // Same relabeling as for delivery receipts, here with the strCustomer label.
      this.pdfDocument.Client.Name = new PDFDocumentRecord(DocumentsHelper.GetDocumentLabel("strCustomer"), this.pdfDocument.Client.Name.Value);
      return this.GenerateDocument(EDocumentTypes.RefundProtocol, versionPrinting);
    }

    /// <inheritdoc cref="IDocumentService"/>
    public bool GenerateStockTakingProtocol(EDocumentVersionsPrinting versionPrinting = EDocumentVersionsPrinting.Single)
    {
      // Stock-taking protocols need nine item columns, which SetColumnsWidth checks, and they get
      // a total row instead of the VAT summary.
      this.SetColumnsWidth(EDocumentTypes.StockTakingProtocol);
      return this.GenerateDocument(EDocumentTypes.StockTakingProtocol, versionPrinting);
    }

    /// <inheritdoc cref="IDocumentService"/>
    public ESaveFileStatuses SaveDocument(string path)
    {
      // Nothing is written until a document has been rendered, and a locked target file is
      // reported instead of being written.
      if (this.pdfDocument.IsRenderedDocument)
      {
        if (TelbebexPdfDocument.FileIsLocked(path))
        {
          return ESaveFileStatuses.FileIsLocked;
        }

        this.pdfDocument.Save(path);
        return ESaveFileStatuses.Ok;
      }

      return ESaveFileStatuses.NoData;
    }

    /// <inheritdoc cref="IDocumentService"/>
    public List<Stream> ConvertDocumentToImageList()
    {
      if (this.pdfDocument.IsRenderedDocument)
      {
        // Passes null to the conversion; when nothing has been rendered, the result is an empty
        // list rather than null.
        return this.pdfDocument.ConvertPdfToImage(null);
      }
      return new List<Stream>();
    }

    /// <inheritdoc cref="IDocumentService"/>
    public void Dispose()
    {
      // Only the two image streams are released here; the settings, logger and translation
      // services are left untouched.
      if (this.headerImage != null)
      {
        this.headerImage.Close();
        this.headerImage.Dispose();
      }

      if (this.footerImage != null)
      {
        this.footerImage.Close();
        this.footerImage.Dispose();
      }
    }

    /// <summary>
    /// Sets the properties from <see cref="PageParameters"/> propety
    /// changes in <see cref="pageParameters"/>.
    /// </summary>
    /// <param name="sender">Sender data</param>
    /// <param name="e">Event arguments.</param>
    private void PageParameters_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Copies only the changed value into the PDF object, so the page parameters and the PDF stay
      // in step.
      switch (e.PropertyName)
      {
        case nameof(this.PageParameters.LeftMargin):
          this.pdfDocument.LeftIndentation = this.pageParameters.LeftMargin;
          break;
        case nameof(this.PageParameters.TopMargin):
          this.pdfDocument.TopIndentation = this.pageParameters.TopMargin;
          break;
        case nameof(this.PageParameters.RightMargin):
          this.pdfDocument.RightIndentation = this.pageParameters.RightMargin;
          break;
        case nameof(this.PageParameters.BottomMargin):
          this.pdfDocument.BottomIndentation = this.pageParameters.BottomMargin;
          break;
        case nameof(this.PageParameters.PageOrientation):
          this.pdfDocument.Orientation = this.pageParameters.PageOrientation;
          // After an orientation change, the PDF's page width and height are read again and passed
          // back to the parameters. This keeps WorkAreaWidth, which the column widths depend on,
          // in line with the page.
          this.PageParameters.UpdatePageSize(new SizeHelper((float)this.pdfDocument.PageWidth, (float)this.pdfDocument.PageHeight));
          break;
        case nameof(this.PageParameters.PageFormat):
          this.pdfDocument.PageFormat = this.pageParameters.PageFormat;
          this.PageParameters.UpdatePageSize(new SizeHelper((float)this.pdfDocument.PageWidth, (float)this.pdfDocument.PageHeight));
          break;
        // PageSize changes are ignored here; the size only flows from the PDF object into the
        // parameters.
        case nameof(this.PageParameters.PageSize):
          break;
      }
    }

    /// <summary>
    /// Generates the document.
    /// </summary>
    /// <param name="documentType">The document type</param>
    /// <param name="versionPrinting">Printing version</param>
    /// <returns>Operation result</returns>
    private bool GenerateDocument(EDocumentTypes documentType, EDocumentVersionsPrinting versionPrinting)
    {
      // Clearing the PDF, copying the description into the PDF model and filling the seller data
      // all happen before the try. Failures there, such as an unset DocumentDescription, therefore
      // reach the caller instead of returning false.
      this.pdfDocument.Clear();
      this.pdfDocument.Document = this.DocumentDescription.ParseTo<PDFDocumentDecriptionModel>();
      this.SetSalerData(documentType);

      try
      {
        // Restores the first-page header height saved in the constructor, because GenerateReport
        // sets it to 0.
        this.pdfDocument.FirstPageHeaderHeight = this.firstPageHeaderHeight;
        this.pdfDocument.CreateDefaultHeaderFooterGrid();

        #region First Page Header
        // The first-page header image goes into column 0 of the first-page header grid, sized to
        // that column's width and to the header height.
        this.pdfDocument.AddNewItemToFirsPageHeaderFooterGrid(EPDFDocumentAreas.Header,
          this.pdfDocument.CreateImageObject(
            (MemoryStream)this.HeaderImage,
            this.pdfDocument.GetColumnWidth(this.pdfDocument.FirstPageHeaderGrid, 0),
            EPDFDocumentHorizontalAlignments.Left,
            this.pdfDocument.FirstPageHeaderHeight));

        double columnValue = 0.0;
        double columnBank = 0.0;

        // Company data column widths for Serbia
        if (this.settings.Country.EnumValue == CountryEnums.Serbia)
        {

          // For Serbia, column 1 of the header grid is split 40/60: a width of 10 gives 4 for the
          // first part and 6 for the bank part.
          columnValue = this.pdfDocument.GetColumnWidth(this.pdfDocument.FirstPageHeaderGrid, 1) / 2.50;
          columnBank = this.pdfDocument.GetColumnWidth(this.pdfDocument.FirstPageHeaderGrid, 1) - columnValue;

        }
        else // Company data column widths for other countries
        {
          // Elsewhere the split is one third to two thirds: a width of 9 gives 3 and 6.
          columnValue = this.pdfDocument.GetColumnWidth(this.pdfDocument.FirstPageHeaderGrid, 1) / 3;
          columnBank = this.pdfDocument.GetColumnWidth(this.pdfDocument.FirstPageHeaderGrid, 1) / 3 * 2;
        }

        this.pdfDocument.AddNewItemToFirsPageHeaderFooterGrid(EPDFDocumentAreas.Header,
          this.pdfDocument.PrepareOurCompanyData(columnValue, columnBank), colIndex: 1);

        #region Footer
        // The first-page footer image is right aligned in column 1 of the first-page footer grid.
        this.pdfDocument.AddNewItemToFirsPageHeaderFooterGrid(EPDFDocumentAreas.Footer,
          this.pdfDocument.CreateImageObject(
            (MemoryStream)this.FooterImage,
            this.pdfDocument.GetColumnWidth(this.pdfDocument.FirstPageFooterGrid, 1),
            EPDFDocumentHorizontalAlignments.Right,
            this.pdfDocument.FooterHeight), colIndex: 1);

        #endregion

        #endregion

        #region Header
        // Adds the same footer image to the header/footer grid used after the first page, sized
        // from column 1 of the first-page footer grid.
        this.pdfDocument.AddNewItemToHeaderFooterGrid(
          EPDFDocumentAreas.Footer,
          this.pdfDocument.CreateImageObject(
            (MemoryStream)this.FooterImage,
            this.pdfDocument.GetColumnWidth(this.pdfDocument.FirstPageFooterGrid, 1),
            EPDFDocumentHorizontalAlignments.Right,
            this.pdfDocument.FooterHeight), colIndex: 1);
        #endregion

        #region Content
        // Number of bodies: Single gives one original, CopyOriginal one copy, OriginalCopyCopy one
        // original and one copy, and OriginalCopyCopyCopy one original and two copies, with each
        // body after the first in its own section. Any other value renders only headers and
        // footers.
        switch (versionPrinting)
        {
          case EDocumentVersionsPrinting.Single:
            this.GenerateDocumentBody(EDocumentAuthenticities.Original, documentType);
            break;
          case EDocumentVersionsPrinting.CopyOriginal:
            this.GenerateDocumentBody(EDocumentAuthenticities.Copied, documentType);
            break;
          case EDocumentVersionsPrinting.OriginalCopyCopy:
            this.GenerateDocumentBody(EDocumentAuthenticities.Original, documentType);
            this.pdfDocument.AddSection();
            this.GenerateDocumentBody(EDocumentAuthenticities.Copied, documentType);
            break;
          case EDocumentVersionsPrinting.OriginalCopyCopyCopy:
            this.GenerateDocumentBody(EDocumentAuthenticities.Original, documentType);
            this.pdfDocument.AddSection();
            this.GenerateDocumentBody(EDocumentAuthenticities.Copied, documentType);
            this.pdfDocument.AddSection();
            this.GenerateDocumentBody(EDocumentAuthenticities.Copied, documentType);
            break;
          default:
            break;
        }
        #endregion
        // Renders the assembled content into the final PDF; failures inside the try are logged and
        // reported as false.
        this.pdfDocument.RenderDocument();

        return true;
      }
      catch (Exception e)
      {
        this.logger.RegisterError(this, e, nameof(this.GenerateDocument));
        return false;
      }
      finally
      {
        // As in GenerateReport, the items are cached for reuse and the VAT list is emptied whether
        // or not generation succeeded.
        this.CacheTempData();
        this.ItemsData.Refresh();
        this.vATsList.Clear();
      }
    }

    /// <summary>
    /// Generates the document body.
    /// </summary>
    /// <param name="documentAuthenticity">Document authenticity to set in
    /// the description object.</param>
    /// <param name="documentType">The document type</param>
    private void GenerateDocumentBody(EDocumentAuthenticities documentAuthenticity, EDocumentTypes documentType)
    {
      // The authenticity is written to the caller's description object as well as to the PDF
      // model, so the last body generated leaves its value on DocumentDescription.
      this.DocumentDescription.SetDocumentAuthenticity(documentAuthenticity);
      this.pdfDocument.Document.DocumentAuthenticity = DocumentsHelper.GetDocumentAuthenticityString(documentAuthenticity);

      // The caption section is created and placed in the content now, but it is filled only
      // further down, after the per-type clearing of description fields.
      this.pdfDocument.CreateCaptionSection(null, 1);

      #region Content
      this.pdfDocument.AddNewItemToContent(this.pdfDocument.CaptionSection);

      this.pdfDocument.AddNewItemToContent(this.pdfDocument.CreateSpace(1.3));

      // Items table: no borders, a bold italic header at size 9, content at size 9 with an RGB
      // 137, 207, 240 background and white even rows.
      var dataTable = new PDFDocumentTableModel();
      dataTable.BorderLocation = EPDFDocumentBorderOptions.None;

      dataTable.HeaderFont.IsBold = true;
      dataTable.HeaderFont.IsItalic = true;
      dataTable.HeaderFont.FontSize = 9.0;

      dataTable.DifferentEvenRowsBackground = true;
      dataTable.ContentBackground = new PDFDocumentColorModel(137, 207, 240);

      dataTable.ContentFont.FontSize = 9.0;
      dataTable.EvenRowsBackground = new PDFDocumentColorModel(255, 255, 255);

      foreach (var column in this.ItemsData.Columns)
      {
        // Left-aligned columns use the value-type constructor. Other columns are mapped to the PDF
        // enum by member name, so each non-left alignment needs a same-named member in
        // EPDFDocumentHorizontalAlignments, or Enum.Parse throws.
        if (column.HorizontalAlignment == EHorizontalAlignments.Left)
        {
          dataTable.Columns.Add(new PDFDocumentTableCellModel(column.Value, column.ValueType));
        }
        else
        {
          dataTable.Columns.Add(new PDFDocumentTableCellModel(
            column.Value,
            (EPDFDocumentHorizontalAlignments)Enum.Parse(typeof(EPDFDocumentHorizontalAlignments), column.HorizontalAlignment.ToString())));
        }
      }

      // When Rows is null, the table is rendered with headers only.
      if (this.ItemsData.Rows != null)
      {
        foreach (var row in this.ItemsData.Rows)
        {
          dataTable.AddRow(row);
        }
      }

      // PrepareOperationData lays out the table with the widths computed in SetColumnsWidth.
      this.pdfDocument.AddNewItemToContent(this.pdfDocument.PrepareOperationData(this.ItemsTableColumnsWidth, dataTable));

      if (documentType == EDocumentTypes.StockTakingProtocol)
      {
        // Total row for stock taking: a label cell 1.5 wide and a value cell as wide as the last
        // item column, holding the sum of every row's last cell. The first row's length gives that
        // index, so at least one row is required.
        var column = 1.5;
        var cellWidth = this.ItemsTableColumnsWidth[this.ItemsTableColumnsWidth.Length - 1];

        var firstCell = new PDFDocumentCellModel()
        {
          Value = string.Format("{0}:", this.translationService.LocalizeDocument("strTotal")),
          HorizontalAlignment = EPDFDocumentHorizontalAlignments.Right,
        };

        firstCell.Font.FontSize = 9.0;
        firstCell.Font.IsBold = true;

        var secondCell = new PDFDocumentCellModel()
        {
          Value = this.GetTotalAmount(this.ItemsData.Rows[0].Length - 1),
          HorizontalAlignment = EPDFDocumentHorizontalAlignments.Right,
        };

        secondCell.Font.FontSize = 9.0;
        secondCell.Font.IsBold = true;


        var table = this.pdfDocument.CreateAndFillGrid(new List<PDFDocumentTwoColumnsDataModel>()
          {
            new ()
            {
              FirstColumnValue = firstCell,
              SecondColumnValue = secondCell,
            },
          }, column, cellWidth, null);

        // Indents the grid so that its right edge sits 0.13 cm inside the right side of the work
        // area. Example: a work area of 18 and a last column of 2.5 give 18 - 1.5 - 2.5 - 0.13 =
        // 13.87cm.
        table.Rows.LeftIndent = $"{this.PageParameters.WorkAreaWidth - column - cellWidth - 0.13}cm";

        this.pdfDocument.AddNewItemToContent(table);
      }
      else
      {
        // Other types get the VAT summary with widths 4 and 2.5, right aligned, with a white bold
        // size-9 font passed as the last argument.
        this.pdfDocument.AddNewItemToContent(this.pdfDocument.PrepareVATData(
        4, 2.5,
        EPDFDocumentHorizontalAlignments.Right, null, EPDFDocumentBorderOptions.Left,
        EPDFDocumentHorizontalAlignments.Right,
        null,
        null,
        new PDFDocumentFontModel
        {
          FontColor = new PDFDocumentColorModel(255, 255, 255),
          FontSize = 9,
          IsBold = true,
        }));
      }
      // Like the caption, the additional data section is placed now and filled at the end of this
      // method; the signature block follows it.
      this.pdfDocument.CreateAdditionalDataSection(null, 2);

      this.pdfDocument.AddNewItemToContent(this.pdfDocument.AdditionalDataSection);

      this.pdfDocument.AddNewItemToContent(
        this.pdfDocument.PrepareSignatureData(null, 2));
      #endregion

      // Clears fields by type before the caption is filled. Invoices drop both descriptions;
      // receipts and protocols drop the source description and the authenticity set above, leaving
      // that string empty for them; debit and credit notes keep every field.
      switch (documentType)
      {
        case EDocumentTypes.ProformaInvoice:
        case EDocumentTypes.Invoice:
          this.pdfDocument.Document.DocumentDescription = string.Empty;
          this.pdfDocument.Document.SourceDocumentDescription = string.Empty;
          break;
        case EDocumentTypes.SaleReceipt:
        case EDocumentTypes.DeliveryReceipt:
        case EDocumentTypes.RefundProtocol:
        case EDocumentTypes.StockTakingProtocol:
          this.pdfDocument.Document.SourceDocumentDescription = string.Empty;
          this.pdfDocument.Document.DocumentAuthenticity = string.Empty;
          break;
        case EDocumentTypes.DebitNote:
        case EDocumentTypes.CreditNote:
        default:
          break;
      }

      #region Caption
      // Stock-taking protocols have no client block; for other types, column 0 of the caption is
      // split between labels and values.
      if (documentType != EDocumentTypes.StockTakingProtocol)
      {
        double clientColumn = 0.0;

        double clientColumnValue = 0.0;
        
        // Client data column widths for Serbia
        if (this.settings.Country.EnumValue == CountryEnums.Serbia)
        {

          // Serbia gives a third of the column to labels, so a width of 9 gives 3 and 6; elsewhere
          // labels get a quarter, so a width of 8 gives 2 and 6.
          clientColumn = this.pdfDocument.GetColumnWidth(this.pdfDocument.CaptionSection, 0) / 3;

        }
        else // Client data column widths for other countries
        {

          clientColumn = this.pdfDocument.GetColumnWidth(this.pdfDocument.CaptionSection, 0) / 4;
          
        }

        clientColumnValue = this.pdfDocument.GetColumnWidth(this.pdfDocument.CaptionSection, 0) - clientColumn;

        this.pdfDocument.AddNewItemToCaptionSection(
          this.pdfDocument.PrepareClientData(clientColumn, clientColumnValue), 0);
      }

      // Document data takes row 0, column 1 of the caption, split in half between labels and
      // values.
      this.pdfDocument.AddNewItemToCaptionSection(
        this.pdfDocument.PrepareDocumentData(this.pdfDocument.GetColumnWidth(this.pdfDocument.CaptionSection, 1) / 2, this.pdfDocument.GetColumnWidth(this.pdfDocument.CaptionSection, 1) / 2),
        0, 1);
      #endregion

      #region Additional data

      // One bold italic size-9 font is shared by every block of the additional data section.
      var additionalData = new PDFDocumentFontModel()
      {
        IsBold = true,
        IsItalic = true,
        FontSize = 9.0,
      };

      // Payment data splits column 0 of the additional data section in half and is added for every
      // document type.
      this.pdfDocument.AddNewItemToAdditionalDataSection(
        this.pdfDocument.PreparePaymentData(this.pdfDocument.GetColumnWidth(this.pdfDocument.AdditionalDataSection, 0) / 2, this.pdfDocument.GetColumnWidth(this.pdfDocument.AdditionalDataSection, 0) / 2, additionalData));


      // This condition depends on the numeric values of EDocumentTypes: every type whose value is
      // not greater than CreditNote's, plus ProformaInvoice, gets the bank and deal description
      // blocks in row 1.
      if (documentType <= EDocumentTypes.CreditNote || documentType == EDocumentTypes.ProformaInvoice)
      {
        // Bank data gives a quarter of column 0 to labels and three quarters to values: a width of
        // 8 gives 2 and 6.
        this.pdfDocument.AddNewItemToAdditionalDataSection(this.pdfDocument.PrepareBankData(
          this.pdfDocument.GetColumnWidth(this.pdfDocument.AdditionalDataSection, 0) / 4, 
          (this.pdfDocument.GetColumnWidth(this.pdfDocument.AdditionalDataSection, 0) / 4) * 3, 
          additionalData), 1, 0);

        this.pdfDocument.AddNewItemToAdditionalDataSection(
          this.pdfDocument.PrepareDealDescriptionData(
            this.pdfDocument.GetColumnWidth(this.pdfDocument.AdditionalDataSection, 1) / 2,
            this.pdfDocument.GetColumnWidth(this.pdfDocument.AdditionalDataSection, 1) / 2,
            additionalData),
          rowIndex: 1, colIndex: 1);
      }
      #endregion
    }

    /// <summary>
    /// Sets the columns width.
    /// </summary>
    /// <param name="documentType">The document type</param>
    /// <exception cref="Exception">Invalid columns count</exception>
    private void SetColumnsWidth(EDocumentTypes documentType)
    {
      // An items table with no columns is refilled from the copy that CacheTempData saved after
      // the previous generation. The copy is then dropped, so it is restored only once.
      if (this.ItemsData.Columns.Count == 0 && this.tmpDataTable != null)
      {
        this.ItemsData.Copy(this.tmpDataTable);
        this.tmpDataTable = null;
      }

      // Turns the collected VAT records into the PDF VAT model as localized, price-formatted
      // strings; the total adds base plus VAT over all rates. Example: base 100 at 20% with VAT
      // 20, plus base 50 at 10% with VAT 5, gives a total of 175.
      if (this.vATsList.Count > 0)
      {
        IList<PDFDocumentVATRecord> vats = new List<PDFDocumentVATRecord>();
        double totalVATs = 0.0;
        foreach (var vat in this.vATsList)
        {
          PDFDocumentVATRecord vatRecord = new ()
          {
            VATRate = new PDFDocumentRecord(string.Empty, vat.VATRate.ToString()),
            VATBase = new PDFDocumentRecord(string.Format("{0}:", this.translationService.LocalizeDocument("strSumWithoutVAT")), vat.VATBase.ToString(this.settings.PriceFormat)),
            VATSum =
              new PDFDocumentRecord(string.Format("{0} {1}%:", this.translationService.LocalizeDocument("strVAT"), vat.VATRate.ToString()), vat.VATSum.ToString(this.settings.PriceFormat)),
          };
          vats.Add(vatRecord);
          totalVATs += vat.VATBase + vat.VATSum;
        }

        this.pdfDocument.VATs = new PDFDocumentVATModel()
        {
          VATRecords = vats,
          TotalVATs = new PDFDocumentRecord(string.Format("{0}:", this.translationService.LocalizeDocument("strTotal")), totalVATs.ToString(this.settings.PriceFormat)),
        };
        // Emptied so the same records are not converted again on the next call.
        this.vATsList.Clear();
      }

      switch (documentType)
      {
        case EDocumentTypes.ProformaInvoice:
        case EDocumentTypes.Invoice:
        case EDocumentTypes.CreditNote:
        case EDocumentTypes.DebitNote:
        case EDocumentTypes.SaleReceipt:
        case EDocumentTypes.DeliveryReceipt:
        case EDocumentTypes.RefundProtocol:
          // The Generate methods call this outside their try blocks, so this exception reaches
          // their caller.
          if (this.ItemsData.Columns.Count != 8)
          {
            throw new Exception("Invalid columns count!");
          }

          // Seven columns get fixed widths and column 2 gets whatever remains of the work area.
          // The fixed widths sum to 11.5, so a work area of 18 leaves 6.5 for column 2.
          this.ItemsTableColumnsWidth = new double[8];
          this.ItemsTableColumnsWidth[0] = 1;
          this.ItemsTableColumnsWidth[1] = 1.5;
          this.ItemsTableColumnsWidth[3] = 2;
          this.ItemsTableColumnsWidth[4] = 1.5;
          this.ItemsTableColumnsWidth[5] = 1.5;
          this.ItemsTableColumnsWidth[6] = 1.5;
          this.ItemsTableColumnsWidth[7] = 2.5;

          // Index 2 is still 0 in the new array, so Sum adds only the fixed widths.
          this.ItemsTableColumnsWidth[2] = this.PageParameters.WorkAreaWidth - this.ItemsTableColumnsWidth.Sum();
          break;
        case EDocumentTypes.StockTakingProtocol:
          if (this.ItemsData.Columns.Count != 9)
          {
            throw new Exception("Invalid columns count!");
          }

          // With nine columns the fixed widths sum to 14.8, so a work area of 18 leaves 3.2 for
          // column 2.
          this.ItemsTableColumnsWidth = new double[9];
          this.ItemsTableColumnsWidth[0] = 1;
          this.ItemsTableColumnsWidth[1] = 1.5;
          this.ItemsTableColumnsWidth[3] = 2;
          this.ItemsTableColumnsWidth[4] = 2.1;
          this.ItemsTableColumnsWidth[5] = 2.1;
          this.ItemsTableColumnsWidth[6] = 2.1;
          this.ItemsTableColumnsWidth[7] = 1.5;
          this.ItemsTableColumnsWidth[8] = 2.5;

          this.ItemsTableColumnsWidth[2] = this.PageParameters.WorkAreaWidth - this.ItemsTableColumnsWidth.Sum();
          break;
        case EDocumentTypes.Report:
          // Report widths keep their proportions and are scaled to fill the work area. Widths of
          // 5, 5 and 5 (sum 15) with a work area of 18 give a factor of 1.2, so each becomes 6.
          // The current array is used: either the getter's equal split or widths set earlier.
          var coef = this.PageParameters.WorkAreaWidth / this.ItemsTableColumnsWidth.Sum();
          for (int i = 0; i < this.ItemsTableColumnsWidth.Length; i++)
          {
            this.ItemsTableColumnsWidth[i] = this.ItemsTableColumnsWidth[i] * coef;
          }

          break;
      }
    }

    /// <summary>
    /// Caches the temporary data.
    /// </summary>
    private void CacheTempData()
    {
      // The clone keeps the items for SetColumnsWidth to restore. The VAT list is rebuilt by
      // parsing the formatted strings of the PDF VAT model, which requires float.Parse and
      // double.Parse to read the price format's output under the current culture.
      this.tmpDataTable = this.ItemsData.Clone();
      this.vATsList.Clear();
      if (this.pdfDocument.VATs.VATRecords != null)
      {
        foreach (var vatModel in this.pdfDocument.VATs.VATRecords)
        {
          this.vATsList.Add(new DocumentVATModel(float.Parse(vatModel.VATRate.Value), double.Parse(vatModel.VATBase.Value), double.Parse(vatModel.VATSum.Value)));
        }
      }
    }

    /// <summary>
    /// Sets the saler data.
    /// </summary>
    /// <param name="documentType">The document type</param>
    private void SetSalerData(EDocumentTypes documentType)
    {
      // Label for the seller block: strSupplier by default, strRecipient_DocumentHeader for
      // delivery receipts and strCompany for stock taking.
      string head1Key = "strSupplier";

      switch (documentType)
      {
        case EDocumentTypes.DeliveryReceipt:
          head1Key = "strRecipient_DocumentHeader";
          break;
        case EDocumentTypes.StockTakingProtocol:
          head1Key = "strCompany";
          break;
      }

      // Name, address and principal are shortened by TrimField; the other company fields are used
      // as stored.
      this.pdfDocument.Saler.Name = new PDFDocumentRecord(DocumentsHelper.GetDocumentLabel(head1Key), this.TrimField(this.settings.AppSettings[ESettingKeys.COMPANY_NAME].ParseTo<string>()));
      // The city and address settings are formatted directly into "City, Address", with commas
      // trimmed only at the ends.
      this.pdfDocument.Saler.Address = new PDFDocumentRecord(DocumentsHelper.GetDocumentLabel("strAddress"), this.TrimField(string.Format("{0}, {1}",
        this.settings.AppSettings[ESettingKeys.COMPANY_CITY],
        this.settings.AppSettings[ESettingKeys.COMPANY_ADDRESS]).Trim(',')));
      this.pdfDocument.Saler.Principal = new PDFDocumentRecord(DocumentsHelper.GetDocumentLabel("strPrincipal"), this.TrimField(this.settings.AppSettings[ESettingKeys.COMPANY_PRINCIPAL].ParseTo<string>()));
      this.pdfDocument.Saler.Phone = new PDFDocumentRecord(DocumentsHelper.GetDocumentLabel("strPhone"), this.settings.AppSettings[ESettingKeys.COMPANY_PHONE].ParseTo<string>());
      this.pdfDocument.Saler.TaxNumber = new PDFDocumentRecord(DocumentsHelper.GetDocumentLabel("strTaxNumber"), this.settings.AppSettings[ESettingKeys.COMPANY_TAXNUMBER].ParseTo<string>());
      this.pdfDocument.Saler.VATNumber = new PDFDocumentRecord(DocumentsHelper.GetDocumentLabel("strVATNumber"), this.settings.AppSettings[ESettingKeys.COMPANY_VATNUMBER].ParseTo<string>());
      this.pdfDocument.Saler.BankName = new PDFDocumentRecord(DocumentsHelper.GetDocumentLabel("strBank"), this.settings.AppSettings[ESettingKeys.COMPANY_BANK_NAME].ParseTo<string>());
      this.pdfDocument.Saler.BIC = new PDFDocumentRecord(DocumentsHelper.GetDocumentLabel("strBankBIC"), this.settings.AppSettings[ESettingKeys.COMPANY_BANK_BIC].ParseTo<string>());
      this.pdfDocument.Saler.IBAN = new PDFDocumentRecord(DocumentsHelper.GetDocumentLabel("strIBAN"), this.settings.AppSettings[ESettingKeys.COMPANY_IBAN].ParseTo<string>());
      this.pdfDocument.Saler.StoreName = new PDFDocumentRecord(DocumentsHelper.GetDocumentLabel("strObject"), this.settings.AppSettings[ESettingKeys.Company_StoreName].ParseTo<string>());
    }

    /// <summary>
    /// Trims the field.
    /// </summary>
    /// <param name="fieldValue">Field value</param>
    /// <param name="maxFieldLength">Maximum field length</param>
    /// <returns>Trimmed value</returns>
    private string TrimField(string fieldValue, int maxFieldLength = 70)
    {
      // A value longer than the limit keeps its first maxFieldLength characters plus "...": 75
      // characters with the default of 70 become 73 characters. The value must not be null.
      if (fieldValue.Length > maxFieldLength)
      {
        fieldValue = fieldValue.Substring(0, maxFieldLength) + "...";
      }

      return fieldValue;
    }

    /// <summary>
    /// Gets the total amount for items.
    /// </summary>
    /// <param name="amountColumnIndex">Amount column index</param>
    /// <returns>Total amount</returns>
    private string GetTotalAmount(int amountColumnIndex)
    {
      // Sums the chosen cell of every row as a decimal parsed under the current culture and
      // formats the result with the price format; a cell that does not parse throws. Example:
      // cells 10.5 and 4.5 sum to 15.
      decimal totalAmount = 0;
      foreach (var row in this.ItemsData.Rows)
      {
        totalAmount += Decimal.Parse(row[amountColumnIndex]);
      }

      return totalAmount.ToString(this.settings.PriceFormat);
    }
    #endregion
  }
}
