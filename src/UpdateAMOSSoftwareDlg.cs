/*
 * Runs the dialog that pushes a software update to a remote AMOS unit. On load, connection
 * settings and the last update file are read from AMOS.txt in the application folder and shown in
 * the text boxes. When the update is started, the settings are checked and saved back to the same
 * file, the zip is unpacked into a temporary folder and checked, and the remote program is
 * stopped. The packaged files are then uploaded over SFTP, and the build commands run over SSH.
 * The m_s and m_n fields hold the last values read from or checked against the controls, and
 * SetProgress reports each stage.
 */
using System.Windows.Forms;

namespace BoatCaptainMap
{
    public partial class UpdateAMOSSoftwareDlg : Form
    {
        /// <summary>
        /// Stores the AMOS link and the main window, and seeds the settings fields with AMOS
        /// defaults. The update file has no default and starts empty. The text boxes are filled
        /// later by the Load handler, not here.
        /// </summary>
        public UpdateAMOSSoftwareDlg( AMOS pAMOS, MainWindow pMainWnd )
        {
            m_pAMOS = pAMOS;
            m_pMainWnd = pMainWnd;

            m_sUpdateFile = "";
            m_sNetworkAddr = AMOS.DEFAULT_IP_ADDRESS;
            m_sUserName = AMOS.DEFAULT_AMOS_USERNAME;
            m_sPassword = AMOS.DEFAULT_AMOS_PASSWORD;
            m_nPortNumber = AMOS.DEFAULT_SSH_PORT;

            InitializeComponent();
        }
        private void UpdateAMOSSoftwareDlg_Load( object sender, System.EventArgs e )
        {
            // The form's controls exist by the time Load fires, so they can be filled here.
            GetSettingsFromFile();
        }
        private void GetSettingsFromFile()
        {
            // read in the current preferences
            string sAppDirectory = System.AppDomain.CurrentDomain.BaseDirectory;
            // BaseDirectory normally ends with a path separator, so the name is simply appended to
            // it.
            string sFilename = string.Format( "{0}AMOS.txt", sAppDirectory );

            ManagedFiledata pData = new ManagedFiledata( sFilename );

            // if you don't find the data, it's okay, you will use the default
            m_sNetworkAddr = pData.GetString( "[prefs]", "ip_addr" );
            // Every value read from the file replaces the default set in the constructor. The
            // checks below put the defaults back for values that are missing or not usable.
            m_nPortNumber = pData.GetInteger( "[prefs]", "ssh_port_number" );
            m_sUserName = pData.GetString( "[prefs]", "amos_username" );
            m_sPassword = pData.GetString( "[prefs]", "amos_password" );
            m_sUpdateFile = pData.GetString( "[prefs]", "amos_update_file" );

            // A port of zero or less counts as unset, for example when the key is absent, and
            // falls back to the default SSH port.
            if ( ( m_nPortNumber <= 0 ) )
            {
                m_nPortNumber = AMOS.DEFAULT_SSH_PORT;
            }
            if ( ( m_sNetworkAddr.Length <= 0 ) )
            {
                m_sNetworkAddr = AMOS.DEFAULT_IP_ADDRESS;
            }
            if ( m_sUserName.Length <= 0 )
            {
                m_sUserName = AMOS.DEFAULT_AMOS_USERNAME;
            }
            if ( m_sPassword.Length <= 0 )
            {
                m_sPassword = AMOS.DEFAULT_AMOS_PASSWORD;
            }
            // The port is formatted as text so that it can go in its text box. SaveSettings parses
            // it back from that box.
            string sValue = string.Format( "{0}", m_nPortNumber );

            m_cPortNumber.Text = sValue;
            m_cIPAddress.Text = m_sNetworkAddr;
            m_cAMOSUsername.Text = m_sUserName;
            m_cAMOSPassword.Text = m_sPassword;
            // No default is restored for the update file, so the box stays empty until the user
            // browses or types a path.
            m_cUpdateFilename.Text = m_sUpdateFile;
        }
        private void m_cViewPassword_CheckedChanged( object sender, System.EventArgs e )
        {
            // An asterisk masks the typed characters, while '\0' turns masking off so that the
            // password shows as plain text.
            if ( m_cViewPassword.Checked == false )
            {
                m_cAMOSPassword.PasswordChar = '*';
            }
            else
            {
                m_cAMOSPassword.PasswordChar = '\0';
            }
        }
        /// <summary>
        /// Copies each control into its field, checks it, and passes it to writeData in a fixed
        /// order: IP address, port, username, password, update file. It stops at the first failing
        /// check with a message box and returns false. Values that passed before that point have
        /// already been passed to writeData.
        /// </summary>
        private bool SaveSettings()
        {
            string sAppDirectory = System.AppDomain.CurrentDomain.BaseDirectory;
            string sFilename = string.Format( "{0}AMOS.txt", sAppDirectory );

            // retrieve the network IP address
            m_sNetworkAddr = m_cIPAddress.Text;

            // Only emptiness is checked here; the text is not parsed as an address.
            if ( ( m_sNetworkAddr.Length <= 0 ) )
            {
                System.Windows.Forms.MessageBox.Show( "Error, invalid IP address.", "Error",
                       System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand );
                return ( false );
            }
            // open the file for writing
            ManagedFiledata pData = new ManagedFiledata( sFilename );

            pData.writeData( "[prefs]", "ip_addr", m_sNetworkAddr );

            // retrieve AMOS port number
            string sPortNumber = m_cPortNumber.Text;

            // TryParse sets m_nPortNumber to 0 when parsing fails, so "abc" and "0" both fail
            // here. For example, "2222" parses to 2222 and is saved.
            if ( !int.TryParse( sPortNumber, out m_nPortNumber ) 
                || ( m_nPortNumber <= 0 ) )
            {
                string sError = string.Format( "Error, invalid port number. Should be a positive number, default value is {0}.", AMOS.DEFAULT_SSH_PORT );
                System.Windows.Forms.MessageBox.Show( sError, "Error",
                       System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand );

                return ( false );
            }
            // save the port number 
            pData.writeData( "[prefs]", "ssh_port_number", m_nPortNumber );

            // retrieve AMOS username
            m_sUserName = m_cAMOSUsername.Text;

            if ( ( m_sUserName.Length <= 0 ) )
            {
                System.Windows.Forms.MessageBox.Show( "Error, invalid AMOS username.", "Error",
                       System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand );
                return ( false );
            }
            // save the username
            pData.writeData( "[prefs]", "amos_username", m_sUserName );

            // retrieve AMOS password
            m_sPassword = m_cAMOSPassword.Text;

            if ( ( m_sPassword.Length <= 0 ) )
            {
                System.Windows.Forms.MessageBox.Show( "Error, invalid AMOS password.", "Error",
                       System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand );
                return ( false );
            }
            // save the password
            pData.writeData( "[prefs]", "amos_password", m_sPassword );

            // retrieve the AMOS update filename
            m_sUpdateFile = m_cUpdateFilename.Text;

            // The update file is checked for being non-empty and for its name only. Whether it
            // exists and what it holds are checked later, during extraction and
            // AMOSUpdate.IsValid.
            if ( ( m_sUpdateFile.Length <= 0 ) )
            {
                System.Windows.Forms.MessageBox.Show( "Error, need to speciy an AMOS update file.", "Error",
                       System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand );
                return ( false );
            }
            if ( isAMOSUpdateFile( m_sUpdateFile ) == false )
            {
                string sMessage = string.Format( "Error {0} is not an AMOS update file.", m_sUpdateFile );
                System.Windows.Forms.MessageBox.Show( sMessage, "Error",
                       System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand );
                return ( false );
            }
            // save it 
            pData.writeData( "[prefs]", "amos_update_file", m_sUpdateFile );

            return ( true );
        }

