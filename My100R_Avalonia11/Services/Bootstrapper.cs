/*
 * Registers the application's services, repositories and view models with the Splat resolver, and
 * prepares the database and the control library's shared services. Each registration stores a
 * factory lambda, so dependencies are resolved only when a service is first requested. `Register`
 * entries build a new object on every resolve, while `RegisterLazySingleton` entries build one
 * object on first resolve and reuse it. Only a few steps resolve anything during `Register`
 * itself: the database options, the migration check and the final `GlobalService` initialization.
 * All of these run after the services they need have been registered.
 */
using My100R_Avalonia11.Enums;

namespace My100R_Avalonia11.Services;

using AvaloniaControls11.Services.Explanation;
using AvaloniaControls11.Services.MainWindow;
using AxisInfrastructure.Enums;
using AxisInfrastructure.Services.Protective;
using Infrastructure.Services.DialogBox;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Platform;
using Avalonia.Styling;
using BuildingBlocks.Repositories;
using BuildingBlocks.Services.Activation;
using Infrastructure.Services.Activation;
using BuildingBlocks.Services.ActivityObserver;
using Infrastructure.Services.ActivityObserver;
using BuildingBlocks.Services.AxisCloud;
using Infrastructure.Services.AxisCloud;
using BuildingBlocks.Services.Backup;
using Infrastructure.Services.Backup;
using AxisInfrastructure.Services.Configuration;
using BuildingBlocks.Services.Crypto;
using Infrastructure.Services.Crypto;
using BuildingBlocks.Services.DialogBox;
using BuildingBlocks.Services.Document;
using Infrastructure.Services.Document;
using AvaloniaControls11.Controls.MessageBox.Enums;
using BuildingBlocks.Services.Exchange;
using Infrastructure.Services.Exchange;
using BuildingBlocks.Services.GlobalEvents;
using Infrastructure.Services.GlobalEvents;
using Infrastructure.Services.Logger;
using Infrastructure.Extensions;
using Infrastructure.Models.Payment;
using AxisInfrastructure.Services.StartUp;
using BuildingBlocks.Services;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Models;
using Infrastructure.Services.Models;
using BuildingBlocks.Services.Navigation;
using BuildingBlocks.Services.Network;
using Infrastructure.Services.Network;
using BuildingBlocks.Services.OnScreenKeyboard;
using Infrastructure.Services.OnScreenKeyboard;
using BuildingBlocks.Services.Payment;
using Infrastructure.Services.Payment;
using Infrastructure.Services.Payment.Receipts;
using BuildingBlocks.Services.Printing;
using Infrastructure.Services.Printing;
using BuildingBlocks.Services.Protective;
using BuildingBlocks.Services.Report;
using Infrastructure.Services.Report.Bulgaria;
using BuildingBlocks.Services.Scales;
using Infrastructure.Services.Scales;
using BuildingBlocks.Services.Scan;
using Infrastructure.Services.Scan;
using BuildingBlocks.Services.Search;
using Infrastructure.Services.Search;
using BuildingBlocks.Services.Serialization;
using My100R_Avalonia11.Services.Serialization;
using BuildingBlocks.Services.Settings;
using My100R_Avalonia11.Services.Settings;
using BuildingBlocks.Services.StartUp;
using BuildingBlocks.Services.Themes;
using My100R_Avalonia11.Services.Theme;
using BuildingBlocks.Services.Translation;
using Infrastructure.Services.Translation;
using BuildingBlocks.Services.Validation;
using Infrastructure.Services.Validation;
using BuildingBlocks.Services.ZipArchive;
using Infrastructure.Services.ZipArchive;
using DataBase;
using DataBase.Repositories;
using Infrastructure.Helpers.Interfaces;
using Infrastructure.Services.Navigation;
using ViewModels;
using ViewModels.Operations;
using ViewModels.Settings;
using Telbebex.DeviceService.Enums;
using Telbebex.DeviceService.Interfaces;
using Microsoft.EntityFrameworkCore;
using Splat;

