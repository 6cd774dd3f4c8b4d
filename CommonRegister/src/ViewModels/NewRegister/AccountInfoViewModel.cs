/*
 * Loads account permissions and orders for the signed-in token from the web service on background
 * threads and stores the parsed results on ViewData for the UI. Each public method checks its own
 * busy flag and then hands a body to MultiThreadRun. MultiThreadRun raises the start and
 * completion events around that body and records the returned code as the result. Each body calls
 * GetInfo with a relative path, and the handler it passes writes the parsed JSON to a ViewData
 * property. The ZendeLio permission path also checks for a valid order and saves the permission to
 * a local store. It reads that copy back when the request returns 200006.
 */
using CommonRegister.Enums;
using CommonRegister.Helpers;
using CommonRegister.HelpersInternal;
using CommonRegister.Models;
using CommonRegister.Models.HttpJsons;
using CommonRegister.ViewModels;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

using CommonRegister.Models.HttpJsons.AccountSystem;

namespace CommonRegister.ViewModels.NewRegister
{
    class AccountInfoViewModel : RegisterViewModelBase<AccountInfoViewData>
    {
        /// <summary>
        /// 根据Token获取该账户所拥有的权限
        /// </summary>
        /// <param name="token"></param>
        public void GetAccountPermissions(string token)
        {
            // A call made while a permission request is running returns at once;
            // GetZendeLioPermissions checks and sets this same flag.
            if (ViewData.IsGettingPermission)
            {
                return;
            }
            MultiThreadRun(EnumCommonRegisterOperateType.GetPermissions, () =>
            {
                ViewData.IsGettingPermission = true;
                var sw = new Stopwatch();
                sw.Start();
                // When the handler gets null it clears PermissionsData, so the result of an
                // earlier call does not stay on screen.
                var iReturn = GetInfo<AccountPermissionsResponseData>(token, "/api/v1/dl-products", null
                , (responsejson) =>
                {
                    //返回网站端获取值
                    if (responsejson != null)
                    {
                        ViewData.PermissionsData = responsejson.products;
                    }
                    else
                    {
                        ViewData.PermissionsData = null;
                    }
                });
                sw.Stop();
                // Pads a call that produced no data to at least two seconds. If the request failed
                // after 500 ms, the thread sleeps 1500 ms before the busy flag is cleared.
                if (ViewData.PermissionsData == null && sw.ElapsedMilliseconds < 2000)
                {
                    System.Threading.Thread.Sleep((int)(2000 - sw.ElapsedMilliseconds));//避免瞬间出现，造成影响
                }
                ViewData.IsGettingPermission = false;
                // The code from GetInfo becomes the operation's result through SyncRunWithEvents
                // and OnVMProcessComplete.
                return iReturn;
            });
        }
        /// <summary>
        /// 根据Token获取账户订单 
        /// </summary>
        /// <param name="token"></param>
        public void GetAccountOrders(string token)
        {
            if (ViewData.IsGettingOrders)
            {
                return;
            }
            MultiThreadRun(EnumCommonRegisterOperateType.GetOrders, () =>
            {
                ViewData.IsGettingOrders = true;
                var sw = new Stopwatch();
                sw.Start();
                var iReturn = GetInfo<AccountOrdersResponseData>(token, "/api/v1/dl-orders", null
                    , (responsejson) =>
                    {
                        if (responsejson != null)
                        {
                            // Orders are stored as an array, newest first by create_time.
                            ViewData.OrdersData = responsejson.orders.OrderByDescending(x => x.create_time).ToArray();
                        }
                        else
                        {
                            ViewData.OrdersData = null;
                        }
                    });
                sw.Stop();
                if (ViewData.OrdersData == null && sw.ElapsedMilliseconds < 2000)
                {
                    System.Threading.Thread.Sleep((int)(2000 - sw.ElapsedMilliseconds));//避免瞬间出现，造成影响
                }
                ViewData.IsGettingOrders = false;
                return iReturn;
            });

        }

