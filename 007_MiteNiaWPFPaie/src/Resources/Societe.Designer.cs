namespace MiteNia.WPF.Paie.Resources {
    /// <summary>
    ///   Une classe de ressource fortement typée destinée, entre autres, à la consultation des chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Societe {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Societe() {
        }
        /// <summary>
        ///   Retourne l'instance ResourceManager du cache, utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MiteNia.WPF.Paie.Resources.Societe", typeof(Societe).Assembly);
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
        ///   Recherche une chaîne localisée semblable à Num Administration CB.
        /// </summary>
        public static string AdministrationCbLabel {
            get {
                return ResourceManager.GetString("AdministrationCbLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Adresse 1.
        /// </summary>
        public static string Adresse1Label {
            get {
                return ResourceManager.GetString("Adresse1Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Adresse 2.
        /// </summary>
        public static string Adresse2Label {
            get {
                return ResourceManager.GetString("Adresse2Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Adresse.
        /// </summary>
        public static string AdresseHeader {
            get {
                return ResourceManager.GetString("AdresseHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Code Agence.
        /// </summary>
        public static string AgenceBanqueLabel {
            get {
                return ResourceManager.GetString("AgenceBanqueLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Banque.
        /// </summary>
        public static string BanqueHeader {
            get {
                return ResourceManager.GetString("BanqueHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Fermer.
        /// </summary>
        public static string btnCloseLabel {
            get {
                return ResourceManager.GetString("btnCloseLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Fermer l&apos;onglet des informations sur société.
        /// </summary>
        public static string btnCloseToolTip {
            get {
                return ResourceManager.GetString("btnCloseToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Enregistrer.
        /// </summary>
        public static string btnSaveLabel {
            get {
                return ResourceManager.GetString("btnSaveLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ajouter ou mettre à jour des informations sur société.
        /// </summary>
        public static string BtnSaveToolTip {
            get {
                return ResourceManager.GetString("BtnSaveToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ville.
        /// </summary>
        public static string CityLabel {
            get {
                return ResourceManager.GetString("CityLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Code postal.
        /// </summary>
        public static string CodePostalLabel {
            get {
                return ResourceManager.GetString("CodePostalLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Commune.
        /// </summary>
        public static string CommuneLabel {
            get {
                return ResourceManager.GetString("CommuneLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Numero de compte bancaire.
        /// </summary>
        public static string CompteLabel {
            get {
                return ResourceManager.GetString("CompteLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Contact.
        /// </summary>
        public static string ContactHeader {
            get {
                return ResourceManager.GetString("ContactHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Adresse Email.
        /// </summary>
        public static string EmailLabel {
            get {
                return ResourceManager.GetString("EmailLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à au.
        /// </summary>
        public static string ExerciceAuLabel {
            get {
                return ResourceManager.GetString("ExerciceAuLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Exercice comptable.
        /// </summary>
        public static string ExerciceLabel {
            get {
                return ResourceManager.GetString("ExerciceLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Fax.
        /// </summary>
        public static string FaxLabel {
            get {
                return ResourceManager.GetString("FaxLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Identifiant.
        /// </summary>
        public static string IdentifiantLabel {
            get {
                return ResourceManager.GetString("IdentifiantLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Informations Fiscales et Comptables.
        /// </summary>
        public static string InfosFiscComptaLHeader {
            get {
                return ResourceManager.GetString("InfosFiscComptaLHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Nom de la banque.
        /// </summary>
        public static string NomBanqueLabel {
            get {
                return ResourceManager.GetString("NomBanqueLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Numero CIN.
        /// </summary>
        public static string NumeroCINLabel {
            get {
                return ResourceManager.GetString("NumeroCINLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Numero CNSS.
        /// </summary>
        public static string NumeroCNSSLabel {
            get {
                return ResourceManager.GetString("NumeroCNSSLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Numero ICE.
        /// </summary>
        public static string NumeroICELabel {
            get {
                return ResourceManager.GetString("NumeroICELabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Numero IF.
        /// </summary>
        public static string NumeroIFLabel {
            get {
                return ResourceManager.GetString("NumeroIFLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Numero Patente.
        /// </summary>
        public static string NumeroPatLabel {
            get {
                return ResourceManager.GetString("NumeroPatLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Numero RC.
        /// </summary>
        public static string NumeroRCLabel {
            get {
                return ResourceManager.GetString("NumeroRCLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Profession.
        /// </summary>
        public static string ProfessionLabel {
            get {
                return ResourceManager.GetString("ProfessionLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Raison sociale.
        /// </summary>
        public static string RSLabel {
            get {
                return ResourceManager.GetString("RSLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Site Web.
        /// </summary>
        public static string SiteWebLabel {
            get {
                return ResourceManager.GetString("SiteWebLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Societe.
        /// </summary>
        public static string SocieteHeader {
            get {
                return ResourceManager.GetString("SocieteHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Statut.
        /// </summary>
        public static string StatutLabel {
            get {
                return ResourceManager.GetString("StatutLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Téléphone.
        /// </summary>
        public static string TelLabel {
            get {
                return ResourceManager.GetString("TelLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à  Mobile.
        /// </summary>
        public static string TelMobileLabel {
            get {
                return ResourceManager.GetString("TelMobileLabel", resourceCulture);
            }
        }
    }
}
