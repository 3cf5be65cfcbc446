using System;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.ComponentModel;
using System.Web;
using System.Net.Http.Headers;
using System.Xml.XPath;

namespace Scripty.Service
{
    /// <summary>
    /// Includes all internal and external data and application related methods
    /// </summary>
    internal partial class Model
    {
        /// <summary>
        /// Returns the application logo as an SVG element.
        /// </summary>
        /// <param name="Width">The width of the SVG element in pixels.</param>
        /// <param name="Height">The height of the SVG element in pixels.</param>
        /// <param name="LightColor">The color of the first stop element in the gradient as a hexadecimal color code (#rrggbb).</param>
        /// <param name="DarkColor">The color of the second stop element in the gradient as a hexadecimal color code (#rrggbb).</param>
        /// <param name="License">The license state.</param>
        /// <returns>Returns the application logo as an SVG element.</returns>
        public static string AppLogoSVG(int Width, int Height, string LightColor, string DarkColor, License.LicenseType License)
        {
            // Only the Free and Executive license types get a logo; any other type falls through
            // to null.
            if(License == Scripty.Service.License.LicenseType.Free)
            {
                // Width and height are written as integers into the root attributes, while the
                // viewBox stays fixed, so the drawing scales to fit whatever size is asked; the
                // two colors are inserted as raw text into each gradient stop, so they must be
                // valid CSS color values.
                return @"<?xml version=""1.0"" encoding=""UTF-8"" standalone=""no""?><!-- Created with Inkscape (http://www.inkscape.org/) --><svg   version=""1.1""   id=""svg2""   width=""" + Width.ToString() + @"""   height=""" + Height.ToString() + @"""   viewBox=""0 0 511.99999 511.99999""   sodipodi:docname=""Scripty_logo2.svg""   inkscape:version=""1.1.1 (3bf5ae0d25, 2021-09-20)""   xmlns:inkscape=""http://www.inkscape.org/namespaces/inkscape""   xmlns:sodipodi=""http://sodipodi.sourceforge.net/DTD/sodipodi-0.dtd""   xmlns=""http://www.w3.org/2000/svg""   xmlns:svg=""http://www.w3.org/2000/svg"">  <defs     id=""defs6"">    <clipPath       clipPathUnits=""userSpaceOnUse""       id=""clipPath22"">      <path         d=""m 12337,11688.3 c -134.9,26.2 -295.8,-99.4 -432.1,-81.3 -92.4,12.2 -164,87.7 -212,167.6 -48,80 -76.4,175.4 -135.8,247.3 288.2,-15.9 569.4,-136.2 779.9,-333.6 z M 10216.2,7931.2 c 86.7,258 203.3,505.5 345.2,737.6 121.6,136.7 258,260.9 403.6,369.6 931.1,695.1 2806.1,589 3188.7,640.6 200.3,27.1 308.9,161.7 362.3,259 15.1,2.5 30,5.2 44.2,8.3 0,0 130.6,15.1 251.2,155.8 209.8,244.8 253.2,634 -99.5,711.3 -782.2,171.2 -1587.9,539.7 -2007.8,892.8 -291.5,826.1 -1091.1,1453.7 -1936.9,1494 93.6,-137.7 143.6,-314.6 154.5,-454.4 -520.6,959.3 -1484.8,1087.2 -1729.88,1818.6 -438.48,-409.9 -557.17,-1009 -256,-1420.9 -714.74,-18.8 -1656.93,-358 -2131.8,-923.3 595.47,257.2 1379.38,180.9 1379.38,180.9 -613.15,-59.4 -2899.97,-1687.7 -3156.54,-4702 1314.89,-1393.6 3178.85,-2263.5 5246.04,-2263.5 -306.77,791.7 -327.22,1690.8 -56.7,2495.6 z""         id=""path20"" />    </clipPath>    <linearGradient       x1=""0""       y1=""0""       x2=""1""       y2=""0""       gradientUnits=""userSpaceOnUse""       gradientTransform=""matrix(9946.28,0,0,-9946.28,5026.86,10000)""       spreadMethod=""pad""       id=""linearGradient28"">      <stop         style=""stop-opacity:1;stop-color:" + LightColor + @"""         offset=""0""         id=""stop24"" />      <stop         style=""stop-opacity:1;stop-color:" + DarkColor + @"""         offset=""1""         id=""stop26"" />    </linearGradient>    <clipPath       clipPathUnits=""userSpaceOnUse""       id=""clipPath38"">      <path         d=""m 10559.2,8665.1 c -140.9,-231.1 -256.8,-477.3 -343,-733.9 -270.52,-804.8 -250.07,-1703.9 56.7,-2495.6 1246.1,0 2418.3,316.1 3441,872.4 -1259,481 -2348.5,1304.8 -3154.7,2357.1 z""         id=""path36"" />    </clipPath>    <linearGradient       x1=""0""       y1=""0""       x2=""1""       y2=""0""       gradientUnits=""userSpaceOnUse""       gradientTransform=""matrix(3686.79,0,0,-3686.79,10027.1,7050.4)""       spreadMethod=""pad""       id=""linearGradient44"">      <stop         style=""stop-opacity:1;stop-color:" + LightColor + @"""         offset=""0""         id=""stop40"" />      <stop         style=""stop-opacity:1;stop-color:" + DarkColor + @"""         offset=""1""         id=""stop42"" />    </linearGradient>    <clipPath       clipPathUnits=""userSpaceOnUse""       id=""clipPath54"">      <path         d=""m 8218.7,8051.9 c -383.59,-622.9 -715.95,-1289.2 -884.55,-1992 897.58,-401.1 1892.09,-624.3 2938.75,-624.3 -306.77,791.7 -327.22,1690.8 -56.7,2495.6 86.7,258 203.3,505.5 345.2,737.6 121.6,136.7 258,260.9 403.6,369.6 931.1,695.1 2806.1,589 3188.7,640.6 200.3,27.1 308.9,161.7 362.3,259 -2179,417.2 -5097.72,62 -6297.3,-1886.1 z""         id=""path52"" />    </clipPath>    <linearGradient       x1=""0""       y1=""0""       x2=""1""       y2=""0""       gradientUnits=""userSpaceOnUse""       gradientTransform=""matrix(7181.81,0,0,-7181.81,7334.15,7764.6)""       spreadMethod=""pad""       id=""linearGradient60"">      <stop         style=""stop-opacity:1;stop-color:" + LightColor + @"""         offset=""0""         id=""stop56"" />      <stop         style=""stop-opacity:1;stop-color:" + DarkColor + @"""         offset=""1""         id=""stop58"" />    </linearGradient>  </defs>  <sodipodi:namedview     id=""namedview4""     pagecolor=""#ffffff""     bordercolor=""#000000""     borderopacity=""0.25""     inkscape:showpageshadow=""2""     inkscape:pageopacity=""0.0""     inkscape:pagecheckerboard=""0""     inkscape:deskcolor=""#d1d1d1""     inkscape:pageshadow=""2""     showgrid=""false""     fit-margin-top=""0""     fit-margin-left=""0""     fit-margin-right=""0""     fit-margin-bottom=""0""     inkscape:zoom=""2.157""     inkscape:cx=""352.57302""     inkscape:cy=""354.89105""     inkscape:window-width=""2400""     inkscape:window-height=""1411""     inkscape:window-x=""2391""     inkscape:window-y=""-9""     inkscape:window-maximized=""1""     inkscape:current-layer=""g1190"" />  <g     id=""g8""     inkscape:groupmode=""layer""     inkscape:label=""ink_ext_XXXXXX""     transform=""matrix(1.3333333,0,0,-1.3333333,-522.94855,2221.6041)"">    <rect       style=""fill:none;stroke:none;stroke-width:15.8429;stroke-linejoin:round;paint-order:markers fill stroke""       id=""rect870""       width=""384""       height=""384""       x=""392.21143""       y=""-1666.2031""       transform=""scale(1,-1)"" />    <g       id=""g1190""       transform=""matrix(0.80555366,0,0,0.80555366,415.46983,573.82362)"">      <g         id=""g16""         style=""stroke:none""         transform=""matrix(0.04575799,0,0,0.04575799,-247.44936,663.19736)"">        <g           id=""g18""           clip-path=""url(#clipPath22)""           style=""stroke:none"">          <path             d=""m 12337,11688.3 c -134.9,26.2 -295.8,-99.4 -432.1,-81.3 -92.4,12.2 -164,87.7 -212,167.6 -48,80 -76.4,175.4 -135.8,247.3 288.2,-15.9 569.4,-136.2 779.9,-333.6 z M 10216.2,7931.2 c 86.7,258 203.3,505.5 345.2,737.6 121.6,136.7 258,260.9 403.6,369.6 931.1,695.1 2806.1,589 3188.7,640.6 200.3,27.1 308.9,161.7 362.3,259 15.1,2.5 30,5.2 44.2,8.3 0,0 130.6,15.1 251.2,155.8 209.8,244.8 253.2,634 -99.5,711.3 -782.2,171.2 -1587.9,539.7 -2007.8,892.8 -291.5,826.1 -1091.1,1453.7 -1936.9,1494 93.6,-137.7 143.6,-314.6 154.5,-454.4 -520.6,959.3 -1484.8,1087.2 -1729.88,1818.6 -438.48,-409.9 -557.17,-1009 -256,-1420.9 -714.74,-18.8 -1656.93,-358 -2131.8,-923.3 595.47,257.2 1379.38,180.9 1379.38,180.9 -613.15,-59.4 -2899.97,-1687.7 -3156.54,-4702 1314.89,-1393.6 3178.85,-2263.5 5246.04,-2263.5 -306.77,791.7 -327.22,1690.8 -56.7,2495.6""             style=""fill:url(#linearGradient28);fill-opacity:1;fill-rule:nonzero;stroke:none""             id=""path30"" />        </g>      </g>      <g         id=""g32""         style=""stroke:none""         transform=""matrix(0.04575799,0,0,0.04575799,-248.93932,663.19736)"">        <g           id=""g34""           clip-path=""url(#clipPath38)""           style=""stroke:none"">          <path             d=""m 10559.2,8665.1 c -140.9,-231.1 -256.8,-477.3 -343,-733.9 -270.52,-804.8 -250.07,-1703.9 56.7,-2495.6 1246.1,0 2418.3,316.1 3441,872.4 -1259,481 -2348.5,1304.8 -3154.7,2357.1""             style=""fill:url(#linearGradient44);fill-opacity:1;fill-rule:nonzero;stroke:none""             id=""path46"" />        </g>      </g>      <g         id=""g48""         style=""stroke:none""         transform=""matrix(0.04575799,0,0,0.04575799,-247.44936,663.19736)"">        <g           id=""g50""           clip-path=""url(#clipPath54)""           style=""stroke:none"">          <path             d=""m 8218.7,8051.9 c -383.59,-622.9 -715.95,-1289.2 -884.55,-1992 897.58,-401.1 1892.09,-624.3 2938.75,-624.3 -306.77,791.7 -327.22,1690.8 -56.7,2495.6 86.7,258 203.3,505.5 345.2,737.6 121.6,136.7 258,260.9 403.6,369.6 931.1,695.1 2806.1,589 3188.7,640.6 200.3,27.1 308.9,161.7 362.3,259 -2179,417.2 -5097.72,62 -6297.3,-1886.1""             style=""fill:url(#linearGradient60);fill-opacity:1;fill-rule:nonzero;stroke:none""             id=""path62"" />        </g>      </g>    </g>  </g></svg>";
            }

            if (License == Scripty.Service.License.LicenseType.Executive)
            {
                return @"<?xml version=""1.0"" encoding=""UTF-8"" standalone=""no""?><!-- Created with Inkscape (http://www.inkscape.org/) --><svg   version=""1.1""   id=""svg2""   width=""" + Width.ToString() + @"""   height=""" + Height.ToString() + @"""   viewBox=""0 0 511.99999 511.99999""   sodipodi:docname=""Scripty_logo2.svg""   inkscape:version=""1.1.1 (3bf5ae0d25, 2021-09-20)""   xmlns:inkscape=""http://www.inkscape.org/namespaces/inkscape""   xmlns:sodipodi=""http://sodipodi.sourceforge.net/DTD/sodipodi-0.dtd""   xmlns=""http://www.w3.org/2000/svg""   xmlns:svg=""http://www.w3.org/2000/svg"">  <defs     id=""defs6"">    <clipPath       clipPathUnits=""userSpaceOnUse""       id=""clipPath22"">      <path         d=""m 12337,11688.3 c -134.9,26.2 -295.8,-99.4 -432.1,-81.3 -92.4,12.2 -164,87.7 -212,167.6 -48,80 -76.4,175.4 -135.8,247.3 288.2,-15.9 569.4,-136.2 779.9,-333.6 z M 10216.2,7931.2 c 86.7,258 203.3,505.5 345.2,737.6 121.6,136.7 258,260.9 403.6,369.6 931.1,695.1 2806.1,589 3188.7,640.6 200.3,27.1 308.9,161.7 362.3,259 15.1,2.5 30,5.2 44.2,8.3 0,0 130.6,15.1 251.2,155.8 209.8,244.8 253.2,634 -99.5,711.3 -782.2,171.2 -1587.9,539.7 -2007.8,892.8 -291.5,826.1 -1091.1,1453.7 -1936.9,1494 93.6,-137.7 143.6,-314.6 154.5,-454.4 -520.6,959.3 -1484.8,1087.2 -1729.88,1818.6 -438.48,-409.9 -557.17,-1009 -256,-1420.9 -714.74,-18.8 -1656.93,-358 -2131.8,-923.3 595.47,257.2 1379.38,180.9 1379.38,180.9 -613.15,-59.4 -2899.97,-1687.7 -3156.54,-4702 1314.89,-1393.6 3178.85,-2263.5 5246.04,-2263.5 -306.77,791.7 -327.22,1690.8 -56.7,2495.6 z""         id=""path20"" />    </clipPath>    <linearGradient       x1=""0""       y1=""0""       x2=""1""       y2=""0""       gradientUnits=""userSpaceOnUse""       gradientTransform=""matrix(9946.28,0,0,-9946.28,5026.86,10000)""       spreadMethod=""pad""       id=""linearGradient28"">      <stop         style=""stop-opacity:1;stop-color:" + LightColor + @"""         offset=""0""         id=""stop24"" />      <stop         style=""stop-opacity:1;stop-color:" + DarkColor + @"""         offset=""1""         id=""stop26"" />    </linearGradient>    <clipPath       clipPathUnits=""userSpaceOnUse""       id=""clipPath38"">      <path         d=""m 10559.2,8665.1 c -140.9,-231.1 -256.8,-477.3 -343,-733.9 -270.52,-804.8 -250.07,-1703.9 56.7,-2495.6 1246.1,0 2418.3,316.1 3441,872.4 -1259,481 -2348.5,1304.8 -3154.7,2357.1 z""         id=""path36"" />    </clipPath>    <linearGradient       x1=""0""       y1=""0""       x2=""1""       y2=""0""       gradientUnits=""userSpaceOnUse""       gradientTransform=""matrix(3686.79,0,0,-3686.79,10027.1,7050.4)""       spreadMethod=""pad""       id=""linearGradient44"">      <stop         style=""stop-opacity:1;stop-color:" + LightColor + @"""         offset=""0""         id=""stop40"" />      <stop         style=""stop-opacity:1;stop-color:" + DarkColor + @"""         offset=""1""         id=""stop42"" />    </linearGradient>    <clipPath       clipPathUnits=""userSpaceOnUse""       id=""clipPath54"">      <path         d=""m 8218.7,8051.9 c -383.59,-622.9 -715.95,-1289.2 -884.55,-1992 897.58,-401.1 1892.09,-624.3 2938.75,-624.3 -306.77,791.7 -327.22,1690.8 -56.7,2495.6 86.7,258 203.3,505.5 345.2,737.6 121.6,136.7 258,260.9 403.6,369.6 931.1,695.1 2806.1,589 3188.7,640.6 200.3,27.1 308.9,161.7 362.3,259 -2179,417.2 -5097.72,62 -6297.3,-1886.1 z""         id=""path52"" />    </clipPath>    <linearGradient       x1=""0""       y1=""0""       x2=""1""       y2=""0""       gradientUnits=""userSpaceOnUse""       gradientTransform=""matrix(7181.81,0,0,-7181.81,7334.15,7764.6)""       spreadMethod=""pad""       id=""linearGradient60"">      <stop         style=""stop-opacity:1;stop-color:" + LightColor + @"""         offset=""0""         id=""stop56"" />      <stop         style=""stop-opacity:1;stop-color:" + DarkColor + @"""         offset=""1""         id=""stop58"" />    </linearGradient>  </defs>  <sodipodi:namedview     id=""namedview4""     pagecolor=""#ffffff""     bordercolor=""#000000""     borderopacity=""0.25""     inkscape:showpageshadow=""2""     inkscape:pageopacity=""0.0""     inkscape:pagecheckerboard=""0""     inkscape:deskcolor=""#d1d1d1""     inkscape:pageshadow=""2""     showgrid=""false""     fit-margin-top=""0""     fit-margin-left=""0""     fit-margin-right=""0""     fit-margin-bottom=""0""     inkscape:zoom=""2.157""     inkscape:cx=""352.57302""     inkscape:cy=""354.89105""     inkscape:window-width=""2400""     inkscape:window-height=""1411""     inkscape:window-x=""2391""     inkscape:window-y=""-9""     inkscape:window-maximized=""1""     inkscape:current-layer=""g1190"" />  <g     id=""g8""     inkscape:groupmode=""layer""     inkscape:label=""ink_ext_XXXXXX""     transform=""matrix(1.3333333,0,0,-1.3333333,-522.94855,2221.6041)"">    <rect       style=""fill:none;stroke:none;stroke-width:15.8429;stroke-linejoin:round;paint-order:markers fill stroke""       id=""rect870""       width=""384""       height=""384""       x=""392.21143""       y=""-1666.2031""       transform=""scale(1,-1)"" />    <g       id=""g1190""       transform=""matrix(0.80555366,0,0,0.80555366,415.46983,573.82362)"">      <g         id=""g16""         style=""stroke:none""         transform=""matrix(0.04575799,0,0,0.04575799,-247.44936,663.19736)"">        <g           id=""g18""           clip-path=""url(#clipPath22)""           style=""stroke:none"">          <path             d=""m 12337,11688.3 c -134.9,26.2 -295.8,-99.4 -432.1,-81.3 -92.4,12.2 -164,87.7 -212,167.6 -48,80 -76.4,175.4 -135.8,247.3 288.2,-15.9 569.4,-136.2 779.9,-333.6 z M 10216.2,7931.2 c 86.7,258 203.3,505.5 345.2,737.6 121.6,136.7 258,260.9 403.6,369.6 931.1,695.1 2806.1,589 3188.7,640.6 200.3,27.1 308.9,161.7 362.3,259 15.1,2.5 30,5.2 44.2,8.3 0,0 130.6,15.1 251.2,155.8 209.8,244.8 253.2,634 -99.5,711.3 -782.2,171.2 -1587.9,539.7 -2007.8,892.8 -291.5,826.1 -1091.1,1453.7 -1936.9,1494 93.6,-137.7 143.6,-314.6 154.5,-454.4 -520.6,959.3 -1484.8,1087.2 -1729.88,1818.6 -438.48,-409.9 -557.17,-1009 -256,-1420.9 -714.74,-18.8 -1656.93,-358 -2131.8,-923.3 595.47,257.2 1379.38,180.9 1379.38,180.9 -613.15,-59.4 -2899.97,-1687.7 -3156.54,-4702 1314.89,-1393.6 3178.85,-2263.5 5246.04,-2263.5 -306.77,791.7 -327.22,1690.8 -56.7,2495.6""             style=""fill:url(#linearGradient28);fill-opacity:1;fill-rule:nonzero;stroke:none""             id=""path30"" />        </g>      </g>      <g         id=""g32""         style=""stroke:none""         transform=""matrix(0.04575799,0,0,0.04575799,-248.93932,663.19736)"">        <g           id=""g34""           clip-path=""url(#clipPath38)""           style=""stroke:none"">          <path             d=""m 10559.2,8665.1 c -140.9,-231.1 -256.8,-477.3 -343,-733.9 -270.52,-804.8 -250.07,-1703.9 56.7,-2495.6 1246.1,0 2418.3,316.1 3441,872.4 -1259,481 -2348.5,1304.8 -3154.7,2357.1""             style=""fill:url(#linearGradient44);fill-opacity:1;fill-rule:nonzero;stroke:none""             id=""path46"" />        </g>      </g>      <g         id=""g48""         style=""stroke:none""         transform=""matrix(0.04575799,0,0,0.04575799,-247.44936,663.19736)"">        <g           id=""g50""           clip-path=""url(#clipPath54)""           style=""stroke:none"">          <path             d=""m 8218.7,8051.9 c -383.59,-622.9 -715.95,-1289.2 -884.55,-1992 897.58,-401.1 1892.09,-624.3 2938.75,-624.3 -306.77,791.7 -327.22,1690.8 -56.7,2495.6 86.7,258 203.3,505.5 345.2,737.6 121.6,136.7 258,260.9 403.6,369.6 931.1,695.1 2806.1,589 3188.7,640.6 200.3,27.1 308.9,161.7 362.3,259 -2179,417.2 -5097.72,62 -6297.3,-1886.1""             style=""fill:url(#linearGradient60);fill-opacity:1;fill-rule:nonzero;stroke:none""             id=""path62"" />        </g>      </g>    </g>  </g></svg>";
            }

            // Callers must handle null for license types without a logo.
            return null;
        }

