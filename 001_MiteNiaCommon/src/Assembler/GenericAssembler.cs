/*
 * Copies property values from one object to a new instance of another type, by reflection,
 * matching properties by name. An AssemblerAttribute column name can stand in for a property's
 * name. AssemblerToDB and AssemblerToView each build a new T, walk the source's public properties
 * and set the matching target property; the list methods map each element through them. When a
 * property's type, or a collection's element type, is a key in the optional type map, its value is
 * converted to the mapped type by calling these same methods recursively through reflection, with
 * the same map passed down. Nullable enums are copied by member name.
 */
using MiteNia.Common.Assembler.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace MiteNia.Common.Assembler
{ 
    using Exception = System.Exception;

    public static class GenericAssembler
    {
        /// <summary>
        /// Open generic definitions compared with a property type's generic definition. Only these
        /// four count as collections for element mapping, so an array or a HashSet&lt;&gt; property
        /// is assigned as is.
        /// </summary>
        private static List<Type> typeGenericCollectionList = new List<Type>() {
                    typeof(IList<>),
                    typeof(IEnumerable<>),
                    typeof(List<>),
                    typeof(ICollection<>)
            };
        #region AssemblerToDB
        /// <summary>
        /// Extension over a sequence. A null sequence gives an empty one; otherwise each element
        /// goes through AssemblerToDB with the same type map, so a null element becomes default(T).
        /// ToList and ConvertAll run the whole conversion before the result is returned.
        /// </summary>
        public static IEnumerable<T> AssemblerToDBList<T>(this IEnumerable<object> objSourceList, Dictionary<Type, Type> underPropertyTypeList = null)
        {
            if (objSourceList != null)
            {
                return objSourceList.ToList().ConvertAll((object x) => AssemblerToDB<T>(x, underPropertyTypeList)).AsEnumerable();
            }
            else return new List<T>().AsEnumerable();
        }

        /// <summary>
        /// Builds T through Activator.CreateInstance, which needs a parameterless constructor, then
        /// fills it from objSource. Matching is driven by the source: a source property with
        /// AssemblerAttribute looks for a target property named by its DBColumnName. For example,
        /// source Label marked [Assembler("LBL")] fills target LBL. A null source returns
        /// default(T).
        /// </summary>
        public static T AssemblerToDB<T>(object objSource, Dictionary<Type, Type> underPropertyTypeList = null)
        {
            if (objSource != null)
            {
                Type type = typeof(T);
                var model = (T)Activator.CreateInstance(type);

                // Public properties of both runtime types. Each source property searches the
                // target array once by name.
                PropertyInfo[] sourceProperties = objSource.GetType().GetProperties();
                PropertyInfo[] targetProperties = model.GetType().GetProperties();

                foreach (var prop in sourceProperties)
                {
                    // Each property is copied inside its own try. A failure (no setter, a type
                    // mismatch, an unparsable enum name) leaves that target property unchanged,
                    // and the loop moves on to the next property.
                    try
                    {
                        string propertyName = prop.Name;
                        var attr = prop.GetCustomAttribute(typeof(AssemblerAttribute));
                        if (attr != null)
                        {
                            propertyName = (attr as AssemblerAttribute).DBColumnName;
                        }
                        var _targetProperty = targetProperties.FirstOrDefault(x =>
                        x.Name == propertyName);
                        if (_targetProperty != null)
                        {
                            // Nullable enums are matched by member name. ToString gives the member
                            // name, which is parsed into the target property's enum type, nullable
                            // wrapper removed. So a source value Red fills any target enum that
                            // has a Red member, whatever its numeric value.
                            if (prop.PropertyType.IsNullableEnum() && prop.GetValue(objSource) != null)
                            {
                                var enumValue = prop.GetValue(objSource).ToString();
                                // Takes the enum type from the matched target property, so a
                                // renamed property is handled as well.
                                var ut = Nullable.GetUnderlyingType(_targetProperty.PropertyType) ?? _targetProperty.PropertyType;
                                _targetProperty.SetValue(model, Enum.Parse(ut, enumValue));
                            }
                            // Nested objects: a non-simple property whose type is a key in the map
                            // is converted by a recursive AssemblerToDB call to the mapped type.
                            // For example, with map {AddressDto → Address}, an AddressDto property
                            // becomes a new Address. A null nested value comes back as null.
                            if (!IsSimpleType(prop.PropertyType) && underPropertyTypeList !=
                            null && underPropertyTypeList.ContainsKey(prop.PropertyType))
                            {
                                Type dbType = underPropertyTypeList[prop.PropertyType];
                                // GetMethod by name only works while one public method has this
                                // name. With an added overload it throws AmbiguousMatchException,
                                // which the catch below swallows.
                                var methodInfo =
                                typeof(GenericAssembler).GetMethod("AssemblerToDB");
                                var genricMethodInfo = methodInfo.MakeGenericMethod(dbType);
                                // The nested value and the same map are passed on, so deeper
                                // levels use the same conversions.
                                var retVal = genricMethodInfo.Invoke(null, new object[] {
                                    prop.GetValue(objSource), underPropertyTypeList });
                                _targetProperty.SetValue(model, retVal);
                            }

                            else if (prop.PropertyType.IsGenericType && IsGenericCollection(prop.PropertyType.GetGenericTypeDefinition()) && prop.PropertyType.GenericTypeArguments.Count() > 0
                            && underPropertyTypeList != null && underPropertyTypeList.ContainsKey(prop.PropertyType.GenericTypeArguments[0]))
                            {
                                // Collections: an IList<X>, IEnumerable<X>, List<X> or
                                // ICollection<X> property whose element type X is in the map is
                                // converted element by element through AssemblerToDBList. The
                                // resulting sequence is assigned to the target property, which
                                // must accept it.
                                var methodInfo = typeof(GenericAssembler).GetMethod("AssemblerToDBList");
                                var genricMethodInfo = methodInfo.MakeGenericMethod(underPropertyTypeList[prop.PropertyType.GenericTypeArguments[0]]);
                                var retVal = genricMethodInfo.Invoke(null, new object[] {
                        prop.GetValue(objSource), underPropertyTypeList });
                                _targetProperty.SetValue(model, retVal);
                            }

                            else
                            {
                                // Everything else is assigned as is: simple types, non-nullable
                                // enums and unmapped objects. A reference-type value therefore
                                // ends up referenced by both objects, and a type mismatch throws
                                // into the catch.
                                _targetProperty.SetValue(model, prop.GetValue(objSource));
                            }
                        }
                    }
                    catch
                    {
                    }
                }

                return model;
            }
            else return default(T);
        }
        #endregion

        #region AssemblerToView
        /// <summary>
        /// Counterpart of AssemblerToDB, with matching driven by the target. A target property is
        /// chosen if its name, or its AssemblerAttribute DBColumnName, equals the source property's
        /// name. For example, target Label marked [Assembler("LBL")] takes source LBL. Attributes
        /// on source properties are not consulted here. Nested values go through recursive
        /// AssemblerToView calls and collections through AssemblerToViewList.
        /// </summary>
        public static T AssemblerToView<T>(object objSource, Dictionary<Type, Type> underPropertyTypeList = null)
        {
            if (objSource != null)
            {
                Type type = typeof(T);
                var model = (T)Activator.CreateInstance(type);

                PropertyInfo[] sourceProperties = objSource.GetType().GetProperties();
                PropertyInfo[] targetProperties = model.GetType().GetProperties();
                foreach (var prop in sourceProperties)
                {
                    try
                    {
                        string propertyName= prop.Name;
                        // The first target property in the array that passes either test wins. A
                        // plain name match on one property and an attribute match on another are
                        // therefore decided by their order in GetProperties.
                        var _targetProperty = targetProperties.FirstOrDefault(x =>
                            {
                                if (x.Name == propertyName)
                                    return true;
                                var attr = x.GetCustomAttribute(typeof(AssemblerAttribute));
                                if (attr != null)
                                {
                                    return (attr as AssemblerAttribute).DBColumnName == propertyName;
                                }
                                return false;
                            });

                        if (_targetProperty != null)
                        {
                            // Here the enum case opens the else-if chain, so only one branch sets
                            // each property.
                            if (prop.PropertyType.IsNullableEnum() && prop.GetValue(objSource) != null)
                            {
                                var enumValue = prop.GetValue(objSource).ToString();
                                var ut = Nullable.GetUnderlyingType(_targetProperty.PropertyType) ?? _targetProperty.PropertyType;
                                _targetProperty.SetValue(model, Enum.Parse(ut, enumValue));
                            }
                            else if (!IsSimpleType(prop.PropertyType) && underPropertyTypeList !=
                            null && underPropertyTypeList.ContainsKey(prop.PropertyType))
                            {
                                Type dbType = underPropertyTypeList[prop.PropertyType];
                                var methodInfo =
                                typeof(GenericAssembler).GetMethod("AssemblerToView");
                                var genricMethodInfo = methodInfo.MakeGenericMethod(dbType);
                                var retVal = genricMethodInfo.Invoke(null, new object[] {
                                    prop.GetValue(objSource), underPropertyTypeList });
                                _targetProperty.SetValue(model, retVal);
                            }

                            else if (prop.PropertyType.IsGenericType &&
                    IsGenericCollection(prop.PropertyType.GetGenericTypeDefinition()) && prop.PropertyType.GenericTypeArguments.Count() > 0
                             && underPropertyTypeList != null && underPropertyTypeList.ContainsKey(prop.PropertyType.GenericTypeArguments[0]))
                            {
                                // The same single-overload requirement for GetMethod holds for
                                // AssemblerToViewList. Its List<T> result is assigned to the
                                // target property.
                                var methodInfo =
                                    typeof(GenericAssembler).GetMethod("AssemblerToViewList");
                                var genricMethodInfo =
                                    methodInfo.MakeGenericMethod(underPropertyTypeList[prop.PropertyType.GenericTypeArguments[0]]);
                                var retVal = genricMethodInfo.Invoke(null, new object[] {
                                    prop.GetValue(objSource), underPropertyTypeList });
                                _targetProperty.SetValue(model, retVal);
                            }

                            else
                            {
                                _targetProperty.SetValue(model, prop.GetValue(objSource));
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }

                return model;
            }
            else return default(T);
        }

        /// <summary>
        /// A null sequence gives an empty List&lt;T&gt;. Otherwise each element is mapped with
        /// AssemblerToView, and a null element becomes default(T).
        /// </summary>
        public static List<T> AssemblerToViewList<T>(this IEnumerable<object> objSourceList, Dictionary<Type, Type> underPropertyTypeList = null)
        {
            if (objSourceList != null)
            {
                return objSourceList.ToList().ConvertAll((object x) => AssemblerToView<T>(x, underPropertyTypeList));
            }
            else return new List<T>();
        }
        #endregion

        #region Utils
        /// <summary>
        /// Expects an open definition such as List&lt;&gt;, as returned by
        /// GetGenericTypeDefinition. A closed type like List&lt;int&gt; never matches.
        /// </summary>
        private static bool IsGenericCollection(Type typeToCheck)
        {
            return typeGenericCollectionList.Exists(x => x == typeToCheck);
        }

        /// <summary>
        /// Decides which property types are never treated as nested objects. The nullable wrapper
        /// is removed first, so int? counts as simple. Enums report their underlying integer
        /// TypeCode, so they are simple too. Guid and Guid? are the only Object-coded types
        /// accepted; other structs and classes are not simple, nor are DBNull and Empty codes.
        /// </summary>
        private static bool IsSimpleType(Type typeToCheck)
        {
            switch (Type.GetTypeCode(GetUnderlyingType(typeToCheck)))
            {
                case TypeCode.Boolean:
                case TypeCode.Char:
                case TypeCode.SByte:
                case TypeCode.Byte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                case TypeCode.DateTime:
                case TypeCode.String:
                    return true;
                case TypeCode.Object:
                    if (typeToCheck == typeof(Guid) || typeToCheck == typeof(Guid?))
                    {
                        return true;
                    }
                    return false;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Returns T for Nullable&lt;T&gt; and the type itself otherwise, for example DateTime? →
        /// DateTime and string → string.
        /// </summary>
        private static Type GetUnderlyingType(Type typeToCheck)
        {
            if (typeToCheck.IsGenericType && typeToCheck.GetGenericTypeDefinition() == typeof(Nullable<>))
            {
                return Nullable.GetUnderlyingType(typeToCheck);
            }
            else
            {
                return typeToCheck;
            }
        }

        /// <summary>
        /// True only for Nullable&lt;E&gt; where E is an enum. A plain enum gives false, because
        /// Nullable.GetUnderlyingType returns null for a non-nullable type.
        /// </summary>
        public static bool IsNullableEnum(this Type t)
        {
            Type u = Nullable.GetUnderlyingType(t);
            return (u != null) && u.IsEnum;
        }
        #endregion
    }
}
