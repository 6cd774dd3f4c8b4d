// Stand-in for TS.MvvmLight's view-model bases: hands on to GalaSoft.MvvmLight of NuGet
// MvvmLightLibsStd10.
namespace TS.MvvmLight
{
    /// <summary>
    /// Base of the view models (RaisePropertyChanged, IsInDesignModeStatic).
    /// </summary>
    public abstract class ViewModelBase : GalaSoft.MvvmLight.ViewModelBase
    {
    }

    /// <summary>
    /// Bindable base with property change notification.
    /// </summary>
    public class BindBase : GalaSoft.MvvmLight.ObservableObject
    {
    }
}
