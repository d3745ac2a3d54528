using System;

namespace Telbebex.DeviceService.Exceptions
{
    /// <summary>
    /// Represents a wrapper class for all exceptions thrown by the device components
    /// </summary>
    public abstract class ExceptionWrapper : Exception
    {
        /// <summary>
        /// The base exception
        /// </summary>
        protected Exception baseException;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExceptionWrapper" /> class.
        /// </summary>
        /// <param name="baseException">The base exception.</param>
        protected ExceptionWrapper(Exception baseException)
        {
            this.baseException = baseException;
        }

        /// <summary>
        /// Gets the base exception.
        /// </summary>
        /// <value>
        /// The base exception.
        /// </value>
        /// <inheritdoc />
        public Exception BaseException
        { 
            get 
            {
                return this.baseException;
            }
        }

        /// <summary>
        /// Gets a string representation of the immediate frames on the call stack.
        /// </summary>
        /// <value>
        /// A string that describes the immediate frames of the call stack.
        /// </value>
        /// <inheritdoc />
        public override string StackTrace
        {
            get
            {
                // Falls back to the current stack when the wrapped exception was never thrown and
                // so has no trace.
                if (!string.IsNullOrEmpty(this.baseException.StackTrace))
                {
                    return this.baseException.StackTrace;
                }

                return System.Environment.StackTrace;
            }            
        }

        /// <summary>
        /// Gets or sets the name of the application or the object that causes the error.
        /// </summary>
        /// <value>
        /// The name of the object that causes the error.
        /// </value>
        /// <inheritdoc />
        public override string Source { get; set; }

        /// <summary>
        /// Gets a message that describes the current exception.
        /// </summary>
        /// <value>
        /// The error message that explains the reason for this exception, or an empty string("").
        /// </value>
        /// <inheritdoc />
        public override string Message
        {
            get
            {
                return this.baseException.Message;
            }
        }

        /// <summary>
        /// Gets the base exception.
        /// </summary>
        /// <value>
        /// The base exception.
        /// </value>
        /// <inheritdoc />
        public new Exception InnerException
        {
            get 
            {
                return this.baseException.InnerException;
            }
        }

        /// <summary>
        /// Gets coded numerical value that is assigned to a specific exception.
        /// </summary>
        /// <value>
        /// Coded numerical value.
        /// </value>
        /// <inheritdoc />
        public new int HResult
        {
            get 
            {
                return this.baseException.HResult;
            }
        }
    }
}
