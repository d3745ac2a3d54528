/*
 * Decides whether an item taken from imported data is worth creating. When both name and barcode
 * are empty it defers to the base stage. Otherwise it returns the injected item itself, filling in
 * a missing name with localized text from the translation service.
 */
using System.Threading.Tasks;
using BuildingBlocks.Commands;
using BuildingBlocks.Services.Models;
using BuildingBlocks.Services.Translation;

namespace Infrastructure.Commands.Item
{
    public class CreateNewItem : AbstractStage
    {
        #region Private fields...
        private readonly ITranslationService translationService;
        /// <summary>
        /// The default name is written onto this same injected instance, which is also the object
        /// Invoke returns.
        /// </summary>
        private readonly IItem item;
        #endregion // Private fields...

        #region Construction...
        public CreateNewItem(IItem item, ITranslationService translationService)
        {
            this.translationService = translationService;
            this.item = item;
        }
        #endregion // Construction...

        #region Ovveridden methods...
        public override async Task<object> Invoke(object request)
        {
            if (string.IsNullOrEmpty(item.Name) && string.IsNullOrEmpty(item.Barcode))
            {
                return await base.Invoke(request);
            }

            if (string.IsNullOrEmpty(item.Name))
            {
                item.Name = translationService.LocalizeInterface("strUnidentifiedImportedGoods");
            }
                        
            return await Task.FromResult(item);
        }
        #endregion // Overridden methods...
    }
}
