/*
 * Holds one address row as settable properties, with a typed address kind and two nullable owner
 * keys.
 */
using MiteNia.Gestion.Dal.Dao.Enum;

namespace MiteNia.Gestion.Dal.Dao
{
    public class AddressDao
    {
        public int Id { get; set; }
        public string AdresseLine1 { get; set; }
        public string AdresseLine2 { get; set; }
        public string Zip { get; set; }
        public string City { get; set; }
        public string Country { get; set; }
        public AddressTypeEnumDao TypeId { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// Either owner key may be null; nothing here requires one of them to be set.
        /// </summary>
        public int? CustomerId { get; set; }
        public int? SupplierId { get; set; }
    }
}
