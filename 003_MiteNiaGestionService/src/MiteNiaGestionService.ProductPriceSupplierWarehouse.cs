/*
 * Creates or updates a price, supplier or warehouse through the data-access service, records an
 * audit entry, and returns the entity wrapped in a ServiceMessage. An Id of zero selects creation;
 * any other Id first reads the stored version so the audit can pair the old and new states before
 * the update is written. Each public method calls Initialize before touching the data-access
 * instance. Exceptions are logged and turned into a failed message carrying the exception text,
 * never rethrown. A private helper turns a codification into an archive file name and rejects any
 * value that is not a bare file name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Transactions;

using MiteNia.Common.Communication;
using MiteNia.Common.Log;
using MiteNia.Common.Pattern;
using MiteNia.Common.Utilities;
using MiteNia.Gestion.Dal;
using MiteNia.Gestion.Dal.Dao;
using MiteNia.Gestion.Service.Assembler;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Interface;
using System.ServiceModel;

namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService : IMiteNiaGestionService
    {
        /// <summary>
        /// Cree ou met a jour un prix.
        /// </summary>
        /// <param name="productPrice"></param>
        /// <returns></returns>
        public async Task<ServiceMessage<ProductPrice>> SetPriceAsync(ProductPrice productPrice)
        {
            // Created before the try so the catch block can mark it failed and the method always
            // returns a message instead of throwing.
            var serviceMessage = new ServiceMessage<ProductPrice>();

            try
            {
                this.Initialize();
                // Set to true before any work; only the catch resets it, so a failure in the audit
                // step also reports failure even when the create or update has already run.
                serviceMessage.IsOperationSuccess = true;

                // Creation
                if (productPrice.Id == 0)
                {
                    // The assembler converts the service object into the DAO shape expected by the
                    // data layer.
                    var newDao = await this._miteNiaGestionDalService.Instance.CreateProductPriceAsync(Assembler.Assembler.ToProductPriceDao(productPrice));

                    // The store-generated Id is copied back onto the caller's object, so both the
                    // audit entry and the returned list carry it.
                    productPrice.Id = newDao.Id;

                    // A null previous value is what distinguishes an addition from an update in
                    // the audit call.
                    await this.AddAudit("PriceAdd", null, productPrice);
                }
                // Mise a jour
                else
                {
                    // Read before the update so the audit captures the state as it was, not as it
                    // becomes.
                    var serviceMessageGetPrice = await this.GetProductPricesAsync(productPrice.Id);

                    // The null-conditional chain yields null when the message, its list or the
                    // first element is missing, and the update still goes ahead.
                    var originalPrice = serviceMessageGetPrice?.List?.FirstOrDefault();

                    await this._miteNiaGestionDalService.Instance.UpdateProductPriceAsync(Assembler.Assembler.ToProductPriceDao(productPrice));

                    await this.AddAudit("PriceUpdate", originalPrice, productPrice);
                }

                // The list always holds exactly the object passed in, now with its Id set.
                serviceMessage.List = new List<ProductPrice> { productPrice };
            }
            catch (Exception ex)
            {
                // The exception is logged under the service project before being summarised for
                // the caller.
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);

                serviceMessage.IsOperationSuccess = false;
                // Only the exception message reaches the caller, not the stack trace.
                serviceMessage.ErrorMessage = ex.Message;
            }

            return serviceMessage;
        }

        /// <summary>
        /// Cree ou met a jour un fournisseur.
        /// </summary>
        /// <param name="productSupplier"></param>
        /// <returns></returns>
        public async Task<ServiceMessage<ProductSupplier>> SetSupplierAsync(ProductSupplier productSupplier)
        {
            var serviceMessage = new ServiceMessage<ProductSupplier>();

            try
            {
                this.Initialize();
                serviceMessage.IsOperationSuccess = true;

                // Creation
                if (productSupplier.Id == 0)
                {
                    // Same create flow as for prices: the returned DAO supplies the new Id.
                    var newDao = await this._miteNiaGestionDalService.Instance.CreateProductSupplierAsync(Assembler.Assembler.ToProductSupplierDao(productSupplier));

                    productSupplier.Id = newDao.Id;

                    await this.AddAudit("SupplierAdd", null, productSupplier);
                }
                // Mise a jour
                else
                {
                    // The supplier's stored state is fetched by Id for the SupplierUpdate audit
                    // entry.
                    var serviceMessageGetSupplier = await this.GetProductSuppliersAsync(productSupplier.Id);

                    var originalSupplier = serviceMessageGetSupplier?.List?.FirstOrDefault();

                    await this._miteNiaGestionDalService.Instance.UpdateProductSupplierAsync(Assembler.Assembler.ToProductSupplierDao(productSupplier));

                    await this.AddAudit("SupplierUpdate", originalSupplier, productSupplier);
                }

                serviceMessage.List = new List<ProductSupplier> { productSupplier };
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);

                serviceMessage.IsOperationSuccess = false;
                serviceMessage.ErrorMessage = ex.Message;
            }

            return serviceMessage;
        }

        /// <summary>
        /// Cree ou met a jour un entrepot.
        /// </summary>
        /// <param name="productWarehouse"></param>
        /// <returns></returns>
        public async Task<ServiceMessage<ProductWarehouse>> SetWarehouseAsync(ProductWarehouse productWarehouse)
        {
            var serviceMessage = new ServiceMessage<ProductWarehouse>();

            try
            {
                this.Initialize();
                serviceMessage.IsOperationSuccess = true;

                // Creation
                if (productWarehouse.Id == 0)
                {
                    // Same create-then-audit flow, here for warehouses.
                    var newDao = await this._miteNiaGestionDalService.Instance.CreateProductWarehouseAsync(MiteNia.Gestion.Service.Assembler.Assembler.ToProductWarehouseDao(productWarehouse));

                    productWarehouse.Id = newDao.Id;

                    await this.AddAudit("WarehouseAdd", null, productWarehouse);
                }
                // Mise a jour
                else
                {
                    // The warehouse's previous state feeds the WarehouseUpdate audit entry.
                    var serviceMessageGetWarehouse = await this.GetProductWarehousesAsync(productWarehouse.Id);

                    var originalWarehouse = serviceMessageGetWarehouse?.List?.FirstOrDefault();

                    await this._miteNiaGestionDalService.Instance.UpdateProductWarehouseAsync(Assembler.Assembler.ToProductWarehouseDao(productWarehouse));

                    await this.AddAudit("WarehouseUpdate", originalWarehouse, productWarehouse);
                }

                serviceMessage.List = new List<ProductWarehouse> { productWarehouse };
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);

                serviceMessage.IsOperationSuccess = false;
                serviceMessage.ErrorMessage = ex.Message;
            }

            return serviceMessage;
        }

        /// <summary>
        /// Construit le nom du fichier d'archive d'un devis a partir de sa codification.
        /// </summary>
        /// <param name="codification"></param>
        /// <returns></returns>
        private static string GetArchiveFileName(string codification)
        {
            // For example, codification ABC12 gives ABC12.sm.
            var archiveFileName = codification + ".sm";

            // The first test rejects characters not allowed in file names; the second rejects
            // anything with a directory part, e.g. sub/ABC12 becomes sub/ABC12.sm, whose
            // GetFileName is ABC12.sm, so the two differ.
            if (archiveFileName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || Path.GetFileName(archiveFileName) != archiveFileName)
            {
                // Thrown to the caller; the exception names the codification parameter.
                throw new ArgumentException("Codification invalide pour un nom de fichier.", nameof(codification));
            }

            return archiveFileName;
        }

    }
}
