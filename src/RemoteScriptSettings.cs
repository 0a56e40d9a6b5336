/*
 * Dialog for watching and controlling the script run by a remote AMOS unit through the connection
 * object passed in. On load it reads the running script's name and step, then downloads the remote
 * prefs.txt and shows its [startup] params line. The local copy's path is kept in
 * m_sRemotePrefsFilename and reused by each later save. Step, refresh and stop actions call AMOS
 * and then re-read status through GetSettingsFromAMOS. Loading an existing or uploaded script then
 * rewrites the params line through AddStartupScript or RemoveStartupScript, which edit the local
 * prefs copy and send it back; OK does the same with the text box as typed.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;

using System.Windows;
using System.Windows.Controls;



namespace BoatCaptainMap
{
    public class RemoteScriptSettings : Form
    {
        /// <summary>
        /// Connection to the unit; when null, the handlers skip their AMOS calls, while OK and the
        /// startup-script helpers report that no connection exists.
        /// </summary>
        private AMOS m_pAMOS;
        /// <summary>
        /// Local path of the downloaded prefs.txt copy; it stays "" until the load step receives
        /// it, and while it is empty OK and the startup-script helpers neither write nor send
        /// prefs.
        /// </summary>
        private string m_sRemotePrefsFilename;

        public RemoteScriptSettings(AMOS pAMOS)
        {
            m_pAMOS = pAMOS;
            // Starting empty lets the Length checks in the save paths run before any download has
            // happened.
            m_sRemotePrefsFilename = "";
            InitializeComponent();
        }

        private void m_cRefresh_Click(object sender, EventArgs e)
        {
            // Refresh re-reads only the script status; the params text box is not reloaded.
            GetSettingsFromAMOS();
        }

        private void RemoteScriptSettings_Load(object sender, EventArgs e)
        {
            // The wait cursor covers the status query and file download below, which both run
            // synchronously in the Load handler.
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            GetSettingsFromAMOS();
            if (m_pAMOS != null)
            {
                // Downloads the unit's prefs.txt into the default receive folder; the returned
                // local path is the file every later save edits and sends back.
                m_sRemotePrefsFilename = m_pAMOS.ReceiveFile(null, "/home/pi/Computer_Programs/RemoteControlTest/prefs.txt");     // Use default folder for where files get received
                if (m_sRemotePrefsFilename == null || m_sRemotePrefsFilename.Length <= 0)
                {
                    string sMsg = "Error, unable to download preferences file (prefs.txt) from AMOS.";
                    System.Windows.MessageBox.Show(sMsg, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    // Without the prefs copy nothing here could be saved, so the dialog closes
                    // with Cancel and the return skips the parsing below.
                    DialogResult = System.Windows.Forms.DialogResult.Cancel;
                    this.Close();
                    return;
                }
                ManagedFiledata pData = new ManagedFiledata(m_sRemotePrefsFilename);
                // The [startup] params value is the remote program's command line; the
                // startup-script helpers edit it, and the user can also edit it directly.
                string sCmdLineParams = pData.GetString("[startup]", "params");
                m_cCommandLineParams.Text = sCmdLineParams;
            }
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// The part of the reply before the first comma goes into the file box and the rest is
        /// split on "of"; for "route.txt,3 of 10" the box shows route.txt and the label reads
        /// "Current Step: 3 of 10".
        /// </summary>
        private void GetSettingsFromAMOS() 
        {
            if (m_pAMOS == null)
                return;

            string sScript = m_pAMOS.GetRemoteScriptStatus();
            // A null or empty reply leaves every control as it was.
            if (sScript != null && sScript.Length > 0)
            {
                int iPos = sScript.IndexOf(',');            // Every response from AMOS starts with return code and a comma
                // At least one character must come before the comma; a reply with no comma or a
                // leading comma is reported as invalid and the step controls are disabled.
                if (iPos > 0)
                {
                    EnableRemoteScriptButtons(true);

                    string sScriptFile = sScript.Substring(0, iPos);
                    string sStepString = sScript.Substring(iPos + 1);       // Skip comma

                    string[] separators = { "of" };
                    // Splitting "3 of 10" gives "3 " and " 10"; RemoveEmptyEntries drops empty
                    // pieces, and fewer than two fields leave the step label unchanged.
                    string[] Fields = sStepString.Split(separators, StringSplitOptions.RemoveEmptyEntries);

                    m_cRemoteScriptFile.Text = sScriptFile;
                    if (Fields.Length >= 2)
                    {
                        int iStepNum = 0;
                        // TryParse accepts the spaces left by the split; a non-numeric field
                        // leaves the value 0, which is shown as 0.
                        Int32.TryParse(Fields[0], out iStepNum);

                        int iStepTotal = 0;
                        Int32.TryParse(Fields[1], out iStepTotal);

                        string sStepDisplay = String.Format("Current Step: {0:D} of {1:D}", iStepNum, iStepTotal);
                        m_cCurrentStep.Text = sStepDisplay;
                    }

                }
                else
                {
                    string sMsg = String.Format("Invalid script status: {0}", sScript);
                    System.Windows.Forms.MessageBox.Show(sMsg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    EnableRemoteScriptButtons(false);
                }
            }
 
        }

        /// <summary>
        /// Stops the whole remote program, not only its script, after a Yes/No confirmation; the
        /// dialog closes only when the stop call succeeds, and a failed stop shows nothing.
        /// </summary>
        private void m_cStopExecution_Click(object sender, EventArgs e)
        {
            if (m_pAMOS != null)
            {
                DialogResult rslt = System.Windows.Forms.MessageBox.Show("Are you sure you want to do this? This will stop the remote program on AMOS from running. If you want to restart it later, you will need to either (i) manually reset power to AMOS or (ii) use terminal software such as PuTTY to login to the robot and restart the program.", "Are you sure?", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (rslt == System.Windows.Forms.DialogResult.Yes)
                {
                    if (m_pAMOS.StopRemoteProgram())
                    {
                        System.Windows.Forms.MessageBox.Show("Remote program has been stopped. In order to restart the remote program, you will need to either (i) manually reset power to AMOS or (ii) use terminal software such as PuTTY to login to the robot and restart the program.", "Remote program stopped.", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        this.Close();
                    }
                }
            }

        }

        /// <summary>
        /// Asks AMOS to move one step back; only a result of 0 leads to a refresh, which comes
        /// after a one-second pause that blocks the UI thread.
        /// </summary>
        private void m_cBackOneButton_Click(object sender, EventArgs e)
        {
            if (m_pAMOS != null)
            {
                int iRslt = m_pAMOS.RemoteStepChange(-1);
                if (iRslt == 0)
                {
                    System.Threading.Thread.Sleep(1000);            // Wait for script to update before updating UI
                    GetSettingsFromAMOS();
                }

            }
        }

        /// <summary>
        /// Same flow as the back button, with a step of +1.
        /// </summary>
        private void m_cAdvanceOneButton_Click(object sender, EventArgs e)
        {
            if (m_pAMOS != null)
            {
                int iRslt = m_pAMOS.RemoteStepChange(1);
                if (iRslt == 0)
                {
                    System.Threading.Thread.Sleep(1000);            // Wait for script to update before updating UI
                    GetSettingsFromAMOS();
                }

            }
        }

        /// <summary>
        /// Lets the user pick a script that already exists on the unit and load it. After a
        /// successful load, the chooser's run-on-startup flag decides whether the script name is
        /// inserted into the prefs command line or removed from it. The status refresh and the
        /// resume dialog follow.
        /// </summary>
        private void m_cLoadExisting_Click(object sender, EventArgs e)
        {
            if (m_pAMOS != null)
            {
                List<string> OutputList = m_pAMOS.GetRemoteScriptFiles();
                // With no scripts on the unit only an error is shown and no chooser opens.
                if (OutputList.Count == 0)
                {
                    System.Windows.Forms.MessageBox.Show("No script files are available on AMOS.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    ChooseRemoteFileDlg dlg = new ChooseRemoteFileDlg(OutputList, false, AMOS.REMOTE_SCRIPT_FILES);      // false indicates that we don't want an option to delete
                    if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        string sFilename = dlg.m_sChosenRemoteFilename;
                        // An empty choice from the chooser does nothing.
                        if (sFilename.Length > 0)
                        {
                            if (m_pAMOS.LoadRemoteScript(sFilename))
                            {
                                if (dlg.m_bRunOnStartup)
                                {
                                    // If the prefs update fails, its own error is the last
                                    // message; the success message, refresh and resume dialog are
                                    // skipped, though the script stays loaded.
                                    if (!AddStartupScript(sFilename))
                                    {
                                        return;
                                    }

                                }
                                else
                                {
                                    RemoveStartupScript();
                                }

                                System.Windows.Forms.MessageBox.Show("Remote script loaded successfully.", "Remote Script Loaded", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                GetSettingsFromAMOS();
                                // Ask user if they want to resume their online session
                                ResumeCourseDlg rcDlg = new ResumeCourseDlg(true, m_pAMOS);
                                rcDlg.ShowDialog();    // Result returned is just based on whether user quit the dialog or clicked yes/no.
                            }
                            else
                            {
                                System.Windows.Forms.MessageBox.Show("Error, unable to load remote script.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Uploads a local script and loads it, then applies the same startup-params handling as
        /// loading an existing script. The file check runs before the connection check, so an
        /// invalid file is reported even without a connection.
        /// </summary>
        private void m_cLoadNewScript_Click(object sender, EventArgs e)
        {
            string sOutFile = "";
            SendCourseToAMOSDlg dlg = new SendCourseToAMOSDlg();
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                sOutFile = dlg.m_sFilename;

                if (!AMOS.isValidScriptFile(sOutFile))
                {
                    string sMsg = String.Format("Error, {0} is not a valid AMOS script file.", sOutFile);
                    System.Windows.Forms.MessageBox.Show(sMsg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

                }
                else if (m_pAMOS != null)
                {

                    // On a failed upload no load is tried and the local path is named in the
                    // error.
                    if (m_pAMOS.SendFile(sOutFile, "/home/pi/Computer_Programs/RemoteControlTest/"))
                    {
                        // Only need to pass flename
                        string sFilename = Path.GetFileName(sOutFile);
                        // The load gets the bare name, so C:\courses\route.txt becomes route.txt,
                        // the same name that is written into the startup params.
                        if (m_pAMOS.LoadRemoteScript(sFilename))
                        {
                            if (dlg.m_bRunOnStartup)
                            {
                                if (!AddStartupScript(sFilename))
                                {
                                    return;
                                }

                            }
                            else
                            {
                                RemoveStartupScript();
                            }

                            System.Windows.Forms.MessageBox.Show("Script loaded successfully.", "Script Loaded", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            GetSettingsFromAMOS();

                            // Ask user if they want to resume their online session
                            ResumeCourseDlg rcDlg = new ResumeCourseDlg(true, m_pAMOS);
                            rcDlg.ShowDialog();    // Result returned is just based on whether user quit the dialog or clicked yes/no.
                        }
                        else
                        {
                            System.Windows.Forms.MessageBox.Show("Error, unable to load script.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    else
                    {
                        string sMsg = String.Format("Error, unable to transmit file: {0}.", sOutFile);
                        System.Windows.Forms.MessageBox.Show(sMsg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

                    }
                }
            }

        }

        /// <summary>
        /// Switches only the step buttons, step label and script-stop button; refresh, load,
        /// program-stop and OK are never changed here.
        /// </summary>
        private void EnableRemoteScriptButtons(bool bEnable)
        {
            if (bEnable)
            {
                m_cAdvanceOneButton.Enabled = true;
                m_cBackOneButton.Enabled = true;
                m_cCurrentStep.Enabled = true;
                m_cStopRemoteScript.Enabled = true;
            }
            else
            {
                m_cAdvanceOneButton.Enabled = false;
                m_cBackOneButton.Enabled = false;
                m_cCurrentStep.Enabled = false;
                m_cStopRemoteScript.Enabled = false;
            }

        }

        /// <summary>
        /// Stops only the running script, unlike the program stop; on success the file box is
        /// cleared and the step controls disabled, but the step label keeps its last text.
        /// </summary>
        private void m_cStopRemoteScript_Click(object sender, EventArgs e)
        {
            if (m_pAMOS != null)
            {
                if (m_pAMOS.StopRemoteScript())
                {
                    System.Windows.Forms.MessageBox.Show("Remote script stopped successfully.", "Remote Script Loaded", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    m_cRemoteScriptFile.Text = "";
                    EnableRemoteScriptButtons(false);
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("Error, unable to stop remote script.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

            }
        }

        /// <summary>
        /// Saves the text box as the [startup] params, sets autostart to 1 and uploads prefs.txt.
        /// The dialog closes with OK after a successful send, and also after the error shown when
        /// there is no connection or no prefs copy; only a failed send keeps it open.
        /// </summary>
        private void m_cOKButton_Click(object sender, EventArgs e)
        {
            // Here we save the command line parameters to the AMOS prefs.txt file
            string sCmdLineParams = m_cCommandLineParams.Text;
            if (m_pAMOS != null && m_sRemotePrefsFilename.Length > 0)
            {
                ManagedFiledata pData = new ManagedFiledata(m_sRemotePrefsFilename);
                pData.writeData("[startup]", "autostart", 1);
                pData.writeData("[startup]", "params", sCmdLineParams);
                // Write back to AMOS
                if (!m_pAMOS.SendFile(m_sRemotePrefsFilename, "/home/pi/Computer_Programs/RemoteControlTest"))
                {
                    string sMsg = String.Format("Error, unable to send file: {0} to AMOS.", m_sRemotePrefsFilename);
                    System.Windows.MessageBox.Show(sMsg, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    // The OK button's own DialogResult would close the dialog, so it is cleared.
                    this.DialogResult = System.Windows.Forms.DialogResult.None;
                    return;
                }
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("Error, not connected to AMOS. Could not send settings.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }


        private void rebootAMOS_Click(object sender, EventArgs e)
        {
        }

 
        /// <summary>
        /// Makes the script name the second token of the trimmed command line and saves it to
        /// prefs. For /dev/ttyUSB0 "old.txt" -v, the first space is at 12 and ".txt" at 17;
        /// skipping the name and its closing quote leaves " -v", which gives /dev/ttyUSB0 new.txt
        /// -v. Returns false when there is no connection or the send fails, and true otherwise,
        /// even when no prefs copy exists and nothing is sent.
        /// </summary>
        private bool AddStartupScript(string sStartupFilename)
        {
            if (m_pAMOS == null)
            {
                System.Windows.Forms.MessageBox.Show("Error, not connected to AMOS. Could not send settings.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            string sCmdLineParams = m_cCommandLineParams.Text;

            // Trim off any leading or trailing spaces (there shouldn't be any space at either end)
            sCmdLineParams = sCmdLineParams.Trim();

            string sNewCmdLine = "";
            // Check if existing pathname is already there
            string sLower = sCmdLineParams.ToLower();
            // The lower-case copy is used only for searching, so ".TXT" is found too; the slices
            // are taken from the original text.
            int iPos = sLower.IndexOf(' ');       // First space before filename
            int iPos2 = sLower.IndexOf(".txt");   //  After filename
            // When no space is found, as in a lone /dev/ttyUSB0, the last branch appends the name
            // after a space: /dev/ttyUSB0 new.txt.
            if (iPos2 >= 0 && iPos >= 0)
            {
                // Assume that first parameter is portname (i.e. /dev/ttyUSB0) and that the 2nd is a filename
                // that we need to replace
                int iSkipOver = iPos2 + 4;
                // A quoted name's closing quote goes with it, as its opening quote does.
                if (iSkipOver < sCmdLineParams.Length && sCmdLineParams[iSkipOver] == '"') iSkipOver++;
                string OldRest = sCmdLineParams.Substring(iSkipOver);
                if (OldRest.Length > 0)
                {
                    sNewCmdLine = sCmdLineParams.Substring(0, iPos) + " " + sStartupFilename + OldRest;
                }
                else
                {
                    sNewCmdLine = sCmdLineParams.Substring(0, iPos) + " " + sStartupFilename;
                }
            }
            else if (iPos2 < 0 && iPos >= 0)
            {
                // Assume command line parameters don't include a script and we need to add the script
                // at the very beginning
                string OldRest = sCmdLineParams.Substring(iPos);
                // With no ".txt" present, the name goes after the first token: /dev/ttyUSB0 -v
                // becomes /dev/ttyUSB0 new.txt -v.
                if (OldRest.Length > 0)
                {
                    sNewCmdLine = sCmdLineParams.Substring(0, iPos) + " " + sStartupFilename + OldRest;
                }
                else
                {
                    sNewCmdLine = sCmdLineParams.Substring(0, iPos) + " " + sStartupFilename;
                }

            }
            else
            {
                // Assume no parameters exist yet and just append onto the end
                sNewCmdLine = sCmdLineParams + " " + sStartupFilename;
            }


            // The text box changes before the save, so it shows the new line even if the send then
            // fails.
            m_cCommandLineParams.Text = sNewCmdLine;
            // Here we save the command line parameters to the AMOS prefs.txt file
            if (m_pAMOS != null && m_sRemotePrefsFilename.Length > 0)
            {
                ManagedFiledata pData = new ManagedFiledata(m_sRemotePrefsFilename);
                // Autostart is set to 1 on every save, whether the name was added or removed.
                pData.writeData("[startup]", "autostart", 1);
                pData.writeData("[startup]", "params", sNewCmdLine);
                // Write back to AMOS
                if (!m_pAMOS.SendFile(m_sRemotePrefsFilename, "/home/pi/Computer_Programs/RemoteControlTest"))
                {
                    string sMsg = String.Format("Error, unable to send file: {0} to AMOS.", m_sRemotePrefsFilename);
                    System.Windows.MessageBox.Show(sMsg, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    // Returning false makes the load handlers stop before their success message.
                    return false;

                }
            }

            return true;

        }

        /// <summary>
        /// Removes the token that ends in ".txt", keeps the first token and anything after the
        /// name, then saves the same way as AddStartupScript. /dev/ttyUSB0 old.txt becomes
        /// /dev/ttyUSB0. A line with no space is left alone and nothing is saved.
        /// </summary>
        private void RemoveStartupScript()
        {
            if (m_pAMOS == null)
            {
                System.Windows.Forms.MessageBox.Show("Error, not connected to AMOS. Could not send settings.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            string sCmdLineParams = m_cCommandLineParams.Text;

            // Trim off any leading or trailing spaces (there shouldn't be any space at either end)
            sCmdLineParams = sCmdLineParams.Trim();

            string sNewCmdLine = "";
            // Check if existing pathname is already there
            string sLower = sCmdLineParams.ToLower();
            int iPos = sLower.IndexOf(' ');       // First space before filename
            int iPos2 = sLower.IndexOf(".txt");   //  After filename
            if (iPos2 >= 0 && iPos >= 0)
            {
                // Assume that first parameter is portname (i.e. /dev/ttyUSB0) and that the 2nd is a filename
                // that we need to remove
                int iSkipOver = iPos2 + 4;
                if (iSkipOver < sCmdLineParams.Length && sCmdLineParams[iSkipOver] == '"') iSkipOver++;
                string OldRest = sCmdLineParams.Substring(iSkipOver);
                if (OldRest.Length > 0)
                {
                    sNewCmdLine = sCmdLineParams.Substring(0, iPos) + " " + OldRest;
                }
                else
                {
                    sNewCmdLine = sCmdLineParams.Substring(0, iPos);
                }
            }
            else if (iPos2 < 0 && iPos >= 0)
            {
                // Assume command line parameters don't include a script
                string OldRest = sCmdLineParams.Substring(iPos);
                if (OldRest.Length > 0)
                {
                    sNewCmdLine = sCmdLineParams.Substring(0, iPos) + " " + OldRest;
                }
                else
                {
                    sNewCmdLine = sCmdLineParams.Substring(0, iPos) + " ";
                }

            }
            else
            {
                // Wrong format, so just return
                return;
            }


            // As in the add path, the text box changes before the save.
            m_cCommandLineParams.Text = sNewCmdLine;
            // Here we save the command line parameters to the AMOS prefs.txt file
            if (m_pAMOS != null && m_sRemotePrefsFilename.Length > 0)
            {
                ManagedFiledata pData = new ManagedFiledata(m_sRemotePrefsFilename);
                pData.writeData("[startup]", "autostart", 1);
                pData.writeData("[startup]", "params", sNewCmdLine);
                // Write back to AMOS
                if (!m_pAMOS.SendFile(m_sRemotePrefsFilename, "/home/pi/Computer_Programs/RemoteControlTest"))
                {
                    string sMsg = String.Format("Error, unable to send file: {0} to AMOS.", m_sRemotePrefsFilename);
                    // Nothing is returned, so the load handlers go on to their success message
                    // even after this error.
                    System.Windows.MessageBox.Show(sMsg, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }

        }

        /// <summary>
        /// Controls created in InitializeComponent; m_cCommandLineParams holds the prefs params
        /// line.
        /// </summary>
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox m_cRemoteScriptFile;
        private System.Windows.Forms.Label m_cCurrentStep;
        private System.Windows.Forms.Button m_cBackOneButton;
        private System.Windows.Forms.Button m_cAdvanceOneButton;
        private System.Windows.Forms.Button m_cLoadExisting;
        private System.Windows.Forms.Button m_cLoadNewScript;
        private System.Windows.Forms.Button m_cStopExecution;
        private System.Windows.Forms.Button m_cOKButton;
        private System.Windows.Forms.Button m_cRefresh;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button m_cStopRemoteScript;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox m_cCommandLineParams;
        private System.Windows.Forms.Button m_cRebootAMOS;
        /// <summary>
        /// Owns the tooltip, so Dispose frees it together with the form.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and wires every click handler plus the Load handler. The OK button
        /// carries DialogResult OK, which is why its handler resets the result after a failed send.
        /// The reboot button is created hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RemoteScriptSettings));
            this.label1 = new System.Windows.Forms.Label();
            this.m_cRemoteScriptFile = new System.Windows.Forms.TextBox();
            this.m_cCurrentStep = new System.Windows.Forms.Label();
            this.m_cBackOneButton = new System.Windows.Forms.Button();
            this.m_cAdvanceOneButton = new System.Windows.Forms.Button();
            this.m_cLoadExisting = new System.Windows.Forms.Button();
            this.m_cLoadNewScript = new System.Windows.Forms.Button();
            this.m_cStopExecution = new System.Windows.Forms.Button();
            this.m_cOKButton = new System.Windows.Forms.Button();
            this.m_cRefresh = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.m_cCommandLineParams = new System.Windows.Forms.TextBox();
            this.m_cStopRemoteScript = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.m_cRebootAMOS = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(24, 23);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(185, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Remote script name currently running:";
            // 
            // m_cRemoteScriptFile
            // 
            this.m_cRemoteScriptFile.Location = new System.Drawing.Point(216, 23);
            this.m_cRemoteScriptFile.Name = "m_cRemoteScriptFile";
            this.m_cRemoteScriptFile.Size = new System.Drawing.Size(178, 20);
            this.m_cRemoteScriptFile.TabIndex = 1;
            this.toolTip1.SetToolTip(this.m_cRemoteScriptFile, "The filename of the script that is currently running on AMOS.");
            // 
            // m_cCurrentStep
            // 
            this.m_cCurrentStep.AutoSize = true;
            this.m_cCurrentStep.Location = new System.Drawing.Point(27, 74);
            this.m_cCurrentStep.Name = "m_cCurrentStep";
            this.m_cCurrentStep.Size = new System.Drawing.Size(72, 13);
            this.m_cCurrentStep.TabIndex = 2;
            this.m_cCurrentStep.Text = "Current Step: ";
            // 
            // m_cBackOneButton
            // 
            this.m_cBackOneButton.Location = new System.Drawing.Point(27, 131);
            this.m_cBackOneButton.Name = "m_cBackOneButton";
            this.m_cBackOneButton.Size = new System.Drawing.Size(123, 23);
            this.m_cBackOneButton.TabIndex = 3;
            this.m_cBackOneButton.Text = "Go back one step";
            this.toolTip1.SetToolTip(this.m_cBackOneButton, "Go one step back in the current script.");
            this.m_cBackOneButton.UseVisualStyleBackColor = true;
            this.m_cBackOneButton.Click += new System.EventHandler(this.m_cBackOneButton_Click);
            // 
            // m_cAdvanceOneButton
            // 
            this.m_cAdvanceOneButton.Location = new System.Drawing.Point(202, 131);
            this.m_cAdvanceOneButton.Name = "m_cAdvanceOneButton";
            this.m_cAdvanceOneButton.Size = new System.Drawing.Size(123, 23);
            this.m_cAdvanceOneButton.TabIndex = 4;
            this.m_cAdvanceOneButton.Text = "Go forward one step";
            this.toolTip1.SetToolTip(this.m_cAdvanceOneButton, "Advance one step forward in the current script.");
            this.m_cAdvanceOneButton.UseVisualStyleBackColor = true;
            this.m_cAdvanceOneButton.Click += new System.EventHandler(this.m_cAdvanceOneButton_Click);
            // 
            // m_cLoadExisting
            // 
            this.m_cLoadExisting.Location = new System.Drawing.Point(27, 197);
            this.m_cLoadExisting.Name = "m_cLoadExisting";
            this.m_cLoadExisting.Size = new System.Drawing.Size(215, 23);
            this.m_cLoadExisting.TabIndex = 6;
            this.m_cLoadExisting.Text = "Load existing script file on AMOS";
            this.toolTip1.SetToolTip(this.m_cLoadExisting, "Load a script file that exists already on AMOS.");
            this.m_cLoadExisting.UseVisualStyleBackColor = true;
            this.m_cLoadExisting.Click += new System.EventHandler(this.m_cLoadExisting_Click);
            // 
            // m_cLoadNewScript
            // 
            this.m_cLoadNewScript.Location = new System.Drawing.Point(289, 197);
            this.m_cLoadNewScript.Name = "m_cLoadNewScript";
            this.m_cLoadNewScript.Size = new System.Drawing.Size(215, 23);
            this.m_cLoadNewScript.TabIndex = 7;
            this.m_cLoadNewScript.Text = "Load new script file";
            this.toolTip1.SetToolTip(this.m_cLoadNewScript, "Load a new script file (from this computer) onto AMOS,. Script execution will begin immediately after loading.");
            this.m_cLoadNewScript.UseVisualStyleBackColor = true;
            this.m_cLoadNewScript.Click += new System.EventHandler(this.m_cLoadNewScript_Click);
            // 
            // m_cStopExecution
            // 
            this.m_cStopExecution.Location = new System.Drawing.Point(27, 258);
            this.m_cStopExecution.Name = "m_cStopExecution";
            this.m_cStopExecution.Size = new System.Drawing.Size(272, 23);
            this.m_cStopExecution.TabIndex = 8;
            this.m_cStopExecution.Text = "Stop execution of current AMOS program";
            this.toolTip1.SetToolTip(this.m_cStopExecution, "Send a command to AMOS to halt the program that is currently running.  Note: this will halt communications and will require a manual restart using terminal software.");
            this.m_cStopExecution.UseVisualStyleBackColor = true;
            this.m_cStopExecution.Click += new System.EventHandler(this.m_cStopExecution_Click);
            // 
            // m_cOKButton
            // 
            this.m_cOKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_cOKButton.Location = new System.Drawing.Point(250, 376);
            this.m_cOKButton.Name = "m_cOKButton";
            this.m_cOKButton.Size = new System.Drawing.Size(75, 23);
            this.m_cOKButton.TabIndex = 9;
            this.m_cOKButton.Text = "OK";
            this.toolTip1.SetToolTip(this.m_cOKButton, "Click to close this window.");
            this.m_cOKButton.UseVisualStyleBackColor = true;
            this.m_cOKButton.Click += new System.EventHandler(this.m_cOKButton_Click);
            // 
            // m_cRefresh
            // 
            this.m_cRefresh.Location = new System.Drawing.Point(429, 131);
            this.m_cRefresh.Name = "m_cRefresh";
            this.m_cRefresh.Size = new System.Drawing.Size(75, 23);
            this.m_cRefresh.TabIndex = 5;
            this.m_cRefresh.Text = "Refresh";
            this.toolTip1.SetToolTip(this.m_cRefresh, "Click to check the settings on AMOS again and refresh the content in this dialog.");
            this.m_cRefresh.UseVisualStyleBackColor = true;
            this.m_cRefresh.Click += new System.EventHandler(this.m_cRefresh_Click);
            // 
            // m_cCommandLineParams
            // 
            this.m_cCommandLineParams.Location = new System.Drawing.Point(203, 313);
            this.m_cCommandLineParams.Margin = new System.Windows.Forms.Padding(2);
            this.m_cCommandLineParams.Name = "m_cCommandLineParams";
            this.m_cCommandLineParams.Size = new System.Drawing.Size(349, 20);
            this.m_cCommandLineParams.TabIndex = 12;
            this.toolTip1.SetToolTip(this.m_cCommandLineParams, "Command line parameters for the remote AMOS program. Ex: /dev/ttyUSBPort1 \"MyScript.txt\" ");
            // 
            // m_cStopRemoteScript
            // 
            this.m_cStopRemoteScript.Location = new System.Drawing.Point(429, 21);
            this.m_cStopRemoteScript.Margin = new System.Windows.Forms.Padding(2);
            this.m_cStopRemoteScript.Name = "m_cStopRemoteScript";
            this.m_cStopRemoteScript.Size = new System.Drawing.Size(155, 19);
            this.m_cStopRemoteScript.TabIndex = 10;
            this.m_cStopRemoteScript.Text = "Stop Remote Script";
            this.m_cStopRemoteScript.UseVisualStyleBackColor = true;
            this.m_cStopRemoteScript.Click += new System.EventHandler(this.m_cStopRemoteScript_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(29, 313);
            this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(175, 13);
            this.label2.TabIndex = 11;
            this.label2.Text = "Program command line parameters: ";
            // 
            // m_cRebootAMOS
            // 
            this.m_cRebootAMOS.Location = new System.Drawing.Point(348, 258);
            this.m_cRebootAMOS.Name = "m_cRebootAMOS";
            this.m_cRebootAMOS.Size = new System.Drawing.Size(156, 23);
            this.m_cRebootAMOS.TabIndex = 13;
            this.m_cRebootAMOS.Text = "Reboot AMOS";
            this.m_cRebootAMOS.UseVisualStyleBackColor = true;
            this.m_cRebootAMOS.Visible = false;
            this.m_cRebootAMOS.Click += new System.EventHandler(this.rebootAMOS_Click);
            // 
            // RemoteScriptSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(601, 410);
            this.Controls.Add(this.m_cRebootAMOS);
            this.Controls.Add(this.m_cCommandLineParams);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.m_cStopRemoteScript);
            this.Controls.Add(this.m_cRefresh);
            this.Controls.Add(this.m_cOKButton);
            this.Controls.Add(this.m_cStopExecution);
            this.Controls.Add(this.m_cLoadNewScript);
            this.Controls.Add(this.m_cLoadExisting);
            this.Controls.Add(this.m_cAdvanceOneButton);
            this.Controls.Add(this.m_cBackOneButton);
            this.Controls.Add(this.m_cCurrentStep);
            this.Controls.Add(this.m_cRemoteScriptFile);
            this.Controls.Add(this.label1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "RemoteScriptSettings";
            this.Text = "Remote Script Settings";
            this.Load += new System.EventHandler(this.RemoteScriptSettings_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
