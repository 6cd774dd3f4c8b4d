// Stand-in for TS.Common.Helper.RegisterAndLogExceptionHanlder: tells whether an exception is one
// the library registered for logging.
using System;

namespace TS.Common.Helper
{
    /// <summary>
    /// Exceptions registered for logging.
    /// </summary>
    public static class RegisterAndLogExceptionHanlder
    {
        /// <summary>
        /// Nothing in this program registers exceptions for logging, so none is one.
        /// </summary>
        public static bool IsRegisterAndLogException(Exception ex)
        {
            return false;
        }
    }
}
