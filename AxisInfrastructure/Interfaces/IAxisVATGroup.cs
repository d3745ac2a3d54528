using BuildingBlocks.Repositories.Models;
using BuildingBlocks.Services.Models;

namespace AxisInfrastructure.Interfaces
{
    /// <summary>
    /// A VAT group as the views edit it: every field is settable and the group can be cast to the
    /// domain, database and printer forms.
    /// </summary>
    public interface IAxisVATGroup : IBaseVATGroup, ICasting<IAxisVATGroup>, IClone<IAxisVATGroup>
    {
        /// <summary>Gets or sets the identifier.</summary>
        new int Id { get; set; }

        /// <summary>Gets or sets the name.</summary>
        new string Name { get; set; }

        /// <summary>Gets or sets the code the fiscal device knows the group by.</summary>
        new string Code { get; set; }

        /// <summary>Gets or sets the rate in percent.</summary>
        new decimal Value { get; set; }
    }
}
