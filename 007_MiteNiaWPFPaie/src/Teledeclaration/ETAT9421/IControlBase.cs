/*
 * Contract exposing getter-only identity fields that an implementing record must supply: nom,
 * prenom, adressePersonnelle and numCNI.
 */
using MiteNia.WPF.Paie.Teledeclaration.ETAT9421;

namespace MiteNia.WPF.Paie.Teledeclaration.ETAT9421
{
    public  interface IControlBase 
    {
         string nom { get; }
         string prenom { get;  }
         string adressePersonnelle { get;}
        string numCNI { get; }
    }
}
