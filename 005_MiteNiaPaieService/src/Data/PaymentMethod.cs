/*
 * Serializable payment method key and name; Employee.PaymentMethodName reads this Name.
 */
using System;
using System.Runtime.Serialization;

namespace MiteNia.Paie.Service.Data
{
    [DataContract]
    public class PaymentMethod
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string Name { get; set; }
    }
}
