namespace CommonRegister.ViewModels.NewRegister
{
    /// <summary>
    /// What the header control needs of a log-on view model, serial code or account.
    /// </summary>
    interface ILogonViewModel
    {
        bool IsRegisted { get; }

        void AutoLogon();
    }
}
