using System;
using BuildingBlocks.Repositories.Models;
using BuildingBlocks.Services.Models;

namespace Infrastructure.Models.BaseModels
{
    /// <summary>
    /// An item as the search and create stages hand it on: id, name and barcode.
    /// </summary>
    public class ItemModel : BaseModel, IItem, ICasting<IItem>
    {
        private string name;

        public ItemModel()
        {
            name = string.Empty;
            Barcode = string.Empty;
        }

        public int Id { get; set; }

        public string Name { get => name; set => name = value; }

        public string Barcode { get; set; }

        /// <summary>A new item model with the id, name and barcode of an <see cref="IBaseItem"/> or <see cref="IItem"/>.</summary>
        public IItem Create(object baseData) => baseData switch
        {
            IBaseItem item => new ItemModel { Id = item.Id, Name = item.Name, Barcode = item.Barcode },
            IItem item => new ItemModel { Id = item.Id, Name = item.Name, Barcode = item.Barcode },
            _ => throw new NotImplementedException($"Creating an item from {baseData?.GetType()} is not implemented!")
        };

        public TOut ParseTo<TOut>() => this is TOut result ? result : throw new NotImplementedException($"Casting to {typeof(TOut)} is not implemented!");
    }
}
