/*
 * Reads item codes and barcodes, each call on its own context from the base class, and changes no
 * data. GetNextItemCodeAsync loads every item code and returns one more than the largest numeric
 * one. GetNotStandartBarcodesAsync joins the barcodes of active items with all stored extra codes,
 * then keeps those that fail the digit-and-check-digit test in IsStandardBarcode.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BuildingBlocks.Repositories;
using Microsoft.EntityFrameworkCore;

namespace DataBase.Repositories
{
    /// <inheritdoc cref="IItemsCodesRepository"/>
    public class ItemsCodesRepository : AbstractRepository, IItemsCodesRepository
    {
        public ItemsCodesRepository(DbContextOptions<DbContext> options) : base(options)
        {
        }

        /// <inheritdoc/>
        public async Task<long> GetNextItemCodeAsync()
        {
            using var context = CreateContext();
            // All codes are loaded into memory because the numeric parse runs in C#; codes that
            // don't parse are skipped. Example: "7", "12" and "A5" give 13; with no numeric code
            // the result is 1.
            List<string> codes = await context.Items.Select(i => i.Code).ToListAsync();
            long max = 0;
            foreach (string code in codes)
            {
                if (long.TryParse(code, out long value) && value > max)
                {
                    max = value;
                }
            }
            return max + 1;
        }

        /// <inheritdoc/>
        public async Task<IList<string>> GetNotStandartBarcodesAsync()
        {
            using var context = CreateContext();
            List<string> barcodes = await context.Items.Where(i => i.Status == BuildingBlocks.Repositories.Models.ENomenclatureStatuses.Active)
                .Select(i => i.Barcode)
                .Concat(context.ItemsCodes.Select(c => c.Code))
                .ToListAsync();
            // Filtering runs in memory because IsStandardBarcode has no SQL form; null or empty
            // entries are dropped, and a value found in both sources is returned once.
            return barcodes.Where(b => !string.IsNullOrEmpty(b) && !IsStandardBarcode(b)).Distinct().ToList();
        }

        /// <summary>
        /// EAN-8, UPC-A, EAN-13 or ITF-14: only digits, of one of those lengths, with a right check digit.
        /// </summary>
        private static bool IsStandardBarcode(string barcode)
        {
            // Any other length, or any non-digit character, fails before the sum is computed.
            if (barcode.Length is not (8 or 12 or 13 or 14) || !barcode.All(char.IsAsciiDigit))
            {
                return false;
            }
            // The check digit makes the weighted sum (3, 1, 3, ... from the right, check digit
            // included with weight 1) a multiple of 10.
            int sum = 0;
            for (int i = 0; i < barcode.Length; i++)
            {
                // Index 0 is the rightmost (check) digit, weight 1. Example: "96385074" gives 4 +
                // 7·3 + 0 + 5·3 + 8 + 3·3 + 6 + 9·3 = 90, a multiple of 10, so it is standard.
                int digit = barcode[barcode.Length - 1 - i] - '0';
                sum += i % 2 == 1 ? digit * 3 : digit;
            }
            return sum % 10 == 0;
        }
    }
}
