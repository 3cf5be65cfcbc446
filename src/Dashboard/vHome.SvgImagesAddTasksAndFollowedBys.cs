
#pragma warning disable CA1416 // Überprüfen der plattformübergreifenden Kompatibilität

#if DEBUG
using System.Security.Authentication;
using System.Web;
#endif
namespace Scripty.Dashboard
{
	/// <summary>
	/// The form for Scripty's CTE AKA the Dashboard.
	/// </summary>
	public partial class vHome : Form
	{
		private static string SvgImageAddTasks(string color, int height, int width) { return @"<?xml version=""1.0"" encoding=""UTF-8"" standalone=""no""?>
<!-- Created with Inkscape (http://www.inkscape.org/) -->

<svg
   version=""1.1""
   id=""svg2""
   width=""" + width.ToString() + @"""
   height=""" + height.ToString() + @"""
   viewBox=""0 0 511.99999 511.99999""
   sodipodi:docname=""Scripty_addTasks.svg""
   inkscape:version=""1.1.1 (3bf5ae0d25, 2021-09-20)""
   xmlns:inkscape=""http://www.inkscape.org/namespaces/inkscape""
   xmlns:sodipodi=""http://sodipodi.sourceforge.net/DTD/sodipodi-0.dtd""
   xmlns=""http://www.w3.org/2000/svg""
   xmlns:svg=""http://www.w3.org/2000/svg"">
  <defs
     id=""defs6"" />
  <sodipodi:namedview
     id=""namedview4""
     pagecolor=""#ffffff""
     bordercolor=""#000000""
     borderopacity=""0.25""
     inkscape:showpageshadow=""2""
     inkscape:pageopacity=""0.0""
     inkscape:pagecheckerboard=""0""
     inkscape:deskcolor=""#d1d1d1""
     inkscape:pageshadow=""2""
     showgrid=""false""
     fit-margin-top=""0""
     fit-margin-left=""0""
     fit-margin-right=""0""
     fit-margin-bottom=""0""
     inkscape:zoom=""0.18618521""
     inkscape:cx=""-980.20675""
     inkscape:cy=""-862.04484""
     inkscape:window-width=""1920""
     inkscape:window-height=""1111""
     inkscape:window-x=""-9""
     inkscape:window-y=""-9""
     inkscape:window-maximized=""1""
     inkscape:current-layer=""g10-0"" />
  <g
     id=""g8""
     inkscape:groupmode=""layer""
     inkscape:label=""ink_ext_XXXXXX""
     transform=""matrix(1.3333333,0,0,-1.3333333,-235.46778,2833.209)"">
    <g
       id=""g10""
       transform=""scale(0.1)"">
      <rect
         style=""fill:none;stroke:none;stroke-width:158.429;stroke-linejoin:round;paint-order:markers fill stroke""
         id=""rect854""
         width=""3840""
         height=""3840""
         x=""1751.0084""
         y=""-21309.068""
         transform=""scale(1,-1)"" />
      <g
         id=""g10-6""
         transform=""matrix(0.36242811,0,0,0.36242811,-5.2474496,15609.051)"">
        <rect
           style=""fill:none;stroke:" + color + @";stroke-width:485.605;stroke-linecap:round;stroke-linejoin:round;stroke-miterlimit:4;stroke-dasharray:none;paint-order:markers fill stroke""
           id=""rect2405""
           width=""9830.0918""
           height=""9861.7373""
           x=""5275.8779""
           y=""-15175.25""
           transform=""scale(1,-1)""
           ry=""922.5199""
           rx=""922.5199"" />
        <path
           style=""fill:none;stroke:" + color + @";stroke-width:475.085;stroke-linecap:butt;stroke-linejoin:miter;stroke-miterlimit:4;stroke-dasharray:none;stroke-opacity:1""
           d=""M 5482.3818,13174.487 H 15021.916""
           id=""path2740"" />
        <ellipse
           style=""fill:" + color + @";stroke:none;stroke-width:178.941;stroke-linecap:round;stroke-linejoin:round;stroke-miterlimit:4;stroke-dasharray:none;paint-order:markers fill stroke""
           id=""path2939""
           cx=""13846.627""
           cy=""-14163.418""
           transform=""scale(1,-1)""
           rx=""223.086""
           ry=""252.93559"" />
        <ellipse
           style=""fill:" + color + @";stroke:none;stroke-width:178.941;stroke-linecap:round;stroke-linejoin:round;stroke-miterlimit:4;stroke-dasharray:none;paint-order:markers fill stroke""
           id=""path2939-0""
           cx=""12941.026""
           cy=""-14163.418""
           transform=""scale(1,-1)""
           rx=""223.086""
           ry=""252.93559"" />
        <ellipse
           style=""fill:" + color + @";stroke:none;stroke-width:178.941;stroke-linecap:round;stroke-linejoin:round;stroke-miterlimit:4;stroke-dasharray:none;paint-order:markers fill stroke""
           id=""path2939-6""
           cx=""12044.099""
           cy=""-14163.418""
           transform=""scale(1,-1)""
           rx=""223.086""
           ry=""252.93559"" />
        <g
           id=""g10-0""
           transform=""matrix(0.14509414,0,0,0.14509414,7262.1509,6121.7891)"">
          <path
             d=""m 39411.69,8604.1 c -765.2,2.5 -1005.5,1037.4 -316.7,1357.5 105.3,49.2 266,73.6 482.2,73 491.7,-1.1 -1295.268,0 -796.868,3.4 30.8,0.6 39.2,14.6 25.2,42 l -675.4,1349 c -12.8,25.8 -33.6,38.7 -62.1,38.7 h -3057.6 c -28,0 -42,-14 -42,-42 l 0.8,-9955.7 c 0,-21.3 17.7,-38.6 39.5,-38.6 h 8526 c 21.3,0 38.6,17.3 38.6,38.6 v 7098.8 c 0,18.6 -15,33.6 -33.6,33.6 -2135.2,-0.8 -1991.032,-4.2 -4128.032,1.7 z m 21,15048.6 c -983.6,0 -983.6,1438.9 0,1437.3 550.5,-0.6 -1182.368,-0.9 -634.768,-0.9 10.2,0.3 18.3,8.8 18,19 -0.1,2.7 -0.7,5.4 -2,7.9 l -688.8,1375.1 c -10.6,20.7 -27.7,31.1 -51.2,31.1 h -3085.4 c -11.1,0 -20.1,-9.1 -20.1,-20.2 v 0 l 0.8,-9975.8 c 0,-22.8 18.1,-41.2 40.3,-41.2 v 0 h 8523.5 c 26.9,0 40.3,13.4 40.3,40.3 v 7098 c 0,20.7 -10.3,31.1 -31,31.1 -2132.8,-0.8 -1978.532,-3.4 -4109.632,-1.7 z m -622.168,16522.8 -677.8,1354.9 c -15.7,30.8 -40.9,46.2 -75.6,46.2 h -3049.2 c -21.8,0 -39.5,-17.6 -39.5,-39.4 v 0 l 0.8,-9953.2 c 0,-29.1 13.7,-43.7 41.2,-43.7 h 8521.8 c 22.7,0 41.1,18.4 41.1,41.2 v 7077.8 c 0,31.4 -15.6,47.1 -47,47.1 -2141.4,-1.2 -1998.632,6.1 -4135.632,21.8 -958.4,6.7 -870.2,1393.6 -63,1407.8 588,10.7 -1113.768,11.2 -541.468,1.7 28.5,-0.5 36.7,12.1 24.3,37.8 z m -4658.6,2832.5 h 4517.5 c 247.5,-58.2 419.5,-184 515.8,-377.2 410.5,-821.5 820.7,-1641.6 1230.6,-2460.3 8.7,-18 27.3,-29.4 47.9,-29.4 1265.6,1.7 2534.2,1.7 3806,0 394.2,-0.6 639.2,-208.3 735,-623.3 v -8800.7 c -101.9,-407.7 -346.9,-611.2 -735,-610.7 -3324.7,1.2 -6649.7,0.9 -9975,-0.8 -672,0 -759.4,490.6 -758.5,1071 1.7,1309.8 1.9,2615.8 0.8,3917.8 0,16.7 -13.9,30.2 -31.1,30.2 v 0 c -2855.4,-0.6 -5707.5,-3.4 -8556.2,-8.4 -814,-1.7 -1442.3,-614.9 -1443.1,-1432.2 -3.9,-4047.1 -6.2,-8085.6 -6.7,-12115.3 0,-35.7 28.9,-64.7 64.6,-64.7 v 0 h 9933 c 21.8,0 39.5,17.7 39.5,39.5 v 0 5505.3 c 0.9,709.8 286.5,904.7 991.2,904.7 1328.9,0.6 2658.1,1.4 3987.5,2.5 320.3,0.6 542.1,-122.9 665.3,-370.4 407.7,-815.4 817.3,-1633.8 1228.9,-2455.3 11.8,-23.8 35.9,-38.8 62.2,-38.7 1220.2,-4.4 2436.8,-5 3649.8,-1.6 486.6,1.1 780.9,-207 882.8,-624.2 v -8801.5 c -102.5,-407.1 -347.5,-610.4 -735,-609.8 -3250.2,0.5 -6500.8,0.5 -9751.6,0 -536.7,0 -982.8,136.1 -981.9,737.5 1.7,1421.8 1.9,2842 0.8,4260.5 0,11.1 -9,20.1 -20.1,20.1 v 0 h -9994.4 c -12,0 -21.8,-9.7 -21.8,-21.8 -0.6,-3969.3 -0.3,-7941.1 0.8,-11915.4 0,-720.7 198.3,-1289.4 875.3,-1564.9 198.3,-81.2 515.8,-121.8 952.6,-121.8 2728.9,1.1 5456.6,1.4 8183.3,0.8 13.4,0 24.3,10.9 24.3,24.4 v 0 c 0.6,1900.1 0.6,3802.1 0,5706.1 0,279.4 106.4,481.6 319.2,606.5 124.3,73.3 326.2,110.6 605.7,111.7 1321.6,5.6 2643.4,6.2 3965.6,1.7 320,-0.9 608.2,-76.5 748.4,-357 415,-828.8 829.1,-1656.8 1242.4,-2483.9 6.7,-13.4 20.3,-21.8 35.3,-21.8 1256.1,-1.7 2514.1,-1.7 3774.1,0 415,0.5 674,-205.3 777,-617.4 V 609.801 C 44922.922,278.297 44716.622,75 44385.622,0 h -10243.8 c -404.3,105.301 -606.2,350.301 -605.6,735 1.7,1414 1.9,2827.7 0.8,4241.2 0,28 -14,42 -42,42 -2578.8,0.5 -5162.6,0.5 -7751.5,0 -802.5,-0.6 -1342,38.3 -1618.7,116.7 -924.8,262.9 -1693.4,1042.5 -1952.1,1979.1 -68.4,245.2 -102.5,629.7 -102.5,1153.3 -1.1,3926.1 -1.4,7846.7 -0.9,11761.7 0,24.6 -19.9,44.5 -44.5,44.5 v 0 c -418.3,-2.3 -2830.022,-1.7 -3241.622,1.7 -236.3,1.6 -535,115.9 -535,115.9 -486.4,304.9 -411.6,1041.6 120.9,1259.1 81.8,33.1 200.2,50.2 355.3,51.3 442.4,3.3 2877.922,3.9 3313.022,1.7 21.3,0 31.9,10.6 31.9,31.9 -0.5,3909.9 -0.2,7816.5 0.9,11719.7 0.5,572.3 40.9,994.2 120.9,1265.8 290.7,979.5 1133.2,1763.2 2144.6,1972.4 204.9,42.5 574,63.5 1107.1,63 2677.9,-0.6 5360.6,-0.3 8048,0.8 30.8,0 46.2,15.4 46.2,46.2 0.6,1848 0.6,3703 0,5565 0,455.3 378.502,752.227 788.402,856.927""
             style=""fill:" + color + @";fill-opacity:1;fill-rule:nonzero;stroke:" + color + @";stroke-width:1426.23;stroke-miterlimit:4;stroke-dasharray:none""
             id=""path12""
             sodipodi:nodetypes=""ccccccssccssssccccccccsssccscsssccccsssccsssscccccccccccccccccssccsscsscccccccccccccsscsccccssscccccscccccccccccccssscccccccccccccc"" />
          <path
             d=""m 1280.208,13859.2 c -1099.55991,174.7 -2239.43979,488 -3227.2798,1013 -15.2,7.9 -33.94,2.4 -41.86,-12.3 -2.4,-4.5 -3.6,-9.5 -3.5,-14.6 0.56,-962.6 0.84,-1931.1 0.84,-2905.5 0,-99.2 11.48,-175.9 34.44,-230.2 288.96,-688.8 2131.91989,-1170.1 2798.03983,-1305.4 C 2922.408,9982.6 5015.968,9917.6 7121.548,10209.4 c 654.4,90.7 3797.7,753.4 3796,1633.8 -2.3,1008 -2.8,2013.4 -1.7,3016.4 0,13.5 -11.2,24.3 -25.1,24 -4.1,0 -8.2,-1.1 -11.9,-3 -703,-394.8 -1601,-692.2 -2322.6,-843.4 -2414.12,-507.3 -4839.48,-566.7 -7276.04,-178 z m 5122.32,1314.6 c 1381.82,147 2819.02,406.5 4076.52,1141.5 289,168.6 434,434.6 435.1,798 2.8,924.6 3.1,1847.7 0.9,2769.5 0,7.9 -6.4,14.3 -14.3,14.3 -2.4,0 -4.7,-0.6 -6.7,-1.7 -619.4,-320.9 -1269,-567.3 -1948.8,-739.2 -1886.7,-476.3 -3836.32,-592.2 -5774.2,-483.8 -1085.84,60.4 -2155.16,223.4 -3207.959884,488.8 -675.359906,170.3 -1317.959916,416.1 -1927.799916,737.6 -8.35,5.1 -19.24,2 -24.31,-6.8 -1.61,-2.8 -2.5,-6 -2.57,-9.2 0,-933 0,-1868.2 0,-2805.6 -0.84,-399.8 170.52,-600.6 493.92,-790.4 440.72,-258.8 876.39997,-454.5 1307.03994,-587.2 C 1895.928,15055.3 4242.888,14944.4 6402.528,15173.8 Z M -1973.9518,21945 c 11.76,-911.4 2766.11983,-1523.8 3462.4798,-1633.8 1611.12,-254.5 3066,-305.8 4915.68,-126 1309.54,126.8 2633.44,396.5 3812.74,999.6 327.6,168 691.3,401.5 693,823.2 5.6,1328.9 7.3,2285.4 5.1,2869.4 0,30.8 -14,39.2 -42,25.2 -1238.2,-638.4 -2630.9,-955.9 -4006,-1115.5 -2026.08,-235.7 -4041.24,-166.9 -6045.47997,206.7 -973.55988,181.4 -1912.67983,454.4 -2787.95983,924 -8.88,5.1 -20.2,1.6 -25.28,-7.7 -1.66,-3.1 -2.5,-6.5 -2.44,-10 1.68,-983.3 8.4,-1968.4 20.16,-2955.1 z m 12362.2998,7735.6 c -317.5,-171.4 -854,-349.2 -1609.5,-533.4 -568.4,-138.9 -1142.6,-245.6 -1722.8,-320.1 -1959.44,-252.5 -3913,-217.5 -5860.68,105 -1072.67988,178.1 -2164.67979,470.4 -3127.3198,987.9 -20.34,11.1 -45.87,3.6 -57.01,-16.7 -3.54,-6.5 -5.32,-13.8 -5.15,-21.1 1.68,-961.6 7.28,-1934.3 16.8,-2918.2 9.24,-909.7 2737.55983,-1512.8 3424.6798,-1622.9 855.12,-136.6 1548.68,-210.5 2080.68,-221.7 2191.56,-44.6 4381.4,64.6 6423.5,947.5 386.4,168 960.9,467.9 964.3,959.3 6.7,952.5 5,1906.2 -5,2861 -0.6,32.5 -15.7,42 -45.4,28.6 -168,-76.2 -327,-154.6 -477.1,-235.2 z m -12371.5398,2195.7 c 117.6,-491.4 1154.16,-905.5 1585.07995,-1049.1 1147.43988,-383.9 2420.87985,-602.3 3569.15985,-668.7 824.88,-47.6 1749.16,-36.4 2772.84,33.6 647.96,44.3 1290.76,128 1928.66,251.2 849.2,164.6 1664,401.5 2424.2,821.5 172.5,95.2 326.2,213.4 461.2,354.5 388.9,407.4 -170.5,771.1 -478,939.9 -946.7,518.3 -2058,784.6 -3119.7,936.6 -2446.96,351.2 -5077.84,271.4 -7447.47986,-477.9 -325.07997,-103.3 -1808.51994,-670.3 -1695.95994,-1141.6 z M -3422.9519,11660 v 20479.2 c 260.402,1090.4 1300.3201,1729.6 2288.1601,2095 2799.7198,1036.6 6163.0798,1097 9074.5398,591.4 1349,-234.4 3772.4,-911.4 4305,-2370.5 75.6,-206.7 112,-519.1 109.2,-937.5 -11.8,-1752.2 -8.4,-3505.3 -6.7,-5256.7 2.5,-4618.3 -10.1,-9166.9 2.5,-13858.3 1.1,-543.8 -38.7,-926.5 -119.3,-1148.3 -292.3,-803 -1167.6,-1345.7 -1902.6,-1651.4 -2092.4,-871.9 -4444.44,-1053.4 -6820.8,-972.7 -1853.04,63.8 -6552.8399,630 -6929.9999,3029.8""
             style=""fill:" + color + @";fill-opacity:1;fill-rule:nonzero;stroke:" + color + @";stroke-width:1426.23;stroke-miterlimit:4;stroke-dasharray:none""
             id=""path16"" />
        </g>
      </g>
    </g>
  </g>
</svg>
"; }
		private static string SvgImageAddFollowedBys(string color, int height, int width) { return @"<?xml version=""1.0"" encoding=""UTF-8"" standalone=""no""?>
<!-- Created with Inkscape (http://www.inkscape.org/) -->

<svg
   version=""1.1""
   id=""svg2""
   width=""" + width.ToString() + @"""
   height=""" + height.ToString() + @"""
   viewBox=""0 0 511.99999 511.99999""
   sodipodi:docname=""Scripty_addFollowingBys.svg""
   inkscape:version=""1.1.1 (3bf5ae0d25, 2021-09-20)""
   xmlns:inkscape=""http://www.inkscape.org/namespaces/inkscape""
   xmlns:sodipodi=""http://sodipodi.sourceforge.net/DTD/sodipodi-0.dtd""
   xmlns=""http://www.w3.org/2000/svg""
   xmlns:svg=""http://www.w3.org/2000/svg"">
  <defs
     id=""defs6"" />
  <sodipodi:namedview
     id=""namedview4""
     pagecolor=""#ffffff""
     bordercolor=""#000000""
     borderopacity=""0.25""
     inkscape:showpageshadow=""2""
     inkscape:pageopacity=""0.0""
     inkscape:pagecheckerboard=""0""
     inkscape:deskcolor=""#d1d1d1""
     inkscape:pageshadow=""2""
     showgrid=""false""
     fit-margin-top=""0""
     fit-margin-left=""0""
     fit-margin-right=""0""
     fit-margin-bottom=""0""
     inkscape:zoom=""0.093092605""
     inkscape:cx=""3442.8084""
     inkscape:cy=""1058.0862""
     inkscape:window-width=""2560""
     inkscape:window-height=""1369""
     inkscape:window-x=""-8""
     inkscape:window-y=""-8""
     inkscape:window-maximized=""1""
     inkscape:current-layer=""g10"" />
  <g
     id=""g8""
     inkscape:groupmode=""layer""
     inkscape:label=""ink_ext_XXXXXX""
     transform=""matrix(1.3333333,0,0,-1.3333333,-235.46778,2833.209)"">
    <g
       id=""g10""
       transform=""scale(0.1)"">
      <rect
         style=""fill:none;stroke:none;stroke-width:158.429;stroke-linejoin:round;paint-order:markers fill stroke""
         id=""rect854""
         width=""3840""
         height=""3840""
         x=""1751.0084""
         y=""-21309.068""
         transform=""scale(1,-1)"" />
      <g
         id=""g10-6""
         transform=""matrix(0.36242811,0,0,0.36242811,-5.2474496,15609.051)"">
        <rect
           style=""fill:none;stroke:" + color + @";stroke-width:485.605;stroke-linecap:round;stroke-linejoin:round;stroke-miterlimit:4;stroke-dasharray:none;paint-order:markers fill stroke""
           id=""rect2405""
           width=""9830.0947""
           height=""9861.7373""
           x=""5275.8779""
           y=""-15175.25""
           transform=""scale(1,-1)""
           ry=""922.5199""
           rx=""922.5199"" />
        <rect
           style=""fill:none;stroke:" + color + @";stroke-width:416.083;stroke-linecap:round;stroke-linejoin:round;stroke-miterlimit:4;stroke-dasharray:none;paint-order:markers fill stroke""
           id=""rect2405-1""
           width=""5145.874""
           height=""2871.2354""
           x=""6163.8569""
           y=""-11790.027""
           transform=""scale(1,-1)""
           ry=""532.56281""
           rx=""532.56281"" />
        <rect
           style=""fill:none;stroke:" + color + @";stroke-width:455.263;stroke-linecap:round;stroke-linejoin:round;stroke-miterlimit:4;stroke-dasharray:none;paint-order:markers fill stroke""
           id=""rect2405-1-7""
           width=""5094.9102""
           height=""3653.8669""
           x=""9064.6611""
           y=""-10070.443""
           transform=""scale(1,-1)""
           ry=""608.26025""
           rx=""608.26025"" />
        <path
           style=""fill:none;stroke:" + color + @";stroke-width:475.085;stroke-linecap:butt;stroke-linejoin:miter;stroke-miterlimit:4;stroke-dasharray:none;stroke-opacity:1""
           d=""M 5482.3818,13174.487 H 15021.916""
           id=""path2740"" />
        <ellipse
           style=""fill:" + color + @";stroke:none;stroke-width:178.941;stroke-linecap:round;stroke-linejoin:round;stroke-miterlimit:4;stroke-dasharray:none;paint-order:markers fill stroke""
           id=""path2939""
           cx=""13846.627""
           cy=""-14163.418""
           transform=""scale(1,-1)""
           rx=""223.086""
           ry=""252.93559"" />
        <ellipse
           style=""fill:" + color + @";stroke:none;stroke-width:178.941;stroke-linecap:round;stroke-linejoin:round;stroke-miterlimit:4;stroke-dasharray:none;paint-order:markers fill stroke""
           id=""path2939-0""
           cx=""12941.026""
           cy=""-14163.418""
           transform=""scale(1,-1)""
           rx=""223.086""
           ry=""252.93559"" />
        <ellipse
           style=""fill:" + color + @";stroke:none;stroke-width:178.941;stroke-linecap:round;stroke-linejoin:round;stroke-miterlimit:4;stroke-dasharray:none;paint-order:markers fill stroke""
           id=""path2939-6""
           cx=""12044.099""
           cy=""-14163.418""
           transform=""scale(1,-1)""
           rx=""223.086""
           ry=""252.93559"" />
        <rect
           style=""fill:none;stroke:none;stroke-width:57.6725;stroke-linejoin:round;paint-order:markers fill stroke""
           id=""rect854-5""
           width=""1397.8655""
           height=""1397.8655""
           x=""5966.8892""
           y=""-14885.253""
           transform=""scale(1,-1)"" />
      </g>
    </g>
  </g>
</svg>
"; }
	}
}
