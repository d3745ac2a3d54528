/*
 * Periods a list can be filtered by, each tagged with the localization key of its display text.
 * The members run from All (0) to Custom (5).
 */
using BuildingBlocks.Attributes;

namespace AxisInfrastructure.Enums
{
    public enum EPeriods
    {
        [LocalizationKey("strAllPeriods")]
        All,

        [LocalizationKey("strToday")]
        Today,

        [LocalizationKey("strWeekAgo")]
        WeekAgo,

        [LocalizationKey("strMonthAgo")]
        MonthAgo,

        [LocalizationKey("strYearAgo")]
        YearAgo,

        /// <summary>
        /// Custom is the only choice that does not name a fixed span.
        /// </summary>
        [LocalizationKey("strCustomDate")]
        Custom
    }
}
