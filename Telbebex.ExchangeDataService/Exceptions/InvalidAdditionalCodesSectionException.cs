using System;

namespace Telbebex.ExchangeDataService.Exceptions
{
    /// <summary>
    /// Represents an exception that is thrown when the additional codes section is invalid.
    /// </summary>
    public class InvalidAdditionalCodesSectionException : InvalidElementSectionException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidAdditionalCodesSectionException"/> class.
        /// </summary>
        /// <param name="elementSectionIndex">Index of the invalid element section.</param>
        /// <param name="invalidElementIndex">Index of the invalid element.</param>
        /// <param name="elementName">The name of the invalid element.</param>
        public InvalidAdditionalCodesSectionException(int elementSectionIndex, int invalidElementIndex, string elementName)
            : base("AdditionalCodes", invalidElementIndex, elementName)
        {
            // The base class receives the fixed section name "AdditionalCodes" and the element
            // index. The section index is kept separately, because that section can repeat.
            this.ElementSectionIndex = elementSectionIndex;
        }

        /// <summary>
        /// Gets the index of the invalid element section.
        /// </summary>
        /// <value>The index of the invalid element section.</value>
        public int ElementSectionIndex { get; }
    }
}
