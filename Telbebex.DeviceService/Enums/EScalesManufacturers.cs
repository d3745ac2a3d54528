using Ardalis.SmartEnum;
using Telbebex.DeviceService.Scales.Manufacturers;
using System.Collections.Generic;

namespace Telbebex.DeviceService.Enums
{
    /// <summary>
    /// Predefined Scales
    /// </summary>
    public abstract class EScalesManufacturers : SmartEnum<EScalesManufacturers>
    {
        /// <summary>
        ///  Elicom documentation: https://elicom.bg/file_download.php?id=4.
        /// </summary>
        public static readonly EScalesManufacturers Elicom = new Elicom(0);

        /// <summary>
        /// Massa-K documentation: https://massa.bg/files/File/standart52vereiivetaredi2fa71575042042.pdf.
        /// </summary>
        public static readonly EScalesManufacturers Massa_K = new Massa_K(1);
        /// <summary>
        /// The numbers passed here become the SmartEnum values and must stay unique across
        /// manufacturers.
        /// </summary>
        public static readonly EScalesManufacturers CAS = new CAS(2);

        /// <summary>
        /// Initializes a new instance of the <see cref="SmartEnum{TEnum}" /> class.
        /// </summary>
        /// <param name="enumIndex"></param>
        /// <param name="name"></param>
        /// <param name="caption">Manufacturer name</param>
        protected EScalesManufacturers(int enumIndex, string name, string caption)
            : base(name, enumIndex)
        {
            // ManufacturerName is separate from the SmartEnum Name, which is what lookups by name
            // match.
            ManufacturerName = caption;
        }

        /// <summary>
        /// Get the Manufacturer name
        /// </summary>
        public string ManufacturerName { get; private set; }

        /// <summary>
        /// Gets the supported models.
        /// </summary>
        /// <value>
        /// The supported models.
        /// </value>
        public List<EScalesModels> SupportedModels { get; protected set; }
    }
}
