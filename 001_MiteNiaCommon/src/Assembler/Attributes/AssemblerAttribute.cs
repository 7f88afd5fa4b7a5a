/*
 * Attribute holding a column name. GenericAssembler uses that name instead of a property's own
 * name when it matches properties between two types.
 */
using System;

namespace MiteNia.Common.Assembler.Attributes
{
    public class AssemblerAttribute : Attribute
    {
        protected string dBColumnName;

        public AssemblerAttribute(string dBColumnName)
        {
            this.dBColumnName = dBColumnName;
        }

        public string DBColumnName
        {
            get { return dBColumnName; }
            set { dBColumnName = value; }
        }
    }
}
