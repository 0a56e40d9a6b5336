namespace BoatCaptainMap
{
    partial class UpdateAMOSSoftwareDlg
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateAMOSSoftwareDlg));
            this.label1 = new System.Windows.Forms.Label();
            this.m_cPortNumberLabel = new System.Windows.Forms.Label();
            this.m_cPortNumber = new System.Windows.Forms.TextBox();
            this.m_cIPAddress = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.m_cUpdateFilename = new System.Windows.Forms.TextBox();
            this.m_cBrowseButton = new System.Windows.Forms.Button();
            this.m_cProgress = new System.Windows.Forms.ProgressBar();
            this.m_cProgressStatus = new System.Windows.Forms.Label();
            this.m_cDoUpdateButton = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.m_cAMOSUsername = new System.Windows.Forms.TextBox();
            this.m_cAMOSPassword = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.m_cViewPassword = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point( 10, 18 );
            this.label1.Margin = new System.Windows.Forms.Padding( 2, 0, 2, 0 );
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size( 92, 13 );
            this.label1.TabIndex = 0;
            this.label1.Text = "AMOS IP Address";
            // 
            // m_cPortNumberLabel
            // 
            this.m_cPortNumberLabel.AutoSize = true;
            this.m_cPortNumberLabel.Location = new System.Drawing.Point( 228, 15 );
            this.m_cPortNumberLabel.Name = "m_cPortNumberLabel";
            this.m_cPortNumberLabel.Size = new System.Drawing.Size( 174, 13 );
            this.m_cPortNumberLabel.TabIndex = 13;
            this.m_cPortNumberLabel.Text = "Port Number (for SSH, default = 22)";
            // 
            // m_cPortNumber
            // 
            this.m_cPortNumber.Location = new System.Drawing.Point( 229, 34 );
            this.m_cPortNumber.Name = "m_cPortNumber";
            this.m_cPortNumber.Size = new System.Drawing.Size( 76, 20 );
            this.m_cPortNumber.TabIndex = 12;
            // 
            // m_cIPAddress
            // 
            this.m_cIPAddress.Location = new System.Drawing.Point( 10, 34 );
            this.m_cIPAddress.Name = "m_cIPAddress";
            this.m_cIPAddress.Size = new System.Drawing.Size( 207, 20 );
            this.m_cIPAddress.TabIndex = 11;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point( 12, 90 );
            this.label2.Margin = new System.Windows.Forms.Padding( 2, 0, 2, 0 );
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size( 87, 13 );
            this.label2.TabIndex = 14;
            this.label2.Text = "Update Filename";
            // 
            // m_cUpdateFilename
            // 
            this.m_cUpdateFilename.Location = new System.Drawing.Point( 10, 106 );
            this.m_cUpdateFilename.Name = "m_cUpdateFilename";
            this.m_cUpdateFilename.Size = new System.Drawing.Size( 474, 20 );
            this.m_cUpdateFilename.TabIndex = 15;
            // 
            // m_cBrowseButton
            // 
            this.m_cBrowseButton.Location = new System.Drawing.Point( 506, 106 );
            this.m_cBrowseButton.Margin = new System.Windows.Forms.Padding( 2 );
            this.m_cBrowseButton.Name = "m_cBrowseButton";
            this.m_cBrowseButton.Size = new System.Drawing.Size( 62, 19 );
            this.m_cBrowseButton.TabIndex = 16;
            this.m_cBrowseButton.Text = "Browse";
            this.m_cBrowseButton.UseVisualStyleBackColor = true;
            this.m_cBrowseButton.Click += new System.EventHandler( this.m_cBrowseButton_Click );
            // 
            // m_cProgress
            // 
            this.m_cProgress.Location = new System.Drawing.Point( 9, 269 );
            this.m_cProgress.Margin = new System.Windows.Forms.Padding( 2 );
            this.m_cProgress.Name = "m_cProgress";
            this.m_cProgress.Size = new System.Drawing.Size( 190, 19 );
            this.m_cProgress.TabIndex = 17;
            this.m_cProgress.Visible = false;
            // 
            // m_cProgressStatus
            // 
            this.m_cProgressStatus.AutoSize = true;
            this.m_cProgressStatus.Location = new System.Drawing.Point( 9, 293 );
            this.m_cProgressStatus.Margin = new System.Windows.Forms.Padding( 2, 0, 2, 0 );
            this.m_cProgressStatus.Name = "m_cProgressStatus";
            this.m_cProgressStatus.Size = new System.Drawing.Size( 547, 13 );
            this.m_cProgressStatus.TabIndex = 18;
            this.m_cProgressStatus.Text = "Progress status                                                                      " +
    "                                                                      ";
            this.m_cProgressStatus.Visible = false;
            // 
            // m_cDoUpdateButton
            // 
            this.m_cDoUpdateButton.Location = new System.Drawing.Point( 247, 312 );
            this.m_cDoUpdateButton.Margin = new System.Windows.Forms.Padding( 2 );
            this.m_cDoUpdateButton.Name = "m_cDoUpdateButton";
            this.m_cDoUpdateButton.Size = new System.Drawing.Size( 86, 19 );
            this.m_cDoUpdateButton.TabIndex = 19;
            this.m_cDoUpdateButton.Text = "Do Update";
            this.m_cDoUpdateButton.UseVisualStyleBackColor = true;
            this.m_cDoUpdateButton.Click += new System.EventHandler( this.m_cDoUpdateButton_Click );
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point( 12, 156 );
            this.label3.Margin = new System.Windows.Forms.Padding( 2, 0, 2, 0 );
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size( 89, 13 );
            this.label3.TabIndex = 20;
            this.label3.Text = "AMOS Username";
            // 
            // m_cAMOSUsername
            // 
            this.m_cAMOSUsername.Location = new System.Drawing.Point( 10, 172 );
            this.m_cAMOSUsername.Name = "m_cAMOSUsername";
            this.m_cAMOSUsername.Size = new System.Drawing.Size( 118, 20 );
            this.m_cAMOSUsername.TabIndex = 21;
            // 
            // m_cAMOSPassword
            // 
            this.m_cAMOSPassword.Location = new System.Drawing.Point( 10, 231 );
            this.m_cAMOSPassword.Name = "m_cAMOSPassword";
            this.m_cAMOSPassword.PasswordChar = '*';
            this.m_cAMOSPassword.Size = new System.Drawing.Size( 118, 20 );
            this.m_cAMOSPassword.TabIndex = 23;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point( 12, 214 );
            this.label4.Margin = new System.Windows.Forms.Padding( 2, 0, 2, 0 );
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size( 87, 13 );
            this.label4.TabIndex = 22;
            this.label4.Text = "AMOS Password";
            // 
            // m_cViewPassword
            // 
            this.m_cViewPassword.AutoSize = true;
            this.m_cViewPassword.Location = new System.Drawing.Point( 148, 231 );
            this.m_cViewPassword.Margin = new System.Windows.Forms.Padding( 2 );
            this.m_cViewPassword.Name = "m_cViewPassword";
            this.m_cViewPassword.Size = new System.Drawing.Size( 98, 17 );
            this.m_cViewPassword.TabIndex = 24;
            this.m_cViewPassword.Text = "View Password";
            this.m_cViewPassword.UseVisualStyleBackColor = true;
            this.m_cViewPassword.CheckedChanged += new System.EventHandler( this.m_cViewPassword_CheckedChanged );
            // 
            // UpdateAMOSSoftwareDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size( 604, 342 );
            this.Controls.Add( this.m_cViewPassword );
            this.Controls.Add( this.m_cAMOSPassword );
            this.Controls.Add( this.label4 );
            this.Controls.Add( this.m_cAMOSUsername );
            this.Controls.Add( this.label3 );
            this.Controls.Add( this.m_cDoUpdateButton );
            this.Controls.Add( this.m_cProgressStatus );
            this.Controls.Add( this.m_cProgress );
            this.Controls.Add( this.m_cBrowseButton );
            this.Controls.Add( this.m_cUpdateFilename );
            this.Controls.Add( this.label2 );
            this.Controls.Add( this.m_cPortNumberLabel );
            this.Controls.Add( this.m_cPortNumber );
            this.Controls.Add( this.m_cIPAddress );
            this.Controls.Add( this.label1 );
            this.Icon = ( (System.Drawing.Icon)( resources.GetObject( "$this.Icon" ) ) );
            this.Margin = new System.Windows.Forms.Padding( 2 );
            this.Name = "UpdateAMOSSoftwareDlg";
            this.Text = "Update AMOS Software";
            this.Load += new System.EventHandler( this.UpdateAMOSSoftwareDlg_Load );
            this.ResumeLayout( false );
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label m_cPortNumberLabel;
        private System.Windows.Forms.TextBox m_cPortNumber;
        private System.Windows.Forms.TextBox m_cIPAddress;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox m_cUpdateFilename;
        private System.Windows.Forms.Button m_cBrowseButton;
        private System.Windows.Forms.ProgressBar m_cProgress;
        private System.Windows.Forms.Label m_cProgressStatus;
        private System.Windows.Forms.Button m_cDoUpdateButton;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox m_cAMOSUsername;
        private System.Windows.Forms.TextBox m_cAMOSPassword;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox m_cViewPassword;

        private static string TMP_UPDATE_FOLDER = "tmp_update_folder";
        private static string DEFAULT_COMMANDLINE_PARAMS = "/dev/ttyUSBPort1";

        private string m_sNetworkAddr;
        private string m_sUserName;
        private string m_sPassword;
        private string m_sUpdateFile;
        private int m_nPortNumber;

        private AMOS m_pAMOS;
        private MainWindow m_pMainWnd;
    }
}
