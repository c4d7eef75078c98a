/*
 * Holds two log levels, one for the application and one for a library, and moves them to and from
 * an XML file with XmlSerializer. LoadSettings reads the file into a separate instance and copies
 * its two values into this one, keeping the current values when the file does not exist.
 * SaveSettings writes this instance's public properties, replacing any existing file.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Xml.Serialization;
using System.Security.Permissions;

namespace ExportFileVerifier
{
    //************************************************************************
    //<remarks>
    //Log設定用クラス
    //</remarks>
    //************************************************************************
    [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
    [PermissionSet(SecurityAction.InheritanceDemand, Name = "FullTrust")]
    public class LogSettings
    {
        internal const string LOG_SETTINGS_FILENAME = "logsettings.xml";

        #region PublicMethod

        //アプリケーションログレベル
        private LogLevel _apploglevel;
        public LogLevel AppLogLevel
        {
            get { return _apploglevel; }
            set { _apploglevel = value; }
        }

        //ライブラリログレベル
        private MP4VerifyLib.LiblogLevel _libloglevel;
        public MP4VerifyLib.LiblogLevel LibLogLevel
        {
            get { return _libloglevel; }
            set { _libloglevel = value; }
        }


        //ファイルの読み込み
        public void LoadSettings(string filepath)
        {
            if (File.Exists(filepath) == true)
            {
                LogSettings resLogSettings = null;
                // XmlSerializer needs a public parameterless constructor, which this class has by
                // default, and it reads and writes the public properties, so both levels
                // round-trip through AppLogLevel and LibLogLevel.
                XmlSerializer serializer = new XmlSerializer(typeof(LogSettings));

                using (FileStream stream =
                    new FileStream(filepath, FileMode.Open, FileAccess.Read))
                {
                    resLogSettings = (LogSettings)serializer.Deserialize(stream);
                }

                if (resLogSettings != null)
                {
                    this._apploglevel = resLogSettings.AppLogLevel;
                    this._libloglevel = resLogSettings.LibLogLevel;
                }
            }
        }

        //ファイルへの書き込み
        public void SaveSettings(String filepath)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(LogSettings));

            // FileMode.Create truncates an existing file or creates a new one, so an earlier,
            // longer file leaves no trailing content.
            using (FileStream stream =
                new FileStream(filepath, FileMode.Create, FileAccess.Write))
            {
                serializer.Serialize(stream, this);
            }
        }
        #endregion
    }
}
