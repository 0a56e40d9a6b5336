/*
 * Lets the user choose which sensors the remote AMOS unit uses and sends those choices back to it.
 * On load it downloads the unit's prefs.txt through the AMOS object, opens the returned local
 * filename with ManagedFiledata and copies the "[sensors]" keys into check boxes, channel combos
 * and filename boxes. On OK, SaveSettings writes the controls back into that same file, the file
 * is uploaded, and the unit is asked to refresh its sensor settings. The CheckedChanged handlers
 * keep dependent controls in step with their sensor. Load must succeed before OK, since saving and
 * sending both reuse the filename that Load stored.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;


namespace BoatCaptainMap
{
    /// <summary>
    /// A form for setting the associated sensor preferences.
    /// </summary>
    public class SensorSettingsDlg : Form
    {
        /// <summary>
        /// Connection used for every download, upload and refresh; it may be null, which Load
        /// reports before anything else runs.
        /// </summary>
        private AMOS m_pAMOS;
        /// <summary>
        /// Local filename returned by ReceiveFile; it stays empty until Load succeeds, and
        /// SaveSettings and SendFile both use it.
        /// </summary>
        private string m_sRemotePrefsFilename;

        private System.Windows.Forms.CheckBox m_cWaterTemp;
        private System.Windows.Forms.CheckBox m_cTurbidity;
        private System.Windows.Forms.CheckBox m_cPH;
        private System.Windows.Forms.CheckBox m_cDepth;
        private System.Windows.Forms.Button m_cOKButton;
        private System.Windows.Forms.Label m_cTurbidityChannelLabel;
        private System.Windows.Forms.ComboBox m_cTurbidityChannel;
        private System.Windows.Forms.ComboBox m_cPHChannel;
        private System.Windows.Forms.Label m_cPHChannelLabel;
        private System.Windows.Forms.CheckBox m_cDissolvedO2;
        private System.Windows.Forms.CheckBox m_cConductivity;
        private System.Windows.Forms.TextBox m_cDepthFilename;
        private System.Windows.Forms.Label m_cDepthFilenameLabel;
        private System.Windows.Forms.TextBox m_cSensorFilename;
        private System.Windows.Forms.Label m_cSensorFilenameLabel;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// A null pAMOS is accepted here and rejected in Load, which closes the dialog with Cancel.
        /// </summary>
        public SensorSettingsDlg(AMOS pAMOS)
        {
            m_pAMOS = pAMOS;
            m_sRemotePrefsFilename = "";

            InitializeComponent();
        }

        /// <summary>
        /// Runs three steps in order (save locally, upload, refresh on the unit) and stops at the
        /// first failure with an error box, leaving the dialog open so the user can retry.
        /// </summary>
        private void m_cOKButton_Click(object sender, EventArgs e)
        {
            if (!SaveSettings())
                return;

            // Send the prefs file back up to the AMOS
            if (!m_pAMOS.SendFile(m_sRemotePrefsFilename, "/home/pi/Computer_Programs/RemoteControlTest"))
            {
                // The message names the local file, because that path is what SendFile was given.
                string sMsg = String.Format("Error, unable to send file: {0} to AMOS.", m_sRemotePrefsFilename);
                System.Windows.MessageBox.Show(sMsg, "Error",
                       System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);

                return;
            }

            // Have AMOS refresh the serial port settings
            if (!m_pAMOS.RefreshSettings(AMOS.AMOS_SENSOR_SETTINGS))
            {
                // Reached only after the upload has succeeded, so the unit may hold the new file
                // without having applied it yet.
                string sMsg = "Error, unable to refresh sensor settings on AMOS.";

                System.Windows.MessageBox.Show(sMsg, "Error",
                       System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);

                return;
            }

            string sCaption = "New sensor settings sent successfully to AMOS.";
            System.Windows.MessageBox.Show("AMOS Sensor Settings Updated OK", sCaption,
                   System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);

            // OK is reported to the caller only after the upload and the refresh have both
            // succeeded.
            this.DialogResult = DialogResult.OK;
            Close();
        }

        private void SensorSettingsDlg_Load(object sender, EventArgs e)
        {
            // Checked first, so no download is tried without a connection.
            if (m_pAMOS == null)
            {
                string sMsg = "Error, not connected to AMOS yet. Please click the 'Preferences | Connection' menu item to connect to AMOS.";

                System.Windows.MessageBox.Show(sMsg, "Error",
                    System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);

                this.DialogResult = DialogResult.Cancel;
                Close();
                return;
            }

            // Download the prefs file from AMOS
            m_sRemotePrefsFilename = m_pAMOS.ReceiveFile(null, "/home/pi/Computer_Programs/RemoteControlTest/prefs.txt");
            // A null or empty filename from ReceiveFile counts as a failed download, and the
            // dialog closes with Cancel.
            if (m_sRemotePrefsFilename == null || m_sRemotePrefsFilename.Length <= 0)
            {
                string sMsg = "Error, unable to download preferences file (prefs.txt) from AMOS.";
                System.Windows.MessageBox.Show(sMsg, "Error",
                    System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);

                this.DialogResult = DialogResult.Cancel;
                Close();
                return;
            }

            // Manage the file based upon its type and file name
            ManagedFiledata pRemoteFile = new ManagedFiledata(m_sRemotePrefsFilename);

            // Water temperature sensor
            int iWaterTemp = pRemoteFile.GetInteger("[sensors]", "watertemp");
            // Only values above zero count as on, so 0 and any negative value leave the box
            // unchecked.
            if (iWaterTemp > 0)
            {
                m_cWaterTemp.Checked = true;
            }
            else
                m_cWaterTemp.Checked = false;

            // Populate the sensor pH data channel #
            m_cPHChannel.Items.Clear();
            // Fills the combo with "1" to "4", so item index = channel number - 1.
            for (int i = 0; i < 4; i++)
            {
                string sChannel = String.Format("{0:D}", i + 1);
                m_cPHChannel.Items.Add(sChannel);
            }

            // When ph_probe is off, ph_channel is not read and the combo keeps no selection.
            int iPHProbe = pRemoteFile.GetInteger("[sensors]", "ph_probe");
            if (iPHProbe > 0)
            {
                m_cPH.Checked = true;
                int iPHChannel = pRemoteFile.GetInteger("[sensors]", "ph_channel");
                // A channel outside 1 to 4 falls back to channel 1, e.g. ph_channel=3 selects
                // index 2 and ph_channel=0 or 5 selects index 0.
                if (iPHChannel <= 0 || iPHChannel > 4)  iPHChannel = 1;
                // Any channel outside 1 to 4 falls back to 1, so ph_channel=3 selects index 2, and
                // ph_channel=0 or 5 selects index 0.
                m_cPHChannel.SelectedIndex = iPHChannel - 1;
                EnablePH(true);
            }
            else
            {
                m_cPH.Checked = false;
                EnablePH(false);
            }

            // Populate the turbidity channel #
            m_cTurbidityChannel.Items.Clear();
            for (int i = 0; i < 4; i++)
            {
                string sChannel = String.Format("{0:D}", i + 1);
                m_cTurbidityChannel.Items.Add(sChannel);
            }
            // Follows the same clamping as pH: turbidity_channel=4 selects index 3, and 7 selects
            // index 0.
            int iTurbidity = pRemoteFile.GetInteger("[sensors]", "turbidity_sensor");
            if (iTurbidity > 0)
            {
                m_cTurbidity.Checked = true;
                int iTurbidityChannel = pRemoteFile.GetInteger("[sensors]", "turbidity_channel");
                if (iTurbidityChannel <= 0 || iTurbidityChannel > 4)  iTurbidityChannel = 1;
                m_cTurbidityChannel.SelectedIndex = iTurbidityChannel - 1;
                EnableTurbidity(true);
            }
            else
            {
                m_cTurbidity.Checked = false;
                EnableTurbidity(false);
            }
            // Dissolved oxygen sensor
            int iDO2 = pRemoteFile.GetInteger("[sensors]", "do2_sensor");
            if (iDO2 > 0)
            {
                m_cDissolvedO2.Checked = true;
            }
            else
                m_cDissolvedO2.Checked = false;


            // Depth sensor
            int iDepth = pRemoteFile.GetInteger("[sensors]", "depth");
            // The depth filename box and its label are shown only while depth is on.
            if (iDepth > 0)
            {
                m_cDepth.Checked = true;
                m_cDepthFilename.Visible = true;
                m_cDepthFilenameLabel.Visible = true;
            }
            else
            {
                m_cDepth.Checked = false;
                m_cDepthFilename.Visible = false;
                m_cDepthFilenameLabel.Visible = false;
            }

            // Display depth filename
            string sDepthFilename = pRemoteFile.GetString("[sensors]", "depth_filename");
            // Filled even when depth is off, defaulting to "depthdata.txt", so checking Depth
            // later shows a name.
            if (sDepthFilename != null && sDepthFilename.Length > 0)
            {
                m_cDepthFilename.Text = sDepthFilename;
            }
            else
            {
                m_cDepthFilename.Text = "depthdata.txt";
            }

            // Temp / Cond
            int iTempCond = pRemoteFile.GetInteger("[sensors]", "temp_conductivity_sensor");
            // Read after watertemp, so a set temp_conductivity_sensor forces water temperature on
            // and locked even if watertemp=0. Setting m_cConductivity.Checked also fires its
            // CheckedChanged handler, which applies the same rule.
            if (iTempCond > 0)
            {
                m_cConductivity.Checked = true;
                m_cWaterTemp.Checked = true;
                m_cWaterTemp.Enabled = false;
            }
            else
            {
                m_cConductivity.Checked = false;
                // Leaves m_cWaterTemp as the watertemp key set it, only unlocking it.
                m_cWaterTemp.Enabled = true;
            }


            // Display sensor filename
            string sFilename = pRemoteFile.GetString("[sensors]", "sensor_filename");
            // An empty or missing sensor_filename shows "sensordata.txt".
            if (sFilename != null && sFilename.Length > 0)
            {
                m_cSensorFilename.Text = sFilename;
            }
            else
            {
                m_cSensorFilename.Text = "sensordata.txt";
            }
        }

        private void m_cTurbidityChannelLabel_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The channel combo and its label are enabled together.
        /// </summary>
        private void EnablePH(bool bEnable)
        {
            m_cPHChannel.Enabled = bEnable;
            m_cPHChannelLabel.Enabled = bEnable;
        }

        private void EnableTurbidity(bool bEnable)
        {
            m_cTurbidityChannel.Enabled = bEnable;
            m_cTurbidityChannelLabel.Enabled = bEnable;
        }

        /// <summary>
        /// Saves all the fields we currently collect
        /// </summary>
        private bool SaveSettings()
        {
            // Manage the file based upon its type and file name
            ManagedFiledata pRemoteFile = new ManagedFiledata(m_sRemotePrefsFilename);

            // Water temperature sensor
            if (m_cWaterTemp.Checked)
            {
                // Every sensor flag is written as 1 or 0, matching the "above zero" test in Load.
                pRemoteFile.writeData("[sensors]", "watertemp", 1);
            }
            else
                pRemoteFile.writeData("[sensors]", "watertemp", 0);

            // PH sensor
            if (m_cPH.Checked)
                {
                    // The channel keys are written only when their sensor is checked. When it is
                    // unchecked, ph_channel keeps whatever value the file already had.
                    pRemoteFile.writeData("[sensors]", "ph_probe", 1);

                    string sChannel = m_cPHChannel.Text;
                    // Writes the combo's text, e.g. "3", not its index; an empty selection writes
                    // an empty string.
                    pRemoteFile.writeData("[sensors]", "ph_channel", sChannel);
                }
                else	
                    pRemoteFile.writeData("[sensors]", "ph_probe", 0);

                // Turbidity sensor
                if (m_cTurbidity.Checked)
                {
                    pRemoteFile.writeData("[sensors]", "turbidity_sensor", 1);

                    string sChannel = m_cTurbidityChannel.Text;
                    pRemoteFile.writeData("[sensors]", "turbidity_channel", sChannel);
                }
                else
                    pRemoteFile.writeData("[sensors]", "turbidity_sensor", 0);

                // Dissolved oxygem
                if (m_cDissolvedO2.Checked)
                {
                    pRemoteFile.writeData("[sensors]", "do2_sensor", 1);
                }
                else
                    pRemoteFile.writeData("[sensors]", "do2_sensor", 0);

                // Depth sensor
                if (m_cDepth.Checked)
                {
                    // depth_filename is written only with depth on; with depth off the previous
                    // name is left in the file.
                    pRemoteFile.writeData("[sensors]", "depth", 1);

                    string sFilename = m_cDepthFilename.Text;

                    // An empty box falls back to "depthdata.txt", the same default Load shows.
                    if (sFilename.Length > 0)
                    {
                        pRemoteFile.writeData("[sensors]", "depth_filename", sFilename);
                    }
                    else
                    {
                        pRemoteFile.writeData("[sensors]", "depth_filename", "depthdata.txt");
                    }
                }
                else
                {
                    pRemoteFile.writeData("[sensors]", "depth", 0);
                }

                // Temp / cond
                if (m_cConductivity.Checked)
                {
                    pRemoteFile.writeData("[sensors]", "temp_conductivity_sensor", 1);
                }
                else
                {
                    pRemoteFile.writeData("[sensors]", "temp_conductivity_sensor", 0);
                }

                // Extra data file
                string sSensorFilename = m_cSensorFilename.Text;

                if (sSensorFilename.Length > 0)
                {
                    pRemoteFile.writeData("[sensors]", "sensor_filename", sSensorFilename);
                }
                else
                {
                    // The default is stored in the variable so that the same name also goes to the
                    // local AMOS.txt below.
                    sSensorFilename = "sensordata.txt";
                    pRemoteFile.writeData("[sensors]", "sensor_filename", sSensorFilename);
                }

                // Save new sensor filename to system settings file
                string sCurrentPath = AppDomain.CurrentDomain.BaseDirectory;
                // AMOS.txt in the application's base directory; it is updated only if it already
                // exists and is never created here.
                string sSystemSettingsPath = String.Format("{0}AMOS.txt", sCurrentPath);
                if (File.Exists(sSystemSettingsPath))
                {
                    ManagedFiledata pSystemFile = new ManagedFiledata(sSystemSettingsPath);
                    pSystemFile.writeData("[prefs]", "sensor_filename", sSensorFilename);
                }

            // Reached once every write has been issued, which lets m_cOKButton_Click go on to the
            // upload.
            return true;
        }

        private void m_cTurbidityChannel_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The turbidity channel picker stays usable only while its sensor is checked; the selected
        /// channel is kept.
        /// </summary>
        private void m_cTurbidity_CheckedChanged(object sender, EventArgs e)
        {
            if (m_cTurbidity.Checked)
            {
                EnableTurbidity(true);
            }
            else
                EnableTurbidity(false);
        }

        /// <summary>
        /// This pH counterpart of m_cTurbidity_CheckedChanged uses EnablePH in the same way.
        /// </summary>
        private void m_cPH_CheckedChanged(object sender, EventArgs e)
        {
            if (m_cPH.Checked)
            {
                EnablePH(true);
            }
            else
                EnablePH(false);
        }

        /// <summary>
        /// Checking conductivity forces water temperature on and locks it. Unchecking only unlocks
        /// it and leaves water temperature checked.
        /// </summary>
        private void m_cConductivity_CheckedChanged(object sender, EventArgs e)
        {
            if (m_cConductivity.Checked)
            {
                m_cWaterTemp.Checked = true;
                m_cWaterTemp.Enabled = false;
            }
            else
            {
                m_cWaterTemp.Enabled = true;
            }
        }

        /// <summary>
        /// Only hides or shows the box; its text is kept, so re-checking Depth restores the same
        /// name.
        /// </summary>
        private void m_cDepth_CheckedChanged(object sender, EventArgs e)
        {
            if (m_cDepth.Checked)
            {
                m_cDepthFilename.Visible = true;
                m_cDepthFilenameLabel.Visible = true;
            }
            else
            {
                m_cDepthFilename.Visible = false;
                m_cDepthFilenameLabel.Visible = false;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only on an explicit dispose, then lets Form release
            // the rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and places the controls, wires the CheckedChanged, Click and Load handlers the
        /// rest of the class depends on, and loads the window icon from the form's resources.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SensorSettingsDlg));
            this.m_cWaterTemp = new System.Windows.Forms.CheckBox();
            this.m_cTurbidity = new System.Windows.Forms.CheckBox();
            this.m_cPH = new System.Windows.Forms.CheckBox();
            this.m_cDepth = new System.Windows.Forms.CheckBox();
            this.m_cOKButton = new System.Windows.Forms.Button();
            this.m_cTurbidityChannelLabel = new System.Windows.Forms.Label();
            this.m_cTurbidityChannel = new System.Windows.Forms.ComboBox();
            this.m_cPHChannel = new System.Windows.Forms.ComboBox();
            this.m_cPHChannelLabel = new System.Windows.Forms.Label();
            this.m_cDissolvedO2 = new System.Windows.Forms.CheckBox();
            this.m_cConductivity = new System.Windows.Forms.CheckBox();
            this.m_cDepthFilename = new System.Windows.Forms.TextBox();
            this.m_cDepthFilenameLabel = new System.Windows.Forms.Label();
            this.m_cSensorFilename = new System.Windows.Forms.TextBox();
            this.m_cSensorFilenameLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_cWaterTemp
            // 
            this.m_cWaterTemp.AutoSize = true;
            this.m_cWaterTemp.Location = new System.Drawing.Point(33, 46);
            this.m_cWaterTemp.Name = "m_cWaterTemp";
            this.m_cWaterTemp.Size = new System.Drawing.Size(118, 17);
            this.m_cWaterTemp.TabIndex = 0;
            this.m_cWaterTemp.Text = "Water Temperature";
            this.m_cWaterTemp.UseVisualStyleBackColor = true;
            // 
            // m_cTurbidity
            // 
            this.m_cTurbidity.AutoSize = true;
            this.m_cTurbidity.Location = new System.Drawing.Point(33, 103);
            this.m_cTurbidity.Name = "m_cTurbidity";
            this.m_cTurbidity.Size = new System.Drawing.Size(66, 17);
            this.m_cTurbidity.TabIndex = 1;
            this.m_cTurbidity.Text = "Turbidity";
            this.m_cTurbidity.UseVisualStyleBackColor = true;
            this.m_cTurbidity.CheckedChanged += new System.EventHandler(this.m_cTurbidity_CheckedChanged);
            // 
            // m_cPH
            // 
            this.m_cPH.AutoSize = true;
            this.m_cPH.Location = new System.Drawing.Point(33, 155);
            this.m_cPH.Name = "m_cPH";
            this.m_cPH.Size = new System.Drawing.Size(40, 17);
            this.m_cPH.TabIndex = 2;
            this.m_cPH.Text = "pH";
            this.m_cPH.UseVisualStyleBackColor = true;
            this.m_cPH.CheckedChanged += new System.EventHandler(this.m_cPH_CheckedChanged);
            // 
            // m_cDepth
            // 
            this.m_cDepth.AutoSize = true;
            this.m_cDepth.Location = new System.Drawing.Point(33, 211);
            this.m_cDepth.Name = "m_cDepth";
            this.m_cDepth.Size = new System.Drawing.Size(55, 17);
            this.m_cDepth.TabIndex = 3;
            this.m_cDepth.Text = "Depth";
            this.m_cDepth.UseVisualStyleBackColor = true;
            this.m_cDepth.CheckedChanged += new System.EventHandler(this.m_cDepth_CheckedChanged);
            // 
            // m_cOKButton
            // 
            this.m_cOKButton.Location = new System.Drawing.Point(118, 415);
            this.m_cOKButton.Name = "m_cOKButton";
            this.m_cOKButton.Size = new System.Drawing.Size(75, 23);
            this.m_cOKButton.TabIndex = 4;
            this.m_cOKButton.Text = "OK";
            this.m_cOKButton.UseVisualStyleBackColor = true;
            this.m_cOKButton.Click += new System.EventHandler(this.m_cOKButton_Click);
            // 
            // m_cTurbidityChannelLabel
            // 
            this.m_cTurbidityChannelLabel.AutoSize = true;
            this.m_cTurbidityChannelLabel.Location = new System.Drawing.Point(140, 105);
            this.m_cTurbidityChannelLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.m_cTurbidityChannelLabel.Name = "m_cTurbidityChannelLabel";
            this.m_cTurbidityChannelLabel.Size = new System.Drawing.Size(46, 13);
            this.m_cTurbidityChannelLabel.TabIndex = 5;
            this.m_cTurbidityChannelLabel.Text = "Channel";
            this.m_cTurbidityChannelLabel.Click += new System.EventHandler(this.m_cTurbidityChannelLabel_Click);
            // 
            // m_cTurbidityChannel
            // 
            this.m_cTurbidityChannel.FormattingEnabled = true;
            this.m_cTurbidityChannel.Location = new System.Drawing.Point(188, 103);
            this.m_cTurbidityChannel.Margin = new System.Windows.Forms.Padding(2);
            this.m_cTurbidityChannel.Name = "m_cTurbidityChannel";
            this.m_cTurbidityChannel.Size = new System.Drawing.Size(48, 21);
            this.m_cTurbidityChannel.TabIndex = 6;
            this.m_cTurbidityChannel.SelectedIndexChanged += new System.EventHandler(this.m_cTurbidityChannel_SelectedIndexChanged);
            // 
            // m_cPHChannel
            // 
            this.m_cPHChannel.FormattingEnabled = true;
            this.m_cPHChannel.Location = new System.Drawing.Point(188, 154);
            this.m_cPHChannel.Margin = new System.Windows.Forms.Padding(2);
            this.m_cPHChannel.Name = "m_cPHChannel";
            this.m_cPHChannel.Size = new System.Drawing.Size(48, 21);
            this.m_cPHChannel.TabIndex = 8;
            // 
            // m_cPHChannelLabel
            // 
            this.m_cPHChannelLabel.AutoSize = true;
            this.m_cPHChannelLabel.Location = new System.Drawing.Point(140, 156);
            this.m_cPHChannelLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.m_cPHChannelLabel.Name = "m_cPHChannelLabel";
            this.m_cPHChannelLabel.Size = new System.Drawing.Size(46, 13);
            this.m_cPHChannelLabel.TabIndex = 7;
            this.m_cPHChannelLabel.Text = "Channel";
            // 
            // m_cDissolvedO2
            // 
            this.m_cDissolvedO2.AutoSize = true;
            this.m_cDissolvedO2.Location = new System.Drawing.Point(33, 267);
            this.m_cDissolvedO2.Name = "m_cDissolvedO2";
            this.m_cDissolvedO2.Size = new System.Drawing.Size(89, 17);
            this.m_cDissolvedO2.TabIndex = 9;
            this.m_cDissolvedO2.Text = "Dissolved O2";
            this.m_cDissolvedO2.UseVisualStyleBackColor = true;
            // 
            // m_cConductivity
            // 
            this.m_cConductivity.AutoSize = true;
            this.m_cConductivity.Location = new System.Drawing.Point(33, 322);
            this.m_cConductivity.Name = "m_cConductivity";
            this.m_cConductivity.Size = new System.Drawing.Size(84, 17);
            this.m_cConductivity.TabIndex = 10;
            this.m_cConductivity.Text = "Conductivity";
            this.m_cConductivity.UseVisualStyleBackColor = true;
            this.m_cConductivity.CheckedChanged += new System.EventHandler(this.m_cConductivity_CheckedChanged);
            // 
            // m_cDepthFilename
            // 
            this.m_cDepthFilename.Location = new System.Drawing.Point(158, 211);
            this.m_cDepthFilename.Name = "m_cDepthFilename";
            this.m_cDepthFilename.Size = new System.Drawing.Size(136, 20);
            this.m_cDepthFilename.TabIndex = 11;
            // 
            // m_cDepthFilenameLabel
            // 
            this.m_cDepthFilenameLabel.AutoSize = true;
            this.m_cDepthFilenameLabel.Location = new System.Drawing.Point(158, 192);
            this.m_cDepthFilenameLabel.Name = "m_cDepthFilenameLabel";
            this.m_cDepthFilenameLabel.Size = new System.Drawing.Size(102, 13);
            this.m_cDepthFilenameLabel.TabIndex = 12;
            this.m_cDepthFilenameLabel.Text = "Depth data filename";
            // 
            // m_cSensorFilename
            // 
            this.m_cSensorFilename.Location = new System.Drawing.Point(158, 384);
            this.m_cSensorFilename.Name = "m_cSensorFilename";
            this.m_cSensorFilename.Size = new System.Drawing.Size(136, 20);
            this.m_cSensorFilename.TabIndex = 13;
            // 
            // m_cSensorFilenameLabel
            // 
            this.m_cSensorFilenameLabel.AutoSize = true;
            this.m_cSensorFilenameLabel.Location = new System.Drawing.Point(158, 368);
            this.m_cSensorFilenameLabel.Name = "m_cSensorFilenameLabel";
            this.m_cSensorFilenameLabel.Size = new System.Drawing.Size(106, 13);
            this.m_cSensorFilenameLabel.TabIndex = 14;
            this.m_cSensorFilenameLabel.Text = "Sensor data filename";
            // 
            // SensorSettingsDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(316, 450);
            this.Controls.Add(this.m_cSensorFilenameLabel);
            this.Controls.Add(this.m_cSensorFilename);
            this.Controls.Add(this.m_cDepthFilenameLabel);
            this.Controls.Add(this.m_cDepthFilename);
            this.Controls.Add(this.m_cConductivity);
            this.Controls.Add(this.m_cDissolvedO2);
            this.Controls.Add(this.m_cPHChannel);
            this.Controls.Add(this.m_cPHChannelLabel);
            this.Controls.Add(this.m_cTurbidityChannel);
            this.Controls.Add(this.m_cTurbidityChannelLabel);
            this.Controls.Add(this.m_cOKButton);
            this.Controls.Add(this.m_cDepth);
            this.Controls.Add(this.m_cPH);
            this.Controls.Add(this.m_cTurbidity);
            this.Controls.Add(this.m_cWaterTemp);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "SensorSettingsDlg";
            this.Text = "Sensors";
            this.Load += new System.EventHandler(this.SensorSettingsDlg_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
