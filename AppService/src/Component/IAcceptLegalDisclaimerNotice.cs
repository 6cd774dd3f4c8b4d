/*
 * Contract for a legal disclaimer notice: an acceptance flag, an object giving where it is shown,
 * and handlers for accepting it and opening the document.
 */
namespace AppService.Component
{
    public interface IAcceptLegalDisclaimerNotice
    {
        bool IsAcceptLegalDisclaimerNotice { get; set; }
        /// <summary>
        /// EULA 显示窗口的WPF，UserControl为空，TextBox宽度为350
        /// </summary>
        object Location { get; }
        void OnAccept();
        /// <summary>
        /// 调用相关程序打开Eula文档
        /// </summary>
        void OnOpen();
    }
}