        /// <summary>
        /// Runs the whole update in order: save settings, extract, validate, stop the remote
        /// program, upload over SFTP, then build over SSH. The work runs on the UI thread, so the
        /// dialog stays unresponsive until it ends. Every exit after the wait cursor is set clears
        /// Mouse.OverrideCursor again.
        /// </summary>
        private void m_cDoUpdateButton_Click( object sender, System.EventArgs e )
        {
            // first save all of the settings and make sure they are okay
            if ( SaveSettings() == false ) 
            {  
                return;
            }
            // change the cursor to busy
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

            // UNZIP THE UPDATE FILES 
            SetProgress( "Extracting files to temporary folder...", 10 );

            // On failure ExtractUpdateFilesToTmpFolder has already shown the exception, so the
            // user sees a second, general message next.
            string sTmpFolder = ExtractUpdateFilesToTmpFolder();

            if ( sTmpFolder == null )
            {
                string sMessage = "Error, unable to extract update files to temporary folder.";
                SetProgress( sMessage, 0 );
                System.Windows.Forms.MessageBox.Show( sMessage, "Error",
                       System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand );

                // change the cursor back 
                System.Windows.Input.Mouse.OverrideCursor = null;
                return;
            }
            // CHECK THAT IT'S VALID 
            if ( AMOSUpdate.IsValid( sTmpFolder ) == false )
            {
                string sMessage = "Error, contents of update file are not valid.";
                SetProgress( sMessage, 0 );
                System.Windows.Forms.MessageBox.Show( sMessage, "Error",
                       System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand );

                // change the cursor back 
                System.Windows.Input.Mouse.OverrideCursor = null;
                return;
            }

            // GET INFO ABOUT THE AMOS UPDATE
            AMOSUpdate pUpdate = new AMOSUpdate( sTmpFolder );

            // FIRST STOP THE BOAT CAPTAIN ON AMOS
            SetProgress( "Stopping remote program running on AMOS...", 20 );
            // The remote program is stopped before any file is overwritten or rebuilt.
            m_pAMOS.StopRemoteProgram();


            // THEN PERFORM THE UPDATE
            int nProgress = 0;

            try
            {
                // One password-based connection description is shared by the SFTP upload and the
                // SSH command session.
                Renci.SshNet.ConnectionInfo ConnectionInfo = new Renci.SshNet.ConnectionInfo( m_sNetworkAddr, m_nPortNumber, m_sUserName, new Renci.SshNet.AuthenticationMethod[]
                {
                        // Pasword based Authentication
                        new Renci.SshNet.PasswordAuthenticationMethod( m_sUserName, m_sPassword ),
                } );
                
                // The remote folders and files come from the extracted contents, through
                // AMOSUpdate built on sTmpFolder.
                int nNumRemoteFolders = pUpdate.GetNumRemoteFolders();
                
                System.Collections.Generic.List<string> pCommands = pUpdate.GetUpdateCommands();

                // The progress steps are counted from the number of remote folders and commands,
                // plus five more for connection stages.
                int nNumCommands = pCommands.Count;

                // total progress is number of remote folders                 
                int nTotalProgress = nNumRemoteFolders + nNumCommands + 5;

                // start at 20
                nProgress = 20;

                // so remainder is 80
                int nDeltaProgress = ( 100 - nProgress ) / nTotalProgress;

                // perform the update using SFTP 
                if ( nNumRemoteFolders > 0 )
                {
                    // for C# this needs Renci.SshNet
                    // internet references explain how to import these via Visual Studio Package Manager Console: "Install-Package SSH.NET"
                    //https://github.com/sshnet/SSH.NET
                    //https://www.nuget.org/packages/SSH.NET/2016.0.0
                    using( Renci.SshNet.SftpClient pClient = new Renci.SshNet.SftpClient( ConnectionInfo ) )
                    {
                        SetProgress( "Connecting to AMOS for file upload...", nProgress );
                        // Connection or authentication failures throw and end up in the catch
                        // below.
                        pClient.Connect();
                        SetProgress( "Connected to AMOS for file upload.", nProgress );
                        nProgress += nDeltaProgress;

                        // loop over all the remote folders
                        for ( int i = 0; i < nNumRemoteFolders; i++ )
                        {
                            string sRemoteFolder = pUpdate.GetRemoteFolder( i );

                            if ( sRemoteFolder == null )
                            {
                                // A null folder is skipped, so the loop goes on with the next
                                // index.
                                continue;
                            }
                            // go to that default "/" folder 
                            pClient.ChangeDirectory( sRemoteFolder );

                            // loop over files to upload 
                            int nNumFilesToUpload = pUpdate.GetNumFilesToUpload( i );

                            for ( int j = 0; j < nNumFilesToUpload; j++ )
                            {
                                string sFileToUpload = "";
                                // GetFileToUpload returns the local path and, through the out
                                // parameter, the remote file name. A null path ends this folder's
                                // files early.
                                string sLocalFilepath = pUpdate.GetFileToUpload( i, j, out sFileToUpload );

                                if ( sLocalFilepath == null )
                                {
                                    // done uploading files to this folder 
                                    break;
                                }
                                string sProgressMessage = string.Format( "Uploading file: {0}...", sFileToUpload );
                                SetProgress( sProgressMessage, nProgress );
                                // The step is added once per uploaded file. Counts above 100 are
                                // capped by SetProgress, so a long upload shows a full bar.
                                nProgress += nDeltaProgress;

                                // Upload file
                                using( var fileStream = System.IO.File.OpenRead( sLocalFilepath ) )
                                {
                                    // The remote name is resolved relative to the folder chosen by
                                    // ChangeDirectory. Passing true lets an existing remote file
                                    // be overwritten.
                                    pClient.UploadFile( fileStream, sFileToUpload, true, null );
                                }
                            }
                        }
                        SetProgress( "Disconnecting from AMOS...", nProgress );
                        pClient.Disconnect();
                        nProgress += nDeltaProgress;
                    }
                }
                // build the new version of the file
                string sCommand = "";

                // The SSH session for the build is opened even when nothing was uploaded.
                using ( var Client = new Renci.SshNet.SshClient( ConnectionInfo ) )
                {
                    SetProgress( "Connecting to AMOS to execute build commands...", nProgress );
                    nProgress += nDeltaProgress;

                    Client.Connect();
                    SetProgress( "Connected to AMOS to execute build commands...", nProgress );

                    // construct a single string of commands
                    for ( int i = 0; i < nNumCommands; i++ )
                    {
                        // The commands are joined with "&&", so each one runs only if the one
                        // before it succeeded. For example, ["make", "make install"] becomes "make
                        // && make install".
                        if ( sCommand.Equals( "" ) )
                        {
                            sCommand = pCommands[ i ];
                        }
                        else
                        {
                            sCommand = sCommand + " && " + pCommands[ i ];
                        }
                    }
                    SetProgress( "Executing commands...", nProgress );

                    // create a command 
                    using ( Renci.SshNet.SshCommand SSHCommand = Client.CreateCommand( sCommand ) )
                    {
                        // Execute runs the whole chain in a single remote call. Its output and
                        // exit status are written to the console after it returns.
                        SSHCommand.Execute();
                        System.Console.WriteLine( "Command>" + SSHCommand.CommandText );
                        System.Console.WriteLine( "Return Value = {0}", SSHCommand.ExitStatus );
                        System.Console.WriteLine( "Result = {0}", SSHCommand.Result );
                        // a failed command fails the update, like any exception here
                        if ( SSHCommand.ExitStatus != 0 )
                        {
                            // Any nonzero status, including the first failing link of the chain,
                            // is thrown so that the catch below reports it like a connection
                            // error.
                            throw new System.Exception( string.Format( "update commands returned {0}: {1}", SSHCommand.ExitStatus, SSHCommand.Error ) );
                        }
                    }
                    nProgress += nDeltaProgress;
                } 
            }
            catch( System.Exception exc )
            {
                // The full exception text is shown in both the status label and the message box.
                // Progress is set back to 0.
                string sMessage = string.Format( "Error trying to perform update: {0}", exc.ToString() );
                SetProgress( sMessage, 0 );
                System.Windows.Forms.MessageBox.Show( sMessage, "Error",
                       System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand );

                // change the cursor back; the update did not complete
                System.Windows.Input.Mouse.OverrideCursor = null;
                return;
            }

            // change the cursor back 
            System.Windows.Input.Mouse.OverrideCursor = null;

            // LAST THING WE DO IS SET IT TO MAX 
            nProgress = 100;
            // The success message is reached only when no step above returned or threw.
            SetProgress( "Update complete - please power cycle AMOS and restart this program.", nProgress );
            System.Windows.Forms.MessageBox.Show( "Update complete, please power cycle AMOS and restart this program", "Update complete",
                   System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk );
        }