/// <summary>
/// Class to register services
/// </summary>
internal static class Bootstrapper
{
	/// <summary>
	/// Register current services
	/// </summary>
	/// <param name="services">RegisterLazySingleton abstract services for interaction with services</param>
	/// <param name="resolver">RegisterLazySingleton abstract declaration for service resolution</param>
	public static void Register(IMutableDependencyResolver services, IReadonlyDependencyResolver resolver)
	{
		// Configuration is registered first because `RegisterRepositories` and several factories
		// read paths, options and document text from it. As a lazy singleton, every consumer
		// shares one `ConfigurationService` instance.
		services.RegisterLazySingleton<IConfigurationService>(() => new Configuration.ConfigurationService()); 
		// Registration order matters only for the eager resolves in this class, because every
		// other dependency is looked up inside a lambda at resolve time.
		RegisterDeviceServices(services, resolver);
		RegisterAuxiliaryServices(services, resolver);
		// `StartUpService` is built per resolve and pulls in twenty-six dependencies. Lazy
		// singletons such as settings, logger and the events aggregator are shared, while
		// per-resolve services such as repositories, backup, activation and dialog box are new for
		// each `StartUpService`.
		services.Register<IStartUpService>(() => new StartUpService
		(
			resolver.GetRequiredService<IConfigurationService>(),
			resolver.GetRequiredService<ISettingsService>(),
			resolver.GetRequiredService<IScanService>(),
			resolver.GetRequiredService<IScalesService<EScalesModels>>(),
			resolver.GetRequiredService<IPaymentService>(),
			resolver.GetRequiredService<IReceiptProvider>(),
			resolver.GetRequiredService<IPaymentTypesProvider>(),
			resolver.GetRequiredService<IAxisCloudService>(),
			resolver.GetRequiredService<ITranslationService>(),
			resolver.GetRequiredService<ILoggerService>(),
			resolver.GetRequiredService<ISearchService>(),
			resolver.GetRequiredService<IOperations>(),
			resolver.GetRequiredService<IStoreRepository>(),
			resolver.GetRequiredService<IItemRepository>(),
			resolver.GetRequiredService<IItemsGroupRepository>(),
			resolver.GetRequiredService<IVATsRepository>(),
			resolver.GetRequiredService<IPartnerRepository>(),
			resolver.GetRequiredService<IPartnersGroupRepository>(),
			resolver.GetRequiredService<IPaymentTypesRepository>(),
			resolver.GetRequiredService<IActivationService>(),
			resolver.GetRequiredService<INetworkService>(),
			resolver.GetRequiredService<IBackupService>(),
			resolver.GetRequiredService<IProtectiveService>(),
			resolver.GetRequiredService<IEventsAggregator>(),
			resolver.GetRequiredService<IDialogBoxService>(),
			resolver.GetRequiredService<IModelsService>()));
		// A new `MainWindowProvider` is created on each resolve, so each `DialogBoxService` built
		// below receives its own provider.
		services.Register<IMainWindowProvider>(() => new MainWindowProvider());
		services.RegisterLazySingleton<IThemeService<EThemeStyle, IStyle, Window>>(() => new ThemeService());
		// The dialog service is built per resolve with the basic window message box style and the
		// shared translation service.
		services.Register<IDialogBoxService>(() =>
			new DialogBoxService(resolver.GetRequiredService<ITranslationService>(),
				EMessageBoxStyles.BasicWindow, resolver.GetRequiredService<IMainWindowProvider>()));
		// Each resolve gets a fresh `BackupService` wrapping a fresh `ZipService`, because
		// `IZipService` is also registered per resolve.
		services.Register<IBackupService>(() =>
			new BackupService(resolver.GetRequiredService<IZipService>(), 3));
		services.Register<IActivationService>(() =>
			new ActivationService(resolver.GetRequiredService<INetworkService>(),
				resolver.GetRequiredService<ITranslationService>()));

		// The events aggregator is a lazy singleton, so the logger, zip, models, protective and
		// settings services all publish and subscribe through the same instance.
		services.RegisterLazySingleton<IEventsAggregator>(() => new EventsAggregator());
		services.RegisterLazySingleton<IScanService>(() => new ScanService(resolver.GetRequiredService<ISettingsService>()));
		services.RegisterLazySingleton<IScalesService<EScalesModels>>(() => new ScalesService());
		services.RegisterLazySingleton<IPaymentService>(() => new PaymentService());
		// The receipt provider reads from a source taken from the shared configuration and is
		// rebuilt on every resolve.
		services.Register<IReceiptProvider>(() =>
			new ReceiptProvider_FromFile(resolver.GetRequiredService<IConfigurationService>()));
		services.RegisterLazySingleton<ISearchService>(() => new SearchService());
		// Header and footer are read from configuration each time a `DocumentService` is created,
		// so a new document service picks up the configuration's current values.
		services.Register<IDocumentService>(() => new DocumentService(resolver.GetRequiredService<ISettingsService>(),
			resolver.GetRequiredService<ILoggerService>(),
			resolver.GetRequiredService<ITranslationService>(),
			resolver.GetRequiredService<IConfigurationService>().DocumentHeader,
			resolver.GetRequiredService<IConfigurationService>().DocumentFooter));
		// As a lazy singleton, `AxisCloudService` resolves its repositories once, on first use,
		// and keeps those repository instances for the life of the resolver.
		services.RegisterLazySingleton<IAxisCloudService>(() => new AxisCloudService(resolver.GetRequiredService<ISettingsService>(),
			resolver.GetRequiredService<ILoggerService>(),
			resolver.GetRequiredService<IItemRepository>(),
			resolver.GetRequiredService<IItemsGroupRepository>(),
			resolver.GetRequiredService<IPartnerRepository>(),
			resolver.GetRequiredService<IPartnersGroupRepository>(),
			resolver.GetRequiredService<IOperationHeaderRepository>(),
			resolver.GetRequiredService<IPaymentTypesRepository>(),
			resolver.GetRequiredService<IExchangeRepository>(),
			resolver.GetRequiredService<ITranslationService>(),
			resolver.GetRequiredService<IModelsService>()));
		// Device errors are turned into `DeviceErrorDescription` values by an `ErrorProvider` that
		// uses translation and logging, and a new provider is made per resolve.
		services.Register<IErrorProvider<DeviceErrorDescription>>(() =>
			new ErrorProvider(resolver.GetRequiredService<ITranslationService>(), resolver.GetRequiredService<ILoggerService>()));
		// The log storage is a lazy singleton over an application log repository, so the single
		// storage keeps the one repository it received on first resolve.
		services.RegisterLazySingleton<ILoggerStorage>(() =>
			new AxisInfrastructure.Services.Logger.LoggerStorage(resolver.GetRequiredService<IApplicationLogRepository>()));
		// The logger reads the log file path, communication history path and app name from
		// configuration once, when the singleton is first resolved. Later configuration changes do
		// not reach the existing logger.
		services.RegisterLazySingleton<ILoggerService>(() =>
			new LoggerService(resolver.GetRequiredService<ISettingsService>(),
				resolver.GetRequiredService<ITranslationService>(), resolver.GetRequiredService<ILoggerStorage>(),
				resolver.GetRequiredService<IEventsAggregator>(),
				resolver.GetRequiredService<IConfigurationService>().LogFilePath,
				resolver.GetRequiredService<IConfigurationService>().CommunicationHistoryPath,
				resolver.GetRequiredService<IConfigurationService>().AppName));
		services.RegisterLazySingleton<IValidationService>(() => new ValidationService(resolver.GetRequiredService<ISettingsService>()));
		// Ten report kinds are handed to `BulgarianReportsService` as its list of reports. A new
		// service and a new list are built on every resolve.
		services.Register<IReportsService>(() =>
			new BulgarianReportsService(resolver.GetRequiredService<IOperationHeaderRepository>(),
				resolver.GetRequiredService<IDocumentsRepository>(),
				resolver.GetRequiredService<IItemRepository>(),
				resolver.GetRequiredService<IPartnerRepository>(),
				resolver.GetRequiredService<IPaymentTypesRepository>(),
				resolver.GetRequiredService<ISettingsService>(),
				new List<EBulgarianReports>()
				{
					EBulgarianReports.SlipReport, 
					EBulgarianReports.SalesReport,
					EBulgarianReports.InvoiceReport,
					EBulgarianReports.GeneralSalesReport, 
					EBulgarianReports.GeneralExchangeReport,
					EBulgarianReports.ExchangeReport, 
					EBulgarianReports.ExchangeInvoiceReport,
					EBulgarianReports.ZReport,
					EBulgarianReports.XReport,
					EBulgarianReports.PeriodicalReport
				}));
		// `ModelsService` is registered per resolve, so `StartUpService`, `AxisCloudService` and
		// `ExchangeService` each receive their own instance.
		services.Register<IModelsService>(() =>
			new ModelsService(resolver.GetRequiredService<IOperationHeaderRepository>(),
				resolver.GetRequiredService<IItemRepository>(),
				resolver.GetRequiredService<IItemsGroupRepository>(),
				resolver.GetRequiredService<IVATsRepository>(),
				resolver.GetRequiredService<IPartnerRepository>(),
				resolver.GetRequiredService<IPartnersGroupRepository>(),
				resolver.GetRequiredService<IPaymentTypesRepository>(),
				resolver.GetRequiredService<ITranslationService>(),
				resolver.GetRequiredService<ISearchService>(),
				resolver.GetRequiredService<IEventsAggregator>()));
		// `ExchangeService` is rebuilt per resolve with fourteen dependencies, including its own
		// `ModelsService` and `DialogBoxService` instances.
		services.Register<IExchangeService>(() =>
			new ExchangeService(resolver.GetRequiredService<ISettingsService>(),
				resolver.GetRequiredService<IExchangeRepository>(),
				resolver.GetRequiredService<ISearchService>(), 
				resolver.GetRequiredService<IOperationHeaderRepository>(),
				resolver.GetRequiredService<IVATsRepository>(),
				resolver.GetRequiredService<IPaymentTypesRepository>(),
				resolver.GetRequiredService<ITranslationService>(),
				resolver.GetRequiredService<ILoggerService>(),
				resolver.GetRequiredService<IItemRepository>(),
				resolver.GetRequiredService<IPartnerRepository>(),
				resolver.GetRequiredService<IItemsGroupRepository>(),
				resolver.GetRequiredService<IPartnersGroupRepository>(),
				resolver.GetRequiredService<IModelsService>(),
				resolver.GetRequiredService<IDialogBoxService>()));
		// `ZipService` is created per resolve with logger, events aggregator, translation and
		// configuration.
		services.Register<IZipService>(() =>
			new ZipService(resolver.GetRequiredService<ILoggerService>(), resolver.GetRequiredService<IEventsAggregator>(),
				resolver.GetRequiredService<ITranslationService>(),
				resolver.GetRequiredService<IConfigurationService>()));
		
		// The switch falls to default and throws on any unlisted platform, so the app stops there.
		switch (OperatingSystem.IsLinux() ? "Linux" : OperatingSystem.IsMacOS() ? "OSX" : OperatingSystem.IsWindows() ? "WinNT" : null)
		{
			// On Linux, printing needs the application location from configuration, which is read
			// each time a print service is resolved.
			case "Linux":
				services.Register<IPrintService>(() => new LinuxPrintService(resolver.GetRequiredService<IConfigurationService>().AppLocation));
				services.RegisterLazySingleton<IOnScreenKeyboardService>(() => new LinuxOnScreenKeyboardService());
				break;
			// macOS follows the Linux pattern: a per-resolve print service given the app location,
			// and a single on-screen keyboard service.
			case "OSX":
				services.Register<IPrintService>(() => new MacOSPrintService(resolver.GetRequiredService<IConfigurationService>().AppLocation));
				services.RegisterLazySingleton<IOnScreenKeyboardService>(() => new MacOSOnScreenKeyboardService());
				break;
			// On Windows, the print service takes no configuration value, unlike the Linux and
			// macOS variants.
			case "WinNT":
				services.Register<IPrintService>(() => new WindowsPrintService()); 
				services.RegisterLazySingleton<IOnScreenKeyboardService>(() => new WindowsOnScreenKeyboardService());
				break;
			// Because this throw happens before view models, repositories, serialization, settings
			// and the control library are set up, none of those exist on an unlisted platform.
			default:
				throw new NotImplementedException("Service to print doesn't implemented!");
		}

		// View models are registered before repositories, but they are built only when resolved,
		// so this order does not affect them.
		RegisterViewModels(services);
		// This call also runs database migrations, so the schema is brought up to date during
		// registration, before any repository is resolved.
		RegisterRepositories(services, resolver);
		RegisterSerializationService(services, resolver);
		RegisterSettingsService(services, resolver);
		
		// This resolves translation and explanation eagerly, creating both lazy singletons now.
		// The translation instance passed is the one registered under the BuildingBlocks interface
		// and cast to the control library's interface, not the separate instance registered for
		// that interface.
		AvaloniaControls11.Services.GlobalService.Instance
			.InitializeServices((AvaloniaControls11.Services.Translation.ITranslationService)
				resolver.GetRequiredService<ITranslationService>(),
				resolver.GetRequiredService<IExplanationService>());
	}

