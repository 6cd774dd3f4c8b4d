/*
 * Ties together screen capture, OCR and translation for the UI through static state.
 * MainDoRecognition checks that the language model folder exists under
 * CurrentOCRFilePath\RecModel. If the folder is missing, it downloads and unpacks <flag>.zip, and
 * the completion handler calls MainDoRecognition again with arguments kept in static fields.
 * Recognition and translation go through DoRecognition and DoTranslate; the timed variants run
 * them on a background thread with a 30-second wait. Results are reported through static events
 * and the shared fields _OCRResText and _trResText. IsOCRavailable and IsTravailable are invoked
 * without a null check, so each needs a subscriber before the main methods run.
 */
using OCRCLR;
using ScreenshotOCRCommon.Controls.ScreenShot;
using ScreenshotOCRCommon.Enum;
using ScreenshotOCRCommon.Manager;
using ScreenshotOCRCommon.ViewModels;
using System;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows;
using TS.Common.Helper;
using TS.Downloader;
using TranslateCLR;
using System.Diagnostics;
using ScreenshotOCRCommon.Heplers;
namespace ScreenshotOCRCommon.Heplers
{
    public static class FunctionHepler
    {
        /// <summary>
        /// The first MainDoRecognition overload saves this here, along with Owner, IsDisplayTitle,
        /// currentcultureInfo and SelectedOCRFlag, so the download completion handler can repeat
        /// the same call later.
        /// </summary>
        private static string ProductName;
        /// <summary>
        /// Forces DoRecognition to set the engine language on its first call in the process;
        /// afterwards the language is set again only when isChangeLan is true.
        /// </summary>
        private static bool isFirstEnter = true;
        /// <summary>
        /// Reloaded from the JSON setting isChangeLan at the start of every DoRecognition call, so
        /// this in-memory value matters only within that call.
        /// </summary>
        private static bool isChangeLan = false;
        /// <summary>
        /// The most recent download manager; UpdateDownloadObj moves the event handlers from the
        /// previous one to the new one.
        /// </summary>
        static DownloadManager _downloadMgr = null;
        /// <summary>
        /// Language flag of the last full MainDoRecognition call; it also names the archive
        /// &lt;flag&gt;.zip and the folder checked when a download completes.
        /// </summary>
        static string SelectedOCRFlag = null;
        static CultureInfo currentcultureInfo = null;
        // This field, _screenShot and _mainWindow have no "= null": that initializer would make
        // the type initializer load WPF, which the tests' run time (plain .NET) does not have.
        static Window Owner;
        /// <summary>
        /// True until DoRecognition attaches OCRLogevent to the engine, so that handler is added
        /// once per process.
        /// </summary>
        static bool _isAddOCRevent = true;
        static ScreenshotView _screenShot;
        static object _lockObj = new object();
        static bool IsDisplayTitle = false;
        //当前下载截图图片
        static bool _isShow = false;
        /// <summary>
        /// Base folder of the OCR resources; the model for a flag is looked for in
        /// &lt;CurrentOCRFilePath&gt;\RecModel\&lt;flag&gt;. Set through
        /// ChangeOCRResourcesBasePath.
        /// </summary>
        public static string CurrentOCRFilePath;
        /// <summary>
        /// The save path last passed to ScreenShot; recognition after a completed download runs on
        /// this path.
        /// </summary>
        public static string ScreenShotimgPath;
        /// <summary>
        /// The imgpath of the last full MainDoRecognition call that passed the availability check.
        /// </summary>
        public static string OCRImagPath;
        /// <summary>
        /// Prefix of the translation loading label sent to CommonAction.OnGACollect. It starts as
        /// en, and both MainDoRecognition overloads overwrite it with their language flag.
        /// </summary>
        static string _trlabel = "en";
        //主显示界面
        static MainWindow _mainWindow;
        /// <summary>
        /// 翻译的内容
        /// </summary>
        static string _trResText = null;
        /// <summary>
        /// 识别的内容
        /// </summary>
        static string _OCRResText = null;
        #region 截图
        /// <summary>
        /// Closes any capture view still open, then shows a new one modally for saveImageName and
        /// blocks until it closes. The return value is the static ScreenshotView.Path, read even
        /// when showing the view threw, so it need not equal saveImageName.
        /// </summary>
        public static string ScreenShot(string saveImageName)
        {
            OCRLogHelper.WriteLog("WindowScreenShotStart=======>");
            try
            {
                if(_screenShot!=null)
                {
                    _screenShot.Close();
                }
                _screenShot = new ScreenshotView(saveImageName, false);
                // Stored before the view is shown; a completed model download later re-runs
                // recognition on this path.
                ScreenShotimgPath = saveImageName;
                // Returns only when the view closes, including when CloseScreenShot closes it from
                // elsewhere.
                _screenShot.ShowDialog();
                OCRLogHelper.WriteLog("WindowScreenShotEnd=======>");
            }
            catch (Exception  ex)
            {
                OCRLogHelper.WriteLog("WindowScreenShotEx=======>"+ex.Message);
            }
            return ScreenshotView.Path;
        }
        #endregion
       
