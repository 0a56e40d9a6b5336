/*
 * Static helpers for map code. They convert coordinates between signed decimal degrees and
 * hemisphere-lettered text, turn HSV colors into 0–255 RGB integers, and interpolate sample values
 * at a position by inverse distance weighting. They also find polygon bounds, which the check for
 * a drawn point returning to the first vertex builds on, and rotate points. Saving runs from
 * SaveCurrentMap, which captures the viewpoint and a thumbnail, to SaveNewMapAsync, which signs in
 * to ArcGIS Online, saves and shares a portal item, and rewrites its URL with GetAccessibleURL. No
 * member holds state, so the helpers can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Esri.ArcGISRuntime.Mapping;
using System.Net.NetworkInformation;
using Esri.ArcGISRuntime.Geometry;
using System.Windows;
using Esri.ArcGISRuntime.Portal;
using Esri.ArcGISRuntime.UI;
using Esri.ArcGISRuntime.UI.Controls;
using Esri.ArcGISRuntime.Security;

namespace BoatCaptainMap
{
    /// <summary>
    /// Every member is static and the class has no fields.
    /// </summary>
    class BCMapUtil
    {
        /// <summary>
        /// Parses text such as "41.500000N 70.250000W", the form ReformatLatLong produces, into
        /// signed degrees. For that input the result is "41.500000, -70.250000".
        /// </summary>
        public static String ReformatLatLongText(String sLatLongText)
        {
            // format will be "latlong N lat, W long"

            bool bLatPos = false;
            // The letter can appear anywhere in the string; any text lacking N is treated as
            // south, and any lacking E as west.
            if (sLatLongText.IndexOf('N') >= 0)
                bLatPos = true; // N, North
            bool bLongPos = false;
            if (sLatLongText.IndexOf('E') >= 0)
                bLongPos = true; // E, East

            int iSize = sLatLongText.Length;
            // Input without a space gives -1 here, and the Substring below then throws
            // ArgumentOutOfRangeException.
            int iLatLongDivider = sLatLongText.IndexOf(' ');
            // Taking up to one before the space drops the hemisphere letter that ends the latitude
            // part.
            String sLat = sLatLongText.Substring(0, iLatLongDivider - 1);
            double dLat;
            // A failed parse leaves dLat at 0 and is not reported.
            double.TryParse(sLat, out dLat);
            if (!bLatPos) dLat = -dLat;

            // The length leaves out the final character, the longitude's hemisphere letter.
            String sLong = sLatLongText.Substring(iLatLongDivider + 1, iSize - iLatLongDivider - 2);
            double dLong;
            double.TryParse(sLong, out dLong);
            if (!bLongPos)
                dLong = -dLong;
            String sReformatLatLongText = String.Format("{0:F6}, {1:F6}", dLat, dLong);
            return sReformatLatLongText;
        }
        /// <summary>
        /// Produces six-decimal text with hemisphere letters, such as (-33.5, 151.25) giving
        /// "33.500000S 151.250000E". ReformatLatLongText reads this form back.
        /// </summary>
        public static String ReformatLatLong(double dLat, double dLong)
        {
            // N +
            // E +
            bool bLatPos = false;
            bool bLongPos = false;
            // Zero counts as positive, so 0.0 is written with E (or N for latitude).
            if (dLong >= 0.0)
                bLongPos = true;
            if (dLat >= 0.0)
                bLatPos = true;
            double dAbsLat = Math.Abs(dLat);
            double dAbsLong = Math.Abs(dLong);
            String sLat = "";
            if (bLatPos)
              sLat = String.Format("{0:F6}N", dAbsLat);
            else
              sLat = String.Format("{0:F6}S", dAbsLat);
            String sLong = "";
            if (bLongPos)
                sLong = String.Format("{0:F6}E", dAbsLong);
            else
                sLong = String.Format("{0:F6}W", dAbsLong);



            String sLatLong = String.Format("{0} {1}", sLat, sLong);
            return sLatLong;
        }
        /// <summary>
        /// Converts hue in degrees with S and V expected in 0..1 to a list of R, G, B. Each channel
        /// is truncated, not rounded, toward 0..255.
        /// </summary>
        public static List<int> HSVtoRGB(double H, double S, double V)
        {
            // H is in deg
            double C = V * S;
            // X is the second-largest component. For H=120, S=1, V=1: C=1, (120/60)%2=0,
            // X=1*(1-|0-1|)=0, m=0, giving [0, 255, 0].
            double X = C * (1.0 - Math.Abs(((H / 60.0) % 2.0) - 1.0));
            double m = V - C;
            double Rp, Gp, Bp;

            // Each 60-degree sector assigns C and X to different channels.
            if ((H >= 0.0) && (H < 60.0))
            {
                Rp = C;
                Gp = X;
                Bp = 0.0;
            }
            else if ((H >= 60.0) && (H < 120.0))
            {
                Rp = X;
                Gp = C;
                Bp = 0.0;
            }
            else if ((H >= 120.0) && (H < 180.0))
            {
                Rp = 0.0;
                Gp = C;
                Bp = X;
            }
            else if ((H >= 180.0) && (H < 240.0))
            {
                Rp = 0.0;
                Gp = X;
                Bp = C;
            }
            else if ((H >= 240.0) && (H < 300.0))
            {
                Rp = X;
                Gp = 0;
                Bp = C;
            }
            else
            {
                // Hue from 300 up to 360 lands here. So does any hue outside 0..360, including
                // negatives.
                Rp = C;
                Gp = 0;
                Bp = X;
            }
            List<int> color_rgb = new List<int>();
            // Adding m lifts all channels by the same amount so the largest equals V.
            color_rgb.Add((int)((Rp + m) * 255.0));
            color_rgb.Add((int)((Gp + m) * 255.0));
            color_rgb.Add((int)((Bp + m) * 255.0));

            return color_rgb;
        }
        /// <summary>
        /// Estimates a value at (dXPos, dYPos) from samples at dataLocations, with weights of one
        /// over the squared distance.
        /// </summary>
        public static double GetInterpData(List<double> availData, 
                PointCollection dataLocations, 
                double dXPos, 
                double dYPos)
        {
            // Null or empty data, or counts that differ from the locations, all return 0.0, which
            // callers cannot tell from a real 0 estimate.
            if (availData == null) return 0.0;
            if (availData.Count == 0) return 0.0;
            if (dataLocations.Count != availData.Count) return 0.0;
            int iCount = dataLocations.Count;

            // Inverse distance weighting
            double dSumTop = 0.0;
            double dSumBottom = 0.0;
            for (int iDataIndx = 0; iDataIndx < iCount; ++iDataIndx)
            {
                double dDiffX = dXPos - dataLocations[iDataIndx].X;
                double dDiffY = dYPos - dataLocations[iDataIndx].Y;
                double dSqDist = dDiffX*dDiffX + dDiffY*dDiffY;
                // A position on a sample has that sample's value; its weight would be infinite.
                if (dSqDist == 0.0) return availData[iDataIndx];
                // The power is 2 because the squared distance is used without a root. Samples 10
                // at (0,0) and 20 at (2,0), queried at (1,0), each weigh 1, giving 15.
                double dInvDistancePwr = 1.0/dSqDist;
                double dInvDistancePwrData = dInvDistancePwr * availData[iDataIndx];
                dSumTop += dInvDistancePwrData;
                dSumBottom += dInvDistancePwr;
            }
            // dSumBottom is positive here because every sample with zero distance already
            // returned.
            double dInterpVal = dSumTop / dSumBottom;
            return dInterpVal;
        }
        /// <summary>
        /// Null or empty input returns 0.0 in this and the three matching bound helpers. That looks
        /// the same as a real coordinate of 0.
        /// </summary>
        public static double GetMinPolyX(PointCollection polygon_pts)
        {
            if (polygon_pts == null)
                return 0.0;
            int iCount = polygon_pts.Count;
            if (iCount < 1)
                return 0.0;
            double dMinX = polygon_pts[0].X;
            for (int i = 1; i < iCount; ++i)
            {
                if (polygon_pts[i].X < dMinX)
                    dMinX = polygon_pts[i].X;
            }
            return dMinX;
        }
        public static double GetMaxPolyX(PointCollection polygon_pts)
        {
            if (polygon_pts == null)
                return 0.0;
            int iCount = polygon_pts.Count;
            if (iCount < 1)
                return 0.0;
            double dMaxX = polygon_pts[0].X;
            for (int i = 1; i < iCount; ++i)
            {
                if (polygon_pts[i].X > dMaxX)
                    dMaxX = polygon_pts[i].X;
            }
            return dMaxX;
        }
        public static double GetMinPolyY(PointCollection polygon_pts)
        {
            if (polygon_pts == null)
                return 0.0;
            int iCount = polygon_pts.Count;
            if (iCount < 1)
                return 0.0;
            double dMinY = polygon_pts[0].Y;
            for (int i = 1; i < iCount; ++i)
            {
                if (polygon_pts[i].Y < dMinY)
                    dMinY = polygon_pts[i].Y;
            }
            return dMinY;
        }
        public static double GetMaxPolyY(PointCollection polygon_pts)
        {
            if (polygon_pts == null)
                return 0.0;
            int iCount = polygon_pts.Count;
            if (iCount < 1)
                return 0.0;
            double dMaxY = polygon_pts[0].Y;
            for (int i = 1; i < iCount; ++i)
            {
                if (polygon_pts[i].Y > dMaxY)
                    dMaxY = polygon_pts[i].Y;
            }
            return dMaxY;
        }
        /// <summary>
        /// Reports true when pt lies within 1% of the bounding-box diagonal from the first vertex,
        /// so a click near the start can close the shape.
        /// </summary>
        public static Boolean doesPtClosePolygon(MapPoint pt, PointCollection polygon_pts)
        {
            // only call this while drawing the polygon, not when closing it
            if (polygon_pts == null || pt == null)
                return false;
            int iCount = polygon_pts.Count;
            // With fewer than three vertices there is no shape to close yet.
            if (iCount < 3)
                return false; // still drawing polygon

            // get size of polygon
            double dMinX = GetMinPolyX(polygon_pts);
            double dMaxX = GetMaxPolyX(polygon_pts);
            double dMinY = GetMinPolyY(polygon_pts);
            double dMaxY = GetMaxPolyY(polygon_pts);
            double dPolyWidth = dMaxX - dMinX;
            double dPolyHeight = dMaxY - dMinY;
            // The diagonal scales the tolerance with the polygon. A 300 by 400 box has diagonal
            // 500, so the point must be within 5 units of vertex 0.
            double dPolySize = Math.Sqrt(dPolyWidth * dPolyWidth + dPolyHeight * dPolyHeight);
            double dDiffX = pt.X - polygon_pts[0].X;
            double dDiffY = pt.Y - polygon_pts[0].Y;
            double dDist = Math.Sqrt(dDiffX * dDiffX + dDiffY * dDiffY);
            if (dDist <= dPolySize * 0.01)
                return true;
            return false;
        }
        //https://stackoverflow.com/questions/8721406/how-to-determine-if-a-point-is-inside-a-2d-convex-polygon
        public static Boolean IsInPolygon(MapPoint pt, PointCollection polygon_pts)
        {
            // Delegates entirely to GFG.isInside with the arguments in reversed order.
            return GFG.isInside(polygon_pts, pt);
        }
        /// <summary>
        /// Rotates about the origin and keeps the point's spatial reference. With 90 degrees, (1,0)
        /// maps to (0,-1).
        /// </summary>
        public static MapPoint RotatePt(MapPoint pt, double dAngleDeg)
        {
            // dAngleDeg CCW
            double dAngleRad = dAngleDeg * Math.PI / 180.0;
            double dNewPtX = Math.Cos(dAngleRad) * pt.X + Math.Sin(dAngleRad) * pt.Y;
            double dNewPtY = -Math.Sin(dAngleRad) * pt.X + Math.Cos(dAngleRad) * pt.Y;
            MapPoint rotPt = new MapPoint(dNewPtX, dNewPtY, pt.SpatialReference);
            return rotPt;
        }
        /// <summary>
        /// Same rotation, but about base_pt: the offset from base_pt is rotated and added back.
        /// </summary>
        public static MapPoint RotatePt(MapPoint pt, MapPoint base_pt, double dAngleDeg)
        {
            // dAngleDeg CCW
            double dAngleRad = dAngleDeg * Math.PI / 180.0;
            double dLocalDiffX = pt.X - base_pt.X;
            double dLocalDiffY = pt.Y - base_pt.Y;
            double dLocalDiffXRot = Math.Cos(dAngleRad) * dLocalDiffX + Math.Sin(dAngleRad) * dLocalDiffY;
            double dLocalDiffYRot = -Math.Sin(dAngleRad) * dLocalDiffX + Math.Cos(dAngleRad) * dLocalDiffY;
            double dNewPtX = base_pt.X + dLocalDiffXRot;
            double dNewPtY = base_pt.Y + dLocalDiffYRot;

            MapPoint rotPt = new MapPoint(dNewPtX, dNewPtY, pt.SpatialReference);
            return rotPt;
        }

        /// <summary>
        /// Declared async void, so callers cannot await it; any failure, including a cancelled
        /// login or a null sTags, is shown to the user in a message.
        /// </summary>
        public async static void SaveCurrentMap(MapView mapView, String sMapTitle, String sDescription, String sTags)
        {
            // Without a view or a map there is nothing to save, and it returns silently.
            if (mapView == null)
                return;
            Map map = mapView.Map;
            if (map == null)
                return;
            try
            {
                // Set the map's initial viewpoint to the current extent of the MapView
                map.InitialViewpoint = mapView.GetCurrentViewpoint(ViewpointType.BoundingGeometry);

                // Create a thumbnail from the current state of the MapView, this will be saved with the map
                RuntimeImage thumbnailImg = await mapView.ExportImageAsync();

                // Save as new portal item
                await SaveNewMapAsync(map, sMapTitle, sDescription, sTags.Split(','), thumbnailImg);
            }
            catch (Exception exc)
            {
                MessageBox.Show(string.Format("Error, the map was not saved: {0}", exc.Message), "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Signs in, saves the map as a new item, shares it, then records and shows its readable
        /// URL.
        /// </summary>
        private static async Task SaveNewMapAsync(Map myMap, string title, string description, string[] tags, RuntimeImage img)
        {
            // Challenge the user for portal credentials (OAuth credential request for arcgis.com)
            var loginInfo = new CredentialRequestInfo
            {
                // Use the OAuth authorization code flow
                GenerateTokenOptions = new GenerateTokenOptions
                {
                    TokenAuthenticationType = TokenAuthenticationType.OAuthAuthorizationCode
                },

                // Indicate the url (portal) to authenticate with (ArcGIS Online)
                ServiceUri = new Uri("https://www.arcgis.com/sharing/rest")
            };

            try
            {
                // Get the ArcGIS Online portal (will use credential already in the service manager)
                // Enables the app to get a reference to the user's content (like the PortalItem)
                AuthenticationManager thisAuthenticationManager = AuthenticationManager.Current;
                // Awaiting the credential first makes the portal connection below run as the
                // signed-in user.
                await thisAuthenticationManager.GetCredentialAsync(loginInfo, false);

                ArcGISPortal agsOnline = await ArcGISPortal.CreateAsync(loginInfo.ServiceUri);

                // Save the current state of the map as a portal item in the users's default folder
                PortalItem portalItem = 
                        await myMap.SaveAsAsync(agsOnline, null, title, description, tags, img, false);
                // Sharing, recording and the dialog happen only when an item came back.
                if (portalItem != null)
                {
                    // Share the new portalItem with everyone
                    await portalItem.ShareWithAsync(everyone: true, org: true);
                    // Url can refer to the REST endpoint; it is converted to the item page before
                    // being stored.
                    String sAccessibleURL = GetAccessibleURL(portalItem.Url.ToString());
                    MapsList mapslist = new MapsList();
                    mapslist.AddMap(title, sAccessibleURL);

                    // ShowDialog blocks until the user closes the confirmation.
                    MapSavedOK savedOK = new MapSavedOK(sAccessibleURL);
                    savedOK.ShowDialog();
                }
            }
            catch (OperationCanceledException)
            {
                // A cancelled login is rethrown as a plain Exception. SaveCurrentMap catches and
                // shows it.
                throw new Exception("Portal log in was canceled.");
            }
        }
        /// <summary>
        /// Uses the same OAuth sign-in, then updates the map's existing portal item with SaveAsync
        /// instead of creating a new one.
        /// </summary>
        private static async Task SaveExistingMap(Map myMap)
        {
            var loginInfo = new CredentialRequestInfo
            {
                // Use the OAuth authorization code flow
                GenerateTokenOptions = new GenerateTokenOptions
                {
                    TokenAuthenticationType = TokenAuthenticationType.OAuthAuthorizationCode
                },

                // Indicate the url (portal) to authenticate with (ArcGIS Online)
                ServiceUri = new Uri("https://www.arcgis.com/sharing/rest")
            };

            try
            {
                AuthenticationManager thisAuthenticationManager = AuthenticationManager.Current;
                await thisAuthenticationManager.GetCredentialAsync(loginInfo, false);

                // Get the ArcGIS Online portal (will use credential already in the service manager)
                // Enables the app to get a reference to the user's content (like the PortalItem)
                ArcGISPortal agsOnline = await ArcGISPortal.CreateAsync(loginInfo.ServiceUri);

                await myMap.SaveAsync(forceSaveToPortal: false);
            }
            catch (OperationCanceledException)
            {
                // The cancelled login becomes a plain Exception with a readable message.
                throw new Exception("Portal log in was canceled.");
            }
        }
        /// <summary>
        /// Converts a portal REST URL to the ArcGIS Online item page by taking the item id after
        /// the last slash.
        /// </summary>
        private static String GetAccessibleURL(String sServerURL)
        {
            String sAccessibleURL = "";
            // get server url
            if (sServerURL.IndexOf("www.arcgis.com/sharing/rest") < 0)
            {
                sAccessibleURL = sServerURL;
                return sAccessibleURL;
            }

            int iLastSlash = sServerURL.LastIndexOf('/');
            // If no slash is found past the start, the empty string is returned. A trailing slash
            // yields an empty id.
            if (iLastSlash > 0)
            {
                String sDataId = sServerURL.Substring(iLastSlash + 1, sServerURL.Length - (iLastSlash + 1));
                sAccessibleURL = "https://www.arcgis.com/home/item.html?id=";
                sAccessibleURL += sDataId;
            }   
            return sAccessibleURL;
        }
    }
}
