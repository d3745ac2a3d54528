/*
 * Holds the outcome of a POS terminal operation: the last transaction, its print data, a list of
 * transactions and any exception, all null at first.
 */
using Common.Exceptions;
using Common.Interfaces;
using Telbebex.DeviceService.Exceptions;
using PinPadService.Interfaces;
using System;

namespace Telbebex.DeviceService.Helpers
{
  public class POSTerminalExecutionResult
  {
    IBaseTransaction lastTransactionData;

    public POSTerminalExecutionResult()
    {
      lastTransactionData = null;
      LastPrintData = null;
      TransactionsList = null;
      ResultException = null;
    }

    public IBaseTransaction LastTransactionData
    {
      get { return lastTransactionData; }
      // Setting a transaction sets LastPrintData to it when it implements ITransactionPrintData
      // and to null otherwise; setting null leaves LastPrintData unchanged.
      internal set
      {
        lastTransactionData = value;
        if ( value is null )
          return;
        LastPrintData = value as ITransactionPrintData;
      }
    }
    public ITransactionPrintData LastPrintData { get; private set; }
    public IBaseTransaction[] TransactionsList { get; internal set; }
    public Exception ResultException { get; internal set; }
  }
}
