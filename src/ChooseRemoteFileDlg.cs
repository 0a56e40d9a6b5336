/*
 * Lets the user pick files that are stored on AMOS. The constructor fills a list box with the file
 * names and sets up the controls. Either button leads into ChooseFiles, which copies the selection
 * into the public fields and closes the dialog with OK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BoatCaptainMap
{
    /// <summary>
    /// Lists files on AMOS for the user to choose. With bAllowDelete (data, log and image files)
    /// several files may be chosen, to download or to delete; for script files one is chosen, with
    /// whether it should run on startup. The caller reads the public fields after an OK result.
    /// </summary>
    public class ChooseRemoteFileDlg : Form
    {
        /// <summary>
        /// The first chosen file, for callers that expect a single choice.
        /// </summary>
        public string m_sChosenRemoteFilename;
        /// <summary>
        /// Every selected file, gathered once when the user confirms.
        /// </summary>
        public List<string> m_chosenRemoteFiles;
        /// <summary>
        /// Taken from the checkbox on confirmation. It is only meaningful when the checkbox is
        /// visible, which is for script files.
        /// </summary>
        public bool m_bRunOnStartup;
        /// <summary>
        /// True when the user asked to delete the chosen files rather than download them.
        /// </summary>
        public bool m_bDeleteFiles;

        public ChooseRemoteFileDlg(List<string> files, bool bAllowDelete, int nFileType)
        {
            m_sChosenRemoteFilename = "";
            m_chosenRemoteFiles = new List<string>();
            m_bRunOnStartup = false;
            m_bDeleteFiles = false;
            InitializeComponent();

            foreach (string sFile in files)
            {
                m_cFileList.Items.Add(sFile);
            }
            if (bAllowDelete)
            {
                // MultiExtended lets the user add files to the selection with Shift and Ctrl
                // clicks.
                m_cFileList.SelectionMode = SelectionMode.MultiExtended;
                m_cOKButton.Text = "Download";
            }
            m_cDeleteButton.Visible = bAllowDelete;
            // The startup checkbox appears only when the listed files are scripts.
            m_cRunOnStartup.Visible = (nFileType == AMOS.REMOTE_SCRIPT_FILES);
        }

        private void m_cOKButton_Click(object sender, EventArgs e)
        {
            ChooseFiles(false);
        }

        private void m_cDeleteButton_Click(object sender, EventArgs e)
        {
            ChooseFiles(true);
        }

        /// <summary>
        /// Closes with OK once at least one file is selected.
        /// </summary>
        private void ChooseFiles(bool bDelete)
        {
            // With nothing selected, the dialog stays open so the user can choose.
            if (m_cFileList.SelectedItems.Count <= 0)
            {
                MessageBox.Show("Please choose a file.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            foreach (object item in m_cFileList.SelectedItems)
            {
                m_chosenRemoteFiles.Add(item.ToString());
            }
            // The selection is known to be non-empty at this point, so index 0 always exists.
            m_sChosenRemoteFilename = m_chosenRemoteFiles[0];
            m_bRunOnStartup = m_cRunOnStartup.Checked;
            m_bDeleteFiles = bDelete;
            // Setting DialogResult makes ShowDialog return OK, which is how callers know the
            // public fields are filled.
            DialogResult = DialogResult.OK;
            Close();
        }

        private System.Windows.Forms.ListBox m_cFileList;
        private System.Windows.Forms.CheckBox m_cRunOnStartup;
        private System.Windows.Forms.Button m_cOKButton;
        private System.Windows.Forms.Button m_cDeleteButton;
        private System.Windows.Forms.Button m_cCancelButton;

        private void InitializeComponent()
        {
            this.m_cFileList = new System.Windows.Forms.ListBox();
            this.m_cRunOnStartup = new System.Windows.Forms.CheckBox();
            this.m_cOKButton = new System.Windows.Forms.Button();
            this.m_cDeleteButton = new System.Windows.Forms.Button();
            this.m_cCancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_cFileList
            // 
            this.m_cFileList.FormattingEnabled = true;
            this.m_cFileList.Location = new System.Drawing.Point(20, 20);
            this.m_cFileList.Name = "m_cFileList";
            this.m_cFileList.Size = new System.Drawing.Size(400, 199);
            this.m_cFileList.TabIndex = 0;
            // 
            // m_cRunOnStartup
            // 
            this.m_cRunOnStartup.AutoSize = true;
            this.m_cRunOnStartup.Location = new System.Drawing.Point(20, 230);
            this.m_cRunOnStartup.Name = "m_cRunOnStartup";
            this.m_cRunOnStartup.Size = new System.Drawing.Size(210, 17);
            this.m_cRunOnStartup.TabIndex = 1;
            this.m_cRunOnStartup.Text = "Run automatically on reboot / powerup";
            this.m_cRunOnStartup.UseVisualStyleBackColor = true;
            // 
            // m_cOKButton
            // 
            this.m_cOKButton.Location = new System.Drawing.Point(100, 260);
            this.m_cOKButton.Name = "m_cOKButton";
            this.m_cOKButton.Size = new System.Drawing.Size(75, 23);
            this.m_cOKButton.TabIndex = 2;
            this.m_cOKButton.Text = "OK";
            this.m_cOKButton.UseVisualStyleBackColor = true;
            this.m_cOKButton.Click += new System.EventHandler(this.m_cOKButton_Click);
            // 
            // m_cDeleteButton
            // 
            this.m_cDeleteButton.Location = new System.Drawing.Point(185, 260);
            this.m_cDeleteButton.Name = "m_cDeleteButton";
            this.m_cDeleteButton.Size = new System.Drawing.Size(75, 23);
            this.m_cDeleteButton.TabIndex = 3;
            this.m_cDeleteButton.Text = "Delete";
            this.m_cDeleteButton.UseVisualStyleBackColor = true;
            this.m_cDeleteButton.Click += new System.EventHandler(this.m_cDeleteButton_Click);
            // 
            // m_cCancelButton
            // 
            this.m_cCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_cCancelButton.Location = new System.Drawing.Point(270, 260);
            this.m_cCancelButton.Name = "m_cCancelButton";
            this.m_cCancelButton.Size = new System.Drawing.Size(75, 23);
            this.m_cCancelButton.TabIndex = 4;
            this.m_cCancelButton.Text = "Cancel";
            this.m_cCancelButton.UseVisualStyleBackColor = true;
            // 
            // ChooseRemoteFileDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_cCancelButton;
            this.ClientSize = new System.Drawing.Size(440, 295);
            this.Controls.Add(this.m_cCancelButton);
            this.Controls.Add(this.m_cDeleteButton);
            this.Controls.Add(this.m_cOKButton);
            this.Controls.Add(this.m_cRunOnStartup);
            this.Controls.Add(this.m_cFileList);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChooseRemoteFileDlg";
            this.Text = "Choose Remote File";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
