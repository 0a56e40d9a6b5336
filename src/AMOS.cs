/*
 * Wraps the native AMOSLink library that drives a remote boat, over either a serial link or a
 * TCP/IP link, and exposes the results as .NET strings, floats and lists. Nearly every wrapper
 * picks the Serport_ or Network_ form of a native call from m_bSerportConnection, and most hold
 * m_commsMutex around that call so that the polling thread, the RTK forwarder and user commands
 * never interleave on the link. StartCommunications starts a thread that reads GPS, compass and
 * sensor text once per cycle and queues the results to MainWindow through its Dispatcher. Between
 * reads, the same thread waits about 30 seconds in 100 ms steps and forwards RTK correction bytes
 * from a local COM port. Other methods move the thrusters, list, send, receive and delete remote
 * files, and load or stop remote scripts, while static helpers encrypt strings, check local script
 * files and pull numbers out of sensor text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Threading;
using System.IO.Ports;
using System.IO;

namespace BoatCaptainMap
{
    /// <summary>
    /// One instance holds the state of one link: the link type, the RTK port, the comms thread and
    /// its flags, and the mutex that the wrappers share.
    /// </summary>
    public class AMOS
    {
        // Serial port and network functions

        public static int CONNECTED_OK = 0;

        // Thruster movement commands. Note that the actual directions and arguments
        // may need to be switched when moving to PID controlling of rudder angle
        // and trruster power/speed.
        public static int THRUST_FORWARDS = 0;
        /// <summary>
        /// These values go as nCommand to Serport_SendThrusterCommand or
        /// Network_SendThrusterCommand; MoveForward, MoveLeft, MoveRight, SlowDown and Stop each
        /// send exactly one of them.
        /// </summary>
        public static int THRUST_LEFT = 1;
        public static int THRUST_RIGHT = 2;
        public static int THRUST_BACK = 3;
        public static int REQUEST_IMAGE = 4;
        public static int THRUST_STOP = 5;

        public static int MAX_THRUST = 10;

        // Filenames for reading the remote file lists
        public static int REMOTE_SCRIPT_FILES = 0;
        /// <summary>
        /// Passed as nFileType to the GetRemoteFiles imports, one value for each of the four list
        /// methods; DeleteRemoteFiles passes on whatever type its caller supplies.
        /// </summary>
        public static int REMOTE_DATA_FILES = 1;
        public static int REMOTE_LOG_FILES = 2;
        public static int REMOTE_IMAGE_FILES = 3;

        // Settings types for refreshing AMOS settings
        public static int AMOS_ALARM_SETTINGS = 1;
        /// <summary>
        /// Passed unchanged as nSettingsType to RefreshSettings; note that these start at 1, not 0.
        /// </summary>
        public static int AMOS_LIDAR_SETTINGS = 2;
        public static int AMOS_SENSOR_SETTINGS = 3;
        public static int AMOS_CAMERA_SETTINGS = 4;
        public static int AMOS_BATTERY_SETTINGS = 5;

        // Network properties
        public static string DEFAULT_IP_ADDRESS = "192.168.5.1";

        public static int DEFAULT_SSH_PORT = 22;
        /// <summary>
        /// The constructor copies this value into m_nNetworkPortNumber.
        /// </summary>
        public static int DEFAULT_NET_CONNECT_PORT = 81;

        public static string DEFAULT_AMOS_USERNAME = "pi";
        public static string DEFAULT_AMOS_PASSWORD = "CHANGE_ME";

        // Default buffer size for returning remote filenames
        public static int REMOTE_FILENAMES_BUFSIZE = 20000;

        // Default video recording parameters
        public static int DEFAULT_VIDEO_DURATION_SEC = 300;    // 5 minutes
        public static string DEFAULT_VIDEO_FILENAME_PREFIX = "Vid";

        /// <summary>
        /// While true, the comms thread sleeps in 1 second steps without polling, without
        /// forwarding RTK data and without taking the mutex, but it still reacts to m_bExitThread.
        /// </summary>
        public bool m_bPauseDataCollection = false;
        /// <summary>
        /// Both stay null until a serial ReceiveFile replaces them with new 32-character builders
        /// holding "0", which Serport_GetFile is given to write its progress into.
        /// </summary>
        public StringBuilder m_bytesToDownload = null;
        public StringBuilder m_bytesDownloaded = null;
        /// <summary>
        /// Read on every call to choose the Serport_ or Network_ native function; the constructor
        /// leaves it false, which selects the network functions.
        /// </summary>
        public bool m_bSerportConnection = false;
        public int m_nSerport = 0;
        /// <summary>
        /// COM port number for incoming RTK data, so 3 means "COM3"; a value of 0 makes the comms
        /// thread plainly sleep, and CheckForRTKData ignores any value of 0 or less.
        /// </summary>
        public int m_nRTKPort = 0;
        public string m_sIPAddr = "";
        /// <summary>
        /// Set by StopCommunications and read by the comms thread at the top of each cycle and
        /// after each 100 ms wait step.
        /// </summary>
        public bool m_bExitThread = false;
        public int m_nNetworkPortNumber;
        /// <summary>
        /// Written directly by the float.TryParse calls in ParseDistTraveledRemaining on the comms
        /// thread; when a value is present but does not parse, TryParse leaves the field at 0.
        /// </summary>
        public float m_fDistTraveled = 0.0f;
        public float m_fDistRemaining = 0.0f;
        /// <summary>
        /// Opened on first use by CheckForRTKData and kept open afterwards; null means it has not
        /// been opened yet or the last attempt to open it failed.
        /// </summary>
        SerialPort m_rtkPort = null;
        /// <summary>
        /// True while AMOSThreadFunction is running its loop; StopCommunications polls it to learn
        /// when the thread has finished.
        /// </summary>
        private bool m_bCommsThreadRunning;
        private Thread m_amosThread;
        /// <summary>
        /// Serializes native calls on the link. A Mutex belongs to the thread that acquired it and
        /// has to be released on that same thread, which is why each early return inside a locked
        /// section calls ReleaseMutex first.
        /// </summary>
        private Mutex m_commsMutex;

        /// <summary>
        /// Signature of the MainWindow update methods that are queued through
        /// Dispatcher.BeginInvoke, each taking one string.
        /// </summary>
        private delegate void OneArgDelegate(string arg);

        /// <summary>
        /// Native entry points, all using the C calling convention. Most come in pairs, a Serport_
        /// form for the serial link and a Network_ form for TCP/IP. The wrappers treat an integer
        /// result of 0 (CONNECTED_OK) as success, except for DeleteFiles, where the wrapper counts
        /// a positive result as success.
        /// </summary>
        [DllImport("AMOSLink.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Serport_StopRemoteProgram();

        [DllImport("AMOSLink.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Network_StopRemoteProgram();

        /// <summary>
        /// The text getters fill the StringBuilder and take nSize as its size; the wrappers pass
        /// the builder's Capacity as nSize.
        /// </summary>
        [DllImport("AMOSLink.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Serport_GetGPSData(StringBuilder gpsBuilder, int nSize);

        [DllImport("AMOSLink.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Network_GetGPSData(StringBuilder gpsBuilder, int nSize);

        [DllImport("AMOSLink.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Serport_GetCompassData(StringBuilder compassBuilder, int nSize);

        [DllImport("AMOSLink.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Network_GetCompassData(StringBuilder compassBuilder, int nSize);

        [DllImport("AMOSLink.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Serport_GetSensorData(StringBuilder diagnosticsBuilder, int nSize);

        [DllImport("AMOSLink.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Network_GetSensorData(StringBuilder diagnosticsBuilder, int nSize);

        [DllImport("AMOSLink.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Serport_SendThrusterCommand(int nCommand);

        [DllImport("AMOSLink.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Network_SendThrusterCommand(int nCommand);

        /// <summary>
        /// These return the reading itself as a float rather than a status code, and GetRudderAngle
        /// and GetSpeed pass that value through unchanged.
        /// </summary>
        [DllImport("AMOSLink.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern float Serport_GetRudderAngle();

        [DllImport("AMOSLink.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern float Network_GetRudderAngle();

        [DllImport("AMOSLink.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern float Serport_GetThrusterPower();

        [DllImport("AMOSLink.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern float Network_GetThrusterPower();

        [DllImport("AMOSLink.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Serport_GetRemoteScriptStatus(StringBuilder remoteScriptStatusBuilder, int nSize);

        [DllImport("AMOSLink.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Network_GetRemoteScriptStatus(StringBuilder remoteScriptStatusBuilder, int nSize);

        /// <summary>
        /// Whatever this returns is handed straight back to the caller of RemoteStepChange.
        /// </summary>
        [DllImport("AMOSLink.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Serport_RemoteScriptStepChange(int nStepChange);

        [DllImport("AMOSLink.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Network_RemoteScriptStepChange(int nStepChange);

        [DllImport("AMOSLink.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Serport_GetRemoteFiles(StringBuilder remoteFilesBuilder, int nSize, int nFileType);

        [DllImport("AMOSLink.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Network_GetRemoteFiles(StringBuilder remoteFilesBuilder, int nSize, int nFileType);

        /// <summary>
        /// Takes a remote script name and its length without the terminator; StopRemoteScript calls
        /// it with an empty name and a size of 0.
        /// </summary>
        [DllImport("AMOSLink.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Serport_UseRemoteScript(StringBuilder remoteFileNameBuilder, int nSize);

        [DllImport("AMOSLink.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Network_UseRemoteScript(StringBuilder remoteFileNameBuilder, int nSize);

        /// <summary>
        /// Takes the local source path and the remote destination path, each with its length
        /// without the terminator.
        /// </summary>
        [DllImport("AMOSLink.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Serport_SendFile(StringBuilder filenameBuilder, int nFilenameSize, StringBuilder destPathBuilder, int nDestPathSize);

        [DllImport("AMOSLink.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Network_SendFile(StringBuilder filenameBuilder, int nFilenameSize, StringBuilder destPathBuilder, int nDestPathSize);

        /// <summary>
        /// These take the destination buffer first and the source second, with nSize as the source
        /// length; they do not depend on the link, so they have no Serport_ and Network_ pair.
        /// </summary>
        [DllImport("AMOSLink.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int EncryptStr(StringBuilder destBuf, StringBuilder sourceBuf, int nSize);

        [DllImport("AMOSLink.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int DecryptStr(StringBuilder destBuf, StringBuilder sourceBuf, int nSize);

        /// <summary>
        /// The network form takes only two builders, while the serial form adds two more that
        /// receive the downloaded and total byte counts as text.
        /// </summary>
        [DllImport("AMOSLink.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Network_GetFile(StringBuilder remoteFilename, StringBuilder destPath);

        [DllImport("AMOSLink.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Serport_GetFile(StringBuilder remoteFilename, StringBuilder destPath, StringBuilder bytesDownloaded, StringBuilder bytesToDownload);

        [DllImport("AMOSLink.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Serport_RefreshSettings(int nSettingsType);

        [DllImport("AMOSLink.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Network_RefreshSettings(int nSettingsType);

        [DllImport("AMOSLink.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Serport_StopRemoteScript();

        [DllImport("AMOSLink.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Network_StopRemoteScript();

        /// <summary>
        /// RTK forwarding exists only in a network form, and CheckForRTKData calls it whatever the
        /// value of m_bSerportConnection.
        /// </summary>
        [DllImport("AMOSLink.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Network_SendRTKData(Byte[] rtkBuf, int nRTKBufSize);

        /// <summary>
        /// Progress counters exist only in serial form; GetBytesToDownload and GetBytesDownloaded
        /// return 0 for the network link without calling anything.
        /// </summary>
        [DllImport("AMOSLink.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Serport_GetBytesToDownload();

        [DllImport("AMOSLink.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Serport_GetBytesDownloaded();

        /// <summary>
        /// Takes a list of file names, each followed by "\n", together with its length and the file
        /// type.
        /// </summary>
        [DllImport("AMOSLink.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Network_DeleteFiles(StringBuilder filesToDelete, int nFilesToDeleteSize, int nFileType);

        [DllImport("AMOSLink.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Serport_DeleteFiles(StringBuilder filesToDelete, int nFilesToDeleteSize, int nFileType);

        [DllImport("AMOSLink.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Serport_ResumeCourse();

        [DllImport("AMOSLink.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Network_ResumeCourse();

        /// <summary>
        /// Takes no size argument; the SampleAll wrapper supplies a builder with a capacity of 2048
        /// characters.
        /// </summary>
        [DllImport("AMOSLink.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Serport_SampleAll(StringBuilder data);

        [DllImport("AMOSLink.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Network_SampleAll(StringBuilder data);

        [DllImport("AMOSLink.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Serport_GetSensorTypes(StringBuilder sensorTypes, int nSize);

        [DllImport("AMOSLink.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Network_GetSensorTypes(StringBuilder sensorTypes, int nSize);

        /// <summary>
        /// Leaves the object on the network link with RTK forwarding off and no thread started, and
        /// creates the mutex unowned, so the first WaitOne on any thread succeeds at once.
        /// </summary>
        public AMOS()
        {
            m_bSerportConnection = false;
            m_nSerport = 0;
            m_nRTKPort = 0;
            m_fDistTraveled = 0.0f;
            m_fDistRemaining = 0.0f;

            m_sIPAddr = "";
            m_amosThread = null;
            m_rtkPort = null;

            m_nNetworkPortNumber = DEFAULT_NET_CONNECT_PORT;

            m_bytesToDownload = null;
            m_bytesDownloaded = null;

            m_bCommsThreadRunning = false;
            m_bExitThread = false;
            m_bPauseDataCollection = false;
            m_commsMutex = new Mutex();
        }

        /// <summary>
        /// Stops the polling thread first, waiting up to 2 seconds, and then sends the stop without
        /// taking the mutex; it returns true only when the native result equals CONNECTED_OK.
        /// </summary>
        public bool StopRemoteProgram()
        {
            StopCommunications();        // stop the background thread

            // Succeed if connection is serial port and the program can be successfully stopped
            if (m_bSerportConnection)
            {
                if (Serport_StopRemoteProgram() == CONNECTED_OK)
                    return true;
            }
            else        // or connection is TCP/IP and the program can be successfully stopped
            {
                if (Network_StopRemoteProgram() == CONNECTED_OK)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Stops the script through the same UseRemoteScript call that LoadRemoteScript uses,
        /// passing an empty name with a size of 0, and returns true when that call reports
        /// CONNECTED_OK.
        /// </summary>
        public bool StopRemoteScript()
        {
            // Specify an empty file name to tell AMOS to stop the remote script
            StringBuilder remoteFileNameBuilder = new StringBuilder("");
            bool bStopped = false;

            // Sent under the comms mutex so that it cannot interleave with a poll on the link
            m_commsMutex.WaitOne();
            // Succeed if connection is serial port and the program can be successfully stopped
            if (m_bSerportConnection)
            {
                if (Serport_UseRemoteScript(remoteFileNameBuilder, 0) == CONNECTED_OK)
                    bStopped = true;
            }
            else        // or connection is TCP/IP and the program can be successfully stopped
            {
                if (Network_UseRemoteScript(remoteFileNameBuilder, 0) == CONNECTED_OK)
                    bStopped = true;
            }
            m_commsMutex.ReleaseMutex();
            return bStopped;
        }

        /// <summary>
        /// Each call creates and starts a new thread that runs AMOSThreadFunction, passing the main
        /// window as the thread's object argument, and returns at once.
        /// </summary>
        public void StartCommunications(MainWindow pMainWnd)
        {
            // Start a background communications thread that polls the AMOS robot for navigation data.
            // For a serial port connection, the comms throughput is around 20 packets/second
            // For a WiFi connection, the comms throughput is around 80 packets/second
            m_amosThread = new Thread(AMOSThreadFunction);
            m_amosThread.Start(pMainWnd);
        }

        /// <summary>
        /// Reads up to 256 characters of GPS text and returns "" when the call gives a nonzero
        /// result or throws. It takes no mutex itself; the poll loop holds it. It then passes the
        /// text, even when empty, to ParseDistTraveledRemaining, which finds no tags in "" and so
        /// does nothing.
        /// </summary>
        public string GetGPSData(object mainWnd)
        {
            string sGPSData = "";
            StringBuilder gpsBuilder = new StringBuilder(256);
            int nSize = gpsBuilder.Capacity;
            int nRet = -1;

            if (m_bSerportConnection)
            {
                try
                {
                    nRet = Serport_GetGPSData(gpsBuilder, nSize);
                    if (nRet == 0)
                        sGPSData = gpsBuilder.ToString();
                }
                catch (Exception exc)
                {
                    // Catching here means a failing native call yields empty GPS data, which the
                    // poll loop skips, instead of an exception that would end the comms thread.
                    string sMsg = exc.ToString();
                }
            }
            else
            {
                try
                {
                    nRet = Network_GetGPSData(gpsBuilder, nSize);
                    if (nRet == 0)
                        sGPSData = gpsBuilder.ToString();
                }
                catch (Exception exc)
                {
                    string sMsg = exc.ToString();
                }
            }

            // As a convenience, just return the GPS data, and process
            // the distance traveled and remaining here. If this ends up
            // being a monlithic function, may need to move the 
            // parsing of the GPS data string to a separate function.
            ParseDistTraveledRemaining(sGPSData, mainWnd);

            return sGPSData;
        }

        /// <summary>
        /// Reads up to 256 characters of compass text and returns "" on a nonzero result. There is
        /// no try/catch and no mutex here, so a native exception reaches the caller, and the caller
        /// must hold the lock itself, as the poll loop does.
        /// </summary>
        public string GetCompassData()
        {
            string sCompassData = "";
            StringBuilder compassBuilder = new StringBuilder(256);
            int nSize = compassBuilder.Capacity;

            if (m_bSerportConnection)
            {
                if (Serport_GetCompassData(compassBuilder, nSize) == CONNECTED_OK)
                    sCompassData = compassBuilder.ToString();
            }
            else
            {
                if (Network_GetCompassData(compassBuilder, nSize) == CONNECTED_OK)
                    sCompassData = compassBuilder.ToString();
            }

            return sCompassData;
        }

        /// <summary>
        /// Same pattern as GetCompassData, but with a 1024-character buffer for the longer sensor
        /// report.
        /// </summary>
        public string GetDiagnosticData()
        {
            string sDiagData = "";
            StringBuilder diagnosticsBuilder = new StringBuilder(1024);
            int nSize = diagnosticsBuilder.Capacity;

            if (m_bSerportConnection)
            {
                if (Serport_GetSensorData(diagnosticsBuilder, nSize) == CONNECTED_OK)
                    sDiagData = diagnosticsBuilder.ToString();
            }
            else
            {
                if (Network_GetSensorData(diagnosticsBuilder, nSize) == CONNECTED_OK)
                    sDiagData = diagnosticsBuilder.ToString();
            }

            return sDiagData;
        }

        /// <summary>
        /// One cycle: if paused, sleep and loop again; otherwise lock, read GPS, and only when it
        /// is non-empty read compass and diagnostics and queue both UI updates; then unlock and
        /// wait out the interval while forwarding any RTK bytes. The cast assumes the thread
        /// argument is a MainWindow.
        /// </summary>
        private void AMOSThreadFunction(object pMainWnd)
        {
            MainWindow mainWnd = (MainWindow)pMainWnd;
            // 30000 / 100 gives 300 wait steps of about 100 ms, so the link is polled roughly
            // every 30 seconds; with RTK enabled each step lasts as long as CheckForRTKData keeps
            // reading.
            int nTotalTimeout = 30000;  // 30 seconds
            int nTimeout = 100;    

            m_bCommsThreadRunning = true;
            while (!m_bExitThread)
            {
                // The pause branch skips the mutex altogether, so user commands get the link
                // without contention while data collection is paused.
                if (m_bPauseDataCollection)
                {
                    Thread.Sleep(1000);
                    continue;       // Continue the loop until m_bExitThread is called
                }

                // Held across the GPS, compass and diagnostic reads, so that no user command can
                // land between them on the link.
                m_commsMutex.WaitOne();

                string sGPSData = GetGPSData(pMainWnd);
                if (sGPSData != null)
                {
                    // An empty string means the GPS read failed; in that case the cycle sends no
                    // compass or diagnostic request and makes no UI update.
                    if (sGPSData.Length > 0)
                    {
                        string sCompassData = GetCompassData();
                        // The two strings are joined with no separator, so UpdateGPSPosAndHeading
                        // receives GPS and compass text in a single string.
                        string sCompassAndGPSData = sGPSData + sCompassData;

                        // Update the map with the new GPS & compass data
                        Dispatcher dispatcher = mainWnd.Dispatcher;
                        // BeginInvoke queues the call on the UI thread and returns at once, so
                        // this thread never blocks on the UI, and window objects are touched only
                        // on their own thread.
                        dispatcher.BeginInvoke(DispatcherPriority.Normal, new OneArgDelegate(mainWnd.UpdateGPSPosAndHeading), sCompassAndGPSData);

                        // Update the diagnostic sensor data window
                        string sDiagnosticData = GetDiagnosticData();
                        dispatcher.BeginInvoke(DispatcherPriority.Normal, new OneArgDelegate(mainWnd.UpdateSensorDiagnostics), sDiagnosticData);
                    }
                }

                // Released before the long wait so that thruster commands and file operations can
                // use the link between polls.
                m_commsMutex.ReleaseMutex();

                int nLoopMax = nTotalTimeout / nTimeout;
                for (int i = 0; i < nLoopMax; i++)
                {
                    // Check once every 0.1 seconds to see if there is new RTK data to send
                    if (m_nRTKPort == 0)
                        Thread.Sleep(nTimeout);
                    else
                        CheckForRTKData(nTimeout);

                    // Checking after every step lets the thread leave within about one step, which
                    // fits inside the 2 second wait in StopCommunications.
                    if (m_bExitThread)
                        break;
                }
            }

            // Cleared only after the loop has ended, which is the signal StopCommunications waits
            // for.
            m_bCommsThreadRunning = false;
        }

        /// <summary>
        /// Sets the exit flag, then polls every 100 ms for up to 2 seconds until the thread reports
        /// that it has stopped. If the thread is still running after that, the method returns
        /// anyway, without joining or aborting the thread.
        /// </summary>
        public void StopCommunications()
        {
            m_bExitThread = true;   // We need to set on the GUI thread here
                                    // Wait up to two seconds for the comms thread to finish
            DateTime dtWaitMax = DateTime.Now.AddSeconds(2);
            while (DateTime.Now < dtWaitMax && m_bCommsThreadRunning)
                Thread.Sleep(100);
        }

        /// <summary>
        /// Every thruster command takes the mutex so it cannot land in the middle of a poll, and
        /// the native return code is ignored, so these methods report nothing back.
        /// </summary>
        public void MoveForward()
        {
            m_commsMutex.WaitOne();
            if (m_bSerportConnection)
                Serport_SendThrusterCommand(THRUST_FORWARDS);
            else
                Network_SendThrusterCommand(THRUST_FORWARDS);
            m_commsMutex.ReleaseMutex();
        }

        public void Stop()
        {
            m_commsMutex.WaitOne();
            if (m_bSerportConnection)
                Serport_SendThrusterCommand(THRUST_STOP);
            else
                Network_SendThrusterCommand(THRUST_STOP);
            m_commsMutex.ReleaseMutex();
        }

        public void MoveLeft()
        {
            m_commsMutex.WaitOne();
            if (m_bSerportConnection)
                Serport_SendThrusterCommand(THRUST_LEFT);
            else
                Network_SendThrusterCommand(THRUST_LEFT);
            m_commsMutex.ReleaseMutex();
        }

        public void MoveRight()
        {
            m_commsMutex.WaitOne();
            if (m_bSerportConnection)
                Serport_SendThrusterCommand(THRUST_RIGHT);
            else
                Network_SendThrusterCommand(THRUST_RIGHT);
            m_commsMutex.ReleaseMutex();
        }

        /// <summary>
        /// Sends THRUST_BACK.
        /// </summary>
        public void SlowDown()
        {
            m_commsMutex.WaitOne();
            if (m_bSerportConnection)
                Serport_SendThrusterCommand(THRUST_BACK);
            else
                Network_SendThrusterCommand(THRUST_BACK);
            m_commsMutex.ReleaseMutex();
        }

        /// <summary>
        /// Returns the thruster power reading from the native call as the speed.
        /// </summary>
        public float GetSpeed()
        {
            float fSpeed = 0.0f;

            m_commsMutex.WaitOne();
            if (m_bSerportConnection)
                fSpeed = Serport_GetThrusterPower();
            else
                fSpeed = Network_GetThrusterPower();
            m_commsMutex.ReleaseMutex();

            return fSpeed;
        }

        public float GetRudderAngle()
        {
            float fRudderAngle = 0.0f;

            m_commsMutex.WaitOne();
            if (m_bSerportConnection)
                fRudderAngle = Serport_GetRudderAngle();
            else
                fRudderAngle = Network_GetRudderAngle();
            m_commsMutex.ReleaseMutex();

            return fRudderAngle;
        }

        /// <summary>
        /// Reads up to 256 characters of script status under the mutex and returns "" when the call
        /// fails or throws.
        /// </summary>
        public string GetRemoteScriptStatus()
        {
            string sRemoteScriptStatus = "";
            StringBuilder remoteScriptStatusBuilder = new StringBuilder(256);
            int nSize = remoteScriptStatusBuilder.Capacity;
            int nRet = -1;

            m_commsMutex.WaitOne();
            if (m_bSerportConnection)
            {
                try
                {
                    nRet = Serport_GetRemoteScriptStatus(remoteScriptStatusBuilder, nSize);
                    if (nRet == 0)
                        sRemoteScriptStatus = remoteScriptStatusBuilder.ToString();
                }
                catch (Exception exc)
                {
                    string sMsg = exc.ToString();
                }
            }
            else
            {
                try
                {
                    nRet = Network_GetRemoteScriptStatus(remoteScriptStatusBuilder, nSize);
                    if (nRet == 0)
                        sRemoteScriptStatus = remoteScriptStatusBuilder.ToString();
                }
                catch (Exception exc)
                {
                    string sMsg = exc.ToString();
                }
            }
            m_commsMutex.ReleaseMutex();

            return sRemoteScriptStatus;
        }

        /// <summary>
        /// Passes nStepChange to the native call unchanged and returns its raw result rather than a
        /// bool.
        /// </summary>
        public int RemoteStepChange(int nStepChange)
        {
            int nRet = 0;

            m_commsMutex.WaitOne();
            if (m_bSerportConnection)
                nRet = Serport_RemoteScriptStepChange(nStepChange);
            else
                nRet = Network_RemoteScriptStepChange(nStepChange);
            m_commsMutex.ReleaseMutex();

            return nRet;
        }

        /// <summary>
        /// Fetches the remote script names as one newline-separated text of up to 20000 characters;
        /// any failure, including an exception, leaves the text empty and so produces an empty
        /// list.
        /// </summary>
        public List<string> GetRemoteScriptFiles()
        {
            string sRemoteFilenames = "";
            StringBuilder remoteFilenamesBuilder = new StringBuilder(REMOTE_FILENAMES_BUFSIZE);
            int nRemoteFilesSize = remoteFilenamesBuilder.Capacity;
            int nRet = -1;

            m_commsMutex.WaitOne();
            if (m_bSerportConnection)
            {
                try
                {
                    nRet = Serport_GetRemoteFiles(remoteFilenamesBuilder, nRemoteFilesSize, REMOTE_SCRIPT_FILES);
                    if (nRet == 0)
                        sRemoteFilenames = remoteFilenamesBuilder.ToString();
                }
                catch (Exception exc)
                {
                    string sMsg = exc.ToString();
                }
            }
            else
            {
                try
                {
                    nRet = Network_GetRemoteFiles(remoteFilenamesBuilder, nRemoteFilesSize, REMOTE_SCRIPT_FILES);
                    if (nRet == 0)
                        sRemoteFilenames = remoteFilenamesBuilder.ToString();
                }
                catch (Exception exc)
                {
                    string sMsg = exc.ToString();
                }
            }
            m_commsMutex.ReleaseMutex();

            // Splitting on both "\r" and "\n" with empty entries removed handles CRLF and LF
            // endings and drops blank lines: "a.txt\r\nb.txt\n" gives ["a.txt", "b.txt"].
            string[] rgsSeparator = new string[] { "\r", "\n" };
            string[] rgFilenames = sRemoteFilenames.Split(rgsSeparator, StringSplitOptions.RemoveEmptyEntries);

            List<string> scriptFilenames = new List<string>();
            for (int i = 0; i < rgFilenames.Length; i++)
                scriptFilenames.Add(rgFilenames[i]);

            return scriptFilenames;
        }

        /// <summary>
        /// sSelectedFile must not be null, because its Length is read before the mutex is taken.
        /// For "run1.txt" the builder gets capacity 9 and nSize is 8. If the call throws, nRet
        /// stays at -1 and the method returns false.
        /// </summary>
        public bool LoadRemoteScript(string sSelectedFile)
        {
            StringBuilder remoteFileNameBuilder = new StringBuilder(sSelectedFile, sSelectedFile.Length + 1);
            int nSize = sSelectedFile.Length;
            int nRet = -1;

            m_commsMutex.WaitOne();
            if (m_bSerportConnection == true)
            {
                try
                {
                    nRet = Serport_UseRemoteScript(remoteFileNameBuilder, nSize);
                }
                catch (Exception exc)
                {
                    string sMsg = exc.ToString();
                }
            }
            else
            {
                try
                {
                    nRet = Network_UseRemoteScript(remoteFileNameBuilder, nSize);
                }
                catch (Exception exc)
                {
                    string sMsg = exc.ToString();
                }
            }
            m_commsMutex.ReleaseMutex();

            return (nRet == 0);
        }

        /// <summary>
        /// Checks a local file, not a remote one; a file that cannot be opened counts as not a
        /// script.
        /// </summary>
        public static bool isValidScriptFile(string sScriptFilename)
        {
            int CHECK_LINES_MAX = 1000;     // check at most the first 1000 lines to save time.

            // Script file should start with a comment line specifying it as an AMOS boat commands script
            string sScriptHeader = "//boat commands script";

            // The script should contain at least one of the following commands
            string sLabelCmd = "label:";                // Include a label in your script for specifying a section to loop back to
            string sWaypointCmd = "waypoint:";          // Specify a waypoint coordinate to move to
            string sSampleCmd = "sample:";              // Use one of the five sensors to sample at a waypoint
            string sHeadingCmd = "heading:";            // Set the heading of the boat
            string sForwardCmd = "forward:";            // Go forward at a specified power for a specified time duration

            StreamReader myStream = null;
            try
            {
                myStream = new StreamReader(sScriptFilename);
            }
            catch (Exception)
            {
                return false;
            }

            string sNextLine = myStream.ReadLine();
            int nLine = 1;
            bool bValidScript = false;
            // The scan stops at the first line that contains any of the six strings anywhere,
            // case-sensitively, so a command word inside a comment line also marks the file as
            // valid.
            while ((sNextLine != null) && (nLine < CHECK_LINES_MAX))
            {
                if (sNextLine.IndexOf(sScriptHeader) >= 0)
                {
                    bValidScript = true;
                    break;
                }
                if (sNextLine.IndexOf(sLabelCmd) >= 0)
                {
                    bValidScript = true;
                    break;
                }
                if (sNextLine.IndexOf(sWaypointCmd) >= 0)
                {
                    bValidScript = true;
                    break;
                }
                if (sNextLine.IndexOf(sSampleCmd) >= 0)
                {
                    bValidScript = true;
                    break;
                }
                if (sNextLine.IndexOf(sHeadingCmd) >= 0)
                {
                    bValidScript = true;
                    break;
                }
                if (sNextLine.IndexOf(sForwardCmd) >= 0)
                {
                    bValidScript = true;
                    break;
                }
                // nLine counts only lines actually read, so reaching the end of the file ends the
                // loop through the null check, not through the count.
                sNextLine = myStream.ReadLine();
                if (sNextLine != null)
                    nLine++;
            }

            // Close the file
            myStream.Close();
            return bValidScript;
        }

        /// <summary>
        /// Builds the remote destination as the folder, then "/", then the local file name without
        /// its directory. For example, "scripts" and "C:\x\a.txt" give "scripts/a.txt", "scripts/"
        /// gives the same, and an empty folder gives "./a.txt".
        /// </summary>
        public bool SendFile(string sFilename, string sDestFolder)
        {
            StringBuilder filenameBuilder = new StringBuilder(sFilename, sFilename.Length + 1);

            // Figure out the append the sFilename to the destination folder name to create the destPath
            string sSrcFilename = Path.GetFileName(sFilename);
            string sDestPath = sDestFolder;
            if ((sDestPath.Length > 0) && (!sDestPath.EndsWith("/")))
                sDestPath = sDestFolder + "/";
            else if (sDestPath.Length == 0)
                sDestPath = "./";
            sDestPath = sDestPath + sSrcFilename;

            StringBuilder destPathBuilder = new StringBuilder(sDestPath, sDestPath.Length + 1);
            // Both sizes are string lengths without the terminator, while each builder's capacity
            // is one larger.
            int nFilenameSize = sFilename.Length;
            int nDestPathSize = sDestPath.Length;

            int nRet = -1;
            m_commsMutex.WaitOne();

            // Set serial or nework communications
            if (m_bSerportConnection)
            {
                try
                {
                    nRet = Serport_SendFile(filenameBuilder, nFilenameSize, destPathBuilder, nDestPathSize);
                }
                catch (Exception exc)
                {
                    string sMsg = exc.ToString();
                }
            }
            else
            {
                try
                {
                    nRet = Network_SendFile(filenameBuilder, nFilenameSize, destPathBuilder, nDestPathSize);
                }
                catch (Exception exc)
                {
                    string sMsg = exc.ToString();
                }
            }
            m_commsMutex.ReleaseMutex();

            return (nRet == 0);
        }

        /// <summary>
        /// EncryptStr writes into its first argument, destBuilder. It returns "" if the native call
        /// fails.
        /// </summary>
        public static string Encrypt(string sVal)
        {
            // Copy the string into a string builder
            StringBuilder sourceBuilder = new StringBuilder(sVal, sVal.Length+1);
            // The destination gets the same capacity as the source, the length plus one; a null
            // sVal throws before the native call.
            StringBuilder destBuilder = new StringBuilder(sVal.Length + 1);
            int nSize = sVal.Length;
            string sEncrypted = "";

            // Perform a simple encryption/decryption, just to make it possible to read the password in a plain text file
            int nRet = EncryptStr(destBuilder, sourceBuilder, nSize);
            if (nRet == 0)
                sEncrypted = destBuilder.ToString();

            return sEncrypted;
        }

        /// <summary>
        /// Mirrors Encrypt by calling DecryptStr, and returns "" when the native result is nonzero.
        /// </summary>
        public static string Decrypt(string sVal)
        {
            // Copy the string into a string builder
            StringBuilder sourceBuilder = new StringBuilder(sVal, sVal.Length + 1);
            StringBuilder destBuilder = new StringBuilder(sVal.Length + 1);
            int nSize = sVal.Length;
            string sDecrypted = "";

            // Perform a simple encryption/decryption, just to make it possible to read the password in a plain text file
            int nRet = DecryptStr(destBuilder, sourceBuilder, nSize);
            if (nRet == 0)
                sDecrypted = destBuilder.ToString();

            return sDecrypted;
        }

        /// <summary>
        /// Saves the remote file under its last path segment and returns the local path, or "" on
        /// any failure. sDestFolder is joined with no separator added, so it must end in one; when
        /// it is null, the application's base directory is used.
        /// </summary>
        public string ReceiveFile(string sDestFolder, string sRemotePath)
        {
            int nLastSlash = sRemotePath.LastIndexOf('/');
            string sDestFilename = "";
            string sSrcFilename = "";
            string sAppFolder = AppDomain.CurrentDomain.BaseDirectory;

            // "logs/run.txt" gives "run.txt"; a path with no '/' is used whole.
            if (nLastSlash >= 0)
                sSrcFilename = sRemotePath.Substring(nLastSlash + 1);
            else
                sSrcFilename = sRemotePath;

            if (sDestFolder == null)
                sDestFilename = sAppFolder + sSrcFilename;
            else
                sDestFilename = sDestFolder + sSrcFilename;

            // See if we are downloading an image file. If so, we need the full path name in sRemotePath
            string sSrc = sRemotePath.ToLower();
            // The extension check is case-insensitive, so "pic.JPG" is fetched as
            // "./Images/pic.JPG"; the local name is fixed before this step and keeps just
            // "pic.JPG".
            if (sSrc.EndsWith(".jpg") || sSrc.EndsWith(".png"))
            {
                sRemotePath = "./Images/" + sRemotePath;
            }

            // Perform the file transfer
            StringBuilder remoteFilename = new StringBuilder(sRemotePath, sRemotePath.Length + 1);
            StringBuilder destPath = new StringBuilder(sDestFilename, sDestFilename.Length + 1);
            int nRet = -1;

            m_commsMutex.WaitOne();
            if (m_bSerportConnection)
            {
                try
                {
                    // New builders are made for each serial download, so progress text from an
                    // earlier transfer is not carried over.
                    m_bytesDownloaded = new StringBuilder("0", 32);
                    m_bytesToDownload = new StringBuilder("0", 32);
                    nRet = Serport_GetFile(remoteFilename, destPath, m_bytesDownloaded, m_bytesToDownload);
                }
                catch (Exception exc)
                {
                    string sMsg = exc.ToString();
                    // The mutex is released before this early return, because the thread that took
                    // it has to release it.
                    m_commsMutex.ReleaseMutex();
                    return "";
                }
            }
            else
            {
                try
                {
                    nRet = Network_GetFile(remoteFilename, destPath);
                }
                catch (Exception exc)
                {
                    string sMsg = exc.ToString();
                    m_commsMutex.ReleaseMutex();
                    return "";
                }
            }
            m_commsMutex.ReleaseMutex();

            // If there was an error, return empty string
            if (nRet != 0)
                return "";

            // Return the local destination filename
            return sDestFilename;
        }

        /// <summary>
        /// Asks the boat to reload one settings group, given by one of the AMOS_*_SETTINGS values;
        /// an exception releases the mutex and returns false, and otherwise the result is true only
        /// when the native call returns 0.
        /// </summary>
        public bool RefreshSettings(int nSettingsType)
        {
            int nRet = 0;

            m_commsMutex.WaitOne();
            if (m_bSerportConnection)
            {
                try
                {
                    nRet = Serport_RefreshSettings(nSettingsType);
                }
                catch (Exception exc)
                {
                    string sMsg = exc.ToString();
                    m_commsMutex.ReleaseMutex();
                    return false;
                }
            }
            else
            {
                try
                {
                    nRet = Network_RefreshSettings(nSettingsType);
                }
                catch (Exception exc)
                {
                    string sMsg = exc.ToString();
                    m_commsMutex.ReleaseMutex();
                    return false;
                }
            }
            m_commsMutex.ReleaseMutex();

            return (nRet == 0);
        }

        /// <summary>
        /// Same steps as GetRemoteScriptFiles, but requests REMOTE_DATA_FILES.
        /// </summary>
        public List<string> GetRemoteDataFiles()
        {
            string sRemoteFilenames = "";
            StringBuilder remoteFilenamesBuilder = new StringBuilder(REMOTE_FILENAMES_BUFSIZE);
            int nRemoteFilesSize = remoteFilenamesBuilder.Capacity;
            int nRet = -1;

            m_commsMutex.WaitOne();
            if (m_bSerportConnection)
            {
                try
                {
                    nRet = Serport_GetRemoteFiles(remoteFilenamesBuilder, nRemoteFilesSize, REMOTE_DATA_FILES);
                    if (nRet == 0)
                        sRemoteFilenames = remoteFilenamesBuilder.ToString();
                }
                catch (Exception exc)
                {
                    string sMsg = exc.ToString();
                }
            }
            else
            {
                try
                {
                    nRet = Network_GetRemoteFiles(remoteFilenamesBuilder, nRemoteFilesSize, REMOTE_DATA_FILES);
                    if (nRet == 0)
                        sRemoteFilenames = remoteFilenamesBuilder.ToString();
                }
                catch (Exception exc)
                {
                    string sMsg = exc.ToString();
                }
            }
            m_commsMutex.ReleaseMutex();

            string[] rgsSeparator = new string[] { "\r", "\n" };
            string[] rgFilenames = sRemoteFilenames.Split(rgsSeparator, StringSplitOptions.RemoveEmptyEntries);

            List<string> dataFilenames = new List<string>();
            for (int i = 0; i < rgFilenames.Length; i++)
                dataFilenames.Add(rgFilenames[i]);

            return dataFilenames;
        }

        /// <summary>
        /// Same steps as GetRemoteScriptFiles, but requests REMOTE_LOG_FILES.
        /// </summary>
        public List<string> GetRemoteLogFiles()
        {
            string sRemoteFilenames = "";
            StringBuilder remoteFilenamesBuilder = new StringBuilder(REMOTE_FILENAMES_BUFSIZE);
            int nRemoteFilesSize = remoteFilenamesBuilder.Capacity;
            int nRet = -1;

            m_commsMutex.WaitOne();
            if (m_bSerportConnection)
            {
                try
                {
                    nRet = Serport_GetRemoteFiles(remoteFilenamesBuilder, nRemoteFilesSize, REMOTE_LOG_FILES);
                    if (nRet == 0)
                        sRemoteFilenames = remoteFilenamesBuilder.ToString();
                }
                catch (Exception exc)
                {
                    string sMsg = exc.ToString();
                }
            }
            else
            {
                try
                {
                    nRet = Network_GetRemoteFiles(remoteFilenamesBuilder, nRemoteFilesSize, REMOTE_LOG_FILES);
                    if (nRet == 0)
                        sRemoteFilenames = remoteFilenamesBuilder.ToString();
                }
                catch (Exception exc)
                {
                    string sMsg = exc.ToString();
                }
            }
            m_commsMutex.ReleaseMutex();

            string[] rgsSeparator = new string[] { "\r", "\n" };
            string[] rgFilenames = sRemoteFilenames.Split(rgsSeparator, StringSplitOptions.RemoveEmptyEntries);

            List<string> logFilenames = new List<string>();
            for (int i = 0; i < rgFilenames.Length; i++)
                logFilenames.Add(rgFilenames[i]);

            return logFilenames;
        }

        /// <summary>
        /// Same steps as the other list methods, but one try covers both branches, which gives the
        /// same result: an empty list on failure.
        /// </summary>
        public List<string> GetRemoteImageFiles()
        {
            string sRemoteFilenames = "";
            StringBuilder remoteFilenamesBuilder = new StringBuilder(REMOTE_FILENAMES_BUFSIZE);
            int nRemoteFilesSize = remoteFilenamesBuilder.Capacity;
            int nRet = -1;

            m_commsMutex.WaitOne();

            try
            {
                if (m_bSerportConnection)
                {
                    nRet = Serport_GetRemoteFiles(remoteFilenamesBuilder, nRemoteFilesSize, REMOTE_IMAGE_FILES);
                    if (nRet == 0)
                        sRemoteFilenames = remoteFilenamesBuilder.ToString();
                }
                else
                {
                    nRet = Network_GetRemoteFiles(remoteFilenamesBuilder, nRemoteFilesSize, REMOTE_IMAGE_FILES);
                    if (nRet == 0)
                        sRemoteFilenames = remoteFilenamesBuilder.ToString();
                }
            }
            catch (Exception exc)
            {
                string sMsg = exc.ToString();
            }

            m_commsMutex.ReleaseMutex();

            string[] rgsSeparator = new string[] { "\r", "\n" };
            string[] rgFilenames = sRemoteFilenames.Split(rgsSeparator, StringSplitOptions.RemoveEmptyEntries);

            List<string> imageFilenames = new List<string>();
            for (int i = 0; i < rgFilenames.Length; i++)
                imageFilenames.Add(rgFilenames[i]);

            return imageFilenames;
        }

        /// <summary>
        /// Opens the RTK COM port on first use, then keeps reading whatever bytes arrive and
        /// forwards them until a read returns nothing or throws, such as a timeout when no more
        /// data comes.
        /// </summary>
        void CheckForRTKData(int nTimeout)
        {
            if (m_nRTKPort <= 0)
                return;

            // Do the port initialization here
            int nBufSize = 1024;
            if (m_rtkPort == null)
            {
                // An m_nRTKPort value of 3 gives "COM3".
                string sRTKPort = string.Format("COM{0}", m_nRTKPort);
                try
                {
                    // 115200 baud, with SerialPort's default of 8 data bits, no parity and one
                    // stop bit.
                    m_rtkPort = new SerialPort(sRTKPort, 115200);
                    m_rtkPort.Open();
                    // Drops bytes buffered before the port opened, so that only fresh correction
                    // data is forwarded.
                    m_rtkPort.DiscardInBuffer();
                }
                catch (Exception)
                {
                    // Leaving the port null makes the next wait step try to open it again.
                    m_rtkPort = null;
                    return;
                }

                // Read then waits at most nTimeout ms, 100 in the poll loop, and throws a
                // TimeoutException when nothing arrives, which ends the do-while.
                m_rtkPort.ReadTimeout = nTimeout;
            }

            // Read whatever bytes from the serial port we can
            // and send them on to the AMOS robot
            Byte[] rtkBuf = new Byte[nBufSize];
            int nRead = 0;
            bool bExcFound = false;
            do
            {
                nRead = 0;
                try
                {
                    // Read returns up to 1024 bytes, whatever is available, so a burst larger than
                    // that is forwarded in several passes of this loop.
                    nRead = m_rtkPort.Read(rtkBuf, 0, nBufSize);
                    if (nRead > 0)
                    {
                        // Sent under the comms mutex so it cannot interleave with a user command
                        m_commsMutex.WaitOne();
                        // The native result is ignored, so an RTK packet that fails to send is not
                        // retried.
                        Network_SendRTKData(rtkBuf, nRead);
                        m_commsMutex.ReleaseMutex();
                    }
                }
                catch (Exception)
                {
                    bExcFound = true;
                }
            } while (nRead > 0 && !bExcFound);
        }

        /// <summary>
        /// Takes no mutex, so a caller on another thread can read the progress while ReceiveFile is
        /// holding the lock during a transfer.
        /// </summary>
        public int GetBytesToDownload()
        {
            // To keep things nice and generic, maintain a single call for the number of bytes to download
            // and to download via the network connection. At the current time we need only get this
            // value from the serial port interface, because it will have no effect currently for the
            // WiFi transfer: B.C. will never download more than 1000 bytes at a time over the network
            // interface, and so we will never need multiple "chunks" to download a single file.

            if (m_bSerportConnection)
            {
                return Serport_GetBytesToDownload();
            }
            else
                return 0;
        }

        /// <summary>
        /// Same as GetBytesToDownload, but returns the count already received.
        /// </summary>
        public int GetBytesDownloaded()
        {
            // To keep things nice and generic, maintain a single call for the number of bytes to download
            // and to download via the network connection. At the current time we need only get this
            // value from the serial port interface, because it will have no effect currently for the
            // WiFi transfer: B.C. will never download more than 1000 bytes at a time over the network
            // interface, and so we will never need multiple "chunks" to download a single file.

            if (m_bSerportConnection)
            {
                return Serport_GetBytesDownloaded();
            }
            else
                return 0;
        }

        /// <summary>
        /// Sends every name followed by "\n". Unlike the other wrappers, a result of 0 or less
        /// counts as failure here, and that includes an exception, which leaves nRet at 0.
        /// </summary>
        public bool DeleteRemoteFiles(List<string> fileNames, out string sErrMsg, int nFileType)
        {
            sErrMsg = "";
            int nRet = 0;

            // Encode the filenames string to delete
            string sFilesToDelete = "";
            // ["a.csv", "b.csv"] becomes "a.csv\nb.csv\n", with nSize 12; an empty list sends ""
            // with size 0.
            foreach (string sFile in fileNames)
                sFilesToDelete = sFilesToDelete + sFile + "\n";

            StringBuilder filesToDelete = new StringBuilder(sFilesToDelete, sFilesToDelete.Length + 1);
            int nSize = filesToDelete.Length;
            m_commsMutex.WaitOne();

            // Set serial or network delete command
            if (m_bSerportConnection)
            {
                try
                {
                    nRet = Serport_DeleteFiles(filesToDelete, nSize, nFileType);
                }
                catch (Exception exc)
                {
                    string sMsg = exc.ToString();
                }
            }
            else
            {
                try
                {
                    nRet = Network_DeleteFiles(filesToDelete, nSize, nFileType);
                }
                catch (Exception exc)
                {
                    string sMsg = exc.ToString();
                }
            }
            m_commsMutex.ReleaseMutex();

            // Deletion failed. Put together error message to return to the caller.
            if (nRet <= 0)
            {
                // The message is rebuilt from the whole request, so it lists every file that was
                // requested, not only those that failed.
                char[] rgSplit = new char[] { '\n' };
                string[] rgSubstrings = filesToDelete.ToString().Split(rgSplit, StringSplitOptions.RemoveEmptyEntries);
                int nLength = rgSubstrings.Length;

                sErrMsg = "Error, the following files could not be deleted:\n";
                for (int i = 0; i < nLength; i++)
                    sErrMsg = sErrMsg + rgSubstrings[i] + "\n";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Asks the boat to continue its course and returns true when nRet is 0.
        /// </summary>
        public bool ResumeCourse()
        {
            int nRet = 0;

            m_commsMutex.WaitOne();
            if (m_bSerportConnection)
            {
                try
                {
                    nRet = Serport_ResumeCourse();
                }
                catch (Exception exc)
                {
                    string sMsg = exc.ToString();
                }
            }
            else
            {
                try
                {
                    nRet = Network_ResumeCourse();
                }
                catch (Exception exc)
                {
                    string sMsg = exc.ToString();
                }
            }
            m_commsMutex.ReleaseMutex();

            return (nRet == 0);
        }

        /// <summary>
        /// Requests a full sample into a 2048-character buffer; an exception releases the mutex and
        /// returns false.
        /// </summary>
        public bool SampleAll(out string sensorData)
        {
            int nRet = 0;
            sensorData = "";
            StringBuilder sensorBuf = new StringBuilder(2048);

            m_commsMutex.WaitOne();

            if (m_bSerportConnection)
            {
                try
                {
                    nRet = Serport_SampleAll(sensorBuf);
                }
                catch (Exception exc)
                {
                    string sMsg = exc.ToString();
                    m_commsMutex.ReleaseMutex();
                    return false;
                }
            }
            else
            {
                try
                {
                    nRet = Network_SampleAll(sensorBuf);
                }
                catch (Exception exc)
                {
                    string sMsg = exc.ToString();
                    m_commsMutex.ReleaseMutex();
                    return false;
                }
            }
            // The text is copied while the lock is still held and is returned even when nRet is
            // nonzero, so callers have to check the bool.
            sensorData = sensorBuf.ToString();
            m_commsMutex.ReleaseMutex();

            return (nRet == 0);
        }

        /// <summary>
        /// Takes the comms mutex, like the other commands, so it cannot interleave with a poll.
        /// </summary>
        public bool GetAMOSSensors(out string sAMOSSensors)
        {
            sAMOSSensors = "";
            StringBuilder sensorTypes = new StringBuilder(1024);
            int nSize = sensorTypes.Capacity;
            bool bResult = false;

            m_commsMutex.WaitOne();
            if (m_bSerportConnection)
            {
                bResult = (Serport_GetSensorTypes(sensorTypes, nSize) == 0);
                // The output text is set from the builder even when the call fails, and in that
                // case it may be empty.
                sAMOSSensors = sensorTypes.ToString();
            }
            else
            {
                bResult = (Network_GetSensorTypes(sensorTypes, nSize) == 0);
                sAMOSSensors = sensorTypes.ToString();
            }
            m_commsMutex.ReleaseMutex();

            return bResult;
        }

        /// <summary>
        /// Finds the label for dataType in sensorData, takes the text up to the next end marker,
        /// and parses it as a double; it returns false for an unknown type, a missing label, a
        /// missing end marker or text that does not parse.
        /// </summary>
        public static bool ParseLiveDataVal(int dataType, string sensorData, out double parsedData)
        {
            // Data types: Data/Location
            // pH: 5,
            // Voltage: 8,
            // WaterTemp: 3,
            // CPUTemp: 4,
            // CPURH: 10,
            // BatteryRH: 12,
            // Depth: 16,
            // DepthTemp: 17,
            // DO2: 18,
            // Conductivity: 19,

            parsedData = 0.0;
            string sVal = "";
            string sLast = "";

            switch (dataType)
            {
                case (int)DataLine.DataType.eWaterTemp: // Water Temp
                    sVal = "Water Temp =";
                    sLast = "°C";
                    break;
                case (int)DataLine.DataType.eCPU_TEMP_1: // CPU Power Temp (celsius)
                // Both CPU temperature types share one label, so both return the first "Temp_CPU =
                // " value in the text.
                case (int)DataLine.DataType.eRH_TEMP_CPU_C:// CPU Motherboard Temp (celsius)
                    sVal = "Temp_CPU = ";
                    sLast = "°C";
                    break;
                case (int)DataLine.DataType.ePH: // pH level
                    sVal = "pH =";
                    sLast = ",";
                    break;
                case (int)DataLine.DataType.eVoltage: // Voltage
                    sVal = "Voltage:";
                    sLast = "V";
                    break;
                case (int)DataLine.DataType.eRH_CPU: // CPU Power Relative Humidity (%)
                    sVal = "RH_CPU =";
                    sLast = "%";
                    break;
                case (int)DataLine.DataType.eRH_BATT: // Battery Relative Humidity (%)
                    sVal = "RH_BATT";
                    sLast = "%";
                    break;
                case (int)DataLine.DataType.eDepth: // Depth
                    sVal = "Depth =";
                    sLast = "m";
                    break;
                case (int)DataLine.DataType.eBottomTemp: // Depth Temp
                    sVal = "Depth Temp = ";
                    sLast = "°C";
                    break;
                case (int)DataLine.DataType.eDissolvedO2: // Dissolved Oxygen (DO2), ppm
                    sVal = "DO2";
                    sLast = ",";
                    break;
                case (int)DataLine.DataType.eConductivity: // Conductivity
                    sVal = "Conductivity = ";
                    sLast = ",";
                    break;
            }

            // Types with no case above leave sVal empty and fall through to false with parsedData
            // at 0.
            if (sVal.Length > 0)
            {
                int nPos = sensorData.IndexOf(sVal);
                if (nPos >= 0)
                {
                    nPos = nPos + sVal.Length;
                    // The end marker is searched from the start of the value, so the first match
                    // after the label ends it: "pH =7.1, ..." gives "7.1", and "Voltage:12.4V"
                    // gives "12.4".
                    int nEnd = sensorData.IndexOf(sLast, nPos);
                    if (nEnd >= 0)
                    {
                        string sParsedVal = sensorData.Substring(nPos, nEnd - nPos);
                        // double.TryParse uses the current culture and by default accepts leading
                        // and trailing white space, so " 21.3" from "Water Temp = 21.3°C" parses
                        // to 21.3.
                        return double.TryParse(sParsedVal, out parsedData);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Reads the "dist = ...m" and "rem = ...m" values from GPS text into the two distance
        /// fields and, when either one is found and parses, queues a UI refresh; it runs on
        /// whichever thread calls GetGPSData.
        /// </summary>
        public bool ParseDistTraveledRemaining(string sGPSData, object mainWnd)
        {
            string sDistStartTag = "dist = ";
            string sDistEndTag = "m";

            string sRemStartTag = "rem = ";
            string sRemEndTag = "m";

            MainWindow wnd = (MainWindow)mainWnd;

            // Get the boat distance traveled from the sGPSData string
            int nPos = sGPSData.IndexOf(sDistStartTag);
            bool bParsed = false;
            if (nPos >= 0)
            {
                nPos = nPos + sDistStartTag.Length;
                // The end tag search starts one character past the value, so a single-character
                // value still gets its own text before the "m". With no "m" after it, the text is
                // empty and fails to parse like any other unreadable value.
                int nEnd = sGPSData.IndexOf(sDistEndTag, nPos + 1);
                if (nEnd < 0) nEnd = nPos;

                string sDistTraveled = sGPSData.Substring(nPos, nEnd - nPos);
                // For "dist = 12.5m rem = 30m", the value starts at '1', the search for 'm' begins
                // one character later and finds it after "12.5", and the field becomes 12.5.
                if (float.TryParse(sDistTraveled, out m_fDistTraveled))
                    bParsed = true;
            }

            // Get the distance remaining from the sGPSData string
            nPos = sGPSData.IndexOf(sRemStartTag);
            if (nPos >= 0)
            {
                nPos = nPos + sRemStartTag.Length;
                // Uses the same scheme as the distance traveled; in the example above it yields
                // 30.
                int nEnd = sGPSData.IndexOf(sRemEndTag, nPos + 1);
                if (nEnd < 0) nEnd = nPos;

                string sDistRemaining = sGPSData.Substring(nPos, nEnd - nPos);
                if (float.TryParse(sDistRemaining, out m_fDistRemaining))
                    bParsed = true;
            }

            // Call the main window UI for updating the distance traveled
            if (bParsed)
            {
                string sLast = "";
                // The argument is an empty string, and the parsed numbers are passed only through
                // m_fDistTraveled and m_fDistRemaining.
                wnd.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new OneArgDelegate(wnd.UpdateDistTraveled), sLast);
            }

            // True when at least one of the two values was parsed.
            return bParsed;
        }
    }
}
