/*
 * Finds and saves items and partners, and passes VAT groups and payment types straight through
 * from their repositories. Each search or save builds a new chain of stages with Chain, linking
 * each stage to the next, and invokes the first stage with the request. A search takes the result
 * of the chain if it implements the asked interface, and null otherwise. A save checks the result
 * with IsRefused and writes to the repository only when no rule answered -1. A record whose Id is
 * 0 is added, and any other record is updated.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BuildingBlocks.Commands;
using BuildingBlocks.Repositories;
using BuildingBlocks.Repositories.Models;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Models;
using BuildingBlocks.Services.Search;
using BuildingBlocks.Services.Translation;
using Infrastructure.Commands.Item;
using Infrastructure.Commands.Partner;
using Infrastructure.Enums;
using Infrastructure.Models.BaseModels;
using Infrastructure.Rules.Common;
using Infrastructure.Rules.Item;
using Infrastructure.Rules.ItemsGroup;
using Infrastructure.Rules.Partner;
using Infrastructure.Rules.PartnersGroup;

namespace Infrastructure.Services.Models
{
    /// <summary>
    /// Loads and saves the nomenclatures through the repositories. A save runs the rules of the
    /// nomenclature in a chain built for that save; a rule that refuses reports the field through the
    /// events aggregator and stops the chain, and nothing is saved.
    /// </summary>
    public class ModelsService : IModelsService
    {
        #region Variables

        /// <summary>
        /// Injected collaborators; the item and partner repositories serve both the lookups and the
        /// duplicate rules, while the translation service and events aggregator are only handed to
        /// the stages.
        /// </summary>
        private readonly IOperationHeaderRepository operationHeaderRepository;
        private readonly IItemRepository itemRepository;
        private readonly IItemsGroupRepository itemsGroupRepository;
        private readonly IVATsRepository vATsRepository;
        private readonly IPartnerRepository partnerRepository;
        private readonly IPartnersGroupRepository partnersGroupRepository;
        private readonly IPaymentTypesRepository paymentTypesRepository;
        private readonly ITranslationService translationService;
        private readonly ISearchService searchService;
        private readonly IEventsAggregator eventsAggregator;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ModelsService"/> class.
        /// </summary>
        public ModelsService(IOperationHeaderRepository operationHeaderRepository, IItemRepository itemRepository,
            IItemsGroupRepository itemsGroupRepository, IVATsRepository vATsRepository, IPartnerRepository partnerRepository,
            IPartnersGroupRepository partnersGroupRepository, IPaymentTypesRepository paymentTypesRepository,
            ITranslationService translationService, ISearchService searchService, IEventsAggregator eventsAggregator)
        {
            // The constructor only stores what it is given; none of the dependencies is checked
            // for null here.
            this.operationHeaderRepository = operationHeaderRepository;
            this.itemRepository = itemRepository;
            this.itemsGroupRepository = itemsGroupRepository;
            this.vATsRepository = vATsRepository;
            this.partnerRepository = partnerRepository;
            this.partnersGroupRepository = partnersGroupRepository;
            this.paymentTypesRepository = paymentTypesRepository;
            this.translationService = translationService;
            this.searchService = searchService;
            this.eventsAggregator = eventsAggregator;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Database by barcode → online catalogue → a new item named "strUnidentifiedImportedGoods".
        /// </summary>
        public async Task<IItem> FindItemAsync(string barcode)
        {
            // A null, empty or whitespace barcode gives null without building or invoking any
            // stage.
            if (string.IsNullOrWhiteSpace(barcode))
            {
                return null;
            }

            // The stages are created for each call, so the links set by Chain belong to this
            // search only; the database lookup comes first, then the online search, and the last
            // stage is given a new ItemModel carrying the barcode; a result that is not an IItem
            // comes back as null through the as cast.
            return await Chain(new SearchItemIntoDatabaseByBarcode(barcode, itemRepository),
                               new SearchItemOnTelbebexClub(barcode, searchService),
                               new CreateNewItem(new ItemModel { Barcode = barcode }, translationService)).Invoke(barcode) as IItem;
        }

        /// <summary>
        /// Database by key → online catalogue.
        /// </summary>
        public async Task<IPartner> FindPartnerAsync(string key)
        {
            // As with items, a blank key ends the search with null before any repository or online
            // lookup.
            if (string.IsNullOrWhiteSpace(key))
            {
                return null;
            }

            // The partner search has no creating stage, so when neither the database nor the
            // online search gives an IPartner, the as cast yields null.
            return await Chain(new SearchPartnerIntoDatabaseByKey(partnerRepository, key),
                               new SearchPartnerOnTelbebexClub(searchService, key)).Invoke(key) as IPartner;
        }

        /// <summary>
        /// Name, measure, group and VAT group given; additional codes and measures distinct; name and
        /// barcode not held by another item.
        /// </summary>
        public async Task<bool> SaveItemAsync(IBaseItem item)
        {
            // The rule constructors read item.Name, item.Measure and the other members, so a null
            // item cannot build the chain; it gets the null check alone as a one-stage chain.
            IStage rules = item is null ? new ObjectIsNotNull(null) : Chain(
                new ObjectIsNotNull(item),
                new ItemNameIsNotEmpty(translationService, eventsAggregator, item.Name),
                new ItemMeasureIsNotEmpty(translationService, eventsAggregator, item.Measure),
                new ItemsGroupIsSelected(translationService, eventsAggregator, item.Group),
                new VATGroupIsSelected(translationService, eventsAggregator, item.VATGroup),
                new ItemCodesAreNotDuplicated(translationService, eventsAggregator, item),
                new ItemMeasuresAreNotDuplicated(translationService, eventsAggregator, item),
                new ItemNameIsNotDuplicated(itemRepository, translationService, eventsAggregator, item),
                new ItemBarcodeIsNotDuplicated(itemRepository, translationService, eventsAggregator, item));

            // Refusal is judged only by the chain's result; the rules themselves report the
            // offending field through the events aggregator.
            if (await IsRefused(rules, item))
            {
                return false;
            }

            // An Id of 0 marks a new item: AddItemAsync must return a value above 0 for success
            // (for example 15 gives true and 0 gives false); any other Id goes to UpdateItemAsync,
            // whose bool is returned as is.
            return item.Id == 0 ? await itemRepository.AddItemAsync(item) > 0 : await itemRepository.UpdateItemAsync(item);
        }

        /// <summary>
        /// Name and group given; name, tax number, VAT number, phone and e-mail not held by another partner.
        /// </summary>
        public async Task<bool> SavePartnerAsync(IBasePartner partner)
        {
            // Same guard as for items: the partner rules read partner.Name and partner.Group while
            // being built, so a null partner gets only ObjectIsNotNull.
            IStage rules = partner is null ? new ObjectIsNotNull(null) : Chain(
                new ObjectIsNotNull(partner),
                new PartnerNameIsNotEmpty(translationService, eventsAggregator, partner.Name),
                new PartnersGroupIsSelected(translationService, eventsAggregator, partner.Group),
                new PartnerNameIsNotDuplicated(partnerRepository, translationService, eventsAggregator, partner),
                new PartnerTaxNumberIsNotDuplicated(partnerRepository, translationService, eventsAggregator, partner),
                new PartnerVATNumberIsNotDuplicated(partnerRepository, translationService, eventsAggregator, partner),
                new PartnerPhoneIsNotDuplicated(partnerRepository, translationService, eventsAggregator, partner),
                new PartnerEmailIsNotDuplicated(partnerRepository, translationService, eventsAggregator, partner));

            if (await IsRefused(rules, partner))
            {
                return false;
            }

            // New partners (Id 0) count as saved when AddPartnerAsync returns more than 0;
            // existing ones return UpdatePartnerAsync's result.
            return partner.Id == 0 ? await partnerRepository.AddPartnerAsync(partner) > 0 : await partnerRepository.UpdatePartnerAsync(partner);
        }

        /// <inheritdoc/>
        public Task<IList<IBaseVATGroup>> GetVATGroupsAsync() => vATsRepository.GetVATGroupsAsync();

        /// <inheritdoc/>
        public Task<IList<IBasePaymentType>> GetPaymentTypesAsync() => paymentTypesRepository.GetPaymentTypesAsync();

        #endregion

        #region Private methods

        /// <summary>
        /// Links the stages in order and gives the first.
        /// </summary>
        private static IStage Chain(params IStage[] stages)
        {
            // The loop stops one short of the end, so the last stage gets no next stage; with
            // three stages, 0 is linked to 1 and 1 to 2.
            for (int i = 0; i < stages.Length - 1; i++)
            {
                stages[i].SetNext(stages[i + 1]);
            }

            // Only the head is returned, so invoking it runs the stages in the order they were
            // passed.
            return stages[0];
        }

        /// <summary>
        /// Whether a rule stopped the chain (its result is -1).
        /// </summary>
        private static async Task<bool> IsRefused(IStage rules, object request) => await rules.Invoke(request) is -1;

        #endregion
    }
}
