using System;

namespace BoatCaptainMap
{
    partial class DownloadFilesDlg
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ProgressBar m_cDownloadProgress;
        private System.Windows.Forms.Label m_cStatus1;
        private System.Windows.Forms.Label m_cStatus2;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DownloadFilesDlg));
            m_cDownloadProgress = new System.Windows.Forms.ProgressBar();
            m_cStatus1 = new System.Windows.Forms.Label();
            m_cStatus2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_cDownloadProgress
            // 
            m_cDownloadProgress.Location = new System.Drawing.Point(35, 92);
            m_cDownloadProgress.Margin = new System.Windows.Forms.Padding(2);
            m_cDownloadProgress.Name = "m_cDownloadProgress";
            m_cDownloadProgress.Size = new System.Drawing.Size(256, 19);
            m_cDownloadProgress.TabIndex = 0;
            // 
            // m_cStatus1
            // 
            m_cStatus1.AutoSize = true;
            m_cStatus1.Location = new System.Drawing.Point(35, 32);
            m_cStatus1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            m_cStatus1.Name = "m_cStatus1";
            m_cStatus1.Size = new System.Drawing.Size(97, 13);
            m_cStatus1.TabIndex = 1;
            m_cStatus1.Text = "Download Status 1";
            // 
            // m_cStatus2
            // 
            m_cStatus2.AutoSize = true;
            m_cStatus2.Location = new System.Drawing.Point(35, 62);
            m_cStatus2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            m_cStatus2.Name = "m_cStatus2";
            m_cStatus2.Size = new System.Drawing.Size(97, 13);
            m_cStatus2.TabIndex = 2;
            m_cStatus2.Text = "Download Status 2";
            // 
            // DownloadFilesDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(413, 163);
            this.Controls.Add(m_cStatus2);
            this.Controls.Add(m_cStatus1);
            this.Controls.Add(m_cDownloadProgress);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "DownloadFilesDlg";
            this.Text = "Download Files";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DownloadFilesDlg_FormClosing);
            this.Load += new System.EventHandler(this.DownloadFilesDlg_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
