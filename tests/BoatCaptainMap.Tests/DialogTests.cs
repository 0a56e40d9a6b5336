/*
 * Builds each dialog directly, shows it without running a message loop and drives it through its
 * named controls. Find locates a control, the test sets text, selections or checks, and
 * PerformClick presses a button; the dialog's public fields are then compared with what was
 * entered. Tests that touch SavedMaps.txt or AMOS.txt beside the assembly delete the file first,
 * so earlier runs leave no saved maps or settings behind. The map description test relies on Map
 * keeping what SaveAsAsync saved, so the dialog can read the item back by its Url.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.Portal;
using Xunit;

namespace BoatCaptainMap.Tests
{
    public class DialogTests
    {
        public static T Find<T>(Form dlg, string sName) where T : Control
        {
            // Searches child controls at every depth and returns the first match; a missing name
            // throws IndexOutOfRangeException, and a control of another type throws
            // InvalidCastException.
            return (T)dlg.Controls.Find(sName, true)[0];
        }

        [Fact]
        public void Dialogs_OpenWithTheirIcons()
        {
            // Null links and empty lists are enough for each constructor; each form is checked
            // only for an icon and then disposed without being shown.
            Form[] forms = {
                new DownloadFilesDlg(null, AMOS.REMOTE_DATA_FILES, "", new List<string>()),
                new Form_VideoSettings(new List<VideoParams>()),
                new LoadMap(),
                new MapDescription(new Map()),
                new RemoteScriptSettings(null),
                new SendCourseToAMOSDlg(),
                new SensorSettingsDlg(null) };
            foreach (Form form in forms)
            {
                Assert.NotNull(form.Icon);
                form.Dispose();
            }
        }

        [Fact]
        public void LoadMap_ListsSavedMapsNewestFirstAndLoadsTheChosenOne()
        {
            // Starts with no saved maps, so only the two added below are listed.
            File.Delete(AppDomain.CurrentDomain.BaseDirectory + "SavedMaps.txt");
            string sWebMap = "https://www.arcgis.com/home/item.html?id=abc123";
            string sCourse = Path.Combine(Path.GetTempPath(), "course.txt");
            // Each AddMap goes through its own MapsList, so the count of 2 from a third instance
            // shows the maps outlive the instance that added them.
            new MapsList().AddMap("Harbour survey", sWebMap);
            new MapsList().AddMap(sCourse, sCourse);

            MapsList maps = new MapsList();
            Assert.Equal(2, maps.Count());
            // Newest first: index 0 is the course file, added last, and index 1 is the web map,
            // described as "name (url)".
            Assert.True(maps.IsFileMap(0));
            Assert.False(maps.IsFileMap(1));
            Assert.Equal("Harbour survey (" + sWebMap + ")", maps.GetFullDescription(1));

            LoadMap dlg = new LoadMap();
            dlg.Show();
            ListBox list = Find<ListBox>(dlg, "m_cPreviouslySaved");
            // The file map is listed first by its path, and the file-map radio button starts
            // checked.
            Assert.Equal(sCourse, list.Items[0]);
            Assert.True(Find<RadioButton>(dlg, "m_cFileMapRadio").Checked);
            // Choosing the web map fills the URL box; Load then closes with OK and hands back the
            // URL as a web map rather than a file map.
            list.SelectedIndex = 1;
            Assert.Equal(sWebMap, Find<TextBox>(dlg, "m_cMapURL").Text);
            Find<Button>(dlg, "m_cLoadButton").PerformClick();
            Assert.Equal(DialogResult.OK, dlg.DialogResult);
            Assert.Equal(sWebMap, dlg.m_sMapToLoad);
            Assert.False(dlg.m_bFileMap);
        }

        [Fact]
        public async System.Threading.Tasks.Task MapDescription_ShowsTheSavedMapsItemAndReturnsTheEdits()
        {
            Map saved = new Map();
            // Saves the map under the title "Harbour" with two tags; a new Map built from the
            // item's Url is how the dialog finds that item again.
            PortalItem item = await saved.SaveAsAsync(null, null, "Harbour", "Survey of the harbour", new[] { "reef", "buoy" }, null, false);
            MapDescription dlg = new MapDescription(new Map(item.Url));
            dlg.Show();
            Assert.Equal("Harbour", Find<TextBox>(dlg, "m_cMapName").Text);
            // Tags are shown joined by a comma and a space.
            Assert.Equal("reef, buoy", Find<TextBox>(dlg, "m_cTags").Text);

            // OK trims leading and trailing spaces from the name, while the description and tags,
            // left untouched, come back unchanged.
            Find<TextBox>(dlg, "m_cMapName").Text = " Harbour 2 ";
            Find<Button>(dlg, "m_cOKButton").PerformClick();
            Assert.Equal(DialogResult.OK, dlg.DialogResult);
            Assert.Equal("Harbour 2", dlg.m_sMapName);
            Assert.Equal("Survey of the harbour", dlg.m_sDescription);
            Assert.Equal("reef, buoy", dlg.m_sTags);
        }

        [Fact]
        public void ChooseRemoteFileDlg_ChoosesSeveralDataFilesToDelete()
        {
            // With these arguments, several files can be chosen and the run-on-startup box is
            // hidden.
            ChooseRemoteFileDlg dlg = new ChooseRemoteFileDlg(new List<string> { "Data/a.txt", "Data/b.txt", "Data/c.txt" }, true, AMOS.REMOTE_DATA_FILES);
            dlg.Show();
            ListBox list = Find<ListBox>(dlg, "m_cFileList");
            list.SetSelected(0, true);
            list.SetSelected(2, true);
            Assert.False(Find<CheckBox>(dlg, "m_cRunOnStartup").Visible);
            Find<Button>(dlg, "m_cDeleteButton").PerformClick();
            Assert.Equal(DialogResult.OK, dlg.DialogResult);
            Assert.True(dlg.m_bDeleteFiles);
            // The chosen files come back in list order, and the delete flag is set.
            Assert.Equal(new List<string> { "Data/a.txt", "Data/c.txt" }, dlg.m_chosenRemoteFiles);
        }

        [Fact]
        public void ChooseRemoteFileDlg_ChoosesOneScriptToRunOnStartup()
        {
            // With false and the script category, the delete button is hidden, and a single chosen
            // name comes back together with the startup flag.
            ChooseRemoteFileDlg dlg = new ChooseRemoteFileDlg(new List<string> { "a.txt", "b.txt" }, false, AMOS.REMOTE_SCRIPT_FILES);
            dlg.Show();
            Assert.False(Find<Button>(dlg, "m_cDeleteButton").Visible);
            Find<ListBox>(dlg, "m_cFileList").SelectedIndex = 1;
            Find<CheckBox>(dlg, "m_cRunOnStartup").Checked = true;
            Find<Button>(dlg, "m_cOKButton").PerformClick();
            Assert.Equal(DialogResult.OK, dlg.DialogResult);
            Assert.False(dlg.m_bDeleteFiles);
            Assert.Equal("b.txt", dlg.m_sChosenRemoteFilename);
            Assert.True(dlg.m_bRunOnStartup);
        }

        [Fact]
        public void InterpolatedSettingsDlg_OK_KeepsTheGridAndOutputFile()
        {
            // The two numbers fill the east-west and north-south point counts; only the east-west
            // count is edited, so the other keeps 100.
            InterpolatedSettingsDlg dlg = new InterpolatedSettingsDlg(120, 100);
            dlg.Show();
            Assert.Equal("120", Find<TextBox>(dlg, "m_cNumEWPts").Text);
            Find<TextBox>(dlg, "m_cNumEWPts").Text = "50";
            Find<CheckBox>(dlg, "m_cSaveInterpData").Checked = true;
            Find<TextBox>(dlg, "m_cInterpDataFilename").Text = "interp.txt";
            // OK parses the edited count and keeps the save-file choice and its name.
            Find<Button>(dlg, "m_cOKButton").PerformClick();
            Assert.True(dlg.m_bSettingsSaved);
            Assert.Equal(50, dlg.m_nNumEWPts);
            Assert.Equal(100, dlg.m_nNumNSPts);
            Assert.True(dlg.m_bSaveInterpData);
            Assert.Equal("interp.txt", dlg.m_sInterpDataFilename);
        }

        [Fact]
        public void ReadingsForm_ShowsTheSessionsReadings()
        {
            ReadingsForm form = new ReadingsForm();
            // Rows are added before Show, and each value keeps the type the grid later hands back:
            // a decimal for the latitude and an int in the COG column.
            form.m_readings.Add(new object[] { "2024-05-01", "12:00:00", "Water pH", "7.2", 44.65m, -63.58m, 1.5m, 90 });
            form.m_readings.Add(new object[] { "2024-05-01", "12:00:00", "Depth (m)", "3.2", 44.65m, -63.58m, 1.5m, 90 });
            form.Show();
            DataGridView grid = Find<DataGridView>(form, "m_cReadingsDataGridView");
            Assert.Equal(2, grid.Rows.Count);
            Assert.Equal("Depth (m)", grid.Rows[1].Cells["Sensor"].Value);
            Assert.Equal(44.65m, grid.Rows[1].Cells["Latitude"].Value);
            Assert.Equal(90, grid.Rows[1].Cells["COG"].Value);
            // The close button leaves the form hidden.
            Find<Button>(form, "m_cCloseButton").PerformClick();
            Assert.False(form.Visible);
        }

        [Fact]
        public void VideoSettings_SavedPrefixIsShownAgainAndGivenToNewVideoPoints()
        {
            string sSettings = AppDomain.CurrentDomain.BaseDirectory + "AMOS.txt";
            // Without AMOS.txt, the prefix box shows the default.
            File.Delete(sSettings);
            try
            {
                Esri.ArcGISRuntime.Geometry.MapPoint pt = new Esri.ArcGISRuntime.Geometry.MapPoint(-7077000, 5568000, Esri.ArcGISRuntime.Geometry.SpatialReferences.WebMercator);
                List<VideoParams> videoPoints = new List<VideoParams> { new VideoParams(pt) };
                Form_VideoSettings dlg = new Form_VideoSettings(videoPoints);
                dlg.Show();
                Assert.Equal(AMOS.DEFAULT_VIDEO_FILENAME_PREFIX, Find<TextBox>(dlg, "m_cVideoFilenamePrefix").Text);
                Find<TextBox>(dlg, "m_cVideoFilenamePrefix").Text = "Harbour";
                Find<TextBox>(dlg, "m_cVid1Duration").Text = "60";
                // OK writes the 60-second duration into the existing video point and stores the
                // prefix, so a VideoParams made afterwards and a second dialog both start from
                // "Harbour".
                Find<Button>(dlg, "m_cOKButton").PerformClick();
                Assert.Equal(DialogResult.OK, dlg.DialogResult);
                Assert.Equal(60, videoPoints[0].m_dVidDurationSec);

                Assert.Equal("Harbour", new VideoParams(pt).m_sVideoFilenamePrefix);
                Form_VideoSettings dlg2 = new Form_VideoSettings(videoPoints);
                dlg2.Show();
                Assert.Equal("Harbour", Find<TextBox>(dlg2, "m_cVideoFilenamePrefix").Text);
                dlg2.Close();
            }
            finally
            {
                // Removes the saved prefix so that later runs start from the default again.
                File.Delete(sSettings);
            }
        }
    }
}
