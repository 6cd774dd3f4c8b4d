namespace CommonRegister.Helpers
{
    /// <summary>
    /// Which log-on the product uses: Common is the e-mail and serial code, Domestic the e-mail and
    /// password account. Its name is also the {type} of the permission and order routes.
    /// </summary>
    public enum EnumRegisterType
    {
        Common,
        Domestic
    }
}
