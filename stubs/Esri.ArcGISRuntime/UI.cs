// Stands in for the ArcGIS Runtime SDK's Esri.ArcGISRuntime.UI and UI.Controls namespaces (not
// served here). MapView is a WPF control that draws nothing: it keeps the map, the graphics
// overlays and the current viewpoint, and turns a click position into a map location.
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.Symbology;

namespace Esri.ArcGISRuntime.UI
{
    public class Graphic
    {
        public Esri.ArcGISRuntime.Geometry.Geometry Geometry { get; set; }
        public Symbol Symbol { get; set; }

        public Graphic(Esri.ArcGISRuntime.Geometry.Geometry geometry, Symbol symbol)
        {
            Geometry = geometry;
            Symbol = symbol;
        }
    }

    public class GraphicCollection : Collection<Graphic>
    {
    }

    public class GraphicsOverlay
    {
        public GraphicCollection Graphics { get; private set; }

        public GraphicsOverlay()
        {
            Graphics = new GraphicCollection();
        }
    }

    public class GraphicsOverlayCollection : Collection<GraphicsOverlay>
    {
    }

    /// <summary>
    /// An exported view; the stand-in draws nothing, so it holds no pixels.
    /// </summary>
    public class RuntimeImage
    {
    }
}

namespace Esri.ArcGISRuntime.UI.Controls
{
    public class MapView : System.Windows.Controls.Control
    {
        private Viewpoint m_viewpoint;

        public Map Map { get; set; }
        public GraphicsOverlayCollection GraphicsOverlays { get; private set; }

        public MapView()
        {
            GraphicsOverlays = new GraphicsOverlayCollection();
        }

        public void SetViewpoint(Viewpoint viewpoint)
        {
            m_viewpoint = viewpoint;
        }

        /// <summary>
        /// The last viewpoint set, else the map's initial one; null when there is neither.
        /// </summary>
        public Viewpoint GetCurrentViewpoint(ViewpointType viewpointType)
        {
            if (m_viewpoint == null && Map != null)
            {
                return Map.InitialViewpoint;
            }
            return m_viewpoint;
        }

        public Task<RuntimeImage> ExportImageAsync()
        {
            return Task.FromResult(new RuntimeImage());
        }

        /// <summary>
        /// Maps a position in the control (pixels, y down) onto the current viewpoint's extent.
        /// </summary>
        public MapPoint ScreenToLocation(System.Windows.Point screenPoint)
        {
            Viewpoint viewpoint = GetCurrentViewpoint(ViewpointType.BoundingGeometry);
            if (viewpoint == null || ActualWidth <= 0 || ActualHeight <= 0)
            {
                return null;
            }
            Envelope extent = viewpoint.TargetGeometry.Extent;
            double dX = extent.XMin + (extent.XMax - extent.XMin) * screenPoint.X / ActualWidth;
            double dY = extent.YMax - (extent.YMax - extent.YMin) * screenPoint.Y / ActualHeight;
            return new MapPoint(dX, dY, extent.SpatialReference);
        }
    }
}
