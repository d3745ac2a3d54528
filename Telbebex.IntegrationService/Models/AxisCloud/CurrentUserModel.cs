/*
 * Maps the signed-in user to XML. CurrentUserModel is the "Root" element holding one "CurrentUser"
 * element, whose UserFields carry identity, group, password and card number. Code falls back to
 * the numeric Id whenever no code has been set.
 */
using System;
using System.Xml.Serialization;

namespace Telbebex.IntegrationService.Models.AxisCloud
{
    [Serializable]
    [XmlRoot("Root")]
    public class CurrentUserModel
    {
        public CurrentUserModel()
        {
            this.CurrentUser = new UserFields();
        }

        [XmlElement("CurrentUser")]
        public UserFields CurrentUser { get; set; }
    }

    [Serializable]
    public class UserFields
    {
        /// <summary>
        /// This backing field for Code is kept separate so the getter can substitute the Id when it
        /// is empty.
        /// </summary>
        private string code;

        public UserFields()
        {
            this.Id = 0;
            this.Name = string.Empty;
            this.Code = string.Empty;
            this.E_mail = string.Empty;
            this.Phone = string.Empty;
            this.GroupId = 0;
            this.GroupName = string.Empty;
            this.Password = string.Empty;
            this.CardNumber = string.Empty;
        }

        [XmlElement("id")]
        public int Id { get; set; }
        [XmlElement("Name")]
        public string Name { get; set; }
        [XmlElement("Code")]
        public string Code
        {
            // A null or empty code yields the Id as text: with Id 42 and code "", Code returns
            // "42". Because the constructor sets Code to empty, a new instance serializes Code as
            // "0".
            get { return string.IsNullOrEmpty(code) ? Id.ToString() : code; }
            set { code = value; }
        }
        [XmlElement("email")]
        public string E_mail { get; set; }
        [XmlElement("phone")]
        public string Phone { get; set; }
        [XmlElement("GroupId")]
        public int GroupId { get; set; }
        [XmlElement("GroupName")]
        public string GroupName { get; set; }
        [XmlElement("Pass")]
        public string Password { get; set; }
        [XmlElement("CardNumber")]
        public string CardNumber { get; set; }
    }
}
