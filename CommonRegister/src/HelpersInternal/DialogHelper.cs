/*
 * Shows modal dialogs above the main window and tracks the open ones in a static dictionary, so
 * that repeated calls either replace or reuse them. Each dialog is keyed by its content's type, or
 * by typeof(DialogBase) for the shared single dialog, and a Closed handler removes its entry. A
 * normal call closes any open dialog with the same content type and opens a new one, while the
 * shared dialog, once open, just receives the new title, width and content. The Show methods
 * differ in the window factory they pass and in whether they use the shared dialog.
 */
using CommonRegister.Helpers;
using CommonRegister.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

namespace CommonRegister.HelpersInternal
{
    /// <summary>
    /// Custom Dialog MsgBox
    /// </summary>
    internal class DialogHelper
    {
        /// <summary>
        /// Maps each key to the dialog currently open for it. An entry exists from just before
        /// ShowDialog until the dialog's Closed event.
        /// </summary>
        static Dictionary<Type, DialogBase> dicShowing = new Dictionary<Type, DialogBase>();

        /// <summary>
        /// With isSignton, every call uses the key typeof(DialogBase), so an open shared dialog is
        /// reused; otherwise, an open dialog with the same content type is closed first and a new
        /// one is built by the factory.
        /// </summary>
        private static void ShowDialog(object content, Func<DialogBase> funcCreatNewDialog, double width = 700, string title = "", Func<bool> funcClickCloseButton = null, bool isSignton = false)
        {
            Type typeContent = content.GetType();
            if (isSignton)
                typeContent = typeof(DialogBase);
            /*****Single-toneDialog*******/
            DialogBase curDialog = null;
            dicShowing.TryGetValue(typeContent, out curDialog);
            if (!isSignton && curDialog != null)
            {
                try
                {
                    // Closing raises Closed, whose handler removes the old entry, so the Add
                    // further down finds the key free.
                    curDialog.Close();
                }
                catch
                {

                }
                curDialog = null;
            }
            if (curDialog == null)
            {
                curDialog = funcCreatNewDialog == null ? null : funcCreatNewDialog();
                // A window cannot own itself, so a dialog that has become the application's main
                // window is centered on the screen instead of on an owner.
                if (curDialog != System.Windows.Application.Current.MainWindow)
                {
                    curDialog.Owner = System.Windows.Application.Current.MainWindow;
                    curDialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                }
                else
                    curDialog.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                curDialog.Closed += (s, e) =>
                {
                    dicShowing.Remove(typeContent);
                };
                curDialog.FuncManualCloseResult = funcClickCloseButton;
            }
            curDialog.Title = title;
            // The width passed in is for the content, so the horizontal padding is added; for
            // example, 700 with padding 20 on each side gives 740.
            curDialog.Width = width + curDialog.Padding.Left + curDialog.Padding.Right;
            curDialog.SetContent(content);
            curDialog.ResizeMode = ResizeMode.NoResize;
            // Only a newly built dialog is unloaded at this point; a reused shared dialog just
            // shows the new content. ShowDialog blocks until the new dialog closes.
            if (!curDialog.IsLoaded)
            {
                dicShowing.Add(typeContent, curDialog);
                curDialog.ShowDialog();
            }
        }

        /// <summary>
        /// Default factory: a DialogNormal with the resource corner radius and, when one is
        /// defined, the shadow effect.
        /// </summary>
        private static DialogBase CreateNewDialog()
        {
            var curDialog = new DialogNormal();
            CommonAttachedHelper.SetCornerRadius(curDialog, ResourceDictionaryHelper.WindowCorner);
            if (ResourceDictionaryHelper.WindowShadow != null)
            {
                curDialog.Effect = ResourceDictionaryHelper.WindowShadow;
            }
            curDialog.Topmost = true;
            curDialog.Topmost = false;
            return curDialog;
        }

        public static void ShowSingtonDialog(object content, double width = 700, string title = "", Func<bool> funcClickCloseButton = null)
        {
            ShowDialog(content, CreateNewDialog, width, title, funcClickCloseButton, true);
        }

        /// <summary>
        /// 弹出对话框
        /// </summary>
        /// <param name="content">对话框内容</param>
        /// <param name="width">宽度</param>
        /// <param name="title">标题</param>
        /// <param name="funcClickCloseButton">点击关闭按钮时调用的函数。若返回true则关闭对话框，返回false则取消关闭操作。</param>
        public static void ShowDialog(object content, double width = 700, string title = "", Func<bool> funcClickCloseButton = null)
        {
            ShowDialog(content, CreateNewDialog, width, title, funcClickCloseButton, false);
        }

        /// <summary>
        /// Builds an opaque window with no padding, a 1-pixel border and square corners, and uses a
        /// default width of 670.
        /// </summary>
        public static void ShowNoTransparencyDialog(object content, double width = 670, string title = "", Func<bool> funcClickCloseButton = null)
        {
            ShowDialog(content, () =>
            {
                var curDialog = new DialogNormal
                {
                    AllowsTransparency = false,
                    Padding = new Thickness(0),
                    BorderBrush = ResourceDictionaryHelper.WindowBorderBrush,
                    BorderThickness = new Thickness(1)
                };
                CommonAttachedHelper.SetCornerRadius(curDialog, new CornerRadius());
                return curDialog;
            }, width, title, funcClickCloseButton, false);
        }

        /// <summary>
        /// Returns true while a dialog keyed by that type is open. Shared dialogs are registered
        /// under typeof(DialogBase), not under their content type.
        /// </summary>
        public static bool IsShowing(Type type)
        {
            return dicShowing.Keys.Contains(type);
        }
    }
}
