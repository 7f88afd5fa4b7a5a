// Copies of members of MiteNiaGestionService cut out of MiteNiaGestionService.SaveCustomerInvoice.cs because the member
// stands in another piece (the kept copy); left out of the build (see the .csproj).
//   SaveCustomerInvoiceItemAsync -> kept in MiteNiaGestionService.CustomerInvoice.cs
namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService
    {
        /// <summary>
        /// Id 0 inserts the line and audits it as ItemAdd with no old value. Any other Id reads the
        /// current line, updates it, and audits the change as ItemUpdate.
        /// </summary>
        public async Task<ServiceMessage<CustomerInvoiceItem>> SaveCustomerInvoiceItemAsync(CustomerInvoiceItem customerInvoiceItem)
        {
            var result = new ServiceMessage<CustomerInvoiceItem>();

            try
            {
                //requirement
                Initialize();
                result.IsOperationSuccess = true;

                #region [ Create ]
                if (customerInvoiceItem.Id == 0)
                {
                    customerInvoiceItem.Id = (await _miteNiaGestionDalService.Instance.CreateCustomerInvoiceItemAsync(Assembler.Assembler.ToCustomerInvoiceItemDao(customerInvoiceItem))).Id;
                    await AddAudit(LogType.ItemAdd.ToString(), null, customerInvoiceItem);
                }
                #endregion

                #region [ Update ]
                else
                {
                    // The line is read before the update so the audit keeps its previous state.
                    // Thanks to the null-conditional operators, a failed or empty lookup yields a
                    // null old value instead of throwing.
                    var Old = (await GetCustomerInvoiceItemsAsync(customerInvoiceItem.Id))?.List?.FirstOrDefault();

                    await _miteNiaGestionDalService.Instance.UpdateCustomerInvoiceItemAsync(Assembler.Assembler.ToCustomerInvoiceItemDao(customerInvoiceItem));
                    await AddAudit(LogType.ItemUpdate.ToString(), Old, customerInvoiceItem);

                }
                #endregion

                // The returned list holds the caller's own object, which carries the new Id after
                // a create.
                result.List = new List<CustomerInvoiceItem>() { customerInvoiceItem };
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.Service, ex);
                result.IsOperationSuccess = false;
                result.ErrorMessage = ex.Message;
            }

            return result;
        }
    }
}
