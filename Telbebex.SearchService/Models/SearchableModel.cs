namespace Telbebex.SearchService.Models
{
    using System.Xml.Serialization;

    /// <summary>
    /// DTO searchable object model
    /// </summary>
    public abstract class SearchableModel
    {
        /// <summary>
        /// Service URL
        /// </summary>
        internal abstract string EndPoint { get; }
    }
}
