/*
 * Internal repository, usable only inside this assembly, that names the insert, update, select and
 * delete procedures for contact titles. It keeps the base behaviour otherwise.
 */
using MiteNia.Common.Pattern;
using MiteNia.Gestion.Dal.Dao;

namespace MiteNia.Gestion.Dal.Repository
{
    internal class ContactTitleRepository : Repository<ContactTitleDao>
    {
        public ContactTitleRepository(string connectionString) : base(connectionString)
        {
            CreateSoredProcedure = "ps_smg_contact_title_i";
            UpdateSoredProcedure = "ps_smg_contact_title_u";
            SelectSoredProcedure = "ps_smg_contact_title_s";
            DeleteSoredProcedure = "ps_smg_contact_title_d";
        }
    }
}
