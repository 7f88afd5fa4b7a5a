/*
 * Data-contract reply with no payload: only a success flag, an error message text and a Pagination
 * value.
 */
using System.Runtime.Serialization;

namespace MiteNia.Common.Communication
{
    [DataContract]
    public class EmptyServiceMessage
    {
        [DataMember]
        public bool IsOperationSuccess { get; set; }
        [DataMember]
        public string ErrorMessage { get; set; }
        [DataMember]
        public Pagination Pagination { get; set; }
    }
}
