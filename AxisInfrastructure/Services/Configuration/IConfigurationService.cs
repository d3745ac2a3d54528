/*
 * Extends the common configuration service with settings specific to this program. These cover the
 * logo, document header and footer, backup folder, links, the domain type and mode, the lot
 * method, purchase-price modes, and control states.
 */
using AxisInfrastructure.Enums;
using AxisDomain.Enums;
using BuildingBlocks.Services.Configuration;
using Telbebex.CommonLibrary.Enums;
using System.Collections.Generic;
using AxisDomain.States;

namespace AxisInfrastructure.Services.Configuration
{
    public interface IConfigurationService : BuildingBlocks.Services.Configuration.IConfigurationService
    {
        string Logo { get; set; }
        string DocumentHeader { get; set; }
        string DocumentFooter { get; set; }
        string BackupFolderPath { get; }
        string LessonsURL { get; }
        string NewAppURL { get; }
        EDomainTypes DomainType { get; }
        EDomainModes DomainMode { get; }
        ELotMethods LotMethod { get; }
        EPurchasePriceModes NomenclaturePriceMode { get; }
        /// <summary>
        /// Gives the purchase-price mode per operation type, alongside the single
        /// NomenclaturePriceMode.
        /// </summary>
        IReadOnlyDictionary<EOperTypes, EPurchasePriceModes> OperationsPriceMode { get; }
        IReadOnlyList<EControlStates> ControlStates { get; }
    }
}
