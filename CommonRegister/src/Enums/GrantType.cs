namespace CommonRegister.Enums
{
    /// <summary>
    /// OAuth grant types of the token request.
    /// </summary>
    public enum GrantType
    {
        password
    }
}
