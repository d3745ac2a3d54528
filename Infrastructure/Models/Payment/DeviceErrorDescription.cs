namespace Infrastructure.Models.Payment
{
    /// <summary>
    /// A device error put in words for the operator: the dialog title and message.
    /// </summary>
    public class DeviceErrorDescription
    {
        public DeviceErrorDescription()
        {
            Title = string.Empty;
            Message = string.Empty;
        }

        public DeviceErrorDescription(string title, string message)
        {
            Title = title;
            Message = message;
        }

        /// <summary>Dialog title.</summary>
        public string Title { get; set; }

        /// <summary>Dialog message.</summary>
        public string Message { get; set; }
    }
}