	/// <summary>
	/// Register services for interacting with devices
	/// </summary>
	/// <param name="services">RegisterLazySingleton abstract services for interaction with services</param>
	/// <param name="resolver">RegisterLazySingleton abstract declaration for service resolution</param>
	private static void RegisterDeviceServices(IMutableDependencyResolver services, IReadonlyDependencyResolver resolver)
	{
		// `Operations` is a lazy singleton, so the operation header repository it receives on
		// first resolve is kept for its whole lifetime.
		services.RegisterLazySingleton<IOperations>(() => new Operations(resolver.GetRequiredService<IOperationHeaderRepository>()));
		// Validation is registered per resolve here and again as a lazy singleton in `Register`.
		services.Register<IValidationService>(() => new ValidationService(resolver.GetRequiredService<ISettingsService>()));
		services.RegisterLazySingleton<IScanService>(() => new ScanService(resolver.GetRequiredService<ISettingsService>()));
		services.RegisterLazySingleton<IScalesService<EScalesModels>>(() => new ScalesService());
		// Payment types come from a new `PaymentTypesProvider` on each resolve, while the payment
		// service itself is shared.
		services.Register<IPaymentTypesProvider>(() => new PaymentTypesProvider());
		services.RegisterLazySingleton<IPaymentService>(() => new PaymentService());
	}
	
