// Replaces the user level XML wrapper of the maker's common library.
using Telbebex.CommonLibrary.Enums;

namespace Telbebex.CommonLibrary.CustomTypes
{
    /// <summary>
    /// XML element holding a <see cref="EUserLevels"/> as its number.
    /// </summary>
    public class XmlSerializerEUserLevel : XmlSerializerEnum<EUserLevels>
    {
        public static implicit operator XmlSerializerEUserLevel(EUserLevels value) => new XmlSerializerEUserLevel { value = value };

        public static implicit operator EUserLevels(XmlSerializerEUserLevel wrapper) => wrapper.value;
    }
}
