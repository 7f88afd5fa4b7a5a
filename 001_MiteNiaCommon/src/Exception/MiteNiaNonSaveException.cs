/*
 * Separate exception type built on System.Exception, with three constructors that only forward to
 * the base.
 */
namespace MiteNia.Common.Exception
{
    using System;

    public class MiteNiaNonSaveException : System.Exception
    {
        public MiteNiaNonSaveException()
        { }

        public MiteNiaNonSaveException(string Message)
            : base(Message)
        { }

        /// <summary>
        /// Passes the causing exception on as InnerException.
        /// </summary>
        public MiteNiaNonSaveException(string message, System.Exception inner)
            : base(message, inner)
        {
        }
    }
}
