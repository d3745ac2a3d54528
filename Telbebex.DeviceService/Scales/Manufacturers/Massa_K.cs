/*
 * Describes the Massa-K manufacturer; the name handed to the base keeps an underscore, while the
 * caption shows a hyphen.
 */
using Telbebex.DeviceService.Enums;
using System.Collections.Generic;

namespace Telbebex.DeviceService.Scales.Manufacturers
{
    /// <summary> Massa-K </summary>
    sealed class Massa_K : EScalesManufacturers
    {
        internal Massa_K(int enumIndex)
            : base(enumIndex: enumIndex,
                   name: "Massa_K",
                   caption: "Massa-K")
        {
            // MK_15_TH21 is the only model entry listed for this manufacturer.
            SupportedModels = new List<EScalesModels>
            {
                EScalesModels.MK_15_TH21
            };
        }
    }
}
