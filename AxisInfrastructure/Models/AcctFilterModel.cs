using Infrastructure.Models.BaseModels;
using ReactiveUI;

namespace AxisInfrastructure.Models
{
    /// <summary>
    /// Account-number (operation number) range filter of the reports and exchange screens.
    /// An empty or non-numeric bound means "no bound" (0).
    /// </summary>
    public class AcctFilterModel : BaseModel
    {
        private readonly string acctFormat;
        private string acctFrom;
        private string acctTo;

        /// <summary>
        /// Initializes a new instance of the <see cref="AcctFilterModel"/> class.
        /// </summary>
        /// <param name="acctFormat">Format of an account number (e.g. "0000000000"); entered numbers are shown in it.</param>
        public AcctFilterModel(string acctFormat)
        {
            this.acctFormat = acctFormat;
            acctFrom = string.Empty;
            acctTo = string.Empty;
        }

        /// <summary>Gets or sets the first account number.</summary>
        public string AcctFrom
        {
            get => acctFrom;
            set => this.RaiseAndSetIfChanged(ref acctFrom, Format(value));
        }

        /// <summary>Gets or sets the last account number.</summary>
        public string AcctTo
        {
            get => acctTo;
            set => this.RaiseAndSetIfChanged(ref acctTo, Format(value));
        }

        /// <summary>Gets the first account number as a number (0 when not set).</summary>
        public long AcctFromToLong() => long.TryParse(AcctFrom, out long acct) ? acct : 0;

        /// <summary>Gets the last account number as a number (0 when not set).</summary>
        public long AcctToToLong() => long.TryParse(AcctTo, out long acct) ? acct : 0;

        private string Format(string value) =>
            long.TryParse(value, out long acct) && acct > 0 && !string.IsNullOrEmpty(acctFormat) ? acct.ToString(acctFormat) : value ?? string.Empty;
    }
}