	/// <summary>
	/// Register auxiliary services
	/// </summary>
	/// <param name="services">RegisterLazySingleton abstract services for interaction with services</param>
	/// <param name="resolver">RegisterLazySingleton abstract declaration for service resolution</param>
	private static void RegisterAuxiliaryServices(IMutableDependencyResolver services, IReadonlyDependencyResolver resolver)
	{
		// Although registered with `Register`, the factory returns the static
		// `ActivityObserverService.Instance`, so every resolve yields the same observer.
		services.Register<IActivityObserverService>(() => ActivityObserverService.Instance);
		services.Register<IAvaloniaNavigationService>(() => new Navigation.NavigationService());
		// The network service is rebuilt per resolve from the shared configuration, so
		// `ProtectiveService` and each `ActivationService` get separate network instances.
		services.Register<INetworkService>(() => new NetworkService(resolver.GetRequiredService<IConfigurationService>()));
		services.Register<ICryptoService>(() => new CryptoService());
		// `ProtectiveService` is a lazy singleton that captures settings, network, crypto,
		// activation and the events aggregator on first resolve.
		services.RegisterLazySingleton<IProtectiveService>(() => new ProtectiveService(resolver.GetRequiredService<ISettingsService>(),
			resolver.GetRequiredService<INetworkService>(),
			resolver.GetRequiredService<ICryptoService>(),
			resolver.GetRequiredService<IActivationService>(),
			resolver.GetRequiredService<IEventsAggregator>()));
		// This `TranslationService` instance serves the BuildingBlocks translation interface,
		// which most services in this class depend on.
		services.RegisterLazySingleton<ITranslationService>(() => new TranslationService());
		// A second, separate `TranslationService` object is created for the control library's
		// translation interface.
		services.RegisterLazySingleton<AvaloniaControls11.Services.Translation.ITranslationService>(() => new TranslationService());
		services.RegisterLazySingleton<IExplanationService>(() => new Infrastructure.Services.Explanation.ExplanationService());
	}

