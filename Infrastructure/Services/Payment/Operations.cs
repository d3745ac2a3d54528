using System.Collections.Generic;
using System.Threading.Tasks;
using BuildingBlocks.Repositories;
using BuildingBlocks.Services.Payment;

namespace Infrastructure.Services.Payment
{
    /// <summary>
    /// The saved operations the payment devices need: the last unique sale number of a fiscal device,
    /// read from the operation headers.
    /// </summary>
    public class Operations : IOperations
    {
        private readonly IOperationHeaderRepository operationHeaderRepository;

        /// <summary>
        /// Initializes a new instance of the <see cref="Operations"/> class.
        /// </summary>
        /// <param name="operationHeaderRepository">Operation headers.</param>
        public Operations(IOperationHeaderRepository operationHeaderRepository)
        {
            this.operationHeaderRepository = operationHeaderRepository;
        }

        /// <summary>
        /// A unique sale number is "serial-operator-sequence" (e.g. DT123456-0001-0000042); the
        /// greatest sequence (the part after the last dash, or the whole number without one) recorded
        /// for the device, 0 when none is.
        /// </summary>
        public async Task<ulong> GetLastUniqueSaleNumberAsync(string fiscalSerialNumber)
        {
            ulong last = 0;
            IList<string> numbers = await operationHeaderRepository.GetUniqueSaleNumbersAsync(fiscalSerialNumber);
            foreach (string number in numbers)
            {
                string sequence = number.Substring(number.LastIndexOf('-') + 1);
                if (ulong.TryParse(sequence, out ulong value) && value > last)
                {
                    last = value;
                }
            }

            return last;
        }
    }
}
