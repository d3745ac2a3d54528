/*
 * Decides whether a partner taken from imported data is usable. When name, tax number, VAT number
 * and e-mail are all empty it defers to the base stage. Otherwise it returns the injected partner,
 * giving it a localized default name if it has none.
 */
using System.Threading.Tasks;
using BuildingBlocks.Commands;
using BuildingBlocks.Services.Models;
using BuildingBlocks.Services.Translation;

namespace Infrastructure.Commands.Partner
{
    public class CreateNewPartner : AbstractStage
    {
        #region Private fields...
        private readonly ITranslationService translationService;
        private readonly IPartner partner;
        #endregion // Private fields...

        #region Construction...
        public CreateNewPartner(IPartner partner, ITranslationService translationService)
        {
            this.translationService = translationService;
            this.partner = partner;
        }
        #endregion // Construction...

        #region Ovverride methods...
        public async override Task<object> Invoke(object request)
        {
            if (string.IsNullOrEmpty(partner.Name) &&
                string.IsNullOrEmpty(partner.TaxNumber) &&
                string.IsNullOrEmpty(partner.VATNumber) &&
                string.IsNullOrEmpty(partner.Email))
            {
                return await base.Invoke(request);
            }

            // Example: a partner with only an e-mail passes the check above and arrives here with
            // an empty name, so it is returned under the localized name.
            if (string.IsNullOrEmpty(partner.Name))
            {
                partner.Name = translationService.LocalizeInterface("strUnidentifiedImportedPartner");
            }

            return await Task.FromResult(partner);
        }
        #endregion // Ovverride methods...
    }
}
