/*
 * Twelve contract types numbered 1 to 12. No member is zero, so a default value of this type
 * matches none of them.
 */
using MiteNia.Paie.Dal.Interface;
using System;


namespace MiteNia.Paie.Dal.Dao.Enum {
    public enum EmployeeContratTypeEnumDao
    {
        PERMANENT = 1,

        TRAINEE = 2,

        OCCASIONAL = 3,

        EXEMPT = 4,

        ANAPEC_I = 5,

        ANAPEC_II = 6,

        ANAPEC_III = 7,

        TAHFIZ = 8,

        IDMAJ = 9, IncomeTaxeExempt = 10, TemporaryTeacher = 11, PhdStudent = 12
    }
}
