/*
 * Grants one user an access level on one company, carrying the user and company rows beside their
 * ids.
 */
using MiteNia.Paie.Dal.Dao.Enum;
using System;

namespace MiteNia.Paie.Dal.Dao
{
  public class CompanyRightDao
  {
    public Guid Id { get; set; }

    public Guid CompanyId { get; set; }

    public Guid UserId { get; set; }

    public AccessTypeEnumDao Access { get; set; }

    public UserDao User { get; set; }
    public CompanyDao Company { get; set; }
  }
}
