/*
 * Data model for a key simulation entry, holding a hot key, text to send and a wait time with
 * error flags for each. The wait time is kept as a string that starts as "100".
 */
using System;
using System.ComponentModel;

namespace ScreenshotOCR.Models
{
    public class SimulateKeysModel : INotifyPropertyChanged
    {
        public String HotKey { set; get; }

        public bool HotKeyIsFocus { set; get; }

        public String Text { set; get; }

        public String WaitTime { set; get; } = "100";

        public bool IsHotKeyError
        {
            set; get;
        }

        public bool IsTextError
        {
            set; get;
        }

        public bool IsWaitTimeError { set; get; }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
