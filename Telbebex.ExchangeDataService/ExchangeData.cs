/*
 * Exports exchange models to strings and imports files into models for several external formats,
 * running each conversion's synchronous work through Task.Run so callers can await it. The Auditor
 * and WarehousePro exports validate the model first and throw the exception that validation
 * produced. The DeltaPro and other-app exports convert without validating. The two file imports
 * read the whole file and record read or parse failures in the returned model's status objects
 * instead of throwing them. GetImportSchema maps a supported import kind to its schema resource.
 */
using System.Threading.Tasks;

using Telbebex.ExchangeDataService.Enums;
using Telbebex.ExchangeDataService.Models;
using Telbebex.ExchangeDataService.Models.Auditor;
using Telbebex.ExchangeDataService.Models.DeltaPro;
using Telbebex.ExchangeDataService.Models.OtherApp;
using Telbebex.ExchangeDataService.Models.WarehousePro;
using Telbebex.ExchangeDataService.Resources;
using Telbebex.CommonLibrary.Helpers;
using Telbebex.ExchangeDataService.Exceptions;
using System;
using System.IO;

namespace Telbebex.ExchangeDataService
{
    /// <summary>
    /// Экспорт и импорт данных
    /// </summary>
    public static class ExchangeData
    {
        /// <summary>
        /// Асинхронный метод Экспорт данных (операции) в DeltaPro
        /// </summary>
        public static async Task<string> ExportToDeltaProAsync(Models.DeltaPro.OperationModel operations)
        {
            // The conversion is the model's own ToString; Task.Run only moves it off the caller's
            // thread.
            return await Task.Run(() =>
            {
                return operations.ToString();
            });
        }

        /// <summary>
        /// Асинхронный метод Экспорт данных (операции) в Акаунтант
        /// </summary>
        /// <exception cref="InvalidDataException"/>
        /// <exception cref="InvalidFormatRUCException"/>
        /// <exception cref="InvalidRKOParametersException"/>
        /// <exception cref="InvalidOperationTypeException"/>
        /// <exception cref="InvalidMainCurrencyException"/>
        public static async Task<string> ExportToAuditorAsync(AuditorModel auditorModel)
        {
            return await Task.Run(() =>
            {
                // CheckData returns an exception object on invalid data and null when the data is
                // valid.
                var error = auditorModel.CheckData();
                // An exception thrown inside Task.Run faults the task, so the await rethrows it to
                // the caller of this method.
                if (error != null)
                    throw error;
                // Serialization is reached only when CheckData returned null.
                return auditorModel.SerializeData();
            });
        }

        /// <summary>
        /// Асинхронный метод Импорт данных (документ) из стороннего приложения
        /// </summary>
        public static async Task<OperationDataModel> ImportFromOtherAppAsync(string filePath)
        {
            return await Task.Run(() =>
            {
                OperationDataModel model = new OperationDataModel();

                // Failures in opening the file, reading it or filling the model are all caught, so
                // the caller must inspect ParseDataStatus rather than rely on an exception.
                try
                {
                    using (StreamReader sr = new StreamReader(filePath))
                    {
                        // The whole file is read into one string before parsing.
                        model.FillExchangeData(sr.ReadToEnd());
                    }
                }
                catch (Exception ex)
                {
                    // Only failure is recorded here; IsSuccess is not set on the success path of
                    // this method.
                    model.ParseDataStatus.IsSuccess = false;
                    model.ParseDataStatus.ExceptionData = ex;
                }

                return model;
            });
        }

        /// <summary>
        /// Асинхронный метод Экспорт операции в формате стороннего приложения
        /// </summary>
        public static async Task<string> ExportInOtherAppFormatAsync(OperationDataModel operationData)
        {
            return await Task.Run(() =>
            {
                // The string " | " is passed to PrepareExchangeData as its only argument.
                return operationData.PrepareExchangeData(" | ");
            });
        }

        /// <summary>
        /// Схема данных для экспорта-импорта
        /// </summary>
        /// <param name="import">Подсистема</param>
        /// <returns>Данные схемы обмена</returns>
        public static string GetImportSchema(EExchanges import)
        {
            // Only two import kinds have a schema, and each maps to one resource string.
            switch (import)
            {
                case EExchanges.ImportFromSomeApp:
                    return Resource.OtherApp;
                case EExchanges.ImportFromWarehouseSkladPro:
                    return Resource.WarehousePro;
                default:
                    // Every other EExchanges value, including export kinds, ends here.
                    throw new Exception("This import data is not supported !!!");
            }
        }

        /// <summary>
        /// Асинхронный метод Экспорт операции в формате Склад.Про
        /// </summary>
        public static async Task<string> ExportInWarehouseProFormatAsync(ExchangeDataModel operationData)
        {
            return await Task.Run(() =>
            {
                // CheckData records the failing check's exception in ValidateStatus before
                // returning false, so the throw below has that exception to raise.
                if (operationData.CheckData())
                    return operationData.SerializeData();
                throw operationData.ValidateStatus.ExceptionData;
            });
        }

        /// <summary>
        /// Асинхронный метод Импорт операции из стороннего приложения
        /// </summary>
        public static async Task<ExchangeDataModel> ImportFromWarehouseProAsync(string filePath)
        {
            return await Task.Run(() =>
            {
                ExchangeDataModel model = new ExchangeDataModel();

                try
                {
                    using (StreamReader sr = new StreamReader(filePath))
                    {
                        // On success the deserialized object replaces the empty model created
                        // above; if deserialization throws, the empty model is what gets returned.
                        model = sr.ReadToEnd().DeserializeData<ExchangeDataModel>();
                        // Set only after deserialization returned, so true means the file parsed.
                        model.DeserializeStatus.IsSuccess = true;
                        // The validation result is not thrown or returned here; it is left in the
                        // model's ValidateStatus for the caller to read.
                        model.CheckData();
                    }
                }
                catch (Exception ex)
                {
                    // IsSuccess false here can also come from a failure inside CheckData after
                    // parsing succeeded.
                    model.DeserializeStatus.IsSuccess = false;
                    model.DeserializeStatus.ExceptionData = ex;
                }

                return model;
            });
        }
    }


}
