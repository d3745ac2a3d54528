/*
 * Maps a list of objects. The "Objects" root repeats "Object" elements directly, with no wrapping
 * array element, and each is read into ObjectFields with an id, name, code, address, price group
 * and deleted flag.
 */
using Telbebex.CommonLibrary.CustomTypes;
using Telbebex.CommonLibrary.Enums;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Telbebex.IntegrationService.Models.AxisCloud
{
    [Serializable]
    [XmlRoot("Objects")]
    public class ObjectsModel
    {
        /// <summary>
        /// Starting with an empty list means that reading a document with no Object elements leaves
        /// Objects empty rather than null.
        /// </summary>
        public ObjectsModel()
        {
            Objects = new List<ObjectFields>();
        }

        [XmlElement("Object")]
        public List<ObjectFields> Objects { get; set; }
    }

    [Serializable]
    public class ObjectFields
    {
        public ObjectFields()
        {
            Id = 0;
            Name = string.Empty;
            Code = string.Empty;
            Address = string.Empty;
            // The enum and bool values reach the XmlSerializer wrapper types through conversions
            // those types provide. A new object defaults to the Standard price group and to not
            // deleted.
            PriceGroupId = EPriceGroups.Standard;
            Deleted = false;
        }

        [XmlElement("id")]
        public int Id { get; set; }
        [XmlElement("Name")]
        public string Name { get; set; }
        [XmlElement("Code")]
        public string Code { get; set; }
        [XmlElement("Address")]
        public string Address { get; set; }
        [XmlElement("PriceGroup")]
        public XmlSerializerEPriceGroups PriceGroupId { get; set; }
        [XmlElement("Deleted")]
        public XmlSerializerBool Deleted { get; set; }
    }
}
