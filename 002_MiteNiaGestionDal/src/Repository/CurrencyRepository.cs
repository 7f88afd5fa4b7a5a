/*
 * Gives currencies the inherited repository behaviour, naming only the four currency stored
 * procedures it calls.
 */
using MiteNia.Common.Pattern;
using MiteNia.Gestion.Dal.Dao;

namespace MiteNia.Gestion.Dal.Repository
{
    public class CurrencyRepository : Repository<CurrencyDao>
    {
        public CurrencyRepository(string connectionString) : base(connectionString)
        {
            CreateSoredProcedure = "ps_smg_currency_i";
            UpdateSoredProcedure = "ps_smg_currency_u";
            SelectSoredProcedure = "ps_smg_currency_s";
            DeleteSoredProcedure = "ps_smg_currency_d";
        }
    }
}
