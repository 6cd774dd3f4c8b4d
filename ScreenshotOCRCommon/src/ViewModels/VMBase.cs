/*
 * Base for the view models: Navigate fetches the NavigationService that ViewModelLocator's static
 * constructor registers in SimpleIoc.default.
 */
using ScreenshotOCRCommon.Enum;
using System.Windows.Controls;

namespace ScreenshotOCRCommon.ViewModels
{
    public class VMBase : TS.MvvmLight.ViewModelBase
    {
        /// <summary>
        /// 导航依赖属性
        /// </summary>
        public TS.MvvmLight.Views.NavigationService<PageToken> Navigate
        {
            get { return TS.MvvmLight.Ioc.SimpleIoc.Default.GetInstance<TS.MvvmLight.Views.NavigationService<PageToken>>(); }
        }
    }
}
