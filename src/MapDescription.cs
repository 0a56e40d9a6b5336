/*
 * Collects a name, description and optional tags for saving a map, prefilled from the map's
 * existing item when it has one. The OK button requires a non-blank name and description, stores
 * the trimmed values in public fields and closes with OK, while Cancel closes with Cancel. Callers
 * should read the fields only after an OK result, since a failed check can leave the name already
 * set.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Esri.ArcGISRuntime.Mapping;

namespace BoatCaptainMap
{
    public partial class MapDescription : Form
    {
        public string m_sMapName;
        public string m_sDescription;
        public string m_sTags;
        private Map m_map;

        /// <summary>
        /// map must not be null, because the Load handler reads m_map.Item.
        /// </summary>
        public MapDescription(Map map)
        {
            m_map = map;
            InitializeComponent();
        }

        private void MapDescription_Load(object sender, EventArgs e)
        {
            // A map with no Item, or an Item with null fields, leaves the matching boxes empty.
            if (m_map.Item != null) {
                if (m_map.Item.Title != null) {
                    m_cMapName.Text = m_map.Item.Title;
                }
                else m_cMapName.Text = "";
                if (m_map.Item.Description != null) {
                    m_cDescription.Text = m_map.Item.Description;
                }
                else m_cDescription.Text = "";
                if (m_map.Item.Tags != null) {
                    string sTagList = "";
                    int nCount = m_map.Item.Tags.Count; ;
                    // Each tag is followed by ", " and the last two characters are then cut off,
                    // so tags sail and lake give "sail, lake"; an empty tag list gives an empty
                    // box.
                    for (int i=0; i<nCount; i++) {
                        string sTag = string.Format("{0}, ", m_map.Item.Tags[i]);
                        sTagList += sTag;
                    }
                    if( nCount > 0 ) {
                        sTagList = sTagList.Substring(0, sTagList.Length - 2);
                    }
                    m_cTags.Text = sTagList;
                }
                else m_cTags.Text = "";
            }
            else
            {
                m_cMapName.Text = "";
                m_cDescription.Text = "";
                m_cTags.Text = "";
            }

        }

        private void m_cOKButton_Click(object sender, EventArgs e)
        {
            m_sMapName = m_cMapName.Text;
            m_sMapName = m_sMapName.Trim();
            if (m_sMapName.Length <= 0) {
                MessageBox.Show("Error, must specify a map name.", "Error");
                return;
            }

            m_sDescription = m_cDescription.Text;
            m_sDescription = m_sDescription.Trim();
            if (m_sDescription.Length <= 0) {
                MessageBox.Show("Error, must specify a map description.", "Error");
                return;
            }

            // Tags are optional and kept as one trimmed string; they are not split into separate
            // tags here.
            m_sTags = m_cTags.Text;
            m_sTags = m_sTags.Trim();

            DialogResult = DialogResult.OK;
            Close();
        }

        private void m_cCancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
