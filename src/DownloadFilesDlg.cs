/*
 * Downloads a list of remote files through an AMOS connection into a folder, showing progress per
 * file and per byte. Load starts a BackgroundWorker whose DoWork calls ReceiveFile for each name
 * in order. For each file it also starts a polling thread that reads byte counters from the AMOS
 * object about once a second and pushes text and bar updates to the UI with Invoke. Finished files
 * go through ReportProgress to ProgressChanged, and the worker's result string reaches
 * WorkCompleted, which shows a message box and closes the form. Closing sets m_bExitThread, which
 * stops the worker before its next file and stops the pollers.
 */
#pragma warning disable SYSLIB0003
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace BoatCaptainMap
{
    public partial class DownloadFilesDlg : Form
    {
        /// <summary>
        /// Connection that performs the transfers and exposes the byte counters the pollers read;
        /// when null, DoWork ends at once with a "not connected" result.
        /// </summary>
        private AMOS m_amos;
        private int m_nFileType;
        private string m_sOutputFolder;
        /// <summary>
        /// The dialog's own copy of the caller's list, filled in the constructor, so later changes
        /// to the caller's list do not affect the download.
        /// </summary>
        private List<string> m_remoteFilenames;
        private BackgroundWorker m_backGroundWorker;
        /// <summary>
        /// Newest poller thread; each poller stops once this no longer refers to itself, so only
        /// one poller keeps running.
        /// </summary>
        private System.Threading.Thread m_progressThread;
        /// <summary>
        /// True while the DoWork loop runs; FormClosing waits on it.
        /// </summary>
        private bool m_bDownloadThreadRunning;
        /// <summary>
        /// Set by FormClosing; the worker checks it before each file and the pollers check it
        /// before each poll.
        /// </summary>
        private bool m_bExitThread;
        /// <summary>
        /// Counts only files that ReceiveFile returned a name for.
        /// </summary>
        private int m_nNumFilesDownloaded;

        public DownloadFilesDlg(AMOS pAMOS, int nFileType, string sFolder, List<string> remoteFiles)
        {
            m_backGroundWorker = null;
            m_progressThread = null;
            m_bDownloadThreadRunning = false;
            m_bExitThread = false;
            m_amos = pAMOS;
            m_nFileType = nFileType;
            m_sOutputFolder = sFolder;
            // Ensures a non-empty folder ends in a backslash, e.g. "C:\Maps" becomes "C:\Maps\";
            // an empty folder stays empty.
            if (m_sOutputFolder.Length > 0)
            {
                if (m_sOutputFolder[m_sOutputFolder.Length-1] != '\\')
                {
                    m_sOutputFolder += "\\";
                }
            }
            m_nNumFilesDownloaded = 0;

            int nNumFiles = remoteFiles.Count;
            m_remoteFilenames = new List<string>();
            for (int i = 0; i < nNumFiles; i++)
            {
                m_remoteFilenames.Add(remoteFiles[i]);
            }

            InitializeComponent();
        }

        private void DownloadFilesDlg_Load(object sender, EventArgs e)
        {
            int nNumFiles = m_remoteFilenames.Count;

            // With no files the worker never starts, the labels keep their designer text and the
            // dialog stays open until the user closes it.
            if (nNumFiles > 0)
            {
                // The first file is shown here because ProgressChanged only describes the next
                // file after one finishes.
                string sStatus = string.Format("Downloading file 1 of {0:D}...", nNumFiles);
                m_cStatus1.Text = sStatus;
                m_cStatus2.Text = string.Format("Downloading file: {0}", m_remoteFilenames[0]);

                m_backGroundWorker = new System.ComponentModel.BackgroundWorker();

                m_backGroundWorker.DoWork += new DoWorkEventHandler(BackgroundWorker_DoWork);
                m_backGroundWorker.ProgressChanged += new ProgressChangedEventHandler(BackgroundWorker_ProgressChanged);
                m_backGroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BackgroundWorker_WorkCompleted);

                m_backGroundWorker.RunWorkerAsync();
            }
        }

        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Must be set before the first ReportProgress call, which throws when progress
            // reporting is off.
            m_backGroundWorker.WorkerReportsProgress = true;
            if (m_amos == null)
            {
                e.Result = "Error, not connected.";
                return;
            }
            // Set only after the null check, so the "not connected" path never marks the loop as
            // running.
            m_bDownloadThreadRunning = true;
            m_bExitThread = false;
            int nNumFiles = m_remoteFilenames.Count;

            for (int i = 0; i < nNumFiles; i++)
            {
                if (m_bExitThread)
                {
                    e.Result = "Download canceled.";
                    m_bDownloadThreadRunning = false;
                    return;
                }
                // A fresh poller per file runs alongside the ReceiveFile call; storing it here
                // tells the previous file's poller to stop at its next check.
                m_progressThread = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(ProgressThreadFunction));
                m_progressThread.Start(this);
                string sFile = m_amos.ReceiveFile(m_sOutputFolder, m_remoteFilenames[i]);
                // An empty name counts as failure: the loop stops at the first failed file, later
                // files are not tried, and the result names the failed one.
                if (sFile.Length > 0)
                {
                    // The percentage is files done, not bytes, e.g. file 2 of 4 reports 50. The
                    // last file reports exactly 100, which ProgressChanged shows as complete. The
                    // number of files done goes with it, since the handler may run later.
                    m_backGroundWorker.ReportProgress(100 * (i + 1) / nNumFiles, i + 1);
                    m_nNumFilesDownloaded++;
                }
                else
                {
                    string sError = string.Format("Error downloading file: {0}", m_remoteFilenames[i]);
                    e.Result = sError;
                    m_bDownloadThreadRunning = false;
                    return;
                }
            }
            e.Result = "Download successful.";
            m_bDownloadThreadRunning = false;
        }

        /// <summary>
        /// Runs on the UI thread. Below 100, the number of files done picks the next file's number
        /// and name.
        /// </summary>
        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Example with 4 files: after the first, the percentage is 25 and UserState is 1,
            // giving "Downloading file 2 of 4" and the name at index 1.
            if (e.ProgressPercentage < 100)
            {
                int nNumFiles = m_remoteFilenames.Count;
                int nNumDone = (int)e.UserState;
                string sStatus = string.Format("Downloading file {0:D} of {1:D}", nNumDone+1, nNumFiles);
                m_cStatus1.Text = sStatus;
                string sFile = string.Format("Downloading file: {0}", m_remoteFilenames[nNumDone]);
                m_cStatus2.Text = sFile;
                m_cDownloadProgress.Value = e.ProgressPercentage;
            }
            else
            {
                m_cStatus1.Text = "Download complete.";
                m_cStatus2.Text = "";
                m_cDownloadProgress.Value = 100;
            }
        }

        private void BackgroundWorker_WorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Any message containing "error", in any case, gets the error icon. "Download
            // canceled." is shown as information.
            // A worker that threw has no Result; its error is shown instead.
            m_cStatus1.Text = (e.Error != null) ? string.Format("Error downloading files: {0}", e.Error.Message) : e.Result.ToString();
            m_cStatus2.Text = "";
            if (m_cStatus1.Text.ToLower().IndexOf("error") >= 0)
            {
                MessageBox.Show(m_cStatus1.Text, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                MessageBox.Show(m_cStatus1.Text, "Download", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            // Closing raises FormClosing; by now DoWork has returned, so its wait usually ends at
            // the first check.
            Close();
        }

        private void DownloadFilesDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The worker checks this flag only between files, so a file already in transfer is not
            // interrupted. The wait polls every 100 ms on the UI thread for at most two seconds,
            // and the form closes afterwards whether or not the worker has stopped.
            m_bExitThread = true;
            DateTime exitTime = DateTime.Now.AddSeconds(2);
            while (DateTime.Now < exitTime)
            {
                if (!m_bDownloadThreadRunning)
                {
                    break;
                }
                System.Threading.Thread.Sleep(100);
            }
        }

        private void ProgressThreadFunction(object pWnd)
        {
            // Milliseconds between polls.
            int delay = 1000;
            // A poller also ends once the next file's poller has started.
            while (!m_bExitThread && (m_progressThread == System.Threading.Thread.CurrentThread))
            {
                // The counters are read through ToString and parsed, so any value whose text is a
                // whole number works; text that is not an int leaves the display unchanged for
                // this poll.
                if (m_amos.m_bytesDownloaded != null)
                {
                    string sBytesDownloaded = m_amos.m_bytesDownloaded.ToString();
                    string sBytes = m_amos.m_bytesToDownload.ToString();
                    int nTotalBytes = 0;
                    int nBytesDownloaded = 0;

                    if (sBytesDownloaded != null && sBytes != null)
                    {
                        if (int.TryParse(sBytesDownloaded, out nBytesDownloaded))
                        {
                            if (int.TryParse(sBytes, out nTotalBytes))
                            {
                                if (nTotalBytes > 0)
                                {
                                    string sProgressText = string.Format("Downloaded {0} of {1} bytes.", nBytesDownloaded, nTotalBytes);
                                    // Invoke is needed because this runs on the poller thread, not
                                    // the UI thread.
                                    m_cStatus1.Invoke(new Action(() => m_cStatus1.Text = sProgressText));

                                    // The 100L product avoids int overflow on large files; e.g.
                                    // 512 of 2048 bytes gives 25.
                                    int nProgress = (int)((100L * nBytesDownloaded) / nTotalBytes);
                                    m_cDownloadProgress.Invoke(new Action(() => m_cDownloadProgress.Value = nProgress));

                                    // The poller ends itself once the file's bytes are all
                                    // counted.
                                    if (nBytesDownloaded >= nTotalBytes)
                                    {
                                        return;
                                    }
                                }
                                else
                                {
                                    // With no total in the counters, a serial-port connection
                                    // falls back to the getter methods, and progress is shown only
                                    // after at least one byte has arrived.
                                    if (m_amos.m_bSerportConnection)
                                    {
                                        // Old telemetry radios.
                                        nTotalBytes = m_amos.GetBytesToDownload();
                                        if (nTotalBytes > 0)
                                        {
                                            nBytesDownloaded = m_amos.GetBytesDownloaded();
                                            if (nBytesDownloaded > 0)
                                            {
                                                string sProgressText = string.Format("Downloaded {0} of {1} bytes.", nBytesDownloaded, nTotalBytes);
                                                m_cStatus1.Invoke(new Action(() => m_cStatus1.Text = sProgressText));

                                                int nProgress = (int)((100L * nBytesDownloaded) / nTotalBytes);
                                                m_cDownloadProgress.Invoke(new Action(() => m_cDownloadProgress.Value = nProgress));

                                                if (nBytesDownloaded >= nTotalBytes)
                                                {
                                                    return;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Also sleeps when nothing could be shown, so an idle poller checks once a second.
                System.Threading.Thread.Sleep(delay);
            }
        }
    }
}
