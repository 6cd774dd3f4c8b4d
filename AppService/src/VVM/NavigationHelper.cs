using System;
using System.Windows.Controls;
using System.Windows.Input;
using AppService.Core;

namespace AppService.VVM
{
    /// <summary>
    /// 页面(UserControl)导航助手类
    /// </summary>
    public static class NavigationHelper
    {
        /// <summary>
        /// 导航泛型Frame
        /// </summary>
        public static ContentControl NavigationFrame;

        /// <summary>
        /// 往回走
        /// </summary>
        public static void BrowseBack(string param, ContentControl parentFrame = null)
        {
            // Marshalled to the UI thread. Without parentFrame, NavigationFrame is the target and
            // must be set beforehand. A null target makes the routed command use the element with
            // keyboard focus.
            Execute.OnUIThread(() => NavigationCommands.BrowseBack.Execute(param, parentFrame ?? NavigationFrame));
        }

        /// <summary>
        /// 往前进
        /// </summary>
        public static void GoToPage(string param, ContentControl parentFrame = null)
        {
            Execute.OnUIThread(() => NavigationCommands.GoToPage.Execute(param, parentFrame ?? NavigationFrame));
        }

        /// <summary>
        /// 页面跳转
        /// </summary>
        /// <param name="viewType">tpye of view</param>
        /// <param name="parentFrame">specific a parent frame</param>
        public static void Goto(Type viewType, ContentControl parentFrame = null)
        {
            Execute.OnUIThread(
                () =>
                    NavigationCommands.GoToPage.Execute(
                        GetUriString(viewType),
                        parentFrame ?? NavigationFrame));
        }

        /// <summary>
        /// 页面重新定位
        /// </summary>
        /// <param name="viewType">tpye of view</param>
        /// <param name="parentFrame">specific a parent frame</param>
        public static void Back(Type viewType, ContentControl parentFrame = null)
        {
            Execute.OnUIThread(
                () =>
                    NavigationCommands.BrowseBack.Execute(
                        GetUriString(viewType),
                        parentFrame ?? NavigationFrame));
        }

        /// <summary>
        /// Builds a pack-style path, for example type MyApp.Views.MainView in assembly MyApp gives
        /// "/MyApp;component/Views/MainView.xaml". This requires the namespace to mirror folders
        /// and begin with the assembly name. Only dot-free assembly names get the ;component form,
        /// because dots become slashes first.
        /// </summary>
        private static string GetUriString(Type viewType)
        {
            string dllUri = viewType.FullName.Replace(".", "/");
            string dllName = viewType.Assembly.GetName().Name;
            // Only the leading assembly name becomes the ;component prefix.
            if (dllUri.StartsWith(dllName + "/"))
            {
                dllUri = "/" + dllName + ";component" + dllUri.Substring(dllName.Length);
            }
            return dllUri + ".xaml";
        }
    }
}