	/// <summary>
	/// Register view models
	/// </summary>
	/// <param name="services">RegisterLazySingleton abstract services for interaction with services</param>
	private static void RegisterViewModels(IMutableDependencyResolver services)
	{
		// View models are registered under their concrete types with parameterless constructors,
		// so each resolve creates a new view model with no injected dependencies.
		services.Register(() => new MainWindowViewModel());
		services.Register(() => new InventoryViewModel()); // Оприходуване
		services.Register(() => new DeliveryViewModel()); // Доставка
		services.Register(() => new RefundViewModel()); // Възстановяване
		services.Register(() => new SaleViewModel()); // РКО
		services.Register(() => new TouchScreenViewModel()); // Бърза продажба
		services.Register(() => new InvoiceViewModel()); //Фактура
		services.Register(() => new CashRegisterViewModel()); // Касов плот
		services.Register(() => new ExchangeViewModel()); // Обмяна
		services.Register(() => new ReportsViewModel());
		services.Register(() => new SettingsViewModel());
		services.Register(() => new CompanySettingsViewModel());
		services.Register(() => new DeviceSettingsViewModel());
		services.Register(() => new LicensingViewModel());
		services.Register(() => new AdditionalSettingsViewModel());
		services.Register(() => new DocumentAppearanceSettingsViewModel());
		services.Register(() => new HelpViewModel());
	}