        /// <summary>
        /// Check if Scripty is launched in the Visual Studio designer mode or not.
        /// </summary>
        /// <remarks>
        /// Ref.: https://stackoverflow.com/a/12381863
        /// </remarks>
        public static void CheckInstanceIsInDesignerMode()
        {
            // The result is cached in a shared field so later code reads the flag instead of
            // checking again.
            InstanceIsInDesignerMode = Data.CheckIfInstanceIsInDesignerMode();

            logger.Info("Designer mode is " + InstanceIsInDesignerMode.ToString());
        }

        /// <summary>
        /// Create app directory.
        /// </summary>
        /// <param name="AppDirectory">For which application sub-directory the sub-path name should be returned.</param>
        /// <returns>Boolean value to determine if it was successful.</returns>
        public static bool CreateAppDirectory(AppDirectories AppDirectory)
        {
            string sAppDirectory = AppDirectory.ToString();

            try
            {
                // A directory kind for which no default path exists is skipped and still reports
                // success, so true does not prove a folder was made.
                if (DefaultAppDirectories(AppDirectory) != null && !Directory.Exists(DefaultAppDirectories(AppDirectory)))
                {
                    // CreateDirectory also builds any missing parent folders.
                    Directory.CreateDirectory(DefaultAppDirectories(AppDirectory));

                    logger.Info("App " + sAppDirectory + " directory was created successfully");
                }

                return true;
            }
            catch (Exception ex)
            {
                logger.Error(ex, "App " + sAppDirectory + " directory creation failed");
            }

            return false;
        }

