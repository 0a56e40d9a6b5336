// Stands in for the ArcGIS Runtime SDK's Esri.ArcGISRuntime and Esri.ArcGISRuntime.Mapping
// namespaces (not served here): only the members BoatCaptainMap calls. A map saved to the portal
// stand-in is kept for this process as it was saved (initial viewpoint and a copy of its layers),
// so a Map made from its item URL gets a fresh copy of that back; any other URL fails to load. No
// network call is made.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Portal;
using Esri.ArcGISRuntime.UI;

namespace Esri.ArcGISRuntime
{
    public enum LoadStatus
    {
        Loaded,
        Loading,
        NotLoaded,
        FailedToLoad
    }
}

namespace Esri.ArcGISRuntime.Mapping
{
    public enum ViewpointType
    {
        BoundingGeometry
    }

    public class Viewpoint
    {
        public Esri.ArcGISRuntime.Geometry.Geometry TargetGeometry { get; private set; }

        public Viewpoint(Esri.ArcGISRuntime.Geometry.Geometry targetGeometry)
        {
            TargetGeometry = targetGeometry;
        }
    }

    public abstract class Layer
    {
        public string Name { get; set; }
    }

    public class FeatureCollectionLayer : Layer
    {
        public FeatureCollection FeatureCollection { get; private set; }

        public FeatureCollectionLayer(FeatureCollection featureCollection)
        {
            FeatureCollection = featureCollection;
        }
    }

    public class LayerCollection : Collection<Layer>
    {
    }

    public class Map
    {
        // Saved maps (their item, initial viewpoint and layers) by portal item id, as the portal
        // stand-in keeps them.
        private static Dictionary<string, Map> s_savedMaps = new Dictionary<string, Map>();

        public LayerCollection OperationalLayers { get; set; }
        public LoadStatus LoadStatus { get; private set; }
        public PortalItem Item { get; private set; }
        public Viewpoint InitialViewpoint { get; set; }

        public Map()
        {
            OperationalLayers = new LayerCollection();
            LoadStatus = LoadStatus.Loaded;
        }

        /// <summary>
        /// Loads a saved map from its item URL ("…/content/items/&lt;id&gt;") or item page
        /// ("…/home/item.html?id=&lt;id&gt;").
        /// </summary>
        public Map(Uri uri) : this()
        {
            string sUri = uri.ToString();
            int nIdIndex = sUri.IndexOf("id=");
            string sId = (nIdIndex >= 0) ? sUri.Substring(nIdIndex + 3) : sUri.Substring(sUri.LastIndexOf('/') + 1);
            Map savedMap;
            lock (s_savedMaps)
            {
                if (!s_savedMaps.TryGetValue(sId, out savedMap))
                {
                    LoadStatus = LoadStatus.FailedToLoad;
                    return;
                }
            }
            CopyFrom(savedMap);
        }

        /// <summary>
        /// Takes the other map's item, initial viewpoint and a copy of each layer, so that later
        /// edits of either map do not show in the other.
        /// </summary>
        private void CopyFrom(Map map)
        {
            Item = map.Item;
            InitialViewpoint = map.InitialViewpoint;
            foreach (Layer layer in map.OperationalLayers)
            {
                FeatureCollection featureCollection = new FeatureCollection();
                foreach (FeatureCollectionTable table in ((FeatureCollectionLayer)layer).FeatureCollection.Tables)
                {
                    featureCollection.Tables.Add(table.Copy());
                }
                FeatureCollectionLayer layerCopy = new FeatureCollectionLayer(featureCollection);
                layerCopy.Name = layer.Name;
                OperationalLayers.Add(layerCopy);
            }
        }

        /// <summary>
        /// The stand-in loads a map when it is made, so this only completes.
        /// </summary>
        public Task LoadAsync()
        {
            return Task.FromResult(0);
        }

        public Task<PortalItem> SaveAsAsync(ArcGISPortal portal, PortalFolder folder, string sTitle, string sDescription,
            IEnumerable<string> tags, RuntimeImage thumbnail, bool bForceSaveToPortal)
        {
            Item = new PortalItem(Guid.NewGuid().ToString("N"));
            Item.Title = sTitle;
            Item.Description = sDescription;
            Item.Tags.AddRange(tags);
            return SaveAsync(bForceSaveToPortal).ContinueWith(t => Item);
        }

        public Task SaveAsync(bool forceSaveToPortal)
        {
            if (Item != null)
            {
                lock (s_savedMaps)
                {
                    Map savedMap = new Map();
                    savedMap.CopyFrom(this);
                    s_savedMaps[Item.ItemId] = savedMap;
                }
            }
            return Task.FromResult(0);
        }
    }
}
