namespace MiteNia.WPF.Paie.Resources {
    using System;
    
    
    /// <summary>
    ///   Une classe de ressource fortement typée destinée, entre autres, à la consultation des chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Main {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Main() {
        }
        /// <summary>
        ///   Retourne l'instance ResourceManager du cache, utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MiteNia.WPF.Paie.Resources.Main", typeof(Main).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Remplace la propriété CurrentUICulture du thread actuel pour toutes
        ///   les recherches de ressources à l'aide de cette classe de ressource fortement typée.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Action.
        /// </summary>
        public static string ActionTitleLabel {
            get {
                return ResourceManager.GetString("ActionTitleLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Voulez vous sauvegardez les modifications ?.
        /// </summary>
        public static string AskToSaveMessage {
            get {
                return ResourceManager.GetString("AskToSaveMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Facturation.
        /// </summary>
        public static string BillingTitleLabel {
            get {
                return ResourceManager.GetString("BillingTitleLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Factures.
        /// </summary>
        public static string billMenuItemLabel {
            get {
                return ResourceManager.GetString("billMenuItemLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ajouter.
        /// </summary>
        public static string BtnAddLabel {
            get {
                return ResourceManager.GetString("BtnAddLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Quitter.
        /// </summary>
        public static string BtnCloseLabel {
            get {
                return ResourceManager.GetString("BtnCloseLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Supprimer.
        /// </summary>
        public static string BtnDeleteLabel {
            get {
                return ResourceManager.GetString("BtnDeleteLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Modifier.
        /// </summary>
        public static string BtnEditLabel {
            get {
                return ResourceManager.GetString("BtnEditLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Articles.
        /// </summary>
        public static string btnItemsLabel {
            get {
                return ResourceManager.GetString("btnItemsLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Email.
        /// </summary>
        public static string BtnMailLabel {
            get {
                return ResourceManager.GetString("BtnMailLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Nouveau.
        /// </summary>
        public static string BtnNewLabel {
            get {
                return ResourceManager.GetString("BtnNewLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Statistiques.
        /// </summary>
        public static string BtnNotifLabel {
            get {
                return ResourceManager.GetString("BtnNotifLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Payement.
        /// </summary>
        public static string btnPayLabel {
            get {
                return ResourceManager.GetString("btnPayLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Aperçu.
        /// </summary>
        public static string BtnPreviewLabel {
            get {
                return ResourceManager.GetString("BtnPreviewLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Imprimer.
        /// </summary>
        public static string BtnPrintLabel {
            get {
                return ResourceManager.GetString("BtnPrintLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Enregistrer.
        /// </summary>
        public static string BtnSaveLabel {
            get {
                return ResourceManager.GetString("BtnSaveLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Statistiques.
        /// </summary>
        public static string BtnStatsLabel {
            get {
                return ResourceManager.GetString("BtnStatsLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Informations de connection.
        /// </summary>
        public static string CompanyInfosMenuItemLabel {
            get {
                return ResourceManager.GetString("CompanyInfosMenuItemLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Information sur la société.
        /// </summary>
        public static string CompanyProfileTabTitle {
            get {
                return ResourceManager.GetString("CompanyProfileTabTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Clients.
        /// </summary>
        public static string CustomersMenuItemLabel {
            get {
                return ResourceManager.GetString("CustomersMenuItemLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Client.
        /// </summary>
        public static string CustomerTitleLabel {
            get {
                return ResourceManager.GetString("CustomerTitleLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Bons de livraison.
        /// </summary>
        public static string DelveryMenuItemLabel {
            get {
                return ResourceManager.GetString("DelveryMenuItemLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Edition.
        /// </summary>
        public static string EditionMenuItemLabel {
            get {
                return ResourceManager.GetString("EditionMenuItemLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Edition.
        /// </summary>
        public static string EditTitleLabel {
            get {
                return ResourceManager.GetString("EditTitleLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Personnel.
        /// </summary>
        public static string EmployeListMenuItemLabel {
            get {
                return ResourceManager.GetString("EmployeListMenuItemLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Etats.
        /// </summary>
        public static string EtatsMenuItemLabel {
            get {
                return ResourceManager.GetString("EtatsMenuItemLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Fichier.
        /// </summary>
        public static string FichierMenuItemLabel {
            get {
                return ResourceManager.GetString("FichierMenuItemLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Fiches paie de l&apos;employes.
        /// </summary>
        public static string FolderMenuLabel {
            get {
                return ResourceManager.GetString("FolderMenuLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Gestion.
        /// </summary>
        public static string GestionMenuItemLabel {
            get {
                return ResourceManager.GetString("GestionMenuItemLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Paramétres.
        /// </summary>
        public static string GlobalSettingMenuItemLabel {
            get {
                return ResourceManager.GetString("GlobalSettingMenuItemLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Paramétres générals de l&apos;application.
        /// </summary>
        public static string GlobalSettingsTabTitle {
            get {
                return ResourceManager.GetString("GlobalSettingsTabTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à A propos.
        /// </summary>
        public static string HaveMenuItemLabel {
            get {
                return ResourceManager.GetString("HaveMenuItemLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Liste du personnel.
        /// </summary>
        public static string ListePersonnelTabTitle {
            get {
                return ResourceManager.GetString("ListePersonnelTabTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Navigation.
        /// </summary>
        public static string NavigationTitleLabel {
            get {
                return ResourceManager.GetString("NavigationTitleLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Commandes.
        /// </summary>
        public static string OrderMenuItemLabel {
            get {
                return ResourceManager.GetString("OrderMenuItemLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Paie.
        /// </summary>
        public static string PaieMenuItemLabel {
            get {
                return ResourceManager.GetString("PaieMenuItemLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Produits.
        /// </summary>
        public static string ProducsFamiliesMenuItemLabel {
            get {
                return ResourceManager.GetString("ProducsFamiliesMenuItemLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Familles de produit.
        /// </summary>
        public static string ProducsMenuItemLabel {
            get {
                return ResourceManager.GetString("ProducsMenuItemLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Produit.
        /// </summary>
        public static string ProductTitleLabel {
            get {
                return ResourceManager.GetString("ProductTitleLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Devis.
        /// </summary>
        public static string QuotationMenuItemLabel {
            get {
                return ResourceManager.GetString("QuotationMenuItemLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Fiche Personnel.
        /// </summary>
        public static string StaffSheetTabTitle {
            get {
                return ResourceManager.GetString("StaffSheetTabTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Statistiques.
        /// </summary>
        public static string StatsTitleLabel {
            get {
                return ResourceManager.GetString("StatsTitleLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Fournisseurs.
        /// </summary>
        public static string SuppliersMenuItemLabel {
            get {
                return ResourceManager.GetString("SuppliersMenuItemLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à MiteNia.
        /// </summary>
        public static string WindowTitleLabel {
            get {
                return ResourceManager.GetString("WindowTitleLabel", resourceCulture);
            }
        }
    }
}
