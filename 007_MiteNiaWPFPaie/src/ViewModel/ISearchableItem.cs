/*
 * Contract for items identified by a Guid Id and a settable FullName.
 */
using System;

namespace MiteNia.WPF.Paie.ViewModel
{
    public interface ISearchableItem
    {
        Guid Id { get; set; }

        string FullName { get; set; }
    }
}
