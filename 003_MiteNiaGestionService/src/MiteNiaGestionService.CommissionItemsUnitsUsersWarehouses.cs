using MiteNia.Gestion.Dal;
using MiteNia.Gestion.Service.Interface;
using System;
using System.Collections.Generic;
using System.Linq;
using MiteNia.Common.Communication;
using MiteNia.Common.Pattern;
using System.ServiceModel;
using MiteNia.Gestion.Service.Assembler;
using MiteNia.Gestion.Service.Data;
using System.Threading.Tasks;
using MiteNia.Gestion.Dal.Dao.Enum;
using MiteNia.Common.Cryptography;
using MiteNia.Common.Log;
using System.Transactions;
using MiteNia.Gestion.Dal.Dao;


namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService : IMiteNiaGestionService
    {


        #region TradeCommissionItem Management

        #region Insert or update
        /// <summary>
        /// Save a TradeCommissionItem and return it.
        /// </summary>
        public async Task<ServiceMessage<TradeCommissionItem>> SaveTradeCommissionItemAsync(TradeCommissionItem tradeCommissionItem)
        {
            ServiceMessage<TradeCommissionItem> message = new ServiceMessage<TradeCommissionItem>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;   // admit that the method call will result in a sucess
                                                     // call the save methode depending on the passed paramter
                if (tradeCommissionItem.Id == 0)
                {
                     //create 
                    tradeCommissionItem.Id = (await _miteNiaGestionDalService.Instance.CreateTradeCommissionItemAsync(tradeCommissionItem.ToTradeCommissionItemDao())).Id;
                }
                else
                {
                    //update
                    await _miteNiaGestionDalService.Instance.UpdateTradeCommissionItemAsync(tradeCommissionItem.ToTradeCommissionItemDao()); 
                }
                message.List = new List<TradeCommissionItem> { tradeCommissionItem };
            }
            catch (Exception exp)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, exp);
                message.IsOperationSuccess = false;   // operation not successfull
                message.ErrorMessage = exp.Message;   // error message to return to the client
            }
            return message;
        }
        #endregion

        #region deletion
        /// <summary>
        /// Delete a TradeCommissionItem using its Id.
        /// </summary>
        public async Task<ServiceMessage<TradeCommissionItem>> DeleteTradeCommissionItemAsync(int Id)
        {
            ServiceMessage<TradeCommissionItem> message = new ServiceMessage<TradeCommissionItem>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;   // admit that the method call will result in a sucess
                await _miteNiaGestionDalService.Instance.DeleteTradeCommissionItemAsync(Id);

            }
            catch (Exception exp)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, exp);
                message.IsOperationSuccess = false;   // operation not successfull
                message.ErrorMessage = exp.Message;   // error message to return to the client
            }
            return message;
        }
        #endregion


        #endregion

        #region Unit Management


        #region Find

        /// <summary>
        /// Get list of Units.
        /// </summary>
        public async Task<ServiceMessage<Unit>> GetUnitsAsync()
        {
            ServiceMessage<Unit> message = new ServiceMessage<Unit>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;   // admit that the method call will result in a sucess
                message.List = (await _miteNiaGestionDalService.Instance.GetUnitsAsync()).ToUnitsList();
            }
            catch (Exception exp)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, exp);
                message.IsOperationSuccess = false;   // operation not successfull
                message.ErrorMessage = exp.Message;   // error message to return to the client
            }
            return message;
        }


        #endregion

        #region Insert or update
        /// <summary>
        /// Save a Unit and return it.
        /// </summary>
        public async Task<ServiceMessage<Unit>> SaveUnitAsync(Unit unit)
        {
            ServiceMessage<Unit> message = new ServiceMessage<Unit>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;   // admit that the method call will result in a sucess
                                                     // call the save methode depending on the passed paramter
                if (unit.Id == 0)
                {
                    //create 
                    message.List = new List<UnitDao> { await _miteNiaGestionDalService.Instance.CreateUnitAsync(unit.ToUnitDao()) }.ToUnitsList();

                }
                else
                {
                    // update
                    message.List = new List<UnitDao> { await _miteNiaGestionDalService.Instance.UpdateUnitAsync(unit.ToUnitDao()) }.ToUnitsList();
                }
            }
            catch (Exception exp)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, exp);
                message.IsOperationSuccess = false;   // operation not successfull
                message.ErrorMessage = exp.Message;   // error message to return to the client
            }
            return message;
        }
        #endregion

        #region deletion
        /// <summary>
        /// Delete a Unit using its Id.
        /// </summary>
        public async Task<ServiceMessage<Unit>> DeleteUnitAsync(int Id)
        {
            ServiceMessage<Unit> message = new ServiceMessage<Unit>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;   // admit that the method call will result in a sucess
                await _miteNiaGestionDalService.Instance.DeleteUnitAsync(Id);

            }
            catch (Exception exp)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, exp);
                message.IsOperationSuccess = false;   // operation not successfull
                message.ErrorMessage = exp.Message;   // error message to return to the client
            }
            return message;
        }
        #endregion


        #endregion

        #region User Management

        #region Find

        /// <summary>
        /// Get list of Users.
        /// </summary>
        public async Task<ServiceMessage<User>> GetUsersAsync()
        {
            ServiceMessage<User> message = new ServiceMessage<User>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;   // admit that the method call will result in a sucess
                message.List = (await _miteNiaGestionDalService.Instance.GetUsersAsync(null)).ToUsersList();
            }
            catch (Exception exp)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, exp);
                message.IsOperationSuccess = false;   // operation not successfull
                message.ErrorMessage = exp.Message;   // error message to return to the client
            }
            return message;
        }

        #endregion

        #region Insert or update
        /// <summary>
        /// Save a User and return it.
        /// </summary>
        public async Task<ServiceMessage<User>> SaveUserAsync(User user)
        {
            ServiceMessage<User> message = new ServiceMessage<User>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;   // admit that the method call will result in a sucess
                                                     // call the save methode depending on the passed paramter
                using (TransactionScope scope = new TransactionScope(TransactionScopeAsyncFlowOption.Enabled))
                {
                    if (user.Id == 0)
                    {
                        //create 
                        user.Id = (await _miteNiaGestionDalService.Instance.CreateUserAsync(user.ToUserDao())).Id;

                    }
                    else
                    {
                        // update
                        await _miteNiaGestionDalService.Instance.UpdateUserAsync(user.ToUserDao());
                        await _miteNiaGestionDalService.Instance.DeleteUserCompaniesAsync(user.Id);
                    }

                    if (user.CompanyIds != null && user.CompanyIds.Count > 0)
                    {
                        await _miteNiaGestionDalService.Instance.SaveUserCompaniesAsync(user.Id, user.CompanyIds);
                    }
                    scope.Complete();
                }
                message.List = new List<User> { user };

            }
            catch (Exception exp)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, exp);
                message.IsOperationSuccess = false;   // operation not successfull
                message.ErrorMessage = exp.Message;   // error message to return to the client
            }
            return message;
        }
        #endregion

        #region deletion
        /// <summary>
        /// Delete a User using its Id.
        /// </summary>
        public async Task<ServiceMessage<User>> DeleteUserAsync(int Id)
        {
            ServiceMessage<User> message = new ServiceMessage<User>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;   // admit that the method call will result in a sucess
                await _miteNiaGestionDalService.Instance.DeleteUserAsync(Id);

            }
            catch (Exception exp)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, exp);
                message.IsOperationSuccess = false;   // operation not successfull
                message.ErrorMessage = exp.Message;   // error message to return to the client
            }
            return message;
        }
        #endregion

        #region Authentification

        public async Task<ServiceMessage<User>> CheckLogin(string login, string password)
        {
            ServiceMessage<User> message = new ServiceMessage<User>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;   // admit that the method call will result in a sucess

                // verify the authenticity of the passed parameters

                var user = (await _miteNiaGestionDalService.Instance.GetUsersAsync(login)).FirstOrDefault();
                if (user != null)
                {
                    if (user.IsBlocked)
                    {
                        message.ErrorMessage = "Votre compte est bloqué, contacter l'administrateur svp !!!";
                        message.IsOperationSuccess = false;   // authentication is not successfull
                        return message;
                    }
                    if (user.Password == Hash.GenerateSHA256String(password, user.Salt))
                    {
                        message.List = new List<User> { user.ToUser() };
                        return message;
                    }
                }
                message.ErrorMessage = "Le nom d'utilisateur ou mot de passe est incorrect essayez avec d'autres";
                message.IsOperationSuccess = false;   // authentication is not successfull
            }
            catch (Exception exp)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, exp);
                message.IsOperationSuccess = false;   // operation not successfull
                message.ErrorMessage = exp.Message;   // error message to return to the client
            }
            return message;
        }
        #endregion
        #endregion

        #region Warehouse Management


        #region Find

        /// <summary>
        /// Get list of Warehouses.
        /// </summary>
        public async Task<ServiceMessage<Warehouse>> GetWarehousesAsync(int companyId)
        {
            ServiceMessage<Warehouse> message = new ServiceMessage<Warehouse>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;   // admit that the method call will result in a sucess
                message.List = (await _miteNiaGestionDalService.Instance.GetWarehousesAsync(companyId)).ToWarehousesList();
            }
            catch (Exception exp)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, exp);
                message.IsOperationSuccess = false;   // operation not successfull
                message.ErrorMessage = exp.Message;   // error message to return to the client
            }
            return message;
        }


        #endregion

        #region Insert or update
        /// <summary>
        /// Save a Warehouse and return it.
        /// </summary>
        public async Task<ServiceMessage<Warehouse>> SaveWarehouseAsync(Warehouse warehouse)
        {
            ServiceMessage<Warehouse> message = new ServiceMessage<Warehouse>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;   // admit that the method call will result in a sucess
                                                     // call the save methode depending on the passed paramter
                if (warehouse.Id == 0)
                {
                    //create 
                    message.List = new List<WarehouseDao> { await _miteNiaGestionDalService.Instance.CreateWarehouseAsync(warehouse.ToWarehouseDao()) }.ToWarehousesList();

                }
                else
                {
                    // update
                    message.List = new List<WarehouseDao> { await _miteNiaGestionDalService.Instance.UpdateWarehouseAsync(warehouse.ToWarehouseDao()) }.ToWarehousesList();
                }
            }
            catch (Exception exp)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, exp);
                message.IsOperationSuccess = false;   // operation not successfull
                message.ErrorMessage = exp.Message;   // error message to return to the client
            }
            return message;
        }
        #endregion

        #region deletion
        /// <summary>
        /// Delete a Warehouse using its Id.
        /// </summary>
        public async Task<ServiceMessage<Warehouse>> DeleteWarehouseAsync(int Id)
        {
            ServiceMessage<Warehouse> message = new ServiceMessage<Warehouse>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;   // admit that the method call will result in a sucess
                await _miteNiaGestionDalService.Instance.DeleteWarehouseAsync(Id);

            }
            catch (Exception exp)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, exp);
                message.IsOperationSuccess = false;   // operation not successfull
                message.ErrorMessage = exp.Message;   // error message to return to the client
            }
            return message;
        }


        #endregion

        #endregion

    }
}
