namespace BuildingBlocks.Services.Crypto
{
    /// <summary>
    /// Encrypts and decrypts strings kept by the program.
    /// </summary>
    public interface ICryptoService
    {
        /// <summary>
        /// Decrypted text, or null when it cannot be decrypted.
        /// </summary>
        string? Decrypt(string str);

        /// <summary>
        /// Encrypted text.
        /// </summary>
        string Encrypt(string str);
    }
}
