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
    public class Settings {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Settings() {
        }
        /// <summary>
        ///   Retourne l'instance ResourceManager du cache, utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MiteNia.WPF.Paie.Resources.Settings", typeof(Settings).Assembly);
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
        ///   Recherche une chaîne localisée semblable à Agence.
        /// </summary>
        public static string CNSSAgenceLabel {
            get {
                return ResourceManager.GetString("CNSSAgenceLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Allocations Familiales.
        /// </summary>
        public static string CNSSAllocFamilialeLabel {
            get {
                return ResourceManager.GetString("CNSSAllocFamilialeLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Assurance Maladie Obligatoire.
        /// </summary>
        public static string CNSSAMOLabel {
            get {
                return ResourceManager.GetString("CNSSAMOLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Part de solidarité AMO.
        /// </summary>
        public static string CNSSAMOSolidarite {
            get {
                return ResourceManager.GetString("CNSSAMOSolidarite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Dépot Légal.
        /// </summary>
        public static string CNSSDepotLeLabel {
            get {
                return ResourceManager.GetString("CNSSDepotLeLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CNSS.
        /// </summary>
        public static string CNSSHeaderTitle {
            get {
                return ResourceManager.GetString("CNSSHeaderTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Numero Affilié.
        /// </summary>
        public static string CNSSNumeroAffilieLabel {
            get {
                return ResourceManager.GetString("CNSSNumeroAffilieLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Part Patronale.
        /// </summary>
        public static string CNSSPartPatronaleHeaderTitle {
            get {
                return ResourceManager.GetString("CNSSPartPatronaleHeaderTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Part Salariale.
        /// </summary>
        public static string CNSSPartSalarialeHeaderTitle {
            get {
                return ResourceManager.GetString("CNSSPartSalarialeHeaderTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Patronale.
        /// </summary>
        public static string CNSSPatronale {
            get {
                return ResourceManager.GetString("CNSSPatronale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Plafond Annuel CNSS.
        /// </summary>
        public static string CNSSPlafondAnnuel {
            get {
                return ResourceManager.GetString("CNSSPlafondAnnuel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Couts de la prestations CT.
        /// </summary>
        public static string CNSSPrestationCTLabel {
            get {
                return ResourceManager.GetString("CNSSPrestationCTLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Couts de la prestations LT.
        /// </summary>
        public static string CNSSPrestationLTLabel {
            get {
                return ResourceManager.GetString("CNSSPrestationLTLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Salaire.
        /// </summary>
        public static string CNSSSalaire {
            get {
                return ResourceManager.GetString("CNSSSalaire", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Salariale.
        /// </summary>
        public static string CNSSSalariale {
            get {
                return ResourceManager.GetString("CNSSSalariale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à TFP.
        /// </summary>
        public static string CNSSTFPLabel {
            get {
                return ResourceManager.GetString("CNSSTFPLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Avantage en Nature.
        /// </summary>
        public static string IndemnitePrimeAvanatageNatureGridHeader {
            get {
                return ResourceManager.GetString("IndemnitePrimeAvanatageNatureGridHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Base ancienneté.
        /// </summary>
        public static string IndemnitePrimeBaseAncGridHeader {
            get {
                return ResourceManager.GetString("IndemnitePrimeBaseAncGridHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Désignation.
        /// </summary>
        public static string IndemnitePrimeDesignationGridHeader {
            get {
                return ResourceManager.GetString("IndemnitePrimeDesignationGridHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Excl CNSS.
        /// </summary>
        public static string IndemnitePrimeExcluCNSSGridHeader {
            get {
                return ResourceManager.GetString("IndemnitePrimeExcluCNSSGridHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Impos CNSS.
        /// </summary>
        public static string IndemnitePrimeImposCNSSGridHeader {
            get {
                return ResourceManager.GetString("IndemnitePrimeImposCNSSGridHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Impos IR.
        /// </summary>
        public static string IndemnitePrimeImposIRGridHeader {
            get {
                return ResourceManager.GetString("IndemnitePrimeImposIRGridHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Pas de frais pro.
        /// </summary>
        public static string IndemnitePrimePasFraisProGridHeader {
            get {
                return ResourceManager.GetString("IndemnitePrimePasFraisProGridHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Prorata.
        /// </summary>
        public static string IndemnitePrimeProrataGridHeader {
            get {
                return ResourceManager.GetString("IndemnitePrimeProrataGridHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Salaire Base.
        /// </summary>
        public static string IndemnitePrimeSalaireBaseGridHeader {
            get {
                return ResourceManager.GetString("IndemnitePrimeSalaireBaseGridHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Indémnités et primes.
        /// </summary>
        public static string IndemnitePrimeTitle {
            get {
                return ResourceManager.GetString("IndemnitePrimeTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à IPE.
        /// </summary>
        public static string IPEHeaderTitle {
            get {
                return ResourceManager.GetString("IPEHeaderTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Calculer de.
        /// </summary>
        public static string OrganismeSocialCalculerDeGridHeader {
            get {
                return ResourceManager.GetString("OrganismeSocialCalculerDeGridHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Déduire du salaire imposable.
        /// </summary>
        public static string OrganismeSocialDeduireSalaireImposGridHeader {
            get {
                return ResourceManager.GetString("OrganismeSocialDeduireSalaireImposGridHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Déduire du salaire Net.
        /// </summary>
        public static string OrganismeSocialDeduireSalaireNetGridHeader {
            get {
                return ResourceManager.GetString("OrganismeSocialDeduireSalaireNetGridHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Désignation.
        /// </summary>
        public static string OrganismeSocialDesignationGridHeader {
            get {
                return ResourceManager.GetString("OrganismeSocialDesignationGridHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Organisme et social.
        /// </summary>
        public static string OrganismeSocialHeaderTitle {
            get {
                return ResourceManager.GetString("OrganismeSocialHeaderTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Part Patronnal.
        /// </summary>
        public static string OrganismeSocialPartPatronaleGridHeader {
            get {
                return ResourceManager.GetString("OrganismeSocialPartPatronaleGridHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Part Salarial.
        /// </summary>
        public static string OrganismeSocialPartSalarialeGridHeader {
            get {
                return ResourceManager.GetString("OrganismeSocialPartSalarialeGridHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Unique Salaire de base.
        /// </summary>
        public static string OrganismeSocialUniqueSalaireBaseGridHeader {
            get {
                return ResourceManager.GetString("OrganismeSocialUniqueSalaireBaseGridHeader", resourceCulture);
            }
        }
    }
}
