/*
 * Partial part of MiteNiaPaieService that exposes company configuration generation through the
 * IMiteNiaPaieService contract.
 */
namespace MiteNia.Paie.Service
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Assembler;
    using Backuping.Entities;
    using Common.Communication;
    using Common.Log;
    using Data;
    using Dal.Dao.Enum;
    using Helpers;
    using Newtonsoft.Json;
    using Interface;

    public partial class MiteNiaPaieService : IMiteNiaPaieService
    {
        #region Public methods

        /// <summary>
        /// Passes companyId and encode unchanged to GenerateBackupAsync and returns its string, so
        /// the configuration is whatever the backup routine produces.
        /// </summary>
        public async Task<string> GenerateCompanyConfigurationAsync(Guid companyId, bool encode)
        {
            return await GenerateBackupAsync(companyId, encode);
        }

        #endregion
    }
}
