/*
 * Provides the payroll service's user save, delete and login-check operations, each wrapping one
 * data-access call in a ServiceMessage envelope. Every method calls Initialize before using
 * _miteNiaPaieDalService.Instance. On any exception, it logs the error, clears IsOperationSuccess
 * and copies the exception text into ErrorMessage. SmartAssembler converts between the
 * service-level Data.User and the data-access form in both directions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Win32;
using System.ServiceModel;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using MiteNia.Common.Cryptography;
using MiteNia.Common.Communication;
using MiteNia.Common.Log;
using MiteNia.Common.Pattern;
using MiteNia.Paie.Service.Interface;
using MiteNia.Paie.Dal;
using MiteNia.Paie.Dal.Dao;
using Data = MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Assembler;

namespace MiteNia.Paie.Service
{
    public partial class MiteNiaPaieService : IMiteNiaPaieService
    {
        public async Task<ServiceMessage<Data.User>> SaveUserAsync(Data.User user)
        {
            var message = new ServiceMessage<Data.User>();
            try
            {
                Initialize();
                // Success is assumed here and cleared only on failure, so an exception after this
                // point still returns a message instead of propagating.
                message.IsOperationSuccess = true;

                // An empty Guid marks a new user. The id returned by the create call is written
                // back onto the caller's object, so the returned list carries the stored id. Any
                // other id is sent as an update.
                if (user.Id == Guid.Empty) user.Id = (await _miteNiaPaieDalService.Instance.CreateUserAsync(SmartAssembler.ToUserDao(user))).Id;
                else await _miteNiaPaieDalService.Instance.UpdateUserAsync(SmartAssembler.ToUserDao(user));

                message.List = new List<Data.User> { user };
            }
            catch (Exception e)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, e);
                message.IsOperationSuccess = false;
                message.ErrorMessage = e.Message;
            }
            return message;
        }

        public async Task<ServiceMessage<Data.User>> DeleteUserAsync(Guid id)
        {
            var message = new ServiceMessage<Data.User>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // No List is set here, so callers learn the outcome only from IsOperationSuccess
                // and ErrorMessage.
                await _miteNiaPaieDalService.Instance.DeleteUserAsync(id);
            }
            catch (Exception e)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, e);
                message.IsOperationSuccess = false;
                message.ErrorMessage = e.Message;
            }
            return message;
        }

        public async Task<ServiceMessage<Data.User>> CheckLogin(string login, string password)
        {
            var message = new ServiceMessage<Data.User>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;

                // Only the first user matching the login is checked. An empty result leaves user
                // null, which falls through to the generic failure below.
                var user = (await _miteNiaPaieDalService.Instance.GetUsersAsync(login)).FirstOrDefault();

                // A blocked account is rejected with its own message before any password hashing
                // takes place.
                if (user != null && user.IsBlocked)
                {
                    message.ErrorMessage = "Votre compte est bloqué, contacter l'administrateur svp !!!";
                    message.IsOperationSuccess = false;
                    return message;
                }

                // The supplied password is hashed with SHA-256 using the stored salt and compared
                // with the stored hash. A match returns the user converted to the service model.
                if (user != null && user.Password == Hash.GenerateSHA256String(password, user.Salt))
                    message.List = new List<Data.User> { SmartAssembler.ToModel(user) };
                else
                {
                    message.ErrorMessage = "Le nom d'utilisateur ou mot de passe est incorrect essayez avec d'autres";
                    message.IsOperationSuccess = false;
                }
            }
            catch (Exception e)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, e);
                message.IsOperationSuccess = false;
                message.ErrorMessage = e.Message;
            }
            return message;
        }
    }
}
