/*
 * Loads a ship's diagnostic log into memory and answers position, heading, voltage and temperature
 * queries by line index. ShipLogFile reads the file in its constructor, parses each text line with
 * the previously accepted line as context, keeps only lines that parse, then fills in latitude and
 * longitude for lines between two position fixes. GetTimeFromStart turns a seconds offset into a
 * time and the index of the last sample at or before it. GetInterpLatitude and GetInterpLongitude
 * then blend that sample with the next one. VideoParams builds video settings for a map point,
 * taking the filename prefix from AMOS.txt in the application folder or a default.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Text;

using System.IO;
using System.Drawing.Imaging;


using POINT = System.Drawing.Point;
using System.Windows.Media.Media3D;
using System.Security.Authentication;

using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Symbology;
using System.Windows.Media.Animation;
using System.Security.Policy;
using System.Runtime.Hosting;
using System.Security.RightsManagement;
using Renci.SshNet;
using Esri.ArcGISRuntime.Mapping;

namespace BoatCaptainMap
{
    class ShipLogFile
    {
        /// <summary>
        /// True whenever the file could be opened, even if no line parsed, so a loaded log can
        /// still have zero lines.
        /// </summary>
        public bool m_bLoadedOK;
        string m_sShipLogFilename;

        /// <summary>
        /// Stays null only when the file could not be opened; GetNumLines treats null as empty, so
        /// every accessor then returns its out-of-range default.
        /// </summary>
        List<DiagnosticLine> m_diagnosticLines;

        public ShipLogFile(string sShipLogFilename)

        {
            m_diagnosticLines = null;

            m_sShipLogFilename = sShipLogFilename;
            // Loading happens in the constructor; an open failure shows an error message box and
            // leaves the object usable but empty.
            m_bLoadedOK = LoadLogFile(sShipLogFilename);
        }

        public int GetNumLines()
        {
            if (m_diagnosticLines == null)
            {
                return 0;
            }

            int nCount = m_diagnosticLines.Count;
            return nCount;
        }

        /// <summary>
        /// Each index accessor returns false or 0.0 for an out-of-range index, so a real 0.0 value
        /// and a bad index look the same to callers.
        /// </summary>
        public bool isPositionData(int nLineIndex)
        {
            int nNumLines = GetNumLines();
            if (nLineIndex < 0 || nLineIndex >= nNumLines)
            {
                return false;
            }
            return (m_diagnosticLines[nLineIndex].m_bPositionData);
        }

        public double GetLatitude(int nLineIndex)
        {
            int nNumLines = GetNumLines();
            if (nLineIndex < 0 || nLineIndex >= nNumLines)
            {
                return 0.0;
            }
            return (m_diagnosticLines[nLineIndex].m_dLatitude);
        }

        public double GetLongitude(int nLineIndex)
        {
            int nNumLines = GetNumLines();
            if (nLineIndex < 0 || nLineIndex >= nNumLines)
            {
                return 0.0;
            }
            return (m_diagnosticLines[nLineIndex].m_dLongitude);
        }



        /// <summary>
        /// Example with samples at 10:00:00, 10:00:05 and 10:00:12: an offset of 7 gives 10:00:07,
        /// the scan steps past indices 0 and 1 and stops at 2, so nSampleIndex becomes 1. An offset
        /// past the end clamps both time and index to the last sample. An empty log gives index -1
        /// and a default DateTime.
        /// </summary>
        public DateTime GetTimeFromStart(long lNumSeconds, out int nSampleIndex)
        {
            int nNumLines = GetNumLines();
            nSampleIndex = 0;
            if (nNumLines <= 0)
            {
                nSampleIndex = -1;
                return (new DateTime());
            }

            DateTime startTime = m_diagnosticLines[0].m_date;
            DateTime endTime = m_diagnosticLines[nNumLines - 1].m_date;

            System.DateTime desiredTime = startTime.AddSeconds(lNumSeconds);

            if (desiredTime > endTime)
            {
                nSampleIndex = nNumLines - 1;
                desiredTime = endTime;
            }
            else
            {
                // The linear scan stops at the first later sample, so it relies on line dates
                // never decreasing.
                while (nSampleIndex < nNumLines)
                {
                    if (m_diagnosticLines[nSampleIndex].m_date <= desiredTime)
                    {
                        nSampleIndex++;
                    }
                    else
                    {
                        break;
                    }
                }

                nSampleIndex = nSampleIndex - 1;
                // A negative offset leaves no sample at or before the time; the index is clamped
                // to 0, but the returned time stays before the start.
                if (nSampleIndex < 0) nSampleIndex = 0;
            }
            return desiredTime;
        }

        public double GetHeading(int nLineIndex)
        {
            int nNumLines = GetNumLines();
            if (nLineIndex < 0 || nLineIndex >= nNumLines)
            {
                return 0.0;
            }
            return (m_diagnosticLines[nLineIndex].m_dCurrentHeading);
        }

        public double GetVoltage(int nLineIndex)
        {
            int nNumLines = GetNumLines();
            if (nLineIndex < 0 || nLineIndex >= nNumLines)
            {
                return 0.0;
            }
            return (m_diagnosticLines[nLineIndex].m_dBatteryVoltage);
        }

        public double GetTemperature(int nLineIndex)
        {
            int nNumLines = GetNumLines();
            if (nLineIndex < 0 || nLineIndex >= nNumLines)
            {
                return 0.0;
            }
            return (m_diagnosticLines[nLineIndex].m_dBoatTemperature);
        }

        public long GetDurationInSeconds()
        {
            int nNumLines = GetNumLines();
            if (nNumLines <= 1)
            {
                return 0;
            }

            // Truncates to whole seconds; it is zero for an empty or single-line log.
            long lDuration = (long)m_diagnosticLines[nNumLines - 1].m_date.Subtract(m_diagnosticLines[0].m_date).TotalSeconds;
            return lDuration;
        }

        /// <summary>
        /// Meant to take the index from GetTimeFromStart. Example: line at 10:00:05 with latitude
        /// 10.0, next line at 10:00:12 with 10.7, dt 10:00:07 gives weight 2/7 and latitude 10.2.
        /// The weight is not clamped, so a dt outside the two records extrapolates.
        /// </summary>
        public double GetInterpLatitude(int nLineIndex, DateTime dt)
        {
            // Interpolate between this record and the next record - take the lat&long assiciated with the specified date.
            int nNumLines = GetNumLines();
            if (nLineIndex < 0 || nLineIndex >= nNumLines)
            {
                return 0.0;
            }

            // An exact time match or the last line has no following record, so the line's own
            // value is returned.
            if (dt.Equals(m_diagnosticLines[nLineIndex].m_date) || nLineIndex == (nNumLines-1))
            {
                return m_diagnosticLines[nLineIndex].m_dLatitude;
            }

            DiagnosticLine dl1 = m_diagnosticLines[nLineIndex];
            DiagnosticLine dl2 = m_diagnosticLines[nLineIndex + 1];
            TimeSpan ts = dt.Subtract(dl1.m_date);
            TimeSpan tsBetween = dl2.m_date.Subtract(dl1.m_date);

            double dWeight = (ts.TotalSeconds / tsBetween.TotalSeconds);
            double latitude = (dWeight * dl2.m_dLatitude) + ((1.0 - dWeight) * dl1.m_dLatitude);

            return latitude;
        }

        /// <summary>
        /// Same weighting as GetInterpLatitude, applied to longitude.
        /// </summary>
        public double GetInterpLongitude(int nLineIndex, DateTime dt)
        {
            // Interpolate between this record and the next record - take the lat&long assiciated with the specified date.
            int nNumLines = GetNumLines();
            if (nLineIndex < 0 || nLineIndex >= nNumLines)
            {
                return 0.0;
            }

            if (dt.Equals(m_diagnosticLines[nLineIndex].m_date) || nLineIndex == (nNumLines-1))
            {
                return m_diagnosticLines[nLineIndex].m_dLongitude;
            }

            DiagnosticLine dl1 = m_diagnosticLines[nLineIndex];
            DiagnosticLine dl2 = m_diagnosticLines[nLineIndex + 1];
            TimeSpan ts = dt.Subtract(dl1.m_date);
            TimeSpan tsBetween = dl2.m_date.Subtract(dl1.m_date);

            double dWeight = (ts.TotalSeconds / tsBetween.TotalSeconds);
            double dLon = (dWeight * dl2.m_dLongitude) + ((1.0 - dWeight) * dl1.m_dLongitude);

            return dLon;
        }

        public bool isDifferentialGPS(int nLineIndex)
        {
            int nNumLines = GetNumLines();
            if (nLineIndex < 0 || nLineIndex >= nNumLines)
            {
                return false;
            }
            return (m_diagnosticLines[nLineIndex].m_bDifferentialGPS);
        }

        /// <summary>
        /// Returns false only when the file cannot be opened; otherwise true after every line has
        /// been read.
        /// </summary>
        private bool LoadLogFile(string sShipLogFilename)
        {
            StreamReader sr = null;

            try
            {
                sr = new StreamReader(sShipLogFilename);
            }
            catch (Exception ex)
            {
                string sMsg = string.Format("Error trying to open file: {0}: {1}", sShipLogFilename, ex.ToString());
                MessageBox.Show(sMsg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            string sLine = sr.ReadLine();

            // Create a list of lines, in the order they are read from the file.
            m_diagnosticLines = new List<DiagnosticLine>();

            double dLat = 0.0;

            while (sLine != null)
            {
                DiagnosticLine dLine = null;
                if (m_diagnosticLines.Count == 0)
                {
                    dLine = new DiagnosticLine(sLine, null);
                }
                else
                {
                    // Each line is parsed with the last accepted line as context; rejected lines
                    // are never added, so they never serve as context.
                    dLine = new DiagnosticLine(sLine, m_diagnosticLines[m_diagnosticLines.Count - 1]);
                }

                if (dLine != null && dLine.m_bParsedOK)
                {
                    m_diagnosticLines.Add(dLine);
                }

                sLine = sr.ReadLine();
            }

            sr.Close();


            // Must run after the whole file is read, because filling a gap needs the next position
            // fix.
            InterpolatePositionData();
            return true;
        }


        /// <summary>
        /// Lines before the first fix and after the last fix keep their parsed coordinates. Lines
        /// between two fixes get coordinates weighted by time: fixes at t=0 with latitude 1.0 and
        /// t=10 with 2.0 give a line at t=4 latitude 1.4.
        /// </summary>
        void InterpolatePositionData()
        {
            int nNumLines = GetNumLines();

            DiagnosticLine dlFirst = null;
            DiagnosticLine dlSecond = null;
            int li = 0;

            // Need first valid lat and long.
            while (li < nNumLines && dlFirst == null)
            {
                // This loop stops one past the first fix, so the fill loop below starts with the
                // line after it.
                if (m_diagnosticLines[li].m_bPositionData)
                {
                    dlFirst = m_diagnosticLines[li];
                }
                li++;
            }
            // Now go on to the next one, and interpolate.
            while (li < nNumLines)
            {
                // nIndex marks the first line after the previous fix; lines from here up to the
                // next fix get filled.
                int nIndex = li;
                while (li < nNumLines && !m_diagnosticLines[li].m_bPositionData)
                {
                    li++;
                }
                // Break out if we didn't find any valid lat/lon.
                if (li >= nNumLines)
                {
                    // No later fix exists, so trailing lines without position keep their parsed
                    // values.
                    return;
                }

                dlSecond = m_diagnosticLines[li];

                // Calculate times required.
                TimeSpan tsBetween = dlSecond.m_date.Subtract(dlFirst.m_date);

                for (int k = nIndex; k < li; k++)
                {
                    TimeSpan ts = m_diagnosticLines[k].m_date.Subtract(dlFirst.m_date);
                    double dWeight = ts.TotalSeconds / tsBetween.TotalSeconds;
                    m_diagnosticLines[k].m_dLatitude = ((1.0 - dWeight) * dlFirst.m_dLatitude) + (dWeight * dlSecond.m_dLatitude);
                    m_diagnosticLines[k].m_dLongitude = ((1.0 - dWeight) * dlFirst.m_dLongitude) + (dWeight * dlSecond.m_dLongitude);
                }

                // Now go to the next position fix.
                dlFirst = dlSecond;
                // Steps past the new fix so the next search starts after it.
                li++;
            }
        }
    }


    internal class TextConfigFile
    {
        string m_sConfigFilename;

        List<string> m_sBoolItems;
        List<int> m_intItems;
        List<double> m_dblItems;
        List<string> m_sTextItems;

        public TextConfigFile(string sConfigFilename)
        {
            m_sConfigFilename = sConfigFilename;


        }

    }

    /// <summary>
    /// Holds the settings for a video tied to one map point: filename prefix, duration and the
    /// point's decimal latitude and longitude.
    /// </summary>
    public class VideoParams
    {

        public double m_dVidLatitude;
        public double m_dVidLongitude;
        public double m_dVidDurationSec;
        public string m_sVideoFilenamePrefix;

        public MapPoint m_mapPt;

        public VideoParams(MapPoint pt)
        {
            m_mapPt = pt;

            // Check in AMOS.txt for the video filename - read in.
            m_sVideoFilenamePrefix = "";
            string sDebugPath = AppDomain.CurrentDomain.BaseDirectory;
            // BaseDirectory normally ends in a path separator, so this names AMOS.txt in the
            // application folder.
            string amosFilename = string.Format("{0}AMOS.txt", sDebugPath);
            if (File.Exists(amosFilename))
            {
                ManagedFiledata mf = new ManagedFiledata(amosFilename);
                {
                    m_sVideoFilenamePrefix = mf.GetString("[prefs]", "video_filename_prefix");
                }
            }

            // A missing AMOS.txt or an empty prefix value both fall back to the default prefix.
            if (m_sVideoFilenamePrefix.Length <= 0)
            {
                m_sVideoFilenamePrefix = AMOS.DEFAULT_VIDEO_FILENAME_PREFIX;
            }

            // The duration always comes from the default and is not read from AMOS.txt.
            m_dVidDurationSec = AMOS.DEFAULT_VIDEO_DURATION_SEC;

            // Six decimal places of degrees; the reformatted text is expected to hold latitude, a
            // comma, then longitude.
            string sPosition = CoordinateFormatter.ToLatitudeLongitude(pt, LatitudeLongitudeFormat.DecimalDegrees, 6);
            sPosition = BCMapUtil.ReformatLatLongText(sPosition);

            int nIndexOfComma = sPosition.IndexOf(',');
            // Splits at the first comma, which must have at least one character before it. Without
            // one, both coordinates keep their default 0.0, and a part that fails to parse is set
            // to 0.0.
            if (nIndexOfComma > 0)
            {
                string sLat = sPosition.Substring(0, nIndexOfComma);
                string sLong = sPosition.Substring(nIndexOfComma + 1);
                double.TryParse(sLat, out m_dVidLatitude);
                double.TryParse(sLong, out m_dVidLongitude);
            }
        }


    }

}
