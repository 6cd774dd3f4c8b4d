/*
 * Wraps an ILog instance that the host supplies through InitLogger; until it is supplied, every
 * write is silently dropped. WriteErrorLog and WriteExceptionLog suppress repeats of the same text
 * within one minute. IsLogTest both enables timing lines and lifts the exception throttle.
 */
using System;
using DllWrapper.Weblog;

namespace CommonRegister.Helpers
{
    class LogHelper
    {

        /// <summary>
        /// 日志办好程序实例
        /// </summary>
        private static ILog _logger;

        /// <summary>
        /// When true, WriteTime writes its timing lines and WriteExceptionLog logs every exception,
        /// even a repeat.
        /// </summary>
        public static bool IsLogTest { get; set; }

        /// <summary>
        /// 设置log文件实例
        /// </summary>
        /// <param name="logger"></param>
        public static void InitLogger(ILog logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// 记录日志
        /// </summary>
        /// <param name="format">日志格式化字符</param>
        /// <param name="paras">日志格式化所用到的参数赋值</param>
        public static void WriteLog(string format, params object[] paras)
        {
            // Errors raised by the logger are swallowed, so logging never breaks the caller.
            try
            {
                if (_logger != null)
                {
                    _logger.WriteLog(format, paras);
                }
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// 记录错误日志，同样的错误内容一分钟内只记录一次
        /// </summary>
        /// <param name="format">日志格式化字符</param>
        /// <param name="paras">日志格式化所用到的参数赋值</param>
        private static string lastError = string.Empty;
        private static DateTime lastErrorTime = DateTime.Now;

        public static void WriteErrorLog(string format, params object[] paras)
        {
            // Repeats are matched on the format string alone, so calls with the same format but
            // different arguments count as one error. Example: a call at 0 s is logged, the same
            // format at 30 s is dropped, and at 65 s it is logged again and the window restarts.
            if (lastError == format && DateTime.Now < lastErrorTime.AddMinutes(1))
            {
                return;
            }
            lastError = format;
            lastErrorTime = DateTime.Now;
            WriteLog("CommonRegister Error:" + format, paras);
        }

        /// <summary>
        /// 记录计时日志
        /// </summary>
        /// <param name="descprition"></param>
        public static void WriteTime(string descprition)
        {
            if (!IsLogTest)
            {
                return;
            }
            // The timestamp carries milliseconds so that elapsed time between two calls can be
            // read from the log.
            WriteLog(String.Format("{0}:{1}", descprition, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff")));
        }

        /// <summary>
        /// 记录异常日志，连续相同的异常信息一分钟记录一次
        /// </summary>
        /// <param name="format">日志格式化字符</param>
        /// <param name="exception">异常信息</param>
        private static string lastException = string.Empty;
        private static DateTime lastExceptionTime = DateTime.Now;
        public static void WriteExceptionLog(string format, Exception exception)
        {
            try
            {
                string errorContent = exception.Message;
                // Repeats are matched on exception.Message, not on format. A null exception throws
                // here and is swallowed by the catch below.
                if (lastException == errorContent)
                {
                    if (DateTime.Now < lastExceptionTime.AddMinutes(1) && !IsLogTest)
                    {
                        return;
                    }
                }

                lastException = errorContent;
                lastExceptionTime = DateTime.Now;

                if (_logger != null)
                {
                    _logger.WriteExceptionLog("CommonRegister Exception:" + format, exception);
                }
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// Unlike the formatted overload, this one has no try/catch, so an exception from the
        /// logger reaches the caller.
        /// </summary>
        public static void WriteLog(object obj)
        {
            if (_logger != null)
            {
                _logger.WriteLog(obj);
            }
        }
    }
}
