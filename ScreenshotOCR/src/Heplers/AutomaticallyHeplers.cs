using System;
using System.IO;

namespace ScreenshotOCR.Heplers
{
    /// <summary>
    /// Creates and deletes the program's shortcut on the desktop.
    /// </summary>
    public static class AutomaticallyHeplers
    {
        /// <summary>
        /// Creates "&lt;exe name&gt;.lnk" on the desktop pointing at the program, through the
        /// shell's WScript.Shell object.
        /// </summary>
        public static void CreateDesktopShortcut(string exePath)
        {
            try
            {
                dynamic shell = Activator.CreateInstance(Type.GetTypeFromProgID("WScript.Shell"));
                dynamic shortcut = shell.CreateShortcut(GetShortcutPath(Path.GetFileNameWithoutExtension(exePath)));
                shortcut.TargetPath = exePath;
                shortcut.WorkingDirectory = Path.GetDirectoryName(exePath);
                shortcut.Save();
            }
            catch (Exception ex)
            {
                new Logger().Error("CreateDesktopShortcut", ex);
            }
        }

        /// <summary>
        /// Deletes the desktop shortcut "&lt;name&gt;.lnk" if there is one.
        /// </summary>
        public static void DeleteFileShortcut(string name)
        {
            try
            {
                File.Delete(GetShortcutPath(name));
            }
            catch (Exception ex)
            {
                new Logger().Error("DeleteFileShortcut", ex);
            }
        }

        private static string GetShortcutPath(string name)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), name + ".lnk");
        }
    }
}