        /// <summary>
        /// Starts the dialog from the name currently in the text box, so a typed path is kept. Only
        /// OK writes the choice back to the field and the box; cancelling leaves both unchanged.
        /// </summary>
        private void m_cBrowseButton_Click( object sender, System.EventArgs e )
        {
            // fill the open file dialog with the current filename 
            m_sUpdateFile = m_cUpdateFilename.Text;

            // Configure open file dialog box
            System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog
            {
                Title = "Open AMOS udpate file",
                Filter = "zip files (*.zip)|*.zip|All files (*.*)|*.*",

                // set these outside to make sure they are remembered 
                FileName = m_sUpdateFile
            };

            // Show open file dialog box
            if ( dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK )
            {
                m_sUpdateFile = dlg.FileName;

                m_cUpdateFilename.Text = m_sUpdateFile;
            }
        }
        private bool isAMOSUpdateFile( string sUpdateFilename )
        {
            // Both checks work on the lower-cased full path, so case does not matter. For example,
            // "C:\Files\AMOS_Update_v2.ZIP" contains "amos_update" and ends with ".zip", so it
            // passes.
            string sSearchString = "amos_update";
            string sSearchEnding = ".zip";

            string sLower = sUpdateFilename.ToLower();

            // The search covers the whole path, so "amos_update" may appear in a folder name
            // rather than in the file name.
            if ( sLower.IndexOf( sSearchString ) < 0 )
            {
                // didn't find it so not an update file
                return ( false );
            }
            // check that it's a zip file 
            if ( sLower.Substring( sLower.Length - 4 ).Equals( sSearchEnding ) == false )
            {
                return ( false );
            }
            return ( true );
        }
        private string ExtractUpdateFilesToTmpFolder()
        {
            string sAppDirectory = System.AppDomain.CurrentDomain.BaseDirectory;
            // The temporary folder always sits under the application folder, at the same path on
            // every run.
            string sFolder = string.Format( "{0}{1}", sAppDirectory, TMP_UPDATE_FOLDER );

            // make sure this folder is empty
            try
            {
                if( System.IO.Directory.Exists( sFolder ) == true )
                {
                    // The old folder is deleted with all its contents first, because
                    // ExtractToDirectory throws when a file it would write already exists.
                    System.IO.Directory.Delete( sFolder, true );
                }
                System.IO.Compression.ZipFile.ExtractToDirectory( m_sUpdateFile, sFolder );
            }
            catch ( System.Exception exc )
            {
                string sMessage = exc.ToString();
                System.Windows.Forms.MessageBox.Show( sMessage, "Error",
                       System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand );
                // Returning null, instead of throwing, signals failure to m_cDoUpdateButton_Click,
                // which checks for it.
                return ( null );
            }
            return ( sFolder );
        }
        void SetProgress( string sProgress, int nProgressVal )
        {
            // Values above 100 are capped, because the progress steps added in
            // m_cDoUpdateButton_Click can add up to more than 100.
            if ( nProgressVal > 100 )
            {
                nProgressVal = 100;
            }
            // An empty message together with a value of zero or less hides both the label and the
            // bar. An error call such as ("Error...", 0) still shows the label, with the bar at 0.
            if ( ( sProgress.Length > 0 ) || ( nProgressVal > 0 ) )
            {
                m_cProgressStatus.Visible = true;
                m_cProgress.Visible = true;
            }
            else
            {
                m_cProgressStatus.Visible = false;
                m_cProgress.Visible = false;
                return;
            }

            m_cProgressStatus.Text = sProgress;
            m_cProgress.Value = nProgressVal;
        }
    }
}
