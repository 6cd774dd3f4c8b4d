namespace CommonRegister.Enums
{
    /// <summary>
    /// Result of an operation: 0 is success; the server's codes are turned into these by
    /// ConvertHelper.ConvertHttpCodeToResultType, the others are the library's own.
    /// </summary>
    public enum EnumResultType
    {
        Success = 0,
        /// <summary>
        /// A stop was asked for while the operation ran.
        /// </summary>
        Stopped = 200001,
        /// <summary>
        /// No access token: not logged on.
        /// </summary>
        NoToken = 200002,
        UnkownException = 200003,
        Default = 200004,
        /// <summary>
        /// A started-handler vetoed the operation.
        /// </summary>
        Canceled = 200005,
        /// <summary>
        /// The server could not be reached.
        /// </summary>
        NetworkError = 200006,
        /// <summary>
        /// The serial code is not in a known form.
        /// </summary>
        CodeFormatError = 200007,
        Register_ArgsError = 200008,
        Cracked = 200009,
        PCLimited = 200010,
        Expired = 200011,
        EmailPwdInputError = 200012,
        EmailError = 200013,
        EmailNotExist = 200014,
        LogonFailed = 200015,
        VertifyCodeError = 200016,
        DeviceRegister_NoMoreDevices = 200017,
        DeviceLimited = 200018,
        VertifyFailed = 200019,
        WrongPasswordFormat = 200020,
        AlreadyRegistered = 200021,
        AccountDisabled = 200022,
        BlackList = 200023,
        TooRecent = 200024,
        TokenExpired = 200025,
        Locked = 200026,
        PasswordEqualsOld = 200027,
        AuthExpired = 200028,
        PermissionNoMorePCs = 200029,
        WriteLogPermissionKindNotMatched = 200030
    }
}
