/*
 * Distinct exception type over System.Exception, so handlers can catch this case on its own.
 */
namespace MiteNia.Common.Exception
{
    using System;

    public class MiteNiaStockNotEnoughException : System.Exception
    {
        public MiteNiaStockNotEnoughException()
        { }

        public MiteNiaStockNotEnoughException(string Message)
            : base(Message)
        { }

        /// <summary>
        /// Keeps the original cause available through InnerException.
        /// </summary>
        public MiteNiaStockNotEnoughException(string message, System.Exception inner)
            : base(message, inner)
        {
        }
    }
}
