using System;

namespace Telbebex.ExchangeDataService.Exceptions
{
    /// <summary>
    /// Represents an exception that is thrown when element section is invalid.
    /// </summary>
    public class InvalidElementSectionException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidElementSectionException"/> class.
        /// </summary>
        /// <param name="sectionName">The section name.</param>
        /// <param name="invalidElementPosition">Position of the invalid element.</param>
        /// <param name="elementName">The name of the invalid element.</param>
        public InvalidElementSectionException(string sectionName, int invalidElementPosition, string elementName)
            : base(string.Format("Element {0} in the {1} section contains not all required fields or invalid data!", elementName, sectionName))
        {
            // The message is built from sectionName and elementName only. InvalidElementIndex is
            // available to callers but does not appear in the text.
            this.SectionName = sectionName;
            // The constructor parameter is called a position, but it is stored as
            // InvalidElementIndex.
            this.InvalidElementIndex = invalidElementPosition;
            this.ElementName = elementName;
        }

        /// <summary>
        /// Gets the name of the invalid section.
        /// </summary>
        /// <value>The name of the invalid section.</value>
        public string SectionName { get; }

        /// <summary>
        /// Gets the index of the invalid element.
        /// </summary>
        /// <value>The index of the invalid element.</value>
        public int InvalidElementIndex { get; }

        /// <summary>
        /// Gets the name of the invalid element.
        /// </summary>
        /// <value>The name of the invalid element</value>
        public string ElementName { get; }
    }
}
