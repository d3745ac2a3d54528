using System;

namespace Telbebex.ExchangeDataService.Exceptions
{
    /// <summary>
    /// Represents exception that is thrown, when the requested section is invalid.
    /// </summary>
    public class InvalidSectionException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidSectionException"/> class.
        /// </summary>
        /// <param name="sectionName">The section name.</param>
        public InvalidSectionException(string sectionName)
            : base(string.Format("The {0} section contains not all required fields or invalid data!", sectionName))
        {
            // The name is kept so callers can report the section without parsing the message text.
            this.SectionName = sectionName;
        }

        /// <summary>
        /// Gets the name of the section.
        /// </summary>
        /// <value>The name of the section.</value>
        public string SectionName { get; }
    }
}
