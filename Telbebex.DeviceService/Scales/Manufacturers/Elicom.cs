/*
 * Describes the Elicom manufacturer by handing an index, a name and a caption to the
 * EScalesManufacturers base.
 */
using Telbebex.DeviceService.Enums;
using System.Collections.Generic;

namespace Telbebex.DeviceService.Scales.Manufacturers
{
    /// <summary> Elicom </summary>
    sealed class Elicom : EScalesManufacturers
    {
        internal Elicom(int enumIndex)
            : base(enumIndex: enumIndex,
                   name: "Elicom",
                   caption: "Elicom")
        {
            // Evl_6_15 is the only model entry listed for this manufacturer.
            SupportedModels = new List<EScalesModels>
            {
                EScalesModels.Evl_6_15
            };
        }
    }
}
