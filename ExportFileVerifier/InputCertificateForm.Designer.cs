namespace ExportFileVerifier
{
    partial class InputCertificateForm
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を破棄しない場合は false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.label_Description = new System.Windows.Forms.Label();
            this.button_BrowseCertificate = new System.Windows.Forms.Button();
            this.checkBox_NoCheckCertificate = new System.Windows.Forms.CheckBox();
            this.button_OK = new System.Windows.Forms.Button();
            this.button_Cancel = new System.Windows.Forms.Button();
            this.groupBox_CertificateInformation = new System.Windows.Forms.GroupBox();
            this.listView_CertificateInformation = new System.Windows.Forms.ListView();
            this.colmunHeader_Field = new System.Windows.Forms.ColumnHeader();
            this.colmunHeader_Value = new System.Windows.Forms.ColumnHeader();
            this.groupBox_CertificateInformation.SuspendLayout();
            this.SuspendLayout();
            // 
            // label_Description
            // 
            this.label_Description.AutoSize = true;
            this.label_Description.Location = new System.Drawing.Point(12, 9);
            this.label_Description.Name = "label_Description";
            this.label_Description.Size = new System.Drawing.Size(310, 12);
            this.label_Description.TabIndex = 0;
            this.label_Description.Text = "改竄検出用証明書ファイルを装置から入手し、指定してください。";
            // 
            // button_BrowseCertificate
            // 
            this.button_BrowseCertificate.Location = new System.Drawing.Point(14, 33);
            this.button_BrowseCertificate.Name = "button_BrowseCertificate";
            this.button_BrowseCertificate.Size = new System.Drawing.Size(142, 23);
            this.button_BrowseCertificate.TabIndex = 5;
            this.button_BrowseCertificate.Text = "証明書ファイルの参照...";
            this.button_BrowseCertificate.UseVisualStyleBackColor = true;
            this.button_BrowseCertificate.Click += new System.EventHandler(this.button_BrowseCertificate_Click);
            // 
            // checkBox_NoCheckCertificate
            // 
            this.checkBox_NoCheckCertificate.AutoSize = true;
            this.checkBox_NoCheckCertificate.Location = new System.Drawing.Point(25, 62);
            this.checkBox_NoCheckCertificate.Name = "checkBox_NoCheckCertificate";
            this.checkBox_NoCheckCertificate.Size = new System.Drawing.Size(375, 16);
            this.checkBox_NoCheckCertificate.TabIndex = 7;
            this.checkBox_NoCheckCertificate.Text = "証明書ファイルを指定しない　※改竄検出用証明書ファイルをチェックしない";
            this.checkBox_NoCheckCertificate.UseVisualStyleBackColor = true;
            this.checkBox_NoCheckCertificate.CheckedChanged += new System.EventHandler(this.checkBox_NoCheckCertificate_CheckedChanged);
            // 
            // button_OK
            // 
            this.button_OK.Location = new System.Drawing.Point(403, 251);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new System.Drawing.Size(75, 23);
            this.button_OK.TabIndex = 8;
            this.button_OK.Text = "OK";
            this.button_OK.UseVisualStyleBackColor = true;
            this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
            // 
            // button_Cancel
            // 
            this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_Cancel.Location = new System.Drawing.Point(484, 251);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new System.Drawing.Size(75, 23);
            this.button_Cancel.TabIndex = 9;
            this.button_Cancel.Text = "Cancel";
            this.button_Cancel.UseVisualStyleBackColor = true;
            // 
            // groupBox_CertificateInformation
            // 
            this.groupBox_CertificateInformation.Controls.Add(this.listView_CertificateInformation);
            this.groupBox_CertificateInformation.Location = new System.Drawing.Point(12, 87);
            this.groupBox_CertificateInformation.Name = "groupBox_CertificateInformation";
            this.groupBox_CertificateInformation.Size = new System.Drawing.Size(550, 161);
            this.groupBox_CertificateInformation.TabIndex = 10;
            this.groupBox_CertificateInformation.TabStop = false;
            this.groupBox_CertificateInformation.Text = "証明書情報";
            // 
            // listView_CertificateInformation
            // 
            this.listView_CertificateInformation.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colmunHeader_Field,
            this.colmunHeader_Value});
            this.listView_CertificateInformation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView_CertificateInformation.FullRowSelect = true;
            this.listView_CertificateInformation.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listView_CertificateInformation.Location = new System.Drawing.Point(3, 15);
            this.listView_CertificateInformation.MultiSelect = false;
            this.listView_CertificateInformation.Name = "listView_CertificateInformation";
            this.listView_CertificateInformation.Size = new System.Drawing.Size(544, 143);
            this.listView_CertificateInformation.TabIndex = 0;
            this.listView_CertificateInformation.UseCompatibleStateImageBehavior = false;
            this.listView_CertificateInformation.View = System.Windows.Forms.View.Details;
            // 
            // colmunHeader_Field
            // 
            this.colmunHeader_Field.Text = "フィールド";
            this.colmunHeader_Field.Width = 135;
            // 
            // colmunHeader_Value
            // 
            this.colmunHeader_Value.Text = "値";
            this.colmunHeader_Value.Width = 405;
            // 
            // InputCertificateForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(569, 282);
            this.Controls.Add(this.groupBox_CertificateInformation);
            this.Controls.Add(this.button_Cancel);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.checkBox_NoCheckCertificate);
            this.Controls.Add(this.button_BrowseCertificate);
            this.Controls.Add(this.label_Description);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "InputCertificateForm";
            this.Text = "改竄検出用証明書ファイルの指定";
            this.Load += new System.EventHandler(this.InputCertificateForm_Load);
            this.groupBox_CertificateInformation.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label_Description;
        private System.Windows.Forms.Button button_BrowseCertificate;
        private System.Windows.Forms.CheckBox checkBox_NoCheckCertificate;
        private System.Windows.Forms.Button button_OK;
        private System.Windows.Forms.Button button_Cancel;
        private System.Windows.Forms.GroupBox groupBox_CertificateInformation;
        private System.Windows.Forms.ListView listView_CertificateInformation;
        private System.Windows.Forms.ColumnHeader colmunHeader_Field;
        private System.Windows.Forms.ColumnHeader colmunHeader_Value;
    }
}
