/*
 * Lets the user choose a map to open, either by picking an entry from a list of previously saved
 * maps or by typing or browsing to a web address or file path. On Load the list box is filled from
 * a MapsList, and selecting an entry copies that map's link into the text box. The radio buttons
 * switch the label and Browse button between file and web modes. Pressing Load leaves the trimmed
 * text and a file-or-web flag in public fields and closes with OK, so callers should read them
 * only after that result.
 */
using System;

namespace BoatCaptainMap
{
    public partial class LoadMap : System.Windows.Forms.Form
    {
        private System.Windows.Forms.ListBox m_cPreviouslySaved;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label m_cFilenameLabel;
        private System.Windows.Forms.TextBox m_cMapURL;
        private System.Windows.Forms.Button m_cLoadButton;
        private System.Windows.Forms.Button m_cBrowse;
        private System.Windows.Forms.RadioButton m_cFileMapRadio;
        private System.Windows.Forms.RadioButton m_cWebMapRadio;

        /// <summary>
        /// Results for the caller: the trimmed path or URL and whether it is a file. The Load
        /// button sets them, and m_bFileMap also changes whenever the mode radios switch.
        /// </summary>
        public string m_sMapToLoad = "";
        private MapsList m_maps;
        public bool m_bFileMap;

        /// <summary>
        /// constructor
        /// </summary>
        public LoadMap()
        {
            InitializeComponent();

            m_sMapToLoad = "";
            m_bFileMap = false;
            // Created before the form's Load event fires, which reads it to fill the list.
            m_maps = new MapsList();
        }

        /// <summary>
        /// Load function to populate the list box on entry
        /// </summary>
        private void LoadMap_Load(object sender, EventArgs e)
        {
            m_cPreviouslySaved.Items.Clear();
            // Items are added in the same order as m_maps, so a list index equals a MapsList
            // index; the selection handler relies on this when it calls GetLink.
            for( int i=0; i< m_maps.Count(); i++ ) {
                m_cPreviouslySaved.Items.Add( m_maps.GetFullDescription(i) );
            }

            // Show the radio buttons appropriately
            if( m_maps.Count() > 0 ) {
                if( m_maps.IsFileMap(0) ) {
                    m_cFileMapRadio.Checked = true;
                    m_cWebMapRadio.Checked = false;
                }
                else {
                    m_cFileMapRadio.Checked = false;
                    m_cWebMapRadio.Checked = true;
                }
            }
            else {
                m_cFileMapRadio.Checked = false;
                m_cWebMapRadio.Checked = true;
            }
        }

        /// <summary>
        /// Event handler to check the map and accept it
        /// </summary>
        private void m_cLoadButton_Click(object sender, EventArgs e)
        {
            m_sMapToLoad = m_cMapURL.Text.Trim();
            // An empty or all-blank entry shows an error and keeps the dialog open without setting
            // DialogResult.
            if (m_sMapToLoad.Length <= 0) {
                System.Windows.Forms.MessageBox.Show("Error, must specify a valid map URL or file.", "Error", 
                                                      System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return;
            }

            // Text starting with "http" in any case, such as text beginning "HTTPS:", counts as a
            // web map; anything else, such as a path like C:\maps\course.txt, is taken as a file.
            // This overrides whatever the radio buttons set.
            string sCheck = m_sMapToLoad.ToLower();
            if (sCheck.IndexOf("http") == 0) {
                m_bFileMap = false;
            }
            else {
                m_bFileMap = true;
            }

            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        /// <summary>
        /// The list of existing maps changed
        /// </summary>
        private void m_cPreviouslySaved_SelectedIndexChanged(object sender, EventArgs e)
        {
            int nItemSelected = m_cPreviouslySaved.SelectedIndex;
            // SelectedIndex is -1 when nothing is selected, so the text box is only replaced for a
            // real selection.
            if (nItemSelected >= 0) {
                m_cMapURL.Text = m_maps.GetLink(nItemSelected);
            }
        }

        private void m_cFileMapRadio_CheckedChanged(object sender, EventArgs e)
        {
            if( m_cFileMapRadio.Checked ) {
                ShowFileMode();
            }
            else ShowURLMode();
        }

        private void m_cWebMapRadio_CheckedChanged(object sender, EventArgs e)
        {
            // Reads the file radio rather than this one, so both handlers choose the mode from the
            // same state.
            if( m_cFileMapRadio.Checked ) {
                ShowFileMode();
            }
            else ShowURLMode();
        }

        private void m_cBrowse_Click(object sender, EventArgs e)
        {
            string sFilename = m_cMapURL.Text;
            System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();

            ofd.Title = "Open map course file";
            ofd.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";

            // If the chosen path exactly matches an item's text, that item is selected, which
            // raises SelectedIndexChanged and replaces the text box with that map's link.
            if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                sFilename = ofd.FileName;
                m_cMapURL.Text = sFilename;
                int nIndex = GetIndexOfItemInListBox(sFilename);
                if (nIndex >= 0) {
                    m_cPreviouslySaved.SelectedIndex = nIndex;
                }
            }
            ofd.Dispose();
        }

        /// <summary>
        /// Returns the index of the first item whose displayed text equals the given string by
        /// ordinal, case-sensitive comparison, or -1 if none does.
        /// </summary>
        private int GetIndexOfItemInListBox(string sMapFilename)
        {
            int nCount = m_cPreviouslySaved.Items.Count;
            for (int i = 0; i < nCount; i++) {
                string sItem = m_cPreviouslySaved.Items[i].ToString();
                if (sItem.Equals(sMapFilename)) {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Puts the form into file mode by setting m_bFileMap and showing Browse; ShowURLMode does
        /// the reverse.
        /// </summary>
        private void ShowFileMode()
        {
            m_bFileMap = true;
            m_cFilenameLabel.Text = "Filename:";
            m_cBrowse.Visible = true;
        }

        private void ShowURLMode()
        {
            m_bFileMap = false;
            m_cFilenameLabel.Text = "Map URL:";
            m_cBrowse.Visible = false;
        }
    }
}
