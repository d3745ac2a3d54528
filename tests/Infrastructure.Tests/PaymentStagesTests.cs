/*
 * Checks sale and refund stages that take their translator, events, settings and operations from
 * Splat's Locator. The constructor registers these for every test instance. Registering a constant
 * again replaces the earlier one, so each test's events and settings are the ones the stages find.
 * Stages are linked to Reached, so "reached" means the stage passed control on and -1 means it
 * stopped the chain.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BuildingBlocks.Enums;
using BuildingBlocks.Repositories.Models;
using BuildingBlocks.Services.DialogBox;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Payment;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Translation;
using DataBase.Entities;
using Infrastructure.Commands.Refund;
using Infrastructure.Models.BaseModels;
using Infrastructure.Models.Payment;
using Infrastructure.Rules.Sale;
using Infrastructure.Services.GlobalEvents;
using Infrastructure.Services.GlobalEvents.EventsArgs;
using Splat;
using Telbebex.CommonLibrary.Enums;
using Xunit;

namespace Infrastructure.Tests
{
    /// <summary>The sale and refund stages that take their services from Splat's locator.</summary>
    public class PaymentStagesTests
    {
        private readonly EventsAggregator events = new EventsAggregator();
        private readonly ISettingsService settings = Doubles.Settings(usn: 40);

        /// <summary>
        /// The operations Fake reports 41 as the last unique sale number, and settings start at 40.
        /// The refund test expects 42 after the stage runs.
        /// </summary>
        public PaymentStagesTests()
        {
            Locator.CurrentMutable.RegisterConstant<ITranslationService>(Doubles.Translator());
            Locator.CurrentMutable.RegisterConstant<IEventsAggregator>(events);
            Locator.CurrentMutable.RegisterConstant<ISettingsService>(settings);
            Locator.CurrentMutable.RegisterConstant<IOperations>(Fake<IOperations>.Create(
                ("GetLastUniqueSaleNumberAsync", (_, _) => Task.FromResult(41UL))));
        }

        /// <summary>
        /// One line of 2 × 5, so every payment and refund here is for 10.
        /// </summary>
        private static IList<IBaseOperationDetails> Order() =>
            new List<IBaseOperationDetails> { new OperationItemModel { Name = "Milk", Qty = 2, Price = 5 } };

        [Fact]
        public async Task SumToPayIsEnough_StopsTooLittleCash_PassesEnoughCashAndCards()
        {
            var refused = new List<PaymentValidationErrorEventArgs>();
            events.AddCallBack<PaymentValidationErrorEventArgs>(refused.Add);

            async Task<object> Pay(EPaymentTypes type, decimal received)
            {
                var rule = new SumToPayIsEnough();
                rule.SetNext(new Reached());
                return await rule.Invoke(new PaymentObject(Order(), type, received, new Partner { Name = "Retail" }));
            }

            // 9.99 cash is short of 10 and is refused with the message "msgNotEnoughMoney".
            // Exactly 10 is enough, and a card payment passes even when 0 is received.
            Assert.Equal(-1, await Pay(EPaymentTypes.Cash, 9.99M));
            Assert.Equal("msgNotEnoughMoney", Assert.Single(refused).Message);
            Assert.Equal("reached", await Pay(EPaymentTypes.Cash, 10M));
            Assert.Equal("reached", await Pay(EPaymentTypes.Card, 0M));
            // A request that is not a PaymentObject fails the cast inside the rule instead of
            // returning -1.
            await Assert.ThrowsAsync<InvalidCastException>(() => new SumToPayIsEnough().Invoke(new object()));
        }

        /// <summary>
        /// The payment service always returns a fiscal result carrying an "Out of paper" error. The
        /// operator's answer to the abort/retry/ignore dialog is fixed by answer, so each test
        /// picks one path after the device failure.
        /// </summary>
        private static PrinfRefundReceipt RefundStage(EDialogBoxResults answer)
        {
            var failed = Fake<IFiscalResult>.Create(("get_ErrorDescription", (_, _) => new Exception("Out of paper")));
            return new PrinfRefundReceipt(
                Fake<IPaymentService>.Create(("PrintRefundReceiptAsync", (_, _) => Task.FromResult(failed))),
                Doubles.Translator(),
                Fake<IDialogBoxService>.Create(("ShowAbortRetryIgnoreDialogAsync", (_, _) => Task.FromResult(answer))),
                Fake<ILoggerService>.Create(),
                Fake<IErrorProvider<DeviceErrorDescription>>.Create(("GetDeviceErrorDescription", (_, _) => new DeviceErrorDescription("Device", "Out of paper"))));
        }

        /// <summary>
        /// The 17 given here is the original receipt number that the refund result later reports as
        /// ReceiptNumber.
        /// </summary>
        private static RefundObject Refund() => new RefundObject(Order(), new Partner { Name = "Retail" }, "02345678", "DT123456", "1", 17, "DT123456-0001-0000017",
                                                                 17, new DateTime(2024, 5, 2), ERefundReasons.GoodsReturn);

        [Fact]
        public async Task PrinfRefundReceipt_WhenTheOperatorSkipsTheDevice_NoFiscalNumbersTheRefund()
        {
            RefundObject refund = Refund();
            PrinfRefundReceipt stage = RefundStage(EDialogBoxResults.No);
            stage.SetNext(new Reached());

            Assert.Equal("reached", await stage.Invoke(refund));

            var result = Assert.IsAssignableFrom<IRefundFiscalResult>(refund.FiscalResult);
            Assert.Null(result.ErrorDescription);
            // With No chosen, the refund is numbered 42 without the device, one past the 41 the
            // operations Fake reports. The settings are moved on to 42 and
            // FiscalPrintingSkipedByClient is set.
            Assert.Equal(42UL, result.RefundReceiptNumber);
            Assert.Equal(17UL, result.ReceiptNumber);
            Assert.Equal(10M, result.ReceiptAmount);
            Assert.Equal(ERefundReasons.GoodsReturn, result.RefundReason);
            Assert.Equal(42UL, settings.UniqueSaleNumber);
            Assert.True(refund.FiscalPrintingSkipedByClient);
        }

        [Fact]
        public async Task PrinfRefundReceipt_WhenTheOperatorAborts_StopsWithoutAResult()
        {
            RefundObject refund = Refund();
            PrinfRefundReceipt stage = RefundStage(EDialogBoxResults.Abort);
            stage.SetNext(new Reached());

            // Abort stops the chain with -1 and leaves the refund with no FiscalResult and the
            // skip flag false.
            Assert.Equal(-1, await stage.Invoke(refund));
            Assert.Null(refund.FiscalResult);
            Assert.False(refund.FiscalPrintingSkipedByClient);
        }
    }
}
