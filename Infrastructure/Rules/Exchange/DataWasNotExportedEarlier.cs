using BuildingBlocks.Commands;
using BuildingBlocks.Enums;
using BuildingBlocks.Repositories;
using BuildingBlocks.Repositories.Models;
using BuildingBlocks.Services.DialogBox;
using BuildingBlocks.Services.Translation;
using Telbebex.ExchangeDataService.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Infrastructure.Rules.Exchange
{
    /// <summary>
    /// Before an export, looks for an earlier export of the same kind over the same period and
    /// account range. When there is one, the user is asked whether to export again (any answer but
    /// Yes stops the chain) and the export keeps that export's application name and key; otherwise a
    /// new key is made. The export stage reads <see cref="AppName"/> and <see cref="AppKey"/>.
    /// </summary>
    public class DataWasNotExportedEarlier : AbstractStage
    {
        private readonly IExchangeRepository exchangeRepository;
        private readonly IDialogBoxService dialogBoxService;
        private readonly ITranslationService translationService;
        private readonly EExchanges exchange;
        private readonly DateTime from;
        private readonly DateTime to;
        private readonly long acctFrom;
        private readonly long acctTo;

        public DataWasNotExportedEarlier(IExchangeRepository exchangeRepository, IDialogBoxService dialogBoxService, ITranslationService translationService,
                    EExchanges exchange, DateTime from, DateTime to, long acctFrom, long acctTo)
        {
            this.exchangeRepository = exchangeRepository;
            this.dialogBoxService = dialogBoxService;
            this.translationService = translationService;
            this.exchange = exchange;
            this.from = from;
            this.to = to;
            this.acctFrom = acctFrom;
            this.acctTo = acctTo;
            AppName = exchange.ToString();
            AppKey = string.Empty;
        }

        /// <summary>Name of the application the data is exported for.</summary>
        public string AppName { get; private set; }

        /// <summary>Key of the export; the same for a repeated export of the same data.</summary>
        public string AppKey { get; private set; }

        public override async Task<object> Invoke(object request)
        {
            IList<IBaseExchange> exchanges = await exchangeRepository.GetExchangesAsync((int)exchange, from, to, acctFrom, acctTo);
            IBaseExchange earlier = exchanges?.OrderByDescending(e => e.Date).FirstOrDefault();

            if (earlier is null)
            {
                AppKey = Guid.NewGuid().ToString("N");
                return await base.Invoke(request);
            }

            AppName = earlier.AppName;
            AppKey = earlier.AppKey;
            if (await dialogBoxService.ShowYesNoDialogAsync(
                    string.Format(translationService.LocalizeInterface("msgDataWasExportedEarlier"), earlier.Date),
                    translationService.LocalizeInterface("strAttention")) is not EDialogBoxResults.Yes)
                return await Task.FromResult(-1);

            return await base.Invoke(request);
        }
    }
}