        /// <summary>
        /// Create account directory.
        /// </summary>
        /// <param name="Msg">Exchange object for a remote request.</param>
        /// <returns>Boolean value to determine if it was successful.</returns>
        public static bool CreateAccountDirectory(string AccountUuid, Exchange Msg = null)
        {
            try
            {
                // With an exchange object the account folder is made under the remote destination;
                // without one it goes under the local Repository folder, and exactly one of the
                // two branches can run.
                if (Msg != null && !Directory.Exists(Path.Combine(Msg.Destination, AccountUuid)))
                {
                    Directory.CreateDirectory(Path.Combine(Msg.Destination, AccountUuid));

                    logger.Info("Account " + AccountUuid + " directory was created successfully");
                }

                if (Msg == null && !Directory.Exists(Path.Combine(DefaultAppDirectories(AppDirectories.Repository), AccountUuid)))
                {
                    Directory.CreateDirectory(Path.Combine(DefaultAppDirectories(AppDirectories.Repository), AccountUuid));

                    logger.Info("Account " + AccountUuid + " directory was created successfully");
                }

                // True is returned also when the folder already existed.
                return true;
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Account " + AccountUuid + " directory creation failed");
            }

            return false;
        }

        /// <summary>
        /// Copy task script file.
        /// </summary>
        /// <param name="SourceAccountUuid">The account unique identifier of the source.</param>
        /// <param name="TargetAccountUuid">The account unique identifier of the target.</param>
        /// <param name="SourceTaskUuid">The task unique identifier of the source.</param>
        /// <param name="TargetTaskUuid">The task unique identifier of the target.</param>
        /// <param name="FileExtension">Actual file extension which is being copied.</param>
        /// <param name="ExportUuid">The unique identifier of the export process.</param>
        /// <param name="ImportUuid">The unique identifier of the import process.</param>
        /// <param name="Mode">Select the process mode of the new task copy action.</param>
        /// <returns>Boolean value to determine if it was successful.</returns>
        public static bool CopyTaskScript(string SourceAccountUuid, string TargetAccountUuid, string SourceTaskUuid, string TargetTaskUuid, string FileExtension, string ExportUuid = null, string ImportUuid = null, CopyMode Mode = CopyMode.Standard)
        {
            try
            {
                // Every mode overwrites an existing target file; a missing source falls through to
                // break and returns false without logging anything.
                switch (Mode)
                {
                    case CopyMode.Standard:
                        // Standard copies inside the Repository, from one account and task to
                        // another, and needs the target account folder to exist already.
                        if (File.Exists(Path.Combine(DefaultAppDirectories(AppDirectories.Repository), SourceAccountUuid, SourceTaskUuid + FileExtension)))
                        {
                            File.Copy(Path.Combine(DefaultAppDirectories(AppDirectories.Repository), SourceAccountUuid, SourceTaskUuid + FileExtension), Path.Combine(DefaultAppDirectories(AppDirectories.Repository), TargetAccountUuid, TargetTaskUuid + FileExtension), true);

                            logger.Info("Copy task script was successful");
                            return true;
                        }
                        
                        break;

                    case CopyMode.Import:
                        // Import reads from the unpacked package under Temp/ImportUuid, so
                        // UnZipImportDirectory must have run first.
                        if (File.Exists(Path.Combine(DefaultAppDirectories(AppDirectories.Temp), ImportUuid, SourceAccountUuid, SourceTaskUuid + FileExtension)))
                        {
                            File.Copy(Path.Combine(DefaultAppDirectories(AppDirectories.Temp), ImportUuid, SourceAccountUuid, SourceTaskUuid + FileExtension), Path.Combine(DefaultAppDirectories(AppDirectories.Repository), TargetAccountUuid, TargetTaskUuid + FileExtension), true);

                            logger.Info("Copy task script was successful");
                            return true;
                        }

                        break;

                    case CopyMode.Export:
                        // Export writes into Temp/ExportUuid/TargetAccount, which must already
                        // exist, or File.Copy throws and false is returned.
                        if (File.Exists(Path.Combine(DefaultAppDirectories(AppDirectories.Repository), SourceAccountUuid, SourceTaskUuid + FileExtension)))
                        {
                            File.Copy(Path.Combine(DefaultAppDirectories(AppDirectories.Repository), SourceAccountUuid, SourceTaskUuid + FileExtension), Path.Combine(DefaultAppDirectories(AppDirectories.Temp), ExportUuid, TargetAccountUuid, TargetTaskUuid + FileExtension), true);

                            logger.Info("Copy task script was successful");
                            return true;
                        }
                        
                        break;
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Copy task script failed");
            }

            return false;
        }        

        /// <summary>
        /// Archives a file of an application sub-directory to the Archive sub-directory giving it a unique timestamp file name format.
        /// </summary>
        /// <param name="SourceAppDirectory">Select an application sub-directory.</param>
        /// <param name="FileNameWithoutExtension">The name of the file without extension.</param>
        /// <param name="FileExtension">The file extension without the leading dot.</param>
        /// <returns>Boolean value to determine if it was successful.</returns>
        public static bool Archive(AppDirectories SourceAppDirectory, string FileNameWithoutExtension, string FileExtension = null)
        {
            // The timestamp is taken once before the try, so the name uses the moment the call
            // started.
            string Timestamp = DateTime.Now.ToString(DateFormatLong);
            string sFileExtension = "";

            try
            {
                // A null extension archives a file with no extension; an empty string would give a
                // trailing dot, since only null skips the prefix.
                if(FileExtension != null)
                {
                    sFileExtension = "." + FileExtension;
                }

                // Create unique file name
                string UniqueFileName = Path.GetFileName(DefaultAppDirectories(SourceAppDirectory)) + "_" + FileNameWithoutExtension + "_" + Timestamp + sFileExtension;

                // Copy the file to the Archive
                File.Copy(Path.Combine(DefaultAppDirectories(SourceAppDirectory), FileNameWithoutExtension + sFileExtension), Path.Combine(DefaultAppDirectories(AppDirectories.Archive), UniqueFileName));

                // Delete original file
                File.Delete(Path.Combine(DefaultAppDirectories(SourceAppDirectory), FileNameWithoutExtension + sFileExtension));

                logger.Info("Archiving of file " + FileNameWithoutExtension + " was successful");
                return true;
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Archiving of file " + FileNameWithoutExtension + " failed");
            }

            return false;
        }                

        /// <summary>
        /// Create export directory.
        /// </summary>
        /// <param name="ExportUuid">The unique identifier of the account for export.</param>
        /// <returns>Boolean value to determine if it was successful.</returns>
        public static bool CreateExportDirectory(string ExportUuid)
        {
            try
            {
                if (!Directory.Exists(Path.Combine(DefaultAppDirectories(AppDirectories.Temp), ExportUuid)))
                {
                    Directory.CreateDirectory(Path.Combine(DefaultAppDirectories(AppDirectories.Temp), ExportUuid));

                    logger.Info("Export " + ExportUuid + " directory was created successfully");
                }

                return true;
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Export " + ExportUuid + " directory creation failed");
            }

            return false;
        }

        /// <summary>
        /// Clean temp directory.
        /// Remove all files and sub-directories to start a new import or export process from a clean state.
        /// </summary>
        /// <returns>Boolean value to determine if it was successful.</returns>
        public static bool CleanTempDirectory()
        {
            try
            {
                // If Temp does not exist the method returns false even though there is nothing to
                // clean, so callers cannot tell a missing folder from a failed delete.
                if (Directory.Exists(Path.Combine(DefaultAppDirectories(AppDirectories.Temp))))
                {
                    DirectoryInfo directory = new DirectoryInfo(Path.Combine(DefaultAppDirectories(AppDirectories.Temp)));
                    // Files are removed before sub-directories; the recursive delete of each
                    // sub-directory also takes everything below it, so the Temp folder itself
                    // stays and only its contents go.
                    foreach (System.IO.FileInfo file in directory.GetFiles()) file.Delete();
                    // A single locked file throws and stops the loop, leaving the folder partly
                    // cleaned; the exception is logged and false is returned.
                    foreach (System.IO.DirectoryInfo subDirectory in directory.GetDirectories()) subDirectory.Delete(true);

                    logger.Info("Cleaning temp directory was successful");
                    return true;
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Cleaning temp directory failed");
            }

            return false;
        }

        /// <summary>
        /// Clean update directory.
        /// Remove all files and sub-directories to start a new update process from a clean state.
        /// </summary>
        /// <returns>Boolean value to determine if it was successful.</returns>
        public static bool CleanUpdateDirectory()
        {
            try
            {
                // As with the temp folder, a missing Update folder yields false rather than true.
                if (Directory.Exists(Path.Combine(DefaultAppDirectories(AppDirectories.Update))))
                {
                    DirectoryInfo directory = new DirectoryInfo(Path.Combine(DefaultAppDirectories(AppDirectories.Update)));
                    // Files go first, then each sub-directory recursively, so the Update folder
                    // itself is kept for the next update run.
                    foreach (System.IO.FileInfo file in directory.GetFiles()) file.Delete();
                    foreach (System.IO.DirectoryInfo subDirectory in directory.GetDirectories()) subDirectory.Delete(true);

                    logger.Info("Cleaning update directory was successful");
                    return true;
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Cleaning update directory failed");
            }

            return false;
        }

        /// <summary>
        /// Create ZIP file and save it to the temp directory.
        /// </summary>
        /// <param name="ExportUuid">The unique identifier of the export process.</param>
        /// <param name="FileName">The name of the export file.</param>
        /// <returns>Boolean value to determine if it was successful.</returns>
        public static bool ZipExportDirectory(string ExportUuid, string FileName)
        {
            try
            {
                // CreateFromDirectory throws if the target file exists, so an earlier package of
                // the same name in Temp must be removed first, for example by CleanTempDirectory.
                ZipFile.CreateFromDirectory(Path.Combine(DefaultAppDirectories(AppDirectories.Temp), ExportUuid), Path.Combine(DefaultAppDirectories(AppDirectories.Temp), FileName));

                logger.Info("Zip file has been created successfully");
                return true;
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Creating zip file failed");
            }

            return false;
        }

        /// <summary>
        /// Unzip Scripty file and save it to the temp directory.
        /// </summary>
        /// <param name="ImportUuid">The unique identifier of the import process.</param>
        /// <returns>Boolean value to determine if it was successful.</returns>
        public static bool UnZipImportDirectory(string ImportUuid)
        {
            try
            {
                // The package is expected at Temp/<ImportUuid>.Scripty, the name CopyPackage
                // writes, so CopyPackage must run first; extraction throws on files that already
                // exist in the target folder.
                ZipFile.ExtractToDirectory(Path.Combine(DefaultAppDirectories(AppDirectories.Temp), ImportUuid + ".Scripty"), Path.Combine(DefaultAppDirectories(AppDirectories.Temp), ImportUuid));

                logger.Info("Unzip file was successful");
                return true;
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Unzip file failed");
            }

            return false;
        }

        /// <summary>
        /// Copy Scripty file to imort temp directory.
        /// </summary>
        /// <param name="SourcePath">The file path of the selected Scripty file for importing.</param>
        /// <param name="ImportUuid">The unique identifier of the import process.</param>
        /// <returns>Boolean value to determine if it was successful.</returns>
        public static bool CopyPackage(string SourcePath, string ImportUuid)
        {
            try
            {
                // No overwrite is allowed, so a repeated import with the same id fails until Temp
                // is cleaned.
                File.Copy(SourcePath, Path.Combine(DefaultAppDirectories(AppDirectories.Temp), ImportUuid + ".Scripty"));

                logger.Info("Copy package was successful");
                return true;
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Copy package has failed");
            }

            return false;
        }        

        /// <summary>
        /// Convert task script to string.
        /// </summary>
        /// <param name="Msg">Exchange object for a remote request.</param>
        /// <param name="TaskUuid">The unique identifier of the task.</param>
        /// <returns>The content of the task script, or null if reading failed.</returns>
        public static string ScriptToString(string TaskUuid, Exchange Msg = null)
        {
            // Callers must treat null as failure; an empty string means the script file exists but
            // is empty.
            try
            {
                if (Msg != null)
                {
                    // If no active task matches, the property access on the next line throws,
                    // which the catch turns into a null return.
                    var task = Accounts.Tasks.ByUuid(TaskUuid, StatusSelection.Active, Msg);
                    string scriptPath = Path.Combine(Msg.Destination, task.AccountUuid, task.File);

                    // The account and file names come from stored task data, so a value holding
                    // ".." or a rooted path could point outside the destination; such a task is
                    // refused and null is returned, the same result a read error gives.
                    if (!IsPathInsideBase(Msg.Destination, scriptPath))
                    {
                        logger.Error("Script to string failed: script path is outside of the destination directory");
                        return null;
                    }

                    return File.ReadAllText(scriptPath);
                }
                else
                {
                    // Without an exchange object the stored task path is read as given, with no
                    // containment check against any base directory.
                    return File.ReadAllText(Accounts.Tasks.ByUuid(TaskUuid, StatusSelection.Active, null).Path);
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Script to string failed");
            }

            return null;
        }

        /// <summary>
        /// Checks whether a path resolves to a location inside the given base directory.
        /// </summary>
        /// <param name="basePath">The base directory.</param>
        /// <param name="path">The path to check.</param>
        /// <returns>True if the path lies within the base directory.</returns>
        private static bool IsPathInsideBase(string basePath, string path)
        {
            // A null or empty base resolves against the current working directory, so the check
            // still runs instead of throwing on GetFullPath.
            string fullBase = Path.GetFullPath(string.IsNullOrEmpty(basePath) ? "." : basePath);
            // Appending the separator stops a sibling that shares the prefix from passing; without
            // it, base "C:\Data" would accept "C:\DataOld\x.txt" because the strings start alike.
            if (!fullBase.EndsWith(Path.DirectorySeparatorChar.ToString()) && !fullBase.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
            {
                fullBase += Path.DirectorySeparatorChar;
            }

            // GetFullPath collapses "." and ".." segments, so "base\acc\..\..\other" is compared
            // as the path it really points to, not as typed.
            string fullPath = Path.GetFullPath(path);
            // The comparison ignores case to match how Windows paths are usually resolved; a path
            // equal to the base itself fails, because the base now ends with a separator that the
            // path lacks.
            return fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Build XPath from given elements as one XPath string.
        /// This method is needed for reading, edting and saving XML data.
        /// </summary>
        /// <param name="xPaths">Multiple given XPaths from up to down against the postential issue of / characters in the name of elements.</param>
        /// <returns>XPath as slash seperated string.</returns>
        public static string BuildXPath(params string[] xPaths)
        {
            string newXPath = "";

            // The parts are joined with "/" and never escaped, e.g. ("root","item","name") gives
            // "root/item/name"; no parts gives an empty string and one part is returned unchanged.
            for (int i = 0, len = xPaths.Length; i < len; i++)
            {
                newXPath += xPaths[i];

                if (i + 1 < len)
                {
                    newXPath += "/";
                }
            }

            return newXPath;
        }

        /// <summary>
        /// Returns a long formatted date as string.
        /// </summary>
        /// <remarks>
        /// Character    Description
        /// y            Used for year (yy or yyyy, e.g. "18" or "2018").
        /// M            Month (MM, e.g. "01" for January).
        /// d            Day of month (dd, e.g. "21").
        /// H            Hour in 24-hour clock (HH, e.g. "16").
        /// m            Minute (mm, e.g. "48").
        /// s            Second (ss, e.g. "13").
        /// </remarks>
        /// <returns>Formated date as string yyyyMMddHHmmss.</returns>
        public static string SetXmlDateTime() => DateTime.Now.ToString(DateFormat);

        /// <summary>
        /// Returns the local date and time of the last run as long formatted date as string.
        /// </summary>
        /// <param name="dateTime">Entry date and time when the task start or end was reported.</param>
        /// <returns>Formated date as string yyyyMMddHHmmssfff.</returns>
        public static string LastRunDateTime(DateTime dateTime) => dateTime.ToString(DateFormatLong);

        /// <summary>
        /// Build recommended name for export file based on account title, actual date and time and an index.
        /// </summary>
        /// <param name="AccountTitle">The title of the account for which the file will be exported.</param>
        /// <param name="index">Index is needed if you export multiple accounts.</param>
        /// <returns>The recommended export file name.</returns>
        public static string ExportFileName(string AccountTitle, int index)
        {
            // Local time is used, so names follow the machine's clock and time zone.
            DateTime dateTime = DateTime.Now;

            // The title is passed through the file name cleaner so characters not allowed in file
            // names do not break the path; the index keeps names apart when several accounts are
            // exported within the same timestamp.
            return FileNameCleaner(AccountTitle) + "-" + dateTime.ToString(DateFormatFile) + "-" + index.ToString() + ".Scripty";
        }
    }
}
