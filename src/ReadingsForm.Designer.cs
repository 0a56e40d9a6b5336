namespace BoatCaptainMap
{
    partial class ReadingsForm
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
            this.m_cReadingsDataGridView = new System.Windows.Forms.DataGridView();
            this.m_cExportButton = new System.Windows.Forms.Button();
            this.m_cCloseButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.m_cReadingsDataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // m_cReadingsDataGridView
            // 
            this.m_cReadingsDataGridView.AllowUserToAddRows = false;
            this.m_cReadingsDataGridView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_cReadingsDataGridView.Location = new System.Drawing.Point(12, 12);
            this.m_cReadingsDataGridView.Name = "m_cReadingsDataGridView";
            this.m_cReadingsDataGridView.ReadOnly = true;
            this.m_cReadingsDataGridView.Size = new System.Drawing.Size(760, 380);
            this.m_cReadingsDataGridView.TabIndex = 0;
            // 
            // m_cExportButton
            // 
            this.m_cExportButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_cExportButton.Location = new System.Drawing.Point(12, 405);
            this.m_cExportButton.Name = "m_cExportButton";
            this.m_cExportButton.Size = new System.Drawing.Size(120, 23);
            this.m_cExportButton.TabIndex = 1;
            this.m_cExportButton.Text = "Export to Clipboard";
            this.m_cExportButton.UseVisualStyleBackColor = true;
            this.m_cExportButton.Click += new System.EventHandler(this.m_cExportButton_Click);
            // 
            // m_cCloseButton
            // 
            this.m_cCloseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_cCloseButton.Location = new System.Drawing.Point(697, 405);
            this.m_cCloseButton.Name = "m_cCloseButton";
            this.m_cCloseButton.Size = new System.Drawing.Size(75, 23);
            this.m_cCloseButton.TabIndex = 2;
            this.m_cCloseButton.Text = "Close";
            this.m_cCloseButton.UseVisualStyleBackColor = true;
            this.m_cCloseButton.Click += new System.EventHandler(this.m_cCloseButton_Click);
            // 
            // ReadingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 440);
            this.Controls.Add(this.m_cCloseButton);
            this.Controls.Add(this.m_cExportButton);
            this.Controls.Add(this.m_cReadingsDataGridView);
            this.Name = "ReadingsForm";
            this.Text = "Readings";
            this.Load += new System.EventHandler(this.ReadingsForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.m_cReadingsDataGridView)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView m_cReadingsDataGridView;
        private System.Windows.Forms.Button m_cExportButton;
        private System.Windows.Forms.Button m_cCloseButton;
    }
}
