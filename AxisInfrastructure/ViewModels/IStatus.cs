/*
 * Holds a status text that can be read and set, and raises StatusChanged with the new text.
 */
using System;

namespace AxisInfrastructure.ViewModels
{
    public interface IStatus
    {
        string Status { get; set; }
        event Action<string> StatusChanged;
    }
}
