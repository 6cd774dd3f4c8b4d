/*
 * Login badge control that shows either a logged-on or a not-logged-on look and opens the register
 * flow on any mouse press. The constructor picks one of two helper classes by the registration
 * type and takes the view model from it. On Loaded the view model tries an automatic logon, and
 * ShowState applies the matching header or style. When a logon or background logon ends, the
 * helper shows the result and the state is redrawn, binding the helper's view data only in the
 * registered case.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommonRegister.Enums;
using CommonRegister.HelpersInternal;
using CommonRegister.Models;
using CommonRegister.Views.ViewControls;
using CommonRegister.Views.ViewHelpers;
namespace CommonRegister.Helpers
{
    /// <summary>
    /// CommonRg_LoginUser.xaml 的交互逻辑
    /// </summary>
    public partial class CommonRg_LoginUser : ViewControlBase
    {
        private Style defaultStyle;
        private CtlLoginUserHelper _helper;
        public CommonRg_LoginUser()
        {
            InitializeComponent();
            Loaded += CommonRg_LoginUser_Loaded;
            PreviewMouseDown += CommonRg_LoginUser_PreviewMouseDown;
            // Captured after InitializeComponent so SetState can return to the XAML-defined style
            // after a named resource style has replaced it.
            defaultStyle = Style;
            if (ResourceDictionaryHelper.RegisterType == EnumRegisterType.Common)
            {
                _helper = new CtlLoginUserHelper();
            }
            else
            {
                // Any register type other than Common gets the domestic helper, which must derive
                // from CtlLoginUserHelper to fit this field.
                _helper = new CtlLoginUserDomesticHelper();
            }
            vm = _helper.ViewModel;
        }
        private CommonRegister.ViewModels.NewRegister.ILogonViewModel vm;
        private void CommonRg_LoginUser_Loaded(object sender, RoutedEventArgs e)
        {
            // AutoLogon runs before ShowState so IsRegisted already reflects a stored logon; WPF
            // can raise Loaded again when the control re-enters the tree, repeating both calls.
            vm.AutoLogon();
            ShowState();
        }
        private void ShowState()
        {
            if (vm.IsRegisted)
            {
                SetState(ResourceDictionaryHelper.LogonHeader, "crStyle_Logon");
                //设置绑定信息
                this.DataContext = _helper.ViewData;
            }
            else
            {
                SetState(ResourceDictionaryHelper.NoLogonHeader, "crStyle_noLogon");
            }
        }
        /// <summary>
        /// 设置状态，比如登录后，设置是否收缩状态，是否弹出登录/注册，是否隐藏收缩头
        /// </summary>
        private void SetState(object header, string temlatekey)
        {
            // A non-null header replaces the whole content and restores the default style; a null
            // header leaves content alone and applies the style under temlatekey, and FindResource
            // throws if that key is not found.
            if (header != null)
            {
                Content = header;
                Style = defaultStyle;
            }
            else
            {
                Style = (Style)this.FindResource(temlatekey);
            }
        }
        private void CommonRg_LoginUser_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // PreviewMouseDown tunnels, so a press on any child element also opens the register
            // view.
            _helper.ShowRegister();
        }
        internal override void OnViewProcessEnded(EnumCommonRegisterOperateType operatetype, ViewDataBase viewData)
        {
            base.OnViewProcessEnded(operatetype, viewData);
            // Other operation types only reach the base handler and leave the shown state as it
            // was.
            if (operatetype == EnumCommonRegisterOperateType.LogOn || operatetype == EnumCommonRegisterOperateType.LogOnBackground)
            {
                _helper.ShowResult(operatetype, viewData);
                ShowState();
            }
        }
        private void Grid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ViewHelper.ClipCircle(sender as FrameworkElement);
        }
    }
}
