using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;

namespace BoatCaptainMap
{
    /// <summary>
    /// Holds one header's list of data types and the samples parsed against it. It can be loaded
    /// once from a file or filled by AddData, which also appends each accepted line to the file.
    /// </summary>
    public class SensorDataFile
    {
        private string m_sHeaderLine;
        public bool m_bLoadedOK;
        public bool m_bAutoLimits;
        private List<int> m_dataTypes;
        private string m_sDataFilename;
        private double m_dMinVal;
        private double m_dMaxVal;
        private List<DataLine> m_dataLines;

        /// <summary>
        /// Load sensor data from file.
        /// </summary>
        /// <param name="sDataFilename"></param>
        public SensorDataFile(string sDataFilename)
        {
            // The load overwrites m_dataTypes and m_sHeaderLine, so these defaults only remain
            // after a load that fails before the header is found.
            m_dataTypes = null;
            m_bAutoLimits = true;
            m_sHeaderLine = "";
            m_dMinVal = 0;
            m_dMaxVal = 0;
            m_sDataFilename = sDataFilename;
            m_dataLines = null;
            m_bLoadedOK = LoadDataMap(sDataFilename);

        }

        /// <summary>
        /// Create a SensorDataFile object that can 
        /// accumulate new data and be written to a file.
        /// </summary>
        public SensorDataFile(string dataFilename, string amosSensors)
        {
            m_bAutoLimits = true;
            m_sHeaderLine = amosSensors;
            // No file is read here. The column layout comes only from the supplied header, so
            // every line passed to AddData must match it.
            m_dataTypes = DataLine.GetDataTypesFromHeader(m_sHeaderLine);
            m_dMinVal = 0;
            m_dMaxVal = 0;
            m_sDataFilename = dataFilename;
            m_dataLines = null;
            // Stays false, since no file is loaded; GetNumSamples still counts what AddData adds.
            m_bLoadedOK = false;
        }

        /// <summary>
        /// Get the total number of data samples.
        /// </summary>
        /// <returns></returns>
        public int GetNumSamples()
        {
            // A failed load leaves m_dataLines null; the accumulating constructor's samples come
            // from AddData.
            if (null == m_dataLines)
            {
                return 0;
            }
            return m_dataLines.Count;
        }

        /// <summary>
        /// Get the latitude of a specific sample.
        /// </summary>
        /// <param name="nSampleIndex"></param>
        /// <returns></returns>
        public double GetLatitude(int nSampleIndex)
        {
            int nNumSamples = GetNumSamples();
            // An out-of-range index gives 0, a valid coordinate, so callers must check the index
            // against GetNumSamples themselves.
            if (nSampleIndex < 0 || nSampleIndex >= nNumSamples)
            {
                return 0;
            }
            return m_dataLines[nSampleIndex].GetLatitude();
        }

        /// <summary>
        /// Get the longitude of a specific sample.
        /// </summary>
        /// <param name="nSampleIndex"></param>
        /// <returns></returns>
        public double GetLongitude(int nSampleIndex)
        {
            int nNumSamples = GetNumSamples();
            // As with latitude, 0 is returned for a bad index and looks like a real position.
            if (nSampleIndex < 0 || nSampleIndex >= nNumSamples)
            {
                return 0;
            }
            return m_dataLines[nSampleIndex].GetLongitude();
        }

