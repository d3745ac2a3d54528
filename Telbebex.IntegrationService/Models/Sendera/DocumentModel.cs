/*
 * Maps a "TransferData" document that lists service documents. A "ServiceDocuments" element wraps
 * one "ServiceDocument" per entry, and each entry's number, term and dates are XML attributes
 * rather than child elements.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Telbebex.IntegrationService.Models.Sendera
{
    [Serializable]
    [XmlRoot("TransferData")]
    public class DocumentModel
    {
        public DocumentModel()
        {
            ServiceDocuments = new List<ServiceDocumentFields>();
        }

        [XmlArray("ServiceDocuments")]
        [XmlArrayItem("ServiceDocument")]
        public List<ServiceDocumentFields> ServiceDocuments { get; set; }
    }

    [Serializable]
    public class ServiceDocumentFields
    {
        [XmlAttribute(AttributeName = "Number")]
        public string DocumentNumber { get; set; }

        [XmlAttribute(AttributeName = "Term")]
        public string DocumnetName { get; set; }

        /// <summary>
        /// XmlSerializer writes DateTime attributes in xsd:dateTime form. Because DateTime is a
        /// value type, both dates are always written, as DateTime.MinValue when unset.
        /// </summary>
        [XmlAttribute(AttributeName = "Date")]
        public DateTime DateCreated { get; set; }

        [XmlAttribute(AttributeName = "DueDate")]
        public DateTime DueToDate { get; set; }
    }
}
