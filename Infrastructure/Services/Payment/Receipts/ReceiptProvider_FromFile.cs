using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using BuildingBlocks.Services.Configuration;
using PrinterService.BasePrinterServices;
using PrinterService.Enums;
using Telbebex.CommonLibrary.Enums;
using Telbebex.DeviceService.Interfaces;

namespace Infrastructure.Services.Payment.Receipts
{
    /// <summary>
    /// Receipt templates read from text files in the configuration's receipts folder, one file per
    /// receipt type ("SalesReceipt.txt", ...). A missing file is written with the device's default
    /// template on first use, so the operator can edit it; an empty file means "use the device's
    /// default".
    /// </summary>
    public class ReceiptProvider_FromFile : IReceiptProvider
    {
        #region Private fields
        /// <summary>
        /// The receipt types the fiscal device asks templates for, with the default document of each.
        /// </summary>
        private static readonly Dictionary<EECCheckTypes, SupportedDocumentsEnum> receiptTypes = new()
        {
            { EECCheckTypes.SalesReceipt, SupportedDocumentsEnum.FiscalCheck },
            { EECCheckTypes.RefundReceipt, SupportedDocumentsEnum.Return },
            { EECCheckTypes.AdjustmentSalesReceipt, SupportedDocumentsEnum.FiscalCheck },
            { EECCheckTypes.AdjustmentRefundReceipt, SupportedDocumentsEnum.Return },
            { EECCheckTypes.UnfiscalSalesReceipt, SupportedDocumentsEnum.NonFiscalCheck },
            { EECCheckTypes.DeferredUnfiscalSalesReceipt, SupportedDocumentsEnum.NonFiscalCheck },
        };

        private readonly IConfigurationService configurationService;
        private readonly Dictionary<EECCheckTypes, List<string>> templates = new();
        private bool isInitialized;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ReceiptProvider_FromFile"/> class.
        /// </summary>
        /// <param name="configurationService">Configuration naming the receipts folder.</param>
        public ReceiptProvider_FromFile(IConfigurationService configurationService)
        {
            this.configurationService = configurationService;
        }
        #endregion

        #region Events
        /// <summary>
        /// Raised with the path of a template file that does not parse.
        /// </summary>
        public event Action<string> InvalidTemplate;
        #endregion

        #region Public methods
        /// <summary>
        /// Lines of the template of <paramref name="receiptType"/>; empty when there is none or it is
        /// invalid (the device then takes its default).
        /// </summary>
        public IList<string> GetTemplate(EECCheckTypes receiptType)
        {
            if (!isInitialized)
            {
                InitTemplates();
            }

            lock (templates)
            {
                return templates.TryGetValue(receiptType, out List<string> template) ? new List<string>(template) : new List<string>();
            }
        }

        /// <summary>
        /// Reads every template file, writing the missing ones with their defaults first.
        /// </summary>
        public void InitTemplates()
        {
            string folder = configurationService.ReceiptTemplatesPath;
            Directory.CreateDirectory(folder);
            IDictionary<SupportedDocumentsEnum, List<TemplateSemantic>> defaults = TemplateGenerator.GenerateDefaultTemplateСollection();

            lock (templates)
            {
                templates.Clear();
                foreach (KeyValuePair<EECCheckTypes, SupportedDocumentsEnum> receiptType in receiptTypes)
                {
                    string path = Path.Combine(folder, receiptType.Key + ".txt");
                    if (!File.Exists(path))
                    {
                        File.WriteAllLines(path, defaults[receiptType.Value].Select(t => t.Text), Encoding.UTF8);
                    }

                    List<string> lines = File.ReadAllLines(path, Encoding.UTF8).ToList();
                    if (lines.Count == 0)
                    {
                        continue;
                    }

                    if (MapperTemplateGenerator.GetTemplateParcer(lines).Count == 0)
                    {
                        InvalidTemplate?.Invoke(path);
                        continue;
                    }

                    templates[receiptType.Key] = lines;
                }

                isInitialized = true;
            }
        }
        #endregion
    }
}
