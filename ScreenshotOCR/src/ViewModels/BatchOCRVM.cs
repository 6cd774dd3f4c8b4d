/*
 * Runs batch OCR on image files for a WPF view. Images are added to ImageOCRList and their paths
 * queued in a BlockingCollection, which a background task started in the constructor drains one
 * path at a time through BatchOCR. Each recognition first checks that the selected language's
 * model folder exists under ProgramData on the app's drive, then appends text to OCRResText or
 * records the image Id in FailOCRList. Changing the OCR language empties the queue and resets
 * every item; if the model folder is absent it pings the server, downloads a zip and extracts it
 * with a bundled 7z.exe before requeuing all images. The selected language and related flags are
 * read from and written to settings through JsonHepler.
 */
using AppService.VVM;
using ScreenshotOCR.Enum;
using ScreenshotOCR.Heplers;
using ScreenshotOCR.Models;
using ScreenshotOCR.Views;
using ScreenshotOCRCommon.Heplers;
using ScreenshotOCRCommon.Manager;
using ScreenshotOCRCommon.Message;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using TS.Common.Helper;
using TS.MvvmLight.Command;
using Logger = ScreenshotOCR.Heplers.Logger;
using DownloadProgressChangedEventArgs = TS.Downloader.DownloadProgressChangedEventArgs;

namespace ScreenshotOCR.ViewModels
{
    /// <summary>
    /// A singleton is offered through Instance, but the constructor is public, and each constructed
    /// instance starts its own queue consumer and subscribes to the SetUpVM events.
    /// </summary>
    public class BatchOCRVM : ViewModelBase, IDisposable
    {
        private BatchOCRView batchOCRView;

