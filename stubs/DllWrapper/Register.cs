// Stand-in for the licence part of DllWrapper.Register: the licence server it wraps always
// refuses, so no licence is ever stored or granted.
using System.Collections.Generic;

namespace DllWrapper.Register
{
    /// <summary>
    /// Outcome of a registration or log-on, as the register library reports it to the host.
    /// </summary>
    public enum RegisterResult
    {
        Success,
        LogonFailed
    }

    /// <summary>
    /// The web page the wrapper asks the host to open at start.
    /// </summary>
    public enum WebPage
    {
        None,
        PcNumberInsufficient,
        PcNumberExcessive
    }

    /// <summary>
    /// The licence store of the wrapper (the name is kept as the callers write it).
    /// </summary>
    public class __nabaa111dbbab812e2ffa3ab7
    {
        private static readonly __nabaa111dbbab812e2ffa3ab7 instance = new __nabaa111dbbab812e2ffa3ab7();

        public static __nabaa111dbbab812e2ffa3ab7 Instance()
        {
            return instance;
        }

        /// <summary>
        /// No licence is stored: empty.
        /// </summary>
        public string GetRegEmail()
        {
            return string.Empty;
        }

        /// <summary>
        /// No licence is stored: empty.
        /// </summary>
        public string GetRegCode()
        {
            return string.Empty;
        }

        /// <summary>
        /// No licence is stored: 0.
        /// </summary>
        public ulong GetExpiresTime()
        {
            return 0;
        }

        /// <summary>
        /// The licence server refuses every serial code.
        /// </summary>
        public bool RegisterForNewModel(string email, string code)
        {
            return false;
        }

        /// <summary>
        /// No licence is stored: an empty id and key.
        /// </summary>
        public KeyValuePair<string, string> GetLicenceInfo()
        {
            return new KeyValuePair<string, string>(string.Empty, string.Empty);
        }
    }
}
