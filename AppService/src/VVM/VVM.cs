/*
 * Base classes for the view and view model pair used by DefaultNavigation. ViewModelBase supplies
 * no-op lifecycle hooks with permissive defaults. BaseView raises ViewLoadEvent on Loaded and
 * exposes a ViewModel dependency property that navigation uses to cache the paired model.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using AppService.Core;
using AppService.Component;
using TS.MvvmLight.Ioc;
using TS.MvvmLight.Messaging;

namespace AppService.VVM
{
    /// <summary>
    /// View模型基类
    /// </summary>
    public class ViewModelBase : BindableBase, IViewModel
    {
        /// <summary>
        /// 页面
        /// </summary>
        protected IView View;

        /// <summary>
        /// 获取或设置 是否允许导航
        /// </summary>
        public bool CanNavigation { get; set; }

        private IMessenger _messengerInstance;

        /// <summary>
        /// 本地消息者
        /// </summary>
        protected IMessenger MessengerInstance
        {
            // With no messenger set, or after setting null, Messenger.Default is used.
            get { return _messengerInstance ?? Messenger.Default; }
            set { _messengerInstance = value; }
        }

        /// <summary>
        /// 日志记录器
        /// </summary>
        protected AppService.Component.ILog Logger = Component.Components.Logger;

        /// <summary>
        /// View模型基类
        /// </summary>
        public ViewModelBase()
        {
            // Navigation is allowed unless a subclass turns it off, and
            // DefaultNavigation.OnNavigating reads this value.
            CanNavigation = true;
        }

        public virtual void OnViewLoaded(IView view)
        {
            // Only the first view passed in is kept, and later loads do not replace it.
            if (View == null)
            {
                View = view;
            }
        }

        public virtual void OnActivate()
        {
        }

        public virtual void OnDeactivate()
        {
        }

        public virtual void CanClose(Action<bool> callback)
        {
            // The default answer is an immediate, synchronous true.
            callback(true);
        }

        public virtual void OnClosing(ref bool isCancel)
        {
        }

        public void OnViewLoading(IView view)
        {
        }

    }


    /// <summary>
    /// MVVM视图基类
    /// </summary>
    public class BaseView : UserControl, IView
    {

        public BaseView()
        {
            Loaded += BaseView_Loaded;
        }

        private void BaseView_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire more than once, for instance each time the view is added back to the
            // visual tree, so this handler may run repeatedly.
            ViewLoadEvent?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// 页面加载事件
        /// </summary>
        public EventHandler ViewLoadEvent { get; set; }

        /// <summary>
        /// 包含此页面的composite UI Layout， NavigationContainer
        /// </summary>
        public ContentControl NavigationFrame
        {
            // Every BaseView returns the same static NavigationHelper.NavigationFrame.
            get { return AppService.VVM.NavigationHelper.NavigationFrame; }
        }

        /// <summary>
        /// 依赖属性： ViewModel
        /// </summary>
        public object ViewModel
        {
            get { return GetValue(ViewModelProperty); }
            set { SetValue(ViewModelProperty, value); }
        }

        /// <summary>
        /// Identifies the ViewModel DependencyProperty
        /// </summary>
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register(
                "ViewModel",
                typeof(object),
                typeof(BaseView),
                new PropertyMetadata(null));

    }

}
