using System;
using System.Runtime.Serialization;

namespace MiteNia.Gestion.Service.Data
{
	/// <summary>
	/// Message de retour de l'enregistrement
	/// </summary>
	[DataContract]
	public class FileTransferResponse
	{
		/// <summary>
		/// Nom de fichier
		/// </summary>
		[DataMember]
		public string FileName { get; set; }
		/// <summary>
		/// Date d'enregistrement
		/// </summary>
		[DataMember]
		public DateTime CreateAt { get; set; }
		/// <summary>
		/// Message de retour
		/// </summary>
		[DataMember]
		public string Message { get; set; }
		/// <summary>
		/// Status du retrour
		/// </summary>
		[DataMember]
		public string ResponseStatus { get; set; }
	}
}
