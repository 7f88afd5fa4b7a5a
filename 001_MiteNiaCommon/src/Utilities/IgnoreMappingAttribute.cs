/*
 * Marks a property that ToDataTable leaves out of its columns.
 */
using System;

namespace MiteNia.Common.Utilities
{
    [AttributeUsage(AttributeTargets.Property)]
    public class IgnoreMappingAttribute : Attribute
    {
    }
}