        /// <summary>
        /// 关闭截图
        /// </summary>
        public static void CloseScreenShot()
        {
            // Closing the modal view ends the ShowDialog call that ScreenShot is waiting in; the
            // field keeps referring to the closed view.
            if (_screenShot != null)
                _screenShot.Close();
        }
        #region 翻译
        /// <summary>
        /// 翻译主函数
        /// </summary>
        /// <param name="targetLanguage">the target language to translate</param>
        /// <param name="inputText">the text to translate</param>
        /// <param name="outputText">the translated text</param>
        /// <param name="srcLanguage">the source language of the original text</param>
        /// <returns>0 if success, or other error code</returns>
        public static int DoTranslate(string targetLanguage, string inputText, out string outputText, string srcLanguage = null)
        {
            // -200 is returned only when something before the engine's return throws, for example
            // Trim on a null inputText. Otherwise the engine's own code is returned, even if the
            // statistics call after it throws.
            int res = -200;
            outputText = "";
            try
            {
                DateTime startTime = DateTime.Now;
                // The text is trimmed before translation, so the engine never sees leading or
                // trailing white space.
                res = Translate.DoTranslate(srcLanguage, targetLanguage, inputText.Trim(), out outputText);
                var time =DateTime.Now-startTime;
                // Whole seconds in all: a 61 s call reports "61".
                CommonAction.OnGACollect("Translate", "Result", ((int)time.TotalSeconds).ToString()+"_"+outputText?.Length);
            }
            catch (Exception ex)
            {
                // Every exception is reported to the user as an unsupported language, whatever its
                // cause.
                ToastHepler.ShowWarn?.Invoke(null,Application.Current.Resources["Sorry_this_language_translation_is_not_currently_s"].ToString());
                OCRLogHelper.WriteErrorLog("DoTranslatecultureInfo=======>"+targetLanguage);
                OCRLogHelper.WriteErrorLog("DoTranslate=======>" + ex.Message + ex);
            }
            return res;
        }
        #endregion
        /// <summary>
        /// 更改离线包路径
        /// </summary>
        /// <param name="path"></param>
        public static void ChangeOCRResourcesBasePath(string path)
        {
            // The engine is pointed at the new folder first; CurrentOCRFilePath changes only if
            // that call returns normally.
            OCRImpl.Instance().ChangeOCRResourcesBasePath(path);
            CurrentOCRFilePath = path;
        }
        #region MyRegion
        /// <summary>
        /// Takes the source language first and does no trimming or timing statistics. Like the
        /// other overloads, it returns -200 and shows the unsupported-language warning when the
        /// engine call throws.
        /// </summary>
        public static int DoTranslate(string srcInfo, string tarInfo, string inputText, out string outputText)
        {
            int res = -200;
            outputText = "";
            try
            {
                res = TranslateCLR.Translate.DoTranslate(srcInfo, tarInfo, inputText, out outputText);
            }
            catch (Exception ex)
            {
                ToastHepler.ShowWarn?.Invoke(null, Application.Current.Resources["Sorry_this_language_translation_is_not_currently_s"].ToString());
                OCRLogHelper.WriteErrorLog("DoTranslatecultureInfo=======>" + tarInfo);
                OCRLogHelper.WriteErrorLog("DoTranslate=======>" + ex.Message + ex);
            }
            return res;
        }



