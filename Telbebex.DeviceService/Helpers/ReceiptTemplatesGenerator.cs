/*
 * Chooses the receipt template, a list of TemplateSemantic entries, that a printer uses for each
 * receipt type. GetTemplate first asks the optional IReceiptProvider for text lines and parses
 * them. Only when that yields nothing does it fall back to the default collection built once in
 * the constructor. GetTemplates repeats this for every document type to build a full set, so a
 * template from the provider wins over the defaults.
 */
using System;
using System.Collections.Generic;
using Telbebex.CommonLibrary.Enums;
using Telbebex.DeviceService.Interfaces;
using PrinterService.BasePrinterServices;
using PrinterService.Enums;
using PrinterService.Helpers.SystemPrinters;
using PrinterService.Models.SystemPrinters;

namespace Telbebex.DeviceService.Helpers
{
  class ReceiptTemplatesGenerator
  {
    private readonly SupportedPrintersEnum printerType;
    private readonly IReceiptProvider receiptGererator;
    private readonly IDictionary<SupportedDocumentsEnum, List<TemplateSemantic>> defaultReceiptTemplates;

    public ReceiptTemplatesGenerator( SupportedPrintersEnum printerType, IReceiptProvider receiptGererator )
    {
      this.printerType = printerType;
      this.receiptGererator = receiptGererator;
      this.defaultReceiptTemplates = TemplateGenerator.GenerateDefaultTemplateСollection();
    }

    public List<TemplateSemantic> GetTemplate( EECCheckTypes receiptType )
    {
      List<TemplateSemantic> templateSemantics;
      bool isTemplateCreated = this.CreateTemplate( out templateSemantics, receiptType );

      if ( !isTemplateCreated )
        switch ( receiptType )
        {
          case EECCheckTypes.BankNote:
            // Only the Epson_TM_T9 printer gets a freshly created pay-system template for banknote
            // receipts; every other printer uses the default non-fiscal check.
            templateSemantics = this.printerType == SupportedPrintersEnum.Epson_TM_T9
              ? TemplateGenerator.CreateNonFiscalPaySystemPrinter()
              : this.defaultReceiptTemplates[ SupportedDocumentsEnum.NonFiscalCheck ];
            break;

          case EECCheckTypes.CashIn:
            templateSemantics = this.defaultReceiptTemplates[ SupportedDocumentsEnum.CashIn ];
            break;

          case EECCheckTypes.CashOut:
            templateSemantics = this.defaultReceiptTemplates[ SupportedDocumentsEnum.CashOut ];
            break;

          case EECCheckTypes.TextDocument:
            templateSemantics = this.defaultReceiptTemplates[ SupportedDocumentsEnum.TextDocument ];
            break;

          case EECCheckTypes.XReport:
          case EECCheckTypes.ZReport:
            templateSemantics = this.defaultReceiptTemplates[ SupportedDocumentsEnum.DailyMethodicalCounterIndexes ];
            break;

          case EECCheckTypes.CheckReport:
            templateSemantics = this.defaultReceiptTemplates[ SupportedDocumentsEnum.CheckReport ];
            break;

          // Any other receipt type falls back to the fiscal check template; these lookups throw
          // KeyNotFoundException if the default collection lacks the key.
          default:
            templateSemantics = this.defaultReceiptTemplates[ SupportedDocumentsEnum.FiscalCheck ];
            break;
        }

      return templateSemantics;
    }

    public IDictionary<SupportedDocumentsEnum, List<TemplateSemantic>> GetTemplates()
    {
      IDictionary<SupportedDocumentsEnum, List<TemplateSemantic>> templates = new Dictionary<SupportedDocumentsEnum, List<TemplateSemantic>>();

      // Document types whose Convert gives a receipt type go through GetTemplate, so provider
      // templates apply to them; the rest are copied from the defaults when present and otherwise
      // left out.
      foreach ( SupportedDocumentsEnum item in Enum.GetValues( typeof( SupportedDocumentsEnum ) ) )
      {
        if ( item.Convert() != EECCheckTypes.None )
          templates.Add( item, this.GetTemplate( item.Convert() ) );
        else if ( this.defaultReceiptTemplates.ContainsKey( item ) && !templates.ContainsKey( item ) )
          templates.Add( item, this.defaultReceiptTemplates[ item ] );
      }

      return templates;
    }

    /// <summary>
    /// Returns true only when the provider gave a non-empty template that parsed to at least one
    /// entry; with no provider or an empty list it returns false and an empty list.
    /// </summary>
    private bool CreateTemplate( out List<TemplateSemantic> receiptTemplate, EECCheckTypes receiptType )
    {
      receiptTemplate = new List<TemplateSemantic>();
      IList<string> template = new List<string>();

      if ( this.receiptGererator != null )
        template = this.receiptGererator.GetTemplate( receiptType );

      if ( template != null && template.Count > 0 )
      {
        // The cast requires the provider to return a List<string>.
        receiptTemplate = MapperTemplateGenerator.GetTemplateParcer( ( List<string> ) template );

        if ( receiptTemplate == null || receiptTemplate.Count == 0 )
        {
          // When parsing gives nothing, looks up a field named InvalidTemplate on the provider's
          // runtime type and, if it holds a delegate, calls that delegate with an empty string.
          System.Reflection.FieldInfo fieldInfo = this.receiptGererator.GetType().GetField( "InvalidTemplate", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public );
          if ( fieldInfo != null )
          {
            var fieldInfoValue = fieldInfo.GetValue( this.receiptGererator );
            if ( fieldInfoValue != null )
              ( fieldInfoValue as Delegate )?.DynamicInvoke( new object[] { string.Empty } );
          }
        }
      }

      return receiptTemplate != null && receiptTemplate.Count > 0;
    }
  }
}
