using AxisDomain.Enums;
using AxisDomain.States;
using AxisInfrastructure.Enums;
using BuildingBlocks.Enums;
using Infrastructure.Services.Configuration;
using Telbebex.CommonLibrary.Enums;
using System.Collections.Generic;
using System.IO;

namespace AxisUnoUI.Services.Configuration
{
    /// <summary>
    /// Конфигурация приложения.
    /// </summary>
    internal class ConfigurationService : AbstractConfigurationService, AxisInfrastructure.Services.Configuration.IConfigurationService, BuildingBlocks.Services.Configuration.IConfigurationService
    {
        /// <summary>
        /// Режим цены закупки для операций документов.
        /// </summary>
        private readonly Dictionary<EOperTypes, EPurchasePriceModes> operationsPriceMode;

        /// <summary>
        /// Состояния контроля.
        /// </summary>
        private readonly List<EControlStates> controlStates;

        /// <summary>
        /// Имя файла логотипа.
        /// </summary>
        private readonly string logoName;

        /// <summary>
        /// Имя файла шапки документа.
        /// </summary>
        private readonly string documentHeaderName;

        /// <summary>
        /// Имя файла подвала документа.
        /// </summary>
        private readonly string documentFooterName;

        /// <summary>
        /// Инициализирует новый экземпляр класса.
        /// </summary>
        public ConfigurationService() : base(EApplicationFamilies.Axis, ESolutions.Axis)
        {
            // The getters hand these bare names to GetFullImagePath, so every read rebuilds the
            // path.
            logoName = "logo";
            documentHeaderName = "documentHeader";
            documentFooterName = "documentFooter";

            // The invoice and the sale (the sale screen's order and the document appearance sample
            // read it) have an entry. Other operation types have no key, so reading them through
            // the indexer throws KeyNotFoundException; callers need TryGetValue.
            operationsPriceMode = new Dictionary<EOperTypes, EPurchasePriceModes>()
            {
                { EOperTypes.OUTCOMING_INVOICE, EPurchasePriceModes.Last },
                { EOperTypes.Sale, EPurchasePriceModes.Last },
            };

            // Holds a single state, None; nothing in this class adds to it later.
            controlStates = new List<EControlStates>()
            {
                EControlStates.None,
            };
        }


        #region Свойства

        /// <summary>
        /// Логотип.
        /// </summary>
        public string Logo
        {
            get { return GetFullImagePath(logoName); }
            // The current full path goes in first and the new value second. The out result is
            // discarded, so the setter gives no sign of the outcome.
            set { UpdateImage(Logo, value, out _); }
        }

        /// <summary>
        /// Шапка для документов.
        /// </summary>
        public string DocumentHeader
        {
            get { return GetFullImagePath(documentHeaderName); }
            set { UpdateImage(DocumentHeader, value, out _); }
        }

        /// <summary>
        /// Подвал для документов.
        /// </summary>
        public string DocumentFooter
        {
            get { return GetFullImagePath(documentFooterName); }
            set { UpdateImage(DocumentFooter, value, out _); }
        }

        /// <summary>
        /// Путь к папке.
        /// </summary>
        public string BackupFolderPath
        {
            get
            {
                // Reading this property has a side effect: the Backup folder under AppLocation is
                // created when missing. Create can throw IO or access exceptions when the location
                // cannot be written, so any read may throw.
                var result = Path.Combine(AppLocation, "Backup");
                DirectoryInfo information = new DirectoryInfo(result);
                if (!information.Exists)
                {
                    information.Create();
                }

                return result;
            }
        }

        /// <summary>
        /// Ссылка на видео уроки.
        /// </summary>
        public string LessonsURL
        {
            get { return "https://www.youtube.com/channel/YOUTUBE_CHANNEL_ID/playlists"; }
        }

        /// <summary>
        /// Ссылка на страницу описания самой новой программы.
        /// </summary>
        public string NewAppURL
        {
            get { return "https://www.vendor.example/new-app/"; }
        }

        /// <summary>
        /// Тип домена
        /// </summary>
        public EDomainTypes DomainType
        {
            get { return EDomainTypes.MainInfo; }
        }

        /// <summary>
        /// Режим работы домена.
        /// </summary>
        public EDomainModes DomainMode
        {
            get { return EDomainModes.Single; }
        }

        /// <summary>
        /// Метод расчета партий.
        /// </summary>
        public ELotMethods LotMethod
        {
            get { return ELotMethods.Average; }
        }

        /// <summary>
        /// Режим цены закупки.
        /// </summary>
        public EPurchasePriceModes NomenclaturePriceMode
        {
            get { return EPurchasePriceModes.Last; }
        }

        /// <summary>
        /// Режим цены закупки для операций документов.
        /// </summary>
        public IReadOnlyDictionary<EOperTypes, EPurchasePriceModes> OperationsPriceMode
        {
            // Returns the same instance the constructor filled, typed as read-only.
            get { return operationsPriceMode; }
        }

        /// <summary>
        /// Состояния контроля.
        /// </summary>
        public IReadOnlyList<EControlStates> ControlStates
        {
            get { return controlStates; }
        }

        #endregion
    }
}
