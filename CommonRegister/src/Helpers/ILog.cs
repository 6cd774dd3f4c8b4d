using System;

namespace CommonRegister.Helpers
{
    /// <summary>
    /// The host's logger, handed in through ResourceDictionaryHelper.InitLogger.
    /// </summary>
    public interface ILog
    {
        void WriteExceptionLog(string format, Exception exception);

        void WriteLog(string format, params object[] paras);

        void WriteLog(object obj);
    }
}
