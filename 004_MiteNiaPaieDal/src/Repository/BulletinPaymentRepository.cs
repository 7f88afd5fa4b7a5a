/*
 * Dapper repository for bulletin payments. Writes go through a narrowed Map. The list query builds
 * each payment from one row, attaching its employee, bank and payment method through four-way
 * Dapper multi-mapping.
 */
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal.Repository.Interfaces;
using System;
using System.Collections.Generic;
using Dapper;
using System.Data;
using System.Threading.Tasks;
using MiteNia.Common.Pattern;
using System.Linq;

namespace MiteNia.Paie.Dal.Repository
{
    public class BulletinPaymentRepository : Repository<BulletinPaymentDao>, IBulletinPaymentRepository
    {
        public BulletinPaymentRepository(string connectionString) : base(connectionString)
        {
            TableName = "smp_bulletin_payment";
            CreateSoredProcedure = "ps_smp_bulletin_payment_i";
            UpdateSoredProcedure = "ps_smp_bulletin_payment_u";
            SelectSoredProcedure = "ps_smp_bulletin_payment_s";
            DeleteSoredProcedure = "ps_smp_bulletin_payment_d";
        }

        /// <summary>
        /// Only the payment's own columns are sent on create and update; Bank, PaymentMethod and
        /// Employee are filled by the reads only.
        /// </summary>
        public override object Map(BulletinPaymentDao item)
        {
            return new
            {
                item.Id,
                item.BulletinId,
                item.BankId,
                item.PaymentMethodId,
                item.Agency,
                item.Account,
                item.Amount,
                item.Date
            };
        }



        /// <summary>
        /// Four filters are sent as named parameters. Order is an integer passed through untouched,
        /// and its effect is decided by the procedure. All four must be supplied positionally,
        /// although each may be null.
        /// </summary>
        public async Task<List<BulletinPaymentDao>> GetAllAsync(Guid? periodId, Guid? methodId , int? paymentTypeId , int? order)
        {
            using (var db = Connection)
            {

                // With splitOn "Id", Dapper cuts each row at every later column named Id. The row
                // must list the payment columns, then employee, bank and payment method, each
                // group starting with its own Id column, in exactly that order.
                return (await db.QueryAsync<BulletinPaymentDao, EmployeeDao,BankDao, PaymentMethodDao, BulletinPaymentDao>(
                    SelectSoredProcedure,
                    (payment, employee,bank,method) =>
                    { payment.Employee = employee;
                        payment.Bank = bank;
                        payment.PaymentMethod = method;
                        // The lambda runs once per row, so every payment in the list gets its own
                        // employee, bank and method instances.
                        return payment; },
                           new
                           {
                               PeriodId = periodId,
                               MethodId =  methodId,
                               PaymentTypeId  =  paymentTypeId,
                               Order = order
                           },
                    splitOn: "Id",
                    commandType: CommandType.StoredProcedure
                       )).ToList();
            }
        }

    }
}