        /// <summary>
        /// Is this a boolean data type. e.g. LEAK, SOLAR.
        /// </summary>
        /// <param name="nDataType"></param>
        /// <returns></returns>
        public static bool IsBoolean(int nDataType)
        {
            // Only leak and solar are boolean. Their values should be read with GetBooleanData.
            if (nDataType == (int)DataLine.DataType.eLeak || nDataType == (int)DataLine.DataType.eSolar)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Get a boolean response of a specific 
        /// element in a sample line.
        /// </summary>
        /// <param name="nSampleIndex"></param>
        /// <param name="nDataType"></param>
        /// <returns></returns>
        public bool GetBooleanData(int nSampleIndex, int nDataType)
        {
            if (null == m_dataLines)
            {
                return false;
            }
            if (nSampleIndex < 0 || nSampleIndex >= m_dataLines.Count)
            {
                return false;
            }
            return m_dataLines[nSampleIndex].GetBooleanData(nDataType);

        }

        /// <summary>
        /// Get a double value response of a specific sample
        /// element.
        /// </summary>
        /// <param name="nSampleIndex"></param>
        /// <param name="nDataType"></param>
        /// <returns></returns>
        public double GetData(int nSampleIndex, int nDataType)
        {
            // An out-of-range index returns 0, which cannot be told apart from a real zero reading.
            if (null == m_dataLines)
            {
                return 0;
            }
            if (nSampleIndex < 0 || nSampleIndex >= m_dataLines.Count)
            {
                return 0;
            }
            return m_dataLines[nSampleIndex].GetData(nDataType);
        }

        /// <summary>
        /// Get the min value of any specific element
        /// of sample line.
        /// </summary>
        /// <param name="nDataType"></param>
        /// <returns></returns>
        public double GetMinVal(int nDataType)
        {
            // One min/max pair is shared by every data type. With auto limits off, the last value
            // set or computed is returned whatever nDataType is asked for.
            if (!m_bAutoLimits)
            {
                return m_dMinVal;
            }
            if (null == m_dataLines)
            {
                return 0;
            }
            int nNumSamples = m_dataLines.Count;
            if (nNumSamples<=0)
            {
                return 0;
            }
            double dVal = GetData(0, nDataType);
            for (int i=1; i<nNumSamples; i++)
            {
                double dDataVal = GetData(i,nDataType);
                if (dDataVal < dVal)
                {
                    dVal = dDataVal;
                }
            }
            // Each auto computation overwrites the shared cache. Turning auto limits off
            // afterwards keeps the limits of whichever type was computed last.
            m_dMinVal = dVal;
            return dVal;
        }

        /// <summary>
        /// Get the max value of a specific data element.
        /// </summary>
        /// <param name="nDataType"></param>
        /// <returns></returns>
        public double GetMaxVal(int nDataType)
        {
            if (!m_bAutoLimits)
            {
                return m_dMaxVal;
            }
            if (null == m_dataLines)
            {
                return 0;
            }
            int nNumSamples = m_dataLines.Count;
            if (nNumSamples <= 0)
            {
                return 0;
            }
            double dVal = GetData(0, nDataType);
            for (int i = 1; i < nNumSamples; i++)
            {
                double dDataVal = GetData(i, nDataType);
                if (dDataVal > dVal)
                {
                    dVal = dDataVal;
                }
            }
            // Overwrites the shared max cache the same way as GetMinVal, so the min and max can
            // end up coming from different data types.
            m_dMaxVal = dVal;
            return dVal;
        }

        /// <summary>
        /// Get all of the values of a specific data type
        /// from the sample set.
        /// </summary>
        /// <param name="nDataType"></param>
        /// <returns></returns>
        public List<double> GetSensorData(int nDataType)
        {
            // Returns null rather than an empty list when no samples are counted, so callers must
            // check for null.
            int nNumSamples = GetNumSamples();
            if (nNumSamples <= 0)
            {
                return null;
            }
            List<double> dDataList = new List<double>();
            for (int i=0; i<nNumSamples; i++)
            {
                double dVal = GetData(i, nDataType);
                dDataList.Add(dVal);
            }
            return dDataList;
        }

        /// <summary>
        /// Load data file into sample object array.
        /// </summary>
        /// <param name="sDataFilename"></param>
        /// <returns></returns>
        private bool LoadDataMap(string sDataFilename)
        {
            // Reset before opening, so a failed open leaves an empty type list instead of null.
            m_dataTypes = new List<int>();

            // Open the data file.
            StreamReader sr;
            m_sHeaderLine = "";
            try
            {
                sr = new StreamReader(sDataFilename);
            }
            catch (Exception exc)
            {
                string sMessage = string.Format("Error trying to open file: {0}: {1}", sDataFilename, exc.ToString());
                MessageBox.Show(sMessage, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // Read the initial line.
            string sLine = sr.ReadLine();
            bool bIsNewHeader = DataLine.IsHeaderLine(sLine);

            // Discard lines until we find a valid sensor
            // data header line.
            while ((null != sLine) && (bIsNewHeader == false))
            {
                sLine = sr.ReadLine();
                if (null != sLine)
                {
                    bIsNewHeader = DataLine.IsHeaderLine(sLine);
                }
            }
            if (false == bIsNewHeader)
            {
                sr.Close();
                string sMessage = string.Format("Error, {0} is not a sensor data file.", sDataFilename);
                MessageBox.Show(sMessage, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            // Only the first header is used. Every later line, including any later header, is
            // parsed against these types.
            m_sHeaderLine = sLine;
            m_dataTypes = DataLine.GetDataTypesFromHeader(m_sHeaderLine);

            // Read the next line.
            sLine = sr.ReadLine();
            m_dataLines = new List<DataLine>();
            while (null != sLine)
            {
                // Parse the sample.
                DataLine dl = new DataLine(sLine, m_dataTypes);
                // Lines that fail to parse are dropped without notice. The load still reports
                // success even if no sample survives.
                if ((null != dl) && dl.m_bParsedOK)
                {
                    m_dataLines.Add(dl);
                }
                // Get the next sample.
                sLine = sr.ReadLine();
            }

            // Close the file.
            sr.Close();

            // Report whether we succeeded.
            return true;

        }

        /// <summary>
        /// Create the data type header for a data type.
        /// </summary>
        /// <param name="nDataType"></param>
        /// <returns></returns>
        public static string GetHeaderText(int nDataType)
        {
            // Unknown types give an empty label.
            string sHeader = "";
            if (nDataType == (int)DataLine.DataType.eLatitude)
            {
                sHeader = "Latitude (°)";
            }
            else if (nDataType == (int)DataLine.DataType.eLongitude)
            {
                sHeader = "Longitude (°)";
            }
            else if (nDataType == (int)DataLine.DataType.eWaterTemp)
            {
                sHeader = "Water Temp (° C)";
            }
            else if (nDataType == (int)DataLine.DataType.eCPU_TEMP_1)
            {
                sHeader = "CPU Box Temp #1 (° C)";
            }
            else if (nDataType == (int)DataLine.DataType.ePH)
            {
                sHeader = "Water pH";
            }
            else if (nDataType == (int)DataLine.DataType.eTurbidity)
            {
                sHeader = "Turbidity (V)";
            }
            else if (nDataType == (int)DataLine.DataType.eLeak)
            {
                sHeader = "Leak";
            }
            else if (nDataType == (int)DataLine.DataType.eVoltage)
            {
                sHeader = "Battery Voltage (V)";
            }
            else if (nDataType == (int)DataLine.DataType.eCurrent)
            {
                sHeader = "Current (A)";
            }
            else if (nDataType == (int)DataLine.DataType.eRH_BATT)
            {
                sHeader = "R.H. Battery (%)";
            }
            else if (nDataType == (int)DataLine.DataType.eRH_CPU)
            {
                sHeader = "R.H. CPU (%)";
            }
            else if (nDataType == (int)DataLine.DataType.eRH_TEMP_BATT_C)
            {
                sHeader = "Battery Temp (° C)";
            }
            else if (nDataType == (int)DataLine.DataType.eRH_TEMP_CPU_C)
            {
                sHeader = "CPU Box Temp #2 (° C)";
            }
            else if (nDataType == (int)DataLine.DataType.eWirelessRx)
            {
                sHeader = "Wireless RX Power (dBm)";
            }
            else if (nDataType == (int)DataLine.DataType.eSolar)
            {
                sHeader = "Solar Power";
            }
            else if (nDataType == (int)DataLine.DataType.eDissolvedO2)
            {
                sHeader = "Dissolved O2 (mg/L)";
            }
            else if (nDataType == (int)DataLine.DataType.eConductivity)
            {
                sHeader = "Conductivity (mS/cm)";
            }
            else if (nDataType == (int)DataLine.DataType.eDepth)
            {
                sHeader = "Depth (m)";
            }
            else if (nDataType == (int)DataLine.DataType.eBottomTemp)
            {
                sHeader = "Water Temp (°C)";
            }
            return sHeader;
        }

        /// <summary>
        /// Get the list of data types in this 
        /// sensor data file.
        /// </summary>
        /// <returns></returns>
        public List<int> GetDataTypes()
        {
            return m_dataTypes;
        }

        /// <summary>
        /// Is this data element type suitable for bar graph
        /// plotting.
        /// </summary>
        /// <param name="nDataType"></param>
        /// <returns></returns>
        public static bool IsPlottable(int nDataType)
        {
            // Latitude, longitude and the second CPU box temperature are not plottable. Every
            // other labelled type is.
            if (nDataType == (int)DataLine.DataType.eCPU_TEMP_1)
            {
                return true;
            }
            if (nDataType == (int)DataLine.DataType.ePH)
            {
                return true;
            }
            if (nDataType == (int)DataLine.DataType.eWaterTemp)
            {
                return true;
            }
            if (nDataType == (int)DataLine.DataType.eTurbidity)
            {
                return true;
            }
            if (nDataType == (int)DataLine.DataType.eLeak)
            {
                return true;
            }
            if (nDataType == (int)DataLine.DataType.eVoltage)
            {
                return true;
            }
            if (nDataType == (int)DataLine.DataType.eCurrent)
            {
                return true;
            }
            if (nDataType == (int)DataLine.DataType.eRH_CPU)
            {
                return true;
            }
            if (nDataType == (int)DataLine.DataType.eRH_BATT)
            {
                return true;
            }
            if (nDataType == (int)DataLine.DataType.eRH_TEMP_BATT_C)
            {
                return true;
            }
            if (nDataType == (int)DataLine.DataType.eWirelessRx)
            {
                return true;
            }
            if (nDataType == (int)DataLine.DataType.eSolar)
            {
                return true;
            }
            if (nDataType == (int)DataLine.DataType.eDepth)
            {
                return true;
            }
            if (nDataType == (int)DataLine.DataType.eBottomTemp)
            {
                return true;
            }
            if (nDataType == (int)DataLine.DataType.eDissolvedO2)
            {
                return true;
            }
            if (nDataType == (int)DataLine.DataType.eConductivity)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Get the times of each of the samples from start of
        /// data logging. This will be in units of days
        /// from start of logging.
        /// </summary>
        /// <returns></returns>
        public double[] GetTimes()
        {
            // Null when no samples are counted. All times are relative to sample 0 and are not
            // absolute.
            int nNumSamples = GetNumSamples();
            if (nNumSamples <= 0)
            {
                return null;
            }
            double[] times = new double[nNumSamples];
            for (int i=0; i<nNumSamples; i++)
            {
                // Elapsed time in days since the first sample, e.g. a sample 36 hours after the
                // first gives 2160 / 1440 = 1.5. A sample stamped earlier than the first gives a
                // negative value, because the order is not checked.
                times[i] = (m_dataLines[i].GetSampleTime() - m_dataLines[0].GetSampleTime()).TotalMinutes/(24.0*60.0);
            }
            return times;
        }

        /// <summary>
        /// Get the text header for the units of a given 
        /// data element. i.e. "m/sec", "°C", "mS/cm" etc.
        /// </summary>
        /// <param name="nDataType"></param>
        /// <returns></returns>
        public static string GetUnitsText(int nDataType)
        {
            string sHeader = "";
            // Types without an entry here get an empty unit string, the same as unitless types.
            if (nDataType == (int)DataLine.DataType.eLatitude)
            {
                sHeader = "°";
            }
            else if (nDataType == (int)DataLine.DataType.eLongitude)
            {
                sHeader = "°";
            }
            else if (nDataType == (int)DataLine.DataType.eWaterTemp)
            {
                sHeader = "°C";
            }
            else if (nDataType == (int)DataLine.DataType.eCPU_TEMP_1)
            {
                sHeader = "°C";
            }
            else if (nDataType == (int)DataLine.DataType.ePH)
            {
                sHeader = "";
            }
            else if (nDataType == (int)DataLine.DataType.eTurbidity)
            {
                sHeader = "V";
            }
            else if (nDataType == (int)DataLine.DataType.eLeak)
            {
                sHeader = "";
            }
            else if (nDataType == (int)DataLine.DataType.eVoltage)
            {
                sHeader = "V";
            }
            else if (nDataType == (int)DataLine.DataType.eCurrent)
            {
                sHeader = "A";
            }
            else if (nDataType == (int)DataLine.DataType.eRH_BATT)
            {
                sHeader = "%";
            }
            else if (nDataType == (int)DataLine.DataType.eRH_CPU)
            {
                sHeader = "%";
            }
            else if (nDataType == (int)DataLine.DataType.eRH_TEMP_BATT_C)
            {
                sHeader = "°C";
            }
            else if (nDataType == (int)DataLine.DataType.eRH_TEMP_CPU_C)
            {
                sHeader = "°C";
            }
            else if (nDataType == (int)DataLine.DataType.eWirelessRx)
            {
                sHeader = "dBm";
            }
            else if (nDataType == (int)DataLine.DataType.eSolar)
            {
                sHeader = "";
            }
            else if (nDataType == (int)DataLine.DataType.eDissolvedO2)
            {
                sHeader = "mg/L";
            }
            else if (nDataType == (int)DataLine.DataType.eConductivity)
            {
                sHeader = "mS/cm";
            }
            else if (nDataType == (int)DataLine.DataType.eDepth)
            {
                sHeader = "m";
            }
            else if (nDataType == (int)DataLine.DataType.eBottomTemp)
            {
                sHeader = "°C";
            }
            return sHeader;
        }

        /// <summary>
        /// Set the MinVal to a supplied value. 
        /// This can override the Auto Min Max computing.
        /// </summary>
        /// <param name="dMinVal"></param>
        public void SetMinVal(double dMinVal)
        {
            // This only takes effect while m_bAutoLimits is false. Otherwise the next GetMinVal
            // call overwrites it.
            m_dMinVal = dMinVal;
        }

        /// <summary>
        /// Set the Max value to a supplied value.
        /// This can override the Auto Min Max computing.
        /// </summary>
        /// <param name="dMaxVal"></param>
        public void SetMaxVal(double dMaxVal)
        {
            // This only takes effect while m_bAutoLimits is false. Otherwise the next GetMaxVal
            // call overwrites it.
            m_dMaxVal = dMaxVal;
        }

        /// <summary>
        /// Get the SOS specific sensor ID equivalent to a
        /// data string type.
        /// </summary>
        /// <param name="nDataType"></param>
        /// <returns></returns>
        public static string GetInterpHeader(int nDataType)
        {
            string sHeader = "";
            if (nDataType == (int)DataLine.DataType.eWaterTemp)
            {
                sHeader = "WaterTemp(degC)";
            }
            else if (nDataType == (int)DataLine.DataType.eCPU_TEMP_1)
            {
                sHeader = "BoatTemp(degC)";
            }
            else if (nDataType == (int)DataLine.DataType.ePH)
            {
                sHeader = "WaterPH";
            }
            else if (nDataType == (int)DataLine.DataType.eTurbidity)
            {
                sHeader = "Turbidity";
            }
            else if (nDataType == (int)DataLine.DataType.eLeak)
            {
                sHeader = "Leak";
            }
            else if (nDataType == (int)DataLine.DataType.eDissolvedO2)
            {
                sHeader = "Dissolved_O2(mg/L)";
            }
            else if (nDataType == (int)DataLine.DataType.eConductivity)
            {
                sHeader = "Conductivity(mS/cm)";
            }
            else if (nDataType == (int)DataLine.DataType.eVoltage)
            {
                sHeader = "Voltage(V)";
            }
            else if (nDataType == (int)DataLine.DataType.eCurrent)
            {
                sHeader = "Current(A)";
            }
            else if (nDataType == (int)DataLine.DataType.eRH_CPU)
            {
                sHeader = "RH_CPU(%)";
            }
            else if (nDataType == (int)DataLine.DataType.eRH_TEMP_CPU_C)
            {
                sHeader = "RH_Temp_CPU(degC)";
            }
            else if (nDataType == (int)DataLine.DataType.eRH_BATT)
            {
                sHeader = "RH_BATT(%)";
            }
            else if (nDataType == (int)DataLine.DataType.eRH_TEMP_BATT_C)
            {
                sHeader = "RH_TEMP_BATT(degC)";
            }
            else if (nDataType == (int)DataLine.DataType.eWirelessRx)
            {
                sHeader = "WirelessRX(dBm)";
            }
            else if (nDataType == (int)DataLine.DataType.eSolar)
            {
                sHeader = "Solar";
            }
            else if (nDataType == (int)DataLine.DataType.eDepth)
            {
                sHeader = "Depth(m)";
            }
            else if (nDataType == (int)DataLine.DataType.eBottomTemp)
            {
                sHeader = "Temp(degC)";
            }
            // The three fixed leading columns are always prefixed. An unknown type therefore still
            // yields those columns, followed by an empty name after the last comma.
            sHeader = "Date/Time, " + "Latitude(deg), " + "Longitude(deg), " + sHeader;

            return sHeader;
        }

        /// <summary>
        /// Get the date/time of the n'th sample.
        /// </summary>
        /// <param name="nSampleIndex"></param>
        /// <returns></returns>
        public DateTime GetSampleTime(int nSampleIndex)
        {
            DateTime dt = new DateTime();
            int nNumSamples = GetNumSamples();
            if (nSampleIndex < 0 || nSampleIndex >= nNumSamples)
            {
                // An out-of-range index yields DateTime.MinValue rather than an exception.
                return dt;  // Invalid date, 1-1-0001.
            }
            return m_dataLines[nSampleIndex].GetSampleTime();
        }

        /// <summary>
        /// Add new data to the internal data structure
        /// and write it to file.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public bool AddData(string data)
        {
            try
            {
                // Parsing with this object's types before writing means a rejected line never
                // reaches the file.
                DataLine dl = new DataLine(data, m_dataTypes);
                if (!dl.m_bParsedOK)
                {
                    return false;
                }
                if (null == m_dataLines)
                {
                    m_dataLines = new List<DataLine>();
                }
                // The file is opened in append mode and closed on every call, so each accepted
                // line is on disk before the method returns. The sample is added to memory only
                // once it is written, so a failed write leaves memory and file alike.
                using (StreamWriter sw = new StreamWriter(m_sDataFilename, true))
                {
                    sw.WriteLine(data);
                }
                m_dataLines.Add(dl);
                return true;
            }
            catch (Exception)
            {

            }
            return false;
        }

    } // End of SensorDataFile class
} // End of namespace
