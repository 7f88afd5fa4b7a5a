// Copies of members of MiteNiaGestionService cut out of MiteNiaGestionService.SaveReceiptLineAndProduct.cs because the member
// stands in another piece (the kept copy); left out of the build (see the .csproj).
//   SaveProductPriceAsync -> kept in MiteNiaGestionService.Product.cs
namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService
    {
        public async Task<ServiceMessage<ProductPrice>> SaveProductPriceAsync(ProductPrice productPrice)
        {
            var msg = new ServiceMessage<ProductPrice>();
            try
            {
                msg.List = new List<ProductPrice> { productPrice };
            }
            catch (System.Exception ex)
            {
                Logger.TraceLog(LProjectEnum.MiteNia_Gestion_Service, ex);
                msg.IsOperationSuccess = false;
                msg.ErrorMessage = ex.Message;
            }
            return msg;
        }
    }
}
