using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Infrastructure.Helpers
{
    /// <summary>
    /// Signs the parameters of a request to the activation server.
    /// </summary>
    public static class HashComputer
    {
        /// <summary>
        /// SHA-256 (lower-case hex) of the parameters joined as "key=value" pairs with '&amp;', in the
        /// dictionary's sorted order, so the same parameters always give the same signature.
        /// </summary>
        public static string ComputeRequestHash(SortedDictionary<string, string> parameters)
        {
            string data = string.Join("&", parameters.Select(p => $"{p.Key}={p.Value}"));
            byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(data));
            return System.Convert.ToHexString(hash).ToLowerInvariant();
        }
    }
}
