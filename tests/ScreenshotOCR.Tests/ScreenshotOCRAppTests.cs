using ScreenshotOCR.Heplers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using WindowsInput.Events;
using Xunit;

namespace ScreenshotOCR.Tests
{
    /// <summary>
    /// The app's own classes that need no WPF: the App.config store of the trial windows and the
    /// hotkey text conversions.
    /// </summary>
    public class ScreenshotOCRAppTests : IDisposable
    {
        private readonly string _configPath = Path.Combine(Path.GetTempPath(), "ScreenshotOCRAppTests-" + Guid.NewGuid().ToString("N") + ".config");

        public ScreenshotOCRAppTests()
        {
            // The App.config the program ships, copied so the test can write it.
            File.Copy(Path.Combine(AppContext.BaseDirectory, "App.config"), _configPath);
        }

        public void Dispose()
        {
            File.Delete(_configPath);
        }

        [Fact]
        public void AppConfig_ShipsFirstRunTimesAndKeepsAWrittenWindowStart()
        {
            var helper = new AppConfigHelper(_configPath);
            Assert.Equal("2022-4-22 11:10:57", helper.ReadConfig("Gettime"));
            Assert.Equal("2022-4-22 11:10:57", helper.ReadConfig("GetTrtime"));

            helper.WriteConfig(new KeyValuePair<string, string>("Gettime", "2026-12-13 08:00:00"));

            var reread = new AppConfigHelper(_configPath);
            Assert.Equal("2026-12-13 08:00:00", reread.ReadConfig("Gettime"));
            Assert.Equal("2022-4-22 11:10:57", reread.ReadConfig("GetTrtime"));
        }

        [Fact]
        public void HotKeyText_BecomesTheChordKeysAndBack()
        {
            // As App builds a listener's chord from the stored text and SetUpVM writes pressed keys.
            KeyCode[] chord = "Ctrl+Shift+A".Split('+').Select(KeyCodeExtensions.ToKeyCode).ToArray();

            Assert.Equal(new[] { KeyCode.Control, KeyCode.Shift, KeyCode.A }, chord);
            Assert.Equal("Ctrl+Shift+A", string.Join("+", chord.Select(KeyCodeExtensions.ToStr)));
        }

        [Fact]
        public void HotKeyText_DigitsWinAndUnknownKeys()
        {
            Assert.Equal(KeyCode.D7, KeyCodeExtensions.ToKeyCode("7"));
            Assert.Equal("7", KeyCodeExtensions.ToStr(KeyCode.D7));
            Assert.Equal(KeyCode.LWin, KeyCodeExtensions.ToKeyCode("Win"));
            Assert.Equal("Win", KeyCodeExtensions.ToStr(KeyCode.RWin));
            Assert.Equal(KeyCode.None, KeyCodeExtensions.ToKeyCode("NoSuchKey"));
        }
    }
}
