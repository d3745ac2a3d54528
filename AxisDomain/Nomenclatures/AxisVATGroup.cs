using System;
using AxisDomain.Interfaces;

namespace AxisDomain.Nomenclatures
{
    /// <summary>
    /// A VAT group: a named VAT rate in percent.
    /// </summary>
    public class AxisVATGroup : IAxisDomain, ICloneable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AxisVATGroup"/> class.
        /// </summary>
        /// <param name="id">Id of the group.</param>
        /// <param name="name">Name of the group.</param>
        /// <param name="code">Code of the group.</param>
        /// <param name="value">VAT rate in percent.</param>
        public AxisVATGroup(uint id, string name, string code, decimal value)
        {
            this.Id = id;
            this.Name = name;
            this.Code = code;
            this.VATValue = value;
        }

        /// <summary>
        /// Gets the id of the group.
        /// </summary>
        public uint Id { get; private set; }

        /// <summary>
        /// Gets the name of the group.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the code of the group.
        /// </summary>
        public string Code { get; private set; }

        /// <summary>
        /// Gets the VAT rate in percent.
        /// </summary>
        public decimal VATValue { get; private set; }

        /// <summary>
        /// Changes the id.
        /// </summary>
        /// <param name="id">New id.</param>
        public void UpdateId(uint id) => this.Id = id;

        /// <summary>
        /// Changes the name.
        /// </summary>
        /// <param name="name">New name.</param>
        public void UpdateName(string name) => this.Name = name;

        /// <summary>
        /// Changes the code.
        /// </summary>
        /// <param name="code">New code.</param>
        public void UpdateCode(string code) => this.Code = code;

        /// <summary>
        /// Changes the VAT rate.
        /// </summary>
        /// <param name="value">New rate in percent.</param>
        public void UpdateValue(decimal value) => this.VATValue = value;

        /// <summary>
        /// Gets the VAT a price that includes it holds: price * rate / (100 + rate).
        /// </summary>
        /// <param name="price">Price with VAT.</param>
        /// <returns>The VAT part of the price.</returns>
        public decimal GetVAT(decimal price) => price * this.VATValue / (100M + this.VATValue);

        /// <inheritdoc/>
        public object Clone() => this.MemberwiseClone();
    }
}