        /// <summary>
        /// 翻译
        /// </summary>
        /// <param name="tarLanguage">目标语种</param>
        /// <param name="inputText">原文</param>
        /// <param name="outputText">输出的文本</param>
        /// <param name="prostr">再次查询原文</param>
        /// <param name="srcLanguage">来源语种</param>
        /// <returns></returns>
        public static int DoTranslate(string tarLanguage, string inputText, out string outputText, string prostr,string srcLanguage=null)
        {
            int res = -200;
            outputText = "";
            try
            {
               // Unlike the first overload, inputText is passed untrimmed with prostr as an extra
               // argument, and no duration is collected.
               res= TranslateCLR.Translate.DoTranslate(srcLanguage, tarLanguage, inputText, out outputText, prostr);
               

            }
            catch (Exception ex)
            {
                ToastHepler.ShowWarn?.Invoke(null, Application.Current.Resources["Sorry_this_language_translation_is_not_currently_s"].ToString());
                OCRLogHelper.WriteErrorLog("DoTranslatecultureInfo=======>" + tarLanguage);
                OCRLogHelper.WriteErrorLog("DoTranslate=======>" + ex.Message + ex);
            }
            return res;
        }
        /// <summary>
        /// 翻译前准备
        /// </summary>
        /// <param name="tarLanguage">语种</param>
        /// <param name="inputText">原文</param>
        /// <param name="srcLangue">来源语种</param>
        /// <returns></returns>
        public static string MainDoTranslate(string tarLanguage, string inputText,string srcLangue=null)
        {
            // Runs one translation with a 30-second limit and reports it through events. The order
            // is Translatestart, then ChangeTranslatestate with Start, later Success and/or
            // overtime, then Translatesuccess with the MD5 of inputText when text came back.
            try
            {
                OCRLogHelper.WriteLog("MainDoTranslate=======>Start");
                // Raised before the availability check, so subscribers see a start even for a call
                // that IsTravailable then rejects with an empty string.
                if(Translatestart!=null)
                {
                    Translatestart(DateTime.Now.ToString());
                }
                // Needs a subscriber: with none, the invocation throws and the catch below logs
                // it, so the method returns whatever _trResText held before.
                if (!IsTravailable())
                    return "";
                if(ChangeTranslatestate!=null)
                    ChangeTranslatestate(TranslateState.Start);
                // Example label: with _trlabel zh_CN and tarLanguage en the value is zh_CN_en.
                CommonAction.OnGACollect("Translate", "Loading", _trlabel + "_" + tarLanguage);

                OCRLogHelper.WriteLog("Enum.TranslateState.Start=======>End");
                Boolean isTimeOut = false;
                // The worker signals this in its finally block, so the wait below ends when the
                // translation either finishes or throws.
                ManualResetEvent ev = new ManualResetEvent(false);
                string trResText = string.Empty;
                //带超时的处理
                Thread thread = new Thread(() =>
                {
                    try
                    {
                        OCRLogHelper.WriteLog("Enum.TranslateState.Start=======>End");
                        // Writes into this call's own trResText, which becomes _trResText only
                        // when it arrives in time; a late worker changes nothing shared.
                        int res = DoTranslate(tarLanguage, inputText, out trResText, srcLangue);
                        // Statistics receive the engine's return code, or -200 when the engine
                        // threw.
                        CommonAction.OnGACollect("Translate", "InterfaceError", res.ToString());
                    }
                    catch (Exception ex)
                    {
                        OCRLogHelper.WriteErrorLog("DoTranslateEx=======>" + ex.Message + ex);

                    }
                    finally
                    {
                        ev.Set();
                    }
                });
                // A background thread does not keep the process alive if a translation is still
                // running at exit.
                thread.IsBackground = true;
                thread.Start();
                // With a single handle this acts like ev.WaitOne(30000): true once signalled,
                // false after 30000 ms, that is 30 seconds.
                bool isOK = WaitHandle.WaitAll(new WaitHandle[] { ev }, 30000);
                if (!isOK)
                    isTimeOut = true;
                if (isTimeOut)
                {
                    // On timeout the worker's text is not used, and the method returns an empty
                    // string.
                    _trResText = string.Empty;
                    CommonAction.OnGACollect("Translate", "Timeout", "");
                    if(ChangeTranslatestate!=null)
                        ChangeTranslatestate(TranslateState.overtime);
                }
                else
                {
                    // The worker has set the event and so is done with it.
                    ev.Dispose();
                    _trResText = trResText;
                    if(ChangeTranslatestate!=null)
                        ChangeTranslatestate(TranslateState.Success);
                    // An empty input clears the result even if the engine returned text.
                    if (string.IsNullOrEmpty(inputText))
                    {
                        _trResText = string.Empty;
                    }
                    // Success has already been raised at this point, so an empty result makes
                    // subscribers see overtime as well.
                    if (string.IsNullOrEmpty(_trResText))
                    {
                        if(ChangeTranslatestate!=null)
                            ChangeTranslatestate(TranslateState.overtime);
                    }
                    else
                    {
                        // The MD5 of the untrimmed inputText is passed along with the result;
                        // inputText is known to be non-empty here.
                        string md5Code = GetMd5CodeFromString(inputText);
                        if(Translatesuccess!=null)
                            Translatesuccess(md5Code, _trResText);
                    }
                    CommonAction.OnGACollect("Translate", "TranslateOnView", "");
                }
                OCRLogHelper.WriteLog("MainDoTranslate=======>End");
            }
            catch(Exception ex)
            {
                // Failures here are only logged; the return value is then the _trResText of this
                // call or an earlier one.
                OCRLogHelper.WriteErrorLog("MainDoTranslate=======>End" + ex.Message + ex);
            }
            // Empty after a timeout.
            return _trResText;
        }
        #endregion
        #region OCR
        /// <summary>
        ///转换主函数
        /// </summary>
        /// <param name="tarInfo"></param>
        /// <param name="imgpath"></param>
        public static string MainDoRecognition(string tarInfo, string imgpath, CultureInfo culture, string productName, Window owner = null, bool isDisplayTitle = false)
        {
            // Raised before the availability check, as Translatestart is in MainDoTranslate.
            OCRstart?.Invoke(DateTime.Now.ToString());
            _trlabel = tarInfo;
            OCRLogHelper.WriteLog("MainDoRecognitionStart=======>");
            // Needs a subscriber; this call is outside any try, so without one the exception
            // reaches the caller. With several subscribers, only the last one's return value
            // counts.
            if (!IsOCRavailable())
                return "";
            OCRImagPath = imgpath;
            // Stays true on every path that reaches the window below; the no-network case returns
            // before recognition.
            var isHaveWifi = true;
            SelectedOCRFlag = tarInfo;
            currentcultureInfo = culture;
            ProductName = productName;
            Owner = owner;
            IsDisplayTitle = isDisplayTitle;

            //1.再次判断是否已经下载，如果没有则进行下载
            var selectedFilePath = FunctionHepler.CurrentOCRFilePath;
            string langsFile = "RecModel";
            // For tarInfo zh_CN this is <CurrentOCRFilePath>\RecModel\zh_CN. Only the folder's
            // existence is tested, not its contents.
            var checkPath = Path.Combine(selectedFilePath, langsFile, SelectedOCRFlag);
            // _isShow is true only on the re-run from the download completion handler, which skips
            // a second scanning toast for the same request.
            if (!_isShow)
            {
                ToastHepler.ShowWait?.Invoke(null,Application.Current.Resources["Scanning__"].ToString());
            }
            if (!Directory.Exists(checkPath))
            {
                // The server address comes from the JSON setting ServerUrl. With no reply, the
                // user gets a network warning after pauses of 1.5 s and 2 s on the calling thread,
                // and the method returns an empty string.
                if (!WebSiteHelper.NetworkPing(JsonHepler.GetJsonValue("ServerUrl")))  //没网
                {
                    isHaveWifi = false;
                    Thread.Sleep(1500);
                    ToastHepler.ShowWarn?.Invoke(null, Application.Current.Resources["Network_error_please_check_your_connection_and_try"].ToString());
                    Thread.Sleep(2000);
                    return "";

                }
                OCRLogHelper.WriteLog("DownloadStart=======>");
                string zipName = SelectedOCRFlag + ".zip";
                // For flag zh_CN the archive is <ServerUrl>/downloads/RecModel/zh_CN.zip, saved
                // into the RecModel folder.
                string downUrl = JsonHepler.GetJsonValue("ServerUrl") + "/downloads/RecModel/" + zipName;
                DownloadParamesMgr.Instance.LocalSavePath = Path.Combine(selectedFilePath, langsFile);
                DownloadParamesMgr.Instance.DownloadUrl = downUrl;
                // This call does no recognition after starting the download. It returns whatever
                // _OCRResText then holds, and the real result comes from the completion handler's
                // re-run.
                StartDownload();
            }//如果已经下载，直接识别
            else
            {
                OCRLogHelper.WriteLog("MainDoRecognitionStartelse=======>");
                int ocrRes = -1;
                // Logs -1, the initial value, because recognition has not run yet.
                OCRLogHelper.WriteLog("Cath=======>" + ocrRes);
                OCRLogHelper.WriteLog("DoRecognition=======>" + ocrRes);
                OCRLogHelper.WriteLog("DoRecognitionlangue=======>" + tarInfo);
                // The text goes straight into the shared _OCRResText, which ShowOCRMainWin reads.
                ocrRes = DoRecognition(tarInfo, imgpath, out _OCRResText);
                OCRLogHelper.WriteLog("DoRecognitionchangeRes=======>" + ocrRes);
                OCRLogHelper.WriteLog("OCRStart=======>");
                OCRLogHelper.WriteLog("OCRStart=======>" + ocrRes);
                // Code 0 shows the window in the Success state, and 1 shows it in the NoConnection
                // state. Code 2 only warns about an empty capture after a 1.5 s pause, and any
                // other code shows nothing.
                if (ocrRes == 0)
                {
                    OCRLogHelper.WriteLog("OCRStart1=======>" + ocrRes);
                    OCRsuccess?.Invoke(_OCRResText);
                    ShowOCRMainWin(culture, productName, owner, isDisplayTitle, isHaveWifi);

                }
                else if (ocrRes == 2)
                {
                    OCRLogHelper.WriteLog("OCRStart2=======>" + ocrRes);
                    // Language and product name are applied here as well, although no window is
                    // shown.
                    SetInfos(culture, productName);
                    Thread.Sleep(1500);
                    ToastHepler.ShowWarn?.Invoke(null, Application.Current?.Resources["Failed_to_recognize_due_to_empty_screenshot_conten"]?.ToString());
                }
                else if (ocrRes == 1)
                {
                    OCRLogHelper.WriteLog("OCRStart3=======>" + ocrRes);
                    OCRsuccess?.Invoke(_OCRResText);
                    ShowOCRMainWin(culture, productName, owner, isDisplayTitle, false);
                }
                // Reset so that the next call not coming from a download shows the scanning toast
                // again.
                _isShow = false;
            }
            return _OCRResText;
        }

