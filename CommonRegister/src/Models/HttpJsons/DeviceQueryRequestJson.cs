/*
 * Device records endpoint path and a body carrying an array of device codes.
 */
namespace CommonRegister.Models.HttpJsons
{
    public class DeviceQueryRequestJson
    {
        public const string LINKSITE = "/api/v1/device/records";
    }
    public class DeviceQueryRequestData
    {
        /// <summary>
        /// 多个设备码，用户存储到后台，管理PropId，例：id1,id2,id2
        /// </summary>
        public string[] devices { get; set; }
    }
}
