// Members of MiteNiaGestionService cut out of MiteNiaGestionService.ProductPriceSupplierWarehouse.cs: each is another name for a member
// that stands in another piece; left out of the build (see the .csproj).
//   SetQuotationAsync -> MiteNiaGestionService.SaveQuotation.cs (SaveQuotationAsync; this copy also archives the quotation file through a ProjectFileStore and a GetNextCodification numbering that exist nowhere)
namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService
    {
        /// <summary>
        /// Permet de creer ou de modifier un devis.
        /// </summary>
        /// <param name="quotation"></param>
        /// <returns></returns>
        public async Task<ServiceMessage<Quotation>> SetQuotationAsync(Quotation quotation)
        {
            var serviceMessage = new ServiceMessage<Quotation>();

            try
            {
                this.Initialize();
                serviceMessage.IsOperationSuccess = true;

                // RequiresNew opens a separate transaction even if the caller already has one, so
                // the numbering, insert and audit commit or roll back on their own.
                using (var transactionScope = new TransactionScope(TransactionScopeOption.RequiresNew, new TransactionOptions { IsolationLevel = IsolationLevel.ReadCommitted }))
                {
                    // Creation
                    if (quotation.Id == 0)
                    {
                        // The sequence is keyed on the year of the quotation date, not the current
                        // date, so a quotation dated 31 December gets a number from that year's
                        // series.
                        var quotationCodification = await this._miteNiaGestionDalService.Instance.GetNextCodification(quotation.Date.Year, "QUOTATION");
                        quotation.Codification = quotationCodification;
                                          
                        var newQuotationDao = await this._miteNiaGestionDalService.Instance.CreateQuotationAsync(Assembler.Assembler.ToQuotationMasterDao(quotation));

                        quotation.Id = newQuotationDao.Id;

                        // An empty Quotation is passed as the previous state here, while the other
                        // Set methods pass null on creation.
                        await this.AddAudit("QuotationAdd", new Quotation(), quotation);
                    }
                    // Mise a jour
                    else
                    {
                        var serviceMessageGetQuotation = await this.GetQuotationsAsync(quotation.Id);

                        var originalQuotation = serviceMessageGetQuotation?.List?.FirstOrDefault();

                        await this._miteNiaGestionDalService.Instance.UpdateQuotationAsync(Assembler.Assembler.ToQuotationMasterDao(quotation));

                        await this.AddAudit("QuotationUpdate", originalQuotation, quotation);
                    }

                    // The archive name is checked before Complete so that a codification unusable
                    // as a file name throws inside the scope, which rolls back the new number, the
                    // insert or update and the audit entry together.
                    var archiveFileName = GetArchiveFileName(quotation.Codification);

                    // on valide le tout
                    transactionScope.Complete();

                    // Création de l'archive
                    string rootPath = @"C:\Users\jdoe\Documents\mitenia\ticket";
                    string fileName = "work-in-progress.dat";
                    string prefix = "tmpfile_";
                    // The quotation bytes are written under a fixed file name in a shared folder,
                    // so two calls running at once on this multi-concurrency session write to the
                    // same file.
                    ProjectFileStore.SetBytes(rootPath, fileName, quotation.QuotationBytes, prefix);
                    // The archive is built after the transaction has been completed, so a failure
                    // from here on is reported to the caller while the quotation row and its
                    // codification stay saved.
                    ProjectFileStore.CreateArchive(rootPath, archiveFileName);
                    await ProjectFileStore.CommitFileAsync(archiveFileName, quotation.Codification);
                    // Both the archive and the temporary data file are listed here, so the working
                    // folder is emptied only when every earlier step succeeded; an exception above
                    // leaves them in place.
                    ProjectFileStore.DeleteProjectFiles(rootPath, new[] { archiveFileName, fileName });
                }

                serviceMessage.List = new List<Quotation> { quotation };
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);

                serviceMessage.IsOperationSuccess = false;
                serviceMessage.ErrorMessage = ex.Message;
            }

            return serviceMessage;
        }
    }
}
