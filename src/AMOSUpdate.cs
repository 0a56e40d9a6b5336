using System;
using System.Collections.Generic;
using System.IO;

namespace BoatCaptainMap
{
    /// <summary>
    /// The contents of an extracted amos_update*.zip. Its file amos_update.txt describes the update,
    /// one "keyword value" line each: "folder &lt;remote folder&gt;" starts a remote folder, each
    /// "file &lt;path in the zip&gt;" after it is uploaded into that folder under its own name, and
    /// each "command &lt;shell command&gt;" is run on AMOS afterwards, in order.
    /// </summary>
    public class AMOSUpdate
    {
        public static string UPDATE_DESCRIPTION_FILE = "amos_update.txt";

        private string m_sFolder;
        private List<string> m_remoteFolders;
        private List<List<string>> m_filesToUpload;
        private List<string> m_updateCommands;

        /// <summary>
        /// Valid when the description file is there and every file it names is in the folder.
        /// </summary>
        public static bool IsValid(string sFolder)
        {
            if (!File.Exists(Path.Combine(sFolder, UPDATE_DESCRIPTION_FILE)))
            {
                return false;
            }
            AMOSUpdate update = new AMOSUpdate(sFolder);
            for (int i = 0; i < update.GetNumRemoteFolders(); i++)
            {
                string sRemoteName;
                for (int j = 0; j < update.GetNumFilesToUpload(i); j++)
                {
                    if (!File.Exists(update.GetFileToUpload(i, j, out sRemoteName)))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        public AMOSUpdate(string sFolder)
        {
            m_sFolder = sFolder;
            m_remoteFolders = new List<string>();
            m_filesToUpload = new List<List<string>>();
            m_updateCommands = new List<string>();

            string sDescriptionFile = Path.Combine(sFolder, UPDATE_DESCRIPTION_FILE);
            if (!File.Exists(sDescriptionFile))
            {
                return;
            }
            foreach (string sLine in File.ReadAllLines(sDescriptionFile))
            {
                string sText = sLine.Trim();
                int nSpace = sText.IndexOf(' ');
                if (nSpace <= 0)
                {
                    continue;
                }
                string sKeyword = sText.Substring(0, nSpace);
                string sValue = sText.Substring(nSpace + 1).Trim();
                if (sKeyword == "folder")
                {
                    m_remoteFolders.Add(sValue);
                    m_filesToUpload.Add(new List<string>());
                }
                else if (sKeyword == "file" && m_remoteFolders.Count > 0)
                {
                    m_filesToUpload[m_filesToUpload.Count - 1].Add(sValue);
                }
                else if (sKeyword == "command")
                {
                    m_updateCommands.Add(sValue);
                }
            }
        }

        public int GetNumRemoteFolders()
        {
            return m_remoteFolders.Count;
        }

        public string GetRemoteFolder(int nFolderIndex)
        {
            if (nFolderIndex < 0 || nFolderIndex >= m_remoteFolders.Count)
            {
                return null;
            }
            return m_remoteFolders[nFolderIndex];
        }

        public int GetNumFilesToUpload(int nFolderIndex)
        {
            if (nFolderIndex < 0 || nFolderIndex >= m_remoteFolders.Count)
            {
                return 0;
            }
            return m_filesToUpload[nFolderIndex].Count;
        }

        /// <summary>
        /// The local path of a file to upload, with its name on AMOS in sRemoteName; null past the
        /// last file of the folder.
        /// </summary>
        public string GetFileToUpload(int nFolderIndex, int nFileIndex, out string sRemoteName)
        {
            sRemoteName = null;
            if (nFileIndex < 0 || nFileIndex >= GetNumFilesToUpload(nFolderIndex))
            {
                return null;
            }
            string sZipPath = m_filesToUpload[nFolderIndex][nFileIndex].Replace('\\', '/');
            sRemoteName = sZipPath.Substring(sZipPath.LastIndexOf('/') + 1);
            return Path.Combine(m_sFolder, sZipPath.Replace('/', Path.DirectorySeparatorChar));
        }

        public List<string> GetUpdateCommands()
        {
            return m_updateCommands;
        }
    }
}
