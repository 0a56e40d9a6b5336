/*
 * Checks the map helpers and the course point constructors against small hand-worked cases. Each
 * test builds its input from literal coordinates, mostly through the Polygon helper, and asserts
 * the exact results. The cases cover lat/long text conversion, inverse-distance interpolation,
 * point-in-polygon and polygon-closing tests, HSV colour conversion and point rotation.
 */
using System.Collections.Generic;
using Esri.ArcGISRuntime.Geometry;
using Xunit;

namespace BoatCaptainMap.Tests
{
    public class MapUtilTests
    {
        /// <summary>
        /// Reads the arguments as x,y pairs, so it expects an even count; each pair becomes one
        /// vertex in Web Mercator, in the order given.
        /// </summary>
        private static PointCollection Polygon(params double[] xy)
        {
            PointCollection pts = new PointCollection(SpatialReferences.WebMercator);
            for (int i = 0; i < xy.Length; i += 2)
            {
                pts.Add(new MapPoint(xy[i], xy[i + 1], SpatialReferences.WebMercator));
            }
            return pts;
        }

        [Fact]
        public void LatLongText_ConvertsBetweenHemisphereLettersAndSigns()
        {
            // N and E give positive signs, S and W give negative ones, and the output always has
            // six decimals.
            Assert.Equal("12.500000, -45.250000", BCMapUtil.ReformatLatLongText("12.5N 45.25W"));
            Assert.Equal("-12.500000, 45.250000", BCMapUtil.ReformatLatLongText("12.5S 45.25E"));
            Assert.Equal("12.500000S 45.250000E", BCMapUtil.ReformatLatLong(-12.5, 45.25));
            // Zero is written with the N and E letters.
            Assert.Equal("0.000000N 0.000000E", BCMapUtil.ReformatLatLong(0, 0));
        }

        [Fact]
        public void CoursePoints_TakeTheirLatitudeAndLongitudeFromTheClickedMapPoint()
        {
            // The point is projected into Web Mercator, so the constructors must convert it back;
            // five-decimal tolerance absorbs the round-trip error.
            MapPoint clicked = (MapPoint)GeometryEngine.Project(new MapPoint(-63.58, 44.65, SpatialReferences.Wgs84), SpatialReferences.WebMercator);

            PictureParams pp = new PictureParams(clicked);
            Assert.Equal(44.65, pp.m_dPicLatitude, 5);
            Assert.Equal(-63.58, pp.m_dPicLongitude, 5);
            Assert.Equal(1, pp.m_nNumPics);

            VideoParams vp = new VideoParams(clicked);
            Assert.Equal(44.65, vp.m_dVidLatitude, 5);
            Assert.Equal(-63.58, vp.m_dVidLongitude, 5);
            Assert.Equal(AMOS.DEFAULT_VIDEO_DURATION_SEC, vp.m_dVidDurationSec);
        }

        [Fact]
        public void GetInterpData_WeighsReadingsByInverseSquaredDistance()
        {
            PointCollection locations = Polygon(1, 0, 2, 0);
            // The distances are 1 and 2, so the weights are 1 and 1/4: (10*1 + 20*0.25) / 1.25 =
            // 12.
            Assert.Equal(12.0, BCMapUtil.GetInterpData(new List<double> { 10, 20 }, locations, 0, 0), 9);
            // The query sits exactly on the second reading, so that reading is returned without
            // any blending.
            Assert.Equal(20.0, BCMapUtil.GetInterpData(new List<double> { 10, 20 }, locations, 2, 0));
            // When the reading count differs from the location count, the result is 0, as it is
            // for null readings.
            Assert.Equal(0.0, BCMapUtil.GetInterpData(new List<double> { 10 }, locations, 0, 0));
            Assert.Equal(0.0, BCMapUtil.GetInterpData(null, locations, 0, 0));
        }

        [Fact]
        public void IsInPolygon_FollowsAConcaveOutline()
        {
            // An L shape: the notch at the top right is outside.
            PointCollection shape = Polygon(0, 0, 10, 0, 10, 4, 4, 4, 4, 10, 0, 10);
            // One point lies in each arm of the L; (8,8) falls in the notch and (-1,5) lies left
            // of the shape.
            Assert.True(BCMapUtil.IsInPolygon(new MapPoint(2, 8), shape));
            Assert.True(BCMapUtil.IsInPolygon(new MapPoint(8, 2), shape));
            Assert.False(BCMapUtil.IsInPolygon(new MapPoint(8, 8), shape));
            Assert.False(BCMapUtil.IsInPolygon(new MapPoint(-1, 5), shape));
            // A two-vertex outline has no inside.
            Assert.False(BCMapUtil.IsInPolygon(new MapPoint(1, 1), Polygon(0, 0, 5, 5)));
        }

        [Fact]
        public void DoesPtClosePolygon_NeedsThreeVerticesAndAClickNearTheFirst()
        {
            // 60 wide and 80 high: the diagonal is 100, so the limit is 1.0.
            PointCollection box = Polygon(0, 0, 60, 0, 60, 80);
            // (0.6,0.6) is about 0.85 from the first vertex, within the limit; (1,1) is about
            // 1.41, beyond it.
            Assert.True(BCMapUtil.doesPtClosePolygon(new MapPoint(0.6, 0.6), box));
            Assert.False(BCMapUtil.doesPtClosePolygon(new MapPoint(1.0, 1.0), box));
            // With only two vertices, the result is false even for a click on the first vertex.
            Assert.False(BCMapUtil.doesPtClosePolygon(new MapPoint(0, 0), Polygon(0, 0, 60, 0)));
        }

        [Fact]
        public void HSVtoRGB_GivesTheHueSectorColour()
        {
            // Hues 0, 120 and 300 at full saturation and value give pure red, green and magenta.
            Assert.Equal(new List<int> { 255, 0, 0 }, BCMapUtil.HSVtoRGB(0, 1, 1));
            Assert.Equal(new List<int> { 0, 255, 0 }, BCMapUtil.HSVtoRGB(120, 1, 1));
            Assert.Equal(new List<int> { 255, 0, 255 }, BCMapUtil.HSVtoRGB(300, 1, 1));
        }

        [Fact]
        public void RotatePt_TurnsAboutTheOriginOrABasePoint()
        {
            // A +90 turn takes (1,0) to (0,-1), so positive angles turn clockwise.
            MapPoint rotated = BCMapUtil.RotatePt(new MapPoint(1, 0), 90);
            Assert.Equal(0, rotated.X, 9);
            Assert.Equal(-1, rotated.Y, 9);
            // The offset (1,0) from the base turns to (0,-1), which gives (10,9).
            MapPoint aboutBase = BCMapUtil.RotatePt(new MapPoint(11, 10), new MapPoint(10, 10), 90);
            Assert.Equal(10, aboutBase.X, 9);
            Assert.Equal(9, aboutBase.Y, 9);
        }
    }
}
