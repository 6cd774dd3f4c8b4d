/*
 * Routes every unhandled exception to the BugSplat crash reporter, raising its own events on the
 * way. The constructor hooks the task scheduler, app domain, WPF dispatcher and WinForms thread
 * exception sources. Each handler raises PreviewExceptionEvent first, then
 * RegisterAndLogExceptionEvent if the exception matches, then passes it to CrashReporter.
 * InitBugSplat must run before a report can be sent, since it sets the database, application name,
 * version and sender program. When CrashReporter reports it has handled an exception,
 * OnBugSplatEvent raises HappendBugSplateEvent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Threading;
using BugSplat;
using TS.Common.Helper;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;
using UnobservedTaskExceptionEventArgs = System.Threading.Tasks.UnobservedTaskExceptionEventArgs;
using ThreadExceptionEventArgs = System.Threading.ThreadExceptionEventArgs;

namespace AppService.Component
{
    public class DefaultBugSplat : IBugSplat
    {
        /// <summary>
        /// Application.Current must already exist, or this subscription throws
        /// NullReferenceException.
        /// </summary>
        public DefaultBugSplat()
        {
            TaskScheduler.UnobservedTaskException +=TaskScheduler_UnobservedTaskException;
            
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

            Application.Current.DispatcherUnhandledException += Current_DispatcherUnhandledException;
            
            System.Windows.Forms.Application.ThreadException += Application_ThreadException;

            // Lets OnBugSplatEvent see each exception CrashReporter has handled.
            CrashReporter.exceptionHandled += OnBugSplatEvent;
        }

        public event EventHandler<Exception> HappendBugSplateEvent;
        
        public event EventHandler<Exception> RegisterAndLogExceptionEvent;

        public event EventHandler<Exception> PreviewExceptionEvent;

        /// <summary>
        /// Throws when the database name, application name or version is missing. The sender
        /// program BsSndRpt.exe is expected in the application's base directory.
        /// </summary>
        public void InitBugSplat()
        {
            if (string.IsNullOrEmpty(Components.AppConfig.Bugsplat_DataBase) ||
                string.IsNullOrEmpty(Components.AppConfig.Bugsplat_Name) ||
                Components.AppConfig.Version == null)
            {
                throw new Exception("BugSplat not Init");
            }
            CrashReporter.Init(Components.AppConfig.Bugsplat_DataBase, 
                Components.AppConfig.Bugsplat_Name, 
                Components.AppConfig.Version.ToString(),
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BsSndRpt.exe"));
               
            // Quiet mode together with ExitOnError from config decides whether a crash ends the
            // process.
            CrashReporter.QuietMode = true;
            CrashReporter.ExitOnError = Components.AppConfig.Bugsplat_ExitOnError;
           
            CrashReporter.MinidumpType =  Components.AppConfig.Bugsplat_DumpWithFullMemory
                ? BugSplat.MinidumpType.WithFullMemory
                :BugSplat.MinidumpType.Normal ;

            // Attaches only the files in the top level of the logger folder, and only those
            // present at this call; files created later are not sent.
            if (Directory.Exists(Components.AppConfig.Bugsplat_loggerFolder))
            {
                CrashReporter.AdditionalFiles = new List<string>(Directory.GetFiles(Components.AppConfig.Bugsplat_loggerFolder));
            }
            else
            {
                // Logger may be null when no ILog is registered, so the null-conditional avoids a
                // second failure.
                Components.Logger?.Error(Components.AppConfig?.Bugsplat_loggerFolder + " not found.");
            }
        }

        private void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            PreviewExceptionEvent?.Invoke(sender, e.Exception);

            if (IsRegisterAndLogExceptionEx(e.Exception))
            {
                RegisterAndLogExceptionEvent?.Invoke(sender, e.Exception);
            }
            
            CrashReporter.ApplicationThreadException(sender, e);
        }

        private void CurrentDomain_UnhandledException(object sender , UnhandledExceptionEventArgs e)
        {
            PreviewExceptionEvent?.Invoke(sender, (Exception)e.ExceptionObject);
            
            if (IsRegisterAndLogExceptionEx((Exception)e.ExceptionObject))
            {
                RegisterAndLogExceptionEvent?.Invoke(sender, (Exception)e.ExceptionObject);
            }
            CrashReporter.AppDomainUnhandledExceptionHandler(sender, e);
        }

        private void TaskScheduler_UnobservedTaskException(object sender , UnobservedTaskExceptionEventArgs e)
        {
            PreviewExceptionEvent?.Invoke(sender, e.Exception);
            
            if (IsRegisterAndLogExceptionEx(e.Exception))
            {
                RegisterAndLogExceptionEvent?.Invoke(sender, e.Exception);
            }
            CrashReporter.TaskSchedulerUnobservedTaskExceptionHandler(sender, e);
        }

        private void Current_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            PreviewExceptionEvent?.Invoke(sender, e.Exception);
            
            // A COMException with this one error code is marked handled and is neither reported
            // nor forwarded; PreviewExceptionEvent has still been raised for it.
            if (e.Exception is not COMException { ErrorCode: -2147221040 })
            {
                if (IsRegisterAndLogExceptionEx(e.Exception))
                {
                    RegisterAndLogExceptionEvent?.Invoke(sender, e.Exception);
                }
                CrashReporter.DispatcherUnhandledExceptionHandler(sender, e);
            }
            else
            {
                e.Handled = true;
            }
        }
        
        /// <summary>
        /// Matches the exception itself or its direct InnerException, one level only; deeper inner
        /// exceptions are not checked.
        /// </summary>
        private bool IsRegisterAndLogExceptionEx(Exception ex)
        {
            if (RegisterAndLogExceptionHanlder.IsRegisterAndLogException(ex))
            {
                return true;
            }
            
            if (ex!=null && ex.InnerException!=null && RegisterAndLogExceptionHanlder.IsRegisterAndLogException(ex.InnerException))
            {
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Reduces the exception to its innermost cause, then uses the name of the method that
        /// threw it as the report's user description. Subscribers receive that base exception, not
        /// the original wrapper.
        /// </summary>
        public void OnBugSplatEvent(Exception e)
        {
            e = e.GetBaseException();

            if (e.TargetSite != null)
            {
                CrashReporter.UserDescription = e.TargetSite.Name;
            }
            
            HappendBugSplateEvent?.Invoke(this, e);
        }

        /// <summary>
        /// Sends a report for an exception the caller caught itself, without going through the
        /// handlers above.
        /// </summary>
        public void CreateReport(Exception e)
        {
            CrashReporter.createReport(e);
        }
    }
}
