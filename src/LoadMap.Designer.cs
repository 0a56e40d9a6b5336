using System;

namespace BoatCaptainMap
{
    partial class LoadMap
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
            if (disposing && (components != null)) {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoadMap));
            this.m_cPreviouslySaved = new System.Windows.Forms.ListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.m_cFilenameLabel = new System.Windows.Forms.Label();
            this.m_cMapURL = new System.Windows.Forms.TextBox();
            this.m_cLoadButton = new System.Windows.Forms.Button();
            this.m_cBrowse = new System.Windows.Forms.Button();
            this.m_cFileMapRadio = new System.Windows.Forms.RadioButton();
            this.m_cWebMapRadio = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // m_cPreviouslySaved
            // 
            this.m_cPreviouslySaved.FormattingEnabled = true;
            this.m_cPreviouslySaved.Location = new System.Drawing.Point(21, 59);
            this.m_cPreviouslySaved.Name = "m_cPreviouslySaved";
            this.m_cPreviouslySaved.Size = new System.Drawing.Size(521, 95);
            this.m_cPreviouslySaved.TabIndex = 0;
            this.m_cPreviouslySaved.SelectedIndexChanged += new System.EventHandler(this.m_cPreviouslySaved_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(18, 33);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(184, 20);
            this.label1.TabIndex = 1;
            this.label1.Text = "Recently saved maps:";
            // 
            // m_cFilenameLabel
            // 
            this.m_cFilenameLabel.AutoSize = true;
            this.m_cFilenameLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_cFilenameLabel.Location = new System.Drawing.Point(18, 244);
            this.m_cFilenameLabel.Name = "m_cFilenameLabel";
            this.m_cFilenameLabel.Size = new System.Drawing.Size(89, 20);
            this.m_cFilenameLabel.TabIndex = 2;
            this.m_cFilenameLabel.Text = "Map URL:";
            // 
            // m_cMapURL
            // 
            this.m_cMapURL.Location = new System.Drawing.Point(114, 243);
            this.m_cMapURL.Name = "m_cMapURL";
            this.m_cMapURL.Size = new System.Drawing.Size(428, 20);
            this.m_cMapURL.TabIndex = 3;
            // 
            // m_cLoadButton
            // 
            this.m_cLoadButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_cLoadButton.Location = new System.Drawing.Point(255, 291);
            this.m_cLoadButton.Name = "m_cLoadButton";
            this.m_cLoadButton.Size = new System.Drawing.Size(115, 52);
            this.m_cLoadButton.TabIndex = 4;
            this.m_cLoadButton.Text = "Load";
            this.m_cLoadButton.UseVisualStyleBackColor = true;
            this.m_cLoadButton.Click += new System.EventHandler(this.m_cLoadButton_Click);
            // 
            // m_cBrowse
            // 
            this.m_cBrowse.Location = new System.Drawing.Point(548, 241);
            this.m_cBrowse.Name = "m_cBrowse";
            this.m_cBrowse.Size = new System.Drawing.Size(75, 23);
            this.m_cBrowse.TabIndex = 5;
            this.m_cBrowse.Text = "Browse";
            this.m_cBrowse.UseVisualStyleBackColor = true;
            this.m_cBrowse.Click += new System.EventHandler(this.m_cBrowse_Click);
            // 
            // m_cFileMapRadio
            // 
            this.m_cFileMapRadio.AutoSize = true;
            this.m_cFileMapRadio.Location = new System.Drawing.Point(22, 171);
            this.m_cFileMapRadio.Name = "m_cFileMapRadio";
            this.m_cFileMapRadio.Size = new System.Drawing.Size(109, 17);
            this.m_cFileMapRadio.TabIndex = 6;
            this.m_cFileMapRadio.TabStop = true;
            this.m_cFileMapRadio.Text = "File / Course Map";
            this.m_cFileMapRadio.UseVisualStyleBackColor = true;
            this.m_cFileMapRadio.CheckedChanged += new System.EventHandler(this.m_cFileMapRadio_CheckedChanged);
            // 
            // m_cWebMapRadio
            // 
            this.m_cWebMapRadio.AutoSize = true;
            this.m_cWebMapRadio.Location = new System.Drawing.Point(22, 194);
            this.m_cWebMapRadio.Name = "m_cWebMapRadio";
            this.m_cWebMapRadio.Size = new System.Drawing.Size(72, 17);
            this.m_cWebMapRadio.TabIndex = 7;
            this.m_cWebMapRadio.TabStop = true;
            this.m_cWebMapRadio.Text = "Web Map";
            this.m_cWebMapRadio.UseVisualStyleBackColor = true;
            this.m_cWebMapRadio.CheckedChanged += new System.EventHandler(this.m_cWebMapRadio_CheckedChanged);
            // 
            // LoadMap
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(644, 355);
            this.Controls.Add(this.m_cWebMapRadio);
            this.Controls.Add(this.m_cFileMapRadio);
            this.Controls.Add(this.m_cBrowse);
            this.Controls.Add(this.m_cLoadButton);
            this.Controls.Add(this.m_cMapURL);
            this.Controls.Add(this.m_cFilenameLabel);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.m_cPreviouslySaved);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "LoadMap";
            this.Text = "Select Map";
            this.Load += new System.EventHandler(this.LoadMap_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
