/*
 * Describes the CAS manufacturer: the constructor hands an index, a name and a caption to the
 * EScalesManufacturers base, then fills SupportedModels with the seven CAS model entries.
 */
using Telbebex.DeviceService.Enums;
using System.Collections.Generic;

namespace Telbebex.DeviceService.Scales.Manufacturers
{
    /// <summary> CAS </summary>
    sealed class CAS : EScalesManufacturers
    {
        internal CAS(int enumIndex)
            : base(enumIndex: enumIndex,
                   name: "CAS",
                   caption: "CAS")
        {
            // The AD entries use the CAS AD exchange protocol and the AP M/EX entries use the CAS
            // AP one, but ScalesService.ExtractWeight reads both the same way.
            SupportedModels = new List<EScalesModels>
            {
                EScalesModels.CAS_AD_2_5,
                EScalesModels.CAS_AD_5,
                EScalesModels.CAS_AD_10,
                EScalesModels.CAS_AD_25,
                EScalesModels.CAS_AP_6MEX,
                EScalesModels.CAS_AP_15MEX,
                EScalesModels.CAS_AP_30MEX_BigTray,
            };
        }
    }
}
