/*
 * Groups the A00 to A03 records as public fields, all null until assigned.
 */
using System.Collections.Generic;

namespace MiteNia.WPF.Paie.Teledeclaration.DAMANCOM
{
    class Preestablished
    {
        public A_Type_1 A00;
        public A_Type_2 A01;
        public List<A_Type_3> A02;
        public A_Type_4 A03;
    }
}
