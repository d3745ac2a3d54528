using System.Threading.Tasks;
using BuildingBlocks.Repositories.Models;

namespace BuildingBlocks.Repositories
{
    /// <summary>
    /// Serialized values of the screens, by group and key.
    /// </summary>
    public interface ISerializationRepository
    {
        /// <summary>
        /// The value of a key, or null when it is not stored.
        /// </summary>
        Task<string> GetValueAsync(string group, string key);

        /// <summary>
        /// Stores the value of a key, adding the key when it is not stored yet.
        /// </summary>
        Task SaveValueAsync(string group, string key, string value);
    }
}
