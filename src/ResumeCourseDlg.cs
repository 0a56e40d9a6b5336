/*
 * A two-button question form built in code. The constructor keeps the AMOS object and may replace
 * the question text. Each click handler sets DialogResult before closing, so ShowDialog returns
 * Yes or No.
 */
using System;
using System.Windows.Forms;

namespace BoatCaptainMap
{
    /// <summary>
    /// Asks whether the boat should resume its course. Yes calls AMOS.ResumeCourse and reports a
    /// failure; the dialog's result only tells whether the user answered.
    /// </summary>
    public class ResumeCourseDlg : Form
    {
        private AMOS m_pAMOS;

        /// <summary>
        /// bScriptLoaded: a script was just loaded on the boat, so the question names it.
        /// </summary>
        public ResumeCourseDlg(bool bScriptLoaded, AMOS pAMOS)
        {
            m_pAMOS = pAMOS;
            InitializeComponent();
            // This runs after InitializeComponent, so the designer's default question is
            // overwritten rather than the other way round.
            if (bScriptLoaded)
            {
                m_cQuestion.Text = "The script was loaded. Resume the course from where AMOS last left off?";
            }
        }

        private void m_cYesButton_Click(object sender, EventArgs e)
        {
            // A null AMOS gets the same error message as a failed ResumeCourse call. The
            // short-circuit keeps ResumeCourse from being called on null.
            if (m_pAMOS == null || !m_pAMOS.ResumeCourse())
            {
                MessageBox.Show("Error, unable to resume the course on AMOS.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            DialogResult = DialogResult.Yes;
            Close();
        }

        private void m_cNoButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.No;
            Close();
        }

        private System.Windows.Forms.Label m_cQuestion;
        private System.Windows.Forms.Button m_cYesButton;
        private System.Windows.Forms.Button m_cNoButton;

        private void InitializeComponent()
        {
            this.m_cQuestion = new System.Windows.Forms.Label();
            this.m_cYesButton = new System.Windows.Forms.Button();
            this.m_cNoButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_cQuestion
            // 
            this.m_cQuestion.Location = new System.Drawing.Point(20, 20);
            this.m_cQuestion.Name = "m_cQuestion";
            this.m_cQuestion.Size = new System.Drawing.Size(380, 40);
            this.m_cQuestion.TabIndex = 0;
            this.m_cQuestion.Text = "Resume the course from where AMOS last left off?";
            // 
            // m_cYesButton
            // 
            this.m_cYesButton.Location = new System.Drawing.Point(120, 70);
            this.m_cYesButton.Name = "m_cYesButton";
            this.m_cYesButton.Size = new System.Drawing.Size(75, 23);
            this.m_cYesButton.TabIndex = 1;
            this.m_cYesButton.Text = "Yes";
            this.m_cYesButton.UseVisualStyleBackColor = true;
            this.m_cYesButton.Click += new System.EventHandler(this.m_cYesButton_Click);
            // 
            // m_cNoButton
            // 
            this.m_cNoButton.Location = new System.Drawing.Point(220, 70);
            this.m_cNoButton.Name = "m_cNoButton";
            this.m_cNoButton.Size = new System.Drawing.Size(75, 23);
            this.m_cNoButton.TabIndex = 2;
            this.m_cNoButton.Text = "No";
            this.m_cNoButton.UseVisualStyleBackColor = true;
            this.m_cNoButton.Click += new System.EventHandler(this.m_cNoButton_Click);
            // 
            // ResumeCourseDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(420, 110);
            this.Controls.Add(this.m_cNoButton);
            this.Controls.Add(this.m_cYesButton);
            this.Controls.Add(this.m_cQuestion);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ResumeCourseDlg";
            this.Text = "Resume Course";
            this.ResumeLayout(false);
        }
    }
}
