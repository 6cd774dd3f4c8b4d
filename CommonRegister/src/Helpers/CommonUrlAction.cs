/*
 * Acts as a static hub through which the registration library reports UI and account events to the
 * host application. The internal OnXxx methods do the raising: each checks its event or delegate
 * for null and invokes it. All but OnLogonOutFunc run inside TryInvoke, so a throwing handler is
 * logged and swallowed instead of breaking the caller. Link requests go out twice, first as
 * LinkJumpAction with an EnumLinkType and then through the matching older per-link event. Four
 * members are plain public delegate fields rather than events, and CompressLog must be assigned
 * before FeedBackHelper can show its feedback window.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using CommonRegister.ViewModels;
using DllWrapper.Register;
using CommonRegister.Models.HttpJsons;

namespace CommonRegister.Helpers
{
    /// <summary>
    /// Has no instance state; every member is static, so subscriptions last for the whole process
    /// and are shared by every caller in the library.
    /// </summary>
    public class CommonUrlAction
    {
        /// <summary>
        /// Because Obsolete is given true, any code that still reads Instance fails to compile;
        /// callers use the members through the type name instead.
        /// </summary>
        [Obsolete("此方法已无效，该对象的方法已全部改成静态方法，将解决方案中所有的CommonUrlAction.Instance替换成CommonUrlAction即可", true)]
        public static CommonUrlAction Instance;

        #region event

        /// <summary>
        /// 购买产品处理回调函数(用于购买产品后的相关操作)
        /// </summary>
        public static event Action<EnumBuyType> BuyProductAction;

        /// <summary>
        /// 链接跳转相关的处理
        /// </summary>
        public static event Action<EnumLinkType> LinkJumpAction;

        /// <summary>
        /// 登陆成功事件发生修改内容
        /// </summary>
        public static event Action LogonSuccessAction;

        /// <summary>
        /// 通过CheckUrl处理的台数
        /// 供闪灵注册需要
        /// </summary>
        public static event Action<int> CheckPCNumberAction;

        /// <summary>
        /// 注销之前的处理，在某种情况下可阻止注销操作
        /// 供闪灵注销需要
        /// </summary>
        public static event Func<bool> LogonOutFunc;

        /// <summary>
        /// 注销处理完成后的操作(无法阻止注销操作，注销操作已完成)
        /// 供闪灵注销需要
        /// </summary>
        public static event Action LogonOutDoneAction;

        /// <summary>
        /// 订单找回
        /// </summary>
        [Obsolete("过时方法，使用LinkJumpAction事件的枚举类型来处理该事件", false)]
        public static event Action OrderFAQAction;

        /// <summary>
        /// 客户中心
        /// </summary>
        [Obsolete("过时方法，使用LinkJumpAction事件的枚举类型来处理该事件", false)]
        public static event Action CustomerCenterAction;

        /// <summary>
        /// PDNob技术支持
        /// </summary>
        [Obsolete("过时方法，使用LinkJumpAction事件的枚举类型来处理该事件", false)]
        public static event Action SupportAction;

        /// <summary>
        /// 查询注册进度
        /// </summary>
        [Obsolete("过时方法，使用LinkJumpAction事件的枚举类型来处理该事件", false)]
        public static event Action RegisterQueryAction;

        /// <summary>
        /// 注册成功进的官网页面
        /// </summary>
        [Obsolete("过时方法，使用LinkJumpAction事件的枚举类型来处理该事件", false)]
        public static event Action ThanksRegisterAction;

        /// <summary>
        /// 卸载完成后的回调函数(可用于处理程序自身注册信息的更改，包括提示信息的更改)
        /// </summary>
        public static event Action UnRegisterSuccessAction;

        /// <summary>
        /// 统一的异常处理catch函数
        /// </summary>
        /// <param name="action"></param>
        private static void TryInvoke(Action action)
        {
            // Catches any exception from the wrapped delegate, including one thrown by a
            // subscriber, so raising an event never fails for the caller and the failure only
            // reaches the log.
            try
            {
                action();

            }
            catch (Exception e)
            {
                // The name comes from the delegate passed to TryInvoke, which is the wrapper built
                // by the calling OnXxx method, not the subscriber that actually threw.
                string name = action.Method.Name;
                // LogHelper drops a repeat of the same exception message within one minute, so a
                // handler that fails over and over is logged once per minute.
                LogHelper.WriteExceptionLog("TryInvoke " + name + " Exception.", e);
            }
        }

        #endregion

        #region on event


        /// <summary>
        /// 官方购买产品的相关事件
        /// </summary>
        /// <param name="buyType"></param>
        internal static void OnOfficalBuyProduct(EnumBuyType buyType)
        {
            TryInvoke(() =>
            {
                // The null check skips raising when nobody has subscribed; invoking a null event
                // would throw.
                if (BuyProductAction != null)
                {
                    BuyProductAction(buyType);
                }
            });
        }

        /// <summary>
        /// 打开游览器
        /// </summary>
        /// <param name="url"></param>
        internal static void OnOpenBrowser(string url)
        {
            // OpenBrowserAction is a plain delegate field, so a host can replace it with = as well
            // as add to it, and only what is assigned at call time receives the URL.
            TryInvoke(() =>
            {
                if (OpenBrowserAction != null)
                {
                    OpenBrowserAction(url);
                }
            });
        }

        /// <summary>
        /// 联系客户
        /// </summary>
        internal static void OnContactUs()
        {
            TryInvoke(() =>
            {
                // Both the enum-based LinkJumpAction and the older CustomerCenterAction are raised
                // for one request, so a host subscribed to both handles the link twice.
                if (LinkJumpAction != null)
                {
                    LinkJumpAction(EnumLinkType.CustomerCenter);
                }

                // This runs in the same TryInvoke as the lines above, so if a LinkJumpAction
                // handler throws, the older event is not raised.
                if (CustomerCenterAction != null)
                {
                    CustomerCenterAction();
                }
            });
        }

        /// <summary>
        /// 技术支持
        /// </summary>
        internal static void OnSupport()
        {
            TryInvoke(() =>
            {
                if (LinkJumpAction != null)
                {
                    // Same two-step pattern as OnContactUs, with EnumLinkType.Support followed by
                    // the older SupportAction.
                    LinkJumpAction(EnumLinkType.Support);
                }

                if (SupportAction != null)
                {
                    SupportAction();
                }
            });
        }

        /// <summary>
        /// 注册查询
        /// </summary>
        internal static void OnRegisterQuery()
        {
            TryInvoke(() =>
            {
                if (LinkJumpAction != null)
                {
                    // Same two-step pattern, with EnumLinkType.RegisterQuery followed by
                    // RegisterQueryAction.
                    LinkJumpAction(EnumLinkType.RegisterQuery);
                }

                if (RegisterQueryAction != null)
                {
                    RegisterQueryAction();
                }
            });
        }

        /// <summary>
        /// 跳转网址
        /// </summary>
        internal static void OnRegisterSuccessNaviWebUrl()
        {
            TryInvoke(() =>
            {
                if (LinkJumpAction != null)
                {
                    // Same two-step pattern, with EnumLinkType.ThanksRegister followed by
                    // ThanksRegisterAction; NewRegisterBuyHelper calls this after a purchase
                    // registers successfully.
                    LinkJumpAction(EnumLinkType.ThanksRegister);
                }

                if (ThanksRegisterAction != null)
                {
                    ThanksRegisterAction();
                }
            });
        }

        /// <summary>
        /// 卸载成功
        /// </summary>
        internal static void OnUnRegisterSuccess()
        {
            TryInvoke(() =>
            {
                if (UnRegisterSuccessAction != null)
                {
                    UnRegisterSuccessAction();
                }
            });
        }

        /// <summary>
        /// 注册状态改变
        /// </summary>
        /// <param name="result"></param>
        /// <param name="registerInfo"></param>
        internal static void OnRegisterStateChanged(RegisterResult result, RegisterInfoModel registerInfo = null)
        {
            // registerInfo defaults to null, and NewRegisterBuyHelper raises
            // RegisterResult.Success with null, so handlers must cope with a missing model.
            TryInvoke(() =>
            {
                if (RegisterStateChangedAction != null)
                {
                    RegisterStateChangedAction(result, registerInfo);
                }
            });
        }

        /// <summary>
        /// GA统计
        /// </summary>
        /// <param name="cate">统计分类</param>
        /// <param name="action">统计行为</param>
        /// <param name="label">统计标签</param>
        internal static void OnGACollect(string cate, string action, string label = "")
        {
            // label defaults to an empty string, so two-argument calls such as
            // OnGACollect(category, action) still fill all three GACollectAction parameters.
            TryInvoke(() =>
            {
                if (GACollectAction != null)
                {
                    GACollectAction(cate, action, label);
                }
            });
        }

        /// <summary>
        /// 订单问题
        /// </summary>
        internal static void OnOrderProblem()
        {
            TryInvoke(() =>
            {
                if (LinkJumpAction != null)
                {
                    // Same two-step pattern, with EnumLinkType.OrderFAQ followed by
                    // OrderFAQAction.
                    LinkJumpAction(EnumLinkType.OrderFAQ);
                }

                if (OrderFAQAction != null)
                {
                    OrderFAQAction();
                }
            });
        }

        /// <summary>
        /// 跳转链接
        /// </summary>
        /// <param name="type"></param>
        internal static void OnJumpLink(EnumLinkType type)
        {
            // Only LinkJumpAction is raised here; no older per-link event fires, whatever the
            // type.
            TryInvoke(() =>
            {
                if (LinkJumpAction != null)
                {
                    LinkJumpAction(type);
                }
            });
        }

        /// <summary>
        /// 当登陆成功时的操作
        /// </summary>
        internal static void OnLogonSucess()
        {
            TryInvoke(() =>
            {
                if (LogonSuccessAction != null)
                {
                    LogonSuccessAction();
                }
            });
        }

        /// <summary>
        /// 检查台数时的操作
        /// </summary>
        /// <param name="result"></param>
        internal static void OnCheckPCNumbers(int result)
        {
            // The count is passed to CheckPCNumberAction subscribers unchanged.
            TryInvoke(() =>
            {
                if (CheckPCNumberAction != null)
                {
                    CheckPCNumberAction(result);
                }
            });
        }

        /// <summary>
        /// 注销之前的操作，返回false不会继续执行注销操作
        /// </summary>
        /// <returns></returns>
        internal static bool OnLogonOutFunc()
        {
            // This is not wrapped in TryInvoke, so a throwing handler propagates to the caller.
            // With no subscriber the result is true and logout goes on; with several subscribers,
            // a multicast Func returns only the last handler's value.
            return LogonOutFunc == null ? true : LogonOutFunc();
        }

        /// <summary>
        /// 注销完成后做的操作
        /// </summary>
        internal static void OnLogonOutDoneAction()
        {
            TryInvoke(() =>
            {
                if (LogonOutDoneAction != null)
                {
                    LogonOutDoneAction();
                }
            });
        }

        /// <summary>
        /// 获取权限信息成功时的操作
        /// </summary>
        /// <param name="permissionsData"></param>
        internal static void OnGetPermissionAction(List<ZendeLioPermissionsDataJson> permissionsData)
        {
            // Raised once permissions have been fetched; permissionsData is forwarded as received.
            TryInvoke(() =>
            {
                if (GetPermissionsAction != null)
                {
                    GetPermissionsAction(permissionsData);
                }
            });
        }

        /// <summary>
        /// 获取权限信息成功时调用。权限信息描述参考 ZendeLioPermissionsDataJson
        /// </summary>
        public static event Action<List<ZendeLioPermissionsDataJson>> GetPermissionsAction;
        #endregion

        #region webChrome event handle

        /// <summary>
        /// 打开游览器Action
        /// </summary>
        public static Action<string> OpenBrowserAction;

        /// <summary>
        /// 注册状态改变的Action
        /// </summary>
        public static Action<RegisterResult, RegisterInfoModel> RegisterStateChangedAction;

        /// <summary>
        /// GA数据
        /// cate:统计分类
        /// ac:统计行为
        /// 开放GA统计的处理Action,不符合统计行为需要自己去声明事件
        /// </summary>
        public static Action<string, string, string> GACollectAction;

        /// <summary>
        /// 文件压缩函数
        /// </summary>
        public static Func<string> CompressLog;
        #endregion
    }
}
