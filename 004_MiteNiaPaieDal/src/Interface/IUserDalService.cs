/*
 * Declares asynchronous list, create, update and delete operations for users.
 */
using MiteNia.Paie.Dal.Dao;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MiteNia.Paie.Dal.Interface
{
    public interface IUserDalService
    {
        /// <summary>
        /// The login filter defaults to null, so it may be omitted.
        /// </summary>
        Task<List<UserDao>> GetUsersAsync(string login = null);

        Task<UserDao> CreateUserAsync(UserDao userDao);

        Task<UserDao> UpdateUserAsync(UserDao userDao);

        Task<bool> DeleteUserAsync(Guid id);
    }
}