        /// <summary>
        /// Set true by a language change in OCRSelectItemClickChanged and saved to settings under
        /// "isChangeLan".
        /// </summary>
        public bool isChangeLan;
        public bool isViewOpen = false;
        /// <summary>
        /// Gate read by BatchOCR: once OnClosing or EmptyImageCollection sets it false, an image
        /// that reaches recognition is skipped and a result that arrives afterwards is not applied.
        /// </summary>
        public bool isViewActivity = true;
        private static BatchOCRVM _instance;
        private static object _lockObj = new object();
        public static BatchOCRVM Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_lockObj)
                    {
                        if (_instance == null)
                        {
                            _instance = new BatchOCRVM();
                        }
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// Assigned outside this class; BatchOCR calls it before each recognition, and false marks
        /// the current image and every queued image as failed instead of recognizing.
        /// </summary>
        public Func<bool> IsOCRavailable;
        private string _oCRResText = "";
        public string OCRResText
        {
            get { return _oCRResText; }
            set
            {
                if (_oCRResText != value)
                {
                    _oCRResText = value;
                    RaisePropertyChanged("OCRResText");
                }
            }
        }
        private bool _isHaveOCRFail;
        public bool IsHaveOCRFail
        {
            get { return _isHaveOCRFail; }
            set
            {
                if (_isHaveOCRFail != value)
                {
                    _isHaveOCRFail = value;
                    RaisePropertyChanged("IsHaveOCRFail");
                }
            }
        }
        private BatchOCRPageType _batchOCRPageType;
        public BatchOCRPageType BatchOCRPageType
        {
            get { return _batchOCRPageType; }
            set
            {
                if (_batchOCRPageType != value)
                {
                    _batchOCRPageType = value;
                    RaisePropertyChanged("BatchOCRPageType");
                }
            }
        }
        private ObservableCollection<ImageInfo> _imageOCRList = new ObservableCollection<ImageInfo>();
        public ObservableCollection<ImageInfo> ImageOCRList
        {
            get { return _imageOCRList; }
            set
            {
                if (_imageOCRList != value)
                {
                    _imageOCRList = value;
                    RaisePropertyChanged("ImageOCRList");
                }
            }
        }
        /// <summary>
        /// Chooses the page shown: ShowOCRRes normally, Networkexception when the model folder is
        /// missing or its download fails; TryAgainOCR and RetryOCR do nothing while it is
        /// Networkexception.
        /// </summary>
        private BatchOCRPageType _batchOCRType;
        public BatchOCRPageType BatchOCRType
        {
            get { return _batchOCRType; }
            set
            {
                if (_batchOCRType != value)
                {
                    _batchOCRType = value;
                    RaisePropertyChanged("BatchOCRType");
                }
            }
        }
        private Dictionary<string, string> _comboBoxOCRList = CommomData.OCRList;
        public Dictionary<string, string> ComboBoxOCRList
        {
            get { return _comboBoxOCRList; }
            set
            {
                if (_comboBoxOCRList != value)
                {
                    _comboBoxOCRList = value;
                    RaisePropertyChanged("ComboBoxOCRList");
                }
            }
        }
        private bool _isMouseOverListboxItem;
        public bool IsMouseOverListboxItem
        {
            get { return _isMouseOverListboxItem; }
            set
            {
                if (_isMouseOverListboxItem != value)
                {
                    _isMouseOverListboxItem = value;
                    RaisePropertyChanged("IsMouseOverListboxItem");
                }
            }
        }
        private string _selectedOCRFlag;
        public string SelectedOCRFlag
        {
            get { return _selectedOCRFlag; }
            set
            {
                if (_selectedOCRFlag != value)
                {
                    _selectedOCRFlag = value;
                    RaisePropertyChanged("SelectedOCRFlag");
                }
            }
        }
        private string _selectedOCRValue;
        public string SelectedOCRValue
        {
            get { return _selectedOCRValue; }
            set
            {
                if (_selectedOCRValue != value)
                {
                    _selectedOCRValue = value;
                    RaisePropertyChanged("SelectedOCRValue");
                }
            }
        }
        /// <summary>
        /// Holds the Id of each failed image; a later success removes its Id, and full resets clear
        /// it.
        /// </summary>
        private ObservableCollection<string> _failOCRList = new ObservableCollection<string>();
        public ObservableCollection<string> FailOCRList
        {
            get { return _failOCRList; }
            set
            {
                if (_failOCRList != value)
                {
                    _failOCRList = value;
                    RaisePropertyChanged("FailOCRList");
                }
            }
        }
        /// <summary>
        /// Queue of image paths waiting for recognition; the Add methods, retries, a language
        /// change and a finished download produce into it, and the constructor's task is the only
        /// consumer.
        /// </summary>
        private BlockingCollection<string> _waitOCRListCollection = new BlockingCollection<string>();
        public BlockingCollection<string> WaitOCRListCollection
        {
            get { return _waitOCRListCollection; }
            set
            {
                if (_waitOCRListCollection != value)
                {
                    _waitOCRListCollection = value;
                    RaisePropertyChanged("WaitOCRListCollection");
                }
            }
        }
        /// <summary>
        /// Static, so the current download manager and its handlers are shared across instances;
        /// UpdateDownloadObj swaps it.
        /// </summary>
        private static DownloadManager _downloadMgr = null;
        /// <summary>
        /// The language of the model being downloaded, which the user may change meanwhile.
        /// </summary>
        private string _downloadOCRFlag;
        public static Logger logger = new Logger();
        /// <summary>
        /// Set by hand after adds and takes, and in places to the whole list count or to zero, so
        /// it is a display value and can differ from the queue's live Count.
        /// </summary>
        private int _blockingCollectionCount;
        public int BlockingCollectionCount
        {
            get { return _blockingCollectionCount; }
            set
            {
                if (_blockingCollectionCount != value)
                {
                    _blockingCollectionCount = value;
                    RaisePropertyChanged("BlockingCollectionCount");
                }
            }
        }
        /// <summary>
        /// Reads the "HotKey" setting once when the object is built and wraps it in parentheses,
        /// e.g. Ctrl+Q becomes "(Ctrl+Q)"; BatchOCRVM_ChangeHotkey keeps it current afterwards.
        /// </summary>
        private string _newHotKey = ("("+JsonHepler.GetJsonValue().Where(q => q.Key == "HotKey").FirstOrDefault().Value.ToString()+")");
        public string NewHotKey
        {
            get { return _newHotKey; }
            set
            {
                if (_newHotKey != value)
                {
                    _newHotKey = value;
                    RaisePropertyChanged("NewHotKey");
                }
            }
        }
        string temp = "";

        /// <summary>
        /// Subscribes to the settings view's events, loads the saved OCR language, then starts the
        /// consumer loop.
        /// </summary>
        public BatchOCRVM()
        {
            SetUpVM.ChangeHotkey += BatchOCRVM_ChangeHotkey;

            SetUpVM.Changelanguage += SetUpVM_Changelanguage;
            SetUpVM.ChangeOCRLanguage += SetUpVM_ChangeOCRLanguage;

            LoadData();
            isViewActivity = true;
            OCRResText = "";
            BatchOCRType = BatchOCRPageType.ShowOCRRes;
            // GetConsumingEnumerable blocks while the queue is empty and yields paths in the order
            // added, so images are recognized one at a time on this pool thread for as long as the
            // collection is not marked complete.
            Task.Run(() =>
            {
                foreach (var dequeueitem in WaitOCRListCollection.GetConsumingEnumerable())
                {
                    BatchOCR(dequeueitem);
                    // Refreshed after each image so the bound count drops as the queue drains.
                    BlockingCollectionCount = WaitOCRListCollection.Count;
                }
            });
          
        }

        /// <summary>
        /// Reloads the saved OCR language when the settings view changes it.
        /// </summary>
        public void SetUpVM_ChangeOCRLanguage()
        {
            LoadData();
        }

        private void SetUpVM_Changelanguage()
        {
            // Rebinds the language dictionary before LoadData so the lookup uses the list for the
            // new interface language.
            ComboBoxOCRList = CommomData.OCRList;
            LoadData();
        }
        private void BatchOCRVM_ChangeHotkey(string hotkey)
        {
            NewHotKey = "(" + hotkey + ")";
        }

        /// <summary>
        /// Reads the "OCRSelectlanguage" setting, looks up its display text and saves that text as
        /// "BatchOCRSelectlanguageValue".
        /// </summary>
        private void LoadData()
        {
            try
            {
                SelectedOCRFlag = JsonHepler.GetJsonValue().Where(q => q.Key == "OCRSelectlanguage").FirstOrDefault().Value.ToString();
                // If the flag is not a key of the dictionary, TryGetValue leaves v null and null
                // is stored as the display value.
                ComboBoxOCRList.TryGetValue(SelectedOCRFlag, out string v);
                SelectedOCRValue = v;
                JsonHepler.ChangeJson("BatchOCRSelectlanguageValue", SelectedOCRValue);
            }
            catch (Exception ex)
            {
                // Errors are only logged, so a failed load leaves the previous selection in place.
                Logger.Error("BatchOCRLoadData======>:"+ex.ToString()+"========"+SelectedOCRFlag+"=="+SelectedOCRFlag);
            }
        }
        /// <summary>
        /// Reports failure and total counts before EmptyImageCollection clears the lists; in the
        /// other order both counts would be zero.
        /// </summary>
        public override void OnClosing(ref bool isCancel)
        {

            GAHelper.AsynSendGAReport("BatchOCR", "OCRFail", FailOCRList.Count.ToString());

            GAHelper.AsynSendGAReport("BatchOCR", "ImageAll", ImageOCRList.Count.ToString());
            EmptyImageCollection();
            isViewActivity = false;
        }
     
        /// <summary>
        /// Each command getter builds a new DelegateCommand on every read.
        /// </summary>
        public DelegateCommand<object> TranslationFunctionCommand
        {
            get
            {
                return new DelegateCommand<object>(TranslationFunction);
            }
        }




        public DelegateCommand<ImageInfo> DelImageCommand
        {
            get
            {
                return new DelegateCommand<ImageInfo>(DelImage);
            }
        }




        public DelegateCommand<object> ExportDocumentCommand
        {
            get
            {
                return new DelegateCommand<object>(ExportDocument);
            }
        }




        public DelegateCommand<object> RetryOCRCommand
        {
            get
            {
                return new DelegateCommand<object>(RetryOCR);
            }
        }

      
        public DelegateCommand<object> EmptyCollectionCommand
        {
            get
            {
                return new DelegateCommand<object>(EmptyCollection);
            }
        }

        public DelegateCommand<object> TryAgainOCRCommand
        {
            get
            {
                return new DelegateCommand<object>(TryAgainOCR);
            }
        }
        /// <summary>
        /// Re-runs every image: clears failures and accumulated text, resets each item to Wait and
        /// queues each path again, so OCRResText is rebuilt in queue order.
        /// </summary>
        private void TryAgainOCR(object obj)
        {
            if (BatchOCRType == BatchOCRPageType.Networkexception)
            {
                return;
            }
            // Preset to the full list count before the adds, since the loop itself does not update
            // it.
            BlockingCollectionCount = ImageOCRList.Count;
            GAHelper.AsynSendGAReport("BatchOCR", "RetryAll", "");
            FailOCRList?.Clear();
            OCRResText = "";
            foreach (var item in ImageOCRList)
            {
                item.OCRState = ImageOCRState.Wait;
                item.OCRTextRes = "";
                WaitOCRListCollection.Add(item.ImagePath);
            }
        }
        /// <summary>
        /// Drains the queue with TryTake until Count reaches zero, then clears both lists and the
        /// text; isViewActivity is lowered first so an image already taken by the consumer is
        /// skipped or discarded.
        /// </summary>
        private void EmptyImageCollection()
        {
            isViewActivity = false;
            try
            {
                while (WaitOCRListCollection.Count > 0)
                {
                    BlockingCollectionCount = WaitOCRListCollection.Count;
                    WaitOCRListCollection.TryTake(out _);
                }
            }
            catch (Exception)
            {
            }
            
        
            FailOCRList?.Clear();
            ImageOCRList?.Clear();
            OCRResText = "";
        }
        
        private void EmptyCollection(object obj)
        {
            GAHelper.AsynSendGAReport("BatchOCR", "DeleteAll", "");
            EmptyImageCollection();
        }
        /// <summary>
        /// Requeues one image; the command parameter is its path, matched against the first entry
        /// with that path whose text is still empty, which is how failed entries are stored.
        /// </summary>
        private void RetryOCR(object obj)
        {
            if (BatchOCRType == BatchOCRPageType.Networkexception)
            {
                return;
            }
            isViewActivity = true;
            GAHelper.AsynSendGAReport("BatchOCR", "RetryOne", "");
            var imagepath = obj?.ToString();
            var delitem = ImageOCRList.Where(p => p.ImagePath == imagepath && p.OCRTextRes == "").FirstOrDefault();
            delitem.OCRTextRes = "";
            delitem.OCRState = ImageOCRState.Wait;
            WaitOCRListCollection.Add(imagepath);
            BlockingCollectionCount = WaitOCRListCollection.Count;
        }

        /// <summary>
        /// Saves OCRResText as UTF-8 bytes whatever type is chosen, so a word export holds the same
        /// plain text as a txt export.
        /// </summary>
        private void ExportDocument(object obj)
        {
            // If the parameter does not parse, TryParse leaves result at the enum's default value.
            System.Enum.TryParse(obj.ToString(),out ExportDocumentType result);
            byte[] contexts = System.Text.Encoding.UTF8.GetBytes(OCRResText);
            Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog();
            string filter = result == ExportDocumentType.txt ? "txt" : "word";
            GAHelper.AsynSendGAReport("BatchOCR", "Export", result.ToString());
            // Builds a single-entry filter such as "txt|*.txt"; the default name has a
            // 32-hex-digit GUID ("N" format) before the extension.
            saveFileDialog.Filter = string.Format("{0}|*.{1}", filter, result);
            saveFileDialog.FileName = string.Format("ZendeLioImageTranslator{0}.{1}", System.Guid.NewGuid().ToString("N"), result);
            if (saveFileDialog.ShowDialog() == true)
            {
                try
                {
                    using (FileStream fs = new FileStream(saveFileDialog.FileName, FileMode.Create, FileAccess.Write))
                    {
                        using (BinaryWriter bw = new BinaryWriter(fs))
                        {
                            bw.Write(contexts, 0, contexts.Length);
                        }
                    }
                }
                catch (Exception ex)
                {
                    logger.Error("ExportDocument=======>" + ex);
                    // A write failure is logged and shown as a warning; nothing is retried.
                    NotifierHepler.Notifier.ShowWarn(AppService.Component.Components.LanSer.GetString("Failed"), false, false);
                }
            }

        }

        /// <summary>
        /// Removes an image from the list and its Id from the failures. A path still in the queue
        /// is not removed; when the consumer reaches it, BatchOCR finds no matching entry and does
        /// nothing.
        /// </summary>
        private void DelImage(ImageInfo item)
        {
            ImageOCRList.Remove(item);
            FailOCRList.Remove(FailOCRList.Where(p => p == item.Id).FirstOrDefault());
        }
        
        /// <summary>
        /// Creates and shows the view only while the field is null; later calls do nothing.
        /// </summary>
        private void OpenBatchOCRView(object obj)
        {
            if (batchOCRView == null)
            {
                batchOCRView = new BatchOCRView();
                batchOCRView.Show();
            }
        }
        /// <summary>
        /// Opens the translator with the current interface culture name as one language argument,
        /// the "TranslateSelectlanguage" setting as the other, and all recognized text.
        /// </summary>
        private void TranslationFunction(object obj)
        {
            GAHelper.AsynSendGAReport("BatchOCR", "Translate", "");
            var language = JsonHepler.GetJsonValue().Where(q => q.Key == "TranslateSelectlanguage").FirstOrDefault().Value.ToString();
            GooleTrHepler.OpenGooleTranslate(AppService.Component.Components.LanSer.CurrentInfo.Name, language, OCRResText);
        }
        //初始化添加进等待识别集合
        public void AddWaitOCRImageInfo(List<string> imageInfos)
        {
            // Raised again so images added after a close or clear are processed.
            isViewActivity = true;
            foreach (var item in imageInfos)
            {
                // Paths that do not exist are skipped without notice.
                if (File.Exists(item))
                {
                    var imageinfo = new ImageInfo();
                    imageinfo.ImagePath = item;
                    imageinfo.OCRState = ImageOCRState.Wait;
                    imageinfo.OCRTextRes = "";
                    // Goes to the singleton's list while the path goes to this instance's queue;
                    // the two match when called through Instance.
                    Instance.ImageOCRList.Add(imageinfo);
                    WaitOCRListCollection.Add(item);
                    BlockingCollectionCount = WaitOCRListCollection.Count;
                }
            }
        }

        public void AddWaitOCRImageInfo(string imagePath)
        {
            if (!File.Exists(imagePath))
            {
                return;
            }
            var imageinfo = new ImageInfo();
            imageinfo.ImagePath = imagePath;
            imageinfo.OCRState = ImageOCRState.Wait;
            imageinfo.OCRTextRes = "";

            Instance.ImageOCRList.Add(imageinfo);
            isViewActivity = true;
            WaitOCRListCollection.Add(imagePath);
            BlockingCollectionCount = WaitOCRListCollection.Count;
        }

        /// <summary>
        /// Recognizes one queued path. Any exception is swallowed, so one bad image never stops the
        /// consumer loop.
        /// </summary>
        private void BatchOCR(string imagePath)
        {
            try
            {
                // Takes the drive letter from the base directory, using the colon position in the
                // startup path, e.g. "C:\Apps\X\" gives index 1, "C" and "C:\"; models live under
                // that drive's ProgramData folder for the app.
                string appDiskRoot = AppDomain.CurrentDomain.BaseDirectory.Substring(0, System.Windows.Forms.Application.StartupPath.IndexOf(':')) + ":\\";
                var programDataPath = Path.Combine(appDiskRoot, "ProgramData");
                var programDataUserPath = Path.Combine(appDiskRoot, "ProgramData", "ZendeLioImageTranslator");

                // Maps "en1" to "en" so both flags use the same model folder; this rewrites
                // SelectedOCRFlag itself.
                GetTrueSelectedOCRFlag();
                // No model folder for the language means recognition cannot run, so this image and
                // everything still queued are marked failed and the page switches to the
                // network-error view.
                if (!Directory.Exists(Path.Combine(programDataUserPath, "RecModel", SelectedOCRFlag)))
                {
                    BatchOCRType = BatchOCRPageType.Networkexception;
                    GAHelper.AsynSendGAReport("BatchOCR", "NetWorkError", "");

                    var delitem = ImageOCRList.Where(p => p.ImagePath == imagePath && p.OCRTextRes == "").FirstOrDefault();
                    if (delitem != null)
                    {
                        delitem.OCRState = ImageOCRState.Fail;
                        delitem.OCRTextRes = "";
                    }
                    // Empties the queue, marking each drained path's unfinished entries failed and
                    // recording their Ids.
                    while (WaitOCRListCollection.Count>0)
                    {
                        BlockingCollectionCount = WaitOCRListCollection.Count;
                        WaitOCRListCollection.TryTake(out string delItem);
                        foreach (var item in ImageOCRList.Where(p => p.ImagePath == delItem && p.OCRTextRes == "").ToList())
                        {
                            item.OCRState = ImageOCRState.Fail;
                            item.OCRTextRes = "";
                            FailOCRList.Add(item.Id);
                        }
                    }
                    return;
                }
                BatchOCRType = BatchOCRPageType.ShowOCRRes;
                var ext = Path.GetExtension(imagePath);
                if (File.Exists(imagePath))
                {
                    // Picks the last entry for this path that has no text yet, so an image already
                    // recognized is not overwritten.
                    var listitem = ImageOCRList.Where(p => p.ImagePath == imagePath && p.OCRTextRes == "").LastOrDefault();
                    if (listitem != null)
                    {
                        // Recognition reads a GUID-named copy with the same extension, deleted in
                        // the finally block even when the early return below is taken.
                        var tempFile = Path.Combine(programDataPath, "ImageOCR" + System.Guid.NewGuid().ToString("N") + ext);
                        File.Copy(imagePath, tempFile, true);
                        GetTrueSelectedOCRFlag();

                        string ocrText = "";
                        var ocrRes = 0;
                        try
                        {
                            if (!isViewActivity)
                            {
                                return;
                            }
                            // A result of 1 counts as failure and any other value as success.
                            if (IsOCRavailable())
                            {
                                ocrRes = FunctionHepler.DoRecognition(SelectedOCRFlag, tempFile, out ocrText);
                                Dispatcher.CurrentDispatcher.Invoke(() =>
                                {
                                    if (ocrRes != 1)
                                    {
                                        // Checked again because the view may have closed during
                                        // recognition; a late result is then dropped.
                                        if (!isViewActivity)
                                        {
                                            return;
                                        }
                                        listitem.OCRState = ImageOCRState.Success;
                                        listitem.OCRTextRes = ocrText;
                                        // Each success is appended with a newline, so the text
                                        // grows in the order images finish.
                                        OCRResText += ocrText + "\n";
                                        // Removes the Id in case this image failed earlier and is
                                        // being retried.
                                        FailOCRList.Remove(listitem.Id);
                                    }
                                    else
                                    {
                                        listitem.OCRState = ImageOCRState.Fail;
                                        listitem.OCRTextRes = "";
                                        FailOCRList.Add(listitem.Id);
                                    }
                                    logger.Info("BatchOCRocrRes=======>" + ocrRes);
                                });
                            }
                            else
                            {
                                try
                                {
                                    listitem.OCRState = ImageOCRState.Fail;
                                    listitem.OCRTextRes = "";
                                    // With nothing else queued, this path's entries with empty
                                    // text, the current one included, are added to the failures
                                    // here; otherwise the drain below handles the rest of the
                                    // queue.
                                    if (WaitOCRListCollection.Count==0)
                                    {
                                        foreach (var item in ImageOCRList.Where(p => p.ImagePath == imagePath && p.OCRTextRes == "").ToList())
                                        {
                                            item.OCRState = ImageOCRState.Fail;
                                            item.OCRTextRes = "";
                                            FailOCRList.Add(item.Id);
                                        }
                                    }
                                
                                    while (WaitOCRListCollection.Count > 0)
                                    {
                                        BlockingCollectionCount = WaitOCRListCollection.Count;
                                        WaitOCRListCollection.TryTake(out string delItem);
                                        foreach (var item in ImageOCRList.Where(p => p.ImagePath == delItem && p.OCRTextRes == "").ToList())
                                        {
                                            item.OCRState = ImageOCRState.Fail;
                                            item.OCRTextRes = "";
                                            FailOCRList.Add(item.Id);
                                        }
                                    }
                                }
                                catch (Exception)
                                {

                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.Error("WaitOCRListWrong=======>" + ex.Message + ex);
                        }
                        finally
                        {
                            File.Delete(tempFile);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Applied before every model lookup so "en1" resolves to the "en" model.
        /// </summary>
        private void GetTrueSelectedOCRFlag()
        {
            if (SelectedOCRFlag == "en1")
            {
                SelectedOCRFlag = "en";
            }
        }

        public DelegateCommand<object> OCRSelectItemClickCommand
        {
            get
            {
                return new DelegateCommand<object>(OCRSelectItemClickChanged);
            }
        }
        /// <summary>
        /// Switches the OCR language: resets all items and the queue, saves the new choice, then
        /// either requeues all images or downloads the missing model first. The obj parameter is
        /// the language flag used as a dictionary key.
        /// </summary>
        private void OCRSelectItemClickChanged(object obj)
        {
            isChangeLan = true;
            JsonHepler.ChangeJson("isChangeLan", isChangeLan.ToString());
            BatchOCRType = BatchOCRPageType.ShowOCRRes;

            // The work runs on a pool thread; the list clear and queue drain are sent to the UI
            // dispatcher because FailOCRList is a bound collection.
            Task.Factory.StartNew(() =>
            {
                OCRResText = "";

                foreach (ImageInfo item in ImageOCRList.ToList())
                {
                    item.OCRState = ImageOCRState.Wait;
                    item.OCRTextRes = "";
                }
                Application.Current.Dispatcher.Invoke(() =>
                {
                    FailOCRList?.Clear();
                    try
                    {
                       

                        // Draining here keeps the consumer from recognizing old paths with the
                        // previous language's result state.
                        while (WaitOCRListCollection.Count > 0)
                        {
                            BlockingCollectionCount = WaitOCRListCollection.Count;
                            WaitOCRListCollection.TryTake(out _);
                        }
                    }
                    catch (Exception)
                    {
                    }
                });

                // The display value is looked up and saved with the raw flag, before "en1" is
                // mapped to "en".
                ComboBoxOCRList.TryGetValue(obj.ToString(), out string v);
                SelectedOCRValue = v;
                SelectedOCRFlag = obj.ToString();
                JsonHepler.ChangeJson("OCRSelectlanguage", SelectedOCRFlag);
                JsonHepler.ChangeJson("OCRSelectlanguageValue", SelectedOCRValue);
                GetTrueSelectedOCRFlag();
                GAHelper.AsynSendGAReport("BatchOCR", "ChangeLanguage", SelectedOCRFlag);
                string appDiskRoot = AppDomain.CurrentDomain.BaseDirectory.Substring(0, System.Windows.Forms.Application.StartupPath.IndexOf(':')) + ":\\";
                var programDataPath = Path.Combine(appDiskRoot, "ProgramData");
                var programDataUserPath = Path.Combine(appDiskRoot, "ProgramData", "ZendeLioImageTranslator");
                if (!Directory.Exists(Path.Combine(programDataUserPath, "RecModel", SelectedOCRFlag)))
                {
                    BlockingCollectionCount = ImageOCRList.Count;
                    // Without a reachable server every image is failed at once and the count reset
                    // to zero, since no download can be started.
                    if (!WebSiteHelper.NetworkPing(JsonHepler.GetJsonValue("ServerUrl")))
                    {
                        BatchOCRType = BatchOCRPageType.Networkexception;
                        foreach (ImageInfo item in ImageOCRList.ToList())
                        {
                            item.OCRState = ImageOCRState.Fail;
                            item.OCRTextRes = "";
                            FailOCRList.Add(item.Id);
                        }
                        BlockingCollectionCount = 0;
                        GAHelper.AsynSendGAReport("BatchOCR", "NetWorkError", "");
                        return;
                    }
                    // e.g. flag "en" gives ServerUrl + "/downloads/RecModel/en.zip", saved under
                    // the RecModel folder.
                    string downloadUrl = JsonHepler.GetJsonValue("ServerUrl") + "/downloads/RecModel/" + SelectedOCRFlag + ".zip";
                    DownloadParamesMgr.Instance.LocalSavePath = Path.Combine(programDataUserPath, "RecModel");
                    DownloadParamesMgr.Instance.DownloadUrl = downloadUrl;
                    // Kept apart from SelectedOCRFlag because the user may pick another language
                    // before the download completes; the completion handler uses this copy to find
                    // the zip.
                    _downloadOCRFlag = SelectedOCRFlag;
                    StartDownload();  
                }
                else
                {
                    // With the model present, every image is requeued for the new language.
                    foreach (var item in ImageOCRList.ToList())
                    {
                        WaitOCRListCollection.Add(item.ImagePath);
                        BlockingCollectionCount = WaitOCRListCollection.Count;
                    }
                }
            });
        }
        //文件下载
        private void StartDownload()
        {
            var newPath = DownloadParamesMgr.Instance.LocalSavePath;
            var url = DownloadParamesMgr.Instance.DownloadUrl;
            DownloadManager downloadMgr = new DownloadManager();
           
            UpdateDownloadObj(downloadMgr);
            downloadMgr.StartDownload(newPath, url);
        }
        private void OnDownloadCancelledEventHandle(object sender, EventArgs args)
        {
        }

        /// <summary>
        /// 下载完成
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void OnDownloadCompletedEventHandle(object sender, DownloadCompletedEventArgs args)
        {

            try
            {
                if (args.IsSuccess)
                {
                    try
                    {
                        logger.Info("Resources downloaded successfully");
                        var savePath = FunctionHepler.CurrentOCRFilePath;
                        var model = "RecModel";
                        var filename = _downloadOCRFlag + ".zip";
                        var filePath = Path.Combine(savePath, model, filename);
                        // Extraction finishes before the images are queued, since DecompressFile
                        // waits for 7z's output.
                        DecompressFile(filePath, Path.Combine(savePath, model));


                        foreach (var item in ImageOCRList.ToList())
                        {
                            WaitOCRListCollection.Add(item.ImagePath);
                            BlockingCollectionCount = WaitOCRListCollection.Count;
                        }
                    }
                    catch (Exception ex)
                    {
                        logger.Error("OnDownloadCompletedEventHandle" + ex.Message + ex);
                    }
                }
                else//提示错误
                {
                    BatchOCRType = BatchOCRPageType.Networkexception;
                    GAHelper.AsynSendGAReport("BatchOCR", "NetWorkError", "");
                    foreach (var item in ImageOCRList.ToList())
                    {
                        item.OCRState = ImageOCRState.Fail;
                        item.OCRTextRes = "";
                        FailOCRList.Add(item.Id);
                    }
                }
            }
            catch (Exception)
            {
               
            }

        }


        /// <summary>
        /// 解压文件
        /// </summary>
        /// <param name="zipFilepath">zip文件路径</param>
        /// <param name="FileDir">要解压到文件夹路径</param>
        public void DecompressFile(string zipFilepath, string FileDir)
        {
            try
            {
                string _7zRunPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "7z", "7z.exe");
                string _7zArguments = "x " + "\"" + zipFilepath + "\"" + " -o" + "\"" + FileDir + "\"" + " -y";

                System.Diagnostics.Process pro = new System.Diagnostics.Process();
                pro.StartInfo.FileName = _7zRunPath;
                pro.StartInfo.Arguments = _7zArguments;
                pro.StartInfo.UseShellExecute = false;
                pro.StartInfo.RedirectStandardInput = true;
                pro.StartInfo.RedirectStandardOutput = true;
                pro.StartInfo.RedirectStandardError = true;
                pro.StartInfo.CreateNoWindow = true;
                pro.Start();
                // ReadToEnd blocks until 7z closes its output, which makes this call wait for
                // extraction to finish.
                if (pro.StandardOutput.ReadToEnd().ToUpper().IndexOf("EVERYTHING IS OK") > -1)
                {
                    logger.Info("Decompression succeeded");
                    File.Delete(zipFilepath);
                }
                else
                {
                    logger.Info("Decompression Fail");
                    logger.Info("Decompression Fail======> " + _7zRunPath + "======" + _7zArguments);
                }
            }
            catch (Exception ex)
            {
                logger.Info("Decompression Fail======> "+ex.Message+ex);
            }
        }

        private static void OnDownloadStartedEventHandle(object sender, EventArgs args)
        {
        }

        /// <summary>
        /// Detaches all four handlers from the previous shared manager before attaching them to the
        /// new one, so a replaced download cannot reach the completion handler and each handler is
        /// attached to one manager at a time.
        /// </summary>
        public void UpdateDownloadObj(DownloadManager downloadMgr)
        {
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
        private void OnDownloadProgressChangedEventHandle(object sender, DownloadProgressChangedEventArgs args)
        {

        }

        public void Dispose()
        {

        }
    }
}
