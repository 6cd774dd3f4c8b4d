/*
 * Drives the trial and activation dialog by switching OntrialDialogPageType. The button prompts
 * registration when the user is not registered. Otherwise, once the configured ServerUrl answers a
 * ping, it shows the loading page and requests permissions from RegisterWithoutWrapperHelper. The
 * answer arrives through the static CommonUrlAction.GetPermissionsAction event, attached in the
 * constructor and detached in OnClosing.
 */
using AppService.VVM;
using CommonRegister.Enums;
using CommonRegister.Helpers;
using CommonRegister.Models.HttpJsons;
using ScreenshotOCR.Enum;
using System;
using System.Collections.Generic;
using TS.Common.Helper;
using TS.MvvmLight.Command;

namespace ScreenshotOCR.ViewModels
{
    class OntrialDialogVM : ViewModelBase
    {
        public OntrialDialogVM()
        {
            OntrialDialogPageType = OntrialDialogPage.OCROntrialDialog;
            CommonUrlAction.GetPermissionsAction += CommonUrlAction_GetPermissionsAction;
        }

        /// <summary>
        /// Only the first entry is checked: an unexpired entry shows ActivationSucceeded and an
        /// expired one returns to the trial page. An empty list leaves the page unchanged, for
        /// example still on GetLoading.
        /// </summary>
        private void CommonUrlAction_GetPermissionsAction(List<ZendeLioPermissionsDataJson> obj)
        {
            if (obj.Count>0)
            {
                if (!obj[0].IsExpired)
                {

                    OntrialDialogPageType = OntrialDialogPage.ActivationSucceeded;
                }
                else
                {
                    OntrialDialogPageType = OntrialDialogPage.OCROntrialDialog;
                }
            }
        }

        /// <summary>
        /// 根据页面类型标识创建和销毁页面
        /// </summary>
        private OntrialDialogPage _ontrialDialogPageType;
        public OntrialDialogPage OntrialDialogPageType
        {
            set
            {
                if (_ontrialDialogPageType != value)
                {
                    _ontrialDialogPageType = value;
                    RaisePropertyChanged("OntrialDialogPageType");
                }
            }
            get { return _ontrialDialogPageType; }
        }


        /// <summary>
        /// 一按钮的激活或者续费命令
        /// </summary>
        public DelegateCommand<object> Activation_ClickCommand
        {
            get { return new DelegateCommand<object>(Activation_Click); }
        }
        /// <summary>
        /// 激活按钮或者续费
        /// </summary>
        /// <param name="obj"></param>
        private void Activation_Click(object obj)
        {
            // A registered user goes to the permission check; otherwise ClickShowRegister, if set,
            // is invoked before the register window is shown.
            if (RegisterWithoutWrapperHelper.IsRegisted)
            {
                // If the ping fails, the dialog shows the network-exception page and no permission
                // request is sent.
                if (!WebSiteHelper.NetworkPing(ScreenshotOCRCommon.Heplers.JsonHepler.GetJsonValue("ServerUrl")))
                {
                    OntrialDialogPageType = OntrialDialogPage.Networkexception;
                    return;
                }
                // The loading page is shown before the request, and the handler above replaces it
                // when the permissions arrive.
                OntrialDialogPageType = OntrialDialogPage.GetLoading;
                RegisterWithoutWrapperHelper.GetPermission();
            }
            else
            {
                ClickShowRegister?.Invoke();
                RegisterWithoutWrapperHelper.ShowRegister();
            }


        }
        /// <summary>
        /// register window displayed calling method
        /// </summary>
        public Action ClickShowRegister;

        public override void OnViewLoaded(IView view)
        {
            base.OnViewLoaded(view);
        }

        public override void OnDeactivate()
        {
            base.OnDeactivate();
        }

        /// <summary>
        /// Unsubscribe from the permission callback
        /// </summary>
        /// <param name="isCancel"></param>
        public override void OnClosing(ref bool isCancel)
        {
            // The handler is attached only in the constructor, so after closing this instance no
            // longer changes pages. base.OnClosing is not called and isCancel is left untouched.
            CommonUrlAction.GetPermissionsAction -= CommonUrlAction_GetPermissionsAction;
        }
    }

}
