/*
 * Guid-keyed attachment tied to a document by the pair ItemTypeId and ItemId, which together
 * identify it.
 */
using System;
using MiteNia.Gestion.Dal.Dao.Enum;

namespace MiteNia.Gestion.Dal.Dao
{
    public class ItemAttachDao
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Extension { get; set; }
        public DateTime Date { get; set; }
        public ItemsEnumDao ItemTypeId { get; set; }
        public int ItemId { get; set; }
    }
}
