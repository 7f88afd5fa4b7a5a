using System;

namespace MiteNia.Paie.Dal.Dao
{
  /// <summary>
  /// Database schema version entry.
  /// </summary>
  public class DatabaseVersionDao
  {
    /// <summary>
    /// GUID : UUID (clé primaire)
    /// </summary>
    public Guid Id { get; set; }

    /// <summary>
    /// Le numro de version sous la forme suivante 3.0.0.0 (3 Major, 0 Minor, 0 Build, 0 Fixe/Update)
    /// </summary>
    public string Number { get; set; }

    /// <summary>
    /// Le chemin physique sur le disque du fichier de bauvegarde du venrion actuel
    /// </summary>
    public string BackupPath { get; set; }

    /// <summary>
    /// Si c'est la version actuelle
    /// </summary>
    public bool IsCurrent { get; set; }
  }
}
