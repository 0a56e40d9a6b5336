using System.Windows;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.UI;

namespace BoatCaptainMap
{
    /// <summary>
    /// The main window: the map, on which MapGraphicInfo draws, and the link to AMOS.
    /// </summary>
    public partial class MainWindow : Window
    {
        private Map m_map;
        private MapGraphicInfo m_mapGraphicInfo;
        private AMOS m_amos;

        public MainWindow()
        {
            InitializeComponent();
            m_amos = null;
            m_map = new Map();
            m_cMapView.Map = m_map;
            m_cMapView.GraphicsOverlays.Add(new GraphicsOverlay());
            m_mapGraphicInfo = new MapGraphicInfo(m_map, this);
        }

        public void UpdateGPSPosAndHeading(string sGPSAndCompassData)
        {
            m_cStatusText.Text = sGPSAndCompassData;
        }

        public void UpdateSensorDiagnostics(string sDiagnosticData)
        {
            m_cStatusText.Text = sDiagnosticData;
        }

        public void UpdateDistTraveled(string sUnused)
        {
            m_cStatusText.Text = string.Format("Distance traveled: {0:F0} m, remaining: {1:F0} m", m_amos.m_fDistTraveled, m_amos.m_fDistRemaining);
        }

        public void FinishedMapGraphicsSetup()
        {
            m_cStatusText.Text = "Map loaded.";
        }
    }
}
