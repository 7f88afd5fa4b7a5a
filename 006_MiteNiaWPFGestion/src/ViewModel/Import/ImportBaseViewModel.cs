/*
 * Carries the outcome of an import: the items built from it and a list of named errors describing
 * what failed.
 */
using System.Collections.Generic;

namespace MiteNia.WPF.Gestion.ViewModel.Import
{
    public class ImportError
    {
        public string Name { set; get; }
        public string Description { set; get; }
    }

    class ImportResult<T> where T : class
    {
        public List<T> List { get; set; }

        public List<ImportError> Errors { get; set; }

    }
}
