using System;

namespace AvaloniaControls11.Controls.PrintForm.Models
{
    /// <summary>
    /// Form data model for printing dialog.
    /// </summary>
    public class PrintParameterModel<T> where T : Enum
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PrintParameterModel{T}"/> class.
        /// </summary>
        public PrintParameterModel(T type, string imagePath, string localizeKey)
        {
            // AdditionalData becomes empty rather than null, so bindings can always read a string.
            Type = type;
            ImagePath = imagePath;
            LocalizeKey = localizeKey;
            AdditionalData = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PrintParameterModel{T}"/> class.
        /// </summary>
        public PrintParameterModel(T type, string imagePath, string localizeKey, string additionalData)
        {
            // In the default lists, AdditionalData carries display text such as the collation
            // pattern or the page dimensions.
            Type = type;
            ImagePath = imagePath;
            LocalizeKey = localizeKey;
            AdditionalData = additionalData;
        }

        /// <summary>
        /// Gets the type.
        /// </summary>
        public T Type { get; }

        /// <summary>
        /// Gets the path to the image file.
        /// </summary>
        public string ImagePath { get; }

        /// <summary>
        /// Gets the localize key.
        /// </summary>
        public string LocalizeKey { get; }

        /// <summary>
        /// Gets the additional data.
        /// </summary>
        public string AdditionalData { get; }
    }
}
