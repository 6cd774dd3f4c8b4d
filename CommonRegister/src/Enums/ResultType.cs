namespace CommonRegister.Enums
{
    /// <summary>
    /// Server states that change the log-on flow.
    /// </summary>
    public enum ResultType
    {
        /// <summary>
        /// The server cannot be reached (the same code as EnumResultType.NetworkError), so the
        /// stored log-on is used offline.
        /// </summary>
        SErverMaintenance = 200006
    }
}
