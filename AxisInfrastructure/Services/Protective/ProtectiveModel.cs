/*
 * Converts an encrypted string into a validity flag plus an integer interval through implicit
 * conversions, using one crypto service shared by all instances. InitCryptoService must run before
 * any string is converted, otherwise the conversion throws.
 */
using BuildingBlocks.Services.Crypto;
using System;

namespace AxisInfrastructure.Services.Protective
{
    public class ProtectiveModel
    {
        #region Crypto service
        /// <summary>
        /// Static, so one registration serves every conversion in the process.
        /// </summary>
        static ICryptoService cryptoService;
        #endregion
        public ProtectiveModel()
        {
            IsValid = false;
        }
        #region Properties
        public bool IsValid { get; private set; }
        public int RemainingInterval { get; private set; }
        #endregion
        public static implicit operator int(ProtectiveModel counter) => counter.RemainingInterval;
        public static implicit operator ProtectiveModel(string cryptedString)
        {
            if (cryptoService == null)
            {
                throw new NullReferenceException($"ICryptoService is not initialized! Initialize service in InitCryptoService method.");
            }
            ProtectiveModel protectiveString = new ProtectiveModel();
            // Any failure in decryption or number parsing is swallowed, so the result comes back
            // with IsValid false and RemainingInterval 0 rather than throwing.
            try
            {
                string buffer = cryptoService.Decrypt(cryptedString);
                protectiveString.RemainingInterval = Convert.ToInt32(buffer);
                protectiveString.IsValid = true;
            }
            catch { }
            return protectiveString;
        }

        public static void InitCryptoService(ICryptoService _cryptoService)
        {
            cryptoService = _cryptoService;
        }
    }
}
