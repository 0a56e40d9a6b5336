namespace BoatCaptainMap
{
    /// <summary>
    /// A depth sounder's data file: a sensor data file whose columns are Depth(m) and Temp(degC).
    /// </summary>
    public class DepthFile : SensorDataFile
    {
        public DepthFile(string sDepthFilename) : base(sDepthFilename)
        {
        }
    }
}
