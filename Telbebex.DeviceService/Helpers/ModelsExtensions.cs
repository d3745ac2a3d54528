/*
 * Maps a sale product model onto the ItemPrintData used to print a receipt line.
 */
using Telbebex.DeviceService.Models;
using PrinterService.Enums;
using PrinterService.Models;
using System;

namespace Telbebex.DeviceService.Helpers
{
  internal static class ModelsExtensions
  {
    public static ItemPrintData Convert( this SaleProductModel productModel )
    {
      var itemPrintData = new ItemPrintData()
      {
        ItemID = productModel.Id,
        ItemName = productModel.Name,
        Quantity = productModel.Quantity,
        SinglePrice = productModel.Price,
        DiscountPercent = productModel.Discount,
        VAT = productModel.VAT
      };

      // DiscountValue is not copied from the model, and if it is still null it gets a tiny
      // positive amount, so the result never has a null discount value.
      if ( !itemPrintData.DiscountValue.HasValue )
      {
        itemPrintData.DiscountValue = 0.0000000001M;
      }

      return itemPrintData;
    }
  }
}
