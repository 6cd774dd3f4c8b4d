/*
 * Wraps the SimpleIoc container. It installs the container as the service locator and resolves
 * services without throwing when they are missing. It also picks which constructor of a type
 * should be used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TS.MvvmLight.Ioc;
using TS.MvvmLight.ServiceLocation;

namespace AppService.Core
{
    public static class IoC
    {
        /// <summary>
        /// Runs once, at the first use of IoC, before any call can reach the locator.
        /// </summary>
        static IoC()
        {
            TS.MvvmLight.ServiceLocation.ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);
        }

        /// <summary>
        /// More than two constructors, or two with none named .cctor, must be settled by
        /// [PreferredConstructor]. Otherwise the single remaining constructor must be public. For
        /// example, two public constructors with one marked preferred returns that marked one.
        /// </summary>
        public static ConstructorInfo GetConstructorInfo(Type serviceType)
        {
            ConstructorInfo[] constructors = serviceType.GetConstructors();
            if (constructors.Length > 1)
            {
                if (constructors.Length > 2)
                {
                    return GetPreferredConstructorInfo(constructors, serviceType);
                }

                if (constructors.FirstOrDefault((ConstructorInfo i) => i.Name == ".cctor") == null)
                {
                    return GetPreferredConstructorInfo(constructors, serviceType);
                }

                ConstructorInfo result = constructors.FirstOrDefault((ConstructorInfo i) => i.Name != ".cctor");
                if (result == null || !result.IsPublic)
                {
                    throw new ActivationException(
                        $"Cannot register: No public constructor found in {serviceType.Name}.");
                }

                return result;
            }

            // Zero constructors, or a single non-public one, cannot be used for activation.
            if (constructors.Length == 0 || (constructors.Length == 1 && !constructors[0].IsPublic))
            {
                throw new ActivationException(
                    $"Cannot register: No public constructor found in {serviceType.Name}.");
            }

            return constructors[0];
        }

        /// <summary>
        /// Returns the first constructor carrying PreferredConstructorAttribute; it throws when
        /// none carries it.
        /// </summary>
        private static ConstructorInfo GetPreferredConstructorInfo(IEnumerable<ConstructorInfo> constructorInfos, Type resolveTo)
        {
            ConstructorInfo constructorInfo = constructorInfos.Select(t => new
            {
                t,
                attribute = Attribute.GetCustomAttribute(t, typeof(PreferredConstructorAttribute))
            }).Where(d => d.attribute != null)
                .Select(d => d.t).FirstOrDefault();
            if (constructorInfo == null)
            {
                throw new ActivationException(
                    $"Cannot register: Multiple constructors found in {resolveTo.Name} but none marked with PreferredConstructor.");
            }

            return constructorInfo;
        }

        /// <summary>
        /// Returns default(T), which is null for interfaces, when T is not registered, so callers
        /// must be ready for null.
        /// </summary>
        public static T Get<T>()
        {
            return SimpleIoc.Default.IsRegistered<T>() ? SimpleIoc.Default.GetInstance<T>() : default(T);
        }
    }
}
