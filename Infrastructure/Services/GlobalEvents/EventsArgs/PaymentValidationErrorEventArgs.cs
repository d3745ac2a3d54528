using System;

namespace Infrastructure.Services.GlobalEvents.EventsArgs
{
    /// <summary>
    /// Sent when a payment is refused before it reaches the devices (e.g. not enough money received).
    /// </summary>
    public class PaymentValidationErrorEventArgs : EventArgs
    {
        public PaymentValidationErrorEventArgs(string message)
        {
            Message = message;
        }

        /// <summary>Localized description of the refusal.</summary>
        public string Message { get; }
    }
}
