/*
 * Configuration shape: a few top-level strings plus three nested groups holding product name, an
 * analytics id and client credentials. The types carry no logic, so values stay exactly as the
 * deserializer fills them.
 */
namespace CommonRegister.Models
{
    public class ConfigJsonViewData
    {
        public string AgentSupport { get; set; }
        /// <summary>
        /// The account server, e.g. http://127.0.0.1:5080.
        /// </summary>
        public string BaseUrl { get; set; }
        public Common Common { get; set; }
        public GA GA { get; set; }
        public RegisterInfo RegisterInfo { get; set; }
    }
    public class Common
    {
        public string product_name { get; set; }
    }
    public class GA
    {
        public string id { get; set; }
    }
    public class RegisterInfo
    {
        public string clientId { get; set; }
        public string clientSercret { get; set; }
    }
}
