using MiteNia.Gestion.Dal.Dao;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MiteNia.Gestion.Dal.Interface
{
    /// <summary>
    /// Operations on projects; each call is asynchronous and returns a task.
    /// </summary>
    public interface IProjectDalService
    {
        /// <summary>
        /// Retourne les projets.
        /// </summary>
        /// <returns>Une task contenant une liste de Projet.</returns>
        Task<List<ProjectDao>> GetProjetsAsync(int? id = null);
        /// <summary>
        /// Crée un projet.
        /// </summary>
        /// <param name="projetDao"></param>
        /// <returns>Une task contenant le résultat.</returns>
        Task<ProjectDao> CreateProjetAsync(ProjectDao projetDao);
        /// <summary>
        /// Met à jour un projet.
        /// </summary>
        /// <param name="projetDao"></param> 
        /// <returns>Une task contenant le résultat.</returns>
        Task<ProjectDao> UpdateProjetAsync(ProjectDao projetDao);
        /// <summary>
        /// Supprime un projet.
        /// </summary>
        /// <param name="id">Id du projet à supprimer.</param>
        /// <returns>Une task contenant le résultat.</returns>
        Task<bool> DeleteProjetAsync(int id);
    }
}
