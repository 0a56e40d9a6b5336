// Stands in for the ArcGIS Runtime SDK's Esri.ArcGISRuntime.Data namespace (not served here): an
// in-memory feature table with only the members BoatCaptainMap calls. Its tasks complete at once.
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Symbology;

namespace Esri.ArcGISRuntime.Data
{
    public enum FieldType
    {
        Int16,
        Text
    }

    public class Field
    {
        public string Name { get; private set; }

        /// <summary>
        /// Only the name is kept here. The field type, alias and length are ignored, whereas the
        /// real Field exposes them as properties.
        /// </summary>
        public Field(FieldType fieldType, string sName, string sAlias, int nLength)
        {
            Name = sName;
        }
    }

    public class Feature
    {
        private Dictionary<string, object> m_attributes = new Dictionary<string, object>();

        public Esri.ArcGISRuntime.Geometry.Geometry Geometry { get; set; }

        public void SetAttributeValue(Field field, object value)
        {
            m_attributes[field.Name] = value;
        }

        public object GetAttributeValue(Field field)
        {
            object value;
            m_attributes.TryGetValue(field.Name, out value);
            return value;
        }

        internal Feature Copy()
        {
            Feature copy = new Feature();
            copy.Geometry = Geometry;
            copy.m_attributes = new Dictionary<string, object>(m_attributes);
            return copy;
        }
    }

    public class QueryParameters
    {
        public Esri.ArcGISRuntime.Geometry.Geometry Geometry { get; set; }
    }

    /// <summary>
    /// The features of a table that match a query. Each enumeration reads the table as it is then,
    /// so a loop that deletes the first result until none is left ends.
    /// </summary>
    public class FeatureQueryResult : IEnumerable<Feature>
    {
        private FeatureCollectionTable m_table;
        private QueryParameters m_query;

        internal FeatureQueryResult(FeatureCollectionTable table, QueryParameters query)
        {
            m_table = table;
            m_query = query;
        }

        public IEnumerator<Feature> GetEnumerator()
        {
            List<Feature> matches = new List<Feature>();
            foreach (Feature feature in m_table.m_features)
            {
                if (m_query.Geometry == null || Touches(m_query.Geometry, feature.Geometry))
                {
                    matches.Add(feature);
                }
            }
            return matches.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// This stub matches on bounding boxes that overlap or touch within 1e-6 units, where the
        /// real query compares the geometries themselves. So a feature whose box meets the query
        /// box but whose shape does not still matches here.
        /// </summary>
        private static bool Touches(Esri.ArcGISRuntime.Geometry.Geometry query, Esri.ArcGISRuntime.Geometry.Geometry geometry)
        {
            Envelope queryBox = query.Extent;
            Envelope box = (geometry == null) ? null : geometry.Extent;
            double dTolerance = 1e-6;
            return box != null && box.XMin <= queryBox.XMax + dTolerance && queryBox.XMin <= box.XMax + dTolerance
                && box.YMin <= queryBox.YMax + dTolerance && queryBox.YMin <= box.YMax + dTolerance;
        }
    }

    public class FeatureCollectionTable
    {
        internal List<Feature> m_features = new List<Feature>();
        private List<Field> m_fields;
        private GeometryType m_geometryType;
        private SpatialReference m_spatialReference;

        public string DisplayName { get; set; }
        public Renderer Renderer { get; set; }

        public FeatureCollectionTable(IEnumerable<Field> fields, GeometryType geometryType, SpatialReference sr)
        {
            m_fields = new List<Field>(fields);
            m_geometryType = geometryType;
            m_spatialReference = sr;
        }

        /// <summary>
        /// The table as a saved map keeps it: its name, fields, geometry type, a copy of its
        /// renderer and of each feature.
        /// </summary>
        internal FeatureCollectionTable Copy()
        {
            FeatureCollectionTable copy = new FeatureCollectionTable(m_fields, m_geometryType, m_spatialReference);
            copy.DisplayName = DisplayName;
            copy.Renderer = (Renderer == null) ? null : Renderer.Copy();
            foreach (Feature feature in m_features)
            {
                copy.m_features.Add(feature.Copy());
            }
            return copy;
        }

        public long NumberOfFeatures
        {
            get { return m_features.Count; }
        }

        public Field GetField(string sName)
        {
            return m_fields.Find(f => f.Name == sName);
        }

        /// <summary>
        /// This returns a detached feature, whereas the real CreateFeature gives one tied to this
        /// table.
        /// </summary>
        public Feature CreateFeature()
        {
            return new Feature();
        }

        public Task AddFeatureAsync(Feature feature)
        {
            m_features.Add(feature);
            return Task.FromResult(0);
        }

        public Task AddFeaturesAsync(IEnumerable<Feature> features)
        {
            m_features.AddRange(features);
            return Task.FromResult(0);
        }

        public Task UpdateFeatureAsync(Feature feature)
        {
            // Features are held by reference, so an edited feature is already up to date.
            return Task.FromResult(0);
        }

        public Task DeleteFeatureAsync(Feature feature)
        {
            m_features.Remove(feature);
            return Task.FromResult(0);
        }

        public Task DeleteFeaturesAsync(IEnumerable<Feature> features)
        {
            foreach (Feature feature in new List<Feature>(features))
            {
                m_features.Remove(feature);
            }
            return Task.FromResult(0);
        }

        public Task<FeatureQueryResult> QueryFeaturesAsync(QueryParameters parameters)
        {
            return Task.FromResult(new FeatureQueryResult(this, parameters));
        }
    }

    public class FeatureCollection
    {
        public List<FeatureCollectionTable> Tables { get; private set; }

        public FeatureCollection()
        {
            Tables = new List<FeatureCollectionTable>();
        }
    }
}
