// Replaces the fiscal mode XML wrapper of the maker's common library.
using Telbebex.CommonLibrary.Enums;

namespace Telbebex.CommonLibrary.CustomTypes
{
    /// <summary>
    /// XML element holding a <see cref="EFiscalModes"/> as its number.
    /// </summary>
    public class XmlSerializerEFiscalMode : XmlSerializerEnum<EFiscalModes>
    {
        public static implicit operator XmlSerializerEFiscalMode(EFiscalModes value) => new XmlSerializerEFiscalMode { value = value };

        public static implicit operator EFiscalModes(XmlSerializerEFiscalMode wrapper) => wrapper.value;
    }
}
