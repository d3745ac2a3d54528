/*
 * Holds a sale counter as an int that converts implicitly to and from int, to ulong and to string.
 * Converting from an int never creates a fresh object: it writes the value into one static shared
 * instance, made on first use, and returns it. Every UniqueSaleNumber obtained that way is
 * therefore the same object. ValueChanged subscribers are notified on increments and on
 * conversions that change the stored value.
 */
using System;

namespace Telbebex.DeviceService.CustomTypes
{
    /// <summary>
    /// КОДИРАН УНИКАЛЕН НОМЕР ЗА ПРОДАЖБА
    /// БЕЛЕЗИ ЗА ВЕРСИЯ на ФУ от 13.07.2020
    /// </summary>
    public class UniqueSaleNumber
    {
        private UniqueSaleNumber() { }

        private int uniqueSaleNumber;
        private static UniqueSaleNumber uniqueSale;
        private static object locker;

        static UniqueSaleNumber()
        {
            locker = new object();
        }

        public Action ValueChanged;

        public static implicit operator int(UniqueSaleNumber usn)
        {
            return usn.uniqueSaleNumber;
        }
        /// <summary>
        /// Example: the shared instance holds 5; assigning 5 keeps it and raises nothing, while
        /// assigning 6 stores 6 and invokes ValueChanged once.
        /// </summary>
        public static implicit operator UniqueSaleNumber(int usn)
        {
            if (uniqueSale is null)
            {
                uniqueSale = new UniqueSaleNumber();
            }
            var previousNumber = uniqueSale.uniqueSaleNumber;
            uniqueSale.uniqueSaleNumber = usn;
            if (uniqueSale.ValueChanged != null && previousNumber != usn)
            {
                uniqueSale.ValueChanged.Invoke();
            }
            return uniqueSale;
        }

        /// <summary>
        /// Mutates and returns the same instance, so x++ and ++x both leave x on the incremented
        /// shared object; ValueChanged fires on every increment.
        /// </summary>
        public static UniqueSaleNumber operator ++(UniqueSaleNumber saleNumber)
        {
            saleNumber.uniqueSaleNumber++;
            if (saleNumber.ValueChanged != null)
            {
                saleNumber.ValueChanged();
            }
            return saleNumber;
        }

        public override string ToString()
        {
            return this.uniqueSaleNumber.ToString();
        }

        public string ToString(string stringFormat)
        {
            return this.uniqueSaleNumber.ToString(stringFormat);
        }

        public static implicit operator ulong(UniqueSaleNumber uSN)
        {
            return (ulong)uSN.uniqueSaleNumber;
        }
    }
}
