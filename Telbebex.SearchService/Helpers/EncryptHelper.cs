/*
 * Turns a string array into one opaque text token. Encrypt joins the items with the separator,
 * takes the UTF-8 bytes and shifts each byte by a digit from GenerateRandomEntropy. It appends
 * those three digits, prepends an MD5 digest of the result and Base64-encodes everything. Each
 * call draws new digits, so the same input gives a different token each time.
 */
namespace Telbebex.SearchService.Helpers
{
    using System;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Text;

    /// <summary>
    /// Encoding and decoding methods
    /// </summary>
    public static class EncryptHelper
    {
        #region Properties

        /// <summary>
        /// Separator symbol
        /// </summary>
        private static readonly string separator;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Encoding and decoding methods
        /// </summary>
        static EncryptHelper()
        {
            separator = "|";
        }

        #endregion

        #region Methods

        /// <summary>
        /// Generate random entropy bytes
        /// </summary>
        /// <returns>Array bytes</returns>
        private static byte[] GenerateRandomEntropy()
        {
            string str;
            byte[] entropyVal = new byte[1];

            // Retries until the random byte's decimal form has three digits and no zero, so only
            // 111 to 255 without zeros qualify; for example 173 passes, while 105 and 99 are
            // redrawn.
            do
            {
                using (var RNG = new RNGCryptoServiceProvider())
                {
                    RNG.GetBytes(entropyVal);
                }

                str = entropyVal[0].ToString();
            }
            while (str.Length != 3 || str.Contains('0'));

            // The loop guarantees three characters, so the result is always three bytes, each a
            // digit from 1 to 9; 173 becomes {1, 7, 3}.
            entropyVal = new byte[str.Length];
            for (var entropyInx = 0; entropyInx < str.Length; entropyInx++)
            {
                entropyVal[entropyInx] = byte.Parse(str.Substring(entropyInx, 1));
            }

            return entropyVal;
        }

        #endregion

        /// <summary>
        /// Encryption method
        /// </summary>
        /// <param name="arrayToCrypt">Array with data</param>
        /// <returns>Encrypted value</returns>
        public static string Encrypt(string[] arrayToCrypt)
        {
            var strInput = string.Join(separator, arrayToCrypt);

            var data = Encoding.UTF8.GetBytes(strInput);

            int sum;
            byte[] hasData;
            byte[] entropyVal = GenerateRandomEntropy();

            for (var dataInx = 0; dataInx < data.Length; dataInx++)
            {
                sum = data[dataInx];
                // Index % 3 cycles through the three digits. Even positions add 255 times the
                // digit, which after the byte cast equals subtracting it; odd positions add it.
                // With digits {1, 7, 3} and input "AB", 65 + 255 = 320 truncates to 64, and 66 + 7
                // = 73.
                sum += (dataInx % 2) == 0 ? byte.MaxValue * entropyVal[dataInx % 3] : entropyVal[dataInx % 3];
                data[dataInx] = (byte)sum;
            }

            // The three digits are placed after the shifted data, not hidden.
            data = data.Concat(entropyVal).ToArray();

            hasData = MD5.Create().ComputeHash(data);

            data = hasData.Concat(data).ToArray();

            // Padding is stripped and '+' and '/' become '-' and '_', the URL-safe Base64
            // alphabet.
            string result = Convert.ToBase64String(data).TrimEnd('=').Replace("+", "-").Replace("/", "_");
            return result;
        }
    }
}
