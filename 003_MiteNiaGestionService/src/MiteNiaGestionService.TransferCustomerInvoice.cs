/*
 * Turns a customer invoice into a customer credit ("have") with the same content. It first rejects
 * an invoice that already has a have. For the CustomerHave target it loads the invoice and its
 * items, creates a numbered have header, copies each item under it and marks the invoice
 * transferred, all in one ambient transaction. Audit entries record both the new have and the
 * transfer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Transactions;
using MiteNia.Common.Assembler;
using MiteNia.Common.Pattern;
using MiteNia.Gestion.Dal;
using MiteNia.Gestion.Dal.Dao;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;
using MiteNia.Gestion.Service.Interface;

namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService : IMiteNiaGestionService
    {


        /// <summary>
        /// TransferCustomerInvoice
        /// </summary>
        /// <param name="id"></param>
        /// <param name="target"></param>
        /// <param name="userId"></param>
        public async Task<List<string>> TransferCustomerInvoice(int id, ItemsEnum target, int userId)
        {
            // The last argument filters haves by invoice id, so any match means this invoice was
            // already transferred, and the first have's number is reported.
            var result = await _miteNiaGestionDalService.Instance.GetCustomerHavesAsync(null, null, null, null, null, null, null, id);
            if (result != null && result.List != null && result.List.Any())
            {
                throw new InvalidOperationException(
                    string.Format("L'opération n'est pas réussi, cette facture est déjà transferée en avoir N° {0}", result.List.First().Number));
            }

            if (target == ItemsEnum.CustomerHave)
            {
               var customer= await _miteNiaGestionDalService.Instance.GetCustomerInvoicesAsync(id);
                var customerInvoice= customer?.List.FirstOrDefault();
                var customerInvoiceItems = await _miteNiaGestionDalService.Instance.GetCustomerInvoiceItemsAsync(null, id);

                // Captured before the invoice changes, this serves as the "before" side of the
                // Transfer audit.
                var resultBefore = GenericAssembler.AssemblerToView<CustomerInvoice>(customerInvoice);
                resultBefore.Number = string.Empty;
                resultBefore.UserId = userId;

                // The header copies the invoice's fields, and InvoiceId links back to the invoice,
                // which is what the check at the top searches for.
                var dao = GenericAssembler.AssemblerToView<CustomerHaveDao>(customerInvoice);
                dao.InvoiceId = id;
                dao.Date = DateTime.Today;
               
                dao.IsValidated = false;
                dao.Status = false;


                // The reference number is obtained before the transaction scope opens.
                dao.Number = await GetReference(ItemsEnum.CustomerHave, customerInvoice.ExerciceId);

                // Async flow lets the ambient transaction follow the awaits; disposing without
                // Complete rolls back the header, the items and the invoice update.
                using (var scope = new TransactionScope(TransactionScopeAsyncFlowOption.Enabled))
                {
                    await _miteNiaGestionDalService.Instance.CreateCustomerHaveAsync(dao);

                    var bonReception = GenericAssembler.AssemblerToView<CustomerHave>(dao);
                    bonReception.UserId = userId;
                    await AddAudit("Add", null, bonReception);


                    if (customerInvoiceItems != null && customerInvoiceItems.Any())
                        foreach (var customerInvoiceItem in customerInvoiceItems)
                        {
                            var daoBrItem = GenericAssembler.AssemblerToView<CustomerHaveItemDao>(customerInvoiceItem);

                            // Each item is attached through dao.Id, which is read after the header
                            // has been created.
                            daoBrItem.HaveId = dao.Id;
                      
                            await _miteNiaGestionDalService.Instance.CreateCustomerHaveItemAsync(daoBrItem);
                        }

                    customerInvoice.IsTransferred = true;
                    // A fresh Etag marks the invoice row as changed.
                    customerInvoice.Etag= Guid.NewGuid();
                    await _miteNiaGestionDalService.Instance.UpdateCustomerInvoiceAsync(customerInvoice);
                    scope.Complete();
                }

                var customerInvoiceAfter = GenericAssembler.AssemblerToView<CustomerInvoice>(customerInvoice);
                // The after image carries the have's number in place of the invoice's.
                customerInvoiceAfter.Number = dao.Number;
                customerInvoiceAfter.UserId = userId;
                await AddAudit("Transfer", resultBefore, customerInvoiceAfter);

               
                // The first element is the user message and the second is the new have id as text.
                return new List<string>() { string.Format("La Facture N° {0} est bien transferée en Avoir N° {1}", customerInvoice.Number, dao.Number), string.Format("{0}", dao.Id) };
            }
            // Any other target does nothing beyond the duplicate check.
            return null;

        }


    }
}
