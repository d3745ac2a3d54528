using System.Collections.Generic;
using System.IO;

using AxisDomain.Enums;
using AxisDomain.States;
using AxisInfrastructure.Enums;
using BuildingBlocks.Enums;
using Infrastructure.Services.Configuration;
using Telbebex.CommonLibrary.Enums;

namespace My100R_Avalonia11.Services.Configuration
{
	/// <summary>
	/// Service for storaging and updating configuration data
	/// </summary>
	internal class ConfigurationService : AbstractConfigurationService, AxisInfrastructure.Services.Configuration.IConfigurationService, BuildingBlocks.Services.Configuration.IConfigurationService
	{
		private readonly string logoName;
		private readonly string documentHeaderName;
		private readonly string documentFooterName;

		private Dictionary<EOperTypes, EPurchasePriceModes> operationsPriceMode;
		private readonly List<EControlStates> controlStates;

		/// <summary>
		/// Initialize an instance of <see cref="ConfigurationService"/>
		/// </summary>
		public ConfigurationService() : base(EApplicationFamilies.Common, ESolutions.My100R) 
		{
			// Base names for the three document images; the properties below pass them to
			// GetFullImagePath.
			logoName = "logo";
			documentHeaderName = "documentHeader";
			documentFooterName = "documentFooter";

			// Sales, refunds and revision surpluses price by lots, purchases by the current lot
			// price; any other operation has no entry, and the dictionary indexer throws
			// KeyNotFoundException for it.
			operationsPriceMode = new Dictionary<EOperTypes, EPurchasePriceModes>
			{
				{ EOperTypes.SaleWaybill, EPurchasePriceModes.ByLots },
				{ EOperTypes.Refund, EPurchasePriceModes.ByLots },
				{ EOperTypes.RevisionSurplus, EPurchasePriceModes.ByLots },
				{ EOperTypes.PurchaseWaybill, EPurchasePriceModes.ByCurentLotsPrice }
			};
			// Only the POS control is listed to be shown.
			controlStates = new List<EControlStates> { EControlStates.POS };
		}

		/// <summary>
		/// Path to the archived logo
		/// </summary>
		public string Logo
		{
			get => GetFullImagePath(logoName);
			// The current path is read first and handed to UpdateImage with the new value; the out
			// result is discarded.
			set => UpdateImage(Logo, value, out _);
		}

		/// <summary>
		/// Path to the archived document header
		/// </summary>
		public string DocumentHeader
		{
			get => GetFullImagePath(documentHeaderName);
			set => UpdateImage(DocumentHeader, value, out _);
		}

		/// <summary>
		/// Path to the archived document footer
		/// </summary>
		public string DocumentFooter
		{
			get => GetFullImagePath(documentFooterName);
			set => UpdateImage(DocumentFooter, value, out _);
		}

		/// <summary>
		/// Backups directory
		/// </summary>
		public string BackupFolderPath
		{
			get
			{
				// Every read creates the Backup folder under AppLocation if it is missing, so the
				// returned path exists at the time of return.
				string folderPath = Path.Combine(AppLocation, "Backup");
				DirectoryInfo directory = new DirectoryInfo(folderPath);
				if (!directory.Exists)
				{
					directory.Create();
				}

				return folderPath;
			}
		}

		/// <summary>
		/// URL to web watch video of a separate lesson
		/// </summary>
		public string LessonsURL => "https://www.youtube.com/channel/example-channel/playlists";

		/// <summary>
		/// URL to search for new application from publisher
		/// </summary> 
		public string NewAppURL => "https://vendor.example/my100r/";

		/// <summary>
		/// Type of domain
		/// </summary>
		public EDomainTypes DomainType => EDomainTypes.Nomenclature;

		/// <summary>
		/// Mode of work with partners
		/// </summary>
		public EDomainModes DomainMode => EDomainModes.Single;

		/// <summary>
		/// Method of selling and purchasing goods
		/// </summary>
		public ELotMethods LotMethod => ELotMethods.None;

		/// <summary>
		/// Mode of operation with the price of goods
		/// </summary>
		public EPurchasePriceModes NomenclaturePriceMode => EPurchasePriceModes.ByLots;

		/// <summary>
		/// Operations and their modes of work with the price of goods
		/// </summary>
		public IReadOnlyDictionary<EOperTypes, EPurchasePriceModes> OperationsPriceMode => operationsPriceMode;

		/// <summary>
		/// List of custom-made controls to be shown
		/// </summary>
		public IReadOnlyList<EControlStates> ControlStates => controlStates;
	}
}
