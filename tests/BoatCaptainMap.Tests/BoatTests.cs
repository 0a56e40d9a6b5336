/*
 * Runs the AMOS link's commands against one simulated boat folder that is built once per test run.
 * The static initializer calls MakeBoat, which lays out the boat's program tree and writes the
 * sensor readings into boat.txt and a two-section prefs.txt. It then points the AMOSLINK_BOAT_DIR
 * environment variable at the folder, and Connect forces all of that to happen before any AMOS is
 * created. Every test talks to the same boat, so files and drive state left by one test are still
 * there for the next, which is why the drive test begins with Stop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace BoatCaptainMap.Tests
{
    /// <summary>
    /// The AMOS link's jobs, run against the boat stand-in (stubs/AMOSLink) on a boat folder made
    /// here. The stand-in plays one boat for the whole test run.
    /// </summary>
    public class BoatTests
    {
        /// <summary>
        /// Static fields are initialised in textual order, so this one is set before s_sProgramDir
        /// below reads it; swapping the two lines would hand null to Path.Combine and throw.
        /// </summary>
        private static readonly string s_sBoatDir = MakeBoat();
        /// <summary>
        /// Mirrors the remote folder /home/pi/Computer_Programs/RemoteControlTest under the boat
        /// folder, so tests can place or check the boat's files directly, as the file and settings
        /// tests do.
        /// </summary>
        private static readonly string s_sProgramDir = Path.Combine(s_sBoatDir, "home", "pi", "Computer_Programs", "RemoteControlTest");

        /// <summary>
        /// Builds the boat in a fresh temp folder: Data, Logs and Images below the program folder,
        /// boat.txt with one "name value" reading per line, and prefs.txt in the bracketed-section
        /// form that ManagedFiledata reads. The readings are the numbers later tests expect back,
        /// such as heading 90 and water_temp 12.5.
        /// </summary>
        private static string MakeBoat()
        {
            string sBoatDir = FileFormatTests.NewFolder();
            string sProgramDir = Path.Combine(sBoatDir, "home", "pi", "Computer_Programs", "RemoteControlTest");
            foreach (string sFolder in new[] { "Data", "Logs", "Images" })
            {
                Directory.CreateDirectory(Path.Combine(sProgramDir, sFolder));
            }
            File.WriteAllLines(Path.Combine(sBoatDir, "boat.txt"), new[] {
                "latitude 44.65", "longitude -63.58", "heading 90",
                "water_temp 12.5", "ph 7.2", "voltage 12.6", "depth 3.2", "depth_temp 11", "conductivity 0.54" });
            File.WriteAllLines(Path.Combine(sProgramDir, "prefs.txt"), new[] { "[sensors]", "watertemp 0", "[startup]", "params /dev/ttyUSB0" });
            // Set only after the files exist and before Connect builds any AMOS.
            Environment.SetEnvironmentVariable("AMOSLINK_BOAT_DIR", sBoatDir);
            return sBoatDir;
        }

        private static AMOS Connect()
        {
            // Reading s_sBoatDir here guarantees the static initializers, and with them the
            // environment variable, have run before the AMOS constructor.
            Assert.True(Directory.Exists(s_sBoatDir));
            return new AMOS();
        }

        [Fact]
        public void Drive_ChangesThrusterPowerAndRudderAngle()
        {
            AMOS amos = Connect();
            // Clears the speed and rudder left by other tests. The asserts show each MoveForward
            // adds 1 to speed and SlowDown takes 1 off, while each turn moves the rudder 5
            // degrees, with left negative: forward, forward, left gives 2.0 and -5.0; slow, right
            // then gives 1.0 and 0.0.
            amos.Stop();
            amos.MoveForward();
            amos.MoveForward();
            amos.MoveLeft();
            Assert.Equal(2.0f, amos.GetSpeed());
            Assert.Equal(-5.0f, amos.GetRudderAngle());
            amos.SlowDown();
            amos.MoveRight();
            Assert.Equal(1.0f, amos.GetSpeed());
            Assert.Equal(0.0f, amos.GetRudderAngle());
            amos.MoveRight();
            // With the rudder turned right to +5, Stop returns it to 0 as well as the speed.
            amos.Stop();
            Assert.Equal(0.0f, amos.GetSpeed());
            Assert.Equal(0.0f, amos.GetRudderAngle());
        }

        [Fact]
        public void Telemetry_CompassAndDiagnosticsTextParse()
        {
            AMOS amos = Connect();
            string sCompass = amos.GetCompassData();
            // The compass text is appended to a hand-made position line, so the parse has to find
            // the heading 90 from boat.txt inside it.
            DiagnosticLine line = new DiagnosticLine("2024-05-01,12:00:00 pos = 44.65, -63.58; speed = 0.0 kts, " + sCompass, null);
            Assert.True(line.m_bParsedOK);
            Assert.Equal(90.0, line.m_dCurrentHeading);

            double dVal;
            string sDiagnostics = amos.GetDiagnosticData();
            Assert.True(AMOS.ParseLiveDataVal((int)DataLine.DataType.eWaterTemp, sDiagnostics, out dVal));
            Assert.Equal(12.5, dVal);
            // Nothing in boat.txt gives an eRH_CPU reading, and the parse reports false for it.
            Assert.False(AMOS.ParseLiveDataVal((int)DataLine.DataType.eRH_CPU, sDiagnostics, out dVal));
        }

        [Fact]
        public void RemoteScripts_UploadLoadStepAndStop()
        {
            AMOS amos = Connect();
            string sScript = Path.Combine(FileFormatTests.NewFolder(), "survey.txt");
            // Unlike notes.txt, this file opens with the "//boat commands script" line and has
            // three command lines after it.
            File.WriteAllLines(sScript, new[] { "//boat commands script", "waypoint: 44.66, -63.58", "sample: 1", "waypoint: 44.65, -63.58" });
            string sNotAScript = Path.Combine(FileFormatTests.NewFolder(), "notes.txt");
            File.WriteAllLines(sNotAScript, new[] { "buy more batteries" });
            Assert.True(AMOS.isValidScriptFile(sScript));
            Assert.False(AMOS.isValidScriptFile(sNotAScript));

            Assert.True(amos.SendFile(sScript, "/home/pi/Computer_Programs/RemoteControlTest/"));
            List<string> scripts = amos.GetRemoteScriptFiles();
            // The listing leaves out prefs.txt, although it sits in the same folder.
            Assert.Contains("survey.txt", scripts);
            Assert.DoesNotContain("prefs.txt", scripts);

            Assert.True(amos.LoadRemoteScript("survey.txt"));
            // Three steps, because the header line is not counted; the status reads "name,step of
            // total".
            Assert.Equal("survey.txt,1 of 3", amos.GetRemoteScriptStatus());
            Assert.Equal(0, amos.RemoteStepChange(1));
            Assert.Equal("survey.txt,2 of 3", amos.GetRemoteScriptStatus());
            // Stepping back 5 from step 2 stops at step 1 instead of going below it, and still
            // returns 0.
            Assert.Equal(0, amos.RemoteStepChange(-5));
            Assert.Equal("survey.txt,1 of 3", amos.GetRemoteScriptStatus());
            Assert.True(amos.ResumeCourse());

            Assert.True(amos.StopRemoteScript());
            // Once the script is stopped, the status is empty and there is no course to resume.
            Assert.Equal("", amos.GetRemoteScriptStatus());
            Assert.False(amos.ResumeCourse());
            Assert.False(amos.LoadRemoteScript("missing.txt"));
        }

        [Fact]
        public void BoatFiles_ListReceiveAndDelete()
        {
            AMOS amos = Connect();
            File.WriteAllText(Path.Combine(s_sProgramDir, "Data", "run1.csv"), "1,2,3");
            File.WriteAllText(Path.Combine(s_sProgramDir, "Data", "run2.csv"), "4,5,6");
            File.WriteAllText(Path.Combine(s_sProgramDir, "Images", "pic.jpg"), "jpeg");
            List<string> dataFiles = amos.GetRemoteDataFiles();
            dataFiles.Sort();
            // Data files come back with their "Data/" prefix and in no fixed order, hence the
            // Sort; image files come back as bare names.
            Assert.Equal(new List<string> { "Data/run1.csv", "Data/run2.csv" }, dataFiles);
            Assert.Equal(new List<string> { "pic.jpg" }, amos.GetRemoteImageFiles());
            Assert.Empty(amos.GetRemoteLogFiles());

            string sFolder = FileFormatTests.NewFolder() + "/";
            // The returned local path is the folder plus the bare file name, without "Data/"; a
            // file the boat lacks gives an empty string.
            Assert.Equal(sFolder + "run1.csv", amos.ReceiveFile(sFolder, "Data/run1.csv"));
            Assert.Equal("1,2,3", File.ReadAllText(sFolder + "run1.csv"));
            Assert.Equal(sFolder + "pic.jpg", amos.ReceiveFile(sFolder, "pic.jpg"));
            Assert.Equal("", amos.ReceiveFile(sFolder, "Data/none.csv"));

            string sErrMsg;
            // The last argument names the file category, and the boat's own copy is really
            // removed.
            Assert.True(amos.DeleteRemoteFiles(new List<string> { "Data/run2.csv" }, out sErrMsg, AMOS.REMOTE_DATA_FILES));
            Assert.False(File.Exists(Path.Combine(s_sProgramDir, "Data", "run2.csv")));
            Assert.True(amos.DeleteRemoteFiles(new List<string> { "pic.jpg" }, out sErrMsg, AMOS.REMOTE_IMAGE_FILES));
            Assert.False(amos.DeleteRemoteFiles(new List<string> { "Data/none.csv" }, out sErrMsg, AMOS.REMOTE_DATA_FILES));
            // A failure lists each file it could not delete on its own line after the opening
            // sentence.
            Assert.Equal("Error, the following files could not be deleted:\nData/none.csv\n", sErrMsg);
        }

        [Fact]
        public void DownloadFilesDlg_DownloadsTheChosenFilesOverTheSerialLink()
        {
            AMOS amos = Connect();
            // The download is tested with the serial-connection flag set.
            amos.m_bSerportConnection = true;
            File.WriteAllText(Path.Combine(s_sProgramDir, "Logs", "log1.txt"), "first");
            File.WriteAllText(Path.Combine(s_sProgramDir, "Logs", "log2.txt"), "second log");
            string sFolder = FileFormatTests.NewFolder();

            // The dialog lives on its own thread, which ends without pumping messages, so the
            // download's closing message box is never shown.
            Thread uiThread = new Thread(() =>
            {
                // The dialog is created, shown and closed on this one thread, since Windows Forms
                // controls must be used on the thread that made them.
                DownloadFilesDlg dlg = new DownloadFilesDlg(amos, AMOS.REMOTE_LOG_FILES, sFolder, amos.GetRemoteLogFiles());
                dlg.Show();
                DateTime giveUp = DateTime.Now.AddSeconds(10);
                // Polls for up to 10 seconds until both log files have arrived in the target
                // folder.
                while (DateTime.Now < giveUp && Directory.GetFiles(sFolder).Length < 2)
                {
                    Thread.Sleep(50);
                }
                dlg.Close();
            });
            uiThread.IsBackground = true;
            uiThread.Start();
            // 15 seconds leaves room beyond the dialog's own 10-second limit; a false result means
            // the thread never finished.
            Assert.True(uiThread.Join(15000));

            Assert.Equal("first", File.ReadAllText(Path.Combine(sFolder, "log1.txt")));
            Assert.Equal("second log", File.ReadAllText(Path.Combine(sFolder, "log2.txt")));
            // 10 matches the bytes of "second log" alone, not the 15 of both files together.
            Assert.Equal(10, amos.GetBytesToDownload());
        }

        [Fact]
        public void SensorSettings_PrefsRoundTrip()
        {
            AMOS amos = Connect();
            // With no local folder given, the file lands in the test assembly's base folder.
            string sLocal = amos.ReceiveFile(null, "/home/pi/Computer_Programs/RemoteControlTest/prefs.txt");
            Assert.Equal(AppDomain.CurrentDomain.BaseDirectory + "prefs.txt", sLocal);
            ManagedFiledata prefs = new ManagedFiledata(sLocal);
            Assert.Equal(0, prefs.GetInteger("[sensors]", "watertemp"));
            // Changes watertemp from 0 to 1 in the local copy before sending it back to the boat.
            prefs.writeData("[sensors]", "watertemp", 1);

            Assert.True(amos.SendFile(sLocal, "/home/pi/Computer_Programs/RemoteControlTest"));
            // After the upload and refresh, the boat's prefs.txt holds the new value, while the
            // [startup] entry written by MakeBoat is kept.
            Assert.True(amos.RefreshSettings(AMOS.AMOS_SENSOR_SETTINGS));
            ManagedFiledata boatPrefs = new ManagedFiledata(Path.Combine(s_sProgramDir, "prefs.txt"));
            Assert.Equal(1, boatPrefs.GetInteger("[sensors]", "watertemp"));
            Assert.Equal("/dev/ttyUSB0", boatPrefs.GetString("[startup]", "params"));
        }

        [Fact]
        public void SampleAll_ReadingsBecomeADataLineOfTheBoatsSensors()
        {
            AMOS amos = Connect();
            string sHeader, sSample;
            // The header names the boat's sensors, and the sample holds a reading for each of
            // them.
            Assert.True(amos.GetAMOSSensors(out sHeader));
            Assert.True(amos.SampleAll(out sSample));

            List<int> types = DataLine.GetDataTypesFromHeader(sHeader);
            Assert.Equal(new List<int> { 0, 1, 2, 3, 5, 8, 16, 17, 19 }, types);
            string sLine = "2024-05-01 12:00:00, 44.65, -63.58";
            // Starts at 3 because the first three types are the date, latitude and longitude
            // already in sLine; each later type adds its parsed reading as one more column.
            for (int i = 3; i < types.Count; i++)
            {
                double dVal;
                Assert.True(AMOS.ParseLiveDataVal(types[i], sSample, out dVal));
                sLine += string.Format(", {0}", dVal);
            }
            string sPath = Path.Combine(FileFormatTests.NewFolder(), "sensordata.txt");
            File.WriteAllLines(sPath, new[] { sHeader });
            // Appending through a SensorDataFile made with the header and then reloading from disk
            // checks both that the line was written and that the boat.txt values read back.
            Assert.True(new SensorDataFile(sPath, sHeader).AddData(sLine));

            SensorDataFile file = new SensorDataFile(sPath);
            Assert.Equal(12.5, file.GetData(0, (int)DataLine.DataType.eWaterTemp));
            Assert.Equal(7.2, file.GetData(0, (int)DataLine.DataType.ePH));
            Assert.Equal(12.6, file.GetData(0, (int)DataLine.DataType.eVoltage));
            Assert.Equal(3.2, file.GetData(0, (int)DataLine.DataType.eDepth));
            Assert.Equal(11.0, file.GetData(0, (int)DataLine.DataType.eBottomTemp));
            Assert.Equal(0.54, file.GetData(0, (int)DataLine.DataType.eConductivity));
        }

        [Fact]
        public void EncryptDecrypt_RoundTripsAndStaysPrintable()
        {
            string sPassword = "CHANGE_ME pa55~word!";
            string sEncrypted = AMOS.Encrypt(sPassword);
            Assert.NotEqual(sPassword, sEncrypted);
            // Encryption keeps the length, and every character stays within printable ASCII, from
            // space through tilde.
            Assert.Equal(sPassword.Length, sEncrypted.Length);
            foreach (char c in sEncrypted)
            {
                Assert.InRange(c, ' ', '~');
            }
            Assert.Equal(sPassword, AMOS.Decrypt(sEncrypted));
        }
    }
}
