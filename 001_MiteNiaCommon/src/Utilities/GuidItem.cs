/*
 * Holds a single Guid Id and no other data.
 */
using System;

namespace MiteNia.Common.Utilities
{
    public class GuidItem
    {
        public Guid Id { get; set; }
    }
}
