/*
 * Plain property holder for one audit row; Type is a string and TypeId a separate integer, and the
 * class links them in no way.
 */
using System;

namespace MiteNia.Gestion.Dal.Dao
{
    public class AuditDao
    {
        public int Id { get; set; }
        public string Type { get; set; }
        public int TypeId { get; set; }
        public string Action { get; set; }
        public DateTime Date { get; set; }
        public int UserId { get; set; }
        public string UserName { get; set; }
        public string Content { get; set; }
    }
}
