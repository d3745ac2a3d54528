/*
 * Writes E_Mail as an "Email" element and keeps Password out of the XML with XmlIgnore. Both hide
 * the LoginModel members of the same names, so code holding a LoginModel reference reads the base
 * properties.
 */
using System;
using System.Xml.Serialization;

namespace Telbebex.IntegrationService.Models.Sendera
{
    [Serializable]
    public class DocumentFilterModel:LoginModel
    {
        [XmlElement("Email")]
        public string E_Mail { get; set; }

        [XmlIgnore]
        public string Password { get; set; }
    }
}
