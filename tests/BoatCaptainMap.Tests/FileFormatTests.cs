/*
 * Checks how the program reads its text file formats: the boat's ship log, sensor and depth data
 * files, the header that names a data file's columns, the bracketed settings file, and the
 * description of a boat software update. Each test writes its input into a folder of its own under
 * the temp directory through NewFolder and WriteFile, so inputs never collide. The other test
 * classes use NewFolder the same way. The readers are then asked for values that the input lines
 * fix, so each expected number can be traced back to a line written in the test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

// The tests share files beside the assembly (AMOS.txt, SavedMaps.txt) and the one simulated boat.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BoatCaptainMap.Tests
{
    public class FileFormatTests
    {
        public static string NewFolder()
        {
            // A GUID in "N" form is 32 hex digits without dashes, so each call gets a new folder;
            // nothing here removes these folders.
            string sFolder = Path.Combine(Path.GetTempPath(), "bcm_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(sFolder);
            return sFolder;
        }

        /// <summary>
        /// One input file per new folder, always named data.txt.
        /// </summary>
        private static string WriteFile(params string[] lines)
        {
            string sPath = Path.Combine(NewFolder(), "data.txt");
            File.WriteAllLines(sPath, lines);
            return sPath;
        }

        [Fact]
        public void ShipLog_ReadsPositionsAndFillsTheGapsBetweenFixes()
        {
            // Four lines: two position fixes 10 seconds apart, a voltage line between them, and
            // one line that is not a log line at all.
            ShipLogFile log = new ShipLogFile(WriteFile(
                "2024-05-01,12:00:00 pos = 44.000000, -63.000000; speed = 2.0 kts, heading = 90.0 deg; temp = 21 deg C, status = 2",
                "not a log line",
                "2024-05-01,12:00:05 Battery Voltage: 12.5 V",
                "2024-05-01,12:00:10 pos = 45.000000, -64.000000; speed = 1.0 kts, heading = 80.0 deg; status = 1"));

            Assert.True(log.m_bLoadedOK);
            // The unreadable line is dropped, leaving 3 lines, so index 1 is now the voltage line.
            Assert.Equal(3, log.GetNumLines());
            Assert.False(log.isPositionData(1));
            // The voltage line has no fix of its own, so its position comes from the fixes around
            // it. At 5 of 10 seconds, halfway, latitude 44 to 45 gives 44.5 and longitude -63 to
            // -64 gives -63.5.
            Assert.Equal(44.5, log.GetLatitude(1), 6);
            Assert.Equal(-63.5, log.GetLongitude(1), 6);
            Assert.Equal(12.5, log.GetVoltage(2));
            // The heading comes from the last line's own "heading = 80.0".
            Assert.Equal(80.0, log.GetHeading(2));
            // status = 2 counts as differential GPS; status = 1 does not.
            Assert.True(log.isDifferentialGPS(0));
            Assert.False(log.isDifferentialGPS(2));
            Assert.Equal(10, log.GetDurationInSeconds());
            int nIndex;
            // 7 seconds from 12:00:00 is 12:00:07, and the index returned is 1, the 12:00:05 line.
            Assert.Equal(new DateTime(2024, 5, 1, 12, 0, 7), log.GetTimeFromStart(7, out nIndex));
            Assert.Equal(1, nIndex);
        }

        [Fact]
        public void ShipLog_KeepsLinesWhoseValueHasNoEndMark()
        {
            // A satellite count with no '.' after it is unreadable; a heading difference with no
            // ',' after it leaves the target heading.
            ShipLogFile log = new ShipLogFile(WriteFile(
                "2024-05-01,12:00:00 pos = 44.000000, -63.000000; satellites used = 7",
                "2024-05-01,12:00:01 Turning to heading = 100",
                "2024-05-01,12:00:02 dHeadingDif = 5"));

            Assert.Equal(3, log.GetNumLines());
            Assert.True(log.isPositionData(0));
            Assert.Equal(100.0, log.GetHeading(2));
        }

        [Fact]
        public void SensorDataFile_SkipsLinesBeforeTheHeaderAndDropsBadLines()
        {
            // The title line above the header is skipped, and GetInterpHeader builds a header with
            // a single eWaterTemp column.
            SensorDataFile file = new SensorDataFile(WriteFile(
                "AMOS Interpolated Data File",
                SensorDataFile.GetInterpHeader((int)DataLine.DataType.eWaterTemp),
                "2024-05-01 12:00:00, 44.650000, -63.580000, 12.500",
                "2024-05-01 12:30:00, 44.660000, -63.590000, 14.000",
                "2024-05-01 12:40:00, 44.660000, -63.590000"));

            Assert.True(file.m_bLoadedOK);
            // The header gives types 0, 1 and 2 for the date, latitude and longitude, and 3 for
            // the eWaterTemp column.
            Assert.Equal(new List<int> { 0, 1, 2, 3 }, file.GetDataTypes());
            // The last line lacks its value and is dropped, leaving 2 samples.
            Assert.Equal(2, file.GetNumSamples());
            Assert.Equal(44.66, file.GetLatitude(1));
            Assert.Equal(-63.59, file.GetLongitude(1));
            Assert.Equal(new List<double> { 12.5, 14.0 }, file.GetSensorData(3));
            Assert.Equal(12.5, file.GetMinVal(3));
            Assert.Equal(14.0, file.GetMaxVal(3));
            Assert.Equal(new DateTime(2024, 5, 1, 12, 30, 0), file.GetSampleTime(1));
            // Times are in days from the first sample: 30 minutes is 30/1440 of a day.
            Assert.Equal(30.0 / 1440.0, file.GetTimes()[1], 9);
        }

        [Fact]
        public void SensorDataFile_AddData_AppendsOnlyLinesThatParse()
        {
            string sHeader = "Date/Time, Latitude(deg), Longitude(deg), WaterPH, Leak";
            string sPath = WriteFile(sHeader);
            SensorDataFile file = new SensorDataFile(sPath, sHeader);

            // A line is accepted only with one value per header column and a readable date; the
            // reload shows the two refused lines were never written to the file.
            Assert.True(file.AddData("2024-05-01 12:00:00, 44.65, -63.58, 7.20, 1"));
            Assert.False(file.AddData("2024-05-01 12:00:00, 44.65, -63.58, 7.20"));
            Assert.False(file.AddData("yesterday, 44.65, -63.58, 7.20, 0"));
            Assert.Equal(new List<double> { 7.2 }, file.GetSensorData((int)DataLine.DataType.ePH));

            SensorDataFile reloaded = new SensorDataFile(sPath);
            Assert.Equal(1, reloaded.GetNumSamples());
            Assert.Equal(7.2, reloaded.GetData(0, (int)DataLine.DataType.ePH));
            // The Leak column's 1 reads back as true.
            Assert.True(reloaded.GetBooleanData(0, (int)DataLine.DataType.eLeak));
        }

        [Fact]
        public void DepthFile_ReadsDepthAndTemperature()
        {
            // Depth files use the same layout, with depth and temperature columns.
            DepthFile file = new DepthFile(WriteFile(
                "Date/Time, Latitude(deg), Longitude(deg), Depth(m), Temp(degC)",
                "2024-05-01 12:00:00, 44.65, -63.58, 3.2, 11.0",
                "2024-05-01 12:01:00, 44.66, -63.58, 5.8, 10.5"));

            Assert.Equal(new List<double> { 3.2, 5.8 }, file.GetSensorData((int)DataLine.DataType.eDepth));
            // 5.8 is the larger depth and 10.5 the lower temperature of the two lines.
            Assert.Equal(5.8, file.GetMaxVal((int)DataLine.DataType.eDepth));
            Assert.Equal(10.5, file.GetMinVal((int)DataLine.DataType.eBottomTemp));
            Assert.Equal(new DateTime(2024, 5, 1, 12, 1, 0), file.GetSampleTime(1));
        }

        [Fact]
        public void DataLine_NamesEveryTypeByItsInterpolatedHeader()
        {
            // Every type from eWaterTemp to eConductivity must map back to itself from its own
            // interpolated header.
            for (int t = (int)DataLine.DataType.eWaterTemp; t <= (int)DataLine.DataType.eConductivity; t++)
            {
                Assert.Equal(new List<int> { 0, 1, 2, t }, DataLine.GetDataTypesFromHeader(SensorDataFile.GetInterpHeader(t)));
            }
            // An unknown column name gets type -1 instead of failing the whole header.
            Assert.Equal(-1, DataLine.GetDataTypesFromHeader("Date/Time, Latitude(deg), Longitude(deg), Salinity")[3]);
            Assert.True(DataLine.IsHeaderLine("Date/Time, Latitude(deg), Longitude(deg), Depth(m)"));
            // The title line and null are not header lines.
            Assert.False(DataLine.IsHeaderLine("AMOS Interpolated Data File"));
            Assert.False(DataLine.IsHeaderLine(null));
        }

        [Fact]
        public void DataLine_RefusesLinesThatDoNotMatchTheHeader()
        {
            // The expected columns: date, latitude, longitude and one value of type 16.
            List<int> types = new List<int> { 0, 1, 2, 16 };
            DataLine good = new DataLine("2024-05-01 12:00:00, 44.65, -63.58, 3.5", types);
            Assert.True(good.m_bParsedOK);
            Assert.Equal(3.5, good.GetData(16));
            // A type that the line does not hold reads as 0.
            Assert.Equal(0, good.GetData(3));
            // Too few or too many columns, a month of 13, or a word in place of a number each make
            // the parse fail.
            Assert.False(new DataLine("2024-05-01 12:00:00, 44.65, -63.58", types).m_bParsedOK);
            Assert.False(new DataLine("2024-05-01 12:00:00, 44.65, -63.58, 3.5, 4", types).m_bParsedOK);
            Assert.False(new DataLine("2024-13-01 12:00:00, 44.65, -63.58, 3.5", types).m_bParsedOK);
            Assert.False(new DataLine("2024-05-01 12:00:00, 44.65, -63.58, deep", types).m_bParsedOK);
        }

        [Fact]
        public void ManagedFiledata_WritesAndReadsCategoriesAndFields()
        {
            string sPath = Path.Combine(NewFolder(), "AMOS.txt");
            ManagedFiledata data = new ManagedFiledata(sPath);

            // A write creates the category and field when they are absent and replaces the value
            // when present, as the second ip_addr write shows.
            data.writeData("[prefs]", "ip_addr", "boat.local");
            data.writeData("[sensors]", "depth", 1);
            // A new field goes just after its category, above a field whose name begins its own.
            data.writeData("[sensors]", "depth_filename", "depthdata.txt");
            data.writeData("[prefs]", "network_port", 81);
            data.writeData("[prefs]", "ip_addr", "127.0.0.1");
            data.writeData("[prefs]", "gains", "3 4 x 5");
            data.writeData("[prefs]", "ratio", "1.5");

            Assert.Equal("127.0.0.1", data.GetString("[prefs]", "ip_addr"));
            Assert.Equal(81, data.GetInteger("[prefs]", "network_port"));
            Assert.Equal(1, data.GetInteger("[sensors]", "depth"));
            Assert.Equal("depthdata.txt", data.GetString("[sensors]", "depth_filename"));
            // A field is looked up only within its own category, so network_port under [sensors]
            // reads 0.
            Assert.Equal(0, data.GetInteger("[sensors]", "network_port"));
            Assert.Equal(1.5, data.GetDouble("[prefs]", "ratio"));
            // Integers are read up to the first one that does not parse: "3 4 x 5" gives 3 and 4,
            // and the 5 after x is lost.
            Assert.Equal(new List<int> { 3, 4 }, data.GetIntegers("[prefs]", "gains"));
            // A missing category gives an empty string.
            Assert.Equal("", data.GetString("[missing]", "ip_addr"));
        }

        [Fact]
        public void AMOSUpdate_ReadsTheUpdateDescription()
        {
            string sFolder = NewFolder();
            Directory.CreateDirectory(Path.Combine(sFolder, "src"));
            File.WriteAllText(Path.Combine(sFolder, "src", "main.cpp"), "int main() { return 0; }");
            File.WriteAllText(Path.Combine(sFolder, "Makefile"), "all:");
            // Each line starts with folder, file or command; file paths are relative to the update
            // folder.
            File.WriteAllLines(Path.Combine(sFolder, AMOSUpdate.UPDATE_DESCRIPTION_FILE), new string[] {
                "folder /home/pi/Computer_Programs/RemoteControlTest",
                "file src/main.cpp",
                "file Makefile",
                "command cd /home/pi/Computer_Programs/RemoteControlTest",
                "command make" });

            Assert.True(AMOSUpdate.IsValid(sFolder));
            AMOSUpdate update = new AMOSUpdate(sFolder);
            Assert.Equal(1, update.GetNumRemoteFolders());
            Assert.Equal("/home/pi/Computer_Programs/RemoteControlTest", update.GetRemoteFolder(0));
            Assert.Null(update.GetRemoteFolder(1));
            // Both files belong to folder 0, the only folder, so asking for folder 1 gives null.
            Assert.Equal(2, update.GetNumFilesToUpload(0));
            string sRemoteName;
            Assert.Equal(Path.Combine(sFolder, "src", "main.cpp"), update.GetFileToUpload(0, 0, out sRemoteName));
            // The remote name is the file name alone, without src/.
            Assert.Equal("main.cpp", sRemoteName);
            // An index past the last file gives null.
            Assert.Null(update.GetFileToUpload(0, 2, out sRemoteName));
            // Commands come back in file order, without their leading "command" word.
            Assert.Equal(new List<string> { "cd /home/pi/Computer_Programs/RemoteControlTest", "make" }, update.GetUpdateCommands());

            File.Delete(Path.Combine(sFolder, "Makefile"));
            // Removing a listed file makes the update invalid, and so does a folder with no
            // description file.
            Assert.False(AMOSUpdate.IsValid(sFolder));
            Assert.False(AMOSUpdate.IsValid(NewFolder()));
        }
    }
}
