using System;
using System.Xml.Serialization;

using Telbebex.CommonLibrary.CustomTypes;
using Telbebex.CommonLibrary.Enums;

namespace Telbebex.IntegrationService.Models.AxisCloud
{
    /// <summary>
    /// Code fields data.
    /// </summary>
    [Serializable]
    public class CodeFields
    {
        /// <summary>
        /// Property for accessing the code field.
        /// <para>
        /// Set/Get method.
        /// </para>
        /// </summary>
        [XmlElement("Code")]
        public string Code { get; set; }

        /// <summary>
        /// Property for accessing the code property field.
        /// <para>
        /// Set/Get method.
        /// </para>
        /// </summary>
        [XmlElement("IsPrimary")]
        public XmlSerializerBool IsPrimary { get; set; }

        /// <summary>
        /// Property for accessing the code type field.
        /// <para>
        /// Set/Get method.
        /// </para>
        /// </summary>
        [XmlElement("CodeType")]
        public XmlSerializerEProductCodeType CodeType { get; set; }


        /// <summary>
        /// Property for accessing the ratio field.
        /// <para>
        /// Set/Get method.
        /// </para>
        /// </summary>
        [XmlElement("Ratio")]
        public double Ratio { get; set; }

        /// <summary>
        /// Property for accessing the measure id field.
        /// <para>
        /// Set/Get method.
        /// </para>
        /// </summary>
        [XmlElement("MeasureName")]
        public string MeasureName { get; set; }
    }
}
