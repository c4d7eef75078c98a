/*
 * A modal dialog in which the user either loads a certificate file or ticks a box to skip
 * certificate checking. A caller may preset Cert before showing the dialog; the Load handler then
 * displays it. Browsing loads an X509Certificate2 from the chosen file, keeps it in _cert and
 * fills the list view through UpdateCert. OK closes the dialog only when the box is ticked (which
 * clears _cert) or a certificate is loaded; Cancel closes through the DialogResult the designer
 * sets on its button. After the dialog closes, the caller reads Cert and NoCheckCert.
 */
using System;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;
using System.Security.Permissions;

namespace ExportFileVerifier
{
    [PermissionSet(SecurityAction.InheritanceDemand, Name = "FullTrust")]
    [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
    public partial class InputCertificateForm : Form
    {
        /// <summary>
        /// Written by the Cert setter and by a successful browse, cleared by OK when checking is
        /// skipped, and read by Load and OK.
        /// </summary>
        private X509Certificate2 _cert;
        public X509Certificate2 Cert
        {
            get { return _cert; }
            set { _cert = value; }
        }

        /// <summary>
        /// Reads and writes the checkbox itself, so setting it after construction fires
        /// CheckedChanged and disables the information group just as a user click would.
        /// </summary>
        public bool NoCheckCert
        {
            get { return checkBox_NoCheckCertificate.Checked; }
            set { checkBox_NoCheckCertificate.Checked = value; }
        }

        /// <summary>
        /// The checkbox is tested first, so a certificate browsed earlier is dropped when the user
        /// then chooses to skip checking.
        /// </summary>
        private void button_OK_Click(object sender, EventArgs e)
        {
            // 改竄検出用証明書をチェックしない場合
            if (checkBox_NoCheckCertificate.Checked == true)
            {
                // Clearing it means a caller reading Cert after OK gets null whenever checking is
                // skipped.
                _cert = null;
                // The OK button has no DialogResult of its own, so the modal dialog closes only
                // through these assignments.
                this.DialogResult = DialogResult.OK;
                return;
            }

            if (_cert != null)
            {
                this.DialogResult = DialogResult.OK;
                return;
            }

            // Neither a skip nor a loaded certificate: the dialog stays open and only a message is
            // shown.
            MessageBox.Show(MultiLanguage.MSGBOX_0002, MultiLanguage.MSGBOX_0002_Caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Only the group's enabled state changes; the browse button stays usable and _cert is
        /// kept, so unticking brings back the earlier choice.
        /// </summary>
        private void checkBox_NoCheckCertificate_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBox_NoCheckCertificate.Checked == true)
            {
                this.groupBox_CertificateInformation.Enabled = false;
                return;
            }
            this.groupBox_CertificateInformation.Enabled = true;
        }

        private void button_BrowseCertificate_Click(object sender, EventArgs e)
        {
            string filename = string.Empty;

            // The dialog is disposed before the file is read; filename stays empty when the user
            // cancels, which skips loading.
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = MultiLanguage.OpenFileDialog_Filter;
                dialog.Title = MultiLanguage.OpenFileDialog_Title;
                dialog.RestoreDirectory = true;
                dialog.CheckFileExists = true;
                dialog.CheckPathExists = true;

                if (DialogResult.OK == dialog.ShowDialog())
                {
                    filename = dialog.FileName;
                }
            }
            if (!string.IsNullOrEmpty(filename))
            {
                try
                {
                    // This constructor throws when the file cannot be read as a certificate; since
                    // _cert is assigned only afterwards, a failed load keeps the previous
                    // certificate and rows.
                    X509Certificate2 cert = new X509Certificate2(filename);
                    if (cert != null)
                    {
                        _cert = cert;
                        UpdateCert(cert);
                    }
                }
                catch (Exception ex)
                {
                    ExportFileVerifier.Log.ErrorLog(string.Format(ExStr.InputCertificateForm.EX0001, filename));
                    ExportFileVerifier.Log.DebugLog_Exception(ex);
                    // The failure is logged with the file name and the user is told, but the
                    // dialog stays open.
                    MessageBox.Show(MultiLanguage.MSGBOX_0001, MultiLanguage.MSGBOX_0001_Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// InitWords overwrites the designer texts with the MultiLanguage fields, so
        /// MultiLanguage.LoadWords must have run before this form is built, or those fields are
        /// still null.
        /// </summary>
        public InputCertificateForm()
        {
            InitializeComponent();
            InitMyComponent();
        }

        private void InitMyComponent()
        {
            InitWords();
        }

        private void InitWords()
        {
            this.Text                            = MultiLanguage.InputCertificateForm_Title;
            this.label_Description.Text          = MultiLanguage.InputCertificateForm_Label_Description;
            this.button_BrowseCertificate.Text   = MultiLanguage.InputCertificateForm_Button_BrowseCertificate;
            this.checkBox_NoCheckCertificate.Text = MultiLanguage.InputCertificateForm_CheckBox_SelectCertificate;
            this.groupBox_CertificateInformation.Text = MultiLanguage.InputCertificateForm_GroupBox_CertificateInformation;
            this.button_OK.Text                  = MultiLanguage.InputCertificateForm_Button_OK;
            this.button_Cancel.Text              = MultiLanguage.InputCertificateForm_Button_Cancel;
            this.colmunHeader_Field.Text         = MultiLanguage.InputCertificateForm_ListViewHeader_Field;
            this.colmunHeader_Value.Text         = MultiLanguage.InputCertificateForm_ListViewHeader_Value;
        }

        /// <summary>
        /// Load runs when the dialog is shown, so a certificate assigned through Cert after
        /// construction but before ShowDialog is still displayed.
        /// </summary>
        private void InputCertificateForm_Load(object sender, EventArgs e)
        {
            if (_cert != null)
            {
                UpdateCert(_cert);
            }
        }

        /// <summary>
        /// Builds one two-column row (label, value) for each of six certificate properties.
        /// </summary>
        private void UpdateCert(X509Certificate2 cert)
        {
            try
            {
                // The property values are read here, on the calling thread, so any exception from
                // them is caught below before the list is touched.
                string[] subjectstr = { MultiLanguage.InputCertificateForm_Subject, cert.Subject };
                string[] issuerstr = { MultiLanguage.InputCertificateForm_Issuer, cert.Issuer };
                string[] serialstr = { MultiLanguage.InputCertificateForm_SerialNumber, cert.SerialNumber };
                string[] startstr = { MultiLanguage.InputCertificateForm_NotBefore, cert.NotBefore.ToString() };
                string[] endstr = { MultiLanguage.InputCertificateForm_NotAfter, cert.NotAfter.ToString() };
                string[] fingerprintstr = { MultiLanguage.InputCertificateForm_Thumbprint, cert.Thumbprint };

                // The list is cleared first, so loading another certificate replaces the six rows
                // instead of appending to them.
                MethodInvoker method = () =>
                    {
                        this.listView_CertificateInformation.Items.Clear();
                        this.listView_CertificateInformation.SuspendLayout();

                        this.listView_CertificateInformation.Items.Add(new ListViewItem(subjectstr));      // [Subject]
                        this.listView_CertificateInformation.Items.Add(new ListViewItem(issuerstr));       // [Issuer ]
                        this.listView_CertificateInformation.Items.Add(new ListViewItem(serialstr));       // [SN     ]
                        this.listView_CertificateInformation.Items.Add(new ListViewItem(startstr));        // [Valid  ] 開始
                        this.listView_CertificateInformation.Items.Add(new ListViewItem(endstr));          // [Valid  ] 終了
                        this.listView_CertificateInformation.Items.Add(new ListViewItem(fingerprintstr));  // [Thumbprint]

                        // Resizes the columns to fit their header text, replacing the designer
                        // widths of 135 and 405.
                        this.listView_CertificateInformation.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);
                        this.listView_CertificateInformation.ResumeLayout();
                    };
                // The list view must be changed on the thread that owns the form; both callers
                // shown are UI event handlers and take the direct branch.
                if (this.InvokeRequired)
                {
                    this.Invoke(method);
                }
                else
                {
                    method();
                }
            }
            catch (Exception tSe)
            {
                // Failures are only logged; no message is shown and the list keeps whatever rows
                // it already had.
                ExportFileVerifier.Log.DebugLog_Exception(tSe);
                ExportFileVerifier.Log.ErrorLog(ExStr.InputCertificateForm.EX0002);
            }
        }
    }
}
