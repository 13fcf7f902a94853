namespace ALMSDataManager
{
    partial class FormMain
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            this.cbCOM = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.bConnection = new System.Windows.Forms.Button();
            this.clbFile = new System.Windows.Forms.CheckedListBox();
            this.label4 = new System.Windows.Forms.Label();
            this.bConvert = new System.Windows.Forms.Button();
            this.bSelectAll = new System.Windows.Forms.Button();
            this.bUnselectAll = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.bReset = new System.Windows.Forms.Button();
            this.bSysInfo = new System.Windows.Forms.Button();
            this.bDelete = new System.Windows.Forms.Button();
            this.bDownload = new System.Windows.Forms.Button();
            this.lStatus = new System.Windows.Forms.Label();
            this.cbTimeZone = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.pbConnection = new System.Windows.Forms.PictureBox();
            this.cbDownloadOnly = new System.Windows.Forms.CheckBox();
            this.cbKeep = new System.Windows.Forms.CheckBox();
            this.bAbout = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbConnection)).BeginInit();
            this.SuspendLayout();
            // 
            // cbCOM
            // 
            this.cbCOM.FormattingEnabled = true;
            this.cbCOM.Location = new System.Drawing.Point(279, 21);
            this.cbCOM.Name = "cbCOM";
            this.cbCOM.Size = new System.Drawing.Size(132, 28);
            this.cbCOM.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 25);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(261, 20);
            this.label1.TabIndex = 1;
            this.label1.Text = "Specify COM Port for ALMS Device:";
            // 
            // bConnection
            // 
            this.bConnection.Location = new System.Drawing.Point(482, 21);
            this.bConnection.Name = "bConnection";
            this.bConnection.Size = new System.Drawing.Size(241, 33);
            this.bConnection.TabIndex = 2;
            this.bConnection.Text = "Connect";
            this.bConnection.UseVisualStyleBackColor = true;
            this.bConnection.Click += new System.EventHandler(this.bConnection_Click);
            // 
            // clbFile
            // 
            this.clbFile.FormattingEnabled = true;
            this.clbFile.HorizontalScrollbar = true;
            this.clbFile.Location = new System.Drawing.Point(13, 171);
            this.clbFile.Name = "clbFile";
            this.clbFile.Size = new System.Drawing.Size(398, 234);
            this.clbFile.TabIndex = 4;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(13, 138);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(133, 20);
            this.label4.TabIndex = 6;
            this.label4.Text = "Files on SD Card:";
            // 
            // bConvert
            // 
            this.bConvert.Location = new System.Drawing.Point(482, 429);
            this.bConvert.Name = "bConvert";
            this.bConvert.Size = new System.Drawing.Size(241, 41);
            this.bConvert.TabIndex = 15;
            this.bConvert.Text = "Convert from Raw File ...";
            this.bConvert.UseVisualStyleBackColor = true;
            this.bConvert.Click += new System.EventHandler(this.bConvert_Click);
            // 
            // bSelectAll
            // 
            this.bSelectAll.Location = new System.Drawing.Point(13, 440);
            this.bSelectAll.Name = "bSelectAll";
            this.bSelectAll.Size = new System.Drawing.Size(166, 41);
            this.bSelectAll.TabIndex = 16;
            this.bSelectAll.Text = "Select All";
            this.bSelectAll.UseVisualStyleBackColor = true;
            this.bSelectAll.Click += new System.EventHandler(this.bSelectAll_Click);
            // 
            // bUnselectAll
            // 
            this.bUnselectAll.Location = new System.Drawing.Point(245, 440);
            this.bUnselectAll.Name = "bUnselectAll";
            this.bUnselectAll.Size = new System.Drawing.Size(166, 41);
            this.bUnselectAll.TabIndex = 17;
            this.bUnselectAll.Text = "Unselect All";
            this.bUnselectAll.UseVisualStyleBackColor = true;
            this.bUnselectAll.Click += new System.EventHandler(this.bUnselectAll_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.bReset);
            this.groupBox1.Controls.Add(this.bSysInfo);
            this.groupBox1.Controls.Add(this.bDelete);
            this.groupBox1.Controls.Add(this.bDownload);
            this.groupBox1.Location = new System.Drawing.Point(470, 138);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(281, 267);
            this.groupBox1.TabIndex = 18;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "File Management";
            // 
            // bReset
            // 
            this.bReset.Location = new System.Drawing.Point(20, 210);
            this.bReset.Name = "bReset";
            this.bReset.Size = new System.Drawing.Size(241, 41);
            this.bReset.TabIndex = 17;
            this.bReset.Text = "Reset";
            this.bReset.UseVisualStyleBackColor = true;
            this.bReset.Click += new System.EventHandler(this.bReset_Click);
            // 
            // bSysInfo
            // 
            this.bSysInfo.Location = new System.Drawing.Point(20, 149);
            this.bSysInfo.Name = "bSysInfo";
            this.bSysInfo.Size = new System.Drawing.Size(241, 41);
            this.bSysInfo.TabIndex = 16;
            this.bSysInfo.Text = "System Info";
            this.bSysInfo.UseVisualStyleBackColor = true;
            this.bSysInfo.Click += new System.EventHandler(this.bSysInfo_Click);
            // 
            // bDelete
            // 
            this.bDelete.Location = new System.Drawing.Point(20, 89);
            this.bDelete.Name = "bDelete";
            this.bDelete.Size = new System.Drawing.Size(241, 41);
            this.bDelete.TabIndex = 15;
            this.bDelete.Text = "Delete";
            this.bDelete.UseVisualStyleBackColor = true;
            this.bDelete.Click += new System.EventHandler(this.bDelete_Click);
            // 
            // bDownload
            // 
            this.bDownload.Location = new System.Drawing.Point(20, 33);
            this.bDownload.Name = "bDownload";
            this.bDownload.Size = new System.Drawing.Size(241, 41);
            this.bDownload.TabIndex = 14;
            this.bDownload.Text = "Download ...";
            this.bDownload.UseVisualStyleBackColor = true;
            this.bDownload.Click += new System.EventHandler(this.bDownload_Click);
            // 
            // lStatus
            // 
            this.lStatus.AutoSize = true;
            this.lStatus.Location = new System.Drawing.Point(9, 515);
            this.lStatus.Name = "lStatus";
            this.lStatus.Size = new System.Drawing.Size(51, 20);
            this.lStatus.TabIndex = 19;
            this.lStatus.Text = "label3";
            // 
            // cbTimeZone
            // 
            this.cbTimeZone.FormattingEnabled = true;
            this.cbTimeZone.Location = new System.Drawing.Point(107, 80);
            this.cbTimeZone.Name = "cbTimeZone";
            this.cbTimeZone.Size = new System.Drawing.Size(304, 28);
            this.cbTimeZone.TabIndex = 20;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(13, 83);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(88, 20);
            this.label3.TabIndex = 21;
            this.label3.Text = "Time Zone:";
            // 
            // pbConnection
            // 
            this.pbConnection.Image = ((System.Drawing.Image)(resources.GetObject("pbConnection.Image")));
            this.pbConnection.Location = new System.Drawing.Point(470, 71);
            this.pbConnection.Name = "pbConnection";
            this.pbConnection.Size = new System.Drawing.Size(48, 48);
            this.pbConnection.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbConnection.TabIndex = 22;
            this.pbConnection.TabStop = false;
            // 
            // cbDownloadOnly
            // 
            this.cbDownloadOnly.AutoSize = true;
            this.cbDownloadOnly.Location = new System.Drawing.Point(553, 71);
            this.cbDownloadOnly.Name = "cbDownloadOnly";
            this.cbDownloadOnly.Size = new System.Drawing.Size(141, 24);
            this.cbDownloadOnly.TabIndex = 23;
            this.cbDownloadOnly.Text = "Download Only";
            this.cbDownloadOnly.UseVisualStyleBackColor = true;
            // 
            // cbKeep
            // 
            this.cbKeep.AutoSize = true;
            this.cbKeep.Location = new System.Drawing.Point(553, 101);
            this.cbKeep.Name = "cbKeep";
            this.cbKeep.Size = new System.Drawing.Size(193, 24);
            this.cbKeep.TabIndex = 24;
            this.cbKeep.Text = "Keep Invalid Readings";
            this.cbKeep.UseVisualStyleBackColor = true;
            // 
            // bAbout
            // 
            this.bAbout.Location = new System.Drawing.Point(482, 486);
            this.bAbout.Name = "bAbout";
            this.bAbout.Size = new System.Drawing.Size(241, 41);
            this.bAbout.TabIndex = 25;
            this.bAbout.Text = "About";
            this.bAbout.UseVisualStyleBackColor = true;
            this.bAbout.Click += new System.EventHandler(this.bAbout_Click);
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(778, 544);
            this.Controls.Add(this.bAbout);
            this.Controls.Add(this.cbKeep);
            this.Controls.Add(this.cbDownloadOnly);
            this.Controls.Add(this.pbConnection);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cbTimeZone);
            this.Controls.Add(this.lStatus);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.bUnselectAll);
            this.Controls.Add(this.bSelectAll);
            this.Controls.Add(this.bConvert);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.clbFile);
            this.Controls.Add(this.bConnection);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cbCOM);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "FormMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ALMS Data Manager";
            this.Load += new System.EventHandler(this.FormMain_Load);
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbConnection)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ComboBox cbCOM;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button bConnection;
        private System.Windows.Forms.CheckedListBox clbFile;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button bConvert;
        private System.Windows.Forms.Button bSelectAll;
        private System.Windows.Forms.Button bUnselectAll;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button bReset;
        private System.Windows.Forms.Button bSysInfo;
        private System.Windows.Forms.Button bDelete;
        private System.Windows.Forms.Button bDownload;
        private System.Windows.Forms.Label lStatus;
        private System.Windows.Forms.ComboBox cbTimeZone;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.PictureBox pbConnection;
        private System.Windows.Forms.CheckBox cbDownloadOnly;
        private System.Windows.Forms.CheckBox cbKeep;
        private System.Windows.Forms.Button bAbout;
    }
}
