using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Telbebex.IntegrationService.Models.AxisCloud
{
    /// <summary>
    /// Users model.
    /// </summary>
    [Serializable]
    [XmlRoot("Users")]
    public class UsersModel
    {
        /// <summary>
        /// The list starts empty rather than null, so a model with no users serializes with no
        /// User elements.
        /// </summary>
        public UsersModel()
        {
            // Create User list
            Users = new List<UserFields>();
        }

        /// <summary>
        /// Each user is written as a repeated User element directly under the Users root.
        /// </summary>
        [XmlElement("User")]
        public List<UserFields> Users { get; set; }
    }
}
