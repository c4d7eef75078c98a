/*
 * Application entry point. It allows one running instance per named mutex: a second launch that
 * fails to gain ownership exits silently. Both exception events, UI-thread and unhandled, lead to
 * the same generic error box. Startup order matters: the optional log settings file is applied
 * first, then MultiLanguage.LoadWords fills the UI strings, and only then is the main form built,
 * because forms read those strings in their constructors. The mutex is released when the main form
 * closes. Two DEBUG-only helpers format exception details and append a timestamped note to
 * error.log.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using System.Text;
using System.Diagnostics;

namespace ExportFileVerifier
{
    static class Program
    {
        /// <summary>
        /// System-wide mutex name; any process opening the same name counts as a running instance.
        /// </summary>
        public const string MUTEX_STRING = "MP4 Integrity Verifier";
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Both handlers are attached before any form exists, so exceptions from startup onward
            // reach UnknownErrMSG.
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
            Thread.GetDomain().UnhandledException += new UnhandledExceptionEventHandler(Application_UnhandledException);
            bool mutexAquire;
            // With initiallyOwned set to true, mutexAquire is true only when this call created the
            // mutex and so owns it.
            Mutex mutex = new Mutex(true, MUTEX_STRING, out mutexAquire);

            if (!mutexAquire)
            {
                // A second instance quits without any message.
                return;
            }

            // ログ情報の取得
            CheckLogSettings();

            // 言語のロード
            MultiLanguage.LoadWords();

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Blocks until the main form closes; the mutex is released only after that.
            Application.Run(new MainForm());

            mutex.ReleaseMutex();
        }

        /// <summary>
        /// アプリケーションのスレッドで例外が発生
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            // The exception in e is not inspected; the user sees the same generic message for
            // every case.
            UnknownErrMSG();
        }

        /// <summary>
        /// 未処理の例外が発生
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void Application_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // For non-UI threads the runtime still ends the process after this handler returns;
            // the box is shown first.
            UnknownErrMSG();
        }

        /// <summary>
        /// Logging is configured only when the settings file exists beside the executable;
        /// otherwise both Log classes keep their own defaults.
        /// </summary>
        private static void CheckLogSettings()
        {
            string settingFile = Path.Combine(Application.StartupPath, LogSettings.LOG_SETTINGS_FILENAME);
            if (File.Exists(settingFile))
            {
                LogSettings logSettings = new LogSettings();
                logSettings.LoadSettings(settingFile);

                ExportFileVerifier.Log.OutputLevel = logSettings.AppLogLevel;
                if (ExportFileVerifier.Log.OutputLevel != ExportFileVerifier.LogLevel.NONE)
                {
                    // Indentation counts are reset only when the matching log level is not NONE.
                    ExportFileVerifier.Log.TabCount = 0;
                }

                MP4VerifyLib.Liblog.OutputLevel = logSettings.LibLogLevel;
                if (MP4VerifyLib.Liblog.OutputLevel != MP4VerifyLib.LiblogLevel.NONE)
                {
                    MP4VerifyLib.Liblog.TabCount = 0;
                }

                // ディレクトリ情報の作成
                ExportFileVerifier.Log.LogDir = Path.Combine(Application.StartupPath, ExportFileVerifier.Log.LOG_DIR);
                if (!Directory.Exists(ExportFileVerifier.Log.LogDir))
                {
                    Directory.CreateDirectory(ExportFileVerifier.Log.LogDir);
                }

                DateTime targetTime = DateTime.Now;
                // The log file name is the start time as yyyyMMdd_HHmmss, a 15-character stamp, so
                // runs started in different seconds write separate files.
                ExportFileVerifier.Log.LogFile = Path.Combine(ExportFileVerifier.Log.LogDir, targetTime.ToString("yyyyMMdd_HHmmss") + ".txt");
            }
        }

        #region ErrorMessageBox表示

        /// <summary>
        /// 未処理の例外のメッセージ出力
        /// </summary>
        private static void UnknownErrMSG()
        {
            // If the error happens before LoadWords has filled these fields they are null, so the
            // text is read from the resources instead.
            string message = MultiLanguage.MSGBOX_0005;
            string caption = MultiLanguage.MSGBOX_0005_Caption;
            if (string.IsNullOrEmpty(message) || string.IsNullOrEmpty(caption))
            {
                message = ExportFileVerifier.Properties.Resources.MSGBOX_0005;
                caption = ExportFileVerifier.Properties.Resources.MSGBOX_0005_Caption;
            }
            MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        #endregion 

        #region エラー出力

        /// <summary>
        /// エラー情報の出力
        /// </summary>
        /// <param name="e">エラー情報</param>
        /// <param name="sb">Windowsで出力する文字列</param>
        /// <param name="tab">TABの数</param>
        [Conditional("DEBUG")]
        private static void AddErrInformation(Exception e, StringBuilder sb, string tab)
        {
            // Appends four labelled sections (type, source and target, message, stack trace), each
            // line prefixed with tab; a null exception appends nothing. Conditional("DEBUG")
            // removes calls to it from other builds.
            if (e == null)
            {
                return;
            }

            Type tType = e.GetType();
            sb.AppendLine(tab + "[Error Type]");
            sb.AppendLine(tab + tType.ToString());
            sb.AppendLine();
            sb.AppendLine(tab + "[Source and TargetSite]");
            sb.AppendLine(tab + e.Source);
            sb.AppendLine(tab + e.TargetSite);
            sb.AppendLine();
            sb.AppendLine(tab + "[Message]");
            sb.AppendLine(tab + e.Message);
            sb.AppendLine();
            sb.AppendLine(tab + "[StackTrace]");
            sb.AppendLine(tab + e.StackTrace);
            sb.AppendLine();
        }

        /// <summary>
        /// エラーメッセージを表示
        /// </summary>
        /// <param name="e">例外情報</param>
        /// <param name="msg">表示するメッセージ</param>
        [Conditional("DEBUG")]
        private static void ShowErrorMessage(Exception e, string msg)
        {
            // Also DEBUG-only: shows the exception message (or a placeholder when e is null) with
            // the log path, then appends a timestamped line holding msg to error.log in the
            // startup directory; only msg is written to the file, not the exception details.
            StringBuilder tSb = new StringBuilder();
            string dir = Application.StartupPath;
            string filepath = Path.Combine(dir, "error.log");
            string infoMsg = Environment.NewLine + "Detail" + Environment.NewLine + "  " + filepath;

            if (e != null)
            {
                MessageBox.Show(e.Message + Environment.NewLine + infoMsg, "uncaught exceptions");
            }
            else
            {
                MessageBox.Show("No Exception Information." + Environment.NewLine + infoMsg, "uncaught exceptions");
            }
            string datetime = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.ffff");
            tSb.AppendLine("[DateTime and MSG]===================================================");
            tSb.AppendLine(datetime + " " + msg);
            tSb.AppendLine();
            File.AppendAllText(filepath, tSb.ToString());
        }
        #endregion 
    }
}
