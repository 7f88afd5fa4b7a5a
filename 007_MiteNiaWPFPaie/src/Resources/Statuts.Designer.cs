namespace MiteNia.WPF.Paie.Resources {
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
    internal class Statuts {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Statuts() {
        }
        /// <summary>
        ///   Retourne l'instance ResourceManager du cache, utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MiteNia.WPF.Paie.Resources.Statuts", typeof(Statuts).Assembly);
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
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à ANAPEC-1.
        /// </summary>
        internal static string ANAPEC_I {
            get {
                return ResourceManager.GetString("ANAPEC_I", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à ANAPEC-2.
        /// </summary>
        internal static string ANAPEC_II {
            get {
                return ResourceManager.GetString("ANAPEC_II", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à ANAPEC-3.
        /// </summary>
        internal static string ANAPEC_III {
            get {
                return ResourceManager.GetString("ANAPEC_III", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Autre.
        /// </summary>
        internal static string AUTRELabel {
            get {
                return ResourceManager.GetString("AUTRELabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Célibataire.
        /// </summary>
        internal static string CELIBATAIRELabel {
            get {
                return ResourceManager.GetString("CELIBATAIRELabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Divorcé.
        /// </summary>
        internal static string DEVORCELabel {
            get {
                return ResourceManager.GetString("DEVORCELabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Personne exonérée.
        /// </summary>
        internal static string EXONERELabel {
            get {
                return ResourceManager.GetString("EXONERELabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à GIE.
        /// </summary>
        internal static string GIELabel {
            get {
                return ResourceManager.GetString("GIELabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à ID Maj.
        /// </summary>
        internal static string IDMAJ {
            get {
                return ResourceManager.GetString("IDMAJ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Income taxes exempt entry 583 T.
        /// </summary>
        internal static string IncomeTaxeExempt {
            get {
                return ResourceManager.GetString("IncomeTaxeExempt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Marié.
        /// </summary>
        internal static string MARIELabel {
            get {
                return ResourceManager.GetString("MARIELabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Mensuel.
        /// </summary>
        internal static string MENSUELLabel {
            get {
                return ResourceManager.GetString("MENSUELLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Contractuel occasionnel.
        /// </summary>
        internal static string OCCASIONNELLabel {
            get {
                return ResourceManager.GetString("OCCASIONNELLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Personnel permanent.
        /// </summary>
        internal static string PERMANENTLabel {
            get {
                return ResourceManager.GetString("PERMANENTLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Personne physique.
        /// </summary>
        internal static string PERSONNEPHYSQUELabel {
            get {
                return ResourceManager.GetString("PERSONNEPHYSQUELabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à PhD Student.
        /// </summary>
        internal static string PhdStudent {
            get {
                return ResourceManager.GetString("PhdStudent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Quinzaine.
        /// </summary>
        internal static string QUANZAINELabel {
            get {
                return ResourceManager.GetString("QUANZAINELabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SA.
        /// </summary>
        internal static string SALabel {
            get {
                return ResourceManager.GetString("SALabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SARL A.
        /// </summary>
        internal static string SARLAAULabel {
            get {
                return ResourceManager.GetString("SARLAAULabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SARL.
        /// </summary>
        internal static string SARLLabel {
            get {
                return ResourceManager.GetString("SARLLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SAS.
        /// </summary>
        internal static string SASLabel {
            get {
                return ResourceManager.GetString("SASLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Hédomadaire.
        /// </summary>
        internal static string SEMAINELabel {
            get {
                return ResourceManager.GetString("SEMAINELabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SNC.
        /// </summary>
        internal static string SNCLabel {
            get {
                return ResourceManager.GetString("SNCLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Stagiaire.
        /// </summary>
        internal static string STAGIAIRELabel {
            get {
                return ResourceManager.GetString("STAGIAIRELabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à TAHFIZ.
        /// </summary>
        internal static string TAHFIZ {
            get {
                return ResourceManager.GetString("TAHFIZ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Temporary Teacher.
        /// </summary>
        internal static string TemporaryTeacher {
            get {
                return ResourceManager.GetString("TemporaryTeacher", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Veuf.
        /// </summary>
        internal static string VEUFLabel {
            get {
                return ResourceManager.GetString("VEUFLabel", resourceCulture);
            }
        }
    }
}