        /// <summary>
        /// 根据Token及产品类型和ID获取该账户权限
        /// </summary>
        /// <param name="token"></param>
        public void GetZendeLioPermissions(string token)
        {
            if (ViewData.IsGettingPermission)
            {
                return;
            }
            MultiThreadRun(EnumCommonRegisterOperateType.GetPermissions, () =>
            {
                try
                {
                    ViewData.IsGettingPermission = true;
                    var sw = new Stopwatch();
                    sw.Start();
                    // Both request paths are built from the register type and the product ID, so
                    // ResourceDictionaryHelper.ProductInfo must be set before this runs; an
                    // exception here lands in the catch below.
                    var url = "/api/v1/permissions/" + ResourceDictionaryHelper.RegisterType + "?pid=" + ResourceDictionaryHelper.ProductInfo.ProductID;
                    int iReturn = GetInfo<List<ZendeLioPermissionsDataJson>>(token, url, null
                    , (responsejson) =>
                    {
                        //返回网站端获取值
                        ViewData.ZendeLioPermissions = responsejson;
                    });

                    //如果状态为200(可用)再获取订单信息，进行判断：是否存在有效订单
                    if (iReturn == 0)
                    {
                        // Only the first element is used for the valid-order check, the email and
                        // the local save. The user name from LogonAccountViewModel is copied onto
                        // it before it is stored.
                        if (ViewData.ZendeLioPermissions != null && ViewData.ZendeLioPermissions.Count > 0 && null != ViewData.ZendeLioPermissions[0])
                        {
                            //如果Permission为可用，则进行下一步请求，否则不请求
                            var url1 = "/api/v1/order/valid/" + ResourceDictionaryHelper.RegisterType + "?pid=" + ResourceDictionaryHelper.ProductInfo.ProductID;
                            // The return code of this second request is not used; hasValidOrder
                            // changes only if the handler runs.
                            GetInfo<ZendeLioValidOrderDataJson>(token, url1, null
                            , (responsejson) =>
                            {
                                var hasValidOrder = false;
                                hasValidOrder = responsejson.has_order == 1;
                                ViewData.ZendeLioPermissions[0].hasValidOrder = hasValidOrder;
                            });
                            ViewData.ZendeLioPermissions[0].email = LogonAccountViewModel.Instance.ViewData.UserName;
                            // The 200006 branch reads this same key back, so the local store holds
                            // the last permission saved here.
                            ConvertHelper.UpdateRegisterInfo(ViewData.ZendeLioPermissions[0], "pdnobsPermissionKey");
                        }
                    }
                    else if (iReturn == 200006)
                    {
                        //如果连不上服务器则读取本地数据，如果本地有数据先显示用户信息
                        try
                        {
                            var zendelioPermissionCache = ConvertHelper.GetRegisterInfo<ZendeLioPermissionsDataJson>("pdnobsPermissionKey");
                            // The cached copy is used only if the handler left ZendeLioPermissions
                            // null. It is wrapped in a one-item list to match the shape the server
                            // returns.
                            if (zendelioPermissionCache != null && ViewData.ZendeLioPermissions == null)
                            {
                                var newPermission = new List<ZendeLioPermissionsDataJson>();
                                newPermission.Add(zendelioPermissionCache);
                                ViewData.ZendeLioPermissions = newPermission;
                            }
                        }
                        catch
                        {

                        }
                    }
                    // The listener is notified whatever the code was, with the server list, the
                    // cached list or null.
                    CommonUrlAction.OnGetPermissionAction(ViewData.ZendeLioPermissions);
                    sw.Stop();
                    if (ViewData.ZendeLioPermissions == null && sw.ElapsedMilliseconds < 2000)
                    {
                        System.Threading.Thread.Sleep((int)(2000 - sw.ElapsedMilliseconds));//避免瞬间出现，造成影响
                    }
                    ViewData.IsGettingPermission = false;
                    return iReturn;
                }
                catch (Exception ex)
                {
                    LogHelper.WriteErrorLog("AccountInfoViewModel - GetZendeLioPermissions Error, Error info :" + ex);
                    ViewData.IsGettingPermission = false;
                    // On an exception the flag is cleared and 0 is returned to SyncRunWithEvents,
                    // so the completion event carries 0 and no padding delay applies.
                    return 0;
                }
            });
        }
        /// <summary>
        /// GetZendeLioOrderInfo
        /// </summary>
        /// <param name="token"></param>
        public void GetZendeLioOrderInfo(string token)
        {
            if (ViewData.IsGettingOrders)
            {
                return;
            }
            MultiThreadRun(EnumCommonRegisterOperateType.GetOrders, () =>
            {
                try
                {
                    ViewData.IsGettingOrders = true;
                    var sw = new Stopwatch();
                    sw.Start();
                    // Orders use the same register-type and product-ID route as permissions; the
                    // handler stores the parsed list as given, without sorting.
                    var url = "/api/v1/orders/" + ResourceDictionaryHelper.RegisterType + "?pid=" + ResourceDictionaryHelper.ProductInfo.ProductID;
                    var iReturn = GetInfo<List<ZendeLioOrderDataJson>>(token, url, null
                   , (responsejson) =>
                   {
                       ViewData.ZendeLioOrderData = responsejson;
                   });
                    sw.Stop();
                    ViewData.IsGettingOrders = false;
                    return iReturn;
                }
                catch (Exception ex)
                {
                    LogHelper.WriteErrorLog("AccountInfoViewModel - GetZendeLioOrderInfo Error, Error info :" + ex);
                    return 0;
                }
            });

        }
    }
}
