/*
 * Key name strings; pdnobsAccountKey's text is "NewRegInfo", which differs from its constant name.
 */
namespace CommonRegister.Models
{
    public class PDNobsRegeditRegisterKey
    {
        /// <summary>
        /// 软件注册的key
        /// </summary>
        public const string pdnobsAccountKey = "NewRegInfo";
        public const string pdnobsLogonKey = "PDNobsLogonInfo";
        public const string pdnobsPermissionKey = "pdnobsPermissionKey";
    }
}
