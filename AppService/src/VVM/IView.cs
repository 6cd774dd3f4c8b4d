/*
 * Contract every view implements: a navigation frame marked obsolete, a settable view model and a
 * settable handler for its load event.
 */
using System;
using System.Windows.Controls;

namespace AppService.VVM
{
    /// <summary>
    /// 所有视图应该继承此接口
    /// </summary>
    public interface IView
    {
        [Obsolete("后续版本会移除此对象")]
        ContentControl NavigationFrame
        {
            get;
        }
        object ViewModel
        {
            get;
            set;
        }

        EventHandler ViewLoadEvent
        {
            get;
            set;
        }
    }
}
