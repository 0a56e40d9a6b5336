/*
 * A confirmation form that puts the URL given to its constructor into a read-only text box. OK, or
 * Enter through AcceptButton, closes it with DialogResult.OK.
 */
using System;
using System.Windows.Forms;

namespace BoatCaptainMap
{
    /// <summary>
    /// Tells the user the map was saved and shows its URL as text that can be selected and copied.
    /// </summary>
    public class MapSavedOK : Form
    {
        public MapSavedOK(string sURL)
        {
            InitializeComponent();
            // This must follow InitializeComponent, which is what creates the text box.
            m_cMapURL.Text = sURL;
        }

        private void m_cOKButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox m_cMapURL;
        private System.Windows.Forms.Button m_cOKButton;

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.m_cMapURL = new System.Windows.Forms.TextBox();
            this.m_cOKButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(20, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(260, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "The map was saved. It can be opened from this URL:";
            // 
            // m_cMapURL
            // 
            this.m_cMapURL.Location = new System.Drawing.Point(20, 45);
            this.m_cMapURL.Name = "m_cMapURL";
            this.m_cMapURL.ReadOnly = true;
            this.m_cMapURL.Size = new System.Drawing.Size(480, 20);
            this.m_cMapURL.TabIndex = 1;
            // 
            // m_cOKButton
            // 
            this.m_cOKButton.Location = new System.Drawing.Point(222, 80);
            this.m_cOKButton.Name = "m_cOKButton";
            this.m_cOKButton.Size = new System.Drawing.Size(75, 23);
            this.m_cOKButton.TabIndex = 2;
            this.m_cOKButton.Text = "OK";
            this.m_cOKButton.UseVisualStyleBackColor = true;
            this.m_cOKButton.Click += new System.EventHandler(this.m_cOKButton_Click);
            // 
            // MapSavedOK
            // 
            this.AcceptButton = this.m_cOKButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(520, 115);
            this.Controls.Add(this.m_cOKButton);
            this.Controls.Add(this.m_cMapURL);
            this.Controls.Add(this.label1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MapSavedOK";
            this.Text = "Map Saved";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
