using BuildingBlocks.Services.Models;

namespace Infrastructure.Models.UnoModels
{
    /// <summary>
    /// A group of the document-centred program's group lists.
    /// </summary>
    public class UnoGroupModel : IGroup
    {
        public int Id { get; set; }

        public string Name { get; set; } = string.Empty;
    }
}
