using ScreenshotOCR.Enum;
using System;
using System.ComponentModel;

namespace ScreenshotOCR.Models
{
    /// <summary>
    /// One image of the batch OCR list: its file, recognition state and text. Id tells the image
    /// apart in the list of failed images.
    /// </summary>
    public class ImageInfo : INotifyPropertyChanged
    {
        private ImageOCRState _ocrState;
        private string _ocrTextRes;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Id { get; } = Guid.NewGuid().ToString("N");

        public string ImagePath { get; set; }

        public ImageOCRState OCRState
        {
            get { return _ocrState; }
            set
            {
                _ocrState = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("OCRState"));
            }
        }

        public string OCRTextRes
        {
            get { return _ocrTextRes; }
            set
            {
                _ocrTextRes = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("OCRTextRes"));
            }
        }
    }
}
