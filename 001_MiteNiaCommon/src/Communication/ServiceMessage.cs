/*
 * Serializable service response: a success flag, an error message, the returned items as a list of
 * T, and optional paging data.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace MiteNia.Common.Communication
{
    [DataContract]
    public sealed class ServiceMessage<T>
    {
        [DataMember]
        public bool IsOperationSuccess { get; set; }
        [DataMember]
        public string ErrorMessage { get; set; }

        [DataMember]
        public List<T> List { get; set; }

        [DataMember]
        public Pagination Pagination { get; set; }

    }
}
