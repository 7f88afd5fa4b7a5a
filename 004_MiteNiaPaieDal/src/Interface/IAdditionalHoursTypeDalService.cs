/*
 * Declares the asynchronous data-access contract for additional hours types, exchanged as
 * AdditionalHoursTypeDao objects: a list read with no filter, create, update, and delete by Guid
 * key returning a bool.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MiteNia.Paie.Dal.Dao;

namespace MiteNia.Paie.Dal.Interface
{
    public interface IAdditionalHoursTypeDalService
    {
        Task<List<AdditionalHoursTypeDao>> GetAdditionalHoursTypesAsync();

        Task<AdditionalHoursTypeDao> CreateAdditionalHoursTypeAsync(AdditionalHoursTypeDao additionalHoursTypeDao);

        Task<AdditionalHoursTypeDao> UpdateAdditionalHoursTypeAsync(AdditionalHoursTypeDao additionalHoursTypeDao);

        Task<bool> DeleteAdditionalHoursTypeAsync(Guid id);
    }
}
