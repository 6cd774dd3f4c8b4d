/*
 * Default navigation service that pairs each view with a view model by naming convention and
 * drives activation as views change. GetViewModel prefers an IViewModel already in the view's
 * DataContext. Otherwise it maps the view's type name to a type in the same assembly, registers a
 * SimpleIoc factory for it once under its full name, and resolves it. OnNavigated deactivates the
 * previous view's model, activates the new one and caches it in the view's ViewModel property.
 * OnNavigating asks the target's model whether navigation may proceed.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using AppService.Component;
using AppService.Core;
using TS.MvvmLight.Ioc;

namespace AppService.VVM
{
    /// <summary>
    /// A class in charge of window's navigating.
    /// </summary>
    public class DefaultNavigation : INavigation
    {
        /// <summary>
        /// With the default convention, a LoginView is paired with a LoginViewModel.
        /// </summary>
        private string _viewSuffix = "View";
        private string _viewModelSuffix = "ViewModel";

        private IView _currentView;
        /// <summary>
        /// Gets current display view.
        /// </summary>
        public IView CurrentView
        {
            get { return _currentView; }
        }

        /// <summary>
        /// 设置自动查找VM的默认规则
        /// </summary>
        /// <param name="viewSuffix">View后缀名</param>
        /// <param name="viewModelSuffix">ViewModel后缀名</param>
        public void SetVVMAssociationRule(string viewSuffix, string viewModelSuffix)
        {
            // Both suffixes must be non-empty; otherwise the call changes neither.
            if (string.IsNullOrEmpty(viewSuffix) || string.IsNullOrEmpty(viewModelSuffix))
            {
                return;
            }

            _viewSuffix = viewSuffix;
            _viewModelSuffix = viewModelSuffix;
        }

        /// <summary>
        /// 获取View匹配的ViewModel实例
        /// </summary>
        /// <param name="view">匹配真实View VM的虚拟View对象</param>
        /// <returns></returns>
        public IViewModel GetViewModel(IView view)
        {
            try
            {
                //检查是否已经初始化了DataContext
                if (view is FrameworkElement)
                {
                    object dataContext = (view as FrameworkElement).DataContext;
                    if (dataContext != null && dataContext is IViewModel)
                    {
                        return dataContext as IViewModel;
                    }
                }

                // Replace changes every occurrence, case-sensitively; with the default suffixes,
                // "LoginView" becomes "LoginViewModel".
                string viewModelName = view.GetType().Name.Replace(_viewSuffix, _viewModelSuffix);
                // Only the view's own assembly is searched, and DefinedTypes can throw
                // ReflectionTypeLoadException, which is handled below.
                var viewModelInfos =
                    view.GetType().Assembly.DefinedTypes
                        .Where(vm => vm.Name == viewModelName)
                        .ToList();

                TypeInfo vmInfo;
                if (viewModelInfos.Count > 1)
                {
                    // When several types share the name, the full name decides:
                    // App.Views.LoginView becomes App.ViewModels.LoginViewModel, because "Views"
                    // also contains the suffix. If no candidate has that full name, the result is
                    // null.
                    string viewModelFullName = view.GetType().FullName.Replace(_viewSuffix, _viewModelSuffix);
                    vmInfo = viewModelInfos.FirstOrDefault(p => p.FullName == viewModelFullName);
                }
                else
                {
                    vmInfo = viewModelInfos.FirstOrDefault();
                }

                if (vmInfo != null)
                {
                    // The factory is registered only once per view model full name, and later
                    // calls resolve by that key.
                    if (SimpleIoc.Default.IsRegistered<IViewModel>(vmInfo.FullName) == false)
                    {
                        //Gets ViewModel type 
                        SimpleIoc.Default.Register<IViewModel>(() => 
                        { 
                              ConstructorInfo constructor = IoC.GetConstructorInfo(vmInfo);
                              // Each constructor argument is resolved from SimpleIoc by its
                              // parameter type, so every constructor dependency must be registered
                              // there.
                              object[] args = constructor.GetParameters().Select(p => SimpleIoc.Default.GetInstance(p.ParameterType)).ToArray();
                              return (IViewModel)constructor.Invoke(args);
                        }, vmInfo.FullName, true);
                    }

                    return SimpleIoc.Default.GetInstance<IViewModel>(vmInfo.FullName);
                }
            }
            catch (TargetInvocationException ex)
            {
                // A failure inside view model construction is logged through its inner exception,
                // and GetViewModel then returns null instead of throwing.
                Component.Components.Logger?.Error(ex.InnerException ?? ex);
            }
            catch (ReflectionTypeLoadException ex)
            {
                // Each loader exception is logged on its own before the exception is rethrown.
                if (ex.LoaderExceptions != null)
                {
                    foreach (var e in ex.LoaderExceptions)
                    {
                        Component.Components.Logger?.Error(e);
                    }
                }

                throw;
            }
            catch (Exception ex)
            {
                Component.Components.Logger?.Error(ex);
                throw;
            }

            return null;
        }

        /// <summary>
        /// Occurs when a View navigated.
        /// </summary>
        /// <param name="view"></param>
        public void OnNavigated(IView view)
        {

            // A view that is not a FrameworkElement is ignored entirely, and CurrentView does not
            // change.
            if (view is FrameworkElement)
            {
                // 去激活原页面
                object ovm = null;
                if (_currentView != null)
                {
                    ovm = ((FrameworkElement) _currentView).DataContext;
                    if (ovm != null)
                    {
                        (ovm as IViewModel)?.OnDeactivate();
                    }
                }
                
                _currentView = view;

                // Set the new view's ViewModel to DataContext
                if (_currentView.ViewModel != null)
                {
                    ((FrameworkElement)_currentView).DataContext = _currentView.ViewModel;
                    // A view navigated to before is activated again; its ViewLoadEvent is already
                    // wired.
                    (_currentView.ViewModel as IViewModel)?.OnActivate();
                    return;
                }
                // The result is assigned to DataContext even when it is null, which clears any
                // earlier value on this view.
                var vm = GetViewModel(_currentView);
                ((FrameworkElement)_currentView).DataContext = vm;
                if (vm == null)
                {
                    Component.Components.Logger?.Warn($"Can not find {_currentView} ViewModel.");
                    return;
                }

                // Caching the view model means a later navigation to this same view instance takes
                // the early return above.
                _currentView.ViewModel = vm;
                vm.OnActivate();

                // Assignment replaces any earlier handler, and BaseView raises it on every Loaded
                // event, so OnViewLoaded may run more than once.
                _currentView.ViewLoadEvent = (sender, e) =>
                {
                    vm.OnViewLoaded(view);
                };
            }
        }

        /// <summary>
        /// Gets could navigating.
        /// </summary>
        /// <param name="view"></param>
        /// <returns></returns>
        public bool OnNavigating(IView view)
        {
            if (view != null)
            {
                // The target view's model is resolved here, which may construct and register it
                // before navigation happens.
                var vm = GetViewModel(view);
                if (vm != null)
                {
                    return vm.CanNavigation;
                }
            }

            // A null view, or one with no resolvable model, allows navigation.
            return true;
        }

        /// <summary>
        /// Occurs when a error has been happened.
        /// </summary>
        /// <param name="error"></param>
        public void OnNavigationFailed(Exception error)
        {
            Component.Components.Logger?.Error(error);
        }

    }
}
