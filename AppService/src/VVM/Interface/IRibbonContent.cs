/*
 * Exposes a settable ContentControl that holds ribbon content.
 */
using AppService.VVM;
using System.Windows.Controls;

namespace AppService.VVM.Interface
{
    public interface IRibbonContent
    {
        ContentControl RibbonContentProperty
        {
            get;
            set;
        }
    }
}
