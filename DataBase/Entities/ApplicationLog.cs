/*
 * One application log row per recorded event; Event is stored as its integer value, and the
 * context indexes Date for queries by time.
 */
using System;
using BuildingBlocks.Enums;
using BuildingBlocks.Repositories.Models;

namespace DataBase.Entities
{
    /// <summary>
    /// An application log row.
    /// </summary>
    public class ApplicationLog : IBaseApplicationLog
    {
        public int Id { get; set; }
        public DateTime Date { get; set; }
        public EApplicationLogEvents Event { get; set; }
        public string? Message { get; set; }
    }
}
