// Stand-in for TS.MvvmLight.Ioc (a fork of MVVM Light): hands the container on to
// GalaSoft.MvvmLight.Ioc.SimpleIoc of NuGet MvvmLightLibsStd10.
using System;

namespace TS.MvvmLight.Ioc
{
    /// <summary>
    /// The container contract the application receives in RegisterRequiredTypes.
    /// </summary>
    public interface ISimpleIoc : GalaSoft.MvvmLight.Ioc.ISimpleIoc
    {
    }

    /// <summary>
    /// MVVM Light's SimpleIoc, also usable as the CommonServiceLocator provider.
    /// </summary>
    public class SimpleIoc : GalaSoft.MvvmLight.Ioc.SimpleIoc, ISimpleIoc, CommonServiceLocator.IServiceLocator
    {
        /// <summary>
        /// The shared container.
        /// </summary>
        public static new SimpleIoc Default { get; } = new SimpleIoc();
    }

    /// <summary>
    /// Marks the constructor to use when a class has several.
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor)]
    public sealed class PreferredConstructorAttribute : Attribute
    {
    }
}
