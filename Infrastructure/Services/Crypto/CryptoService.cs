/*
 * Encrypts and decrypts strings symmetrically. The public Encrypt turns text into UTF-8 bytes,
 * runs them through a Rijndael encryptor and returns Base64. The public Decrypt undoes those steps
 * in reverse order. Both helpers derive the 16-byte key from the single keyCrypt string with
 * PasswordDeriveBytes and pass the same fresh 16-byte IV, which is what lets Decrypt reverse
 * Encrypt across instances. Decrypt reports any failure as null instead of throwing.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using BuildingBlocks.Services.Crypto;

namespace Infrastructure.Services.Crypto
{
    /// <summary>
    /// Represents a crypto service.
    /// </summary>
    public class CryptoService : ICryptoService
    {
        #region Variables

        /// <summary>
        /// Represents the key for cryptography.
        /// </summary>
        private readonly string keyCrypt;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance 
        /// of the <see cref="CryptoService"/> class.
        /// </summary>
        public CryptoService()
        {
            keyCrypt = "key";
        }

        #endregion

        #region Methods

        /// <summary>
        /// Decrypts the specified <paramref name="str"/>. 
        /// </summary>
        [Obsolete]
        public string? Decrypt(string str)
        {
            CryptoStream? cs = null;
            StreamReader? reader = null;

            try
            {
                // Bad Base64 fails here with a FormatException. A wrong key or damaged padding
                // only fails later inside ReadToEnd, because the CryptoStream decrypts lazily as
                // it is read. Both cases land in the catch blocks below.
                cs = Decrypt(Convert.FromBase64String(str), keyCrypt);
                reader = new StreamReader(cs);
                return reader.ReadToEnd();
            }
            catch (CryptographicException)
            {
                return null;
            }
            catch (Exception)
            {
                return null;
            }
            finally
            {
                // The reader wraps cs, so both are released here whether or not decryption
                // succeeded. Either may still be null if an exception came before it was assigned.
                if (cs is not null)
                {
                    cs.Close();
                    cs.Dispose();
                }

                if (reader is not null)
                {
                    reader.Close();
                    reader.Dispose();
                }
            }
        }

        /// <summary>
        /// Encrypts the specified <paramref name="str"/>. 
        /// </summary>
        [Obsolete]
        public string Encrypt(string str)
        {
            return Convert.ToBase64String(Encrypt(Encoding.UTF8.GetBytes(str), keyCrypt));
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Encrypts a specified <paramref name="value"/> with the given <paramref name="key"/>.
        /// </summary>
        [Obsolete]
        private static byte[] Encrypt(byte[] value, string key)
        {
            using SymmetricAlgorithm algorithm = Rijndael.Create();
            // GetBytes(16) takes 128 bits from the password derivation as the key. With the
            // default 16-byte block and PKCS7 padding, encrypting "abc" (3 bytes) yields one
            // 16-byte block, which is 24 Base64 characters.
            ICryptoTransform encryptor = algorithm.CreateEncryptor(new PasswordDeriveBytes(key, null).GetBytes(16), new byte[16]);

            using MemoryStream ms = new MemoryStream();
            using CryptoStream cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write);
            cs.Write(value, 0, value.Length);
            // FlushFinalBlock writes the padded last block; reading ms before it would lose the
            // tail of the ciphertext.
            cs.FlushFinalBlock();
            byte[] buffer = ms.ToArray();
            ms.Close();
            ms.Dispose();
            cs.Close();
            cs.Dispose();

            return buffer;
        }

        /// <summary>
        /// Decrypts a specified <paramref name="value"/> with the given <paramref name="key"/>.
        /// </summary>
        [Obsolete]
        private CryptoStream Decrypt(byte[] value, string key)
        {
            using SymmetricAlgorithm algorithm = Rijndael.Create();
            ICryptoTransform decryptor = algorithm.CreateDecryptor(new PasswordDeriveBytes(key, null).GetBytes(16), new byte[16]);
            // The returned stream owns the MemoryStream and decrypts while it is read, so the
            // caller must read and dispose it, as the public Decrypt does.
            return new CryptoStream(new MemoryStream(value), decryptor, CryptoStreamMode.Read);
        }

        #endregion
    }
}
