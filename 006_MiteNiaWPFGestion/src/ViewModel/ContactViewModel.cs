/*
 * Wraps a Contact for editing and exposes each field as a notifying property that reads and writes
 * the wrapped model directly. Mobile, Fax and Phone carry Phone validation attributes and Email
 * carries an EmailAddress attribute, each with its own message. TitleId treats -1 as a request
 * rather than a value: it triggers a callback taken from AppContext.Items under
 * "UpdateContactTitles", and -1 is never stored on the contact. The parameterless constructor
 * creates an empty Contact, and the other wraps the given one, which every property then
 * dereferences.
 */
using System;
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;
using System.Windows.Controls;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using MiteNia.Common.Util;

namespace MiteNia.WPF.Gestion.ViewModel
{
	public class ContactViewModel : ViewModelBase
	{
		public RelayCommand NewCommand { get; set; }
		public RelayCommand AddCommand { get; set; }
		public RelayCommand EditCommand { get; set; }
		
		#region Custom Properties
		private Contact _contact;

		/// <summary>
		/// Holds the last TitleId value the setter saw. It starts at 0, so the first -1 always
		/// counts as a change.
		/// </summary>
		private int? oldValue = 0;

		public Contact Contact
		{
			get
			{
				return _contact;
			}
			set
			{
				_contact = value;
				RaisePropertyChanged("Contact");
			}
		}

		public int Id
		{
			get
			{
				return _contact.Id;
			}
			set
			{
				_contact.Id = value;
				RaisePropertyChanged("Id");
			}
		}

		public int? TitleId
		{
			get
			{
				return _contact.TitleId;
			}
			set
			{
				// A repeated -1 is ignored until a different non-zero value resets oldValue. For
				// example, the sequence -1, -1 fires the callback once, while -1, 3, -1 fires it
				// twice.
				if (value == -1 && oldValue != value)
				{
					oldValue = value;
					if (callback == null)
					{
						// The callback is removed from AppContext.Items once it is fetched, so it
						// is cached in this instance and later instances won't find it there.
						if (Utility.Existe(AppContext.Items, "UpdateContactTitles"))
						{
							callback = (Action<object>)AppContext.Items["UpdateContactTitles"];
							AppContext.Items.Remove("UpdateContactTitles");
						}
					}

					callback(null);
				}
				else if (value != 0)
				{
					oldValue = value;
					_contact.TitleId = value;
					RaisePropertyChanged("TitleId");
				}
			}
		}

		public string Name
		{
			get
			{
				return _contact.Name;
			}
			set
			{
				_contact.Name = value;
				RaisePropertyChanged("Name");
			}
		}

		public string Function
		{
			get
			{
				return _contact.Function;
			}
			set
			{
				_contact.Function = value;
				RaisePropertyChanged("Function");
			}
		}

		[Phone(ErrorMessage = "Le Tél mobile est invalide.")]
		public string Mobile
		{
			get
			{
				return _contact.Mobile;
			}
			set
			{
				_contact.Mobile = value;
				RaisePropertyChanged("Mobile");
			}
		}

		[EmailAddress(ErrorMessage = "Adresse email invalide.")]
		public string Email
		{
			get
			{
				return _contact.Email;
			}
			set
			{
				_contact.Email = value;
				RaisePropertyChanged("Email");
			}
		}

		public int? CustomerId
		{
			get
			{
				return _contact.CustomerId;
			}
			set
			{
				_contact.CustomerId = value;
				RaisePropertyChanged("CustomerId");
			}
		}

		public int? SupplierId
		{
			get
			{
				return _contact.SupplierId;
			}
			set
			{
				_contact.SupplierId = value;
				RaisePropertyChanged("SupplierId");
			}
		}

		[Phone(ErrorMessage = "Le Fax est invalide.")]
		public string Fax
		{
			get
			{
				return _contact.Fax;
			}
			set
			{
				_contact.Fax = value;
				RaisePropertyChanged("Fax");
			}
		}

		[Phone(ErrorMessage = "Le Tél est invalide.")]
		public string Phone
		{
			get
			{
				return _contact.Phone;
			}
			set
			{
				_contact.Phone = value;
				RaisePropertyChanged("Phone");
			}
		}

		#endregion

		public override object Initialize(Dictionary<string, object> items)
		{
			return this;
		}

		public ContactViewModel()
		{
			_contact = new Contact();
		}

		public ContactViewModel(Contact contact)
		{
			_contact = contact;
		}

	}
}
