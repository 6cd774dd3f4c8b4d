using System.Windows;

namespace ScreenshotOCR.Views
{
    /// <summary>
    /// MainWin.xaml 的交互逻辑
    /// </summary>
    public partial class MainWin : Window
    {
        public MainWin()
        {
            // Named controls such as btn_Close stay null until this runs.
            InitializeComponent();
        }
    }
}
