/*
 * Builds SVG markup for a fixed vector icon as one string that callers can size and recolor. The
 * member is static and reads no fields of the form, so equal arguments always give an identical
 * string. The caller's width and height become the root element's size, and its color is placed in
 * every stroke and fill style. The drawing geometry, the transforms and the Inkscape editor
 * metadata are fixed text. Renderers ignore the sodipodi:namedview element.
 */
using Svg;
using System.Data.Common;
using System.Data.SQLite;
using System.IO.Compression;
using System.Text.Json;
using System.Windows.Forms.Design;
using static System.IO.File;
using static System.String;
using static System.Text.Encoding;

namespace Scripty.Dashboard;

public partial class vHome : Form
{

      /// <summary>
      /// Takes height before width, but writes the width attribute first, so callers must pass the
      /// arguments in the declared order. The viewBox is fixed at a square of about 512 units, so
      /// width and height only scale the drawing. With the default SVG preserveAspectRatio, a
      /// non-square size such as 64 by 32 keeps the icon's proportions and centers it. The color is
      /// pasted unescaped inside double-quoted attributes, so it must be a plain CSS color such as
      /// "#336699" or "red" with no quote characters.
      /// </summary>
      private static string SvgImageDeleteTask(string color, int height, int width)
    {
        // The four nested transforms multiply to a uniform scale of about 1.3333333 × 0.1 ×
        // 0.36242811 × 0.1294789 ≈ 0.0062569. That maps the path coordinates, which run in the
        // tens of thousands, into the 512-unit viewBox. The outer matrix has a negative vertical
        // factor, so it also flips the y axis. Stroke widths shrink by the same factor:
        // 799.1170615 × 0.0062569 ≈ 5 viewBox units, which is about 5 pixels at width 512 and
        // about 0.6 pixels at width 64. Every path but the last is both filled and stroked in the
        // one color, so it draws as a solid shape. The last path has no fill and a round-joined
        // stroke.
        return
"<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\"?>" +
"<!-- Created with Inkscape (http://www.inkscape.org/) -->" +

"<svg" +
"   version=\"1.1\"" +
"   id=\"svg2\"" +
"   width=\"" + width.ToString() + "\"" +
"   height=\"" + height.ToString() + "\"" +
"   viewBox=\"0 0 511.99999 511.99999\"" +
"   sodipodi:docname=\"Scripty_deleteTask-stretched.svg\"" +
"   inkscape:version=\"1.1.1 (3bf5ae0d25, 2021-09-20)\"" +
"   xmlns:inkscape=\"http://www.inkscape.org/namespaces/inkscape\"" +
"   xmlns:sodipodi=\"http://sodipodi.sourceforge.net/DTD/sodipodi-0.dtd\"" +
"   xmlns=\"http://www.w3.org/2000/svg\"" +
"   xmlns:svg=\"http://www.w3.org/2000/svg\">" +
"  <defs" +
"     id=\"defs6\" />" +
"  <sodipodi:namedview" +
"     id=\"namedview4\"" +
"     pagecolor=\"#ffffff\"" +
"     bordercolor=\"#000000\"" +
"     borderopacity=\"0.25\"" +
"     inkscape:showpageshadow=\"2\"" +
"     inkscape:pageopacity=\"0.0\"" +
"     inkscape:pagecheckerboard=\"0\"" +
"     inkscape:deskcolor=\"#d1d1d1\"" +
"     inkscape:pageshadow=\"2\"" +
"     showgrid=\"false\"" +
"     fit-margin-top=\"0\"" +
"     fit-margin-left=\"0\"" +
"     fit-margin-right=\"0\"" +
"     fit-margin-bottom=\"0\"" +
"     inkscape:zoom=\"0.13165282\"" +
"     inkscape:cx=\"-2214.1568\"" +
"     inkscape:cy=\"535.49933\"" +
"     inkscape:window-width=\"1920\"" +
"     inkscape:window-height=\"1111\"" +
"     inkscape:window-x=\"-9\"" +
"     inkscape:window-y=\"-9\"" +
"     inkscape:window-maximized=\"1\"" +
"     inkscape:current-layer=\"g909\" />" +
"  <g" +
"     id=\"g8\"" +
"     inkscape:groupmode=\"layer\"" +
"     inkscape:label=\"ink_ext_XXXXXX\"" +
"     transform=\"matrix(1.3333333,0,0,-1.3333333,-235.46778,2833.209)\">" +
"    <g" +
"       id=\"g10\"" +
"       transform=\"scale(0.1)\">" +
"      <g" +
"         id=\"g10-6\"" +
"         transform=\"matrix(0.36242811,0,0,0.36242811,-5.2474496,15609.051)\">" +
"        <g" +
"           id=\"g909\"" +
"           transform=\"matrix(0.1294789,0,0,0.1294789,10288.881,8818.1084)\"" +
"           style=\"stroke:" + color + ";stroke-width:1253.69;stroke-miterlimit:4;stroke-dasharray:none\">" +
"          <path" +
"             d=\"m -17680.799,-25560.421 h 38494.696 l 6023.724,45192.963 h -50567.304 z m 39912.211,-2428.895 h -41354.885 c -809.754,0 -1493.352,466.299 -1594.347,1088.216 l -6352.585,47621.582 c -50.679,349.863 100.993,680.135 405.055,952.189 303.703,252.464 733.917,407.805 1189.291,407.805 h 54085.217 c 455.732,0 885.948,-155.341 1189.649,-407.805 303.702,-252.74 455.374,-602.326 404.697,-952.189 L 23851.276,-26901.1 c -101.352,-621.917 -784.593,-1088.216 -1619.864,-1088.216\"" +
"             style=\"fill:" + color + ";fill-opacity:1;fill-rule:nonzero;stroke:" + color + ";stroke-width:799.1170615;stroke-miterlimit:4;stroke-dasharray:none\"" +
"             id=\"path14\" />" +
"          <path" +
"             d=\"M 22500.874,-20664.277 H -18903.55 c -846.102,0 -1522.982,544.108 -1522.982,1223.967 0,680.135 676.88,1224.243 1522.982,1224.243 h 41380.053 c 846.103,0 1522.64,-544.108 1522.64,-1224.243 0,-679.859 -676.537,-1223.967 -1498.269,-1223.967\"" +
"             style=\"fill:" + color + ";fill-opacity:1;fill-rule:nonzero;stroke:" + color + ";stroke-width:1398.31;stroke-miterlimit:4;stroke-dasharray:none\"" +
"             id=\"path16\" />" +
"          <path" +
"             d=\"m -7987.489,-10891.304 c -784.5939,0 -1493.352,466.299 -1569.1876,1088.2154 L -12745.729,10966.824 c -100.994,660.82 531.569,1282.461 1391.999,1360.269 885.947,77.533 1670.5408,-408.08 1771.8946,-1068.625 l 3188.6927,-20789.7786 c 101.3538,-660.5444 -531.5687,-1282.1854 -1391.9982,-1359.9934 -75.8356,0 -126.5126,0 -202.3481,0\"" +
"             style=\"fill:" + color + ";fill-opacity:1;fill-rule:nonzero;stroke:" + color + ";stroke-width:799.1170615;stroke-miterlimit:4;stroke-dasharray:none\"" +
"             id=\"path18\" />" +
"          <path" +
"             d=\"m 11120.587,-10891.304 c -50.317,0 -126.512,0 -177.19,0 -860.429,77.808 -1492.9924,680.134 -1391.6385,1359.9934 L 12740.452,11238.878 c 101.353,660.544 885.947,1146.434 1771.536,1068.625 860.788,-77.808 1493.351,-679.859 1391.997,-1359.994 L 12715.293,-9822.6787 c -126.513,-621.6403 -810.112,-1068.6253 -1594.706,-1068.6253\"" +
"             style=\"fill:" + color + ";fill-opacity:1;fill-rule:nonzero;stroke:" + color + ";stroke-width:799.1170615;stroke-miterlimit:4;stroke-dasharray:none\"" +
"             id=\"path20\" />" +
"          <path" +
"             d=\"m 1553.7897,-10891.304 c -885.58822,0 -1594.346325,544.107 -1594.346325,1224.2424 V 11083.536 c 0,679.859 708.758105,1223.967 1594.346325,1223.967 885.9477,0 1594.7058,-544.108 1594.7058,-1223.967 V -9686.6517 c 0,-660.5453 -708.7581,-1204.6523 -1594.7058,-1204.6523\"" +
"             style=\"fill:" + color + ";fill-opacity:1;fill-rule:nonzero;stroke:" + color + ";stroke-width:799.1170615;stroke-miterlimit:4;stroke-dasharray:none\"" +
"             id=\"path22\" />" +
"          <path" +
"             d=\"m 31798.21,19632.542 h -62057.668 c -885.588,0 -1594.346,543.832 -1594.346,1223.967 v 4119.162 c 0,679.859 708.758,1223.967 1594.346,1223.967 885.948,0 1594.706,-544.108 1594.706,-1223.967 v -2895.195 h 58868.256 v 3672.177 h -53300.623 c -885.588,0 -1594.346,544.108 -1594.346,1224.242 0,679.859 708.758,1223.967 1594.346,1223.967 H 31798.21 c 885.589,0 1594.346,-544.108 1594.346,-1223.967 v -6101.072 c -25.159,-699.449 -733.918,-1243.281 -1594.346,-1243.281\"" +
"             style=\"fill:" + color + ";fill-opacity:1;fill-rule:nonzero;stroke:" + color + ";stroke-width:1430.86;stroke-miterlimit:4;stroke-dasharray:none\"" +
"             id=\"path24\" />" +
"          <path" +
"             d=\"m 16005.339,45318.188 c -936.265,0 -1872.889,-136.027 -2783.996,-388.491 L -31246.399,32494.679 c -2050.081,-563.422 -3669.837,-1729.17 -4606.281,-3244.505 -885.805,-1476.707 -1012.353,-3108.755 -329.005,-4643.68 l 59779.577,16728.559 c -759.075,1496.297 -2226.908,2700.95 -4150.476,3380.809 -1088.295,408.081 -2252.428,602.326 -3442.077,602.326 z M -37143.433,21828.012 c -227.759,0 -455.553,38.904 -683.348,116.437 -379.61,136.027 -683.347,388.767 -835.199,680.135 l -480.855,1010.407 c -1037.655,2176.156 -911.107,4546.557 379.646,6644.904 1290.752,2098.347 3543.25,3711.081 6402.974,4507.653 L 12107.889,47222.29 c 2834.673,796.572 5922.011,699.449 8655.69,-291.368 2733.319,-990.817 4833.716,-2720.264 5871.695,-4915.734 l 480.892,-1010.407 c 151.67,-310.682 126.511,-640.955 -50.679,-932.599 -177.189,-291.368 -506.408,-524.518 -885.947,-640.955 L -36586.634,21866.916 c -177.153,-19.59 -379.645,-38.904 -556.799,-38.904\"" +
"             style=\"fill:" + color + ";fill-opacity:1;fill-rule:nonzero;stroke:" + color + ";stroke-width:1430.86;stroke-miterlimit:4;stroke-dasharray:none\"" +
"             id=\"path26\" />" +
"          <path" +
"             d=\"m -22211.171,41209.928 1005.729,-3439.027 22848.5286,6807.273 -1325.37648,3438.751 z m 683.24,-5917.176 c -227.508,0 -455.374,38.628 -683.24,116.436 -379.538,136.027 -683.24,388.491 -835.271,680.135 l -1774.38,5731.62 c -209.824,677.779 126.514,1340.679 961.783,1573.829 L -261.69253,50078.58 c 835.27078,233.15 1746.37723,-97.398 2050.07923,-738.353 l 2094.0257,-5731.895 c 151.6714,-310.683 126.5126,-640.955 -50.677,-932.599 -177.1895,-291.368 -506.0504,-524.518 -885.9477,-640.955 L -20970.845,35370.284 c -177.189,-58.218 -379.897,-77.532 -557.086,-77.532\"" +
"             style=\"fill:" + color + ";fill-opacity:1;fill-rule:nonzero;stroke:" + color + ";stroke-width:1430.86;stroke-miterlimit:4;stroke-dasharray:none\"" +
"             id=\"path28\"" +
"             sodipodi:nodetypes=\"ccccccccscccccccc\" />" +
"          <path" +
"             style=\"fill:none;stroke:" + color + ";stroke-width:3787.81;stroke-linecap:butt;stroke-linejoin:round;stroke-miterlimit:4;stroke-dasharray:none;stroke-opacity:1\"" +
"             d=\"m 21559.835,32659.347 13884.854,5766.386 2124.458,-6297.501 z\"" +
"             id=\"path3208\"" +
"             sodipodi:nodetypes=\"cccc\" />" +
"        </g>" +
"      </g>" +
"    </g>" +
"  </g>" +
"</svg>";
    }
}
