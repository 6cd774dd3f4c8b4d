/*
 * Navigation contract: the current view, hooks before navigating, after it and on failure, view
 * model lookup, and a suffix rule pairing views with view models.
 */
using System;

namespace AppService.VVM
{
    public interface INavigation
    {
        /// <summary>
        /// 当前页面
        /// </summary>
        IView CurrentView { get; }

        void OnNavigated(IView view);
        void OnNavigationFailed(Exception error);

        bool OnNavigating(IView view);

        IViewModel GetViewModel(IView view);

        void SetVVMAssociationRule(string viewSuffix, string viewModelSuffix);
    }
}
