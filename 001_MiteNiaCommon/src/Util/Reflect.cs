using System;
using System.Linq.Expressions;

namespace MiteNia.Common.Util
{
    /// <summary>
    /// Names of members read from expressions, for property-change notifications.
    /// </summary>
    public static class Reflect
    {
        /// <summary>
        /// The name of the member the expression reads: GetPropertyName(this, p => Id) gives "Id".
        /// obj only fixes T.
        /// </summary>
        public static string GetPropertyName<T, TProp>(T obj, Expression<Func<T, TProp>> prop)
        {
            Expression body = prop.Body is UnaryExpression unary ? unary.Operand : prop.Body;
            return ((MemberExpression)body).Member.Name;
        }
    }
}
