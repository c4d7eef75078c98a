namespace ExportFileVerifier
{
    partial class VersionForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.pictureBox_Icon = new System.Windows.Forms.PictureBox();
            this.label_AppName = new System.Windows.Forms.Label();
            this.label_VersionCaption = new System.Windows.Forms.Label();
            this.label_VersionValue = new System.Windows.Forms.Label();
            this.linkLabel_MelbetecWeb = new System.Windows.Forms.LinkLabel();
            this.label_Copyright = new System.Windows.Forms.Label();
            this.button_OK = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Icon)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox_Icon
            // 
            this.pictureBox_Icon.Location = new System.Drawing.Point(30, 22);
            this.pictureBox_Icon.Name = "pictureBox_Icon";
            this.pictureBox_Icon.Size = new System.Drawing.Size(48, 48);
            this.pictureBox_Icon.TabIndex = 0;
            this.pictureBox_Icon.TabStop = false;
            // 
            // label_AppName
            // 
            this.label_AppName.AutoSize = true;
            this.label_AppName.Location = new System.Drawing.Point(110, 22);
            this.label_AppName.Name = "label_AppName";
            this.label_AppName.Size = new System.Drawing.Size(171, 12);
            this.label_AppName.TabIndex = 1;
            this.label_AppName.Text = "MP4 Integrity Verifier";
            // 
            // label_VersionCaption
            // 
            this.label_VersionCaption.AutoSize = true;
            this.label_VersionCaption.Location = new System.Drawing.Point(110, 44);
            this.label_VersionCaption.Name = "label_VersionCaption";
            this.label_VersionCaption.Size = new System.Drawing.Size(44, 12);
            this.label_VersionCaption.TabIndex = 2;
            this.label_VersionCaption.Text = "Version";
            // 
            // label_VersionValue
            // 
            this.label_VersionValue.AutoSize = true;
            this.label_VersionValue.Location = new System.Drawing.Point(167, 44);
            this.label_VersionValue.Name = "label_VersionValue";
            this.label_VersionValue.Size = new System.Drawing.Size(35, 12);
            this.label_VersionValue.TabIndex = 3;
            this.label_VersionValue.Text = "1.1.0.0";
            // 
            // linkLabel_MelbetecWeb
            // 
            this.linkLabel_MelbetecWeb.AutoSize = true;
            this.linkLabel_MelbetecWeb.Location = new System.Drawing.Point(110, 64);
            this.linkLabel_MelbetecWeb.Name = "linkLabel_MelbetecWeb";
            this.linkLabel_MelbetecWeb.Size = new System.Drawing.Size(246, 12);
            this.linkLabel_MelbetecWeb.TabIndex = 4;
            this.linkLabel_MelbetecWeb.TabStop = true;
            this.linkLabel_MelbetecWeb.Text = "https://www.vendor.example/global/en/surveillance/tools/calculators";
            this.linkLabel_MelbetecWeb.Visible = false;
            this.linkLabel_MelbetecWeb.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_MelbetecWeb_LinkClicked);
            // 
            // label_Copyright
            // 
            this.label_Copyright.AutoSize = true;
            this.label_Copyright.Location = new System.Drawing.Point(110, 90);
            this.label_Copyright.Name = "label_Copyright";
            this.label_Copyright.Size = new System.Drawing.Size(243, 12);
            this.label_Copyright.TabIndex = 5;
            this.label_Copyright.Text = "(C) Northwind Imaging Co., Ltd. 2022";
            // 
            // button_OK
            // 
            this.button_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button_OK.Location = new System.Drawing.Point(196, 110);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new System.Drawing.Size(75, 23);
            this.button_OK.TabIndex = 6;
            this.button_OK.Text = "OK";
            this.button_OK.UseVisualStyleBackColor = true;
            // 
            // VersionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(454, 141);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.label_Copyright);
            this.Controls.Add(this.linkLabel_MelbetecWeb);
            this.Controls.Add(this.label_VersionValue);
            this.Controls.Add(this.label_VersionCaption);
            this.Controls.Add(this.label_AppName);
            this.Controls.Add(this.pictureBox_Icon);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "VersionForm";
            this.ShowInTaskbar = false;
            this.Text = "About the MP4 Integrity Verifier";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Icon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.PictureBox pictureBox_Icon;
        private System.Windows.Forms.Label label_AppName;
        private System.Windows.Forms.Label label_VersionCaption;
        private System.Windows.Forms.Label label_VersionValue;
        private System.Windows.Forms.LinkLabel linkLabel_MelbetecWeb;
        private System.Windows.Forms.Label label_Copyright;
        private System.Windows.Forms.Button button_OK;
    }
}
