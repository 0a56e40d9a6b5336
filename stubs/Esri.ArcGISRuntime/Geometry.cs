// Stands in for the ArcGIS Runtime SDK's Esri.ArcGISRuntime.Geometry namespace (not served here):
// only the members BoatCaptainMap calls. Points are planar; WGS84 and WebMercator are converted
// with the spherical Web Mercator formulas.
using System;
using System.Collections.ObjectModel;
using System.Globalization;

namespace Esri.ArcGISRuntime.Geometry
{
    public enum GeometryType
    {
        Point,
        Polyline
    }

    public enum LatitudeLongitudeFormat
    {
        DecimalDegrees
    }

    public class SpatialReference
    {
        public int Wkid { get; private set; }

        public SpatialReference(int nWkid)
        {
            Wkid = nWkid;
        }
    }

    public static class SpatialReferences
    {
        public static readonly SpatialReference Wgs84 = new SpatialReference(4326);
        public static readonly SpatialReference WebMercator = new SpatialReference(3857);
    }

    public abstract class Geometry
    {
        public SpatialReference SpatialReference { get; protected set; }

        public abstract Envelope Extent { get; }
    }

    public class Envelope : Geometry
    {
        public double XMin { get; private set; }
        public double YMin { get; private set; }
        public double XMax { get; private set; }
        public double YMax { get; private set; }

        public Envelope(double dXMin, double dYMin, double dXMax, double dYMax, SpatialReference sr)
        {
            XMin = Math.Min(dXMin, dXMax);
            XMax = Math.Max(dXMin, dXMax);
            YMin = Math.Min(dYMin, dYMax);
            YMax = Math.Max(dYMin, dYMax);
            SpatialReference = sr;
        }

        public override Envelope Extent
        {
            get { return this; }
        }
    }

    public class MapPoint : Geometry
    {
        public double X { get; private set; }
        public double Y { get; private set; }

        public MapPoint(double dX, double dY) : this(dX, dY, null)
        {
        }

        public MapPoint(double dX, double dY, SpatialReference sr)
        {
            X = dX;
            Y = dY;
            SpatialReference = sr;
        }

        public override Envelope Extent
        {
            get { return new Envelope(X, Y, X, Y, SpatialReference); }
        }

        /// <summary>
        /// True when both coordinates lie within dTolerance of the other point's.
        /// </summary>
        public bool Equals(MapPoint other, double dTolerance)
        {
            if (other == null)
            {
                return false;
            }
            return Math.Abs(X - other.X) <= dTolerance && Math.Abs(Y - other.Y) <= dTolerance;
        }
    }

    public class PointCollection : Collection<MapPoint>
    {
        public SpatialReference SpatialReference { get; private set; }

        public PointCollection(SpatialReference sr)
        {
            SpatialReference = sr;
        }
    }

    public class Polyline : Geometry
    {
        public ReadOnlyCollection<MapPoint> Points { get; private set; }

        public Polyline(PointCollection points)
        {
            // A copy, so later changes to the collection do not move an existing line.
            Points = new ReadOnlyCollection<MapPoint>(new System.Collections.Generic.List<MapPoint>(points));
            SpatialReference = points.SpatialReference;
        }

        public override Envelope Extent
        {
            get
            {
                if (Points.Count == 0)
                {
                    return new Envelope(double.NaN, double.NaN, double.NaN, double.NaN, SpatialReference);
                }
                double dXMin = Points[0].X, dXMax = Points[0].X, dYMin = Points[0].Y, dYMax = Points[0].Y;
                foreach (MapPoint pt in Points)
                {
                    dXMin = Math.Min(dXMin, pt.X);
                    dXMax = Math.Max(dXMax, pt.X);
                    dYMin = Math.Min(dYMin, pt.Y);
                    dYMax = Math.Max(dYMax, pt.Y);
                }
                return new Envelope(dXMin, dYMin, dXMax, dYMax, SpatialReference);
            }
        }
    }

    public static class GeometryEngine
    {
        const double EARTH_RADIUS_M = 6378137.0;

        /// <summary>
        /// Planar distance between two points, in the units of their spatial reference.
        /// </summary>
        public static double Distance(Geometry geometry1, Geometry geometry2)
        {
            // Only points are accepted here, and any other geometry throws InvalidCastException.
            // The real Distance measures between any two geometries.
            MapPoint pt1 = (MapPoint)geometry1;
            MapPoint pt2 = (MapPoint)geometry2;
            double dX = pt1.X - pt2.X;
            double dY = pt1.Y - pt2.Y;
            return Math.Sqrt(dX * dX + dY * dY);
        }

        /// <summary>
        /// Projects a point between WGS84 (x = longitude, y = latitude) and WebMercator metres. A
        /// point with no spatial reference is taken as WebMercator, as the map's clicks are.
        /// </summary>
        public static Geometry Project(Geometry geometry, SpatialReference outputSpatialReference)
        {
            // Only points are projected, and only between WKIDs 4326 and 3857. Any other target
            // that differs from the source is treated as WGS84, with the source taken as
            // WebMercator. The real Project handles any geometry and spatial reference.
            MapPoint pt = (MapPoint)geometry;
            int nFrom = (pt.SpatialReference == null) ? 3857 : pt.SpatialReference.Wkid;
            int nTo = outputSpatialReference.Wkid;
            if (nFrom == nTo)
            {
                return new MapPoint(pt.X, pt.Y, outputSpatialReference);
            }
            if (nTo == 3857)
            {
                double dX = EARTH_RADIUS_M * pt.X * Math.PI / 180.0;
                double dY = EARTH_RADIUS_M * Math.Log(Math.Tan(Math.PI / 4.0 + pt.Y * Math.PI / 360.0));
                return new MapPoint(dX, dY, outputSpatialReference);
            }
            double dLong = pt.X / EARTH_RADIUS_M * 180.0 / Math.PI;
            double dLat = (2.0 * Math.Atan(Math.Exp(pt.Y / EARTH_RADIUS_M)) - Math.PI / 2.0) * 180.0 / Math.PI;
            return new MapPoint(dLong, dLat, outputSpatialReference);
        }
    }

    public static class CoordinateFormatter
    {
        /// <summary>
        /// Gives text like "44.650000N 063.580000W" for the point's latitude and longitude.
        /// </summary>
        public static string ToLatitudeLongitude(MapPoint point, LatitudeLongitudeFormat format, int nDecimalPlaces)
        {
            // The format argument is ignored and the text is always in decimal degrees, whereas
            // the real formatter honours the requested format.
            MapPoint wgsPt = (MapPoint)GeometryEngine.Project(point, SpatialReferences.Wgs84);
            string sDecimals = new string('0', nDecimalPlaces);
            string sLat = Math.Abs(wgsPt.Y).ToString("00." + sDecimals, CultureInfo.InvariantCulture);
            string sLong = Math.Abs(wgsPt.X).ToString("000." + sDecimals, CultureInfo.InvariantCulture);
            return string.Format("{0}{1} {2}{3}", sLat, wgsPt.Y >= 0 ? "N" : "S", sLong, wgsPt.X >= 0 ? "E" : "W");
        }
    }
}
