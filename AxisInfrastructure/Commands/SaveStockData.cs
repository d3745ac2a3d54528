/*
 * Writes an order's pending stock changes to the store repository before passing the payment
 * object along the stage chain. Each pass adds every non-synchronised stock record and deletes
 * every accounted one. Records that succeed are dropped from their list, so a retry resends only
 * the failures. If everything succeeds, the order's stock data is refreshed and the base stage is
 * invoked. Otherwise the user chooses in an Abort/Retry/Ignore dialog: retry the pass, stop with
 * -1, or log the failures and continue.
 */
using BuildingBlocks.Commands;
using BuildingBlocks.Enums;
using BuildingBlocks.Repositories;
using BuildingBlocks.Services.DialogBox;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Translation;
using System;
using System.Threading.Tasks;
using BuildingBlocks.Repositories.Models;
using System.Collections.Generic;
using BuildingBlocks.Services.Payment;
using AxisInfrastructure.Interfaces;

namespace AxisInfrastructure.Commands
{
    internal class SaveStockData : AbstractStage
    {
        private readonly IOrder order;
        private readonly IStoreRepository storeRepository;
        private readonly IDialogBoxService dialogBoxService;
        private readonly ITranslationService translationService;
        private readonly ILoggerService loggerService;

        public SaveStockData(IOrder order,
            IStoreRepository storeRepository,
            IDialogBoxService dialogBoxService,
            ITranslationService translationService,
            ILoggerService loggerService)
        {
            this.order = order;
            this.storeRepository = storeRepository;
            this.dialogBoxService = dialogBoxService;
            this.translationService = translationService;
            this.loggerService = loggerService;
        }

        public override async Task<object> Invoke(object request)
        {
            if (request is null)
            {
                throw new ArgumentNullException(nameof(request));
            }
            if (request is not IPaymentObject)
            {
                throw new InvalidCastException("Function parameter is not IPaymentObject!");
            }
            var paymentObject = request as IPaymentObject;

            // Both lists are shrunk in place as records succeed, so each later pass of the loop
            // sees only the records that failed.
            IList<IBaseStore> newStores = order.GetNonSyncronizedStockData();
            IList<IBaseStore> accountedStockRecords = order.GetAccountedStockData();
            // The loop repeats until every record succeeds or the user picks Abort, Ignore or OK.
            // A dialog result the switch does not match also falls through and repeats the pass,
            // just as Retry does.
            while (true)
            {
                bool isSuccess = true;
                string newStockErrorsList = string.Empty;
                string accountedStocksErrorsList = string.Empty;

                for (int i = 0; i < newStores.Count; i++)
                {
                    // A return value above 0 counts as a successful add.
                    if (await storeRepository.AddAsync(newStores[i]) > 0)
                    {
                        // The i-- keeps the index on the element that moves into the removed slot.
                        // For example, after removing index 0 of three, the next check is again
                        // index 0.
                        newStores.RemoveAt(i--);
                    }
                    else
                    {
                        isSuccess = false;
                        newStockErrorsList += $"Non-syncronized stock data: " +
                            $"- source id - {newStores[i].Source.Id}; - item id - {newStores[i].Item.Id}; " +
                            $"- qty - {newStores[i].Qty}; - price - {newStores[i].Price}; " +
                            $"- operation type - {newStores[i].OperType}; - date - {newStores[i].Date}\n";
                    }
                }

                for (int i = 0; i < accountedStockRecords.Count; i++)
                {
                    if (await storeRepository.DeleteAsync(accountedStockRecords[i]))
                    {
                        accountedStockRecords.RemoveAt(i--);
                    }
                    else
                    {
                        isSuccess = false;
                        // Interpolates the record itself, so the text is whatever the record's
                        // ToString gives.
                        accountedStocksErrorsList += $"Non-deleted stock record id - {accountedStockRecords[i]}\n";
                    }
                }

                if (isSuccess)
                {
                    // Stock data is refreshed only after a pass with no failures. On the Ignore
                    // and OK path it is not refreshed.
                    order.RefreshStockData();
                    return await base.Invoke(paymentObject);
                }

                EDialogBoxResults result = await dialogBoxService.ShowAbortRetryIgnoreDialogAsync(
                    translationService.LocalizeInterface("msgErrorDuringSavingOperation"),
                    translationService.LocalizeInterface("strError"));
                switch (result)
                {
                    case EDialogBoxResults.Abort:
                        // Abort returns -1 without calling the base stage, so the rest of the
                        // chain does not run.
                        return await Task.FromResult<object>(-1);
                    case EDialogBoxResults.Retry:
                        // Ends the switch only, so the while loop runs another pass with the
                        // remaining records.
                        break;
                    case EDialogBoxResults.Ignore:
                        goto case EDialogBoxResults.OK;
                    // The failed records are only logged here. They are not saved, and the chain
                    // goes on as if the pass had succeeded.
                    case EDialogBoxResults.OK:
                        loggerService.RegisterError(EApplicationLogEvents.Debug, $"Writing data to database is ignored by user!");
                        if (!string.IsNullOrEmpty(newStockErrorsList))
                        {
                            loggerService.RegisterError(this, newStockErrorsList);
                        }
                        if (!string.IsNullOrEmpty(accountedStocksErrorsList))
                        {
                            loggerService.RegisterError(this, accountedStocksErrorsList);
                        }
                        return await base.Invoke(paymentObject);
                }
            }
        }
    }
}
