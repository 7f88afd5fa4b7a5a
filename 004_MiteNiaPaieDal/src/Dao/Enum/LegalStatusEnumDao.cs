/*
 * Eight legal status codes numbered 1 to 8, with AUTRE last; zero is undefined.
 */
using System;

namespace MiteNia.Paie.Dal.Dao.Enum
{
    public enum LegalStatusEnumDao
    {
        PERSONNEPHYSIQUE=1,
        SARLAAU=2,
        SARL=3,
        GIE=4,
        SNC=5,
        SAS=6,
        SA=7,
        AUTRE=8

    }
}
