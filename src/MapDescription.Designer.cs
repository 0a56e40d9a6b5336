using System;

namespace BoatCaptainMap
{
    partial class MapDescription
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MapDescription));
            this.label1 = new System.Windows.Forms.Label();
            this.m_cMapName = new System.Windows.Forms.TextBox();
            this.m_cDescription = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.m_cTags = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.m_cOKButton = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.m_cCancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(71, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Name of Map";
            // 
            // m_cMapName
            // 
            this.m_cMapName.Location = new System.Drawing.Point(16, 29);
            this.m_cMapName.Name = "m_cMapName";
            this.m_cMapName.Size = new System.Drawing.Size(376, 20);
            this.m_cMapName.TabIndex = 1;
            this.toolTip1.SetToolTip(this.m_cMapName, "Enter the name or title of the web map.");
            // 
            // m_cDescription
            // 
            this.m_cDescription.Location = new System.Drawing.Point(16, 81);
            this.m_cDescription.Name = "m_cDescription";
            this.m_cDescription.Size = new System.Drawing.Size(376, 20);
            this.m_cDescription.TabIndex = 3;
            this.toolTip1.SetToolTip(this.m_cDescription, "A brief description of the map and its contents.");
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(13, 65);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(96, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Description of Map";
            // 
            // m_cTags
            // 
            this.m_cTags.Location = new System.Drawing.Point(16, 138);
            this.m_cTags.Name = "m_cTags";
            this.m_cTags.Size = new System.Drawing.Size(376, 20);
            this.m_cTags.TabIndex = 5;
            this.toolTip1.SetToolTip(this.m_cTags, "Enter comma-separated tags to describe the web map and make it easier to find.");
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(13, 122);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(314, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Tags (Optional - separate any tag words or phrases with commas)";
            // 
            // m_cOKButton
            // 
            this.m_cOKButton.Location = new System.Drawing.Point(115, 181);
            this.m_cOKButton.Name = "m_cOKButton";
            this.m_cOKButton.Size = new System.Drawing.Size(75, 23);
            this.m_cOKButton.TabIndex = 6;
            this.m_cOKButton.Text = "OK";
            this.m_cOKButton.UseVisualStyleBackColor = true;
            this.m_cOKButton.Click += new System.EventHandler(this.m_cOKButton_Click);
            // 
            // m_cCancelButton
            // 
            this.m_cCancelButton.Location = new System.Drawing.Point(210, 181);
            this.m_cCancelButton.Name = "m_cCancelButton";
            this.m_cCancelButton.Size = new System.Drawing.Size(75, 23);
            this.m_cCancelButton.TabIndex = 7;
            this.m_cCancelButton.Text = "Cancel";
            this.m_cCancelButton.UseVisualStyleBackColor = true;
            this.m_cCancelButton.Click += new System.EventHandler(this.m_cCancelButton_Click);
            // 
            // MapDescription
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(404, 216);
            this.Controls.Add(this.m_cCancelButton);
            this.Controls.Add(this.m_cOKButton);
            this.Controls.Add(this.m_cTags);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.m_cDescription);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.m_cMapName);
            this.Controls.Add(this.label1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MapDescription";
            this.Text = "Save Map";
            this.Load += new System.EventHandler(this.MapDescription_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox m_cMapName;
        private System.Windows.Forms.TextBox m_cDescription;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox m_cTags;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button m_cOKButton;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button m_cCancelButton;
    }
}
