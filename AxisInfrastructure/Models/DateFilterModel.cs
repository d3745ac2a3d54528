using System;
using System.Collections.Generic;
using System.Linq;
using AxisInfrastructure.Enums;
using AxisInfrastructure.Extensions;
using BuildingBlocks.Attributes;
using BuildingBlocks.Services.Models;
using Infrastructure.Models.BaseModels;
using ReactiveUI;

namespace AxisInfrastructure.Models
{
    /// <summary>
    /// Period filter of the reports and exchange screens: a list of periods (one per <see cref="EPeriods"/>
    /// member, in its order, keyed by its localization key) and the dates the chosen period gives.
    /// </summary>
    public class DateFilterModel : BaseModel
    {
        private IKeyValue selectedPeriod;
        private DateTime dateFrom;
        private DateTime dateTo;

        /// <summary>
        /// Initializes a new instance of the <see cref="DateFilterModel"/> class on today's period.
        /// </summary>
        public DateFilterModel()
        {
            Periods = Enum.GetValues(typeof(EPeriods)).Cast<EPeriods>()
                .Select(p => (IKeyValue)new KeyValueModel(p.GetAttribute<LocalizationKeyAttribute>()?.Key ?? p.ToString(), p))
                .ToList();
            SelectedPeriod = Periods[(int)EPeriods.Today];
        }

        /// <summary>Gets the periods to choose from (indexable by the <see cref="EPeriods"/> value).</summary>
        public IList<IKeyValue> Periods { get; }

        /// <summary>
        /// Gets or sets the chosen period; any period but <see cref="EPeriods.Custom"/> sets both dates.
        /// </summary>
        public IKeyValue SelectedPeriod
        {
            get => selectedPeriod;
            set
            {
                this.RaiseAndSetIfChanged(ref selectedPeriod, value);
                this.RaisePropertyChanged(nameof(IsCustomPeriodEnable));
                if (value?.Value is EPeriods period && period != EPeriods.Custom)
                {
                    DateTime today = DateTime.Today;
                    DateTo = today.AddDays(1).AddTicks(-1);
                    DateFrom = period switch
                    {
                        EPeriods.All => DateTime.MinValue,
                        EPeriods.WeekAgo => today.AddDays(-7),
                        EPeriods.MonthAgo => today.AddMonths(-1),
                        EPeriods.YearAgo => today.AddYears(-1),
                        _ => today,
                    };
                }
            }
        }

        /// <summary>Gets a value indicating whether the dates are entered by hand (custom period).</summary>
        public bool IsCustomPeriodEnable => selectedPeriod?.Value is EPeriods.Custom;

        /// <summary>Gets or sets the first moment of the period.</summary>
        public DateTime DateFrom
        {
            get => dateFrom;
            set => this.RaiseAndSetIfChanged(ref dateFrom, value);
        }

        /// <summary>Gets or sets the last moment of the period.</summary>
        public DateTime DateTo
        {
            get => dateTo;
            set => this.RaiseAndSetIfChanged(ref dateTo, value);
        }
    }
}
