namespace Telbebex.SearchService.Models
{
    using System;
    using System.Net;

    /// <summary>
    /// HTTP response model
    /// </summary>
    public class ResponseModel<T> 
        where T: SearchableModel
    {
        #region Properties

        /// <summary>
        /// HTTP status
        /// </summary>
        public HttpStatusCode? Status { get; set; }

        /// <summary>
        /// Error
        /// </summary>
        public Exception Error { get; set; }

        /// <summary>
        /// Data
        /// </summary>
        public T Data { get; set; }

        /// <summary>
        /// HTTP response model
        /// </summary>
        public ResponseModel()
        {
            // Data is never null right after construction. T needs a public parameterless
            // constructor, or Activator throws.
            this.Data = Activator.CreateInstance(typeof(T)) as T;
        }

        #endregion
    }
}
