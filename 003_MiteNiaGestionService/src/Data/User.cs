/*
 * A serializable user account. It carries the login identity, contact details, two flags and the
 * ids of the companies linked to the user.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MiteNia.Gestion.Service.Data
{
    /// <summary>
    /// User account; CompanyIds lists the companies the user may open.
    /// </summary>
    [DataContract]
    public class User
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Login { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Function { get; set; }

        [DataMember]
        public string Email { get; set; }

        [DataMember]
        public string Phone { get; set; }

        /// <summary>
        /// Both flags default to false, so a new User is neither admin nor blocked until these are
        /// set.
        /// </summary>
        [DataMember]
        public bool IsAdmin { get; set; }

        [DataMember]
        public bool IsBlocked { get; set; }

        [DataMember]
        public string Password { get; set; }

        [DataMember]
        public string Salt { get; set; }

        /// <summary>
        /// This holds company ids only, not Company objects. It has no initializer, so it is null
        /// until assigned.
        /// </summary>
        [DataMember]
        public List<int> CompanyIds { get; set; }
    }
}
