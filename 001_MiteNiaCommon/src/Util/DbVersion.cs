/*
 * Records a Version together with a date and a path string.
 */
using System;

namespace MiteNia.Common.Util
{
    public class DbVersion
    {
        public Version Version { get; set; }

        public DateTime Date { get; set; }

        public String Path { get; set; }
    }
}
