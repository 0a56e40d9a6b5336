/*
 * Edits the interpolation grid settings in a modal WinForms dialog. The constructor puts the
 * caller's current point counts into the text boxes. Browse picks an output file and ticks the
 * save box. OK checks the counts and copies them, together with the save choice and the file name,
 * into the public fields. Nothing is copied if the user cancels.
 */
using System;
using System.Windows.Forms;

namespace BoatCaptainMap
{
    /// <summary>
    /// Edits the interpolation grid size and, optionally, a file the interpolated data is written
    /// to. The caller reads the public fields when m_bSettingsSaved is true.
    /// </summary>
    public class InterpolatedSettingsDlg : Form
    {
        /// <summary>
        /// Becomes true only after OK passes validation.
        /// </summary>
        public bool m_bSettingsSaved;
        public int m_nNumEWPts;
        public int m_nNumNSPts;
        public bool m_bSaveInterpData;
        public string m_sInterpDataFilename;

        public InterpolatedSettingsDlg(int nNumEast, int nNumNorth)
        {
            m_bSettingsSaved = false;
            // The fields start with the values passed in, so after Cancel a caller still reads the
            // original counts.
            m_nNumEWPts = nNumEast;
            m_nNumNSPts = nNumNorth;
            m_bSaveInterpData = false;
            m_sInterpDataFilename = "";
            InitializeComponent();
            // "{0:D}" writes the integer as plain digits, so 50 becomes "50".
            m_cNumEWPts.Text = string.Format("{0:D}", nNumEast);
            m_cNumNSPts.Text = string.Format("{0:D}", nNumNorth);
        }

        private void m_cBrowse_Click(object sender, EventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Title = "Save interpolated data file";
            sfd.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                m_cInterpDataFilename.Text = sfd.FileName;
                // Choosing a file implies the user wants to save to it, so the box is ticked.
                m_cSaveInterpData.Checked = true;
            }
        }

        private void m_cOKButton_Click(object sender, EventArgs e)
        {
            int nNumEW, nNumNS;
            // Both counts must parse as int and be at least 1. For example, "0", "-3" and "12.5"
            // are all rejected, and the dialog then stays open with the fields unchanged.
            if (!int.TryParse(m_cNumEWPts.Text, out nNumEW) || !int.TryParse(m_cNumNSPts.Text, out nNumNS)
                || nNumEW <= 0 || nNumNS <= 0)
            {
                MessageBox.Show("Error, the number of grid points must be a positive whole number.", "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            m_nNumEWPts = nNumEW;
            m_nNumNSPts = nNumNS;
            m_bSaveInterpData = m_cSaveInterpData.Checked;
            // Leading and trailing spaces are dropped from a typed path.
            m_sInterpDataFilename = m_cInterpDataFilename.Text.Trim();
            m_bSettingsSaved = true;
            DialogResult = DialogResult.OK;
            Close();
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox m_cNumEWPts;
        private System.Windows.Forms.TextBox m_cNumNSPts;
        private System.Windows.Forms.CheckBox m_cSaveInterpData;
        private System.Windows.Forms.TextBox m_cInterpDataFilename;
        private System.Windows.Forms.Button m_cBrowse;
        private System.Windows.Forms.Button m_cOKButton;
        private System.Windows.Forms.Button m_cCancelButton;

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.m_cNumEWPts = new System.Windows.Forms.TextBox();
            this.m_cNumNSPts = new System.Windows.Forms.TextBox();
            this.m_cSaveInterpData = new System.Windows.Forms.CheckBox();
            this.m_cInterpDataFilename = new System.Windows.Forms.TextBox();
            this.m_cBrowse = new System.Windows.Forms.Button();
            this.m_cOKButton = new System.Windows.Forms.Button();
            this.m_cCancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(20, 23);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(150, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Grid points east-west:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(20, 53);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(150, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Grid points north-south:";
            // 
            // m_cNumEWPts
            // 
            this.m_cNumEWPts.Location = new System.Drawing.Point(180, 20);
            this.m_cNumEWPts.Name = "m_cNumEWPts";
            this.m_cNumEWPts.Size = new System.Drawing.Size(80, 20);
            this.m_cNumEWPts.TabIndex = 1;
            // 
            // m_cNumNSPts
            // 
            this.m_cNumNSPts.Location = new System.Drawing.Point(180, 50);
            this.m_cNumNSPts.Name = "m_cNumNSPts";
            this.m_cNumNSPts.Size = new System.Drawing.Size(80, 20);
            this.m_cNumNSPts.TabIndex = 3;
            // 
            // m_cSaveInterpData
            // 
            this.m_cSaveInterpData.AutoSize = true;
            this.m_cSaveInterpData.Location = new System.Drawing.Point(20, 85);
            this.m_cSaveInterpData.Name = "m_cSaveInterpData";
            this.m_cSaveInterpData.Size = new System.Drawing.Size(180, 17);
            this.m_cSaveInterpData.TabIndex = 4;
            this.m_cSaveInterpData.Text = "Save interpolated data to file:";
            this.m_cSaveInterpData.UseVisualStyleBackColor = true;
            // 
            // m_cInterpDataFilename
            // 
            this.m_cInterpDataFilename.Location = new System.Drawing.Point(20, 110);
            this.m_cInterpDataFilename.Name = "m_cInterpDataFilename";
            this.m_cInterpDataFilename.Size = new System.Drawing.Size(300, 20);
            this.m_cInterpDataFilename.TabIndex = 5;
            // 
            // m_cBrowse
            // 
            this.m_cBrowse.Location = new System.Drawing.Point(330, 108);
            this.m_cBrowse.Name = "m_cBrowse";
            this.m_cBrowse.Size = new System.Drawing.Size(75, 23);
            this.m_cBrowse.TabIndex = 6;
            this.m_cBrowse.Text = "Browse";
            this.m_cBrowse.UseVisualStyleBackColor = true;
            this.m_cBrowse.Click += new System.EventHandler(this.m_cBrowse_Click);
            // 
            // m_cOKButton
            // 
            this.m_cOKButton.Location = new System.Drawing.Point(120, 145);
            this.m_cOKButton.Name = "m_cOKButton";
            this.m_cOKButton.Size = new System.Drawing.Size(75, 23);
            this.m_cOKButton.TabIndex = 7;
            this.m_cOKButton.Text = "OK";
            this.m_cOKButton.UseVisualStyleBackColor = true;
            this.m_cOKButton.Click += new System.EventHandler(this.m_cOKButton_Click);
            // 
            // m_cCancelButton
            // 
            this.m_cCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_cCancelButton.Location = new System.Drawing.Point(220, 145);
            this.m_cCancelButton.Name = "m_cCancelButton";
            this.m_cCancelButton.Size = new System.Drawing.Size(75, 23);
            this.m_cCancelButton.TabIndex = 8;
            this.m_cCancelButton.Text = "Cancel";
            this.m_cCancelButton.UseVisualStyleBackColor = true;
            // 
            // InterpolatedSettingsDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_cCancelButton;
            this.ClientSize = new System.Drawing.Size(425, 180);
            this.Controls.Add(this.m_cCancelButton);
            this.Controls.Add(this.m_cOKButton);
            this.Controls.Add(this.m_cBrowse);
            this.Controls.Add(this.m_cInterpDataFilename);
            this.Controls.Add(this.m_cSaveInterpData);
            this.Controls.Add(this.m_cNumNSPts);
            this.Controls.Add(this.m_cNumEWPts);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InterpolatedSettingsDlg";
            this.Text = "Interpolation Settings";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
