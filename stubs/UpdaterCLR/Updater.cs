// Stand-in for UpdaterCLR, the client of the vendor's update server. No update server can be had,
// so no update is ever offered.
namespace UpdaterCLR
{
    /// <summary>
    /// Asks the update server about newer versions of a product.
    /// </summary>
    public static class Updater
    {
        /// <summary>
        /// True when a version newer than <paramref name="version"/> is offered. The stand-in
        /// offers none: it returns false and the current version.
        /// </summary>
        public static bool CheckUpdate(int pid, string version, out string newVersion)
        {
            newVersion = version;
            return false;
        }
    }
}
