using System;
using BuildingBlocks.Enums;

namespace BuildingBlocks.Repositories.Models
{
    /// <summary>
    /// One record of the application log.
    /// </summary>
    public interface IBaseApplicationLog
    {
        int Id { get; }
        DateTime Date { get; }
        EApplicationLogEvents Event { get; }
        string Message { get; }
    }
}
