/*
 * A storage line that raises PropertyChanged and carries a unique string identifier.
 */
using BuildingBlocks.Repositories.Models;
using System.ComponentModel;

namespace AxisInfrastructure.Interfaces
{
    public interface IAxisStorageItem : IBaseOperationDetails,
        INotifyPropertyChanged
    {
        string UniqueIdentifier { get; }
    }
}
