namespace Telbebex.DeviceService.Models
{
    /// <summary> Information of communication between device software and hardware </summary>
    public struct CommunicationHistoryModel
    {
        /// <summary>
        /// The array reference is stored as given. Because this is a struct, a default instance has
        /// a null caption and null messages.
        /// </summary>
        public CommunicationHistoryModel(string caption, string[] messages)
        {
            this.Caption = caption;
            this.Messages = messages;
        }

        /// <summary> Title of message box </summary>
        public string Caption { get; private set; }

        /// <summary> log from the device </summary>
        public string[] Messages { get; private set; }
    }
}
