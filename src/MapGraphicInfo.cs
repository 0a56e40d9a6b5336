/*
 * Keeps boat-course, safety-point, ship-track, picture, video and sensor-data features of an
 * ArcGIS map in step with in-memory point collections, and draws color-coded sensor values, a
 * color-bar legend and an interpolated grid. The constructor either builds a course layer with
 * seven tables and a sensor layer with three, each with its renderers, or, when the map already
 * has operational layers, rebinds them by display name in LoadMapInfo. Course points and
 * m_coursePtTypes are parallel lists that every add and remove changes at the same index. Sensor
 * values become hues through one shared range-widening formula, so points and legend colors line
 * up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Drawing;

using Esri.ArcGISRuntime;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.UI;
using Esri.ArcGISRuntime.UI.Controls;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Symbology;

using PointCollection = Esri.ArcGISRuntime.Geometry.PointCollection;

namespace BoatCaptainMap
{
    /// <summary>
    /// One instance is tied to a single Map and MainWindow. It owns the layer tables, the renderers
    /// and the point lists that mirror them. Most methods assume the constructor, or LoadMapInfo,
    /// has already bound the tables.
    /// </summary>
    public class MapGraphicInfo
    {
        /// <summary>
        /// Codes stored in m_coursePtTypes. LoadMapInfo records SENSOR_DATA for any waypoint that
        /// has no matching picture or video feature.
        /// </summary>
        public static int SENSOR_DATA = 0;
        public static int CAMERA_PIC = 1;
        public static int VIDEO_START = 2;

        /// <summary>
        /// Hue span, in degrees, of the color scale. Low values map toward hue 300 and high values
        /// toward hue 0. DrawLegend also draws exactly one bar segment per integer step, which
        /// gives 300 segments.
        /// </summary>
        public static double HUE_RANGE = 300;

        /// <summary>
        /// The value range is widened by this fraction in total, half on each side. Example: with
        /// min 10 and max 20 the range becomes 11, running from 9.5 to 20.5.
        /// </summary>
        public static double LEGEND_EXTRA = 0.1;

        /// <summary>
        /// Sensor sample locations, in the same order as the sensorData lists. GraphSensorData
        /// pairs m_sensorPts[i] with sensorData[i].
        /// </summary>
        private PointCollection m_sensorPts;
        private PointCollection m_shipLogPts;
        private PointCollection m_interpPts;
        /// <summary>
        /// Null until the first safe point is added, and again after a load that finds no
        /// safe-point features.
        /// </summary>
        private PointCollection m_safeLocations;
        /// <summary>
        /// Course points in route order. Index i here matches index i in m_coursePtTypes.
        /// </summary>
        private PointCollection m_coursePts;
        /// <summary>
        /// Snapshot taken by PreserveExistingPoints. RemoveAllCoursePoints keeps any course point
        /// lying within 1 map unit of one of these points.
        /// </summary>
        private PointCollection m_preservePts;
        private Int32Collection m_coursePtTypes;
        /// <summary>
        /// Rebuilt from all of m_coursePts after every add or remove, then written to the line
        /// table as the whole route.
        /// </summary>
        private Polyline m_coursePolyLine;
        private Polyline m_shipLogPolyLine;
        private Polyline m_interpPolyLine;
        /// <summary>
        /// Dashed outline of the interpolation polygon currently on graphics overlay 0. It is
        /// replaced each time a vertex is added.
        /// </summary>
        private Graphic m_polyLineGraphic;
        /// <summary>
        /// Marker graphics for the clicked polygon vertices.
        /// </summary>
        private List<Graphic> m_interpolatedPoints;
        /// <summary>
        /// Colored grid-point graphics that GraphInterpolatedPts draws inside the polygon.
        /// </summary>
        private List<Graphic> m_interiorInterpolatedPts;

        /// <summary>
        /// These three lists hold the features last added, so that the next redraw can delete
        /// exactly those features.
        /// </summary>
        private List<Feature> m_sensorPtFeatures;
        private List<Feature> m_legendLineFeatures;
        private List<Feature> m_legendTextFeatures;

        private Map m_map;
        /// <summary>
        /// The constructor assigns renderers to these tables by their position in the layer. Their
        /// display names are the keys LoadMapInfo uses to find them again.
        /// </summary>
        private FeatureCollectionTable m_pointFeaturesTable;
        private FeatureCollectionTable m_lineFeaturesTable;
        private FeatureCollectionTable m_safePointFeaturesTable;
        private FeatureCollectionTable m_cameraPicFeaturesTable;
        private FeatureCollectionTable m_cameraVideoFeaturesTable;
        private FeatureCollectionTable m_sensorPointFeaturesTable;

        private FeatureCollectionTable m_legendlinesTable;
        private FeatureCollectionTable m_legendTextTable;
        private FeatureCollectionTable m_shipLogPtsTable;
        private FeatureCollectionTable m_shipLogLinesTable;
        private FeatureCollectionLayer m_pointsLayer;
        private FeatureCollectionLayer m_sensorDataLayer;
        private FeatureCollectionLayer m_shipLogLayer;

        private SimpleRenderer m_pointsRenderer;
        private SimpleRenderer m_linesRenderer;
        private SimpleRenderer m_safePtsRenderer;
        private SimpleRenderer m_cameraPtsRenderer;
        private SimpleRenderer m_videoPtsRenderer;
        private SimpleRenderer m_shipLogPtsRenderer;
        private SimpleRenderer m_shipLogLinesRenderer;
        private UniqueValueRenderer m_dataRenderer;
        /// <summary>
        /// Per-value symbols from the last GraphSensorData call, keyed by the formatted value text.
        /// </summary>
        private List<UniqueValue> m_uniqueSensorVals;
        private UniqueValueRenderer m_legendLinesRenderer;
        private UniqueValueRenderer m_legendTextRenderer;

        /// <summary>
        /// The widened range from the last GraphSensorData call. DrawLegend falls back to it when
        /// it is given no data file.
        /// </summary>
        private double m_minSensorData = 0;
        private double m_maxSensorData = 0;
        private MainWindow m_mainWnd;

        /// <summary>
        /// Re-entry guard for DrawLegend. A call made while a draw is still in progress returns at
        /// once.
        /// </summary>
        private bool m_bIsDrawingLegend = false;
        /// <summary>
        /// Every cached list starts as null and is created lazily by the first add. Only the branch
        /// that builds a new map creates the layers, tables and renderers below.
        /// </summary>
        public MapGraphicInfo(Map map, MainWindow mainWindow)
        {
            // initialize map / layer data

            m_mainWnd = mainWindow;
            m_bIsDrawingLegend = false;

            m_coursePts = null;
            m_coursePtTypes = null;
            m_coursePolyLine = null;
            m_legendLineFeatures = null;
            m_legendTextFeatures = null;
            m_sensorPtFeatures = null;
            m_uniqueSensorVals = null;

            m_safeLocations = null;

            m_sensorPts = null;
            m_interpPts = null;
            m_dataRenderer = null;

            m_map = map;
            // A map loaded from a file already has layers. In that case the tables, the sensor layer,
            // its renderers and the features they hold are re-bound by display name in LoadMapInfo,
            // not created below.
            if ((m_map.OperationalLayers != null) && (m_map.OperationalLayers.Count > 0)) // map was read from file
            {
                // LoadMapInfo is async void. It blocks until the map status settles, then
                // continues after its first await, so the constructor returns before the rebinding
                // finishes. The main window is told when it is done through
                // FinishedMapGraphicsSetup. If the load fails, LoadMapInfo returns before creating
                // the interpolation lists.
                LoadMapInfo();
                return;
            }

            //
            // Initialize course data
            //

            List<Field> fields = new List<Field>();
            // Each text field holds up to 50 characters. Every table uses Web Mercator, the same
            // reference the point collections use.
            Field field = new Field(FieldType.Text, "PointName", "Point Name", 50);
            fields.Add(field);
            m_pointFeaturesTable = new FeatureCollectionTable(fields, GeometryType.Point, SpatialReferences.WebMercator);
            m_pointFeaturesTable.DisplayName = "Waypoints";

            List<Field> lineFields = new List<Field>();
            Field lineNameField = new Field(FieldType.Text, "LineName", "Line Name", 50);
            lineFields.Add(lineNameField);
            m_lineFeaturesTable = new FeatureCollectionTable(lineFields, GeometryType.Polyline, SpatialReferences.WebMercator);
            m_lineFeaturesTable.DisplayName = "Course Lines";

            List<Field> safePointFields = new List<Field>();
            Field safePointNameField = new Field(FieldType.Text, "PointName", "Point Name", 50);
            safePointFields.Add(safePointNameField);
            m_safePointFeaturesTable = new FeatureCollectionTable(safePointFields, GeometryType.Point, SpatialReferences.WebMercator);
            m_safePointFeaturesTable.DisplayName = "Safety Points";

            List<Field> pictureFields = new List<Field>();
            Field pictureNameField = new Field(FieldType.Text, "PointName", "Point Name", 50);
            pictureFields.Add(pictureNameField);
            Field numPicturesField = new Field(FieldType.Text, "NumPictures", "Number of Pictures", 50);
            pictureFields.Add(numPicturesField);
            Field directionField = new Field(FieldType.Text, "Direction", "Camera Direction", 50);
            pictureFields.Add(directionField);
            m_cameraPicFeaturesTable = new FeatureCollectionTable(pictureFields, GeometryType.Point, SpatialReferences.WebMercator);
            m_cameraPicFeaturesTable.DisplayName = "Picture Locations";

            List<Field> videoFields = new List<Field>();
            Field videoNameField = new Field(FieldType.Text, "PointName", "Point Name", 50);
            videoFields.Add(videoNameField);
            Field durationField = new Field(FieldType.Text, "Duration", "Duration (s)", 50);
            videoFields.Add(durationField);
            m_cameraVideoFeaturesTable = new FeatureCollectionTable(videoFields, GeometryType.Point, SpatialReferences.WebMercator);
            m_cameraVideoFeaturesTable.DisplayName = "Video Locations";

            List<Field> shipPointFields = new List<Field>();
            Field shipPointNameField = new Field(FieldType.Text, "PointName", "Point Name", 50);
            shipPointFields.Add(shipPointNameField);
            // Int16 field of length 2. AddShipLogPtToMap stores 2 for a differential fix and 1
            // otherwise.
            Field gpsStatusField = new Field(FieldType.Int16, "GPSStatus", "GPS Status", 2);
            shipPointFields.Add(gpsStatusField);
            m_shipLogPtsTable = new FeatureCollectionTable(shipPointFields, GeometryType.Point, SpatialReferences.WebMercator);
            m_shipLogPtsTable.DisplayName = "Ship Points";

            List<Field> shipLineFields = new List<Field>();
            Field shipLineNameField = new Field(FieldType.Text, "LineName", "Line Name", 50);
            shipLineFields.Add(shipLineNameField);
            m_shipLogLinesTable = new FeatureCollectionTable(shipLineFields, GeometryType.Polyline, SpatialReferences.WebMercator);
            m_shipLogLinesTable.DisplayName = "Ship Lines";

            // The order of these adds fixes the table indexes used below: 0 waypoints, 1 course
            // lines, 2 safety points, 3 ship points, 4 ship lines, 5 pictures, 6 videos.
            FeatureCollection coursePtFeatureCollection = new FeatureCollection();
            coursePtFeatureCollection.Tables.Add(m_pointFeaturesTable);
            coursePtFeatureCollection.Tables.Add(m_lineFeaturesTable);
            coursePtFeatureCollection.Tables.Add(m_safePointFeaturesTable);
            coursePtFeatureCollection.Tables.Add(m_shipLogPtsTable);
            coursePtFeatureCollection.Tables.Add(m_shipLogLinesTable);
            coursePtFeatureCollection.Tables.Add(m_cameraPicFeaturesTable);
            coursePtFeatureCollection.Tables.Add(m_cameraVideoFeaturesTable);

            m_pointsLayer = new FeatureCollectionLayer(coursePtFeatureCollection);
            // The layer name "Waypoints" is what LoadMapInfo matches to recognize this layer in a
            // saved map.
            m_pointsLayer.Name = "Waypoints";

            //
            // Initialize sensor data
            //

            List<Field> sensorFields = new List<Field>();
            Field pointDataField = new Field(FieldType.Text, "PointData", "Point Data", 50);
            sensorFields.Add(pointDataField);
            m_sensorPointFeaturesTable = new FeatureCollectionTable(sensorFields, GeometryType.Point, SpatialReferences.WebMercator);
            m_sensorPointFeaturesTable.DisplayName = "Sensor Data";

            List<Field> legendLineFields = new List<Field>();
            Field legendLineNameField = new Field(FieldType.Text, "LegendLineName", "Legend Line Name", 50);
            legendLineFields.Add(legendLineNameField);
            m_legendlinesTable = new FeatureCollectionTable(legendLineFields, GeometryType.Polyline, SpatialReferences.WebMercator);
            m_legendlinesTable.DisplayName = "Legend";

            List<Field> legendTextFields = new List<Field>();
            Field legendTextNameField = new Field(FieldType.Text, "LegendTextName", "Legend Text Name", 50);
            legendTextFields.Add(legendTextNameField);
            m_legendTextTable = new FeatureCollectionTable(legendTextFields, GeometryType.Point, SpatialReferences.WebMercator);
            m_legendTextTable.DisplayName = "Legend Text";

            // Index 0 holds sensor points, 1 legend lines and 2 legend text. GraphSensorData and
            // DrawLegend reassign renderers by these indexes.
            FeatureCollection sensorDataFeatureCollection = new FeatureCollection();
            sensorDataFeatureCollection.Tables.Add(m_sensorPointFeaturesTable);
            sensorDataFeatureCollection.Tables.Add(m_legendlinesTable);
            sensorDataFeatureCollection.Tables.Add(m_legendTextTable);

            m_sensorDataLayer = new FeatureCollectionLayer(sensorDataFeatureCollection);
            m_sensorDataLayer.Name = "Sensor Data";

            //
            // Set up renderers
            //

            SimpleMarkerSymbol simpleMarkerYellow = new SimpleMarkerSymbol(SimpleMarkerSymbolStyle.Circle, System.Drawing.Color.Yellow, 10);
            m_pointsRenderer = new SimpleRenderer(simpleMarkerYellow);
            m_pointsLayer.FeatureCollection.Tables[0].Renderer = m_pointsRenderer;

            SimpleLineSymbol simpleLineYellow = new SimpleLineSymbol(SimpleLineSymbolStyle.Solid, System.Drawing.Color.Yellow, 3);
            m_linesRenderer = new SimpleRenderer(simpleLineYellow);
            m_pointsLayer.FeatureCollection.Tables[1].Renderer = m_linesRenderer;

            // Marker images are loaded from an Images folder under the application base directory.
            string sBasePath = AppDomain.CurrentDomain.BaseDirectory;
            string sSafePointImagePath = string.Format("{0}Images\\red_cross_small.png", sBasePath);
            PictureMarkerSymbol safetyPointMarker = new PictureMarkerSymbol(new Uri(sSafePointImagePath));
            safetyPointMarker.Height = 20.0;
            safetyPointMarker.Width = 20.0;
            m_safePtsRenderer = new SimpleRenderer(safetyPointMarker);
            m_pointsLayer.FeatureCollection.Tables[2].Renderer = m_safePtsRenderer;

            SimpleMarkerSymbol markerWhite = new SimpleMarkerSymbol(SimpleMarkerSymbolStyle.Circle, System.Drawing.Color.White, 10);
            m_shipLogPtsRenderer = new SimpleRenderer(markerWhite);
            m_pointsLayer.FeatureCollection.Tables[3].Renderer = m_shipLogPtsRenderer;

            SimpleLineSymbol lineWhite = new SimpleLineSymbol(SimpleLineSymbolStyle.Solid, System.Drawing.Color.White, 3);
            m_shipLogLinesRenderer = new SimpleRenderer(lineWhite);
            m_pointsLayer.FeatureCollection.Tables[4].Renderer = m_shipLogLinesRenderer;

            string sCameraPointImagePath = string.Format("{0}Images\\small_camera.png", sBasePath);
            PictureMarkerSymbol cameraPointMarker = new PictureMarkerSymbol(new Uri(sCameraPointImagePath));
            cameraPointMarker.Height = 20.0;
            cameraPointMarker.Width = 20.0;
            m_cameraPtsRenderer = new SimpleRenderer(cameraPointMarker);
            m_pointsLayer.FeatureCollection.Tables[5].Renderer = m_cameraPtsRenderer;

            string sVideoPointImagePath = string.Format("{0}Images\\small_vid_camera.png", sBasePath);
            PictureMarkerSymbol videoPointMarker = new PictureMarkerSymbol(new Uri(sVideoPointImagePath));
            videoPointMarker.Height = 20.0;
            videoPointMarker.Width = 20.0;
            m_videoPtsRenderer = new SimpleRenderer(videoPointMarker);
            m_pointsLayer.FeatureCollection.Tables[6].Renderer = m_videoPtsRenderer;

            // These three unique-value renderers start with no field names. GraphSensorData and
            // DrawLegend add the matching field name on first use.
            m_dataRenderer = new UniqueValueRenderer();
            m_legendLinesRenderer = new UniqueValueRenderer();
            m_legendTextRenderer = new UniqueValueRenderer();

            SimpleMarkerSymbol simpleMarkerRed = new SimpleMarkerSymbol(SimpleMarkerSymbolStyle.Circle, System.Drawing.Color.Red, 10);
            // The default legend line color has alpha 0, so any legend line that matches none of
            // the renderer's unique values is drawn fully transparent.
            SimpleLineSymbol simpleLineBlack = new SimpleLineSymbol(SimpleLineSymbolStyle.Solid, System.Drawing.Color.FromArgb(0, 0, 0, 0), 1);
            TextSymbol legendTextSymbol = new TextSymbol("", System.Drawing.Color.White, 14,
                    Esri.ArcGISRuntime.Symbology.HorizontalAlignment.Center, Esri.ArcGISRuntime.Symbology.VerticalAlignment.Middle);

            // A sensor feature whose value text matches no unique value is drawn with this red
            // marker.
            m_dataRenderer.DefaultSymbol = simpleMarkerRed;
            m_dataRenderer.DefaultLabel = "Sensor Data";
            m_legendTextRenderer.DefaultSymbol = legendTextSymbol;
            m_legendTextRenderer.DefaultLabel = "";
            m_legendLinesRenderer.DefaultSymbol = simpleLineBlack;
            m_legendLinesRenderer.DefaultLabel = "Legend";

            m_sensorDataLayer.FeatureCollection.Tables[0].Renderer = m_dataRenderer;
            m_sensorDataLayer.FeatureCollection.Tables[1].Renderer = m_legendLinesRenderer;
            m_sensorDataLayer.FeatureCollection.Tables[2].Renderer = m_legendTextRenderer;

            //
            // add layers to map
            //

            map.OperationalLayers = new LayerCollection();
            map.OperationalLayers.Add(m_pointsLayer);
            map.OperationalLayers.Add(m_sensorDataLayer);

            //
            // initialize polygon interpolation object
            //

            m_interpolatedPoints = new List<Graphic>();
            m_interiorInterpolatedPts = new List<Graphic>();
            m_interpPolyLine = null;
            m_polyLineGraphic = null;

        }

        /// <summary>
        /// Appends a course point and its type, then adds its waypoint feature, a picture or video
        /// feature when the type calls for it, and a fresh route-line feature. The waypoint number
        /// is the table's feature count plus one: with 3 features already present, the text reads
        /// "Waypoint #4: …". The async calls are not awaited by the caller.
        /// </summary>
        public async void AddWaypoint(MapPoint pt, int pt_type)
        {
            if (pt == null) return;

            if (m_coursePts == null)
            {
                m_coursePts = new PointCollection(SpatialReferences.WebMercator);
                m_coursePtTypes = new Int32Collection();
            }

            // The point and its type are added together to keep the parallel lists aligned.
            m_coursePts.Add(pt);
            m_coursePtTypes.Add(pt_type);

            m_coursePolyLine = new Polyline(m_coursePts);

            int nNumWaypoints = (int)m_pointFeaturesTable.NumberOfFeatures;
            Feature pointFeature = m_pointFeaturesTable.CreateFeature();

            // The point is formatted as decimal degrees with 6 decimals, then passed through
            // BCMapUtil.ReformatLatLongText before it goes into the display text.
            string sLatLong = CoordinateFormatter.ToLatitudeLongitude(pt, LatitudeLongitudeFormat.DecimalDegrees, 6);
            sLatLong = BCMapUtil.ReformatLatLongText(sLatLong);
            string sWaypointText = string.Format("Waypoint #{0:D}: {1}", nNumWaypoints + 1, sLatLong);

            pointFeature.SetAttributeValue(m_pointFeaturesTable.GetField("PointName"), sWaypointText);
            pointFeature.Geometry = pt;
            await m_pointFeaturesTable.AddFeatureAsync(pointFeature);

            // New picture points start with one picture facing 0°. New video points start with the
            // default duration. UpdateCameraInfo and UpdateVideoInfo overwrite these values later.
            if (pt_type == CAMERA_PIC)
            {
                int nNumPictures = (int)m_cameraPicFeaturesTable.NumberOfFeatures;
                Feature cameraPointFeature = m_cameraPicFeaturesTable.CreateFeature();
                string sCameraPointText = string.Format("Picture #{0:D} location: {1}", nNumPictures + 1, sLatLong);
                cameraPointFeature.SetAttributeValue(m_cameraPicFeaturesTable.GetField("PointName"), sCameraPointText);
                cameraPointFeature.SetAttributeValue(m_cameraPicFeaturesTable.GetField("NumPictures"), "1");
                cameraPointFeature.SetAttributeValue(m_cameraPicFeaturesTable.GetField("Direction"), "0°");
                cameraPointFeature.Geometry = pt;
                await m_cameraPicFeaturesTable.AddFeatureAsync(cameraPointFeature);
            }
            else if (pt_type == VIDEO_START)
            {
                int nNumVideos = (int)m_cameraVideoFeaturesTable.NumberOfFeatures;
                Feature videoPointFeature = m_cameraVideoFeaturesTable.CreateFeature();
                string sVideoPointText = string.Format("Video #{0:d} location: {1}", nNumVideos + 1, sLatLong);
                videoPointFeature.SetAttributeValue(m_cameraVideoFeaturesTable.GetField("PointName"), sVideoPointText);
                videoPointFeature.SetAttributeValue(m_cameraVideoFeaturesTable.GetField("Duration"), String.Format("{0}", AMOS.DEFAULT_VIDEO_DURATION_SEC));
                videoPointFeature.Geometry = pt;
                await m_cameraVideoFeaturesTable.AddFeatureAsync(videoPointFeature);
            }

            // Each call adds another line feature carrying the whole route. Earlier route lines
            // stay in the table until RemoveWaypoint deletes every line feature and writes a
            // single new one.
            Feature lineFeature = m_lineFeaturesTable.CreateFeature();
            lineFeature.SetAttributeValue(m_lineFeaturesTable.GetField("LineName"), "Boat route");
            lineFeature.Geometry = m_coursePolyLine;
            await m_lineFeaturesTable.AddFeatureAsync(lineFeature);
        }

        /// <summary>
        /// Adds the point to m_safeLocations and a matching feature to the safety-point table.
        /// Unlike AddWaypoint, it does not check pt for null.
        /// </summary>
        public async void AddSafepoint(MapPoint pt)
        {
            if (m_safeLocations == null)
            {
                m_safeLocations = new PointCollection(SpatialReferences.WebMercator);
            }

            m_safeLocations.Add(pt);

            Feature pointFeature = m_safePointFeaturesTable.CreateFeature();

            string sLatLong = CoordinateFormatter.ToLatitudeLongitude(pt, LatitudeLongitudeFormat.DecimalDegrees, 6);
            sLatLong = BCMapUtil.ReformatLatLongText(sLatLong);
            string sSafePointText = string.Format("Safe point: {0}", sLatLong);

            pointFeature.SetAttributeValue(m_safePointFeaturesTable.GetField("PointName"), sSafePointText);
            pointFeature.Geometry = pt;
            await m_safePointFeaturesTable.AddFeatureAsync(pointFeature);
        }

        /// <summary>
        /// Removes the course point or safety point nearest to the click, along with its features.
        /// For a picture or video point, it also removes the first matching entry from the caller's
        /// pictureParams or videoParams list, in place.
        /// </summary>
        public async void RemoveWaypoint(MapPoint pt, List<PictureParams> pictureParams, List<VideoParams> videoParams)
        {
            if ((m_coursePts == null) && (m_safeLocations == null)) return;

            //
            // Determine the course / safe point closest to the point the user clicked on
            //

            bool bSafetyPointSelected = false;
            int nNumCoursePts = 0;
            // The search starts from course point 0. Safety point 0 replaces it only when it is
            // strictly nearer, or when there are no course points at all. The loops below start at
            // index 1 and also use a strict less-than, so on a tie the earlier candidate stays.
            // Example: a click 5 m from course point 2 and 3 m from safety point 1 removes safety
            // point 1.
            double dMinPtDist = 0;
            if (m_coursePts != null)
            {
                nNumCoursePts = m_coursePts.Count;
                if (nNumCoursePts > 0)
                {
                    dMinPtDist = GeometryEngine.Distance(pt, m_coursePts[0]);
                }
            }

            // When safety point 0 wins the initial comparison, this index stays 0. Only the flag
            // records which list holds the winner.
            int nMinCoursePtIndex = 0;

            int nNumSafetyPoints = 0;
            if (m_safeLocations != null)
            {
                nNumSafetyPoints = m_safeLocations.Count;
                if (nNumSafetyPoints > 0)
                {
                    double dTestDist = GeometryEngine.Distance(pt, m_safeLocations[0]);
                    // The first safety point becomes the candidate when there are no course
                    // points, or when it is nearer than course point 0.
                    if ((nNumCoursePts == 0) || (dTestDist < dMinPtDist))
                    {
                        dMinPtDist = dTestDist;
                        bSafetyPointSelected = true;
                    }
                }
            }

            // With nothing to compare against, the method leaves every list and table untouched.
            if ((nNumCoursePts == 0) && (nNumSafetyPoints == 0))
            {
                return;
            }

            int nMinSafetyPtIndex = 0;

            for (int i = 1; i < nNumCoursePts; i++)
            {
                double dDist = GeometryEngine.Distance(pt, m_coursePts[i]);
                if (dDist < dMinPtDist)
                {
                    dMinPtDist = dDist;
                    nMinCoursePtIndex = i;
                    bSafetyPointSelected = false;
                }
            }

            for (int i = 1; i < nNumSafetyPoints; i++)
            {
                double dDist = GeometryEngine.Distance(pt, m_safeLocations[i]);
                if (dDist < dMinPtDist)
                {
                    dMinPtDist = dDist;
                    nMinSafetyPtIndex = i;
                    bSafetyPointSelected = true;
                }
            }

            MapPoint removePt;
            if (bSafetyPointSelected)
            {
                removePt = m_safeLocations[nMinSafetyPtIndex];
                m_safeLocations.RemoveAt(nMinSafetyPtIndex);

                // Features are found by a spatial query on the stored point geometry. Only the
                // first feature returned is deleted.
                QueryParameters qp = new QueryParameters();
                qp.Geometry = removePt;
                FeatureQueryResult qResult = await m_safePointFeaturesTable.QueryFeaturesAsync(qp);
                if (qResult != null)
                {
                    if (qResult.Count() > 0)
                    {
                        await m_safePointFeaturesTable.DeleteFeatureAsync(qResult.First());
                    }
                }
            }
            else
            {
                removePt = m_coursePts[nMinCoursePtIndex];

                bool bPicturePoint = false;
                bool bVideoPoint = false;

                // Params entries are matched to the course point with a 0.1 tolerance. Only the
                // first match is removed.
                if (m_coursePtTypes[nMinCoursePtIndex] == CAMERA_PIC)
                {                  
                    bPicturePoint = true;
                    for (int i = 0; i < pictureParams.Count; i++)
                    {
                        if (pictureParams[i].m_mapPt.Equals(m_coursePts[nMinCoursePtIndex], 0.1))
                        {
                            pictureParams.RemoveAt(i);
                            break;
                        }
                    }
                }
                else if (m_coursePtTypes[nMinCoursePtIndex] == VIDEO_START)
                {
                    bVideoPoint = true;
                    for (int i = 0; i < videoParams.Count; i++)
                    {
                        if (videoParams[i].m_mapPt.Equals(m_coursePts[nMinCoursePtIndex], 0.1))
                        {
                            videoParams.RemoveAt(i);
                            break;
                        }
                    }
                }

                // Both parallel lists drop the same index before any await. The in-memory removal
                // is therefore finished by the time control returns to the caller.
                m_coursePts.RemoveAt(nMinCoursePtIndex);
                m_coursePtTypes.RemoveAt(nMinCoursePtIndex);

                QueryParameters qp = new QueryParameters();
                qp.Geometry = removePt;

                if (bPicturePoint)
                {
                    FeatureQueryResult qResult = await m_cameraPicFeaturesTable.QueryFeaturesAsync(qp);
                    if (qResult.Count() > 0)
                    {
                        await m_cameraPicFeaturesTable.DeleteFeatureAsync(qResult.First());
                    }
                }
                else if (bVideoPoint)
                {
                    FeatureQueryResult qResult = await m_cameraVideoFeaturesTable.QueryFeaturesAsync(qp);
                    if (qResult.Count() > 0)
                    {
                        await m_cameraVideoFeaturesTable.DeleteFeatureAsync(qResult.First());
                    }
                }

                // The query parameters built above hold the removed point's geometry, so the
                // waypoint feature at that spot is the one deleted here.
                FeatureQueryResult qResult2 = await m_pointFeaturesTable.QueryFeaturesAsync(qp);
                if (qResult2.Count() > 0)
                {
                    await m_pointFeaturesTable.DeleteFeatureAsync(qResult2.First());
                }

                // When one point remains, the polyline holds a single vertex. When none remain, no
                // route line is written back.
                if (m_coursePts.Count > 0)
                {
                    m_coursePolyLine = new Polyline(m_coursePts);
                }
                else
                {
                    m_coursePolyLine = null;
                }

                // Empty query parameters return every route line. All of them are deleted and
                // replaced by one line built from the remaining points. A failed delete is
                // swallowed so the loop can go on with the rest.
                QueryParameters qp3 = new QueryParameters();
                FeatureQueryResult qResult3 = await m_lineFeaturesTable.QueryFeaturesAsync(qp3);
                if (qResult3 != null)
                {
                    foreach (Feature aFeature in qResult3)
                    {
                        try
                        {
                            await m_lineFeaturesTable.DeleteFeatureAsync(aFeature);
                        }
                        catch (Exception)
                        {

                        }
                    }
                }

                if ((m_coursePolyLine != null))
                {
                    Feature lineFeature = m_lineFeaturesTable.CreateFeature();
                    lineFeature.SetAttributeValue(m_lineFeaturesTable.GetField("LineName"), "Boat route");
                    lineFeature.Geometry = m_coursePolyLine;
                    await m_lineFeaturesTable.AddFeatureAsync(lineFeature);
                }
            }
        }

        public int GetNumCoursePts()
        {
            if (m_coursePts == null)
            {
                return 0;
            }

            return m_coursePts.Count;
        }

        public MapPoint GetCoursePt(int nCoursePtIndex)
        {
            if (m_coursePts == null)
            {
                return null;
            }

            int nNumPts = GetNumCoursePts();
            if ((nCoursePtIndex < 0) || (nCoursePtIndex >= nNumPts))
            {
                return null;
            }

            return m_coursePts[nCoursePtIndex];
        }

        /// <summary>
        /// Returns -1 when no course points exist yet, -2 for an index out of range, and otherwise
        /// the stored type code.
        /// </summary>
        public int GetCoursePtType(int nCoursePtIndex)
        {
            if (m_coursePts == null)
            {
                return -1;
            }

            int nNumPts = GetNumCoursePts();
            if ((nCoursePtIndex < 0) || (nCoursePtIndex >= nNumPts))
            {
                return -2;
            }

            return m_coursePtTypes[nCoursePtIndex];
        }

        public int GetNumShipLogPts()
        {
            if (m_shipLogPts == null)
            {
                return 0;
            }

            return m_shipLogPts.Count;
        }

        /// <summary>
        /// Returns null both when no sensor points exist and when the index is out of range.
        /// </summary>
        public MapPoint GetSensorPt(int nSensorPtIndex)
        {
            if (m_sensorPts == null)
            {
                return null;
            }

            if ((nSensorPtIndex >= 0) && (nSensorPtIndex < m_sensorPts.Count))
            {
                return m_sensorPts[nSensorPtIndex];
            }

            return null;
        }

        public MapPoint GetShipLogPt(int nPtIndex)
        {
            if (m_shipLogPts == null)
            {
                return null;
            }

            if ((nPtIndex >= 0) && (nPtIndex < m_shipLogPts.Count))
            {
                return m_shipLogPts[nPtIndex];
            }

            return null;
        }

        /// <summary>
        /// Callers must add the points in the same order as the sensor values later passed to
        /// GraphSensorData.
        /// </summary>
        public void AddSensorPt(MapPoint pt)
        {
            if (m_sensorPts == null)
            {
                m_sensorPts = new PointCollection(SpatialReferences.WebMercator);
            }

            m_sensorPts.Add(pt);
        }

        /// <summary>
        /// Replaces the sensor-point features with one feature per value, colored by hue over the
        /// widened range. Values are clamped to that range first. Example: with min 10 and max 20,
        /// the range is 9.5 to 20.5. A value of 20 gives hue int(300·10.5/11+0.5)=286, and
        /// 300−286=14. A value of 10 gives hue 300−14=286.
        /// </summary>
        public async void GraphSensorData(double dMinVal, double dMaxVal, int nNumPts, List<double> sensorData)
        {
            // Add some range around data so that colors don't change when data is reloaded.

            double dValRange = (dMaxVal - dMinVal) * (1 + LEGEND_EXTRA);
            double dValMin = (dMinVal + dMaxVal) / 2 - dValRange / 2;
            double dValMax = (dMinVal + dMaxVal) / 2 + dValRange / 2;

            m_minSensorData = dValMin;
            m_maxSensorData = dValMax;

            try
            {
                // Old unique values are dropped. The field name is added only once, so repeated
                // calls do not stack duplicate field names.
                m_dataRenderer.UniqueValues.Clear();
                if (m_dataRenderer.FieldNames.Count == 0)
                {
                    m_dataRenderer.FieldNames.Add("PointData");
                }
 
                // The features from the previous call are deleted before new ones are built.
                // Otherwise points from earlier runs would remain on the map.
                if (m_sensorPtFeatures != null)
                {
                    await m_sensorPointFeaturesTable.DeleteFeaturesAsync(m_sensorPtFeatures);
                }

                m_sensorPtFeatures = new List<Feature>();

                m_uniqueSensorVals = new List<UniqueValue>();
                List<string> uniqueVals = new List<string>();

                m_dataRenderer.UniqueValues.Clear();
                // nNumPts must not exceed either sensorData.Count or m_sensorPts.Count, because
                // both lists are indexed by i.
                for (int i = 0; i < nNumPts; i++)
                {
                    Feature pointFeature = m_sensorPointFeaturesTable.CreateFeature();
                    // The renderer key is the value formatted to 3 decimals. For example, 12.3441
                    // and 12.3444 both become "12.344" and share the symbol built for whichever of
                    // them comes first.
                    string sPointData = string.Format("{0:F3}", sensorData[i]);
                    pointFeature.SetAttributeValue(m_sensorPointFeaturesTable.GetField("PointData"), sPointData);
                    pointFeature.Geometry = m_sensorPts[i];
                    m_sensorPtFeatures.Add(pointFeature);

                    double dVal = sensorData[i];
                    if (dVal < dValMin)
                    {
                        dVal = dValMin;
                    }
                    else if (dVal > dValMax)
                    {
                        dVal = dValMax;
                    }

                    double dHue = (int)((HUE_RANGE * (dVal - dValMin) / dValRange) + 0.5);
                    dHue = HUE_RANGE - dHue;
                    double dColorSat = 1.0;
                    double dColorVal = 1.0;
                    List<int> rgbVals = BCMapUtil.HSVtoRGB(dHue, dColorSat, dColorVal);
                    System.Drawing.Color ptColor = System.Drawing.Color.FromArgb(rgbVals[0], rgbVals[1], rgbVals[2]);
                    SimpleMarkerSymbol pointSymbol = new SimpleMarkerSymbol(SimpleMarkerSymbolStyle.Circle, ptColor, 10);

                    // A linear scan over the keys seen so far stops a second UniqueValue from
                    // being added for the same text.
                    try
                    {
                        bool bExists = false;
                        for (int j = 0; j < uniqueVals.Count; j++)
                        {
                            if (uniqueVals[j].Equals(sPointData))
                            {
                                bExists = true;
                                break;
                            }
                        }

                        if (!bExists)
                        {
                            uniqueVals.Add(sPointData);
                            UniqueValue dataVal = new UniqueValue(sPointData, "PointData", pointSymbol, sPointData);
                            m_uniqueSensorVals.Add(dataVal);
                        }
                    }
                    catch (Exception e)
                    {
                        string sError = string.Format("Error: {0}", e.ToString());
                    }
                }

                // The unique values are in place before the features are added, and the renderer
                // is then assigned to table 0 again.
                m_dataRenderer.UniqueValues.AddRange(m_uniqueSensorVals);
                await m_sensorPointFeaturesTable.AddFeaturesAsync(m_sensorPtFeatures);
                m_sensorDataLayer.FeatureCollection.Tables[0].Renderer = m_dataRenderer;
            }
            catch (Exception e)
            {
                string sError = e.ToString();
                // Any failure in the whole rebuild ends up in this single error message box.
                System.Windows.Forms.MessageBox.Show(sError, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Draws a vertical color bar of 300 one-unit-high line segments near the right edge of the
        /// current view, with value labels and a title. Example: for a view from 0 to 10000 wide
        /// and 0 to 8000 tall, the bar's left edge sits at x 9000, it is 200 wide, its bottom is at
        /// y 5200, and its segments are spaced about 6.67 apart.
        /// </summary>
        public async void DrawLegend(SensorDataFile sensorDataFile, DepthFile depthFile, int nDataType, MapView mapView)
        {
            if (mapView == null) return;
            // The flag is cleared again on each return path below, so a finished or aborted draw
            // lets the next call through.
            if (m_bIsDrawingLegend) return;
            m_bIsDrawingLegend = true;

            Viewpoint currentView = mapView.GetCurrentViewpoint(ViewpointType.BoundingGeometry);
            if (currentView == null)
            {
                m_bIsDrawingLegend = false;
                return;
            }

            double xmax = currentView.TargetGeometry.Extent.XMax;
            double xmin = currentView.TargetGeometry.Extent.XMin;
            double ymax = currentView.TargetGeometry.Extent.YMax;
            double ymin = currentView.TargetGeometry.Extent.YMin;
            double WINDOW_WIDTH = xmax - xmin;
            double WINDOW_HEIGHT = ymax - ymin;
            double BAR_WIDTH = 0.02 * WINDOW_WIDTH;
            double BAR_HEIGHT = 0.25 * WINDOW_HEIGHT;
            double MARGIN_TOP = 0.35 * WINDOW_HEIGHT;
            double MARGIN_RIGHT = 0.10 * WINDOW_WIDTH;
            double TITLE_OFFSET = 0.05 * WINDOW_HEIGHT;
            double NUMBERS_OFFSET = 0.01 * WINDOW_WIDTH;

            string sHeaderTitle = "";
            double dMinVal = 0;
            double dMaxVal = 0;

            sHeaderTitle = SensorDataFile.GetHeaderText(nDataType);

            // The range comes from the sensor file if one is given, otherwise from the depth file,
            // and otherwise from the last GraphSensorData range.
            if (sensorDataFile != null)
            {
                dMinVal = sensorDataFile.GetMinVal(nDataType);
                dMaxVal = sensorDataFile.GetMaxVal(nDataType);
            }
            else if (depthFile != null)
            {
                dMinVal = depthFile.GetMinVal(nDataType);
                dMaxVal = depthFile.GetMaxVal(nDataType);
            }
            else
            {
                dMinVal = m_minSensorData;
                dMaxVal = m_maxSensorData;
            }

            int nNumTicks = 5;
            // A tick label appears every 60 segments, at i = 0, 60, 120, 180 and 240, plus one at
            // the top segment i = 299. With a range of 0 to 30, the labels read 0.00, 6.00, 12.00,
            // 18.00, 24.00 and 29.90.
            int nTickEvery = (int)((HUE_RANGE / nNumTicks) + 0.5);

            m_legendLinesRenderer.UniqueValues.Clear();
            m_legendTextRenderer.UniqueValues.Clear();

            if (m_legendLinesRenderer.FieldNames.Count == 0)
            {
                m_legendLinesRenderer.FieldNames.Add("LegendLineName");
            }

            if (m_legendTextRenderer.FieldNames.Count == 0)
            {
                m_legendTextRenderer.FieldNames.Add("LegendTextName");
            }

            try
            {
                // The previous legend features are deleted before redrawing. A failed delete is
                // ignored so the new legend is still drawn.
                if (m_legendLineFeatures != null)
                {
                    await m_legendlinesTable.DeleteFeaturesAsync(m_legendLineFeatures);
                }

                if (m_legendTextFeatures != null)
                {
                    await m_legendTextTable.DeleteFeaturesAsync(m_legendTextFeatures);
                }
            }
            catch (Exception)
            {

            }
            
            m_legendLineFeatures = new List<Feature>();
            m_legendTextFeatures = new List<Feature>();

            for (int i = 0; i < HUE_RANGE; i++)
            {
                // Segment 0, at the bottom, gets hue 300 and segment 299, at the top, gets hue 1.
                // This matches GraphSensorData, where low values take high hues.
                double dHue = HUE_RANGE - i;
                double dColorSat = 1.0;
                double dColorVal = 1.0;
                List<int> rgbVals = BCMapUtil.HSVtoRGB(dHue, dColorSat, dColorVal);
                System.Drawing.Color ptColor = System.Drawing.Color.FromArgb(rgbVals[0], rgbVals[1], rgbVals[2]);
                SimpleLineSymbol lineSegment = new SimpleLineSymbol(SimpleLineSymbolStyle.Solid, ptColor, 1);

                double dX1 = xmax - MARGIN_RIGHT;
                // A NaN extent ends the draw after the old legend has already been cleared, which
                // leaves no legend on the map.
                if (double.IsNaN(dX1))
                {
                    m_bIsDrawingLegend = false;
                    return;
                }

                double dX2 = dX1 + BAR_WIDTH;
                double dY1 = ymax - MARGIN_TOP + i * (BAR_HEIGHT / HUE_RANGE);
                double dY2 = dY1;
                
                PointCollection legendPts = new PointCollection(SpatialReferences.WebMercator);
                MapPoint pt1 = new MapPoint(dX1, dY1);
                legendPts.Add(pt1);
                MapPoint pt2 = new MapPoint(dX2, dY2);
                legendPts.Add(pt2);
                Polyline ls = new Polyline(legendPts);
                Feature lineFeature = m_legendlinesTable.CreateFeature();
                lineFeature.Geometry = ls;
                // Each segment's key is its y coordinate formatted to 3 decimals. The unique value
                // below matches on that key, so each segment gets its own color.
                string sLineName = string.Format("{0:F3}", dY2);
                lineFeature.SetAttributeValue(m_legendlinesTable.GetField("LegendLineName"), sLineName);
                m_legendLineFeatures.Add(lineFeature);

                UniqueValue legendLineVal = new UniqueValue("Legend line", "", lineSegment, sLineName);
                m_legendLinesRenderer.UniqueValues.Add(legendLineVal);
            
                // The second condition is true only for the last segment, i = 299, which therefore
                // also carries the title.
                if( (i % nTickEvery == 0) || (i + 1.5 > HUE_RANGE) )
                {
                    TextSymbol textSym = new TextSymbol();
                    textSym.Color = System.Drawing.Color.White;
                    textSym.FontFamily = "Arial";
                    textSym.Size = 14;
                    textSym.Text = string.Format("{0:F2}", dMinVal + (dMaxVal - dMinVal) * i / HUE_RANGE);
                    textSym.HorizontalAlignment = Esri.ArcGISRuntime.Symbology.HorizontalAlignment.Center;

                    Feature textFeature = m_legendTextTable.CreateFeature();
                    textFeature.SetAttributeValue(m_legendTextTable.GetField("LegendTextName"), textSym.Text);
                    textFeature.Geometry = legendPts[1];
                    m_legendTextFeatures.Add(textFeature);

                    // The unique value is keyed by the label text, and that same text is written
                    // to the feature's attribute, so each label is drawn with its own text symbol.
                    UniqueValue legendText = new UniqueValue("LegendTextName", "", textSym, textSym.Text);
                    m_legendTextRenderer.UniqueValues.Add(legendText);

                    if (i + 1.5 > HUE_RANGE)
                    {
                        // The title sits one TITLE_OFFSET, 5% of the view height, above the top
                        // segment, at the bar's left edge.
                        dY2 += TITLE_OFFSET;
                        MapPoint titlePoint = new MapPoint(dX1, dY2);
                        TextSymbol textTitle = new TextSymbol();
                        textTitle.Color = System.Drawing.Color.White;
                        textTitle.FontFamily = "Arial";
                        textTitle.Size = 14;
                        textTitle.Text = sHeaderTitle;
                        textTitle.HorizontalAlignment = Esri.ArcGISRuntime.Symbology.HorizontalAlignment.Center;

                        Feature textFeature2 = m_legendTextTable.CreateFeature();
                        textFeature2.SetAttributeValue(m_legendTextTable.GetField("LegendTextName"), textTitle.Text);
                        textFeature2.Geometry = titlePoint;
                        m_legendTextFeatures.Add(textFeature2);

                        UniqueValue legendText2 = new UniqueValue("LegendTextName", "", textTitle, textTitle.Text);
                        m_legendTextRenderer.UniqueValues.Add(legendText2);
                    }
                }
            }

            // The new features are added and the renderers are reassigned to tables 1 and 2 before
            // the guard flag is cleared.
            await m_legendTextTable.AddFeaturesAsync(m_legendTextFeatures);
            await m_legendlinesTable.AddFeaturesAsync(m_legendLineFeatures);

            m_sensorDataLayer.FeatureCollection.Tables[1].Renderer = m_legendLinesRenderer;
            m_sensorDataLayer.FeatureCollection.Tables[2].Renderer = m_legendTextRenderer;
            m_bIsDrawingLegend = false;
            
        }

        //
        // Graph sensor data to only the points within the interpolation polygon.
        //

        public void GraphInterpolatedPts(double dMinVal, double dMaxVal, DateTime minTime, DateTime maxTime, int nNumPts, List<double> sensorData, MapView mapView, int nDataType)
        {
            // Each grid axis gets at least this many sample columns or rows.
            int nMinBoxes = 100;

            TimeSpan timeInterval = maxTime - minTime;
            double dTimeSpanMs = timeInterval.TotalMilliseconds;

            try
            {
                // A polygon needs at least 3 vertices before anything is drawn.
                if ((m_interpPts == null) || (m_interpPts.Count < 3))
                {
                    return;
                }

                if (mapView.GraphicsOverlays == null)
                {
                    return;
                }

                Viewpoint currentView = mapView.GetCurrentViewpoint(ViewpointType.BoundingGeometry);
                if (currentView == null)
                {
                    return;
                }

                double dXRange = BCMapUtil.GetMaxPolyX(m_interpPts) - BCMapUtil.GetMinPolyX(m_interpPts);
                double dYRange = BCMapUtil.GetMaxPolyY(m_interpPts) - BCMapUtil.GetMinPolyY(m_interpPts);

                double dXMax = BCMapUtil.GetMaxPolyX(m_interpPts);
                double dXMin = BCMapUtil.GetMinPolyX(m_interpPts);
                double dYMax = BCMapUtil.GetMaxPolyY(m_interpPts);
                double dYMin = BCMapUtil.GetMinPolyY(m_interpPts);

                double dValRange = (dMaxVal - dMinVal) * (1 + LEGEND_EXTRA);
                double dValMin = (dMinVal + dMaxVal) / 2 - dValRange / 2;
                double dValMax = (dMinVal + dMaxVal) / 2 + dValRange / 2;

                // The default grid spacing is about 5 map units. Example: a polygon 800 wide and
                // 300 tall gives 160 by 60 cells, and the 60 is raised to 100.
                int nNumEast = (int)(dXRange / 5.0 + 0.5);
                int nNumNorth = (int)(dYRange / 5.0 + 0.5);
                if (nNumEast < nMinBoxes)
                {
                    nNumEast = nMinBoxes;
                }

                if (nNumNorth < nMinBoxes)
                {
                    nNumNorth = nMinBoxes;
                }

                // The dialog is modal. Its grid sizes and output-file choice take effect only when
                // the user saves the settings. Otherwise the defaults are used and no file is
                // written.
                InterpolatedSettingsDlg dlg = new InterpolatedSettingsDlg(nNumEast, nNumNorth);
                dlg.ShowDialog();

                StreamWriter interpFile = null;

                if (dlg.m_bSettingsSaved)
                {
                    nNumEast = dlg.m_nNumEWPts;
                    nNumNorth = dlg.m_nNumNSPts;
                    
                    bool bOutputInterpData = dlg.m_bSaveInterpData;

                    // open interp output data file

                    if (bOutputInterpData)
                    {
                         try
                        {
                            // If the file cannot be opened, a message is shown and the grid is
                            // still drawn, just without file output.
                            interpFile = new StreamWriter(dlg.m_sInterpDataFilename);
                        }
                        catch(Exception)
                        {
                            string msg = string.Format("Error, unable to open file: {0} for writing.", dlg.m_sInterpDataFilename);
                            System.Windows.Forms.MessageBox.Show(msg, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                            interpFile = null;
                        }

                        if (interpFile != null)
                        {
                            // The output starts with a fixed identifier line, then the header text
                            // for the data type.
                            string sFileId = "AMOS Interpolated Data File";
                            interpFile.WriteLine(sFileId);

                            string sHeaderText = SensorDataFile.GetInterpHeader(nDataType);
                            interpFile.WriteLine(sHeaderText);
                        }
                    }

                }    
                
                // Samples run from the polygon's minimum corner up to, but not including, its
                // maximum edge, in steps of range divided by count.
                for (int i = 0; i < nNumEast; i++)
                {
                    for (int j = 0; j < nNumNorth; j++)
                    {
                        double dPtX = dXMin + i * dXRange / nNumEast;
                        double dPtY = dYMin + j * dYRange / nNumNorth;
                        MapPoint pt = new MapPoint(dPtX, dPtY);
                        // Only grid points that BCMapUtil.IsInPolygon places inside the polygon
                        // are valued, drawn on overlay 0 and recorded in
                        // m_interiorInterpolatedPts.
                        if (BCMapUtil.IsInPolygon(pt, m_interpPts))
                        {
                            double dVal = BCMapUtil.GetInterpData(sensorData, m_sensorPts, dPtX, dPtY);
                            double dHue = (int)((HUE_RANGE * (dVal - dValMin) / dValRange) + 0.5);
                            dHue = HUE_RANGE - dHue;
                            double dColorSat = 1.0;
                            double dColorVal = 1.0;
                            List<int> rgbVals = BCMapUtil.HSVtoRGB(dHue, dColorSat, dColorVal);
                            System.Drawing.Color ptColor = System.Drawing.Color.FromArgb(rgbVals[0], rgbVals[1], rgbVals[2]);
                            SimpleMarkerSymbol pointSymbol = new SimpleMarkerSymbol(SimpleMarkerSymbolStyle.Circle, ptColor, 10);
                            MapPoint screenPt = new MapPoint(dPtX, dPtY, SpatialReferences.WebMercator);
                            Graphic interpPt = new Graphic(screenPt, pointSymbol);
                            mapView.GraphicsOverlays[0].Graphics.Add(interpPt);
                            m_interiorInterpolatedPts.Add(interpPt);

                            if (interpFile != null)
                            {
                                // The timestamp is spread linearly over the whole grid, including
                                // points outside the polygon. Example: on a 100 by 100 grid, i =
                                // 50 and j = 0 give index 5000, which is 0.5 of the time span.
                                int nPointIndex = i * nNumNorth + j;
                                double dPercentComplete = (double)nPointIndex / (double)(nNumEast * nNumNorth);
                                double dTimeOffsetMs = dPercentComplete * dTimeSpanMs;
                                TimeSpan timeIntervalSinceStart = new TimeSpan(0, 0, 0, 0, (int)dTimeOffsetMs);
                                DateTime currentSampleTime = minTime + timeIntervalSinceStart;
                                string sCurrentSampleTime = String.Format("{0}-{1:D2}-{2:D2} {3:D2}:{4:D2}:{5:D2}",
                                    currentSampleTime.Year, currentSampleTime.Month, currentSampleTime.Day,
                                    currentSampleTime.Hour, currentSampleTime.Minute, currentSampleTime.Second);

                                string sVal = "";
                                // Conductivity is written with four decimals and all other types
                                // with three.
                                if (nDataType == (int)DataLine.DataType.eConductivity)
                                {
                                    sVal = string.Format("{0:F4}", dVal);
                                }
                                else
                                {
                                    sVal = string.Format("{0:F3}", dVal);
                                }

                                string sLatLong = CoordinateFormatter.ToLatitudeLongitude(screenPt, LatitudeLongitudeFormat.DecimalDegrees, 6);
                                sLatLong = BCMapUtil.ReformatLatLongText(sLatLong);

                                // Each line has the form "yyyy-MM-dd HH:mm:ss, lat long, value".
                                string sOutput = string.Format("{0}, {1}, {2}", sCurrentSampleTime, sLatLong, sVal);
                                interpFile.WriteLine(sOutput);

                            }

                        }
                    }
                }

                if (interpFile != null)
                {
                    interpFile.Close();
                }


            }
            catch (Exception exc)
            {
                // Graphics already drawn before the failure stay on the overlay.
                string msg = string.Format("Error, the interpolation did not finish: {0}", exc.Message);
                System.Windows.Forms.MessageBox.Show(msg, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }

        }

        /// <summary>
        /// Takes the vertex markers and grid graphics off overlay 0, then empties the vertex list
        /// and the polygon vertices so a new polygon can be started.
        /// </summary>
        public void RemoveInterpolatedPoints(MapView mapView)
        {
            int nNumPts = m_interpolatedPoints.Count;

            for (int i = 0; i < nNumPts; i++)
            {
                mapView.GraphicsOverlays[0].Graphics.Remove(m_interpolatedPoints[i]);
            }

            nNumPts = m_interiorInterpolatedPts.Count;

            for (int i = 0; i < nNumPts; i++)
            {
                mapView.GraphicsOverlays[0].Graphics.Remove(m_interiorInterpolatedPts[i]);
            }

            m_interpPts.Clear();
            m_interpolatedPoints.Clear();
        }

        /// <summary>
        /// Adds a vertex to the interpolation polygon and redraws its dashed outline and vertex
        /// marker on overlay 0. Once BCMapUtil.doesPtClosePolygon reports that a click closes the
        /// polygon, that click is not added. Instead, the polygon is finished and interpolated.
        /// </summary>
        public void AddInterpolatedPoint(MapView mapView, MapPoint pt, int nDataType, SensorDataFile dataFile, DepthFile depthFile)
        {
            if (m_interpPts == null) 
            {
                m_interpPts = new PointCollection(SpatialReferences.WebMercator);
            }
            else
            {
                // The very first click only creates the collection, so a polygon can never close
                // on its first vertex.
                if (BCMapUtil.doesPtClosePolygon(pt, m_interpPts))
                {
                    EndInterpPolygonDefinition(mapView, nDataType, dataFile, depthFile);
                    return;
                }
            }

            m_interpPts.Add(pt);

            m_interpPolyLine = new Polyline(m_interpPts);
            
            SimpleLineSymbol interpLine = new SimpleLineSymbol(SimpleLineSymbolStyle.Dash, System.Drawing.Color.Yellow, 3);

            // The previous outline is removed first, so only one outline graphic is shown at a
            // time.
            if (m_polyLineGraphic != null)
            {
                mapView.GraphicsOverlays[0].Graphics.Remove(m_polyLineGraphic);
            }

            m_polyLineGraphic = new Graphic(m_interpPolyLine, interpLine);
            mapView.GraphicsOverlays[0].Graphics.Add(m_polyLineGraphic);

            SimpleMarkerSymbol clickedPt = new SimpleMarkerSymbol(SimpleMarkerSymbolStyle.Circle, System.Drawing.Color.Yellow, 10);
            clickedPt.Outline = new SimpleLineSymbol(SimpleLineSymbolStyle.Solid, System.Drawing.Color.Black, 2);
            Graphic pointGraphic = new Graphic(pt, clickedPt);
            m_interpolatedPoints.Add(pointGraphic);
            mapView.GraphicsOverlays[0].Graphics.Add(pointGraphic);
        }

        /// <summary>
        /// Removes the outline and vertex markers from the overlay but keeps m_interpPts, because
        /// GraphInterpolatedPts uses it for its inside-polygon test.
        /// </summary>
        private void EndInterpPolygonDefinition(MapView mapView, int nDataType, SensorDataFile dataFile, DepthFile depthFile)
        {
            if (m_polyLineGraphic == null)
            {
                return;
            }

            if (m_interpolatedPoints == null)
            {
                return;
            }

            mapView.GraphicsOverlays[0].Graphics.Remove(m_polyLineGraphic);

            int nNumPts = m_interpolatedPoints.Count;
            for (int i = 0; i < nNumPts; i++)
            {
                mapView.GraphicsOverlays[0].Graphics.Remove(m_interpolatedPoints[i]);
            }

            DrawInterpData(mapView, nDataType, dataFile, depthFile);
        }

        /// <summary>
        /// Gathers the values, range and time span from the sensor file, or from the depth file
        /// when no sensor file is given. The first and last sample times bound the timestamps
        /// written by GraphInterpolatedPts.
        /// </summary>
        private void DrawInterpData(MapView mapView, int nDataType, SensorDataFile dataFile, DepthFile depthFile)
        {
            DateTime minTime = new DateTime();
            DateTime maxTime = new DateTime();
            List<double> sensorData = null;
            double dMinVal = 0;
            double dMaxVal = 0;
            if (dataFile != null)
            {
                sensorData = dataFile.GetSensorData(nDataType);
                dMinVal = dataFile.GetMinVal(nDataType);
                dMaxVal = dataFile.GetMaxVal(nDataType);
                minTime = dataFile.GetSampleTime(0);
                // The last sample index is taken from the data count, so the data list must
                // contain at least one sample.
                maxTime = dataFile.GetSampleTime(sensorData.Count - 1);
            }
            else if (depthFile != null)
            {
                sensorData = depthFile.GetSensorData(nDataType);
                dMinVal = depthFile.GetMinVal(nDataType);
                dMaxVal = depthFile.GetMaxVal(nDataType);
                minTime = depthFile.GetSampleTime(0);
                maxTime = depthFile.GetSampleTime(sensorData.Count - 1);
            }

            int nNumPts = sensorData.Count;

            GraphInterpolatedPts(dMinVal, dMaxVal, minTime, maxTime, nNumPts, sensorData, mapView, nDataType);
        }

        /// <summary>
        /// Appends a track point, adds its feature with a GPS status of 2 for differential and 1
        /// otherwise, and adds a new line feature carrying the whole track. The adds are not
        /// awaited, so this method returns before they finish.
        /// </summary>
        public void AddShipLogPtToMap(MapPoint pt, bool bDifferentialGPS)
        {
            if (m_shipLogPts == null)
            {
                m_shipLogPts = new PointCollection(SpatialReferences.WebMercator);
            }

            m_shipLogPts.Add(pt);

            m_shipLogPolyLine = new Polyline(m_shipLogPts);

            Feature pointFeature = m_shipLogPtsTable.CreateFeature();

            string sLatLong = CoordinateFormatter.ToLatitudeLongitude(pt, LatitudeLongitudeFormat.DecimalDegrees, 6);
            sLatLong = BCMapUtil.ReformatLatLongText(sLatLong);
            string sPositionText = string.Format("{0}", sLatLong);

            pointFeature.SetAttributeValue(m_shipLogPtsTable.GetField("PointName"), sPositionText);
            if (bDifferentialGPS)
            {
                pointFeature.SetAttributeValue(m_shipLogPtsTable.GetField("GPSStatus"), 2);
            }
            else
            {
                pointFeature.SetAttributeValue(m_shipLogPtsTable.GetField("GPSStatus"), 1);
            }
            
            pointFeature.Geometry = pt;
            m_shipLogPtsTable.AddFeatureAsync(pointFeature);

            Feature lineFeature = m_shipLogLinesTable.CreateFeature();
            lineFeature.SetAttributeValue(m_shipLogLinesTable.GetField("LineName"), "Boat track");
            lineFeature.Geometry = m_shipLogPolyLine;
            m_shipLogLinesTable.AddFeatureAsync(lineFeature);
        }

        /// <summary>
        /// Counts course points whose type is CAMERA_PIC. GetPictureParams uses this count to
        /// decide whether to build a list at all.
        /// </summary>
        public int GetNumPicturePts()
        {
            if (m_coursePtTypes == null)
            {
                return 0;
            }

            int nNumPts = m_coursePtTypes.Count;
            int nNumPicturePts = 0;
            for (int i = 0; i < nNumPts; i++)
            {
                if (m_coursePtTypes[i] == CAMERA_PIC)
                {
                    nNumPicturePts++;
                }
            }

            return nNumPicturePts;
        }

        public int GetNumVideoPts()
        {
            if (m_coursePtTypes == null)
            {
                return 0;
            }

            int nNumPts = m_coursePtTypes.Count;
            int nNumVideoPts = 0;
            for (int i = 0; i < nNumPts; i++)
            {
                if (m_coursePtTypes[i] == VIDEO_START)
                {
                    nNumVideoPts++;
                }
            }

            return nNumVideoPts;
        }


        public int GetNumSafePts()
        {
            if (m_safeLocations == null)
            {
                return 0;
            }

            return m_safeLocations.Count;
        }

        /// <summary>
        /// Returns null for an out-of-range index, and also when no safe points exist, since the
        /// count is 0 then.
        /// </summary>
        public MapPoint GetSafePt(int nSafePtIndex)
        {
            int nNumPts = GetNumSafePts();
            if ((nSafePtIndex < 0) || (nSafePtIndex >= nNumPts))
            {
                return null;
            }

            return m_safeLocations[nSafePtIndex];
        }


        /// <summary>
        /// Writes the picture count and heading text into the picture feature at the given point.
        /// One picture gives "x.x°" and more give "a° to b°", which is the form GetPictureParams
        /// parses back.
        /// </summary>
        public async void UpdateCameraInfo(PictureParams picParams, int nPicLocationIndex)
        {
            if (picParams == null) return;

            QueryParameters qp = new QueryParameters();
            qp.Geometry = picParams.m_mapPt;
            FeatureQueryResult qResult = await m_cameraPicFeaturesTable.QueryFeaturesAsync(qp);
            if (qResult != null)
            {
                if (qResult.Count() > 0)
                {
                    Feature picLocationFeature = qResult.First();
                    picLocationFeature.SetAttributeValue(m_cameraPicFeaturesTable.GetField("NumPictures"), string.Format("{0:D}", picParams.m_nNumPics));

                    if (picParams.m_nNumPics == 1)
                    {
                        picLocationFeature.SetAttributeValue(m_cameraPicFeaturesTable.GetField("Direction"), string.Format("{0:F1}°", picParams.m_dStartHeading));
                    }
                    else
                    {
                        picLocationFeature.SetAttributeValue(m_cameraPicFeaturesTable.GetField("Direction"),
                            string.Format("{0:F1}° to {1:F1}°", picParams.m_dStartHeading, picParams.m_dStopHeading));
                    }
                    await m_cameraPicFeaturesTable.UpdateFeatureAsync(picLocationFeature);
                }
            }
            
        }

        /// <summary>
        /// Writes a video point's duration into its feature, as text, where GetVideoParams reads it.
        /// </summary>
        public async void UpdateVideoInfo(VideoParams vidParams)
        {
            QueryParameters qp = new QueryParameters();
            qp.Geometry = vidParams.m_mapPt;
            FeatureQueryResult qResult = await m_cameraVideoFeaturesTable.QueryFeaturesAsync(qp);
            // When no feature lies at the point, nothing is updated.
            if ((qResult != null) && (qResult.Count() > 0))
            {
                Feature vidLocationFeature = qResult.First();
                vidLocationFeature.SetAttributeValue(m_cameraVideoFeaturesTable.GetField("Duration"), String.Format("{0}", vidParams.m_dVidDurationSec));
                await m_cameraVideoFeaturesTable.UpdateFeatureAsync(vidLocationFeature);
            }
        }


        /// <summary>
        /// Rebinds the tables, renderers and point lists from a map read from a file. The polling
        /// loop runs before the first await, so it blocks the constructor's caller in 100 ms steps
        /// until the map has loaded or failed.
        /// </summary>
        private async void LoadMapInfo()
        {
            while ((m_map.LoadStatus != LoadStatus.Loaded) && (m_map.LoadStatus != LoadStatus.FailedToLoad))
            {
                System.Threading.Thread.Sleep(100);
            }

            if (m_map.LoadStatus != LoadStatus.Loaded)
            {
                System.Windows.Forms.MessageBox.Show("Error, failed to load map.", "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return;
            }

            int nNumLayers = m_map.OperationalLayers.Count;

            // The course tables are reset, so any table missing from the file stays null. The
            // picture and video getters check for exactly that.
            m_pointFeaturesTable = null;
            m_lineFeaturesTable = null;
            m_safePointFeaturesTable = null;
            m_cameraPicFeaturesTable = null;
            m_cameraVideoFeaturesTable = null;
            m_shipLogPtsTable = null;
            m_shipLogLinesTable = null;

            m_coursePts = null;
            m_coursePtTypes = null;

            for (int i = 0; i < nNumLayers; i++)
            {
                // The layer is matched by its Name and the tables by DisplayName, using the
                // strings the constructor assigned.
                if (m_map.OperationalLayers[i].Name.Equals("Waypoints"))
                {
                    FeatureCollectionLayer pointsLayer = (FeatureCollectionLayer)m_map.OperationalLayers[i];
                    m_coursePts = new PointCollection(SpatialReferences.WebMercator);
                    m_coursePtTypes = new Int32Collection();

                    int nNumTables = pointsLayer.FeatureCollection.Tables.Count;

                    for (int j = 0; j < nNumTables; j++)
                    {
                        FeatureCollectionTable table = pointsLayer.FeatureCollection.Tables[j];

                        if (table.DisplayName.Equals("Waypoints"))
                        {
                            m_pointFeaturesTable = table;
                        }
                        else if (table.DisplayName.Equals("Course Lines"))
                        { 
                            m_lineFeaturesTable = table;
                        }
                        else if (table.DisplayName.Equals("Safety Points"))
                        {
                            m_safePointFeaturesTable = table;
                        }
                        else if (table.DisplayName.Equals("Picture Locations"))
                        {
                            m_cameraPicFeaturesTable = table;
                        }
                        else if (table.DisplayName.Equals("Video Locations"))
                        {
                            m_cameraVideoFeaturesTable = table;
                        }
                        else if (table.DisplayName.Equals("Ship Points"))
                        {
                            m_shipLogPtsTable = table;
                        }
                        else if (table.DisplayName.Equals("Ship Lines"))
                        {
                            m_shipLogLinesTable = table;
                        }
                    }

                    if (m_pointFeaturesTable != null)
                    {
                        QueryParameters qp = new QueryParameters();
                        // Course points are rebuilt in the order the query returns them. Each
                        // point's type is found by querying the picture and video tables at that
                        // point, and a video match overrides a picture match.
                        FeatureQueryResult qResult = await m_pointFeaturesTable.QueryFeaturesAsync(qp);
                        int nNumFeatures = qResult.Count();

                        for (int j = 0; j < nNumFeatures; j++)
                        {
                            Feature feature = qResult.ElementAt(j);
                            MapPoint pt = (MapPoint)feature.Geometry;
                            m_coursePts.Add(pt);

                            if (m_cameraPicFeaturesTable != null)
                            {
                                QueryParameters qp2 = new QueryParameters();
                                qp2.Geometry = pt;
                                FeatureQueryResult qResult2 = await m_cameraPicFeaturesTable.QueryFeaturesAsync(qp2);
                                if (qResult2.Count() > 0)
                                {
                                    // Point types are rebuilt from the picture and video tables.
                                    // Every other waypoint is recorded as SENSOR_DATA.
                                    m_coursePtTypes.Add(CAMERA_PIC);
                                }
                                else
                                {
                                    m_coursePtTypes.Add(SENSOR_DATA);
                                }
                            }
                            else
                            {
                                m_coursePtTypes.Add(SENSOR_DATA);
                            }

                            if (m_cameraVideoFeaturesTable != null)
                            {
                                QueryParameters qp3 = new QueryParameters();
                                qp3.Geometry = pt;
                                FeatureQueryResult qResult3 = await m_cameraVideoFeaturesTable.QueryFeaturesAsync(qp3);
                                if (qResult3.Count() > 0)
                                {
                                    m_coursePtTypes[m_coursePtTypes.Count - 1] = VIDEO_START;
                                }
                            }
                        }
                    }

                    if (m_safePointFeaturesTable != null)
                    {
                        QueryParameters qp = new QueryParameters();
                        FeatureQueryResult qResult = await m_safePointFeaturesTable.QueryFeaturesAsync(qp);
                        // Safe locations become null when the table holds no features, which is
                        // the state GetNumSafePts reports as 0.
                        m_safeLocations = null;
                        int nNumFeatures = qResult.Count();
                        if (nNumFeatures > 0)
                        {
                           m_safeLocations = new PointCollection(SpatialReferences.WebMercator);
                        }

                        for (int j = 0; j < nNumFeatures; j++)
                        {
                            Feature feature = qResult.ElementAt(j);
                            MapPoint pt = (MapPoint)feature.Geometry;
                            m_safeLocations.Add(pt);
                        }
                    }
                }
                else if (m_map.OperationalLayers[i].Name.Equals("Sensor Data"))
                {
                    m_sensorDataLayer = (FeatureCollectionLayer)m_map.OperationalLayers[i];
                    foreach (FeatureCollectionTable table in m_sensorDataLayer.FeatureCollection.Tables)
                    {
                        if (table.DisplayName.Equals("Sensor Data"))
                        {
                            m_sensorPointFeaturesTable = table;
                            // The current features are loaded so the next GraphSensorData or
                            // DrawLegend can delete them. The cast requires the saved renderers to
                            // be unique-value renderers.
                            m_sensorPtFeatures = (await table.QueryFeaturesAsync(new QueryParameters())).ToList();
                            m_dataRenderer = (UniqueValueRenderer)table.Renderer;
                        }
                        else if (table.DisplayName.Equals("Legend"))
                        {
                            m_legendlinesTable = table;
                            m_legendLineFeatures = (await table.QueryFeaturesAsync(new QueryParameters())).ToList();
                            m_legendLinesRenderer = (UniqueValueRenderer)table.Renderer;
                        }
                        else if (table.DisplayName.Equals("Legend Text"))
                        {
                            m_legendTextTable = table;
                            m_legendTextFeatures = (await table.QueryFeaturesAsync(new QueryParameters())).ToList();
                            m_legendTextRenderer = (UniqueValueRenderer)table.Renderer;
                        }
                    }
                }

            }

            m_interpolatedPoints = new List<Graphic>();
            m_interiorInterpolatedPts = new List<Graphic>();
            m_interpPolyLine = null;
            m_polyLineGraphic = null;

            // Called last, once every layer has been scanned and the interpolation lists exist
            // again.
            m_mainWnd.FinishedMapGraphicsSetup();
        }

        /// <summary>
        /// Builds one PictureParams per CAMERA_PIC course point, in course order. It returns null
        /// when there is no picture table or no picture points. Values that fail to parse are left
        /// at 0 by TryParse.
        /// </summary>
        public async Task<List<PictureParams>> GetPictureParams()
        {
            if (m_cameraPicFeaturesTable == null)
            {
                return null;
            }

            int nNumPicturePts = GetNumPicturePts();
            if (nNumPicturePts <= 0)
            {
                return null;
            }

            List<PictureParams> picParams = new List<PictureParams>();

            int nNumPts = GetNumCoursePts();
            for (int i = 0; i < nNumPts; i++)
            {
                if (m_coursePtTypes[i] == CAMERA_PIC)
                {
                    PictureParams pp = new PictureParams(m_coursePts[i]);

                    QueryParameters qp = new QueryParameters();
                    qp.Geometry = m_coursePts[i];
                    FeatureQueryResult qResult = await m_cameraPicFeaturesTable.QueryFeaturesAsync(qp);

                    if (qResult != null)
                    {
                        if (qResult.Count() > 0)
                        {
                            Feature picLocationFeature = qResult.First();
                            string sNumPics = (string)picLocationFeature.GetAttributeValue(m_cameraPicFeaturesTable.GetField("NumPictures"));
                            int.TryParse(sNumPics, out pp.m_nNumPics);
                            if (pp.m_nNumPics == 1)
                            {
                                string sDirection = (string)picLocationFeature.GetAttributeValue(m_cameraPicFeaturesTable.GetField("Direction"));
                                double.TryParse(sDirection?.TrimEnd('°'), out pp.m_dStartHeading);
                            }
                            else
                            {
                                string sDirRange = (string)picLocationFeature.GetAttributeValue(m_cameraPicFeaturesTable.GetField("Direction"));
                                // Parses the range form written by UpdateCameraInfo. For "12.5° to
                                // 80.0°", the first ° is at 4 and "to" at 6, so the second heading
                                // starts at 9 and ends before the ° at 13, giving "12.5" and
                                // "80.0".
                                int nDegIndex1 = sDirRange.IndexOf('°');
                                int nToIndex = sDirRange.IndexOf("to");
                                int nDegIndex2 = sDirRange.IndexOf('°', nToIndex + 1);

                                string sHeading1 = sDirRange.Substring(0, nDegIndex1);
                                string sHeading2 = sDirRange.Substring(nToIndex + 3, nDegIndex2 - (nToIndex + 3));
                                double.TryParse(sHeading1, out pp.m_dStartHeading);
                                double.TryParse(sHeading2, out pp.m_dStopHeading);
                            }

                        }
                    }

                    picParams.Add(pp);
                }
            }

            return picParams;
        }


        /// <summary>
        /// Builds one VideoParams per VIDEO_START course point, in course order, reading the
        /// duration text back as seconds. It returns null when there is no video table or no video
        /// points.
        /// </summary>
        public async Task<List<VideoParams>> GetVideoParams()
        {
            if (m_cameraVideoFeaturesTable == null)
            {
                return null;
            }

            int nNumVideoPts = GetNumVideoPts();
            if (nNumVideoPts <= 0)
            {
                return null;
            }

            List<VideoParams> videoParams = new List<VideoParams>();

            int nNumPts = GetNumCoursePts();
            for (int i = 0; i < nNumPts; i++)
            {
                if (m_coursePtTypes[i] == VIDEO_START)
                {
                    VideoParams vp = new VideoParams(m_coursePts[i]);

                    QueryParameters qp = new QueryParameters();
                    qp.Geometry = m_coursePts[i];
                    FeatureQueryResult qResult = await m_cameraVideoFeaturesTable.QueryFeaturesAsync(qp);

                    if (qResult != null)
                    {
                        if (qResult.Count() > 0)
                        {
                            Feature vidLocationFeature = qResult.First();
                            string sVideoDuration = (string)vidLocationFeature.GetAttributeValue(m_cameraVideoFeaturesTable.GetField("Duration"));
                            double.TryParse(sVideoDuration, out vp.m_dVidDurationSec);
                        }
                    }

                    videoParams.Add(vp);
                }
            }

            return videoParams;
        }

        /// <summary>
        /// Clears both legend renderers and deletes every feature in both legend tables by querying
        /// each table for everything.
        /// </summary>
        public async void HideLegend()
        {
            if (m_legendLinesRenderer == null) return;

            m_legendLinesRenderer.UniqueValues.Clear();
            m_legendTextRenderer.UniqueValues.Clear();

            QueryParameters qp = new QueryParameters();
            FeatureQueryResult qResult = await m_legendlinesTable.QueryFeaturesAsync(qp);
            if (qResult != null)
            {
                foreach (Feature aFeature in qResult)
                {
                    await m_legendlinesTable.DeleteFeatureAsync(aFeature);
                }
            }

            QueryParameters qp2 = new QueryParameters();
            FeatureQueryResult qResult2 = await m_legendTextTable.QueryFeaturesAsync(qp2);
            if (qResult2 != null)
            {
                foreach (Feature aFeature in qResult2)
                {
                    await m_legendTextTable.DeleteFeatureAsync(aFeature);
                }
            }

        }

        /// <summary>
        /// Deletes the plotted sensor features and forgets the sensor locations, so the next
        /// AddSensorPt starts a fresh collection. The feature list is cleared only if the delete
        /// succeeds.
        /// </summary>
        public async void RemoveSensorPts()
        {
            if (m_sensorPtFeatures != null)
            {
                try
                {
                    await m_sensorPointFeaturesTable.DeleteFeaturesAsync(m_sensorPtFeatures);
                    m_sensorPtFeatures = null;
                }
                catch (Exception)
                {

                }
                
            }

            m_sensorPts = null;
        }

        /// <summary>
        /// Removes every course point that is not within 1 map unit of a preserved point. It walks
        /// backward, so removing index i never shifts the indexes still to be visited. Each
        /// RemoveWaypoint call updates the in-memory lists before its first await, so the next
        /// iteration sees the shorter list.
        /// </summary>
        public void RemoveAllCoursePoints(List<PictureParams> pictureParams, List<VideoParams> videoParams)
        {
            int nNumPts = GetNumCoursePts();
            int nNumPreservePts = 0;
            if (m_preservePts != null)
            {
                nNumPreservePts = m_preservePts.Count;
            }

            for (int i = nNumPts - 1; i >= 0; i--)
            {
                MapPoint coursePt = GetCoursePt(i);
                bool bRemovePoint = true;
                for (int j = 0; j < nNumPreservePts; j++)
                {
                    double dDist = GeometryEngine.Distance(coursePt, m_preservePts[j]);
                    if (dDist < 1.0)
                    {
                        bRemovePoint = false;
                        break;
                    }
                }

                if (bRemovePoint)
                {
                    // The nearest point to coursePt is normally coursePt itself, at distance 0, so
                    // that is the point RemoveWaypoint removes.
                    RemoveWaypoint(coursePt, pictureParams, videoParams);
                }
            }
        }

        /// <summary>
        /// Takes a snapshot of the current course points for RemoveAllCoursePoints. With no course
        /// points, the snapshot is an empty collection.
        /// </summary>
        public void PreserveExistingPoints()
        {
            int nNumPts = GetNumCoursePts();
            m_preservePts = new PointCollection(SpatialReferences.WebMercator);

            for (int i = 0; i < nNumPts; i++)
            {
                m_preservePts.Add(m_coursePts[i]);
            }
        }
    }

}
