namespace CommonRegister.Helpers
{
    /// <summary>
    /// Where a purchase was asked for, as CommonUrlAction.BuyProductAction reports it.
    /// </summary>
    public enum EnumBuyType
    {
        Logon
    }
}
