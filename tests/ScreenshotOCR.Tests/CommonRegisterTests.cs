/*
 * Runs sign-up, log-on, password reset, permission fetches and log-out against one local server
 * that all tests of the class share through the fixture. Each test makes its own account under a
 * random e-mail, so the tests never meet on the server. LogonAccountViewModel.Instance,
 * RegisterWithoutWrapperHelper.IsRegisted and the result events are static and shared. Results
 * arrive only through static events, so each wait subscribes before starting the operation and
 * unsubscribes in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CommonRegister.Enums;
using CommonRegister.Helpers;
using CommonRegister.HelpersInternal;
using CommonRegister.Models;
using CommonRegister.Models.HttpJsons;
using CommonRegister.Models.HttpJsons.AccountSystem;
using CommonRegister.ViewModels;
using CommonRegister.ViewModels.NewRegister;
using StandInServer;
using Xunit;

namespace ScreenshotOCR.Tests
{
    /// <summary>
    /// The account jobs of CommonRegister, through its view models and RegisterWithoutWrapperHelper,
    /// against the stand-in server started on a free loopback port.
    /// </summary>
    public class CommonRegisterTests : IClassFixture<CommonRegisterTests.ServerFixture>
    {
        public class ServerFixture : IDisposable
        {
            /// <summary>
            /// xUnit builds the fixture once for the class, so one server serves every test and is
            /// disposed after the last.
            /// </summary>
            public Server Server { get; } = Server.Start();

            public ServerFixture()
            {
                // The helper's base URL, product and register type are static settings, so they
                // must be set before any test sends a request; every request then goes to this
                // server.
                ResourceDictionaryHelper.BaseUrl = Server.BaseUrl;
                ResourceDictionaryHelper.InitProductInfo(new ProductInfo { ProductID = 1, Brand = "Brand", Product = "Product", ProductName = "Product" });
                ResourceDictionaryHelper.InitRegisterType(EnumRegisterType.Domestic);
            }

            public void Dispose()
            {
                Server.Dispose();
            }
        }

        /// <summary>
        /// The bound for every wait, so a lost event fails the test instead of hanging it.
        /// </summary>
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(20);
        private readonly Server server;

        public CommonRegisterTests(ServerFixture fixture)
        {
            server = fixture.Server;
        }

        /// <summary>
        /// Starts a view model operation and returns the result code the views get for it
        /// (Completed: the end of the whole run).
        /// </summary>
        private static int Await(EnumCommonRegisterOperateType operate, ViewDataBase data, Action start)
        {
            // RunContinuationsAsynchronously keeps TrySetResult from running continuations on the
            // thread that raises the event.
            var done = new TaskCompletionSource<int>(TaskCreationOptions.RunContinuationsAsynchronously);
            // Filters on both the operation and the same ViewData instance, so events from other
            // operations or view models never end this wait; the value is that ViewData's
            // ResultValue.
            Action<EnumCommonRegisterOperateType, ViewDataBase> ended = (op, vd) =>
            {
                if (op == operate && vd == data)
                {
                    done.TrySetResult(vd.ResultValue);
                }
            };
            // Used only when waiting for Completed; it gives the EnumResultType as an int. If both
            // handlers fire, TrySetResult keeps the first value and ignores the later one.
            Action<EnumResultType, ViewDataBase> result = (r, vd) =>
            {
                if (operate == EnumCommonRegisterOperateType.Completed && vd == data)
                {
                    done.TrySetResult((int)r);
                }
            };
            // Subscribing before start() catches a result even if it is raised during start
            // itself.
            RegisterViewModelBase.VMActionProcessEnded += ended;
            RegisterViewModelBase.VMActionResult += result;
            try
            {
                start();
                Assert.True(done.Task.Wait(Timeout));
                return done.Task.Result;
            }
            finally
            {
                // The events are static, so a handler left behind would outlive this call and keep
                // catching events of later operations.
                RegisterViewModelBase.VMActionProcessEnded -= ended;
                RegisterViewModelBase.VMActionResult -= result;
            }
        }

        /// <summary>
        /// Asks for the e-mailed code, then signs up or resets the password with it; the result code.
        /// </summary>
        private int WithIssuedCode(SignupAccountViewModel vm, string email, string password, Func<string, string> code = null)
        {
            // The code has to be requested, with result 0, before the server has one to hand out
            // for this e-mail.
            Assert.Equal(0, Await(EnumCommonRegisterOperateType.GetVertifyCode, vm.ViewData, () => vm.GetVertifyCode(email)));
            var issued = server.IssuedCode(email);
            // The code function lets a test send something other than the issued code; null sends
            // the issued one unchanged.
            return Await(EnumCommonRegisterOperateType.Completed, vm.ViewData, () => vm.DoAction(email, code == null ? issued : code(issued), password));
        }

        private static int LogOn(string email, string password)
        {
            // The same singleton every test logs on through, with the same ViewData instance.
            var vm = LogonAccountViewModel.Instance;
            return Await(EnumCommonRegisterOperateType.Completed, vm.ViewData, () => vm.Logon(email, password));
        }

        private string NewAccount(string password)
        {
            // The Guid "N" format gives 32 hex digits, so no two tests share an account on the
            // shared server.
            var email = "u" + Guid.NewGuid().ToString("N") + "@example.com";
            Assert.Equal(0, WithIssuedCode(new SignupAccountViewModel(), email, password));
            return email;
        }

        [Fact]
        public void SignUpWithTheIssuedCodeThenLogOn()
        {
            var email = NewAccount("secret1");
            Assert.Equal(0, LogOn(email, "secret1"));
            Assert.True(RegisterWithoutWrapperHelper.IsRegisted);
            // The log-on's bearer token goes with its own request only.
            Assert.Equal((int)EnumResultType.TokenExpired, HttpClientHelper.Post<object>("/api/v1/check/permission", new CheckPermissionJson(), data => { }));
        }

        [Fact]
        public void SignUpWithAWrongCodeIsRefused()
        {
            var email = "u" + Guid.NewGuid().ToString("N") + "@example.com";
            // Always sends a code that differs from the issued one: "654321" when the issued code
            // is "123456", otherwise "123456".
            var result = WithIssuedCode(new SignupAccountViewModel(), email, "secret1", issued => issued == "123456" ? "654321" : "123456");
            Assert.Equal((int)EnumResultType.VertifyCodeError, result);
            // A refused sign-up creates no account, so the log-on is answered with EmailNotExist
            // rather than a password error.
            Assert.Equal((int)EnumResultType.EmailNotExist, LogOn(email, "secret1"));
        }

        [Fact]
        public void WrongPasswordGivesItsResultCode()
        {
            var email = NewAccount("secret1");
            Assert.Equal((int)EnumResultType.EmailPwdInputError, LogOn(email, "secret2"));
            Assert.False(RegisterWithoutWrapperHelper.IsRegisted);

            // A second start while the first runs is not run.
            var vm = LogonAccountViewModel.Instance;
            // Counted with Interlocked because the result event may be raised on another thread
            // than the test's.
            int results = 0;
            Action<EnumResultType, ViewDataBase> count = (r, vd) =>
            {
                if (vd == vm.ViewData)
                {
                    Interlocked.Increment(ref results);
                }
            };
            RegisterViewModelBase.VMActionResult += count;
            try
            {
                vm.Logon(email, "secret2");
                vm.Logon(email, "secret2");
                // Waits up to Timeout for the first result, then up to two seconds for a possible
                // second one; that spin's false return is ignored, since only the final count of
                // exactly one is asserted.
                Assert.True(SpinWait.SpinUntil(() => results > 0, Timeout));
                SpinWait.SpinUntil(() => results > 1, TimeSpan.FromSeconds(2));
                Assert.Equal(1, results);
            }
            finally
            {
                RegisterViewModelBase.VMActionResult -= count;
            }
        }

        [Fact]
        public void ResetPasswordThenLogOnWithTheNewOne()
        {
            var email = NewAccount("secret1");
            Assert.Equal(0, WithIssuedCode(new ResetAccountPasswordViewModel(), email, "secret2"));
            // The reset replaces the password, so the old one now gets EmailPwdInputError.
            Assert.Equal((int)EnumResultType.EmailPwdInputError, LogOn(email, "secret1"));
            Assert.Equal(0, LogOn(email, "secret2"));
        }

        [Fact]
        public void PermissionsArriveUnpaidThenAsMemberOnceGranted()
        {
            var email = NewAccount("secret1");
            Assert.Equal(0, LogOn(email, "secret1"));
            // Collects each value CheckPCNumberAction is raised with; { 0, 0 } means it was raised
            // once per fetch, each time with 0.
            var pcCheck = new List<int>();
            Action<int> onPcCheck = pcCheck.Add;
            CommonUrlAction.CheckPCNumberAction += onPcCheck;
            try
            {
                var unpaid = GetPermissions();
                // Assert.Single returns the only entry: before the grant it is expired and has no
                // valid order.
                Assert.True(Assert.Single(unpaid).IsExpired);
                Assert.False(unpaid[0].hasValidOrder);
                // After the server grants the account, the next fetch gives the same single entry
                // as unexpired and with a valid order.
                server.GrantPermission(email, 30);
                var member = GetPermissions();
                Assert.False(Assert.Single(member).IsExpired);
                Assert.True(member[0].hasValidOrder);
                Assert.Equal(new[] { 0, 0 }, pcCheck);
            }
            finally
            {
                CommonUrlAction.CheckPCNumberAction -= onPcCheck;
            }
        }

        private static List<ZendeLioPermissionsDataJson> GetPermissions()
        {
            // GetPermission returns nothing itself; the list comes back only through the static
            // GetPermissionsAction event, whose first value this wait keeps.
            var got = new TaskCompletionSource<List<ZendeLioPermissionsDataJson>>(TaskCreationOptions.RunContinuationsAsynchronously);
            Action<List<ZendeLioPermissionsDataJson>> handler = p => got.TrySetResult(p);
            CommonUrlAction.GetPermissionsAction += handler;
            try
            {
                RegisterWithoutWrapperHelper.GetPermission();
                Assert.True(got.Task.Wait(Timeout));
                return got.Task.Result;
            }
            finally
            {
                CommonUrlAction.GetPermissionsAction -= handler;
            }
        }

        [Fact]
        public void LogOutEndsTheLogOnUnlessTheHostStopsIt()
        {
            var email = NewAccount("secret1");
            Assert.Equal(0, LogOn(email, "secret1"));
            // A LogonOutFunc returning false vetoes the log-out: LogOut returns false and the
            // log-on stays.
            Func<bool> stop = () => false;
            CommonUrlAction.LogonOutFunc += stop;
            Assert.False(RegisterWithoutWrapperHelper.LogOut());
            // Removed before the second LogOut, so nothing blocks it any more.
            CommonUrlAction.LogonOutFunc -= stop;
            Assert.True(RegisterWithoutWrapperHelper.IsRegisted);

            var vm = LogonAccountViewModel.Instance;
            // LogOut runs inside Await, so the Completed result it raises on the log-on view
            // model's ViewData is caught and must be 0.
            Assert.Equal(0, Await(EnumCommonRegisterOperateType.Completed, vm.ViewData, () => Assert.True(RegisterWithoutWrapperHelper.LogOut())));
            Assert.False(RegisterWithoutWrapperHelper.IsRegisted);
        }

        [Fact]
        public void SerialCodeLogOnIsRefused()
        {
            // Log-on with this serial-shaped code gives a nonzero result and leaves LogonViewModel
            // unregistered.
            Assert.NotEqual(0, LogonViewModel.Instance.LogonOn("user@example.com", "ABCDE-FGHIJ-KLMNO-PQRST-UVWXY"));
            Assert.False(LogonViewModel.Instance.IsRegisted);
        }
    }
}
