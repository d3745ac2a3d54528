/*
 * Keeps a display name for every EPaymentTypes value and maps those values to printer PaymentEnum
 * codes. The static constructor gives each value its own member name as its name. Initialize then
 * overwrites names from a provider and must run before GetPaymentName or GetPaymentType, both of
 * which throw until it does. The state is static, so it is shared by every caller in the process.
 */
using Telbebex.CommonLibrary.Enums;
using Telbebex.DeviceService.Interfaces;
using PrinterService.Enums;
using System;
using System.Collections.Generic;

namespace Telbebex.DeviceService.Helpers
{
  public static class PaymentTypesHelper
  {
    static Dictionary<EPaymentTypes, string> paymentTypes;

    static PaymentTypesHelper()
    {
      paymentTypes = new Dictionary<EPaymentTypes, string>();

      foreach ( EPaymentTypes item in Enum.GetValues( typeof( EPaymentTypes ) ) )
        paymentTypes.Add( item, item.ToString() );
    }

    internal static bool IsInitialized { get; private set; }

    /// <summary>
    /// Обновляет названия типов расчета в соответствии с значениями типов предоставленными интерфейсом 
    /// </summary>
    public static void Initialize( IPaymentTypesProvider typesProvider )
    {
      // Only keys already present are updated, so undefined enum values from the provider are
      // ignored, and an empty provider still marks the helper as initialized.
      foreach ( var paymentType in typesProvider.GetPaymentTypes() )
        if ( paymentTypes.ContainsKey( paymentType.Key ) )
          paymentTypes[ paymentType.Key ] = paymentType.Value;

      IsInitialized = true;
    }

    internal static string GetPaymentName( EPaymentTypes paymentType )
    {
      if ( IsInitialized )
        return paymentTypes[ paymentType ];

      throw new Exception( "Payment types dictionary is not initialized!" );
    }

    internal static PaymentEnum GetPaymentType( EPaymentTypes paymentType )
    {
      if ( IsInitialized )
        switch ( paymentType )
        {
          case EPaymentTypes.Cash:
            return PaymentEnum.type0;

          case EPaymentTypes.Card:
            return PaymentEnum.type1;

          case EPaymentTypes.OTHER:
            return PaymentEnum.type2;

          case EPaymentTypes.Credit:
            return PaymentEnum.type3;

          case EPaymentTypes.Check: //Чек
            return PaymentEnum.type6;

          // These four types all map to type5; any type not listed in this switch throws
          // NotSupportedException.
          case EPaymentTypes.Cash2:
          case EPaymentTypes.Cash3:
          case EPaymentTypes.BankNote:
          case EPaymentTypes.QR:
            return PaymentEnum.type5;

          default:
            throw new NotSupportedException();
        }

      throw new Exception( "Payment types dictionary is not initialized!" );
    }
  }
}
