/*
 * Collects MP4 files into a list view and verifies them with one reused MP4Verifier on a
 * thread-pool worker, showing each row's result as text plus colour emphasis. Rows arrive when a
 * search dialog raises DiscoverMP4Event; RegistMP4FileList numbers them and appends them in one
 * batch. A Verify click sets up the certificate, snapshots the rows from the selected one onward,
 * and queues VerifyThread, which walks the snapshot and sends every UI change through Invoke. The
 * Verify button's caption and the isCancelVerify flag together hold the running state that the
 * click handler and the worker share.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;
using MP4VerifyLib;
using System.Threading;
using System.IO;
using System.Security.Permissions;
using ExportFileVerifier.Properties;

namespace ExportFileVerifier
{
    [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
    [PermissionSet(SecurityAction.InheritanceDemand, Name = "FullTrust")]
    public partial class MainForm : Form
    {
        /// <summary>
        /// RegistMP4FileList drops a whole batch once _mp4filenum has reached this value; the limit
        /// is checked once per batch, before any file in it is numbered.
        /// </summary>
        public const int MAX_MP4FILENUM = 65535;
        /// <summary>
        /// Tags written in front of each log line so application and library messages can be told
        /// apart in the same file.
        /// </summary>
        private const string LOG_APP = "APP";
        private const string LOG_LIB = "LIB";

        /// <summary>
        /// Rows chosen for the current run. GetTargetMP4List refills it on the UI thread and
        /// CopyTargetMP4List copies it for the worker, both holding a lock on the list itself.
        /// </summary>
        private List<ListViewItem> _targetitemlist = new List<ListViewItem>();

        /// <summary>
        /// Stored in the Tag of each row's status sub-item (index 1); ChangeListViewStatus reads
        /// the previous value from there to decide whether the row's look must change.
        /// </summary>
        private enum ListViewStatus
        {
            Ready = 0x00,
            Verifying = 0x01,
            Succeeded = 0x02,
            IntegrityCheckError = 0x03,
            NotSupportedFileFormat = 0x04,
            Canceled = 0x05,
            Error = 0x06,
            NotApplicableToRestoredFile = 0x07,
            AnalyzeError = 0x08,
        };
        /// <summary>
        /// Groups statuses into three looks, so statuses in the same group share fonts and colours.
        /// </summary>
        private enum EmphasisType
        {
            Normal,
            Error,
            NoVerify
        };

        /// <summary>
        /// Built once in InitMyComponent and shared by every row that has the matching emphasis.
        /// </summary>
        private Font _defaultFont;
        private Font _invalidErrorFont;
        private Font _noVerifyFont;

        /// <summary>
        /// Kept between runs so the certificate dialog opens with the last choice.
        /// </summary>
        private X509Certificate2 _cert;
        private MP4Verifier _verifier;
        /// <summary>
        /// Number of rows registered so far; the next row is numbered one higher. It is only ever
        /// incremented here, so numbering keeps rising across folders.
        /// </summary>
        private uint _mp4filenum;
        /// <summary>
        /// True means no run is active or cancellation was asked for. ChangeVerifyButton sets it
        /// false at the start and true at the end, a cancel click sets it true, and the worker
        /// reads it before each file.
        /// </summary>
        private bool isCancelVerify = true;
        /// <summary>
        /// When true, GetCertificate turns certificate checking off in the verifier.
        /// </summary>
        private bool _nochekcert = false;

        /// <summary>
        /// Empty until InitMyComponent fills them from a fresh ListViewItem and fixed emphasis
        /// colours.
        /// </summary>
        private Color _defaultForeColor = Color.Empty;
        private Color _defaultBackColor = Color.Empty;
        private Color _invalidErrorForeColor = Color.Empty;
        private Color _invalidErrorBackColor = Color.Empty;
        private Color _noVerifyForeColor = Color.Empty;
        private Color _noVerifyBackColor = Color.Empty;

        public MainForm()
        {
            InitializeComponent();
            InitMyComponent();
        }

        /// <summary>
        /// Takes the font and colours of a blank ListViewItem as the Normal look, so a row can be
        /// returned to exactly its default appearance. The error and no-verify fonts are bold
        /// copies of that font and differ only in background: pink for errors, yellow for files
        /// that could not be verified.
        /// </summary>
        private void InitMyComponent()
        {
            this.Icon = Resources.app;
            ListViewItem dummy = new ListViewItem();
            _defaultFont = dummy.Font;
            _defaultForeColor = dummy.ForeColor;
            _defaultBackColor = dummy.BackColor;
            FontStyle invalidstyle = dummy.Font.Style | FontStyle.Bold;
            _invalidErrorFont = new Font(dummy.Font.Name, dummy.Font.Size, invalidstyle);
            _invalidErrorForeColor = SystemColors.WindowText;
            _invalidErrorBackColor = Color.Pink;
            FontStyle noverifystyle = dummy.Font.Style | FontStyle.Bold;
            _noVerifyFont = new Font(dummy.Font.Name, dummy.Font.Size, noverifystyle);
            _noVerifyForeColor = SystemColors.WindowText;
            _noVerifyBackColor = Color.Yellow;
            this.DoubleBuffered = true;

            // Created once and reused by every run; GetCertificate reconfigures it before each
            // run.
            _verifier = new MP4Verifier();
            // Replaces the designer captions with localized text; IsVerifying compares against
            // these captions, so this has to run before any Verify click.
            InitWords();
            CheckLogSettings();
        }

        /// <summary>
        /// Subscribes to a log source only when a log file path is set and that source's level is
        /// not NONE; the application log and the library log are checked separately.
        /// </summary>
        private void CheckLogSettings()
        {
            if (string.IsNullOrEmpty(Log.LogFile) == false)
            {
                if (Log.OutputLevel != LogLevel.NONE)
                {
                    Log.LogEvent += new LogEventHandler(Log_LogEvent);
                }
                if (Liblog.OutputLevel != LiblogLevel.NONE)
                {
                    Liblog.LogEvent += new LiblogEventHandler(Liblog_LogEvent);
                }
            }
        }

        /// <summary>
        /// Library messages go to the same file under the LIB tag. Any exception from conversion or
        /// writing is swallowed so a logging failure does not travel back into the library.
        /// </summary>
        private void Liblog_LogEvent(LiblogLevel level, string logmsg)
        {
            try
            {
                LogLevel loglevel = ConvLogLevel(level);
                WriteLog(loglevel, logmsg, LOG_LIB);
            }
            catch { }
        }

        /// <summary>
        /// Maps each library level to the application level of the same name; any value not listed
        /// becomes ALL.
        /// </summary>
        private LogLevel ConvLogLevel(LiblogLevel level)
        {
            LogLevel ret = LogLevel.NONE;
            switch (level)
            {
                case LiblogLevel.NONE:
                    ret = LogLevel.NONE;
                    break;
                case LiblogLevel.FATAL:
                    ret = LogLevel.FATAL;
                    break;
                case LiblogLevel.ERROR:
                    ret = LogLevel.ERROR;
                    break;
                case LiblogLevel.INFO:
                    ret = LogLevel.INFO;
                    break;
                case LiblogLevel.WARN:
                    ret = LogLevel.WARN;
                    break;
                case LiblogLevel.DEBUG:
                    ret = LogLevel.DEBUG;
                    break;
                case LiblogLevel.ALL:
                    ret = LogLevel.ALL;
                    break;
                default:
                    ret = LogLevel.ALL;
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Application messages are written under the APP tag, with exceptions swallowed as for
        /// library messages.
        /// </summary>
        private void Log_LogEvent(LogLevel level, string logmsg)
        {
            try
            {
                WriteLog(level, logmsg, LOG_APP);
            }
            catch { }
        }

        /// <summary>
        /// Builds one line per message, e.g. target "LIB", level ERROR and message "x" give
        /// "[LIB:ERROR]x" plus a newline, and appends it as UTF-8, opening and closing the file on
        /// each call.
        /// </summary>
        private void WriteLog(LogLevel level, string logmsg, string targetName)
        {
            string log = string.Format("[{0}:{1}]{2}{3}",targetName, level.ToString(), logmsg , Environment.NewLine);
            File.AppendAllText(Log.LogFile, log, Encoding.UTF8);
        }

        /// <summary>
        /// The running state is read from the Verify button caption: true only while it shows the
        /// cancel caption that ChangeVerifyButton sets at the start of a run.
        /// </summary>
        private bool IsVerifying
        {
            get
            {
                bool ret = false;
                if (string.Compare(this.button_Verify.Text, MultiLanguage.MainForm_Button_CancelVerify) == 0)
                {
                    ret = true;
                }
                return ret;
            }
        }

        private void InitWords()
        {
            this.Text = MultiLanguage.MainForm_Title;
            this.button_OpenDir.Text = MultiLanguage.MainForm_Button_OpenDir;
            this.button_Verify.Text = MultiLanguage.MainForm_Button_Verify;
            this.button_Help.Text = MultiLanguage.MainForm_Button_Help;
            this.columnHeader_No.Text = MultiLanguage.MainForm_ListViewHeader_No;
            this.columnHeader_Status.Text = MultiLanguage.MainForm_ListViewHeader_Status;
            this.columnHeader_Filename.Text = MultiLanguage.MainForm_ListViewHeader_FileName;
        }

        /// <summary>
        /// Switches the buttons between the running and idle states and flips isCancelVerify with
        /// them. At the start Verify stays enabled so it can act as the cancel button; at the end
        /// both buttons are re-enabled, which undoes the disable done by a cancel click. Invoke is
        /// used when called from the worker so the controls are only touched on the UI thread.
        /// </summary>
        private void ChangeVerifyButton(bool isVerify)
        {
            MethodInvoker method = new MethodInvoker(
                () =>
                {
                    if (isVerify)
                    {
                        this.button_Verify.Text = MultiLanguage.MainForm_Button_CancelVerify;
                        this.button_OpenDir.Enabled = false;
                        this.isCancelVerify = false;
                    }
                    else
                    {
                        this.button_Verify.Text = MultiLanguage.MainForm_Button_Verify;
                        this.button_Verify.Enabled = true;
                        this.button_OpenDir.Enabled = true;
                        this.isCancelVerify = true;
                    }
                });
            if (this.InvokeRequired)
            {
                this.Invoke(method);
            }
            else
            {
                method();
            }
        }

        /// <summary>
        /// Open stays disabled while the search dialog is shown and is re-enabled after the try
        /// block whether or not it failed. Cancelling the folder dialog leaves basedir empty, so
        /// nothing further happens.
        /// </summary>
        private void button_OpenDir_Click(object sender, EventArgs e)
        {
            try
            {
                string basedir = string.Empty;
                using (FolderBrowserDialog dlg = new FolderBrowserDialog())
                {
                    dlg.Description = MultiLanguage.FolderBrowser_Description;
                    dlg.ShowNewFolderButton = false;
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        basedir = dlg.SelectedPath;
                    }
                }
                if (string.IsNullOrEmpty(basedir) == false)
                {
                    ChangeOpenDirButton(false);
                    using (SearchMP4Form mp4form = new SearchMP4Form())
                    {
                        mp4form.BaseDir = basedir;
                        mp4form.MP4FileNum = _mp4filenum;
                        // Attached before ShowDialog so files the search reports while the dialog
                        // is open are added to the list.
                        mp4form.DiscoverMP4Event += new DiscoverMP4EventHandler(mp4form_DiscoverMP4Event);
                        mp4form.ShowDialog();
                        mp4form.Close();
                    }
                }
            }
            catch(Exception ex)
            {
                Log.ErrorLog(ExStr.MainForm.EX0002);
                Log.DebugLog_Exception(ex);
            }
            ChangeOpenDirButton(true);
        }

        private void button_Verify_Click(object sender, EventArgs e)
        {
            try
            {
                bool isTarget = false;

                // While a run is active, the same button cancels. Only the flag is set, and the
                // button is disabled; the worker notices on its next item and restores the button
                // when it stops, so no second run can start while this one still uses the verifier.
                if (IsVerifying)
                {
                    this.isCancelVerify = true;
                    this.button_Verify.Enabled = false;
                }
                else
                {
                    // If the certificate dialog is cancelled, or no rows are selected for
                    // verification, no run starts and the buttons are left unchanged.
                    bool isCert = GetCertificate();
                    if (isCert)
                    {
                        isTarget = GetTargetMP4List();
                        if (isTarget)
                        {
                            // Must run before the work item is queued: it sets isCancelVerify to
                            // false, and a worker that read the flag earlier would mark its first
                            // file Canceled and stop.
                            ChangeVerifyButton(isTarget);
                            ThreadPool.QueueUserWorkItem(new WaitCallback(VerifyThread));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.ErrorLog(ExStr.MainForm.EX0003);
                Log.DebugLog_Exception(ex);
            }
        }

        /// <summary>
        /// Shows the version dialog modally; failures are only logged.
        /// </summary>
        private void button_Help_Click(object sender, EventArgs e)
        {
            try
            {
                using (VersionForm version = new VersionForm())
                {
                    version.ShowDialog();
                    version.Close();
                }
            }
            catch (Exception ex)
            {
                Log.ErrorLog(ExStr.MainForm.EX0004);
                Log.DebugLog_Exception(ex);
            }
        }

        /// <summary>
        /// RegistMP4FileList and GetMP4ListViewItem marshal their list changes through Invoke, so
        /// this handler works whichever thread raises the event.
        /// </summary>
        private void mp4form_DiscoverMP4Event(object sender, DiscoverMP4EventArgs e)
        {
            try
            {
                string[] mp4list = e.FileNameList;
                RegistMP4FileList(mp4list);
            }
            catch (Exception ex)
            {
                Log.DebugLog_Exception(ex);
                Log.ErrorLog(ExStr.MainForm.EX0005);
            }
        }

        /// <summary>
        /// Opens the dialog with the previous certificate and option. On OK the verifier's
        /// certificate dictionary is cleared and gets only the chosen certificate, if any, and
        /// checking is enabled unless the no-check option is set. On cancel it returns false and
        /// the verifier settings stay as they were.
        /// </summary>
        private bool GetCertificate()
        {
            bool ret = false;
            try
            {
                using (InputCertificateForm dlg = new InputCertificateForm())
                {
                    dlg.Cert = _cert;
                    dlg.NoCheckCert = _nochekcert;
                    if (DialogResult.OK == dlg.ShowDialog())
                    {
                        ret = true;
                        _cert = dlg.Cert;
                        _nochekcert = dlg.NoCheckCert;
                        _verifier.ClearCertDic();
                        if (_cert != null)
                        {
                            _verifier.AddCertDic(_cert);
                        }
                        _verifier.IsVerifyCert = (_nochekcert != true);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.DebugLog_Exception(ex);
                Log.ErrorLog(ExStr.MainForm.EX0006);
            }
            return ret;
        }

        /// <summary>
        /// Takes every row from the first selected one to the end, or from row 0 when nothing is
        /// selected. Example: five rows with index 2 selected give rows 2, 3 and 4. Invoke is
        /// synchronous, so isOK is already set by the delegate when it is returned.
        /// </summary>
        private bool GetTargetMP4List()
        {
            bool isOK = false;
            MethodInvoker method = new MethodInvoker(
                () =>
                {
                    lock (_targetitemlist)
                    {
                        _targetitemlist.Clear();
                        lock (this.listView1)
                        {
                            if (this.listView1.Items.Count > 0)
                            {
                                int Index = -1;
                                int SelectIndex = 0;
                                if (this.listView1.SelectedIndices != null && this.listView1.SelectedIndices.Count > 0)
                                {
                                    SelectIndex = this.listView1.SelectedIndices[0];
                                }
                                foreach (ListViewItem item in this.listView1.Items)
                                {
                                    Index++;
                                    if (Index >= SelectIndex)
                                    {
                                        _targetitemlist.Add(item);
                                    }
                                }
                            }
                        }
                        if (_targetitemlist.Count > 0)
                        {
                            isOK = true;
                        }
                    }
                });
            if (this.InvokeRequired)
            {
                this.Invoke(method);
            }
            else
            {
                method();
            }
            return isOK;
        }

        /// <summary>
        /// Returns null for an empty name or a file that does not exist. Inside the UI-thread
        /// delegate the number is read from _mp4filenum plus one and the counter is then advanced,
        /// so numbers follow registration order: after three files the next row is "4". The item is
        /// returned without being added to the list.
        /// </summary>
        private ListViewItem GetMP4ListViewItem(string filename)
        {
            ListViewItem item = null;
            try
            {
                MethodInvoker method;
                if ((string.IsNullOrEmpty(filename) != true) && File.Exists(filename))
                {
                    int No = 0;
                    string Nostr = string.Empty;
                    string Status = MultiLanguage.MainForm_Status_Ready;
                    string FilePath = filename;
                    method = new MethodInvoker(
                        () =>
                        {
                            lock (this.listView1)
                            {
                                No = (int)_mp4filenum + 1;
                                Nostr = No.ToString();
                                string[] columns = new string[] { Nostr, Status, FilePath };
                                item = new ListViewItem(columns);
                                item.Tag = No;
                                // Every row starts as Ready; ChangeListViewStatus depends on this
                                // Tag always holding a ListViewStatus when it casts it.
                                item.SubItems[1].Tag = ListViewStatus.Ready;
                                _mp4filenum++;
                            }
                        });
                    if (this.InvokeRequired)
                    {
                        this.Invoke(method);
                    }
                    else
                    {
                        method();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.DebugLog_Exception(ex);
                Log.ErrorLog(ExStr.MainForm.EX0009);
            }
            return item;
        }

        /// <summary>
        /// Builds rows for the names that pass the checks and adds them in one AddRange, enabling
        /// Verify the first time the list has rows. A batch where no file qualifies changes
        /// nothing.
        /// </summary>
        private void RegistMP4FileList(string[] filenameList)
        {
            MethodInvoker method;
            if (_mp4filenum >= MAX_MP4FILENUM)
            {
                return;
            }
            List<ListViewItem> itemlist = new List<ListViewItem>();
            foreach (string filename in filenameList)
            {
                ListViewItem item = GetMP4ListViewItem(filename);
                if (item != null)
                {
                    itemlist.Add(item);
                }
            }
            if (itemlist.Count > 0)
            {
                method = new MethodInvoker(
                    () =>
                    {
                        lock (this.listView1)
                        {
                            this.listView1.Items.AddRange(itemlist.ToArray());
                            if (this.button_Verify.Enabled == false)
                            {
                                this.button_Verify.Enabled = true;
                            }
                        }
                    });
                if (this.InvokeRequired)
                {
                    this.Invoke(method);
                }
                else
                {
                    method();
                }
            }
        }

        /// <summary>
        /// A shallow copy, so the worker loops over its own list even if a later GetTargetMP4List
        /// clears the shared one; the ListViewItem objects themselves are still shared with the
        /// list view.
        /// </summary>
        private List<ListViewItem> CopyTargetMP4List()
        {
            List<ListViewItem> result = new List<ListViewItem>();
            lock (_targetitemlist)
            {
                if (_targetitemlist.Count > 0)
                {
                    foreach (ListViewItem row in _targetitemlist)
                    {
                        result.Add(row);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// IntegrityCheckError, Error and AnalyzeError map to Error; NotApplicableToRestoredFile
        /// and NotSupportedFileFormat map to NoVerify; Ready, Verifying, Succeeded and Canceled map
        /// to Normal.
        /// </summary>
        private EmphasisType IsEmphasisStatus(ListViewStatus status)
        {
            EmphasisType type = EmphasisType.Normal;
            switch (status)
            {
                case ListViewStatus.IntegrityCheckError:
                case ListViewStatus.Error:
                case ListViewStatus.AnalyzeError:
                    type = EmphasisType.Error;
                    break;
                case ListViewStatus.NotApplicableToRestoredFile:
                case ListViewStatus.NotSupportedFileFormat:
                    type = EmphasisType.NoVerify;
                    break;
                default:
                    break;
            }
            return type;
        }

        /// <summary>
        /// Restyling happens only when the group changes: Ready to Verifying keeps the Normal look,
        /// Verifying to IntegrityCheckError switches to Error.
        /// </summary>
        private bool IsNeedFontChange(ListViewStatus oldstatus, ListViewStatus newstatus)
        {
            bool ret = false;
            if (IsEmphasisStatus(oldstatus) != IsEmphasisStatus(newstatus))
            {
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// Rows with fewer than three sub-items are ignored. The same font and colours go to every
        /// sub-item so the whole row shows the emphasis, not just the status cell.
        /// </summary>
        private void ChangeFont(ListViewItem item, ListViewStatus status)
        {
            EmphasisType emphasis;
            MethodInvoker method;
            if (item != null && item.SubItems != null && item.SubItems.Count > 2)
            {
                Color forecolor = Color.Empty;
                Color backcolor = Color.Empty;
                Font font = null;
                emphasis = IsEmphasisStatus(status);
                switch (emphasis)
                {
                    case EmphasisType.Error:
                        forecolor = _invalidErrorForeColor;
                        backcolor = _invalidErrorBackColor;
                        font = _invalidErrorFont;
                        break;
                    case EmphasisType.NoVerify:
                        forecolor = _noVerifyForeColor;
                        backcolor = _noVerifyBackColor;
                        font = _noVerifyFont;
                        break;
                    case EmphasisType.Normal:
                    default:
                        forecolor = _defaultForeColor;
                        backcolor = _defaultBackColor;
                        font = _defaultFont;
                        break;
                }
                method = new MethodInvoker(
                    () =>
                    {
                        foreach (ListViewItem.ListViewSubItem subitem in item.SubItems)
                        {
                            subitem.ForeColor = forecolor;
                            subitem.BackColor = backcolor;
                            subitem.Font = font;
                        }
                    });
                if (this.InvokeRequired)
                {
                    this.Invoke(method);
                }
                else
                {
                    method();
                }
            }
        }

        /// <summary>
        /// Error and any value not listed fall through to the generic error text.
        /// </summary>
        private string GetListViewStatusStr(ListViewStatus status)
        {
            string ret = string.Empty;
            switch (status)
            {
                case ListViewStatus.Verifying:
                    ret = MultiLanguage.MainForm_Status_Verifying;
                    break;
                case ListViewStatus.Succeeded:
                    ret = MultiLanguage.MainForm_Status_Succeeded;
                    break;
                case ListViewStatus.Canceled:
                    ret = MultiLanguage.MainForm_Status_Canceled;
                    break;
                case ListViewStatus.IntegrityCheckError:
                    ret = MultiLanguage.MainForm_Status_IntegrityCheckError;
                    break;
                case ListViewStatus.NotApplicableToRestoredFile:
                    ret = MultiLanguage.MainForm_Status_NotApplicableToRestoredFile;
                    break;
                case ListViewStatus.NotSupportedFileFormat:
                    ret = MultiLanguage.MainForm_Status_NotSupportedFileFormat;
                    break;
                case ListViewStatus.Ready:
                    ret = MultiLanguage.MainForm_Status_Ready;
                    break;
                case ListViewStatus.AnalyzeError:
                    ret = MultiLanguage.MainForm_Status_AnlyzeError;
                    break;
                default:
                    ret = MultiLanguage.MainForm_Status_Error;
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Only the status column text is rewritten; the number and file name columns stay as they
        /// were.
        /// </summary>
        private void ChangeListViewText(ListViewItem item, ListViewStatus status)
        {
            MethodInvoker method;
            if (item != null && item.SubItems != null && item.SubItems.Count > 2)
            {
                method = new MethodInvoker(
                    () =>
                    {
                        item.SubItems[1].Text = GetListViewStatusStr(status);
                    });
                if (this.InvokeRequired)
                {
                    this.Invoke(method);
                }
                else
                {
                    method();
                }
            }
        }

        /// <summary>
        /// Selects the row, scrolls it into view and forces an immediate repaint so progress shows
        /// while the worker carries on. With MultiSelect off this moves the selection, so after a
        /// run the last processed row is selected and the next Verify starts from it.
        /// </summary>
        private void UpdateListView(ListViewItem item)
        {
            MethodInvoker method;
            if (item != null)
            {
                method = new MethodInvoker(
                    () =>
                    {
                        item.Selected = true;
                        item.EnsureVisible();
                        this.listView1.Update();
                    });
                if (this.InvokeRequired)
                {
                    this.Invoke(method);
                }
                else
                {
                    method();
                }
            }
        }

        /// <summary>
        /// The old status is read from the Tag before it is overwritten, so the font check compares
        /// before and after. Steps then run in order: tag, look, text, scroll.
        /// </summary>
        private void ChangeListViewStatus(ListViewItem item, ListViewStatus status)
        {
            if (item != null && item.SubItems != null && item.SubItems.Count > 2)
            {
                ListViewStatus oldstatus = (ListViewStatus)item.SubItems[1].Tag;
                item.SubItems[1].Tag = status;
                if (IsNeedFontChange(oldstatus, status))
                {
                    ChangeFont(item, status);
                }
                ChangeListViewText(item, status);
                UpdateListView(item);
            }
        }

        /// <summary>
        /// Column 2 holds the file path. Returns false only for integrity, analysis and unknown
        /// errors or an exception; Canceled, unsupported and restored results return true, so
        /// VerifyThread does not count them as errors.
        /// </summary>
        private bool VerifyMP4(ListViewItem item)
        {
            bool ret = true;
            try
            {
                if ((item == null) || (item.SubItems.Count <= 2))
                {
                    // Sends a null or short row into the catch path, where ChangeListViewStatus
                    // ignores it and false is returned.
                    throw new ArgumentOutOfRangeException(ExStr.MainForm.EX0001);
                }
                string MP4Filename = item.SubItems[2].Text;
                MP4VerifyResult verifyret = MP4VerifyResult.OK;
                // Blocks the worker until the verifier returns a result for this one file.
                verifyret = _verifier.VerifyMP4(MP4Filename);
                switch (verifyret)
                {
                    case MP4VerifyResult.OK:
                        ChangeListViewStatus(item, ListViewStatus.Succeeded);
                        break;
                    case MP4VerifyResult.SignError:
                    case MP4VerifyResult.CertError:
                        ChangeListViewStatus(item, ListViewStatus.IntegrityCheckError);
                        ret = false;
                        break;
                    case MP4VerifyResult.CancelError:
                        ChangeListViewStatus(item, ListViewStatus.Canceled);
                        break;
                    case MP4VerifyResult.NotSupportedFileError:
                        ChangeListViewStatus(item, ListViewStatus.NotSupportedFileFormat);
                        break;
                    case MP4VerifyResult.RestoredFileError:
                        ChangeListViewStatus(item, ListViewStatus.NotApplicableToRestoredFile);
                        break;
                    case MP4VerifyResult.AnalyzeError:
                        ChangeListViewStatus(item, ListViewStatus.AnalyzeError);
                        ret = false;
                        break;
                    case MP4VerifyResult.UnknownError:
                    default:
                        ChangeListViewStatus(item, ListViewStatus.Error);
                        ret = false;
                        break;
                }
            }
            catch (Exception ex)
            {
                ChangeListViewStatus(item, ListViewStatus.Error);
                ret = false;
                Log.DebugLog_Exception(ex);
                Log.ErrorLog(ExStr.MainForm.EX0007);
            }
            return ret;
        }

        /// <summary>
        /// Checks the cancel flag before each file. On cancel, the next file in the list is marked
        /// Canceled and counted both as checked and as an error, and the loop stops. Example: ten
        /// targets with cancel clicked during the fourth: the fourth finishes its VerifyMP4 call,
        /// the fifth shows Canceled, and CheckCount is 5.
        /// </summary>
        private void VerifyThread(object state)
        {
            List<ListViewItem> targetlist = CopyTargetMP4List();
            int ErrorCount = 0;
            int CheckCount = 0;
            bool isSuccess = false;
            try
            {
                foreach (ListViewItem item in targetlist)
                {
                    isSuccess = false;
                    CheckCount++;
                    if (isCancelVerify == true)
                    {
                        ChangeListViewStatus(item, ListViewStatus.Canceled);
                        ErrorCount++;
                        break;
                    }
                    ChangeListViewStatus(item, ListViewStatus.Verifying);
                    isSuccess = VerifyMP4(item);
                    if (isSuccess == false)
                    {
                        ErrorCount++;
                    }
                    // Gives up the rest of the time slice between files.
                    Thread.Sleep(0);
                }
            }
            catch (Exception ex)
            {
                // Setting the flag here skips the summary after an unexpected exception.
                this.isCancelVerify = true;
                Log.DebugLog_Exception(ex);
                Log.ErrorLog(ExStr.MainForm.EX0008);
            }
            // Shown only when the run was neither cancelled nor stopped by an exception; the error
            // count and checked count are passed to the format string in that order.
            if (isCancelVerify != true)
            {
                string message = string.Format(MultiLanguage.MSGBOX_0004, ErrorCount, CheckCount);
                MessageBox.Show(message, MultiLanguage.MSGBOX_0004_Caption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            // Always runs, restoring the idle buttons and setting isCancelVerify back to true for
            // the next run.
            ChangeVerifyButton(false);
        }

        /// <summary>
        /// Enables or disables Open, using Invoke when called off the UI thread.
        /// </summary>
        private void ChangeOpenDirButton(bool isEnable)
        {
            MethodInvoker method = new MethodInvoker(
                () =>
                {
                    this.button_OpenDir.Enabled = isEnable;
                });
            if (this.InvokeRequired)
            {
                this.Invoke(method);
            }
            else
            {
                method();
            }
        }
    }
}
