/*
 * Exception type derived straight from System.Exception, so it can be caught apart from other
 * failures.
 */
namespace MiteNia.Common.Exception
{
    using System;

    public class MiteNiaNonLoadException : System.Exception
    {
        public MiteNiaNonLoadException()
        { }

        public MiteNiaNonLoadException(string Message)
            : base(Message)
        { }

        /// <summary>
        /// Wraps an underlying failure, which stays reachable through InnerException.
        /// </summary>
        public MiteNiaNonLoadException(string message, System.Exception inner)
            : base(message, inner)
        {
        }
    }
}
