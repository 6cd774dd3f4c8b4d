using System;

namespace AppService.Component
{
    /// <summary>
    /// Crash reporting contract: InitBugSplat sets up reporting, CreateReport sends a report for a
    /// given exception, and the events expose caught exceptions.
    /// </summary>
    public interface IBugSplat
    {
        void InitBugSplat();
        void CreateReport(Exception e);

        event EventHandler<Exception> HappendBugSplateEvent;

        /// <summary>
        /// WPF Button 等事件会抓取捕捉的异常并触发
        /// </summary>
        event EventHandler<Exception> RegisterAndLogExceptionEvent;

        /// <summary>
        /// WPF BugSplatApplication.DispatcherUnhandledException 会抓取的异常
        /// 
        /// WPF Button.Command(Relaycommand) 直接执行会抓取捕捉的异常并触发
        /// </summary>
        event EventHandler<Exception> PreviewExceptionEvent;
    }
}
