using AvaloniaControls11.Controls.MessageBox.Enums;

namespace AvaloniaControls11.Controls.MessageBox.Models
{
    /// <summary>
    /// What a <see cref="DialogBox"/> shows: its texts, icon and buttons.
    /// </summary>
    public class DialogBoxParams
    {
        /// <summary>
        /// Gets or sets the dialog window the parameters belong to.
        /// </summary>
        public Window? Window { get; set; }

        /// <summary>
        /// Gets or sets the bold header line (empty hides it).
        /// </summary>
        public string ContentHeader { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the message text.
        /// </summary>
        public string ContentMessage { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the icon.
        /// </summary>
        public EButtonIcons Icon { get; set; } = EButtonIcons.None;

        /// <summary>
        /// Gets or sets the set of buttons.
        /// </summary>
        public EButtons ButtonDefinitions { get; set; } = EButtons.Ok;
    }
}
