/*
 * Data contract for one audit entry: who acted, when, the action and type, and its detail items.
 */
using MiteNia.Common.Util;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MiteNia.Gestion.Service.Data
{
    [DataContract]
    public class Audit
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public int TypeId { get; set; }

        [DataMember]
        public string Type { get; set; }

        [DataMember]
        public string Action { get; set; }

        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public DateTime Date { get; set; }

        [DataMember]
        public int UserId { get; set; }

        /// <summary>
        /// Content has no [DataMember], so it is left out of serialization and never crosses the
        /// service boundary.
        /// </summary>
        public string Content { get; set; }

        [DataMember]
        public List<AuditItem> Items { get; set; }
    }
}
