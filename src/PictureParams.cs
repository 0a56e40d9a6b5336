/*
 * Holds one picture request built from a clicked map point: the number of shots, a start and stop
 * heading, line lengths and target points. The constructor sets defaults, then turns the point
 * into six-decimal degree text, passes it through BCMapUtil and splits it at the first comma to
 * fill latitude and longitude.
 */
using Esri.ArcGISRuntime.Geometry;
using System;
using System.Linq;

namespace BoatCaptainMap
{
    public class PictureParams
    {
        // picture parameters for displaying and sending to boat
        public int m_nNumPics;    // number of pictures to take
        public double m_dPicLatitude;
        public double m_dPicLongitude;
        public double m_dStartHeading;
        public double m_dStopHeading;
        public double m_dStartLineLength;     // in deg.
        public double m_dEndLineLength;      // in deg.
        public MapPoint m_startTargetPt;
        public MapPoint m_endTargetPt;
        public MapPoint m_mapPt;  // from mouse click

        public static int MAX_SHOTS = 10;
        public static double CAMERA_DIR_LINELENGTH = 0.04;  // degrees.

        public PictureParams(MapPoint pt)
        {
            m_nNumPics = 1;
            this.m_startTargetPt = null;
            this.m_endTargetPt = null;
            m_mapPt = pt;
            m_dPicLatitude = 0;
            m_dPicLongitude = 0;
            m_dStartHeading = 0;
            m_dStopHeading = 45;
            m_dStartLineLength = 0;   // deg.
            m_dEndLineLength = 0;   // deg.
            // set up startup latitude and longitude using pt
            string latLong = CoordinateFormatter.ToLatitudeLongitude(pt,
                    LatitudeLongitudeFormat.DecimalDegrees, 6);
            latLong = BCMapUtil.ReformatLatLongText(latLong);
            int nComma = latLong.IndexOf(',');
            // Without a comma after the first character, both coordinates keep their 0 defaults.
            if (nComma > 0)
            {
                string sLat = latLong.Substring(0, nComma);
                string sLong = latLong.Substring(nComma + 1);
                // TryParse writes 0 on failure, so unparsable text also leaves a coordinate at 0.
                double.TryParse(sLat, out m_dPicLatitude);
                double.TryParse(sLong, out m_dPicLongitude);
            }
        }
    }
}
