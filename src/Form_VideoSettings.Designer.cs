namespace BoatCaptainMap
{
    partial class Form_VideoSettings
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox m_cVideoFilenamePrefix;
        private System.Windows.Forms.Label m_cVid1Label;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox m_cVid1Duration;
        private System.Windows.Forms.Label m_cUnitsLabel;
        private System.Windows.Forms.Button m_cOKButton;
        private System.Windows.Forms.ToolTip toolTip1;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_VideoSettings));
            this.label1 = new System.Windows.Forms.Label();
            this.m_cVideoFilenamePrefix = new System.Windows.Forms.TextBox();
            this.m_cVid1Label = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.m_cVid1Duration = new System.Windows.Forms.TextBox();
            this.m_cUnitsLabel = new System.Windows.Forms.Label();
            this.m_cOKButton = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(136, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "Video filename prefix:";
            // 
            // m_cVideoFilenamePrefix
            // 
            this.m_cVideoFilenamePrefix.Location = new System.Drawing.Point(171, 10);
            this.m_cVideoFilenamePrefix.Name = "m_cVideoFilenamePrefix";
            this.m_cVideoFilenamePrefix.Size = new System.Drawing.Size(201, 22);
            this.m_cVideoFilenamePrefix.TabIndex = 1;
            // 
            // m_cVid1Label
            // 
            this.m_cVid1Label.AutoSize = true;
            this.m_cVid1Label.Location = new System.Drawing.Point(16, 79);
            this.m_cVid1Label.Name = "m_cVid1Label";
            this.m_cVid1Label.Size = new System.Drawing.Size(197, 16);
            this.m_cVid1Label.TabIndex = 2;
            this.m_cVid1Label.Text = "Video #1, ##.######, ##.######: ";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(294, 53);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(58, 16);
            this.label3.TabIndex = 3;
            this.label3.Text = "Duration";
            // 
            // m_cVid1Duration
            // 
            this.m_cVid1Duration.Location = new System.Drawing.Point(297, 75);
            this.m_cVid1Duration.Name = "m_cVid1Duration";
            this.m_cVid1Duration.Size = new System.Drawing.Size(100, 22);
            this.m_cVid1Duration.TabIndex = 4;
            this.toolTip1.SetToolTip(this.m_cVid1Duration, "The duration of the video in seconds.");
            // 
            // m_cUnitsLabel
            // 
            this.m_cUnitsLabel.AutoSize = true;
            this.m_cUnitsLabel.Location = new System.Drawing.Point(415, 80);
            this.m_cUnitsLabel.Name = "m_cUnitsLabel";
            this.m_cUnitsLabel.Size = new System.Drawing.Size(30, 16);
            this.m_cUnitsLabel.TabIndex = 5;
            this.m_cUnitsLabel.Text = "sec";
            // 
            // m_cOKButton
            // 
            this.m_cOKButton.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_cOKButton.Location = new System.Drawing.Point(242, 218);
            this.m_cOKButton.Name = "m_cOKButton";
            this.m_cOKButton.Size = new System.Drawing.Size(75, 23);
            this.m_cOKButton.TabIndex = 6;
            this.m_cOKButton.Text = "OK";
            this.m_cOKButton.UseVisualStyleBackColor = true;
            this.m_cOKButton.Click += new System.EventHandler(this.m_cOKButton_Click);
            // 
            // Form_VideoSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(577, 253);
            this.Controls.Add(this.m_cOKButton);
            this.Controls.Add(this.m_cUnitsLabel);
            this.Controls.Add(this.m_cVid1Duration);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.m_cVid1Label);
            this.Controls.Add(this.m_cVideoFilenamePrefix);
            this.Controls.Add(this.label1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Form_VideoSettings";
            this.Text = "Video Settings";
            this.Load += new System.EventHandler(this.Form_VideoSettings_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
