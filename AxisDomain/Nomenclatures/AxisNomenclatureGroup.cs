using System;
using AxisDomain.Interfaces;

namespace AxisDomain.Nomenclatures
{
    /// <summary>
    /// A group of nomenclatures (goods or partners) with the discount its members get.
    /// </summary>
    public class AxisNomenclatureGroup : IAxisDomain, ICloneable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AxisNomenclatureGroup"/> class with id 0, empty path and name and no discount.
        /// </summary>
        public AxisNomenclatureGroup()
            : this(0, string.Empty, string.Empty)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AxisNomenclatureGroup"/> class with no discount.
        /// </summary>
        /// <param name="id">Id of the group.</param>
        /// <param name="path">Path of the group in the group tree.</param>
        /// <param name="name">Name of the group.</param>
        public AxisNomenclatureGroup(uint id, string path, string name)
            : this(id, path, name, 0M)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AxisNomenclatureGroup"/> class.
        /// </summary>
        /// <param name="id">Id of the group.</param>
        /// <param name="path">Path of the group in the group tree.</param>
        /// <param name="name">Name of the group.</param>
        /// <param name="discount">Discount in percent.</param>
        public AxisNomenclatureGroup(uint id, string path, string name, decimal discount)
        {
            this.Id = id;
            this.Path = path;
            this.Name = name;
            this.Discount = discount;
        }

        /// <summary>
        /// Gets the id of the group.
        /// </summary>
        public uint Id { get; private set; }

        /// <summary>
        /// Gets the path of the group in the group tree.
        /// </summary>
        public string Path { get; private set; }

        /// <summary>
        /// Gets the name of the group.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the discount in percent.
        /// </summary>
        public decimal Discount { get; private set; }

        /// <summary>
        /// Changes the id.
        /// </summary>
        /// <param name="id">New id.</param>
        public void UpdateId(uint id) => this.Id = id;

        /// <summary>
        /// Changes the path.
        /// </summary>
        /// <param name="path">New path.</param>
        public void UpdatePath(string path) => this.Path = path;

        /// <summary>
        /// Changes the name.
        /// </summary>
        /// <param name="name">New name.</param>
        public void UpdateName(string name) => this.Name = name;

        /// <summary>
        /// Changes the discount.
        /// </summary>
        /// <param name="discount">New discount in percent.</param>
        public void UpdateDiscount(decimal discount) => this.Discount = discount;

        /// <inheritdoc/>
        public object Clone() => this.MemberwiseClone();
    }
}
