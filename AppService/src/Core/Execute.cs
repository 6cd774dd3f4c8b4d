using System;
using System.Windows.Threading;

namespace AppService.Core
{
    /// <summary>
    /// Runs actions on the UI thread kept by InitializeWithDispatcher (the current thread's
    /// dispatcher until then).
    /// </summary>
    public static class Execute
    {
        private static Dispatcher _dispatcher;

        private static Dispatcher UIDispatcher => _dispatcher ?? Dispatcher.CurrentDispatcher;

        /// <summary>
        /// Keeps the dispatcher of the calling (UI) thread.
        /// </summary>
        public static void InitializeWithDispatcher()
        {
            _dispatcher = Dispatcher.CurrentDispatcher;
        }

        /// <summary>
        /// Runs the action on the UI thread: at once when already there, else waits for it.
        /// </summary>
        public static void OnUIThread(Action action)
        {
            if (UIDispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                UIDispatcher.Invoke(action);
            }
        }

        /// <summary>
        /// Queues the action on the UI thread and returns at once.
        /// </summary>
        public static void UIThreadBeginInvoke(Action action)
        {
            UIDispatcher.BeginInvoke(action);
        }
    }
}
