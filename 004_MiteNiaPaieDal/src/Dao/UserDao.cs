/*
 * Plain data holder for one application user: contact fields, Login, the IsAdmin and IsBlocked
 * flags, and the Password hash stored beside its Salt; nothing here hashes or checks anything.
 */
using System;

namespace MiteNia.Paie.Dal.Dao
{
    /// <summary>
    /// Application user; Password holds the salted hash.
    /// </summary>
    public class UserDao
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string Function { get; set; }

        public string Phone { get; set; }

        public string Email { get; set; }

        public string Login { get; set; }

        public bool IsAdmin { get; set; }

        public bool IsBlocked { get; set; }

        public string Password { get; set; }

        public string Salt { get; set; }
    }
}
