using System;
using System.Collections.Generic;
using System.IO;

namespace BoatCaptainMap
{
    /// <summary>
    /// The maps the user saved, newest first, kept in SavedMaps.txt beside the executable as one
    /// "title&lt;tab&gt;link" line a map. A link that does not start with http is a course file.
    /// </summary>
    public class MapsList
    {
        private string m_sListFilename;
        private List<string> m_titles;
        private List<string> m_links;

        public MapsList()
        {
            m_sListFilename = string.Format("{0}SavedMaps.txt", AppDomain.CurrentDomain.BaseDirectory);
            m_titles = new List<string>();
            m_links = new List<string>();
            if (File.Exists(m_sListFilename))
            {
                foreach (string sLine in File.ReadAllLines(m_sListFilename))
                {
                    int nTab = sLine.IndexOf('\t');
                    if (nTab >= 0)
                    {
                        m_titles.Add(sLine.Substring(0, nTab));
                        m_links.Add(sLine.Substring(nTab + 1));
                    }
                }
            }
        }

        public int Count()
        {
            return m_links.Count;
        }

        /// <summary>
        /// A course file shows as its path; a web map as its title and link.
        /// </summary>
        public string GetFullDescription(int nIndex)
        {
            if (IsFileMap(nIndex))
            {
                return m_links[nIndex];
            }
            return string.Format("{0} ({1})", m_titles[nIndex], m_links[nIndex]);
        }

        public bool IsFileMap(int nIndex)
        {
            return m_links[nIndex].ToLower().IndexOf("http") != 0;
        }

        public string GetLink(int nIndex)
        {
            return m_links[nIndex];
        }

        /// <summary>
        /// Puts the map first in the list and saves the list.
        /// </summary>
        public void AddMap(string sTitle, string sLink)
        {
            m_titles.Insert(0, sTitle.Replace('\t', ' '));
            m_links.Insert(0, sLink);
            List<string> lines = new List<string>();
            for (int i = 0; i < m_links.Count; i++)
            {
                lines.Add(string.Format("{0}\t{1}", m_titles[i], m_links[i]));
            }
            File.WriteAllLines(m_sListFilename, lines);
        }
    }
}
