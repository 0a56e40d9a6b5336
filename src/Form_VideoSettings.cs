/*
 * Lets the user set one video filename prefix and a duration in seconds for each entry of a
 * VideoParams list, editing the caller's objects in place. On load, SetupWindow reads the prefix
 * from AMOS.txt in the application folder, falling back to the default. It fills the designer row
 * for video 1 and adds a label, text box and units label for each further video, 25 pixels lower
 * each time. OK runs SaveSettings, which writes the prefix to the file and parses every duration;
 * only when all parse does the dialog return OK and close.
 */
#pragma warning disable SYSLIB0003
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;

namespace BoatCaptainMap
{
    public partial class Form_VideoSettings : Form
    {
        /// <summary>
        /// The caller's list; it needs at least one entry, since index 0 feeds the designer
        /// controls.
        /// </summary>
        List<VideoParams> m_vp;
        /// <summary>
        /// Keeps SetupWindow from adding the extra rows twice.
        /// </summary>
        bool m_bSetupWindow;
        /// <summary>
        /// Text boxes for videos 2 onward, so box i-1 belongs to video i.
        /// </summary>
        List<TextBox> m_cDurations;

        public Form_VideoSettings(List<VideoParams> vp)
        {
            InitializeComponent();
            m_bSetupWindow = false;
            m_vp = vp;
            m_cDurations = new List<TextBox>();
        }

        private void Form_VideoSettings_Load(object sender, EventArgs e)
        {
            SetupWindow();
        }

        private void m_cOKButton_Click(object sender, EventArgs e)
        {
            if (!SaveSettings())
            {
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private bool SaveSettings()
        {
            string sPrefix = m_cVideoFilenamePrefix.Text;

            if (sPrefix.Length <= 0)
            {
                sPrefix = AMOS.DEFAULT_VIDEO_FILENAME_PREFIX;
            }
            string sPath = System.AppDomain.CurrentDomain.BaseDirectory;
            string sINIfile = $"{sPath}AMOS.txt";
            ManagedFiledata data = new ManagedFiledata(sINIfile);
            // The prefix is saved before any duration is checked, so it stays written even when a
            // duration is rejected.
            data.writeData("[prefs]", "video_filename_prefix", sPrefix);
            m_vp[0].m_sVideoFilenamePrefix = sPrefix;

            string sDur = m_cVid1Duration.Text;

            // TryParse writes straight into the entry; on failure that entry becomes 0, entries
            // already parsed keep their new values, and the dialog stays open.
            if (!double.TryParse(sDur, out m_vp[0].m_dVidDurationSec))
            {
                string sMsg = $"Error, invalid duration for video #1.";
                MessageBox.Show(sMsg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            int nDurations = m_vp.Count;
            for (int i = 1; i < nDurations; i++)
            {
                sDur = m_cDurations[i-1].Text;
                if (!double.TryParse(sDur, out m_vp[i].m_dVidDurationSec))
                {
                    string sMsg = $"Error, invalid duration for video #{i+1}.";
                    MessageBox.Show(sMsg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                m_vp[i].m_sVideoFilenamePrefix = sPrefix;
            }
            return true;
        }

        private void SetupWindow()
        {
            int nYSpace = 25;

            if (m_bSetupWindow)
            {
                return;
            }
            string sPath = AppDomain.CurrentDomain.BaseDirectory;
            string sINIfile = $"{sPath}AMOS.txt";

            if (File.Exists(sINIfile))
            {
                ManagedFiledata data = new ManagedFiledata(sINIfile);
                string sPrefix = data.GetString("[prefs]", "video_filename_prefix");
                if (sPrefix != null && sPrefix.Length > 0)
                {
                    m_cVideoFilenamePrefix.Text = sPrefix;
                }
                else
                {
                    m_cVideoFilenamePrefix.Text = AMOS.DEFAULT_VIDEO_FILENAME_PREFIX;
                }
            }
            else
            {
                m_cVideoFilenamePrefix.Text = AMOS.DEFAULT_VIDEO_FILENAME_PREFIX;
            }

            string sVid1Label = string.Format("Video #1: {0:F6}, {1:F6}: ", m_vp[0].m_dVidLatitude, m_vp[0].m_dVidLongitude);
            m_cVid1Label.Text = sVid1Label;

            // Durations of zero or less are replaced by the default and written back to the
            // caller's entry before display.
            if (m_vp[0].m_dVidDurationSec <= 0.0)
            {
                m_vp[0].m_dVidDurationSec = AMOS.DEFAULT_VIDEO_DURATION_SEC;
            }
            // Video 1 is shown rounded to whole seconds, e.g. 12.6 shows "13", while later rows
            // below use default formatting and show "12.6".
            string sDur = string.Format("{0:F0}", m_vp[0].m_dVidDurationSec);
            m_cVid1Duration.Text = sDur;

            for (int i = 1; i < m_vp.Count; i++)
            {
                Label cLabel = new Label
                {
                    Size = m_cVid1Label.Size,
                    Location = new Point(m_cVid1Label.Location.X, m_cVid1Label.Location.Y + (nYSpace * i)),
                    Font = m_cVid1Label.Font
                };
                cLabel.Text = string.Format("Video #{0}: {1:F6}, {2:F6}: ", i+1, m_vp[i].m_dVidLatitude, m_vp[i].m_dVidLongitude);
                this.Controls.Add(cLabel);

                TextBox cDur = new TextBox
                {
                    Size = m_cVid1Duration.Size,
                    Location = new Point(m_cVid1Duration.Location.X, m_cVid1Duration.Location.Y + (nYSpace * i)),
                    Font = m_cVid1Duration.Font
                };
                toolTip1.SetToolTip(cDur, toolTip1.GetToolTip(m_cVid1Duration));
                if (m_vp[i].m_dVidDurationSec <= 0.0)
                {
                    m_vp[i].m_dVidDurationSec = AMOS.DEFAULT_VIDEO_DURATION_SEC;
                }
                cDur.Text = string.Format($"{m_vp[i].m_dVidDurationSec}");
                this.Controls.Add(cDur);
                m_cDurations.Add(cDur);

                Label cUnits = new Label
                {
                    Size = m_cUnitsLabel.Size,
                    Location = new Point(m_cUnitsLabel.Location.X, m_cUnitsLabel.Location.Y + (nYSpace * i)),
                    Font = m_cUnitsLabel.Font
                };
                cUnits.Text = m_cUnitsLabel.Text;
                this.Controls.Add(cUnits);
            }

            // With more than four videos the OK button moves one row below the last box; e.g. 6
            // videos put that box at 75 + 125 = 200 and the button at 225.
            if (m_vp.Count > 4)
            {
                m_cOKButton.Location = new Point(m_cOKButton.Location.X, m_cDurations[m_cDurations.Count - 1].Location.Y + nYSpace);
                Update();
            }
            m_bSetupWindow = true;
        }
    }
}
