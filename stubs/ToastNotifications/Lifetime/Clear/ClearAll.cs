// Stand-in for ToastNotifications.Lifetime.Clear.ClearAll: the "close every notification" choice.
namespace ToastNotifications.Lifetime.Clear
{
    /// <summary>
    /// Passed to <see cref="Notifier.ClearMessages"/> to close every notification of that notifier.
    /// </summary>
    public class ClearAll
    {
    }
}
