using System;
using System.Windows.Forms;
using System.Resources;
using System.Security.Permissions;
using System.Reflection;

namespace ExportFileVerifier
{
    [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
    public sealed class MultiLanguage
    {
        #region static variables

        /// <summary>
        /// Each field is null until LoadWords assigns it; they are plain writable statics with no
        /// locking, meant to be set once at startup before any form reads them.
        /// </summary>
        public static string None;
        /// <summary>
        /// Not a resource: LoadWords takes it from the assembly title attribute.
        /// </summary>
        public static string MainForm_Title;
        public static string MainForm_Button_OpenDir;
        public static string MainForm_Button_Verify;
        public static string MainForm_Button_CancelVerify;
        public static string MainForm_Button_Help;
        public static string MainForm_ListViewHeader_No;
        public static string MainForm_ListViewHeader_Status;
        public static string MainForm_ListViewHeader_FileName;
        public static string FolderBrowser_Description;
        public static string SearchMP4Form_Title;
        public static string SearchMP4Form_Button_Cancel;
        /// <summary>
        /// Texts applied by InputCertificateForm.InitWords to its title, label, buttons, checkbox,
        /// group box and column headers.
        /// </summary>
        public static string InputCertificateForm_Title;
        public static string InputCertificateForm_Label_Description;
        public static string InputCertificateForm_Button_BrowseCertificate;
        public static string InputCertificateForm_CheckBox_SelectCertificate;
        public static string InputCertificateForm_GroupBox_CertificateInformation;
        public static string InputCertificateForm_Button_OK;
        public static string InputCertificateForm_Button_Cancel;
        public static string InputCertificateForm_ListViewHeader_Field;
        public static string InputCertificateForm_ListViewHeader_Value;
        /// <summary>
        /// Title and filter of the certificate file picker; the filter must follow OpenFileDialog's
        /// pipe-separated description and pattern format.
        /// </summary>
        public static string OpenFileDialog_Title;
        public static string OpenFileDialog_Filter;
        public static string VersionForm_Title;
        public static string VersionForm_Version;
        public static string VersionForm_LinkLabel_WebPage;
        public static string VersionForm_Copyright;
        public static string VersionForm_Button_OK;
        /// <summary>
        /// Message box bodies; each pairs by number with a _Caption field further down, as
        /// MessageBox.Show calls use both together.
        /// </summary>
        public static string MSGBOX_0001;
        public static string MSGBOX_0002;
        public static string MSGBOX_0003;
        public static string MSGBOX_0004;
        public static string MSGBOX_0005;
        /// <summary>
        /// Labels for the six rows UpdateCert adds to the certificate list, in the order subject,
        /// issuer, serial number, start, end, thumbprint.
        /// </summary>
        public static string InputCertificateForm_Subject;
        public static string InputCertificateForm_Issuer;
        public static string InputCertificateForm_SerialNumber;
        public static string InputCertificateForm_NotBefore;
        public static string InputCertificateForm_NotAfter;
        public static string InputCertificateForm_Thumbprint;
        /// <summary>
        /// Status texts shown in the main list; AnlyzeError is assigned at the end of LoadWords.
        /// </summary>
        public static string MainForm_Status_Ready;
        public static string MainForm_Status_Verifying;
        public static string MainForm_Status_Succeeded;
        public static string MainForm_Status_Canceled;
        public static string MainForm_Status_IntegrityCheckError;
        public static string MainForm_Status_NotApplicableToRestoredFile;
        public static string MainForm_Status_NotSupportedFileFormat;
        public static string MainForm_Status_Error;
        public static string MSGBOX_0001_Caption;
        public static string MSGBOX_0002_Caption;
        public static string MSGBOX_0003_Caption;
        public static string MSGBOX_0004_Caption;
        public static string MSGBOX_0005_Caption;
        public static string MainForm_Status_AnlyzeError;

        #endregion

        /// <summary>
        /// The private constructor keeps the class from being instantiated; only its static members
        /// are used.
        /// </summary>
        private MultiLanguage()
        {
        }

        /// <summary>
        /// Must run before any form is created, since the forms copy these fields into their
        /// controls when constructed.
        /// </summary>
        public static void LoadWords()
        {
            Assembly myAssembly = Assembly.GetExecutingAssembly();
            // Throws a NullReferenceException later at tTitleAttr.Title if the assembly has no
            // AssemblyTitleAttribute. The same applies to tCopyrightAttr and
            // AssemblyCopyrightAttribute.
            AssemblyTitleAttribute tTitleAttr = (AssemblyTitleAttribute)Attribute.GetCustomAttribute(myAssembly, typeof(AssemblyTitleAttribute));
            AssemblyCopyrightAttribute tCopyrightAttr = (AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(System.Reflection.Assembly.GetExecutingAssembly(), typeof(AssemblyCopyrightAttribute));

            None = Properties.Resources.None;
            // Taken from assembly metadata, so the main title does not change with the resource
            // culture.
            MainForm_Title = tTitleAttr.Title;
            MainForm_Button_OpenDir = Properties.Resources.MainForm_Button_OpenDir;
            MainForm_Button_Verify = Properties.Resources.MainForm_Button_Verify;
            MainForm_Button_CancelVerify = Properties.Resources.MainForm_Button_CancelVerify;
            MainForm_Button_Help = Properties.Resources.MainForm_Button_Help;
            MainForm_ListViewHeader_No = Properties.Resources.MainForm_ListViewHeader_No;
            MainForm_ListViewHeader_Status = Properties.Resources.MainForm_ListViewHeader_Status;
            MainForm_ListViewHeader_FileName = Properties.Resources.MainForm_ListViewHeader_FileName;
            FolderBrowser_Description = Properties.Resources.FolderBrowser_Description;
            SearchMP4Form_Title = Properties.Resources.SearchMP4Form_Title;
            SearchMP4Form_Button_Cancel = Properties.Resources.SearchMP4Form_Button_Cancel;
            InputCertificateForm_Title = Properties.Resources.InputCertificateForm_Title;
            // The resource pattern receives the browse button's caption as its {0} argument, so
            // the instructions name the button exactly as it is labelled; for a pattern "Press
            // {0}." and a caption "Browse" the result is "Press Browse.". A pattern without {0}
            // simply drops the caption.
            InputCertificateForm_Label_Description = string.Format(Properties.Resources.InputCertificateForm_Label_Description, Properties.Resources.InputCertificateForm_Button_BrowseCertificate);
            // The raw caption, the same resource value used as the format argument just above.
            InputCertificateForm_Button_BrowseCertificate = Properties.Resources.InputCertificateForm_Button_BrowseCertificate;
            InputCertificateForm_CheckBox_SelectCertificate = Properties.Resources.InputCertificateForm_CheckBox_SelectCertificate;
            InputCertificateForm_GroupBox_CertificateInformation = Properties.Resources.InputCertificateForm_GroupBox_CertificateInformation;
            InputCertificateForm_Button_OK = Properties.Resources.InputCertificateForm_Button_OK;
            InputCertificateForm_Button_Cancel = Properties.Resources.InputCertificateForm_Button_Cancel;
            InputCertificateForm_ListViewHeader_Field = Properties.Resources.InputCertificateForm_ListViewHeader_Field;
            InputCertificateForm_ListViewHeader_Value = Properties.Resources.InputCertificateForm_ListViewHeader_Value;
            OpenFileDialog_Title = Properties.Resources.OpenFileDialog_Title;
            OpenFileDialog_Filter = Properties.Resources.OpenFileDialog_Filter;
            // Same formatting scheme: the assembly title fills the resource pattern's placeholder.
            VersionForm_Title = string.Format(Properties.Resources.VersionForm_Title, tTitleAttr.Title);
            VersionForm_Version = Properties.Resources.VersionForm_Version;
            VersionForm_LinkLabel_WebPage = Properties.Resources.VersionForm_LinkLabel_WebPage;
            VersionForm_Copyright = tCopyrightAttr.Copyright;
            VersionForm_Button_OK = Properties.Resources.VersionForm_Button_OK;
            // Message bodies first; their captions are assigned after the status texts, and each
            // pair must stay in step.
            MSGBOX_0001 = Properties.Resources.MSGBOX_0001;
            MSGBOX_0002 = Properties.Resources.MSGBOX_0002;
            MSGBOX_0003 = Properties.Resources.MSGBOX_0003;
            MSGBOX_0004 = Properties.Resources.MSGBOX_0004;
            MSGBOX_0005 = Properties.Resources.MSGBOX_0005;
            InputCertificateForm_Subject = Properties.Resources.InputCertificateForm_Subject;
            InputCertificateForm_Issuer = Properties.Resources.InputCertificateForm_Issuer;
            InputCertificateForm_SerialNumber = Properties.Resources.InputCertificateForm_SerialNumber;
            InputCertificateForm_NotBefore = Properties.Resources.InputCertificateForm_NotBefore;
            InputCertificateForm_NotAfter = Properties.Resources.InputCertificateForm_NotAfter;
            InputCertificateForm_Thumbprint = Properties.Resources.InputCertificateForm_Thumbprint;
            MainForm_Status_Ready = Properties.Resources.MainForm_Status_Ready;
            MainForm_Status_Verifying = Properties.Resources.MainForm_Status_Verifying;
            MainForm_Status_Succeeded = Properties.Resources.MainForm_Status_Succeeded;
            MainForm_Status_Canceled = Properties.Resources.MainForm_Status_Canceled;
            MainForm_Status_IntegrityCheckError = Properties.Resources.MainForm_Status_IntegrityCheckError;
            MainForm_Status_NotApplicableToRestoredFile = Properties.Resources.MainForm_Status_NotApplicableToRestoredFile;
            MainForm_Status_NotSupportedFileFormat = Properties.Resources.MainForm_Status_NotSupportedFileFormat;
            MainForm_Status_Error = Properties.Resources.MainForm_Status_Error;
            // Loaded out of declaration order, together with the other status texts.
            MainForm_Status_AnlyzeError = Properties.Resources.MainForm_Status_AnlyzeError;
            MSGBOX_0001_Caption = Properties.Resources.MSGBOX_0001_Caption;
            MSGBOX_0002_Caption = Properties.Resources.MSGBOX_0002_Caption;
            MSGBOX_0003_Caption = Properties.Resources.MSGBOX_0003_Caption;
            MSGBOX_0004_Caption = Properties.Resources.MSGBOX_0004_Caption;
            MSGBOX_0005_Caption = Properties.Resources.MSGBOX_0005_Caption;
        }
    }
}
