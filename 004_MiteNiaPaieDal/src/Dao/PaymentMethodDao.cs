/*
 * Payment method record that pairs a Guid identifier with its name.
 */
using MiteNia.Paie.Dal.Interface;
using System;

namespace MiteNia.Paie.Dal.Dao
{
    public class PaymentMethodDao
    {
        public Guid Id { get; set; }

        public string Name { get; set; }
    }
}
