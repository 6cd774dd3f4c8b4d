/*
 * Checks how IoC picks a constructor and what Get gives for an unregistered type. A type with one
 * public constructor gets that one, and a type with several gets the one marked
 * PreferredConstructor. Several unmarked public constructors, or none public at all, leave no
 * choice, so GetConstructorInfo throws ActivationException. Get of an interface that was never
 * registered gives null instead of throwing.
 */
using System;
using AppService.Core;
using TS.MvvmLight.Ioc;
using TS.MvvmLight.ServiceLocation;
using Xunit;

namespace ScreenshotOCR.Tests
{
    public class AppServiceTests
    {
        public class OnePublic
        {
            public OnePublic() { }
        }

        public class OneMarked
        {
            public OneMarked() { }

            /// <summary>
            /// The mark is what makes this one-parameter constructor win over the parameterless
            /// one, so the chosen constructor has exactly one parameter.
            /// </summary>
            [PreferredConstructor]
            public OneMarked(int value) { }
        }

        public class NoneMarked
        {
            public NoneMarked() { }

            /// <summary>
            /// Two public constructors with no mark between them give IoC nothing to choose by.
            /// </summary>
            public NoneMarked(int value) { }
        }

        public class NonePublic
        {
            /// <summary>
            /// Being private leaves no public constructor at all.
            /// </summary>
            private NonePublic() { }
        }

        public interface INeverRegistered
        {
        }

        [Fact]
        public void GetConstructorInfo_PicksTheOnlyPublicOrTheMarkedConstructor()
        {
            Assert.Empty(IoC.GetConstructorInfo(typeof(OnePublic)).GetParameters());
            Assert.Single(IoC.GetConstructorInfo(typeof(OneMarked)).GetParameters());
        }

        [Theory]
        [InlineData(typeof(NoneMarked))]
        [InlineData(typeof(NonePublic))]
        public void GetConstructorInfo_ThrowsWithoutAChoice(Type type)
        {
            Assert.Throws<ActivationException>(() => IoC.GetConstructorInfo(type));
        }

        [Fact]
        public void Get_GivesNullForATypeNeverRegistered()
        {
            Assert.Null(IoC.Get<INeverRegistered>());
        }
    }
}
