using System;

namespace Telbebex.ExchangeDataService.Models
{
    /// <summary>
    /// Статус выполнения действия
    /// </summary>
    public class StatusModel
    {
        /// <summary>
        /// Флаг успешного выполнения
        /// </summary>
        public bool? IsSuccess { get; internal set; }

        /// <summary>
        /// Ошибка выполнения
        /// </summary>
        public Exception ExceptionData{ get; internal set; }

        /// <summary>
        /// Конструктор
        /// </summary>
        public StatusModel()
        {
            // Null means the action has not run yet, which is distinct from true (succeeded) and
            // false (failed).
            IsSuccess = null;
        }
    }
}
