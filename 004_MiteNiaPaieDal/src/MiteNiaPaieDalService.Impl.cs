/*
 * Holds the repository instances behind this partial service; every method shown calls
 * Initialize() before using one of them.
 */
using System;

namespace MiteNia.Paie.Dal
{
    public partial class MiteNiaPaieDalService
    {
        #region Lazy loading fields
        private Repository.MunicipalityRepository _municipalityRepository;
        private Repository.SettingIndemnityBonusRepository _settingIndemnityBonusRepository;
        private Repository.SettingCnssRepository _settingCnssRepository;
        private Repository.SettingIncomeTaxRateBandRepository _settingIncomeTaxRateBandRepository;
        private Repository.SettingIncomeTaxParamsRepository _settingIncomeTaxParamsRepository;
        private Repository.LoanRefundRepository _loanRefundRepository;
        private Repository.SettingBasisRepository _settingBasisRepository;
        /// <summary>
        /// Declared as a private auto-property rather than a field, but read the same way as the
        /// fields around it.
        /// </summary>
        private Repository.SettingBasisHolidaysRepository _settingBasisHolidaysRepository { get; set; }
        private Repository.PaymentMethodRepository _paymentMethodRepository;
        #endregion
    }
}
