/*
 * Data-contract form of an application user: identity and contact fields, a login, admin and
 * blocked flags, and a password stored with its salt.
 */
using System;
using System.Runtime.Serialization;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal;

namespace MiteNia.Paie.Service.Data
{
    [DataContract]
    public class User
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Function { get; set; }

        [DataMember]
        public string Phone { get; set; }

        [DataMember]
        public string Email { get; set; }

        [DataMember]
        public string Login { get; set; }

        /// <summary>
        /// IsAdmin and IsBlocked are independent flags. This type does not stop a user from being
        /// both at once.
        /// </summary>
        [DataMember]
        public bool IsAdmin { get; set; }

        [DataMember]
        public bool IsBlocked { get; set; }

        /// <summary>
        /// Password and Salt are both plain strings marked as data members, like every other field
        /// here.
        /// </summary>
        [DataMember]
        public string Password { get; set; }

        [DataMember]
        public string Salt { get; set; }


        
    }
}
