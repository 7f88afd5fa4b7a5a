using MiteNia.Common.Log;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal.Interface;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;
// References des classes relatives aux contrats du web service et aux entités


namespace MiteNia.Paie.Dal
{
	public partial class MiteNiaPaieDalService : IPaymentMethodDalService
	{
		/// <summary>
		/// Returns all PaymentMethods 
		/// </summary>
		/// <returns>The list of PaymentMethods</returns>
		public async Task<List<PaymentMethodDao>> GetPaymentMethodsAsync()
		{
            try
            {
                Initialize();
                // No filter is applied; every payment method the repository returns is passed
                // back.
                return await _paymentMethodRepository.GetAllAsync();
            }
            catch (SqlException ex)
            {
                // The original SqlException is recorded only in this log, since the rethrown
                // Exception keeps nothing but its message.
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
		}

		/// <summary>
		/// Creates a new IPaymentMethod object 
		/// </summary>
		/// <param name="paymentMethodDao">Data to hold for the new object</param>
		/// <returns>The newly created entity with its id</returns>
		public async Task<PaymentMethodDao> CreatePaymentMethodAsync(PaymentMethodDao paymentMethodDao)
		{
            try
            {
                Initialize();

                // The caller's object is updated in place with the id the repository generated.
                paymentMethodDao.Id = await _paymentMethodRepository.CreateAsync(paymentMethodDao);
                return paymentMethodDao;
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
		}
		/// <summary>
		/// Updates an existing IPaymentMethod object with the supplied data.
		/// </summary>
		/// <param name="paymentMethodDao">Data to update on the object (the id is mandatory !)</param>
		public async Task<PaymentMethodDao> UpdatePaymentMethodAsync(PaymentMethodDao paymentMethodDao)
		{
            try
            {
                Initialize();
                // Returns the repository's object, not the argument.
                return await _paymentMethodRepository.UpdateAsync(paymentMethodDao);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
		}
		/// <summary>
		/// Deletes an existing IPaymentMethod object with the supplied id.
		/// </summary>
		/// <param name="id">id of data to delete on the entities table</param>
		public async Task<bool> DeletePaymentMethodAsync(Guid id)
		{
            try
            {
                Initialize();
                // The repository's bool is returned as is.
                return await _paymentMethodRepository.DeleteAsync(id);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
		}
  
    }
}
