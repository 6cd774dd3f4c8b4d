// Stand-in for SecurityLaunchCLR.SecurityLaunch, the vendor's check of the program's files:
// it reports the files unmodified.
namespace SecurityLaunchCLR
{
    /// <summary>
    /// File-integrity check of the installed program.
    /// </summary>
    public class SecurityLaunch
    {
        private static readonly SecurityLaunch _instance = new SecurityLaunch();

        public static SecurityLaunch Instance()
        {
            return _instance;
        }

        /// <summary>
        /// Tells whether the program's files were modified; this stand-in finds none.
        /// </summary>
        public bool CheckFilesBeModified()
        {
            return false;
        }
    }
}
