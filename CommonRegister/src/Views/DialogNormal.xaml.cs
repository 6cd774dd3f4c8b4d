namespace CommonRegister.Views
{
    /// <summary>
    /// The plain dialog window.
    /// </summary>
    public partial class DialogNormal : DialogBase
    {
        public DialogNormal()
        {
            InitializeComponent();
        }
    }
}
