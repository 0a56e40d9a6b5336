using System;
using System.Collections.Generic;
using System.Globalization;

namespace BoatCaptainMap
{
    /// <summary>
    /// One sample line of a sensor data file: "yyyy-MM-dd HH:mm:ss, lat, long, value, ..." read
    /// against the column types of the file's header line.
    /// </summary>
    public class DataLine
    {
        /// <summary>
        /// Column types; 0 is the date/time column. The numbers are the ones AMOS.ParseLiveDataVal
        /// takes.
        /// </summary>
        public enum DataType
        {
            eLatitude = 1,
            eLongitude = 2,
            eWaterTemp = 3,
            eCPU_TEMP_1 = 4,
            ePH = 5,
            eTurbidity = 6,
            eLeak = 7,
            eVoltage = 8,
            eCurrent = 9,
            eRH_CPU = 10,
            eRH_TEMP_CPU_C = 11,
            eRH_BATT = 12,
            eRH_TEMP_BATT_C = 13,
            eWirelessRx = 14,
            eSolar = 15,
            eDepth = 16,
            eBottomTemp = 17,
            eDissolvedO2 = 18,
            eConductivity = 19
        }

        public bool m_bParsedOK;
        private List<int> m_dataTypes;
        private List<double> m_dataValues;
        private DateTime m_sampleTime;

        /// <summary>
        /// Parses sLine against the column types; a line with another number of columns, a bad
        /// time or a value that is not a number is refused (m_bParsedOK false).
        /// </summary>
        public DataLine(string sLine, List<int> types)
        {
            m_bParsedOK = false;
            m_dataTypes = types;
            m_dataValues = new List<double>();

            string[] rgFields = sLine.Split(',');
            if (types == null || rgFields.Length != types.Count || rgFields.Length < 1)
            {
                return;
            }
            if (!DateTime.TryParseExact(rgFields[0].Trim(), "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture,
                    DateTimeStyles.None, out m_sampleTime))
            {
                return;
            }
            for (int i = 1; i < rgFields.Length; i++)
            {
                double dVal;
                if (!double.TryParse(rgFields[i], out dVal))
                {
                    return;
                }
                m_dataValues.Add(dVal);
            }
            m_bParsedOK = true;
        }

        /// <summary>
        /// A header line starts with the date/time column name that GetInterpHeader writes.
        /// </summary>
        public static bool IsHeaderLine(string sLine)
        {
            return sLine != null && sLine.StartsWith("Date/Time,");
        }

        /// <summary>
        /// The type of each header column: 0 for the date/time, then the type whose
        /// SensorDataFile.GetInterpHeader name the column has, or -1 for a name it does not know.
        /// </summary>
        public static List<int> GetDataTypesFromHeader(string sHeaderLine)
        {
            List<int> types = new List<int>();
            string[] rgColumns = sHeaderLine.Split(',');
            for (int i = 0; i < rgColumns.Length; i++)
            {
                string sColumn = rgColumns[i].Trim();
                int nType = -1;
                if (i == 0)
                {
                    nType = 0;
                }
                else if (i == 1 && sColumn == "Latitude(deg)")
                {
                    nType = (int)DataType.eLatitude;
                }
                else if (i == 2 && sColumn == "Longitude(deg)")
                {
                    nType = (int)DataType.eLongitude;
                }
                else
                {
                    for (int t = (int)DataType.eWaterTemp; t <= (int)DataType.eConductivity; t++)
                    {
                        // GetInterpHeader names the type's column after the three fixed ones.
                        string sHeader = SensorDataFile.GetInterpHeader(t);
                        if (sHeader.Substring(sHeader.LastIndexOf(',') + 1).Trim() == sColumn)
                        {
                            nType = t;
                            break;
                        }
                    }
                }
                types.Add(nType);
            }
            return types;
        }

        public double GetLatitude()
        {
            return GetData((int)DataType.eLatitude);
        }

        public double GetLongitude()
        {
            return GetData((int)DataType.eLongitude);
        }

        /// <summary>
        /// The value of the first column of that type, or 0 when the line has none.
        /// </summary>
        public double GetData(int nDataType)
        {
            // Column 0 is the time, so values[i - 1] belongs to types[i].
            for (int i = 1; i < m_dataTypes.Count && i - 1 < m_dataValues.Count; i++)
            {
                if (m_dataTypes[i] == nDataType)
                {
                    return m_dataValues[i - 1];
                }
            }
            return 0;
        }

        /// <summary>
        /// For leak and solar columns: any value other than 0 is true.
        /// </summary>
        public bool GetBooleanData(int nDataType)
        {
            return GetData(nDataType) != 0;
        }

        public DateTime GetSampleTime()
        {
            return m_sampleTime;
        }
    }
}
