namespace CommonRegister.Helpers
{
    /// <summary>
    /// The links the library asks the host to open through CommonUrlAction.LinkJumpAction.
    /// </summary>
    public enum EnumLinkType
    {
        CustomerCenter,
        Support,
        RegisterQuery,
        ThanksRegister,
        OrderFAQ,
        HelpCenter,
        Purchase,
        GetPcCount,
        ManageDev,
        TransferDev,
        BindDev
    }
}
