using System;

namespace Telbebex.ExchangeDataService.Exceptions
{
    /// <summary>
    /// Represents an exception thrown when nomenclature description section is absent.
    /// </summary>
    public class NomenclatureDescriptionIsAbsentException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NomenclatureDescriptionIsAbsentException"/> class.
        /// </summary>
        /// <param name="nomenclatureIndex">Index of the nomenclature.</param>
        /// <param name="nomenclatureId">The nomenclature identifier.</param>
        /// <param name="descriptionSectionName">Name of the description section.</param>
        public NomenclatureDescriptionIsAbsentException(int nomenclatureIndex, int nomenclatureId, string descriptionSectionName)
            : base("Nomenclature data is missing in the corresponding section")
        {
            // The index gives the entry's position in its list, the id identifies the
            // nomenclature, and the section name gives the section where its description was
            // expected. None of these appear in the fixed message.
            this.NomenclatureIndex = nomenclatureIndex;
            this.NomenclatureId = nomenclatureId;
            this.DescriptionSectionName = descriptionSectionName;
        }

        /// <summary>
        /// Gets the index of the nomenclature.
        /// </summary>
        /// <value>The index of the nomenclature.</value>
        public int NomenclatureIndex { get; }

        /// <summary>
        /// Gets the nomenclature identifier.
        /// </summary>
        /// <value>The nomenclature identifier.</value>
        public int NomenclatureId { get; }

        /// <summary>
        /// Gets the name of the description section.
        /// </summary>
        /// <value>The name of the description section.</value>
        public string DescriptionSectionName { get; }
    }
}
