/*
 * Supplies the shared plumbing each register view model uses to run an operation and report it to
 * the UI. Static Action hooks on the non-generic base form one set shared by all view models, and
 * the generic base owns a ViewData object and raises those hooks around each operation.
 * SyncRunWithEvents is the core: it raises the start hook, which may cancel, runs the body, turns
 * exceptions into an error code and raises the end hook with the result. MultiThreadRun and
 * SingleThreadRun move that work to a pool thread, the latter allowing one run at a time.
 * SyncRunList spreads a job over indexes, and GetInfo issues authorised GET requests.
 */
using System;
using System.Threading.Tasks;
using CommonRegister.Enums;
using CommonRegister.Helpers;
using CommonRegister.HelpersInternal;
using System.Collections.Generic;
using System.Windows.Input;
using CommonRegister.Models;
using CommonRegister.Models.HttpJsons;
using CommonRegister.Models.HttpJsons.AccountSystem;
using System.Threading;

namespace CommonRegister.ViewModels
{
    /// <summary>
    /// Base of viewModel
    /// </summary>
    class RegisterViewModelBase
    {
        #region Action

        /// <summary>
        /// The hooks are static, so assigning one replaces it for every view model type and
        /// instance at once.
        /// </summary>
        public static Action<EnumCommonRegisterOperateType, EventArgs, ViewDataBase> VMActonCommunicate { get; set; }

        public static Action<EnumCommonRegisterOperateType, RunInfo, ViewDataBase> VMActionProgressUpdated { get; set; }

        public static Action<EnumResultType,  ViewDataBase>  VMActionResult { get; set; }

        /// <summary>
        /// A handler can set the VMArg's ReturnObj to false to cancel the operation before its body
        /// runs.
        /// </summary>
        public static Action<EnumCommonRegisterOperateType, VMArg<object,bool>, ViewDataBase> VMActionProcessStartedWithArg { get; set; }

        public static Action<EnumCommonRegisterOperateType, ViewDataBase> VMActionProcessEnded { get; set; }
        #endregion
    }
    /// <summary>
    /// This class only deal manage the send message between viewmodel and Viewmodel and UI.
    /// Other works not do.Sush as commonds and some refreshing.
    /// BusinessService of viewmodel will have a /BusinessService namespace and run the real works.
    /// </summary>
    class RegisterViewModelBase<T> : RegisterViewModelBase where T : ViewDataBase
    {
        /// <summary>
        /// ViewModel重构说明.展到命名空间NewRegister下面. 尽量从代码层面上统一所有类的执行逻辑
        /// 这样避免忘记写调用时Process返回的状态，调用方就可以统一的知道该方法有没有在执行，避免冲突
        /// </summary>
        public T ViewData { get; protected set; }

