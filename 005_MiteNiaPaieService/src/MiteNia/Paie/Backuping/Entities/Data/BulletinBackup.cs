/*
 * Extends an employee bulletin with its bulletin payment, exposed as a data member for backup
 * entities.
 */
using MiteNia.Paie.Service.Data;
using System.Runtime.Serialization;

namespace MiteNia.Paie.Backuping.Entities.Data
{
    public class BulletinBackup: EmployeeBulletin
    {
        [DataMember]
        public BulletinPayment BulletinPayment { get; set; }
    }
}
