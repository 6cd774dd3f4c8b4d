using OCRCLR;
using System;
using System.Diagnostics;
using System.IO;

namespace ScreenshotOCR.Heplers
{
    /// <summary>
    /// Checks what the recognition engine needs on this machine: the processor's instruction set
    /// and the Visual C++ runtime, which it installs when missing.
    /// </summary>
    public static class CheckLibHepler
    {
        /// <summary>
        /// The result of the last InstallLib: whether the runtime is there afterwards.
        /// </summary>
        public static bool InstallLibRes;

        public static bool IsHaveInstructionSet()
        {
            return OCREnvCheck.CheckAvx();
        }

        /// <summary>
        /// True when the Visual C++ 2015-2022 runtime is installed: its vcruntime140_1.dll, which the
        /// engine's onnxruntime.dll loads, is not part of the older 2015 runtime.
        /// </summary>
        public static bool IsHavelib()
        {
            return File.Exists(Path.Combine(Environment.SystemDirectory, "vcruntime140_1.dll"));
        }

        /// <summary>
        /// Runs the runtime installer quietly, waits for it and records in InstallLibRes whether
        /// the runtime is installed now.
        /// </summary>
        public static void InstallLib(string path)
        {
            try
            {
                using (Process process = Process.Start(new ProcessStartInfo(path, "/install /quiet /norestart") { UseShellExecute = true }))
                {
                    process.WaitForExit();
                }
            }
            catch (Exception ex)
            {
                new Logger().Error("InstallLib", ex);
            }
            InstallLibRes = IsHavelib();
        }
    }
}
