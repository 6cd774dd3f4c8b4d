using System;
using System.Collections.Generic;
using System.Windows;
using ToastNotifications;

namespace ScreenshotOCR.Heplers
{
    /// <summary>
    /// The toast notifiers of the app: one for messages, one for the wait toast (it stays until
    /// recognition ends and clears it) and one for the batch screenshot toasts, plus one at the
    /// corner of each window that asks through SetWindwo, kept until DisposeToast for that window.
    /// Toasts other than the wait toast close by themselves after a few seconds.
    /// </summary>
    public class NotifierHepler
    {
        private static readonly TimeSpan ToastLifetime = TimeSpan.FromSeconds(3);

        public static Notifier Notifier = CreateNotifier(null, ToastLifetime);

        public static Notifier WaitNotifier = CreateNotifier(null, TimeSpan.Zero);

        public static Notifier Screenshotnotifier = CreateNotifier(null, ToastLifetime);

        private static readonly Dictionary<Window, Notifier> _windowNotifiers = new Dictionary<Window, Notifier>();

        /// <summary>
        /// The notifier of the window last passed to SetWindwo.
        /// </summary>
        public Notifier WindowNotifier { get; private set; }

        private static Notifier CreateNotifier(Window window, TimeSpan lifetime)
        {
            return new Notifier(cfg =>
            {
                cfg.ParentWindow = window;
                cfg.Lifetime = lifetime;
            });
        }

        /// <summary>
        /// Takes the notifier of this window, creating it on first use.
        /// </summary>
        public void SetWindwo(Window window)
        {
            lock (_windowNotifiers)
            {
                if (!_windowNotifiers.TryGetValue(window, out Notifier notifier))
                {
                    notifier = CreateNotifier(window, ToastLifetime);
                    _windowNotifiers.Add(window, notifier);
                }
                WindowNotifier = notifier;
            }
        }

        /// <summary>
        /// Closes the toasts of this window and drops its notifier.
        /// </summary>
        public void DisposeToast(Window window)
        {
            lock (_windowNotifiers)
            {
                if (window != null && _windowNotifiers.TryGetValue(window, out Notifier notifier))
                {
                    _windowNotifiers.Remove(window);
                    notifier.Dispose();
                }
            }
        }
    }
}
