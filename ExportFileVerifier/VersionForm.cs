/*
 * Fills an About dialog with localized texts, the product version of the running assembly and a
 * 48x48 application icon. Its link label opens its own text as an address when clicked.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace ExportFileVerifier
{
    [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.LinkDemand, Name = "FullTrust"), System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.InheritanceDemand, Name = "FullTrust")]
    public partial class VersionForm : Form
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public VersionForm()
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
            this.UpdateIcon();
        }


        /// <summary>
        /// Init words
        /// </summary>
        void InitWords()
        {
            this.Text = MultiLanguage.VersionForm_Title;
            this.label_VersionCaption.Text = MultiLanguage.VersionForm_Version;

            FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);    
            this.label_VersionValue.Text = fileVersionInfo.ProductVersion;

            this.linkLabel_MelbetecWeb.Text = MultiLanguage.VersionForm_LinkLabel_WebPage;
            this.label_Copyright.Text = MultiLanguage.VersionForm_Copyright;

            this.button_OK.Text = MultiLanguage.VersionForm_Button_OK;
        }

        void UpdateIcon()
        {
            // The icon is disposed once ToBitmap has made a separate bitmap for the picture box.
            using (Icon icon = new Icon(Properties.Resources.app, new Size(48, 48)))
            {
                this.pictureBox_Icon.Image = icon.ToBitmap();
            }
        }

        private void linkLabel_MelbetecWeb_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            LinkLabel ll = this.linkLabel_MelbetecWeb;
            ll.LinkVisited = true;

            // The label's text, replaced in InitWords by a localized string, is used as the
            // address. The designer creates this label hidden.
            string target_url = ll.Text;
            if (string.IsNullOrEmpty(target_url) == false)
            {
                try
                {
                    // The Uri constructor throws on text that is not a valid absolute address, so
                    // malformed text reaches the catch before Process.Start is tried.
                    Uri uri = new Uri(target_url);
                    Process.Start(target_url);
                }
                catch
                {
                    Log.ErrorLog(ExStr.VersionForm.EX0002);                  
                }
            }
            else
            {
                Log.FatalLog(ExStr.VersionForm.EX0001);
            }
        }
    }
}
