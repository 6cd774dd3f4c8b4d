using System.Reflection;

namespace ScreenshotOCR.Heplers
{
    /// <summary>
    /// Facts about the program's assembly.
    /// </summary>
    public static class AssemblyinfoHelper
    {
        /// <summary>
        /// The assembly title, the caption the program's window is found by.
        /// </summary>
        public static string Title => typeof(AssemblyinfoHelper).Assembly.GetCustomAttribute<AssemblyTitleAttribute>()?.Title;
    }
}
