// Model layout. A language's recognition model lies under the resource root (the default
// .\OCR_resources\ or what ChangeOCRResourcesBasePath sets) in the folder RecModel/<flag>/, where
// <flag> is the OCRLanguage name (en, zh_CN, zh_TW, ja, ko, de, fr, es, it, pt):
//   RecModel/<flag>/rec.onnx   the PP-OCR recognition model (ONNX)
//   RecModel/<flag>/dict.txt   its character dictionary, one character a line
// The model download RecModel/<flag>.zip holds the folder <flag>/ with these two files. The
// detector and the classifier are the engine's own (models/v5 beside the program).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using OCREngine;

namespace OCRCLR
{
    public unsafe partial class OCRImpl : IDisposable
    {
        /// <summary>
        /// Fills the language tables and creates the engine, kept through m_pOcrObj.
        /// </summary>
        protected OCRImpl()
        {
            m_languageDic = new Dictionary<CultureInfo, int>();
            m_languageDic2 = new Dictionary<OCRLanguage, int>();
            foreach (OCRLanguage language in Enum.GetValues(typeof(OCRLanguage)))
            {
                AddCultureToDic(language.ToString().Replace('_', '-'), (int)language);
                m_languageDic2[language] = (int)language;
            }

            m_pOcrObj = (IOCRWordIntelligent*)GCHandle.ToIntPtr(GCHandle.Alloc(new OCRWordIntelligent()));
            m_isInitedOCR = true;
        }

        ~OCRImpl()
        {
            Dispose(false);
        }

        /// <summary>
        /// The engine is released by the finalizer path of Dispose(bool).
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        private OCRWordIntelligent Engine
        {
            get { return (OCRWordIntelligent)GCHandle.FromIntPtr((IntPtr)m_pOcrObj).Target; }
        }

        /// <summary>
        /// Loads the recognition model of a language from RecModel/&lt;flag&gt;/ under the resource
        /// folder; false when the engine is not ready or the model cannot be loaded.
        /// </summary>
        public bool ChangeLanguage(OCRLanguage language)
        {
            if (!m_isInitedOCR || !m_languageDic2.ContainsKey(language))
            {
                return false;
            }
            string dir = Path.Combine(m_ocrResources, "RecModel", language.ToString());
            try
            {
                Engine.LoadRecModel(Path.Combine(dir, "rec.onnx"), Path.Combine(dir, "dict.txt"));
                return true;
            }
            catch (System.Exception e)
            {
                RaiseLog(e);
                return false;
            }
        }

        /// <summary>
        /// Recognises the text of an image with the language loaded last. Returns 0 with the lines
        /// joined by newlines, 2 when the image holds no text, 1 on failure (no such file, no
        /// engine or model, unreadable image).
        /// </summary>
        public int Recognition(string imagePath, out string text)
        {
            text = string.Empty;
            try
            {
                string[] lines = Engine.Recognize(imagePath);
                if (lines.Length == 0)
                {
                    return 2;
                }
                text = string.Join(Environment.NewLine, lines);
                return 0;
            }
            catch (System.Exception e)
            {
                RaiseLog(e);
                return 1;
            }
        }

        /// <summary>
        /// Native teardown: releases the engine and its handle.
        /// </summary>
        protected void FinalizeNative()
        {
            if (m_pOcrObj != null)
            {
                GCHandle handle = GCHandle.FromIntPtr((IntPtr)m_pOcrObj);
                ((OCRWordIntelligent)handle.Target).Dispose();
                handle.Free();
                m_pOcrObj = null;
            }
            m_isInitedOCR = false;
        }

        private void RaiseLog(System.Exception e)
        {
            OCRLogEventArgs args = new OCRLogEventArgs();
            args.Message = e.Message;
            OCRLogEventHandler handler = this.OCRLogEvent;
            if (handler != null)
            {
                handler(this, args);
            }
        }
    }
}
