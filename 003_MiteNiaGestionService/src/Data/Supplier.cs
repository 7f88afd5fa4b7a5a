/*
 * A Third whose only addition, PathName, returns the inherited Name and is kept out of
 * serialization.
 */
namespace MiteNia.Gestion.Service.Data
{
using System.Runtime.Serialization;
using global::MiteNia.Gestion.Service.Data;

    [DataContract]
    public class Supplier : Third
    {
        [IgnoreDataMember]
        public string PathName
        {
            get
            {
                return Name;
            }
        }
    }
}
