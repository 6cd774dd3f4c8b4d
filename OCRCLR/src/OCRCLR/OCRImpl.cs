/*
 * Defines the log event data and the shared state of the OCR wrapper: one process-wide instance, a
 * resource base path, tables that map cultures to integer language codes, and a log delegate.
 * Instance creates the object lazily under a static Mutex. AddCultureToDic fills m_languageDic and
 * Culture2Int later reads it, so the table must exist before either of them runs. Failures while
 * adding cultures are sent to OCRLogEvent instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using System.Globalization;

namespace OCRCLR
{
    public class OCRLogEventArgs : EventArgs
    {
        private string m_Message;
        public string Message { get { return m_Message; } set { m_Message = value; } }
    }

    public unsafe partial class OCRImpl
    {
        public OCRLogEventHandler OCRLogEvent;
        protected static Mutex m_Mutex = new Mutex();

        protected static OCRImpl s_singleton = null;
        protected HINSTANCE__* m_hDllModule = null;
        protected IOCRWordIntelligent* m_pOcrObj = null;
        protected string m_ocrResources = @".\OCR_resources\";

        protected Dictionary<CultureInfo, int> m_languageDic = null;
        protected Dictionary<OCRLanguage, int> m_languageDic2 = null;

        protected bool m_isInitedOCR = false;

        /// <summary>
        /// Double-checked creation: the outer test skips the Mutex once the instance exists, and
        /// the inner test stops a thread that waited on the Mutex from building a second instance.
        /// </summary>
        public static OCRImpl Instance()
        {
            if (s_singleton == null)
            {

                m_Mutex.WaitOne();
                if (s_singleton == null)
                {
                    s_singleton = new OCRImpl();
                }
                m_Mutex.ReleaseMutex();
            }

            return s_singleton;
        }

        /// <summary>
        /// A null or empty path is ignored and the previous value is kept. Any other path is stored
        /// as given, with no trailing separator added.
        /// </summary>
        public void ChangeOCRResourcesBasePath(string path)
        {
            // 验证合法性
            if (!string.IsNullOrEmpty(path))
            {
                m_ocrResources = path;
            }
        }

        protected void InitBugsplat()
        {
        }

        /// <summary>
        /// Looks up the culture, then its Parent, then a neutral culture built from its two-letter
        /// name, and stops at the first match; for en-US missing from the table, en is tried next.
        /// Returns -1 when info is null or nothing matches. A null info also makes the log line
        /// throw, and the empty catch swallows that.
        /// </summary>
        protected int Culture2Int(CultureInfo info)
        {
            int rtn = -1;
            if (info != null)
            {
                if (m_languageDic.ContainsKey(info))
                {
                    rtn = m_languageDic[info];
                }
                else
                {
                    CultureInfo parent = info.Parent;
                    if (m_languageDic.ContainsKey(parent))
                    {
                        rtn = this.m_languageDic[parent];
                    }
                    else
                    {
                        CultureInfo neutral = new CultureInfo(info.TwoLetterISOLanguageName);
                        if (m_languageDic.ContainsKey(neutral))
                        {
                            rtn = m_languageDic[neutral];
                        }
                    }
                }
            }

            try
            {
                System.Console.WriteLine(string.Format("Culture2Int: src---{0}, result---{1}", info.Name, rtn));
            }
            catch (System.Exception){}

            return rtn;
        }

        /// <summary>
        /// A name that CultureInfo cannot resolve, or a culture already in the table, throws. The
        /// message goes to OCRLogEvent, which is copied to a local first so a listener removed in
        /// between cannot leave a null call.
        /// </summary>
        protected void AddCultureToDic(string flag, int languageCode)
        {
            try
            {
                m_languageDic.Add(new CultureInfo(flag), languageCode);
            }
            catch (System.Exception e)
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

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            // FinalizeNative runs only on the finalizer path, where disposing is false.
            if (!disposing)
            {
                this.FinalizeNative();
            }
        }

    }
}
