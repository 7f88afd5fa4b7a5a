/*
 * Reflects over a class's public properties and reports, for each one, its name, a short type name
 * from a fixed lookup and whether it can hold null. It also reports the class name with "Dao"
 * removed. GetClassInfo walks the properties and asks GetSimpleNameFromType for each; the type
 * names come from the instance's _lookupTypes table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace MiteNia.Common.Utilities
{
  public class PropInfo
  {
    public string Name { get; set; }
    public string PropertyType { get; set; }
    public bool IsNullabe { get; set; }
  }

  public class Utilities
  {
    public const string INT = "int";
    public const string INT_NULLABLE = "int?";
    public const string DOUBLE = "double";
    public const string DOUBLE_NULLABLE = "double?";
    public const string BOOL = "bool";
    public const string BOOL_NULLABLE = "bool?";
    public const string ENUM = "enum";
    public const string STRING = "string";
    public const string REFERENCE = "reference";

    public Tuple<string, List<PropInfo>> GetClassInfo<T>() where T : class
    {
      var list = new List<PropInfo>();

      PropertyInfo[] properties = typeof(T).GetProperties();
      foreach (var pInfo in properties)
      {
        bool isNullablleType;
        list.Add(new PropInfo() { Name = pInfo.Name, PropertyType = GetSimpleNameFromType(pInfo,out isNullablleType), IsNullabe = isNullablleType });
      }

      // Every occurrence of "Dao" is removed, so EmployeeDao becomes Employee.
      return Tuple.Create<string, List<PropInfo>>(typeof(T).Name.Replace("Dao", ""), list);
    }

    public string GetSimpleNameFromType(PropertyInfo pInfo, out bool isPropertyNullable)
    {
      // Enums are checked first and reported as non-nullable; a nullable enum is not IsEnum and
      // falls through to reference.
      if (pInfo.PropertyType.IsEnum)
      {
        isPropertyNullable = false;
        return ENUM;
      }

      string sType = (_lookupTypes.ContainsKey(pInfo.PropertyType) ? _lookupTypes[pInfo.PropertyType] : REFERENCE);
      // Anything missing from the table, such as DateTime or decimal, is "reference" and counted
      // nullable; string is in the table and counted not nullable.
      isPropertyNullable = sType == REFERENCE || new[] { INT_NULLABLE,
                                                                DOUBLE_NULLABLE,
                                                                BOOL_NULLABLE}.Any(n => n == sType);
      return sType;
    }

    /// <summary>
    /// Public and per instance, so a caller can add types to one Utilities object.
    /// </summary>
    public Dictionary<Type, string> _lookupTypes = new Dictionary<Type, string>
      {
            {typeof(string), STRING},
            {typeof(int), INT},
            {typeof(int?), INT_NULLABLE},
            {typeof(bool),  BOOL},
            {typeof(bool?),  BOOL_NULLABLE},
            {typeof(Nullable<double>), DOUBLE_NULLABLE},
            {typeof(double),  DOUBLE}
       };
  }
}
