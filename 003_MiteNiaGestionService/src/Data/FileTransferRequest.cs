using System.Runtime.Serialization;

namespace MiteNia.Gestion.Service.Data
{
	/// <summary>
	/// Fichier en cours de tansfert
	/// </summary>
	[DataContract]
	public class FileTransferRequest
	{
		/// <summary>
		/// Dossier
		/// </summary>
		[DataMember]
		public string Folder { get; set; }
		/// <summary>
		/// NAme fichier
		/// </summary>
		[DataMember]
		public string FileName { get; set; }
		/// <summary>
		/// Le contenu du fichier
		/// </summary>
		[DataMember]
		public byte[] Content { get; set; }
	}
}
