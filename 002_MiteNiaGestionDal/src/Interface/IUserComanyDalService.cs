using System.Collections.Generic;
using System.Threading.Tasks;

namespace MiteNia.Gestion.Dal.Interface
{
    /// <summary>
    /// Links between a user account and companies; saving expects at least one company, and
    /// deletion removes every link for the account.
    /// </summary>
    public interface IUserComanyDalService
    {
        /// <summary>
        /// Récupère les identifiants des sociétés liées au compte utilisateur passé en paramètre.
        /// </summary>
        /// <param name="userId">Identifiant du compte.</param>
        /// <returns>Une liste d'entiers représentant les identifiants des sociétés liées.</returns>
        Task<IEnumerable<int>> GetUserCompaniesIdsAsync(int userId);

        /// <summary>
        /// Enregistre les liens de sociétés pour un compte utilisateur donné.
        /// </summary>
        /// <param name="userId">Identifiant du compte concélrné.</param>
        /// <param name="companyIds">Identifiants des sociétés à lier au compte.</param>
        /// <returns>Tâche effectuant l'enregistrement.</returns>
        /// <exception cref="ArgumentNullException">Si le paramètre companyIds est nul ou vide.</exception>
        Task SaveUserCompaniesAsync(int userId, IEnumerable<int> companyIds);

        /// <summary>
        /// Supprime les liens de sociétés pour un compte utilisateur donné.
        /// </summary>
        /// <param name="userId">Identifiant du compte concélrné.</param>
        /// <returns>Tâche effectuant l'enregistrement.</returns>
        Task DeleteUserCompaniesAsync(int userId);
    }
}