        /// <summary>
        /// Returns the MD5 of the UTF-8 bytes as 32 lower-case hex digits, two per byte (byte 10
        /// becomes 0a). A null input throws from Encoding.GetBytes.
        /// </summary>
        public static string GetMd5CodeFromString(string inPutStr)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] stream = Encoding.UTF8.GetBytes(inPutStr);
                byte[] bytehash = md5.ComputeHash(stream);
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < bytehash.Length; i++)
                {
                    sb.Append(bytehash[i].ToString("x2"));
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// 除开下载，其它流程带超时设置
        /// </summary>
        /// <param name="tarInfo"></param>
        /// <param name="imgpath"></param>
        public static string MainDoRecognition(string tarInfo, string imgpath)
        {
            // This overload does no model download and shows no window. Recognition runs on a
            // background thread with a 30-second limit, and results go only to the events, the
            // shared _OCRResText and the return value.
            OCRstart?.Invoke(DateTime.Now.ToString());
            _trlabel = tarInfo;
            if (!IsOCRavailable())
                return "";
            // Written by the worker and read only after the event is signalled; stays -1 when
            // DoRecognition throws.
            int ocrRes = -1;
            ChangeOCRstate?.Invoke(OCRState.Start);
            Boolean isTimeOut = false;
            ManualResetEvent ev = new ManualResetEvent(false);
            // This call's own result: a worker that outlives the wait changes nothing shared.
            string ocrResText = string.Empty;
            //带超时的处理
            Thread thread = new Thread(() =>
            { try {
                    // If DoRecognition throws before writing the text, ocrResText keeps its empty
                    // value.
                    ocrRes = DoRecognition(tarInfo, imgpath, out ocrResText);
                }
                catch (Exception ex)
                {
                    OCRLogHelper.WriteErrorLog("MainDoRecognition=======>" + ex.Message + ex);
                }
                finally {
                    ev.Set();
                }
            });
            thread.IsBackground = true;
            thread.Start();
            // The worker sets the event as its last step, so the signal alone tells it finished.
            bool isOK = WaitHandle.WaitAll(new WaitHandle[] { ev }, 30000);
            if (!isOK)
                isTimeOut = true;
            if (isTimeOut)
            {
                // A timeout clears the shared text and returns empty; neither Success nor
                // OCRsuccess is raised.
                _OCRResText = string.Empty;
                CommonAction.OnGACollect("ScreenShotOCR", "Timeout", "");
                ChangeOCRstate?.Invoke(OCRState.overtime);
            }
            else
            {
                ev.Dispose();
                _OCRResText = ocrResText;
                // Only code 0 raises Success and OCRsuccess; any other code is just logged, with
                // no further state raised.
                if (ocrRes == 0)
                {
                    ChangeOCRstate?.Invoke(OCRState.Success);
                    OCRsuccess?.Invoke(_OCRResText);
                }
                OCRLogHelper.WriteLog("MainOCRRes=======>" + ocrRes);


            }
            // Empty after a timeout.
            return _OCRResText;
        }
        /// <summary>
        /// 显示OCRMainwindow
        /// </summary>
        /// <param name="culture"></param>
        /// <param name="productName"></param>
        /// <param name="owner"></param>
        /// <param name="isDisplayTitle"></param>
        private static void ShowOCRMainWin(System.Globalization.CultureInfo culture, string productName, Window owner, bool isDisplayTitle, bool IsHavenetwork)
        {
            // SetInfos runs on the calling thread, then the window work runs synchronously on the
            // UI thread through Dispatcher.Invoke.
            try
            {
                SetInfos(culture,productName);
                Application.Current.Dispatcher.Invoke(() =>
                {
                    try
                    {
                        // A window shown earlier by this method is closed before the new one
                        // replaces it.
                        if (_mainWindow != null)
                            _mainWindow.Close();
                        _mainWindow = new MainWindow();
                        // MainWindowVM.Instance is shared, so these values also replace what any
                        // earlier window displayed.
                        MainWindowVM.Instance.OCRResText = _OCRResText;
                        MainWindowVM.Instance.IsHaveTitlebar = isDisplayTitle;
                        // IsHavenetwork false (result code 1) shows the NoConnection state; true
                        // shows Success.
                        if(!IsHavenetwork)
                        MainWindowVM.Instance.OCRState = OCRState.NoConnection;
                        else
                        {
                            MainWindowVM.Instance.OCRState = OCRState.Success;
                        }

                        // Only Arabic, by its two-letter code ar, switches the window to
                        // right-to-left layout.
                        if (culture.TwoLetterISOLanguageName == "ar")
                        {
                            _mainWindow.FlowDirection = FlowDirection.RightToLeft;
                          
                        }
                        // Without an owner, the window is centred on screen instead of placed
                        // relative to one. A closed owner (the result window just closed, when it
                        // was the application's MainWindow) cannot own it either.
                        if (owner != null && owner.IsVisible)
                        {
                            _mainWindow.Owner = owner;
                        }
                        else
                        {
                            _mainWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                        }

                        _mainWindow.Show();


                        CommonAction.OnGACollect("ScreenShotOCR", "ScreenShot_View", "");

                    }
                    catch (Exception ex)
                    {
                        OCRLogHelper.WriteErrorLog("ShowOCRMainWin=======>" + ex.Message + ex);
                    }

                });
            }
            catch
            {
            }
        }
        #endregion

        /// <summary>
        /// 设置基本信息2
        /// </summary>
        /// <param name="culture"></param>
        /// <param name="productName"></param>
        public static void SetInfos(System.Globalization.CultureInfo culture, string productName)
        {
            // Loads the culture's language resources, then stores productName as the
            // CommonRg_ProductName resource on the UI thread if it is not blank. Finally it copies
            // the resulting language flag into the view model.
            ResourceDictionaryHelper.InitLanguageResource(culture);
            if (!string.IsNullOrWhiteSpace(productName))
                Application.Current.Dispatcher.Invoke(() =>
                Application.Current.Resources["CommonRg_ProductName"] = productName
                    );
            MainWindowVM.Instance.CurrentLanguage = ResourceDictionaryHelper.GetCurrentLangugeFlag();
        }


        /// <summary>
        /// 下载语言包
        /// </summary>
        /// <param name="SelectedOCRFlag"></param>
        private static void DownloadlangueagePag(string SelectedOCRFlag)
        {
            // Does the same folder check and download as MainDoRecognition, but without the
            // network test. The parameter hides the static SelectedOCRFlag, which stays unchanged,
            // while the completion handler builds the archive name from the static field.
            var selectedFilePath = FunctionHepler.CurrentOCRFilePath;
            string langsFile = "RecModel";
            var checkPath = Path.Combine(selectedFilePath, langsFile, SelectedOCRFlag);
            if (!Directory.Exists(checkPath))
            {

                string zipName = SelectedOCRFlag + ".zip";
                string downUrl = JsonHepler.GetJsonValue("ServerUrl") + "/downloads/RecModel/" + zipName;
                DownloadParamesMgr.Instance.LocalSavePath = Path.Combine(selectedFilePath, langsFile);
                DownloadParamesMgr.Instance.DownloadUrl = downUrl;
                StartDownload();
            }
        }
     
        /// <summary>
        /// Path and URL are read from the DownloadParamesMgr singleton, so callers set both before
        /// calling. Each download gets a new manager whose events are wired before it starts.
        /// </summary>
        private static void StartDownload()
        {
            var localSavePath = DownloadParamesMgr.Instance.LocalSavePath;
            var downloadUrl = DownloadParamesMgr.Instance.DownloadUrl;
            DownloadManager downloadMgr = new DownloadManager();
            UpdateDownloadObj(downloadMgr);
            downloadMgr.StartDownload(localSavePath, downloadUrl);
        }
        public static void UpdateDownloadObj(DownloadManager downloadMgr)
        {
            // Handlers are removed from the previous manager, so only the newest download can
            // reach the completion handler and its re-run.
            if (_downloadMgr != null)
            {
                _downloadMgr.DownloadStaredEvent -= OnDownloadStartedEventHandle;
                _downloadMgr.DownloadProgressEvent -= OnDownloadProgressChangedEventHandle;
                _downloadMgr.DownloadCompletedEvent -= OnDownloadCompletedEventHandle;
                _downloadMgr.DownloadCancelledEvent -= OnDownloadCancelledEventHandle;
            }
            _downloadMgr = downloadMgr;
            _downloadMgr.DownloadStaredEvent += OnDownloadStartedEventHandle;
            _downloadMgr.DownloadProgressEvent += OnDownloadProgressChangedEventHandle;
            _downloadMgr.DownloadCompletedEvent += OnDownloadCompletedEventHandle;
            _downloadMgr.DownloadCancelledEvent += OnDownloadCancelledEventHandle;
        }

       
        /// <summary>
        /// The cancelled, started and progress events are subscribed, but their handlers do
        /// nothing.
        /// </summary>
        static void OnDownloadCancelledEventHandle(object sender, EventArgs args)
        {

        }

        /// <summary>
        /// On success, unpacks &lt;flag&gt;.zip into RecModel and then, once the model is there, runs
        /// the full recognition again with the stored arguments. Failed downloads are ignored.
        /// </summary>
        static void OnDownloadCompletedEventHandle(object sender, Message.DownloadCompletedEventArgs args)
        {
            try
            {
                if (args.IsSuccess)
                {
                    
                        try
                        {
                            OCRLogHelper.WriteLog("Resources downloaded successfully");
                            // Rebuilt from the static fields at completion time, so a
                            // MainDoRecognition or ChangeOCRResourcesBasePath call made in the
                            // meantime changes which archive and folder are used.
                            var selectedFilePath = FunctionHepler.CurrentOCRFilePath;
                            string langsFile = "RecModel";
                            string zipName = SelectedOCRFlag + ".zip";
                            //通过压缩包名称解压
                            DecompressFile(Path.Combine(selectedFilePath, langsFile, zipName), Path.Combine(selectedFilePath, langsFile));
                            // Without the unpacked model, recognition would only download it again.
                            if (Directory.Exists(Path.Combine(selectedFilePath, langsFile, SelectedOCRFlag)))
                            {
                                // Marks the re-run so MainDoRecognition skips the scanning toast
                                // it already showed when the download started.
                                _isShow = true;
                                // Recognizes ScreenShotimgPath, not the imgpath of the call that
                                // started the download.
                                MainDoRecognition(SelectedOCRFlag, ScreenShotimgPath, currentcultureInfo, ProductName, Owner, IsDisplayTitle);
                            }
                        }
                        catch (Exception ex)
                        {
                            OCRLogHelper.WriteErrorLog("OnDownloadCompletedEventHandle" + ex.Message + ex);
                        }
                    
                }
            }
            catch (Exception ex)
            {
                
                    // Exceptions outside the inner try are swallowed.
                    ex.ToString();
                
            }

        }
        

        static void OnDownloadProgressChangedEventHandle(object sender, DownloadProgressChangedEventArgs args)
        {

        }

        static void OnDownloadStartedEventHandle(object sender, EventArgs args)
        {

        }
        //解压缩文件
        public static void DecompressFile(string zipFilepath, string FileDir)
        {
            try
            {
                // Uses 7z.exe from a 7z folder under the application's base directory; if it is
                // missing, Start throws and the catch logs it.
                string sZipPathOnly = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "7z", "7z.exe");

                // Example: for C:\res\RecModel\zh_CN.zip and C:\res\RecModel the arguments are x
                // "C:\res\RecModel\zh_CN.zip" -o"C:\res\RecModel" -y. The quotes keep paths that
                // contain spaces intact.
                string sParameter = "x \"" + zipFilepath + "\" -o\"" + FileDir + "\" -y";

                using (Process pro = new Process())
                {
                    pro.StartInfo.FileName = sZipPathOnly;

                    pro.StartInfo.Arguments = sParameter;

                    // Redirecting the output streams requires UseShellExecute to be false.
                    pro.StartInfo.UseShellExecute = false;

                    pro.StartInfo.RedirectStandardInput = true;

                    pro.StartInfo.RedirectStandardOutput = true;

                    pro.StartInfo.RedirectStandardError = true;

                    pro.StartInfo.CreateNoWindow = true;

                    pro.Start();

                    // ReadToEnd returns only when the tool closes its output, so this also waits
                    // for the extraction. The archive is deleted only if the upper-cased output
                    // contains EVERYTHING IS OK; otherwise it stays in place.
                    if (pro.StandardOutput.ReadToEnd().ToUpper().IndexOf("EVERYTHING IS OK") > -1)
                    {
                        InitHelper.WriteLog("Decompression succeeded");
                        File.Delete(zipFilepath);
                    }
                    else
                    {
                        InitHelper.WriteLog("Decompression Fail");
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(1, ex.Message);
            }
        }

        /// <summary>
        /// The availability checks are events of bool-returning delegates, invoked without a null
        /// check; with several subscribers, only the last return value is used.
        /// </summary>
        public delegate bool IsOCRAvailable();

        /// <summary>
        /// Raised once at the start of every DoRecognition call, before any language change.
        /// </summary>
        public static event Action OCRTimes;
        public delegate bool IsTrAvailable();
        public delegate void ChangeTranslateState(TranslateState translateState);
        public delegate void TranslateStart(string Nowdatetime);
        public delegate void TranslateSuccess(string md5Code, string TranslatestateResText);
        public delegate void OCRStart(string Nowdatetime);
        public delegate void ChangeOCRState(OCRState OCRstate);
        public delegate void OCRSuccess(string OCRResText);
        public static event ChangeTranslateState ChangeTranslatestate;
        public static event TranslateSuccess Translatesuccess;
        public static event TranslateStart Translatestart;
        public static event OCRStart OCRstart;
        public static event ChangeOCRState ChangeOCRstate;
        public static event OCRSuccess OCRsuccess;

        public static event IsOCRAvailable IsOCRavailable;


        public static event IsTrAvailable IsTravailable;






        #region  新增方法类
        /// <summary>
        /// OCR主方法,会判断是否需要更新对应语种
        /// </summary>
        /// <param name="tarInfo">例如zh_CN</param>
        /// <param name="imgpath"></param>
        /// <param name="resText"></param>
        /// <returns></returns>
        public static int DoRecognition(string tarInfo, string imgpath, out string resText)

        {
            // Returns the engine's Recognition code and passes the text out through resText. The
            // language is set only on the first call or when the JSON setting isChangeLan is True;
            // otherwise tarInfo is ignored and the engine keeps its previous language.
            var isChangeRes = false;
            // This is outside the try, so a missing or non-boolean setting throws to the caller.
            // Convert.ToBoolean accepts True or False in any letter case.
            isChangeLan = Convert.ToBoolean(JsonHepler.GetJsonValue("isChangeLan").ToString());
            try
            {
                OCRTimes?.Invoke();
                if (_isAddOCRevent)
                {
                    OCRImpl.Instance().OCRLogEvent += OCRLogevent;
                    _isAddOCRevent = false;
                }
                OCRLanguage ocrlanguage;
                // An unknown flag leaves ocrlanguage at default(OCRLanguage), the same value used
                // as the fallback below.
                OCRLanguageEnum.OCRLanguageEnumList.TryGetValue(tarInfo,out ocrlanguage);
                if (isFirstEnter|| isChangeLan)
                {
                    isChangeRes = OCRImpl.Instance().ChangeLanguage(ocrlanguage);
                    if (!isChangeRes)
                        OCRImpl.Instance().ChangeLanguage(default(OCRLanguage));
                    isFirstEnter = false;
                    isChangeLan = false;
                    // The flag is also cleared in the JSON settings, so the next call does not
                    // switch again unless the setting is changed back to True.
                    JsonHepler.ChangeJson("isChangeLan",isChangeLan.ToString());
                }
            }
            catch (Exception ex)
            {
                // A failure while switching is logged, and recognition still runs with whatever
                // language the engine has.
                OCRLogHelper.WriteErrorLog("DoRecognitioncultureInfo=======>" + tarInfo);
                OCRLogHelper.WriteErrorLog("DoRecognitionChangeLanguage=======>" + ex.Message + ex);
            }
            OCRLogHelper.WriteLog("DoRecognitionIsChange=======>" + isChangeRes);
            DateTime startTime = DateTime.Now;
            // Exceptions from Recognition are not caught here and reach the caller.
            var res = OCRImpl.Instance().Recognition(imgpath, out resText);
            var time = DateTime.Now - startTime;
            // Whole seconds in all, so a 75 s call reports "75", followed by "_" and the text length,
            // which is empty when resText is null.
            CommonAction.OnGACollect("ScreenShotOCR", "Result",((int)time.TotalSeconds).ToString()+"_"+resText?.Length );
            OCRLogHelper.WriteLog("DoRecognitionOCRRes=======>" + res);
            return res;
        }

        /// <summary>
        /// Copies engine log messages into the error log.
        /// </summary>
        private static void OCRLogevent(object sender, OCRLogEventArgs e)
        {
            OCRLogHelper.WriteErrorLog("OCRLogevent=======>" + e.Message);
        }
        #endregion
       
    }
}
