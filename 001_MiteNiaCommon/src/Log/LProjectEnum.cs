/*
 * Identifiers for the DAL, service and WPF layers under the PAIE and GESTION groups.
 */
using MiteNia.Common.Pattern;

namespace MiteNia.Common.Log
{
    public enum LProjectEnum
    {
        PAIE_DAL,
        PAIE_SERVICE,
        PAIE_WPF,
        GESTION_DAL,
        GESTION_SERVICE,
        GESTION_WPF
    }
}
