/*
 * Edits one application user and that user's per-company access rights in the user dialog.
 * Initialize wires the commands and picks up a User handed over through AppContext.Items under
 * "SelectedUser", removing the key. LaodDataAsync then builds the access-level options and the
 * rights list. Save stores the user first and then each right with the stored user's Id. Reset
 * re-hashes an existing user's password with a fixed default value and saves. IsRigthEnabled
 * derives from IsAdmin and IsBlocked, whose setters re-announce it.
 */
using MiteNia.Common.Cryptography;
using MiteNia.Common.Log;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Data.Enum;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace MiteNia.WPF.Paie.ViewModel
{
	/// <summary>
	/// Defines the <see cref="UserViewModel" />.
	/// </summary>
	internal class UserViewModel : ViewModelBase
	{
		#region Fields

		/// <summary>
		/// Defines the _user.
		/// </summary>
		private User _user;
		/// <summary>
		/// One row per company right shown in the dialog. Save iterates it, so it must be populated
		/// before saving.
		/// </summary>
		private ObservableCollection<CompanyRightViewModel> _rightList;
		private List<DSelectItem> _accessTypes;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the SaveCommand.
		/// </summary>
		public RelayCommand SaveCommand { get; set; }

		/// <summary>
		/// Gets the ResetCommand.
		/// </summary>
		public RelayCommand ResetCommand { get; set; }

		/// <summary>
		/// Gets the CancelCommand.
		/// </summary>
		public RelayCommand CancelCommand { get; set; }

		/// <summary>
		/// Gets the User.
		/// </summary>
		public User User { get { return _user; } }
		/// <summary>
		/// Rights are editable only for users who are neither admins nor blocked; for example, a
		/// blocked non-admin gives false.
		/// </summary>
		public bool IsRigthEnabled { get { return !IsAdmin && !IsBlocked; } }
		public List<DSelectItem> AccessTypes
		{
			get { return _accessTypes; }
			set
			{
				_accessTypes = value;
				RaisePropertyChanged(Reflect.GetPropertyName(this, p => AccessTypes), !HasChanged);
			}
		}



		public ObservableCollection<CompanyRightViewModel> RightList
		{
			get { return _rightList; }
			set
			{
				_rightList = value;
				RaisePropertyChanged(Reflect.GetPropertyName(this, p => RightList), true);
			}
		}


		/// <summary>
		/// Gets or sets the Id.
		/// </summary>
		public Guid Id
		{
			get { return _user.Id; }
			set
			{
				_user.Id = value;
				RaisePropertyChanged(Reflect.GetPropertyName(this, p => Id));
			}
		}

		/// <summary>
		/// Gets or sets the Name.
		/// </summary>
		public string Name
		{
			get { return _user.Name; }
			set
			{
				_user.Name = value;
				RaisePropertyChanged(Reflect.GetPropertyName(this, p => Name));
			}
		}

		/// <summary>
		/// Gets or sets the Function.
		/// </summary>
		public string Function
		{
			get { return _user.Function; }
			set
			{
				_user.Function = value;
				RaisePropertyChanged(Reflect.GetPropertyName(this, p => Function));
			}
		}

		/// <summary>
		/// Gets or sets the Phone.
		/// </summary>
		public string Phone
		{
			get { return _user.Phone; }
			set
			{
				_user.Phone = value;
				RaisePropertyChanged(Reflect.GetPropertyName(this, p => Phone));
			}
		}
		/// <summary>
		/// Gets or sets the Email.
		/// </summary>
		public string Email
		{
			get { return _user.Email; }
			set
			{
				_user.Email = value;
				RaisePropertyChanged(Reflect.GetPropertyName(this, p => Email));
			}
		}
		/// <summary>
		/// Gets or sets the Login.
		/// </summary>
		public string Login
		{
			get { return _user.Login; }
			set
			{
				_user.Login = value;
				RaisePropertyChanged(Reflect.GetPropertyName(this, p => Login));
			}
		}

		/// <summary>
		/// Gets or sets the Password.
		/// </summary>
		public string Password
		{
			get { return _user.Password; }
			set
			{
				_user.Password = value;
				RaisePropertyChanged(Reflect.GetPropertyName(this, p => Password));
			}
		}

		/// <summary>
		/// Gets or sets the Salt.
		/// </summary>
		public string Salt
		{
			get { return _user.Salt; }
			set
			{
				_user.Salt = value;
				RaisePropertyChanged(Reflect.GetPropertyName(this, p => Salt));
			}
		}
		public bool IsBlocked
		{
			get { return _user.IsBlocked; }
			set
			{
				_user.IsBlocked = value;
				RaisePropertyChanged(Reflect.GetPropertyName(this, p => IsBlocked));
				RaisePropertyChanged(Reflect.GetPropertyName(this, p => IsRigthEnabled));
			}
		}

		public bool IsAdmin
		{
			get { return _user.IsAdmin; }
			set
			{
				_user.IsAdmin = value;
				RaisePropertyChanged(Reflect.GetPropertyName(this, p => IsAdmin));
				RaisePropertyChanged(Reflect.GetPropertyName(this, p => IsRigthEnabled));
			}
		}
		#endregion

		#region Methods

		/// <summary>
		/// The Initialize.
		/// </summary>
		/// <param name="items">The items<see cref="Dictionary{string, object}"/>.</param>
		/// <returns>The <see cref="object"/>.</returns>
		public override object Initialize(Dictionary<string, object> items)
		{
			SaveCommand = new RelayCommand(Save);
			// Enabled only for users that already exist, that is, with a non-empty Id.
			ResetCommand = new RelayCommand(Reset, op => Id != Guid.Empty);
			if (Utility.Existe(AppContext.Items, "SelectedUser"))
			{
				// Replaces the default User from the constructor. This must happen before
				// LaodDataAsync, which loads rights for this user's Id.
				this._user = Utility.Get<User>(AppContext.Items, "SelectedUser");
				AppContext.Items.Remove("SelectedUser");
			}
			LaodDataAsync();
			return this;
		}

		private async void Reset(object obj)
		{
			try
			{
				// Hashes a fixed default password with the user's existing salt. Saving the whole
				// current User also stores any other unsaved field edits.
				User.Password = Hash.GenerateSHA256String("123456", User.Salt);
				await AppContext.Current.SaveUserAsync(_user);
				Utility.AlerteSuccess("✅ Votre operation a bien réussi");
			}
			catch (Exception ex)
			{
				Logger.TraceLog(Constant.Project, ex);
				Utility.AlerteError("⚠\uFE0F L'opération n'a pas réussi, contacter l'administrateur svp !!!");
			}
		}

		public async override void Save(object obj = null)
		{
			try
			{
				StartLoading();
				// A new user (empty Id) gets a salt from hashing login followed by email, then the
				// fixed default password hashed with that salt. Existing users keep their salt and
				// password.
				if (Id == Guid.Empty)
				{
					User.Salt = Hash.GenerateSHA256String(User.Login + User.Email);
					User.Password = Hash.GenerateSHA256String("123456", User.Salt);
				}
				// The user is saved before the rights because a new user's Id exists only on the
				// returned object, and each right needs it.
				var user = await AppContext.Current.SaveUserAsync(_user);
				foreach (var right in RightList)
				{
					right.UserId = user.Id;
					// The returned Id is copied back so the row stays linked to the stored right.
					right.Id = (await AppContext.Current.SaveCompanyRightAsync(right.Model)).Id;
				}
				// Reached only when every save succeeded; a failure leaves the dialog open with an
				// alert.
				CloseAction.Invoke();
				Utility.AlerteSuccess("💾 Vos informations ont été enregistrées avec succès.");
			}
			catch (Common.Exception.MiteNiaNonSaveException ex)
			{
				// The specific non-save exception is caught before the general one so it gets a
				// different message.
				Logger.TraceLog(Constant.Project, ex);
				Utility.AlerteError("⚠\uFE0F L'opération n'a pas réussi, contacter l'administrateur svp !!!");
			}
			catch (Exception ex)
			{
				Logger.TraceLog(Constant.Project, ex);
				Utility.AlerteError("🧑🏻\u200D💻 Un problème technique empêche actuellement le bon fonctionnement de votre application, Merci de contactez votre administrateur.");
			}
			// Outside the try so the loading state ends on both success and failure.
			EndLoading();
		}

		private async void LaodDataAsync()
		{
			try
			{
				// Option list mapping labels to the AccessTypeEnum values None, Read and Full.
				AccessTypes = new List<DSelectItem>()
				{
					new DSelectItem(){Text = "Pas d'accès", Value = (int)AccessTypeEnum.None},
					new DSelectItem(){Text = "Lecture", Value = (int)AccessTypeEnum.Read},
					new DSelectItem(){Text = "Complet", Value = (int)AccessTypeEnum.Full}
				};
				// For a new user Id is still empty, so rights are queried with Guid.Empty.
				var rights = await AppContext.Current.GetCompanyRightsAsync(userId: Id);
				var companys = await AppContext.Current.GetCompanysAsync();
				var val = rights.ConvertAll(a => new CompanyRightViewModel(a));
				foreach (var company in companys)
				{
					// Non-admins get a placeholder right for each company they lack, so every
					// company appears: with 3 companies and a right for 1, the list has 3 rows.
					// Admins only see the rights they already have.
					if(!IsAdmin && !rights.Any(a => a.CompanyId == company.Id))
					{
						val.Add(new CompanyRightViewModel { UserId = Id, Company = company, CompanyId = company.Id });
					}
				}
				RightList = new ObservableCollection<CompanyRightViewModel>(val);
				RaisePropertyChanged(Reflect.GetPropertyName(this, p => RightList), true);
			}
			catch (Exception ex)
			{
				Logger.TraceLog(Constant.Project, ex);
			}
		}
		#endregion

		public UserViewModel()
		{
			// A default User keeps the pass-through getters from dereferencing null until
			// Initialize may replace it.
			_user = new User();
		}

		public UserViewModel(User user)
		{
			// Wraps the caller's instance as is, so edits made here change that same object.
			_user = user;
		}
	}
}
