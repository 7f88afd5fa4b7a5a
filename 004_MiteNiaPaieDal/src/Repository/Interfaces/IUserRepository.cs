using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal.Dao;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MiteNia.Paie.Dal.Repository.Interfaces
{
    /// <summary>
    /// Repository for users, filtered by login.
    /// </summary>
    internal interface IUserRepository : IRepository<UserDao>
    {
        Task<List<UserDao>> GetAllAsync(string login);
    }
}
