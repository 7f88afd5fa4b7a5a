// Members of MiteNiaGestionService cut out of MiteNiaGestionService.cs: each is another name for a member
// that stands in another piece; left out of the build (see the .csproj).
//   SaveAddressAsync -> another name for AddAddressAsync (MiteNiaGestionService.AddressesContacts.cs, create or update with audit); this copy stamps Operation/DateCreated/DateModified members the address lacks
//   DeleteAddressesAsync -> another name for DeleteAddresssAsync (MiteNiaGestionService.AddressContactAndCreditNoteLineDeletes.cs, deletes each address and audits it); this copy passes the whole list to the one-id data-layer delete
namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService
    {
		public async Task<ServiceMessage<Address>> SaveAddressAsync(Address address)
		{
			ServiceMessage<Address> message = new ServiceMessage<Address>();
			try
			{
				Initialize();
				message.IsOperationSuccess = true;
				address.Operation = address.Id == 0 ? OperationType.INSERT : OperationType.UPDATE;
				if (address.Operation == OperationType.INSERT)
				{
					address.DateCreated = address.DateModified = DateTime.Now;
					address.Id = (await _miteNiaGestionDalService.Instance.CreateAddressAsync(Assembler.Assembler.ToAddressDao(address))).Id;
				}
				else
				{
					var oldValue = ToAddress((await _miteNiaGestionDalService.Instance.GetAddressesAsync(id: address.Id)).First());
					address.DateModified = DateTime.Now;
					await _miteNiaGestionDalService.Instance.UpdateAddressAsync(Assembler.Assembler.ToAddressDao(address));
					AddAudit("ADR_EDIT", oldValue, address);

				}
				message.List = new List<Address>() { address };
			}
			catch (Exception ex)
			{
				Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
				message.IsOperationSuccess = false;
				message.ErrorMessage = ex.Message;
			}
			return message;
		}
		public async Task<ServiceMessage<Address>> DeleteAddressesAsync(List<int> ids, int? userId)
		{
			ServiceMessage<Address> message = new ServiceMessage<Address>();
			try
			{
				message.IsOperationSuccess = true;
				await _miteNiaGestionDalService.Instance.DeleteAddressAsync(ids);
			}
			catch (Exception ex)
			{
				Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
				message.IsOperationSuccess = false;
				message.ErrorMessage = ex.Message;
			}
			return message;
		}
    }
}
