namespace CommonRegister.Enums
{
    /// <summary>
    /// The operation a view model runs, as the views learn it from the result hooks.
    /// </summary>
    public enum EnumCommonRegisterOperateType
    {
        None,
        LogOn,
        LogOnBackground,
        LogOut,
        GetAuth,
        GetPermissions,
        GetOrders,
        GetVertifyCode,
        CheckVertifyCode,
        Signup,
        ChangePassword,
        /// <summary>
        /// The whole sequence is done.
        /// </summary>
        Completed
    }
}
