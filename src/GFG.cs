using Esri.ArcGISRuntime.Geometry;

namespace BoatCaptainMap
{
    /// <summary>
    /// Point in polygon test for BCMapUtil.IsInPolygon.
    /// </summary>
    class GFG
    {
        /// <summary>
        /// Even-odd rule: a ray from pt towards +x crosses the polygon's edges an odd number of
        /// times when pt is inside. The polygon closes from its last vertex back to its first.
        /// </summary>
        public static bool isInside(PointCollection polygon, MapPoint pt)
        {
            int nCount = polygon.Count;
            if (nCount < 3)
            {
                return false;
            }
            bool bInside = false;
            for (int i = 0, j = nCount - 1; i < nCount; j = i++)
            {
                MapPoint a = polygon[i];
                MapPoint b = polygon[j];
                // Only edges that straddle the ray's y count, so horizontal edges never divide by 0.
                if ((a.Y > pt.Y) != (b.Y > pt.Y))
                {
                    double dCrossX = a.X + (pt.Y - a.Y) * (b.X - a.X) / (b.Y - a.Y);
                    if (pt.X < dCrossX)
                    {
                        bInside = !bInside;
                    }
                }
            }
            return bInside;
        }
    }
}