        /// <summary>
        /// 默认构造函数
        /// </summary>
        internal RegisterViewModelBase()
        {
            try
            {
                // T needs a public parameterless constructor; if creation throws, the error is
                // logged and ViewData remains null.
                var viewData = Activator.CreateInstance<T>();
                if (viewData != null)
                {
                    SetViewData(viewData);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrorLog("Create viewModel Instance exception:{0},type={1}", ex.Message, this.GetType());
            }
        }

        /// <summary>
        /// Set new viewData to this.
        /// </summary>
        /// <param name="viewdata"></param>
        internal void SetViewData(T viewdata)
        {
            ViewData = viewdata;
        }

        protected TRet OnVMCommunicate<TId, TRet>(TId para)
        {
            // Handlers run synchronously and answer through ReturnObj, which is handed back to the
            // caller; with no handler attached the VMArg comes back as constructed.
            VMArg<TId, TRet> vmArg = new VMArg<TId, TRet>(para);
            VMActonCommunicate?.Invoke(ViewData.CurrentOperate, vmArg, ViewData);
            return vmArg.ReturnObj;
        }

        protected int OnVMProcessStarted(EnumCommonRegisterOperateType operateType, object arg=null)
        {
            // Records the operation before notifying, so handlers and later OnVMCommunicate calls
            // see which operation is current.
            ViewData.CurrentOperate = operateType;
            VMArg<object, bool> vmArg = new VMArg<object, bool>(arg) { ReturnObj = true };
            LogHelper.WriteLog($"ViewModel Process Started: operate={operateType},type={this.GetType()}");
            VMActionProcessStartedWithArg?.Invoke(operateType,vmArg, ViewData);
            if (vmArg.ReturnObj == false)
            {
                // SyncRunWithEvents then skips the body and reports Canceled as the result.
                return (int)EnumResultType.Canceled;
            }
            return 0;
        }

        protected void OnVMProgressUpdated(EnumCommonRegisterOperateType operateType, RunInfo arg)
        {
            // Progress is dropped unless IsRunning is true, and SingleThreadRun is where that flag
            // is set.
            if (!ViewData.IsRunning)
            {
                return;
            }
            VMActionProgressUpdated?.Invoke(operateType, arg, ViewData);
        }

        protected void OnVMProcessComplete(EnumCommonRegisterOperateType operateType, int res)
        {
            ViewData.ResultValue = res;
            LogHelper.WriteLog($"ViewModel Process Completed: operate={operateType},Result Code={res},Result Type={ViewData.ResultType},Class type={this.GetType()}");
            VMActionProcessEnded?.Invoke(operateType, ViewData);
        }

        protected void OnVMFinished()
        {
            // Sends a Completed start followed by a Completed end with 0, as a final pair of
            // events for listeners.
            OnVMProcessStarted(EnumCommonRegisterOperateType.Completed);
            OnVMProcessComplete(EnumCommonRegisterOperateType.Completed, 0);
        }

        protected virtual void OnVMReturnResult()
        {
            VMActionResult?.Invoke(ViewData.ResultType, ViewData);
        }

        protected bool OnVMNeedStop()
        {
            // Either a stop request or any earlier non-zero result ends the run; a stop overwrites
            // the stored code with Stopped.
            if (ViewData.IsStopping)
            {
                ViewData.ResultValue = (int)EnumResultType.Stopped;
            }
            return ViewData.ResultValue != 0;
        }

        #region Process Method

        protected int SyncRunWithEvents(EnumCommonRegisterOperateType oper, Func<int> func,object arg=null,bool isMultiThread=false)
        {
            int iret = 0;
            try
            {
                iret = OnVMProcessStarted(oper, arg);
                if (iret == 0)
                {
                    // A null body counts as success, 0.
                    iret=func?.Invoke() ?? 0;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrorLog($"RunAction {oper} Exception:{ex.Message},type={this.GetType()}");
                iret = (int)EnumResultType.UnkownException;
            }
            // The end hook fires on every path, including cancel and exception, so listeners
            // always see a matching end.
            OnVMProcessComplete(oper, iret);
            return iret;
        }

        protected void MultiThreadRun(EnumCommonRegisterOperateType oper, Func<int> func, object arg = null)
        {
            // Fire and forget: there is no IsRunning guard and no result comes back to the caller,
            // so callers that must not overlap keep their own flag.
            Task.Factory.StartNew(() =>
            {
                SyncRunWithEvents(oper, func, arg, true);
            });
        }


        #region SingleMethod
        /// <summary>
        /// 单线程执行
        /// </summary>
        private void SingleThreadRun(Func<int> func)
        {
            // Checked and set together, so of two calls close together only the first runs.
            lock (ViewData)
            {
                if (ViewData.IsRunning)
                {
                    LogHelper.WriteLog($"the method {func.Method.Name} of {this.GetType().Name} will not run.Because this is running now.");
                    return;
                }
                ViewData.IsRunning = true;
            }
            Task.Factory.StartNew(() =>
            {
                // Clears stop and result state from the previous run before the body starts.
                ViewData.IsStopping = false;
                ViewData.ResultValue = 0;
                int runRet = 0;
                try
                {
                    runRet = func.Invoke();
                }
                catch (Exception ex)
                {
                    LogHelper.WriteErrorLog("RunAction " + func.Method.Name + " Exception:" + ex.Message + ",type=" + this.GetType().Name);
                    runRet = (int)EnumResultType.UnkownException;
                }
                ViewData.IsRunning = false;
                // A stop requested during the run replaces whatever the body returned with
                // Stopped.
                if (ViewData.IsStopping)
                {
                    runRet = (int)EnumResultType.Stopped;
                }
                ViewData.IsStopping = false;
                ViewData.ResultValue = runRet;
                // The result hook fires after IsRunning is cleared, so a handler can start the
                // next run.
                OnVMReturnResult();
            });
        }

        protected void RunSingleStepMethod(EnumCommonRegisterOperateType operateType, Func<int> method)
        {
            SingleThreadRun(() =>
            {
                // Wraps the body in start and end events, so a single-step method gets both the
                // per-operation hooks and the final result hook.
                return SyncRunWithEvents(operateType,()=>
                {
                    return method.Invoke();
                }, null, false);
            });
        }

        protected void RunMultiStepMethod(Func<int> method)
        {
            SingleThreadRun(() =>
            {
                // No start or end events are raised here; each step inside method raises its own,
                // for example through SyncRunWithEvents or SyncRunList.
                return method.Invoke();
            });
        }

        #endregion

        #endregion

        #region List
        /// <summary>
        /// Runs funcRuni once per index, from totalCount - 1 down to 0, with at most semaporeCount
        /// calls at once, and returns 0 or the stop code. beforeDoneCount offsets progress for work
        /// finished earlier: with 3 done before and totalCount 5, the second success reports 5 of
        /// 8.
        /// </summary>
        protected int SyncRunList(EnumCommonRegisterOperateType opertype, int totalCount, Func<int, int> funcRuni, int semaporeCount = 1, int beforeDoneCount = 0)
        {
            return SyncRunWithEvents(opertype, () =>
             {
                 int iResult = 0;
                 int iSucceed = 0;
                 if (totalCount > 0)
                 {
                     var runCount = 0;
                     var resetEvent = new AutoResetEvent(false);
                     var semaphore = new Semaphore(0, semaporeCount);
                     // The semaphore starts with no free slots and is then filled, so
                     // semaporeCount slots are free.
                     semaphore.Release(semaporeCount);
                     for (int runi = totalCount - 1; runi >= 0; runi--)
                     {
                         var trunindex = runi;
                         // Waiting for a free slot before each launch is what bounds concurrency.
                         semaphore.WaitOne();
                         // Checked before each launch. Once it trips, no further index starts and
                         // the wait below is released at once, while calls already running carry
                         // on.
                         if (OnVMNeedStop())
                         {
                             iResult = ViewData.ResultValue;
                         }
                         if (iResult != 0)
                         {
                             resetEvent.Set();
                             break;
                         }
                         Task.Factory.StartNew(() =>
                         {
                             try
                             {
                                 int iret = funcRuni(trunindex);
                                 // Only successes report progress; a failure or an exception
                                 // counts only toward runCount.
                                 if (iret == 0)
                                 {
                                     Interlocked.Increment(ref iSucceed);
                                     var total = totalCount+ beforeDoneCount;
                                     var succeed = iSucceed + beforeDoneCount;
                                     RunInfo runInfo = new RunInfo(iret, this, succeed, total);
                                     OnVMProgressUpdated(opertype, runInfo);
                                 }
                             }
                             catch
                             { 

                             }
                             finally
                             {
                                 Interlocked.Increment(ref runCount);
                                 semaphore.Release();
                                 // The task that completes the last index waits one second before
                                 // waking the loop, after which the summary is recorded.
                                 if (runCount == totalCount)
                                 {
                                     Thread.Sleep(1000);
                                     resetEvent.Set();
                                 }
                             }
                         });
                     }
                     resetEvent.WaitOne();
                 }
                 // The summary counts successes from this call only, without beforeDoneCount.
                 ViewData.ResultInfo = new RunInfo(iResult, this, iSucceed, totalCount);
                 return iResult;
             }, null, false);
        }
        #endregion

        #region other

        protected void StopInTask(Action act, bool isShowCancel)
        {
            if (isShowCancel)
            {
                // With isShowCancel false the stop flag is not set, so running loops do not see a
                // stop and the result is not marked Stopped.
                ViewData.IsStopping = true;
            }
            Task.Factory.StartNew(() =>
            {
                try
                {
                    act?.Invoke();
                }
                catch
                {

                }
            });
        }

        #endregion

        #region Info
        /// <summary>
        /// 获取平台信息
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        protected int GetInfo<TData>(string token, string linksite, object jsonobj = null, Action<TData> httpResponseHandler = null)
        {
            //从网站端获取当前产品信息
            try
            {
                // An empty or whitespace token returns 200002 and no request is made. The JSON is
                // handed to httpResponseHandler only through HttpClientHelper.
                if (string.IsNullOrWhiteSpace(token))
                {
                    return (int)EnumResultType.NoToken;
                }
                // Sends an Accept header for JSON and the token as a Bearer Authorization header.
                System.Collections.Generic.Dictionary<string, string> headParam = new System.Collections.Generic.Dictionary<string, string>();
                headParam.Add("Accept", "application/json");
                headParam.Add("Authorization", "Bearer " + token);
                return HttpClientHelper.Get(linksite, jsonobj, httpResponseHandler, headParam, false);
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("GetInfo Exception", ex);
                // Exceptions thrown while building or sending the request become UnkownException
                // instead of reaching the run wrapper.
                return (int)EnumResultType.UnkownException;
            }
        }

       
        #endregion
    }
    /// <summary>
    /// An ICommand backed by delegates: CanExecute is true when there is no predicate, and Execute
    /// checks CanExecute again before running.
    /// </summary>
    class VMCommand : ICommand
    {


        public event EventHandler CanExecuteChanged
        {
            add
            {
                // Subscribes to CommandManager.RequerySuggested only when a predicate exists,
                // since a command without one always answers true.
                if(_canExecute!=null)
                    CommandManager.RequerySuggested += value;
            }
            remove
            {
                if (_canExecute != null)
                    CommandManager.RequerySuggested -= value;
            }
        }

        private Func<object, bool> _canExecute;
        private Action<object> _execute;

        public VMCommand(Action<object> execute)
            : this(execute, null)
        {
        }

        public VMCommand(Action<object> execute, Func<object, bool> canExecute)
        {
            this._execute = execute;
            this._canExecute = canExecute;
        }

        public bool CanExecute(object parameter)
        {
            if (_canExecute == null)
            {
                return true;
            }
            return _canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            if (_execute != null && CanExecute(parameter))
            {
                _execute(parameter);
            }
        }
    }
}
