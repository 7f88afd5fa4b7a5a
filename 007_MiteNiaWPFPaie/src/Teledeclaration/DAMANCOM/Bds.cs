/*
 * Groups one B-series declaration: single header and totals records plus the B02 and B04 lists,
 * none created here, so all start null.
 */
using System.Collections.Generic;

namespace MiteNia.WPF.Paie.Teledeclaration.DAMANCOM
{
    class Bds
    {
        public B_Type_1 B00 { get; set; }

        public B_Type_2 B01 { get; set; }

        public List<B_Type_3> B02 { get; set; }

        public B_Type_4 B03 { get; set; }

        public List<B_Type_5> B04 { get; set; }

        public B_Type_6 B05 { get; set; }

        public B_Type_7 B06 { get; set; }
    }
}
