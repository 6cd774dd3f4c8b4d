/*
 * The device register request keeps its path and the device code array in one type; the response
 * returns updated LogonAuthData.
 */
namespace CommonRegister.Models.HttpJsons
{
    public class DeviceRegisterRequestJson
    {
        public const string LINKSITE = "/api/v1/device/register";
        /// <summary>
        /// 多个设备码，用户存储到后台，管理PropId，例：id1,id2,id2
        /// </summary>
        public string[] devices { get; set; }
    }
    public class DeviceRegisterResponseData
    {
        public LogonAuthData auth { get; set; }
    }
}
