/*
 * Runs the main window, which owns the map view, a MapGraphicInfo and the AMOS link.
 * MapGraphicInfo draws the course, data points and interpolation on graphics overlay 0, and the
 * AMOS link exists only while the user is connected. Map clicks build the course, and picture and
 * video settings are kept in lists that are matched to course points by their position. The course
 * can be saved as, or loaded from, a text script. The AMOS side calls the public Update methods to
 * move the boat marker and refresh the status texts. SetupMap must run every time the map changes,
 * because it resets all per-map state and replaces MapGraphicInfo.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Esri.ArcGISRuntime;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.UI;

namespace BoatCaptainMap
{
    /// <summary>
    /// The main window: the map, on which MapGraphicInfo draws the course and data, the link to
    /// AMOS, and the menus that open every dialog.
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// The map currently shown. LoadCourseFile copies its initial viewpoint to the new map.
        /// </summary>
        private Map m_map;
        private MapGraphicInfo m_mapGraphicInfo;
        /// <summary>
        /// Null until the user connects; the dialogs expect null then.
        /// </summary>
        private AMOS m_amos;
        /// <summary>
        /// One entry per picture point on the course. Entries are matched to points by map position
        /// rather than by index.
        /// </summary>
        private List<PictureParams> m_pictureParams;
        /// <summary>
        /// One entry per video point, matched the same way as the picture settings.
        /// </summary>
        private List<VideoParams> m_videoParams;
        /// <summary>
        /// Created on the first position fix and moved after that. Overlay 0 survives map changes,
        /// so the marker stays when the map is replaced.
        /// </summary>
        private Graphic m_boatGraphic;
        /// <summary>
        /// The last GPS and compass text as the ship log would hold it: position, speed, heading.
        /// </summary>
        private DiagnosticLine m_lastPosition;
        /// <summary>
        /// Rows of eight values: date, time, sensor name, value with units, latitude, longitude,
        /// speed and heading. Rows are only ever appended, and the list is handed to the Readings
        /// window as it is.
        /// </summary>
        private List<object[]> m_readings;
        /// <summary>
        /// At most one of this field and m_depthFile is set. Both are null when no data file is
        /// shown.
        /// </summary>
        private SensorDataFile m_sensorDataFile;
        private DepthFile m_depthFile;
        /// <summary>
        /// The data type chosen in the combo box. Interpolation mode uses it too.
        /// </summary>
        private int m_nDataType;
        /// <summary>
        /// Set on the first interpolation click, so Remove Interpolation does nothing before a
        /// polygon exists.
        /// </summary>
        private bool m_bInterpPolygonStarted;

        public MainWindow()
        {
            InitializeComponent();
            m_amos = null;
            m_readings = new List<object[]>();
            m_lastPosition = null;

            Map map = new Map();
            // The whole WebMercator world, until the user moves the view.
            map.InitialViewpoint = new Viewpoint(new Envelope(-20037508, -20037508, 20037508, 20037508, SpatialReferences.WebMercator));
            // SetupMap also creates graphics overlay 0 and the MapGraphicInfo, which the rest of
            // the window needs.
            SetupMap(map);
        }

        /// <summary>
        /// Shows the map with graphics overlay 0, which MapGraphicInfo draws on, and starts a new
        /// course on it.
        /// </summary>
        private void SetupMap(Map map)
        {
            m_map = map;
            m_cMapView.Map = map;
            // The overlay is added only once. A later map keeps the same overlay, and with it the
            // boat marker.
            if (m_cMapView.GraphicsOverlays.Count == 0)
            {
                m_cMapView.GraphicsOverlays.Add(new GraphicsOverlay());
            }
            // A new map starts a new course, so any picture and video settings from the old one
            // are discarded.
            m_pictureParams = new List<PictureParams>();
            m_videoParams = new List<VideoParams>();
            m_sensorDataFile = null;
            m_depthFile = null;
            m_bInterpPolygonStarted = false;
            m_cDataTypeCombo.Items.Clear();
            // This must come last, because the MapGraphicInfo constructor can call back into
            // FinishedMapGraphicsSetup.
            m_mapGraphicInfo = new MapGraphicInfo(map, this);
        }

        private static MapPoint ToMapPoint(double dLat, double dLong)
        {
            // MapPoint takes x before y, so longitude goes first. The WGS84 point is then
            // projected to WebMercator to match the map, so latitude 0 and longitude 0 becomes x 0
            // and y 0.
            return (MapPoint)GeometryEngine.Project(new MapPoint(dLong, dLat, SpatialReferences.Wgs84), SpatialReferences.WebMercator);
        }

        private static string AppFile(string sName)
        {
            // The name is appended straight to the program directory, so "AMOS.txt" means the file
            // beside the executable.
            return string.Format("{0}{1}", AppDomain.CurrentDomain.BaseDirectory, sName);
        }

        //
        // Connection and the callbacks the polling thread posts
        //

        private void Connection_Click(object sender, RoutedEventArgs e)
        {
            // The menu item toggles the connection: if connected, disconnect; otherwise connect
            // using the settings in AMOS.txt.
            if (m_amos != null)
            {
                m_amos.StopCommunications();
                m_amos = null;
                m_cPositionText.Text = "Not connected.";
            }
            else
            {
                ManagedFiledata prefs = new ManagedFiledata(AppFile("AMOS.txt"));
                m_amos = new AMOS();
                m_amos.m_nSerport = prefs.GetInteger("[prefs]", "serial_port");
                // A serial port number above zero selects a serial connection. Otherwise the
                // network address and port are used.
                m_amos.m_bSerportConnection = (m_amos.m_nSerport > 0);
                m_amos.m_sIPAddr = prefs.GetString("[prefs]", "ip_addr");
                if (m_amos.m_sIPAddr.Length <= 0)
                {
                    m_amos.m_sIPAddr = AMOS.DEFAULT_IP_ADDRESS;
                }
                // The network port is overwritten only when the setting is positive, so a missing
                // or zero entry keeps the AMOS object's own port.
                if (prefs.GetInteger("[prefs]", "network_port") > 0)
                {
                    m_amos.m_nNetworkPortNumber = prefs.GetInteger("[prefs]", "network_port");
                }
                m_amos.m_nRTKPort = prefs.GetInteger("[prefs]", "rtk_port");
                m_amos.StartCommunications(this);
                m_cPositionText.Text = "Connected, waiting for the first position...";
            }
            // The Boat and Update menus follow the connection state. The Boat handlers rely on
            // this, because they call m_amos without checking for null.
            m_cConnectionMenuItem.IsChecked = (m_amos != null);
            m_cBoatMenu.IsEnabled = (m_amos != null);
            m_cUpdateMenuItem.IsEnabled = (m_amos != null);
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (m_amos != null)
            {
                m_amos.StopCommunications();
            }
        }

        /// <summary>
        /// Reads the GPS text followed by the compass text with the ship log's parsing, then moves
        /// the boat marker and shows where the boat is.
        /// </summary>
        public void UpdateGPSPosAndHeading(string sGPSAndCompassData)
        {
            // The current date and time are put in front of the text in the form
            // "yyyy-MM-dd,HH:mm:ss", so DiagnosticLine can parse it the same way it parses a ship
            // log line.
            string sLine = string.Format("{0:yyyy-MM-dd,HH:mm:ss} {1}", DateTime.Now, sGPSAndCompassData);
            DiagnosticLine position = new DiagnosticLine(sLine, null);
            // Text that fails to parse, or that holds no position, leaves the marker and the last
            // position as they were.
            if (!position.m_bParsedOK || !position.m_bPositionData)
            {
                return;
            }
            // SampleSensors_Click stamps each sample with this position.
            m_lastPosition = position;

            MapPoint boatPt = ToMapPoint(position.m_dLatitude, position.m_dLongitude);
            if (m_boatGraphic == null)
            {
                m_boatGraphic = new Graphic(boatPt, new SimpleMarkerSymbol(SimpleMarkerSymbolStyle.Circle, System.Drawing.Color.Red, 14));
                m_cMapView.GraphicsOverlays[0].Graphics.Add(m_boatGraphic);
            }
            m_boatGraphic.Geometry = boatPt;
            m_cPositionText.Text = string.Format("AMOS: {0}, heading {1:F1}°, {2:F1} kts",
                BCMapUtil.ReformatLatLong(position.m_dLatitude, position.m_dLongitude), position.m_dCurrentHeading, position.m_dBoatSpeed);
        }

        public void UpdateSensorDiagnostics(string sDiagnosticData)
        {
            m_cDiagnosticsText.Text = sDiagnosticData;
        }

        /// <summary>
        /// The argument is empty: the distances are read from the AMOS object.
        /// </summary>
        public void UpdateDistTraveled(string sUnused)
        {
            // A callback can still arrive after the user has disconnected and m_amos has been set
            // to null.
            if (m_amos == null)
            {
                return;
            }
            m_cDistanceText.Text = string.Format("Traveled: {0:F0} m, remaining: {1:F0} m", m_amos.m_fDistTraveled, m_amos.m_fDistRemaining);
        }

        /// <summary>
        /// MapGraphicInfo calls this when a loaded map is set up, which can be before its
        /// constructor returns, so the course's picture and video settings are read once SetupMap
        /// is done.
        /// </summary>
        public void FinishedMapGraphicsSetup()
        {
            // BeginInvoke queues the read, so it runs after SetupMap has finished and
            // m_mapGraphicInfo refers to the new object.
            Dispatcher.BeginInvoke(new Action(ReadLoadedCourse));
        }

        private async void ReadLoadedCourse()
        {
            List<PictureParams> pictureParams = await m_mapGraphicInfo.GetPictureParams();
            List<VideoParams> videoParams = await m_mapGraphicInfo.GetVideoParams();
            // A null result is replaced with an empty list, because map clicks and the save code
            // add to and search these lists.
            m_pictureParams = (pictureParams != null) ? pictureParams : new List<PictureParams>();
            m_videoParams = (videoParams != null) ? videoParams : new List<VideoParams>();
            MessageBox.Show("The map is loaded and ready.", "Map Loaded", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        //
        // Preferences
        //

        private void Sensors_Click(object sender, RoutedEventArgs e)
        {
            new SensorSettingsDlg(m_amos).ShowDialog();
        }

        private void RemoteScript_Click(object sender, RoutedEventArgs e)
        {
            new RemoteScriptSettings(m_amos).ShowDialog();
        }

        private void UpdateSoftware_Click(object sender, RoutedEventArgs e)
        {
            new UpdateAMOSSoftwareDlg(m_amos, this).ShowDialog();
        }

        //
        // Boat: the menu is enabled only while connected
        //

        private void ShowSpeedAndRudder()
        {
            m_cSpeedText.Text = string.Format("Thrust: {0:F1}, rudder: {1:F1}°", m_amos.GetSpeed(), m_amos.GetRudderAngle());
        }

        private void Forward_Click(object sender, RoutedEventArgs e)
        {
            m_amos.MoveForward();
            ShowSpeedAndRudder();
        }

        private void Left_Click(object sender, RoutedEventArgs e)
        {
            m_amos.MoveLeft();
            ShowSpeedAndRudder();
        }

        private void Right_Click(object sender, RoutedEventArgs e)
        {
            m_amos.MoveRight();
            ShowSpeedAndRudder();
        }

        private void SlowDown_Click(object sender, RoutedEventArgs e)
        {
            m_amos.SlowDown();
            ShowSpeedAndRudder();
        }

        private void Stop_Click(object sender, RoutedEventArgs e)
        {
            m_amos.Stop();
            ShowSpeedAndRudder();
        }

        /// <summary>
        /// Samples the boat's sensors, appends one data line (time, last position, each value) to
        /// the sensor data file named in AMOS.txt and keeps the readings for the Readings window.
        /// </summary>
        private void SampleSensors_Click(object sender, RoutedEventArgs e)
        {
            string sHeader, sSample;
            // Both the header, which says which sensors exist, and one sample of every sensor must
            // succeed. Otherwise nothing is written or shown.
            if (!m_amos.GetAMOSSensors(out sHeader) || !m_amos.SampleAll(out sSample))
            {
                MessageBox.Show("Error, unable to sample the sensors on AMOS.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            DateTime now = DateTime.Now;
            // Before the first position fix, the sample is stamped with 0 for latitude, longitude,
            // speed and heading.
            double dLat = (m_lastPosition != null) ? m_lastPosition.m_dLatitude : 0.0;
            double dLong = (m_lastPosition != null) ? m_lastPosition.m_dLongitude : 0.0;
            double dSOG = (m_lastPosition != null) ? m_lastPosition.m_dBoatSpeed : 0.0;
            double dCOG = (m_lastPosition != null) ? m_lastPosition.m_dCurrentHeading : 0.0;

            // The first three columns are the time and position; the boat's sensors follow.
            List<int> types = DataLine.GetDataTypesFromHeader(sHeader);
            string sDataLine = string.Format("{0:yyyy-MM-dd HH:mm:ss}, {1:F6}, {2:F6}", now, dLat, dLong);
            string sShown = "";
            for (int i = 3; i < types.Count; i++)
            {
                double dVal;
                // Each value is taken out of the sample text by its sensor type, in header column
                // order, so the data line lines up with the header.
                AMOS.ParseLiveDataVal(types[i], sSample, out dVal);
                sDataLine += string.Format(", {0}", dVal);
                // Trim removes the trailing space when a type has no units text. For example, a
                // value of 7.2 with empty units becomes "7.2".
                string sReading = string.Format("{0} {1}", dVal, SensorDataFile.GetUnitsText(types[i])).Trim();
                sShown += string.Format("{0}: {1}\n", SensorDataFile.GetHeaderText(types[i]), sReading);
                // The heading is cast to int, which truncates it, so 123.7 is stored as 123.
                m_readings.Add(new object[] { now.ToString("yyyy-MM-dd"), now.ToString("HH:mm:ss"), SensorDataFile.GetHeaderText(types[i]),
                    sReading, (decimal)dLat, (decimal)dLong, (decimal)dSOG, (int)dCOG });
            }

            string sFilename = new ManagedFiledata(AppFile("AMOS.txt")).GetString("[prefs]", "sensor_filename");
            // An empty sensor_filename setting falls back to sensordata.txt.
            if (sFilename.Length <= 0)
            {
                sFilename = "sensordata.txt";
            }
            // A relative name is placed in the program directory rather than in the current
            // directory.
            if (!Path.IsPathRooted(sFilename))
            {
                sFilename = AppFile(sFilename);
            }
            if (!File.Exists(sFilename))
            {
                // A new file begins with the header line, so SensorDataFile can read the file's
                // column types before the first data line is added.
                File.WriteAllText(sFilename, sHeader + Environment.NewLine);
            }
            // If adding the line fails, an error is shown, but the readings are still displayed
            // below.
            if (!new SensorDataFile(sFilename, sHeader).AddData(sDataLine))
            {
                string sMsg = string.Format("Error, unable to add the readings to {0}.", sFilename);
                MessageBox.Show(sMsg, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            MessageBox.Show(sShown, "Sensor Readings", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        private void Readings_Click(object sender, RoutedEventArgs e)
        {
            ReadingsForm form = new ReadingsForm();
            form.m_readings = m_readings;
            form.ShowDialog();
        }

        private void DownloadData_Click(object sender, RoutedEventArgs e)
        {
            DownloadFiles(AMOS.REMOTE_DATA_FILES, m_amos.GetRemoteDataFiles());
        }

        private void DownloadLogs_Click(object sender, RoutedEventArgs e)
        {
            DownloadFiles(AMOS.REMOTE_LOG_FILES, m_amos.GetRemoteLogFiles());
        }

        private void DownloadImages_Click(object sender, RoutedEventArgs e)
        {
            DownloadFiles(AMOS.REMOTE_IMAGE_FILES, m_amos.GetRemoteImageFiles());
        }

        /// <summary>
        /// The user chooses files on AMOS, then downloads them into a folder or deletes them.
        /// </summary>
        private void DownloadFiles(int nFileType, List<string> remoteFiles)
        {
            // The chooser opens only when AMOS has at least one file of this kind.
            if (remoteFiles.Count == 0)
            {
                MessageBox.Show("There are no files of this kind on AMOS.", "Download", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            // Delete is allowed here, so the dialog supports choosing several files and has a
            // Delete button.
            ChooseRemoteFileDlg dlg = new ChooseRemoteFileDlg(remoteFiles, true, nFileType);
            if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }
            // When the user asked to delete, the files are deleted on AMOS and nothing is
            // downloaded.
            if (dlg.m_bDeleteFiles)
            {
                string sErrMsg;
                if (!m_amos.DeleteRemoteFiles(dlg.m_chosenRemoteFiles, out sErrMsg, nFileType))
                {
                    MessageBox.Show(sErrMsg, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                return;
            }
            System.Windows.Forms.FolderBrowserDialog folderDlg = new System.Windows.Forms.FolderBrowserDialog();
            folderDlg.Description = "Folder to download the files into";
            // Downloading needs a folder to save into. If the folder choice is cancelled, nothing
            // happens.
            if (folderDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                new DownloadFilesDlg(m_amos, nFileType, folderDlg.SelectedPath, dlg.m_chosenRemoteFiles).ShowDialog();
            }
        }

        //
        // Course: map click modes
        //

        private void ClickMode_Click(object sender, RoutedEventArgs e)
        {
            // One mode at a time: checking one item clears the others.
            MenuItem chosen = (MenuItem)sender;
            // Leaving no mode checked is allowed, and then map clicks do nothing.
            foreach (MenuItem item in new MenuItem[] { m_cWaypointMode, m_cPictureMode, m_cVideoMode, m_cSafePointMode, m_cRemoveMode, m_cInterpolateMode })
            {
                if (item != chosen)
                {
                    item.IsChecked = false;
                }
            }
        }

        private void MapView_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // ScreenToLocation returns null when the click cannot be turned into a map position,
            // for example before a map has loaded.
            MapPoint pt = m_cMapView.ScreenToLocation(e.GetPosition(m_cMapView));
            if (pt == null)
            {
                return;
            }
            if (m_cWaypointMode.IsChecked)
            {
                m_mapGraphicInfo.AddWaypoint(pt, MapGraphicInfo.SENSOR_DATA);
            }
            else if (m_cPictureMode.IsChecked)
            {
                m_mapGraphicInfo.AddWaypoint(pt, MapGraphicInfo.CAMERA_PIC);
                // The settings entry records the same point as the waypoint, which is how
                // SaveCourse_Click and RemoveWaypoint find it again.
                m_pictureParams.Add(new PictureParams(pt));
            }
            else if (m_cVideoMode.IsChecked)
            {
                m_mapGraphicInfo.AddWaypoint(pt, MapGraphicInfo.VIDEO_START);
                m_videoParams.Add(new VideoParams(pt));
            }
            else if (m_cSafePointMode.IsChecked)
            {
                m_mapGraphicInfo.AddSafepoint(pt);
            }
            else if (m_cRemoveMode.IsChecked)
            {
                // The settings lists are passed in so that the settings for a removed picture or
                // video point go along with it.
                m_mapGraphicInfo.RemoveWaypoint(pt, m_pictureParams, m_videoParams);
            }
            else if (m_cInterpolateMode.IsChecked)
            {
                // Interpolation needs sample values, so a sensor or depth file must be shown
                // first.
                if (m_sensorDataFile == null && m_depthFile == null)
                {
                    MessageBox.Show("Open sensor or depth data first.", "Interpolation", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
                m_bInterpPolygonStarted = true;
                // The data type used is the one last chosen in the combo box.
                m_mapGraphicInfo.AddInterpolatedPoint(m_cMapView, pt, m_nDataType, m_sensorDataFile, m_depthFile);
            }
        }

        private void ClearCourse_Click(object sender, RoutedEventArgs e)
        {
            // The settings lists are passed in, so the picture and video settings are cleared
            // along with the points.
            m_mapGraphicInfo.RemoveAllCoursePoints(m_pictureParams, m_videoParams);
        }

        private void RemoveInterpolation_Click(object sender, RoutedEventArgs e)
        {
            // There is nothing to remove before the first polygon point.
            if (m_bInterpPolygonStarted)
            {
                m_mapGraphicInfo.RemoveInterpolatedPoints(m_cMapView);
            }
        }

        /// <summary>
        /// Edits the course's own video settings, in course order, which the course is saved with,
        /// and on OK writes the durations to the map's video points, which the map is saved with.
        /// </summary>
        private void VideoSettings_Click(object sender, RoutedEventArgs e)
        {
            if (m_videoParams.Count == 0)
            {
                MessageBox.Show("The course has no video points.", "Video Settings", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            if (new Form_VideoSettings(m_videoParams).ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The durations are sent to the map's points in list order, one call for each
                // video point.
                foreach (VideoParams vp in m_videoParams)
                {
                    m_mapGraphicInfo.UpdateVideoInfo(vp);
                }
            }
        }

        //
        // File: maps, course files, ship logs and data files
        //

        private async void LoadMap_Click(object sender, RoutedEventArgs e)
        {
            LoadMap dlg = new LoadMap();
            if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }
            if (dlg.m_bFileMap)
            {
                // A file map is a course script, which is loaded onto a new blank map instead of
                // being opened by URI.
                LoadCourseFile(dlg.m_sMapToLoad);
                return;
            }
            Map map;
            try
            {
                map = new Map(new Uri(dlg.m_sMapToLoad));
                // A bad URI or a load failure both end up with map set to null, so one error path
                // handles every failure.
                await map.LoadAsync();
            }
            catch (Exception)
            {
                map = null;
            }
            if (map == null || map.LoadStatus != LoadStatus.Loaded)
            {
                string sMsg = string.Format("Error, unable to load the map: {0}", dlg.m_sMapToLoad);
                MessageBox.Show(sMsg, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            // The current map is replaced only after the new one has loaded, so a failed load
            // leaves everything as it was.
            SetupMap(map);
        }

        /// <summary>
        /// Reads a course file that SaveCourse_Click wrote onto a new map: each point with its type
        /// and parameters.
        /// </summary>
        private void LoadCourseFile(string sFilename)
        {
            if (!AMOS.isValidScriptFile(sFilename))
            {
                string sMsg = string.Format("Error, {0} is not a valid AMOS script file.", sFilename);
                MessageBox.Show(sMsg, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            Map map = new Map();
            // The new blank map keeps the current starting view.
            map.InitialViewpoint = m_map.InitialViewpoint;
            // SetupMap clears the course, settings and data files before the script's points are
            // added.
            SetupMap(map);

            foreach (string sLine in File.ReadAllLines(sFilename))
            {
                int nColon = sLine.IndexOf(':');
                // A line with no colon, or with a colon as its first character, is skipped. This
                // includes the "//boat commands script" header line.
                if (nColon <= 0)
                {
                    continue;
                }
                string sKeyword = sLine.Substring(0, nColon).Trim();
                string[] rgValues = sLine.Substring(nColon + 1).Split(',');
                double dLat, dLong;
                // The first two values must be latitude and longitude. For example, "picture:
                // 44.5, -63.2, 4, 0, 270" gives keyword picture with five values.
                if (rgValues.Length < 2 || !double.TryParse(rgValues[0], out dLat) || !double.TryParse(rgValues[1], out dLong))
                {
                    continue;
                }
                MapPoint pt = ToMapPoint(dLat, dLong);
                if (sKeyword == "waypoint")
                {
                    m_mapGraphicInfo.AddWaypoint(pt, MapGraphicInfo.SENSOR_DATA);
                }
                else if (sKeyword == "picture" && rgValues.Length >= 5)
                {
                    m_mapGraphicInfo.AddWaypoint(pt, MapGraphicInfo.CAMERA_PIC);
                    PictureParams pp = new PictureParams(pt);
                    // If a number fails to parse, TryParse leaves that setting at 0 rather than
                    // rejecting the line.
                    int.TryParse(rgValues[2], out pp.m_nNumPics);
                    double.TryParse(rgValues[3], out pp.m_dStartHeading);
                    double.TryParse(rgValues[4], out pp.m_dStopHeading);
                    m_pictureParams.Add(pp);
                    // Count - 1 is the index of the entry just added, which the map uses for this
                    // point's camera information.
                    m_mapGraphicInfo.UpdateCameraInfo(pp, m_pictureParams.Count - 1);
                }
                else if (sKeyword == "video" && rgValues.Length >= 4)
                {
                    m_mapGraphicInfo.AddWaypoint(pt, MapGraphicInfo.VIDEO_START);
                    VideoParams vp = new VideoParams(pt);
                    double.TryParse(rgValues[2], out vp.m_dVidDurationSec);
                    // The prefix is trimmed because each value keeps the space that follows the
                    // comma.
                    vp.m_sVideoFilenamePrefix = rgValues[3].Trim();
                    m_videoParams.Add(vp);
                    m_mapGraphicInfo.UpdateVideoInfo(vp);
                }
                else if (sKeyword == "safepoint")
                {
                    m_mapGraphicInfo.AddSafepoint(pt);
                }
            }
        }

        private void SaveMap_Click(object sender, RoutedEventArgs e)
        {
            MapDescription dlg = new MapDescription(m_map);
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                BCMapUtil.SaveCurrentMap(m_cMapView, dlg.m_sMapName, dlg.m_sDescription, dlg.m_sTags);
            }
        }

        private static string LatLongText(MapPoint pt)
        {
            // The point is written in decimal degrees with six decimal places.
            return BCMapUtil.ReformatLatLongText(CoordinateFormatter.ToLatitudeLongitude(pt, LatitudeLongitudeFormat.DecimalDegrees, 6));
        }

        /// <summary>
        /// Writes the course as a boat commands script, one point a line in course order, then its
        /// safe points, and adds it to the saved maps as a file map.
        /// </summary>
        private void SaveCourse_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();
            sfd.Title = "Save course file";
            sfd.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
            if (sfd.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }
            List<string> lines = new List<string>();
            lines.Add("//boat commands script");
            // Course points are written in the map's course order, so a loaded script rebuilds the
            // same route.
            for (int i = 0; i < m_mapGraphicInfo.GetNumCoursePts(); i++)
            {
                MapPoint pt = m_mapGraphicInfo.GetCoursePt(i);
                int nType = m_mapGraphicInfo.GetCoursePtType(i);
                // Settings are matched to a point by position, within 0.1 map units, because the
                // lists are not kept in course order.
                PictureParams pp = m_pictureParams.Find(p => p.m_mapPt.Equals(pt, 0.1));
                VideoParams vp = m_videoParams.Find(v => v.m_mapPt.Equals(pt, 0.1));
                // A picture or video point that has no matching settings is written as a plain
                // waypoint.
                if (nType == MapGraphicInfo.CAMERA_PIC && pp != null)
                {
                    lines.Add(string.Format("picture: {0}, {1}, {2}, {3}", LatLongText(pt), pp.m_nNumPics, pp.m_dStartHeading, pp.m_dStopHeading));
                }
                else if (nType == MapGraphicInfo.VIDEO_START && vp != null)
                {
                    lines.Add(string.Format("video: {0}, {1}, {2}", LatLongText(pt), vp.m_dVidDurationSec, vp.m_sVideoFilenamePrefix));
                }
                else
                {
                    lines.Add(string.Format("waypoint: {0}", LatLongText(pt)));
                }
            }
            // Safe points come after all course points. The loader reads them by keyword, so their
            // position in the file does not affect it.
            for (int i = 0; i < m_mapGraphicInfo.GetNumSafePts(); i++)
            {
                lines.Add(string.Format("safepoint: {0}", LatLongText(m_mapGraphicInfo.GetSafePt(i))));
            }
            File.WriteAllLines(sfd.FileName, lines);
            // The file path is used as both the name and the location of the saved map, so Load
            // Map lists it as a file map.
            new MapsList().AddMap(sfd.FileName, sfd.FileName);
        }

        private static string ChooseFile(string sTitle)
        {
            System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();
            ofd.Title = sTitle;
            ofd.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
            if (ofd.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                // Returns null when the user cancels, and every caller checks for this.
                return null;
            }
            return ofd.FileName;
        }

        private void OpenShipLog_Click(object sender, RoutedEventArgs e)
        {
            string sFilename = ChooseFile("Open ship log file");
            if (sFilename == null)
            {
                return;
            }
            ShipLogFile shipLog = new ShipLogFile(sFilename);
            for (int i = 0; i < shipLog.GetNumLines(); i++)
            {
                if (shipLog.isPositionData(i))
                {
                    // Only lines that carry a position are plotted, each marked as differential
                    // GPS or not.
                    m_mapGraphicInfo.AddShipLogPtToMap(ToMapPoint(shipLog.GetLatitude(i), shipLog.GetLongitude(i)), shipLog.isDifferentialGPS(i));
                }
            }
        }

        private void OpenSensorData_Click(object sender, RoutedEventArgs e)
        {
            string sFilename = ChooseFile("Open sensor data file");
            if (sFilename != null)
            {
                ShowDataFile(new SensorDataFile(sFilename), null);
            }
        }

        private void OpenDepthData_Click(object sender, RoutedEventArgs e)
        {
            string sFilename = ChooseFile("Open depth data file");
            if (sFilename != null)
            {
                DepthFile depthFile = new DepthFile(sFilename);
                ShowDataFile(null, depthFile);
            }
        }

        /// <summary>
        /// Puts the file's sample positions on the map and lists its plottable types for the user
        /// to pick; picking one graphs it.
        /// </summary>
        private void ShowDataFile(SensorDataFile sensorDataFile, DepthFile depthFile)
        {
            // Callers pass exactly one file. A DepthFile is handled here through the same
            // SensorDataFile methods.
            SensorDataFile file = (sensorDataFile != null) ? sensorDataFile : depthFile;
            // A file that failed to load, or that has no samples, leaves the current data display
            // unchanged.
            if (!file.m_bLoadedOK || file.GetNumSamples() <= 0)
            {
                return;
            }
            m_sensorDataFile = sensorDataFile;
            m_depthFile = depthFile;
            // Points from any earlier file are removed, so only this file's sample positions are
            // shown.
            m_mapGraphicInfo.RemoveSensorPts();
            for (int i = 0; i < file.GetNumSamples(); i++)
            {
                m_mapGraphicInfo.AddSensorPt(ToMapPoint(file.GetLatitude(i), file.GetLongitude(i)));
            }
            m_cDataTypeCombo.Items.Clear();
            foreach (int nType in file.GetDataTypes())
            {
                // Only plottable types are listed, and each combo item stores its type number in
                // Tag.
                if (SensorDataFile.IsPlottable(nType))
                {
                    m_cDataTypeCombo.Items.Add(new ComboBoxItem { Content = SensorDataFile.GetHeaderText(nType), Tag = nType });
                }
            }
            // Selecting the first entry raises SelectionChanged, which graphs that type straight
            // away.
            m_cDataTypeCombo.SelectedIndex = 0;
        }

        /// <summary>
        /// Colours each reading of the chosen type at its position and draws the legend.
        /// </summary>
        private void DataTypeCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBoxItem item = (ComboBoxItem)m_cDataTypeCombo.SelectedItem;
            SensorDataFile file = (m_sensorDataFile != null) ? m_sensorDataFile : m_depthFile;
            // Clearing the items also raises SelectionChanged with no selected item, and that case
            // is ignored here.
            if (item == null || file == null)
            {
                return;
            }
            m_nDataType = (int)item.Tag;
            // Each sample is coloured by where its value falls between the file's minimum and
            // maximum for the chosen type.
            m_mapGraphicInfo.GraphSensorData(file.GetMinVal(m_nDataType), file.GetMaxVal(m_nDataType), file.GetNumSamples(), file.GetSensorData(m_nDataType));
            m_mapGraphicInfo.DrawLegend(m_sensorDataFile, m_depthFile, m_nDataType, m_cMapView);
        }

        private void HideSensorData_Click(object sender, RoutedEventArgs e)
        {
            m_mapGraphicInfo.RemoveSensorPts();
            m_mapGraphicInfo.HideLegend();
            // With both files cleared, interpolation mode refuses clicks until a new file is
            // opened.
            m_sensorDataFile = null;
            m_depthFile = null;
            m_cDataTypeCombo.Items.Clear();
        }

        private void Exit_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
