using System;
using BuildingBlocks.Services.Models;

namespace Infrastructure.Models.BaseModels
{
    /// <summary>
    /// A display key (usually a translation key or a name) with the value it stands for; the items of
    /// the combo boxes in settings and exchange screens.
    /// </summary>
    public class KeyValueModel : IKeyValue
    {
        public KeyValueModel()
        {
        }

        /// <summary>Key and value given.</summary>
        public KeyValueModel(string key, object value)
        {
            Key = key;
            Value = value;
        }

        /// <summary>The value's text is its key (enum members are shown by name).</summary>
        public KeyValueModel(object value) : this(value?.ToString(), value)
        {
        }

        /// <summary>Display key.</summary>
        public string Key { get; set; }

        /// <summary>The value the key stands for.</summary>
        public object Value { get; set; }

        public override string ToString() => Key;

        /// <summary>Two items with the same key and value are one choice (a stored choice is built anew); models of one
        /// printer type differ by name.</summary>
        public override bool Equals(object obj) => obj is KeyValueModel other && Key == other.Key && Equals(Value, other.Value);

        public override int GetHashCode() => HashCode.Combine(Key, Value);
    }
}
