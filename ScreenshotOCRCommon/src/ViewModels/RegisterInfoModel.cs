/*
 * Declares an empty internal model with only a parameterless constructor.
 */
namespace ScreenshotOCRCommon.ViewModels
{
   internal class RegisterInfoModel
    {
        public RegisterInfoModel()
        { }
    }
}
