// Stand-in for TS.MvvmLight.ServiceLocation: hands on to NuGet CommonServiceLocator.
using System;

namespace TS.MvvmLight.ServiceLocation
{
    /// <summary>
    /// The ambient service locator.
    /// </summary>
    public static class ServiceLocator
    {
        public static void SetLocatorProvider(CommonServiceLocator.ServiceLocatorProvider newProvider)
        {
            CommonServiceLocator.ServiceLocator.SetLocatorProvider(newProvider);
        }
    }

    /// <summary>
    /// Thrown when a type cannot be registered or resolved.
    /// </summary>
    public class ActivationException : CommonServiceLocator.ActivationException
    {
        public ActivationException(string message) : base(message)
        {
        }
    }
}
