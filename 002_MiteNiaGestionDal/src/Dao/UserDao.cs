using System.Collections.Generic;

namespace MiteNia.Gestion.Dal.Dao
{
    /// <summary>
    /// User account record; CompanyIds lists the companies the user is linked to (user-to-company
    /// link rows, see UserCompanyDao).
    /// </summary>
    public class UserDao
    {
        public int Id { get; set; }
        public string Login { get; set; }
        public string Name { get; set; }
        public string Function { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        public bool IsAdmin { get; set; }
        public bool IsBlocked { get; set; }
        public string Password { get; set; }
        public string Salt { get; set; }
        public List<int> CompanyIds { get; set; }
    }
}
