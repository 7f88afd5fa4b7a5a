/*
 * Root object of a backup: one company tree and its date, with employee tags and banks kept as
 * separate lists beside the company.
 */
using Newtonsoft.Json;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Service.Data;
using System;
using System.Collections.Generic;

namespace MiteNia.Paie.Service.Backuping.Entities
{
    public class Backup
    {
        public CompanyBackup Company { get; set; }
        public DateTime Date { get; set; }
        public List<EmployeeTag> EmployeeTags { get; set; }
        public List<Bank> Banks { get; set; }

      
    }
}
