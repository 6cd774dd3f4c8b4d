namespace AppService.VVM
{
    /// <summary>
    /// 所有viewmodel应该继承此接口
    /// </summary>
    public interface IViewModel
    {
        /// <summary>
        /// 当前页面是否允许跳转(如果为true,则切换页面时不会隐藏NavigationFrame)，默认为false
        /// </summary>
        bool CanNavigation { get; set; }

        /// <summary>
        /// 绑定视图成功后进行调用,切换页面时会自动调用
        /// </summary>
        /// <param name="view"></param>
        void OnViewLoaded(IView view);
        /// <summary>
        /// 激活后调用,切换页面时不会再次调用
        /// </summary>
        void OnActivate();
        /// <summary>
        /// 该页面关闭后执行(调用vnavigationframe.navgate()的时候执行),切换页面时不会再次调用
        /// </summary>
        void OnDeactivate();
        /// <summary>
        /// 真正关闭页面后调用
        /// </summary>
        void OnClosing(ref bool isCancel);
    }
}
