/*
 * Shows a modal dialog that, once loaded, walks a folder tree from BaseDir on a thread-pool thread
 * and passes the MP4 paths it finds, one batch per folder, to DiscoverMP4Event subscribers. While
 * it runs, the picture box paints the folder being scanned, with updates marshaled to the UI
 * thread. The shared _isCancel flag is set by the Cancel button, by the file cap or by an error,
 * and the recursion checks it at several points to stop early. When the walk ends, the dialog
 * result becomes Cancel or OK. BaseDir and the event handler must be set before the form is shown,
 * because the search starts on Load.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace ExportFileVerifier
{
    [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.LinkDemand, Name = "FullTrust"), System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.InheritanceDemand, Name = "FullTrust")]
    public partial class SearchMP4Form : Form
    {
        #region Definition
        public const string MP4_FILE_EXTENSION = "*.mp4";
        #endregion

        #region Fields
        /// <summary>
        /// _searchDir is written only inside UI-thread delegates and read by the paint handler.
        /// _mp4filenum is a running total that Load does not reset, so it carries over unless
        /// cleared through MP4FileNum.
        /// </summary>
        string _baseDir = String.Empty;
        string _searchDir = String.Empty;
        bool _isCancel = false;
        uint _mp4filenum = 0;
        #endregion

        #region Properties
        /// <summary>
        /// Basedir
        /// </summary>
        public string BaseDir
        {
            get { return _baseDir; }
            set { _baseDir = value; }
        }

        /// <summary>
        /// MP4 file number
        /// </summary>
        public uint MP4FileNum
        {
            get { return _mp4filenum; }
            set { _mp4filenum = value; }
        }
        #endregion

        #region  Events
        public event DiscoverMP4EventHandler DiscoverMP4Event;
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public SearchMP4Form()
        {
            InitializeComponent();
            InitMyComponent();
        }

        /// <summary>
        /// Init my component
        /// </summary>
        void InitMyComponent()
        {
            this.InitWords();
        }

        /// <summary>
        /// Init words
        /// </summary>
        void InitWords()
        {
            this.Text = MultiLanguage.SearchMP4Form_Title;

            this.button_Cancel.Text = MultiLanguage.SearchMP4Form_Button_Cancel;
        }

        /// <summary>
        /// GetMP4List
        /// </summary>
        /// <param name="state"></param>
        void getMP4List(object state)
        {
            // Runs on a pool thread, so every exception is caught here and turned into a Cancel
            // result instead of escaping the worker.
            try
            {
                if(string.IsNullOrEmpty(this._baseDir) == false)
                {
                    this.searchMP4(this._baseDir);
                }
            }
            catch (MaxMP4FilesException ex)
            {
                this._isCancel = true;
                Log.InfoLog(ExStr.SearchMP4Form.EX0001);

                MessageBox.Show(ex.Message, MultiLanguage.MSGBOX_0003_Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (Exception ex)
            {
                this._isCancel = true;
                Log.ErrorLog(ExStr.SearchMP4Form.EX0002);
                Log.DebugLog_Exception(ex);
            }

            // The result is set on the UI thread, so the modal loop sees it and closes at once.
            MethodInvoker mi = new MethodInvoker(() =>
            {
                if(this._isCancel)
                {
                    this.DialogResult = DialogResult.Cancel;
                }
                else
                {
                    this.DialogResult = DialogResult.OK;
                }
            });

            // Invoke blocks the worker until the UI thread has run the delegate.
            if (this.InvokeRequired)
            {
                this.Invoke(mi);
            }
            else
            {
                mi.Invoke();
            }
        }

        /// <summary>
        /// UpdateSearchDir
        /// </summary>
        /// <param name="dir"></param>
        void UpdateSearchDir(string dir)
        {
            // The field is assigned and the box repainted on the UI thread, so the paint handler
            // never reads a value that is still being set.
            MethodInvoker mi = new MethodInvoker(() =>
            {
                this._searchDir = dir;
                this.pictureBox1.Refresh();
            });

            if (this.InvokeRequired)
            {
                this.Invoke(mi);
            }
            else
            {
                mi.Invoke();
            }
        }

        /// <summary>
        /// SearchFiles
        /// </summary>
        /// <param name="dir"></param>
        void searchFiles(string dir)
        {
            try
            {
                // Lists only this folder's own files. Subfolders are reached through the recursion
                // in searchMP4.
                var filename_list = Directory.GetFiles(dir, MP4_FILE_EXTENSION);               
                if (filename_list != null && filename_list.Length > 0)
                {
                    // Checked after the listing, so a cancel made during a slow listing reports
                    // nothing more.
                    if (this._isCancel)
                    {
                        return;
                    }

                    // The total is capped at ushort.MaxValue (65535). With 65530 already counted
                    // and 10 new files, 65540 >= 65535, so num = 5: the first 5 paths are raised,
                    // the count becomes 65535 and the exception ends the search. A batch that
                    // lands exactly on 65535 also throws. When the count is already 65535, num is
                    // 0, nothing is raised and it only throws.
                    if((this._mp4filenum + (uint)filename_list.Length) >= ushort.MaxValue)
                    {
                        long num = ushort.MaxValue - this._mp4filenum;
                        if(num > 0)
                        {
                            string[] filename_list2 = new string[num];
                            for (int i = 0; i < num; i++)
                            {
                                filename_list2[i] = filename_list[i];
                            }
                            this._mp4filenum += (uint)num;
                            this.OnDiscoverMP4(filename_list2);
                        }

                        throw new MaxMP4FilesException(MultiLanguage.MSGBOX_0003);
                    }
                    else
                    {
                        this._mp4filenum += (uint)filename_list.Length;
                        this.OnDiscoverMP4(filename_list);
                    }
                }
            }
            catch(UnauthorizedAccessException ex)
            {
                Log.WarnLog(string.Format(ExStr.SearchMP4Form.EX0003, dir));
                Log.DebugLog_Exception(ex);
            }
        }

        /// <summary>
        /// Search MP4
        /// </summary>
        /// <param name="dir"></param>
        void searchMP4(string dir)
        {
            // Depth-first: each folder's files are reported before its subfolders are entered.
            if(this._isCancel)
            {
                return;
            }

            // Runs before the existence check, so even a missing path is shown briefly.
            this.UpdateSearchDir(dir);

            if (string.IsNullOrEmpty(dir) == false && Directory.Exists(dir))
            {
                this.searchFiles(dir);

                if (this._isCancel)
                {
                    return;
                }

                try
                {
                    var dirname_list = Directory.GetDirectories(dir);
                    if (dirname_list != null)
                    {
                        foreach (var v in dirname_list)
                        {
                            if (this._isCancel)
                            {
                                return;
                            }

                            this.searchMP4(v);
                        }
                    }
                }
                catch (UnauthorizedAccessException ex)
                {
                    Log.WarnLog(string.Format(ExStr.SearchMP4Form.EX0004, dir));
                    Log.DebugLog_Exception(ex);
                }
            }
        }

        protected void OnDiscoverMP4(String[] filenameList)
        {
            // The local copy keeps a handler removed between the null check and the call from
            // causing a null call. Handlers run on the worker thread and must marshal their own UI
            // work.
            var di = DiscoverMP4Event;
            if (di != null && filenameList != null && filenameList.Length > 0)
            {
                di(this, new DiscoverMP4EventArgs(filenameList));
            }
        }


        /// <summary>
        /// Form Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SearchMP4Form_Load(object sender, EventArgs e)
        {
            this._isCancel = false;

            // Queued from Load, so the form's handle exists before the worker calls Invoke.
            ThreadPool.QueueUserWorkItem(new WaitCallback(getMP4List), null);
        }
      
        private void button_Cancel_Click(object sender, EventArgs e)
        {
            // Only raises the flag. The worker stops at its next check and then closes the dialog
            // with Cancel.
            this._isCancel = true;
        }

        private void pictureBox1_Paint(object sender, PaintEventArgs e)
        {
            // PathEllipsis shortens the middle of a long path so it fits the box.
            TextRenderer.DrawText(e.Graphics, this._searchDir, 
                this.Font, this.pictureBox1.ClientRectangle, SystemColors.WindowText, 
                TextFormatFlags.PathEllipsis);
        }
    }
}
