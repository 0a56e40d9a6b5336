/*
 * Modal dialog in which the user types or browses for a local script file and chooses whether it
 * runs on reboot. After ShowDialog returns OK the caller reads the public m_sFilename and
 * m_bRunOnStartup, which the OK handler copies from the controls.
 */
using System;
using System.Windows.Forms;

using System.Windows;
using System.Windows.Controls;

namespace BoatCaptainMap
{
    public class SendCourseToAMOSDlg : Form
    {
        public string m_sFilename;
        /// <summary>
        /// Starts true, but OK overwrites it from the checkbox.
        /// </summary>
        public bool m_bRunOnStartup;
  
        public SendCourseToAMOSDlg()
        {
            m_sFilename = "";
            m_bRunOnStartup = true;
            InitializeComponent();
        }


        private void SendCourseToAMOSDlg_Load(object sender, EventArgs e)
        {
            // The checkbox is cleared each time the dialog opens, so run-on-startup is off unless
            // the user ticks it.
            m_cRunOnStartup.Checked = false;
        }

        private void m_cBrowse_Click(object sender, EventArgs e)
        {
            // If browsing is cancelled, the field keeps the typed text.
            m_sFilename = m_cAMOSCourseFilename.Text;

            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.Title = "Open map course file";
            openFileDialog1.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
            if (openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                m_sFilename = openFileDialog1.FileName;
                m_cAMOSCourseFilename.Text = m_sFilename;
            }
        }

        private void m_cOKButton_Click(object sender, EventArgs e)
        {
            // No check is made here; the caller validates the name.
            m_sFilename = m_cAMOSCourseFilename.Text;
            m_bRunOnStartup = m_cRunOnStartup.Checked;
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        private System.Windows.Forms.TextBox m_cAMOSCourseFilename;
        private System.Windows.Forms.Button m_cBrowse;
        private System.Windows.Forms.Button m_cOKButton;
        private System.Windows.Forms.CheckBox m_cRunOnStartup;
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SendCourseToAMOSDlg));
            this.m_cAMOSCourseFilename = new System.Windows.Forms.TextBox();
            this.m_cBrowse = new System.Windows.Forms.Button();
            this.m_cOKButton = new System.Windows.Forms.Button();
            this.m_cRunOnStartup = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // m_cAMOSCourseFilename
            // 
            this.m_cAMOSCourseFilename.Location = new System.Drawing.Point(23, 41);
            this.m_cAMOSCourseFilename.Name = "m_cAMOSCourseFilename";
            this.m_cAMOSCourseFilename.Size = new System.Drawing.Size(397, 20);
            this.m_cAMOSCourseFilename.TabIndex = 0;
            // 
            // m_cBrowse
            // 
            this.m_cBrowse.Location = new System.Drawing.Point(427, 39);
            this.m_cBrowse.Name = "m_cBrowse";
            this.m_cBrowse.Size = new System.Drawing.Size(115, 23);
            this.m_cBrowse.TabIndex = 1;
            this.m_cBrowse.Text = "Browse";
            this.m_cBrowse.UseVisualStyleBackColor = true;
            this.m_cBrowse.Click += new System.EventHandler(this.m_cBrowse_Click);
            // 
            // m_cOKButton
            // 
            this.m_cOKButton.Location = new System.Drawing.Point(242, 145);
            this.m_cOKButton.Name = "m_cOKButton";
            this.m_cOKButton.Size = new System.Drawing.Size(75, 23);
            this.m_cOKButton.TabIndex = 2;
            this.m_cOKButton.Text = "OK";
            this.m_cOKButton.UseVisualStyleBackColor = true;
            this.m_cOKButton.Click += new System.EventHandler(this.m_cOKButton_Click);
            // 
            // m_cRunOnStartup
            // 
            this.m_cRunOnStartup.AutoSize = true;
            this.m_cRunOnStartup.Checked = false;
            this.m_cRunOnStartup.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_cRunOnStartup.Location = new System.Drawing.Point(23, 97);
            this.m_cRunOnStartup.Name = "m_cRunOnStartup";
            this.m_cRunOnStartup.Size = new System.Drawing.Size(210, 17);
            this.m_cRunOnStartup.TabIndex = 3;
            this.m_cRunOnStartup.Text = "Run automatically on reboot / powerup";
            this.m_cRunOnStartup.UseVisualStyleBackColor = true;
            // 
            // SendCourseToAMOSDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(567, 180);
            this.Controls.Add(this.m_cRunOnStartup);
            this.Controls.Add(this.m_cOKButton);
            this.Controls.Add(this.m_cBrowse);
            this.Controls.Add(this.m_cAMOSCourseFilename);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SendCourseToAMOSDlg";
            this.Text = "Send Course To AMOS";
            this.Load += new System.EventHandler(this.SendCourseToAMOSDlg_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
