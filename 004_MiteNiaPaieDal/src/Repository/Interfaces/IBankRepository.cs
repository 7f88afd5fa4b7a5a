using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal.Dao;

namespace MiteNia.Paie.Dal.Repository.Interfaces
{
    /// <summary>
    /// Repository for banks.
    /// </summary>
    internal interface IBankRepository : IRepository<BankDao>
    {
    }
}
