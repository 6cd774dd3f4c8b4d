/*
 * Logging contract with info, formatted warning and error levels, where an error can take a
 * message, an exception or both.
 */
using System;

namespace AppService.Component
{
    public interface ILog
    {
        void Info(string info);
        ///<summary>使用{index}表示需要格式化的内容,字符类型值的参数必须使用单引号包裹</summary>
        ///<param name="format">传入的格式化字符串</param>
        ///<param name="args">需要传入的对象</param>
        void Warn(string format, params object[] args);
        void Error(string msg);
        void Error(Exception exception);
        void Error(string msg, Exception exception);
    }
}
