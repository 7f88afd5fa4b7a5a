/*
 * Guid-keyed attachment tied directly to one product by ProductId, with name, extension and date.
 */
using System;

namespace MiteNia.Gestion.Dal.Dao
{
    public class ProductAttachDao
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Extension { get; set; }
        public DateTime Date { get; set; }
        public int ProductId { get; set; }
    }
}