	/// <summary>
	/// Register repositories
	/// </summary>
	/// <param name="services">RegisterLazySingleton abstract services for interaction with services</param>
	/// <param name="resolver">RegisterLazySingleton abstract declaration for service resolution</param>
	private static void RegisterRepositories(IMutableDependencyResolver services, IReadonlyDependencyResolver resolver)
	{
		// Options are read once here and shared by every repository factory below, so all
		// repositories use the same options object.
		DbContextOptions<DbContext> options = resolver.GetRequiredService<IConfigurationService>().GetDatabaseOptions();
		// The context registration calls `GetDatabaseOptions` on each resolve, so every resolved
		// `DatabaseContext` gets freshly obtained options rather than the shared object.
		services.Register(() => new DatabaseContext(resolver.GetRequiredService<IConfigurationService>().GetDatabaseOptions()));
		services.Register<IApplicationLogRepository>(() => new ApplicationLogRepository(options));
		services.Register<IDocumentsRepository>(() => new DocumentsRepository(options));
		services.Register<IExchangeRepository>(() => new ExchangesRepository(options));
		services.Register<IItemRepository>(() => new ItemRepository(options));
		services.Register<IItemsCodesRepository>(() => new ItemsCodesRepository(options));
		services.Register<IItemsGroupRepository>(() => new ItemsGroupRepository(options));
		services.Register<IOperationDetailsRepository>(() => new OperationDetailsRepository(options));
		services.Register<IOperationHeaderRepository>(() => new OperationHeaderRepository(options));
		services.Register<IStoreRepository>(() => new StoreRepository(options));
		services.Register<IPartnerRepository>(() => new PartnerRepository(options));
		services.Register<IPartnersGroupRepository>(() => new PartnersGroupRepository(options));
		services.Register<IPaymentTypesRepository>(() => new PaymentTypesRepository(options));
		services.Register<ISerializationRepository>(() => new SerializationRepository(options));
		services.Register<ISettingsRepository>(() => new SettingsRepository(options));
		services.Register<IVATsRepository>(() => new VATsRepository(options));
		
		// A context is created now, outside the resolver, only to check for and apply migrations
		// during startup.
		DatabaseContext databaseContext = new DatabaseContext(options);
		// `GetPendingMigrations` lists migrations not yet applied. For example, with two pending
		// the count is 2 and `Migrate` applies both, while with none the step is skipped.
		if (databaseContext.Database.GetPendingMigrations().Count() > 0)
		{
			databaseContext.Database.Migrate();
		}
	}

	/// <summary>
	/// Register the serialization service
	/// </summary>
	/// <param name="services">RegisterLazySingleton abstract services for interaction with services</param>
	/// <param name="resolver">RegisterLazySingleton abstract declaration for service resolution</param>
	private static void RegisterSerializationService(IMutableDependencyResolver services,
		IReadonlyDependencyResolver resolver)
	{
		// Serialization is keyed by `ESerializationGroups` and `ESerializationKeys`, and each
		// resolve builds a new `SerializationService` over a new serialization repository.
		services.Register<ISerializationService<ESerializationGroups, ESerializationKeys>>(() =>
			new SerializationService(resolver.GetRequiredService<ISerializationRepository>()));
	}
	
	/// <summary>
	/// Register the settings service
	/// </summary>
	/// <param name="services">RegisterLazySingleton abstract services for interaction with services</param>
	/// <param name="resolver">RegisterLazySingleton abstract declaration for service resolution</param>
	private static void RegisterSettingsService(IMutableDependencyResolver services, IReadonlyDependencyResolver resolver)
	{
		// Settings is registered last, but since factories run only on resolve, the earlier
		// services that depend on `ISettingsService` still find it. The lazy singleton means every
		// consumer shares the same settings object, which receives the `App` type.
		services.RegisterLazySingleton<ISettingsService>(() => new SettingsService(
			resolver.GetRequiredService<ISettingsRepository>(), 
			resolver.GetRequiredService<ITranslationService>(),
			resolver.GetRequiredService<ISearchService>(),
			resolver.GetRequiredService<IEventsAggregator>(),
			typeof(App)));
	}
}
