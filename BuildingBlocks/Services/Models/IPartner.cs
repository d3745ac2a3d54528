using BuildingBlocks.Repositories.Models;

namespace BuildingBlocks.Services.Models
{
    /// <summary>
    /// A partner as the search and creation commands hand it on.
    /// </summary>
    public interface IPartner : IBasePartner
    {
        /// <summary>
        /// Name; a partner found without one gets a placeholder name.
        /// </summary>
        new string Name { get; set; }
    }
}
