using System.Windows;

namespace CommonRegister.Helpers
{
    /// <summary>
    /// Attached properties of the library's windows.
    /// </summary>
    public class CommonAttachedHelper
    {
        /// <summary>
        /// Corner radius of a dialog's border.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.RegisterAttached("CornerRadius", typeof(CornerRadius), typeof(CommonAttachedHelper), new PropertyMetadata(new CornerRadius()));

        public static CornerRadius GetCornerRadius(DependencyObject obj)
        {
            return (CornerRadius)obj.GetValue(CornerRadiusProperty);
        }

        public static void SetCornerRadius(DependencyObject obj, CornerRadius value)
        {
            obj.SetValue(CornerRadiusProperty, value);
        }
    }
}
