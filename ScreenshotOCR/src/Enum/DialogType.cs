namespace ScreenshotOCR.Enum
{
    /// <summary>
    /// Which message a download, runtime or instruction-set dialog shows.
    /// </summary>
    public enum DialogType
    {
        InstructionSet,
        NetworkEX,
        DowningClose,
        DowningFail,
        DowningSuccess,
        InstallationFailed
    }
}
