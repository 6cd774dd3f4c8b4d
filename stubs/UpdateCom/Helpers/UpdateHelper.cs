// Stand-in for UpdateCom, the vendor's update installer. The update server stand-in offers no
// update, so there is never anything to install.
namespace UpdateCom.Helpers
{
    /// <summary>
    /// Installs an offered update.
    /// </summary>
    public static class UpdateHelper
    {
        /// <summary>
        /// Downloads and installs <paramref name="newVersion"/>; true when it was installed. The
        /// stand-in has no installer, so it installs nothing and returns false.
        /// </summary>
        public static bool InstallUpdate(int pid, string newVersion)
        {
            return false;
        }
    }
}
