/*
 * Abstract base for search inputs: optional id, keyword and paging.
 */
using System.Runtime.Serialization;

namespace MiteNia.Gestion.Service.Inputs
{
    [DataContract]
    public abstract class SearchCriteriaBase
    {
        [DataMember]
        public int? Id { get; set; }

        [DataMember]
        public string Keyword { get; set; }

        /// <summary>
        /// Initializers run in the constructor, and DataContractSerializer does not call
        /// constructors, so these defaults (user 1, page 1, size 200) hold only for objects built
        /// in code.
        /// </summary>
        [DataMember]
        public int? UserId { get; set; } = 1;

        [DataMember]
        public int Page { get; set; } = 1;

        [DataMember]
        public int Size { get; set; } = 200;
    }
}
