/*
 * Payroll settings operations for indemnity bonuses, bonus assignments per employee, options and
 * profiles, each wrapping data-layer calls in a ServiceMessage envelope. Each method calls
 * Initialize(), marks the reply successful, then calls _miteNiaPaieDalService.Instance. DAOs are
 * turned into service objects with SmartAssembler, and service objects become DAOs with their
 * To…Dao helpers. Any exception is logged, caught and returned as IsOperationSuccess false with
 * the exception text. Saves pick create or update from an empty Id, and creating a profile also
 * copies the settings of the company's default profile under the new profile's Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MiteNia.Common.Communication;
using MiteNia.Common.Log;
using MiteNia.Paie.Dal;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Service.Assembler;
using MiteNia.Paie.Service.Data;
using System.Threading.Tasks;

namespace MiteNia.Paie.Service
{
	public partial class MiteNiaPaieService
	{
		#region Methods

		#region SettingIndemnityBonuss
		/// <summary>
		/// Delete a list of SettingIndemnityBonus
		/// </summary>
		/// <param name="idss">List of SettingIndemnityBonus Ids</param>
		/// <returns>An empty response</returns>
		public async Task<ServiceMessage<SettingIndemnityBonus>> DeleteSettingIndemnityBonusListAsync(List<Guid> idss)
		{
			// The reply for a delete carries no List; callers read only IsOperationSuccess and, on
			// failure, ErrorMessage.
			var message = new ServiceMessage<SettingIndemnityBonus>();
			try
			{
				// Initialize() is inside the try, so a failure there is reported through the
				// message like any other error.
				Initialize();
				// Set before any work; only the catch turns it back to false, so the flag means no
				// exception escaped.
				message.IsOperationSuccess = true;

				// Ids are deleted one at a time in list order, each awaited before the next. A
				// failure stops the loop and leaves the earlier deletions done. An empty list
				// succeeds with no data-layer call, and a null list throws inside the try and
				// comes back as a failure.
				foreach (var id in idss)
				await _miteNiaPaieDalService.Instance.DeleteSettingIndemnityBonusAsync(id);
							
			}
			catch (Exception ex)
			{
				// The exception is logged under PAIE_SERVICE and swallowed; only its Message
				// reaches the caller.
				Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex, null);
				message.IsOperationSuccess = false;
				message.ErrorMessage = ex.Message;
			}

			return message;
		}
		#endregion SettingIndemnityBonuss

		#region SettingIndemnityBonusEmployees

		/// <summary>
		/// Reads the bonus rows assigned to employees, filtered by bulletinId; a null bulletinId is
		/// passed on to the data layer unchanged.
		/// </summary>
		public async Task<ServiceMessage<SettingIndemnityBonusEmployee>> GetSettingIndemnityBonusEmployeesAsync(Guid? bulletinId)
		{
			var message = new ServiceMessage<SettingIndemnityBonusEmployee>();
			try
			{
				Initialize();
				message.IsOperationSuccess = true;
                message.List = SmartAssembler.ToSettingIndemnityBonusEmployeesList
					(
						await _miteNiaPaieDalService.Instance.GetSettingIndemnityBonusEmployeesAsync(bulletinId: bulletinId)
					);
                // A null from the assembler becomes an empty list, so a successful reply always
                // has a non-null List. A failed reply leaves List unset.
                if (message.List == null)
					message.List = new List<SettingIndemnityBonusEmployee>();
			}
			catch (Exception ex)
			{
				Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex, null);
				message.IsOperationSuccess = false;
				message.ErrorMessage = ex.Message;
			}

			return message;
		}
 
		/// <summary>
		/// Add or Update a SettingIndemnityBonusEmployee
		/// </summary>
		/// <param name="settingIndemnityBonusEmployee">Inserted Or Updated SettingIndemnityBonusEmployee</param>
		/// <returns>A SettingIndemnityBonusEmployee</returns>
		public async Task<ServiceMessage<SettingIndemnityBonusEmployee>> SaveSettingIndemnityBonusEmployeeAsync(SettingIndemnityBonusEmployee settingIndemnityBonusEmployee)
		{
			var message = new ServiceMessage<SettingIndemnityBonusEmployee>();
			try
			{
				Initialize();
				message.IsOperationSuccess = true;
				// An empty Id means a new row. The Id of the DAO returned by create is written
				// back onto the caller's object. Any other Id updates the row with that Id. For
				// example, an object sent with Guid.Empty comes back with the generated Id.
				if (settingIndemnityBonusEmployee.Id == Guid.Empty)
					settingIndemnityBonusEmployee.Id = (await _miteNiaPaieDalService.Instance.CreateSettingIndemnityBonusEmployeeAsync(settingIndemnityBonusEmployee.ToSettingIndemnityBonusEmployeeDao())).Id;
				else
					await _miteNiaPaieDalService.Instance.UpdateSettingIndemnityBonusEmployeeAsync(settingIndemnityBonusEmployee.ToSettingIndemnityBonusEmployeeDao());
				// The reply holds the caller's own instance. Only Id comes from the data layer;
				// every other value is what the caller sent.
				message.List = new List<SettingIndemnityBonusEmployee>() { settingIndemnityBonusEmployee };
			}
			catch (Exception ex)
			{
				Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex, null);
				message.IsOperationSuccess = false;
				message.ErrorMessage = ex.Message;
			}

			return message;
		}

		/// <summary>
		/// Add or Update a list of SettingIndemnityBonusEmployee
		/// </summary>
		/// <param name="settingIndemnityBonusEmployeeList">List of Insertes Or Updated SettingIndemnityBonusEmployee</param>
		/// <returns>An empty response</returns>
		public async Task<ServiceMessage<SettingIndemnityBonusEmployee>> SaveSettingIndemnityBonusEmployeeListAsync(List<SettingIndemnityBonusEmployee> settingIndemnityBonusEmployeeList)
		{
			var message = new ServiceMessage<SettingIndemnityBonusEmployee>();
			try
			{
				Initialize();
				message.IsOperationSuccess = true;

				// Each item is created or updated on its own. A failure partway leaves the earlier
				// items saved. New Ids are written onto the caller's objects, which are returned
				// as the reply List.
				foreach (var settingIndemnityBonusEmployee in settingIndemnityBonusEmployeeList)
				{ 
					if (settingIndemnityBonusEmployee.Id == Guid.Empty)
						settingIndemnityBonusEmployee.Id = (await _miteNiaPaieDalService.Instance.CreateSettingIndemnityBonusEmployeeAsync(settingIndemnityBonusEmployee.ToSettingIndemnityBonusEmployeeDao())).Id;
					else
						await _miteNiaPaieDalService.Instance.UpdateSettingIndemnityBonusEmployeeAsync(settingIndemnityBonusEmployee.ToSettingIndemnityBonusEmployeeDao());
				}
				// The reply List is the same list object the caller passed in, now with the Ids
				// filled in.
				message.List = settingIndemnityBonusEmployeeList;
			}
			catch (Exception ex)
			{
				Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex, null);
				message.IsOperationSuccess = false;
				message.ErrorMessage = ex.Message;
			}

			return message;
		}

		/// <summary>
		/// Delete a SettingIndemnityBonusEmployee
		/// </summary>
		/// <param name="id">SettingIndemnityBonusEmployee Id</param>
		/// <returns>An empty response</returns>
		public async Task<ServiceMessage<SettingIndemnityBonusEmployee>> DeleteSettingIndemnityBonusEmployeeAsync(Guid id)
		{
			var message = new ServiceMessage<SettingIndemnityBonusEmployee>();
			try
			{
				Initialize();
				message.IsOperationSuccess = true;
				// The id goes straight to the data layer; an empty Guid is not checked here.
				await _miteNiaPaieDalService.Instance.DeleteSettingIndemnityBonusEmployeeAsync(id);
			}
			catch (Exception ex)
			{
				Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex, null);
				message.IsOperationSuccess = false;
				message.ErrorMessage = ex.Message;
			}

			return message;
		}

		/// <summary>
		/// Reads exempt amounts for an employee and an exercise; both filters are nullable and
		/// passed on as given.
		/// </summary>
		public async Task<ServiceMessage<Exempt>> GetIndmnityBonusExempts(Guid? employeeId, Guid? exerciceId)
		{
			var message = new ServiceMessage<Exempt>();
			try
			{
				Initialize();
				message.IsOperationSuccess = true;
				message.List = SmartAssembler.ToExemptsList
					(
						await _miteNiaPaieDalService.Instance.GetIndmnityBonusExempts(employeeId, exerciceId)
					);
				// Same null-to-empty rule as the bonus-employee read, so a successful reply never
				// carries a null List.
				if (message.List == null)
					message.List = new List<Exempt>();
			}
			catch (Exception ex)
			{
				Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex, null);
				message.IsOperationSuccess = false;
				message.ErrorMessage = ex.Message;
			}

			return message;
		}

		/// <summary>
		/// Every filter defaults to null and is passed by name, so callers can supply any mix of
		/// exercise, period, bulletin and tag.
		/// </summary>
		public async Task<ServiceMessage<JournalIndemnity>> GetJournalIndemnitiesAsync(Guid? exerciceId = null, Guid? periodId = null, Guid? bulletinId = null, Guid? tagId = null)
		{
			var message = new ServiceMessage<JournalIndemnity>();
			try
			{
				Initialize();
				message.IsOperationSuccess = true;
				message.List = SmartAssembler.ToIndemnitiesList
					(
						await _miteNiaPaieDalService.Instance.GetJournalIndemnitiesAsync(exerciceId, periodId: periodId, bulletinId: bulletinId, tagId: tagId)
					);
				if (message.List == null)
					message.List = new List<JournalIndemnity>();
			}
			catch (Exception ex)
			{
				Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex, null);
				message.IsOperationSuccess = false;
				message.ErrorMessage = ex.Message;
			}

			return message;
		}
		#endregion SettingIndemnityBonusEmployees

		#region SettingOptionss

		public async Task<ServiceMessage<SettingOptions>> GetSettingOptionssAsync(Guid? profileId)
		{
			var message = new ServiceMessage<SettingOptions>();
			try
			{
				Initialize();
				message.IsOperationSuccess = true;
                // Unlike the indemnity reads above, a null from the assembler is kept, so a
                // successful reply may carry a null List.
                message.List = SmartAssembler.ToSettingOptionssList
					(
						await _miteNiaPaieDalService.Instance.GetSettingOptionssAsync(profileId: profileId)
					);
			}
			catch (Exception ex)
			{
				Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex, null);
				message.IsOperationSuccess = false;
				message.ErrorMessage = ex.Message;
			}

			return message;
		}
 
		/// <summary>
		/// Add or Update a SettingOptions
		/// </summary>
		/// <param name="settingOptions">Inserted Or Updated SettingOptions</param>
		/// <returns>A SettingOptions</returns>
		public async Task<ServiceMessage<SettingOptions>> SaveSettingOptionsAsync(SettingOptions settingOptions)
		{
			var message = new ServiceMessage<SettingOptions>();
			try
			{
				Initialize();
				message.IsOperationSuccess = true;
				// Same create-or-update rule as the bonus-employee save: an empty Id creates and
				// takes the new Id, and any other Id updates.
				if (settingOptions.Id == Guid.Empty)
					settingOptions.Id = (await _miteNiaPaieDalService.Instance.CreateSettingOptionsAsync(settingOptions.ToSettingOptionsDao())).Id;
				else
					await _miteNiaPaieDalService.Instance.UpdateSettingOptionsAsync(settingOptions.ToSettingOptionsDao());
				message.List = new List<SettingOptions>() { settingOptions };
			}
			catch (Exception ex)
			{
				Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex, null);
				message.IsOperationSuccess = false;
				message.ErrorMessage = ex.Message;
			}

			return message;
		}
 
		/// <summary>
		/// Delete a SettingOptions
		/// </summary>
		/// <param name="id">SettingOptions Id</param>
		/// <returns>An empty response</returns>
		public async Task<ServiceMessage<SettingOptions>> DeleteSettingOptionsAsync(Guid id)
		{
			var message = new ServiceMessage<SettingOptions>();
			try
			{
				Initialize();
				message.IsOperationSuccess = true;
				await _miteNiaPaieDalService.Instance.DeleteSettingOptionsAsync(id);
			}
			catch (Exception ex)
			{
				Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex, null);
				message.IsOperationSuccess = false;
				message.ErrorMessage = ex.Message;
			}

			return message;
		}
		#endregion SettingOptionss

		#region SettingProfiles

		public async Task<ServiceMessage<SettingProfile>> GetSettingProfilesAsync(Guid? companyId)
		{
			var message = new ServiceMessage<SettingProfile>();
			try
			{
				Initialize();
				message.IsOperationSuccess = true;
                // Profiles are filtered by companyId. A null result is not replaced by an empty
                // list here.
                message.List = SmartAssembler.ToSettingProfilesList
					(
						await _miteNiaPaieDalService.Instance.GetSettingProfilesAsync(companyId: companyId)
					);
			}
			catch (Exception ex)
			{
				Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex, null);
				message.IsOperationSuccess = false;
				message.ErrorMessage = ex.Message;
			}

			return message;
		}
 
		/// <summary>
		/// Add or Update a SettingProfile
		/// </summary>
		/// <param name="settingProfile">Inserted Or Updated SettingProfile</param>
		/// <returns>A SettingProfile</returns>
		public async Task<ServiceMessage<SettingProfile>> SaveSettingProfileAsync(SettingProfile settingProfile, bool withDetails = true)
		{
			// withDetails only matters when a profile is created. An update writes the profile row
			// alone and copies no settings.
			var message = new ServiceMessage<SettingProfile>();
			try
			{
				Initialize();
				message.IsOperationSuccess = true;
				// default for Guid is Guid.Empty, so this is the same new-or-existing test the
				// other saves use.
				if (settingProfile.Id == default)
				{
					// The settings are copied from the company's profile flagged IsDefault; a
					// company's first profile (made by SaveCompanyAsync) finds none and starts bare.
					var DefaultProfileId = await GetDefaultProfileIdAsync(settingProfile.CompanyId);
					// The new Id is taken before any copying so each copied row can point at it.
					// If a later step throws, the profile and any rows already copied stay stored.
					// The caller's object keeps the new Id even though IsOperationSuccess comes
					// back false.
					settingProfile.Id = (await _miteNiaPaieDalService.Instance.CreateSettingProfileAsync(settingProfile.ToSettingProfileDao())).Id;

					// With withDetails false the profile is stored bare and nothing is copied from
					// the default profile.
					if (withDetails)
                    {
                        // Add Indemnities bonus
						var indemnitiesBonus = await _miteNiaPaieDalService.Instance.GetSettingIndemnityBonussAsync(DefaultProfileId);
                        foreach (var item in indemnitiesBonus)
						{
                            // Each copied row gets a fresh Guid so it does not reuse the source
                            // row's key. ProfileId is then moved to the new profile, and the row
                            // is inserted as a new record.
                            item.Id = Guid.NewGuid();
							item.ProfileId = settingProfile.Id;
							await _miteNiaPaieDalService.Instance.CreateSettingIndemnityBonusAsync(item);
						}

                        // Add SocialOrganization
                        var socialOrgas = await _miteNiaPaieDalService.Instance.GetSettingSocialOrganizationsAsync(DefaultProfileId);
                        foreach (var item in socialOrgas)
						{
                            item.Id = Guid.NewGuid();
							item.ProfileId = settingProfile.Id;
							await _miteNiaPaieDalService.Instance.CreateSettingSocialOrganizationAsync(item);
						}

                        // Add Cnss
						var cnss = (await _miteNiaPaieDalService.Instance.GetSettingCnsssAsync(DefaultProfileId))?.FirstOrDefault();
						if (cnss is not null)
                        {
							cnss.Id = Guid.NewGuid();
							cnss.ProfileId = settingProfile.Id;
							await _miteNiaPaieDalService.Instance.CreateSettingCnssAsync(cnss);
						}

						// Add Basis
						var basis = (await _miteNiaPaieDalService.Instance.GetSettingBasissAsync(DefaultProfileId)).FirstOrDefault();
						if (basis is not null)
						{
							basis.Id = Guid.NewGuid();
							basis.ProfileId = settingProfile.Id;
							await _miteNiaPaieDalService.Instance.CreateSettingBasisAsync(basis);
						}

						// Add Options
						var options = (await _miteNiaPaieDalService.Instance.GetSettingOptionssAsync(DefaultProfileId)).FirstOrDefault();
						if (options is not null)
						{
							options.Id = Guid.NewGuid();
							options.ProfileId = settingProfile.Id;
							await _miteNiaPaieDalService.Instance.CreateSettingOptionsAsync(options);
						}

						// Add IncomeTax
						var incomeTax = (await _miteNiaPaieDalService.Instance.GetSettingIncomeTaxParamsAsync(DefaultProfileId))?.FirstOrDefault();
						if (incomeTax is not null)
						{
							incomeTax.Id = Guid.NewGuid();
							incomeTax.ProfileId = settingProfile.Id;
							await _miteNiaPaieDalService.Instance.CreateSettingIncomeTaxParamsAsync(incomeTax);
						}

						// Add IncomeTax bands
						var bands = await _miteNiaPaieDalService.Instance.GetSettingIncomeTaxRateBandsAsync(DefaultProfileId);
						foreach (var item in bands)
						{
							item.Id = Guid.NewGuid();
							item.ProfileId = settingProfile.Id;
							await _miteNiaPaieDalService.Instance.CreateSettingIncomeTaxRateBandAsync(item);
						}

						// Add ProFees bands
						var proFeesBands = await _miteNiaPaieDalService.Instance.GetSettingProRateBandsAsync(DefaultProfileId);
						foreach (var item in proFeesBands)
						{
							item.Id = Guid.NewGuid();
							item.ProfileId = settingProfile.Id;
							await _miteNiaPaieDalService.Instance.CreateSettingProRateBandAsync(item);
						}
					}
                }
				else
					await _miteNiaPaieDalService.Instance.UpdateSettingProfileAsync(settingProfile.ToSettingProfileDao());
				// The reply returns the caller's profile object, carrying the new Id when one was
				// created.
				message.List = new List<SettingProfile>() { settingProfile };
			}
			catch (Exception ex)
			{
				Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex, null);
				message.IsOperationSuccess = false;
				message.ErrorMessage = ex.Message;
			}

			return message;
		}
 
		/// <summary>
		/// Delete a SettingProfile
		/// </summary>
		/// <param name="id">SettingProfile Id</param>
		/// <returns>An empty response</returns>
		public async Task<ServiceMessage<SettingProfile>> DeleteSettingProfileAsync(Guid id)
		{
			var message = new ServiceMessage<SettingProfile>();
			try
			{
				Initialize();
				message.IsOperationSuccess = true;
				// The id is passed straight to the data layer; this method makes no separate
				// deletions of the profile's copied settings.
				await _miteNiaPaieDalService.Instance.DeleteSettingProfileAsync(id);
			}
			catch (Exception ex)
			{
				Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex, null);
				message.IsOperationSuccess = false;
				message.ErrorMessage = ex.Message;
			}

			return message;
		}
		#endregion SettingProfiles

		#endregion Methods
	}
}
