/*
 * Builds colored icon bitmaps for the dashboard form from SVG markup, and writes a rounded
 * progress percentage into a named label. Each SvgImage method returns SVG text with the requested
 * pixel width and height and with a color spliced into its style attributes.
 * buildSvgImagesFromColorConfig parses that text with the Svg library, renders it, and stores each
 * bitmap in a static member of the form, taking every color from Style. The colors are read only
 * at call time, so a later change to Style shows up only after the build method runs again.
 * PercentageIndicator is an instance method: it computes a percentage and sets the text of a
 * control it looks up by name.
 */
using System;
using System.Windows.Forms;
using Microsoft.CodeAnalysis.Scripting;
using Microsoft.CodeAnalysis.CSharp.Scripting;
using Microsoft.CodeAnalysis.CSharp;
using NLog;
using Svg;
using System.Text.Json;
using System.Text.Encodings.Web;
using Microsoft.Win32;
using System.Security;
using System.Web;

namespace Scripty.Dashboard {
    public partial class vHome : Form
    {        
        /// <summary>
        /// Returns SVG text for one closed path drawn in the given color at the given pixel size.
        /// The parameter order is color, height, width, but the markup writes width first. Every
        /// caller shown passes 512 for both, so swapping the two arguments would only show with a
        /// non-square size.
        /// </summary>
        private static string SvgImageArrowDown(string color, int height, int width)
        {
            // Only the width and height attributes change with the arguments; the viewBox stays
            // fixed, so the same drawing scales to whatever pixel size is requested. For example,
            // 512 by 512 maps the roughly 512-unit view box about one to one, while 64 by 64
            // shrinks it by a factor of eight. The color text is inserted verbatim into both the
            // fill and the stroke of the path, so it must be a value SVG accepts as a color.
            string svgCode = "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\"?><!-- Created with Inkscape (http://www.inkscape.org/) --><svg   version=\"1.1\"   id=\"svg2\"   width=\"" + width.ToString() + "\"   height=\"" + height.ToString() + "\"   viewBox=\"0 0 511.99999 511.99999\"   sodipodi:docname=\"Scripty_arrowDown.svg\"   inkscape:version=\"1.1.1 (3bf5ae0d25, 2021-09-20)\"   xmlns:inkscape=\"http://www.inkscape.org/namespaces/inkscape\"   xmlns:sodipodi=\"http://sodipodi.sourceforge.net/DTD/sodipodi-0.dtd\"   xmlns=\"http://www.w3.org/2000/svg\"   xmlns:svg=\"http://www.w3.org/2000/svg\">  <defs     id=\"defs6\" />  <sodipodi:namedview     id=\"namedview4\"     pagecolor=\"#ffffff\"     bordercolor=\"#000000\"     borderopacity=\"0.25\"     inkscape:showpageshadow=\"2\"     inkscape:pageopacity=\"0.0\"     inkscape:pagecheckerboard=\"0\"     inkscape:deskcolor=\"#d1d1d1\"     inkscape:pageshadow=\"2\"     showgrid=\"false\"     fit-margin-top=\"0\"     fit-margin-left=\"0\"     fit-margin-right=\"0\"     fit-margin-bottom=\"0\"     inkscape:zoom=\"0.5266113\"     inkscape:cx=\"33.231342\"     inkscape:cy=\"566.83174\"     inkscape:window-width=\"1920\"     inkscape:window-height=\"1111\"     inkscape:window-x=\"-9\"     inkscape:window-y=\"-9\"     inkscape:window-maximized=\"1\"     inkscape:current-layer=\"g10-4\" />  <g     id=\"g8\"     inkscape:groupmode=\"layer\"     inkscape:label=\"ink_ext_XXXXXX\"     transform=\"matrix(1.3333333,0,0,-1.3333333,-235.46778,2833.209)\">    <g       id=\"g10\"       transform=\"scale(0.1)\">      <g         id=\"g10-6\"         transform=\"matrix(0.36242811,0,0,0.36242811,-5.2474496,15609.051)\">        <g           id=\"g10-4\"           transform=\"matrix(2.7591679,0,0,2.7591679,-30545.489,-19342.722)\">          <path             d=\"m 14761.801,12397.085 h 1205.268 c 31.166,0 59.658,-7.495 83.83,-21.515 24.206,-14.034 44.849,-35.031 60.279,-61.994 15.498,-27.096 23.165,-55.61 22.996,-83.573 -0.169,-28.045 -8.119,-56.434 -23.853,-83.188 l -1205.284,-2049.89 c -15.348,-26.123 -36.023,-46.614 -60.364,-60.549 -24.02,-13.734 -52.177,-21.079 -82.872,-21.079 -30.694,0 -58.851,7.345 -82.871,21.079 -24.341,13.935 -45.016,34.426 -60.362,60.549 l -1205.283,2049.89 c -15.73,26.754 -23.692,55.143 -23.861,83.188 -0.161,27.963 7.502,56.477 23.003,83.573 15.424,26.963 36.08,47.96 60.282,61.994 24.163,14.02 52.663,21.515 83.817,21.515 z m 1205.268,141.941 h -2410.543 c -56.162,0 -108.824,-14.257 -154.787,-40.92 -45.949,-26.641 -84.467,-65.305 -112.392,-114.119 -27.853,-48.687 -41.612,-101.441 -41.305,-154.542 0.314,-53.033 14.745,-105.639 43.266,-154.145 l 1205.272,-2049.884 c 28.391,-48.2948 66.699,-86.2338 111.935,-112.1188 45.553,-26.056 97.647,-39.941 153.286,-39.941 55.641,0 107.75,13.885 153.289,39.941 45.234,25.885 83.543,63.824 111.933,112.1188 l 1205.268,2049.884 c 28.527,48.506 42.95,101.112 43.269,154.145 0.302,53.101 -13.447,105.855 -41.302,154.542 -27.92,48.814 -66.449,87.478 -112.389,114.119 -45.972,26.663 -98.639,40.92 -154.8,40.92\"             style=\"fill:" + color + ";fill-opacity:1;fill-rule:nonzero;stroke:" + color + ";stroke-width:75;stroke-miterlimit:4;stroke-dasharray:none\"             id=\"path12\"             sodipodi:nodetypes=\"csccccccsccccscsccsccccccsccccccc\" />        </g>      </g>    </g>  </g></svg>";
            return svgCode;
        }

        /// <summary>
        /// Returns SVG text in which the color is used only as a stroke: two straight line
        /// segments, a rounded rectangle and an open path. The rectangles styled with no fill and
        /// no stroke add nothing visible. Width and height are applied the same way as in the other
        /// builders, against the same fixed view box.
        /// </summary>
        private static string SvgImageAddShortcut(string color, int height, int width)
        {
            // The color is concatenated in four places, all inside stroke declarations, so every
            // visible line of the icon changes together.
            string svgCode = "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\"?><!-- Created with Inkscape (http://www.inkscape.org/) --><svg   version=\"1.1\"   id=\"svg2\"   width=\"" + width.ToString() + "\"   height=\"" + height.ToString() + "\"   viewBox=\"0 0 511.99999 511.99999\"   sodipodi:docname=\"Scripty_addShortcut.svg\"   inkscape:version=\"1.1.1 (3bf5ae0d25, 2021-09-20)\"   xmlns:inkscape=\"http://www.inkscape.org/namespaces/inkscape\"   xmlns:sodipodi=\"http://sodipodi.sourceforge.net/DTD/sodipodi-0.dtd\"   xmlns=\"http://www.w3.org/2000/svg\"   xmlns:svg=\"http://www.w3.org/2000/svg\">  <defs     id=\"defs6\" />  <sodipodi:namedview     id=\"namedview4\"     pagecolor=\"#ffffff\"     bordercolor=\"#000000\"     borderopacity=\"0.25\"     inkscape:showpageshadow=\"2\"     inkscape:pageopacity=\"0.0\"     inkscape:pagecheckerboard=\"0\"     inkscape:deskcolor=\"#d1d1d1\"     inkscape:pageshadow=\"2\"     showgrid=\"false\"     fit-margin-top=\"0\"     fit-margin-left=\"0\"     fit-margin-right=\"0\"     fit-margin-bottom=\"0\"     inkscape:zoom=\"0.74474084\"     inkscape:cx=\"27.526354\"     inkscape:cy=\"271.90667\"     inkscape:window-width=\"1920\"     inkscape:window-height=\"1129\"     inkscape:window-x=\"1912\"     inkscape:window-y=\"-8\"     inkscape:window-maximized=\"1\"     inkscape:current-layer=\"g10-6\" />  <g     id=\"g8\"     inkscape:groupmode=\"layer\"     inkscape:label=\"ink_ext_XXXXXX\"     transform=\"matrix(1.3333333,0,0,-1.3333333,-235.46778,2833.209)\">    <g       id=\"g10\"       transform=\"scale(0.1)\">      <rect         style=\"fill:none;stroke:none;stroke-width:158.429;stroke-linejoin:round;paint-order:markers fill stroke\"         id=\"rect854\"         width=\"3840\"         height=\"3840\"         x=\"1751.0084\"         y=\"-21309.068\"         transform=\"scale(1,-1)\" />      <g         id=\"g10-6\"         transform=\"matrix(0.36242811,0,0,0.36242811,-5.2474496,15609.051)\">        <rect           style=\"fill:none;stroke:none;stroke-width:437.132;stroke-linejoin:round;paint-order:markers fill stroke\"           id=\"rect854-6\"           width=\"10595.205\"           height=\"10595.205\"           x=\"4887.1924\"           y=\"-15561.754\"           transform=\"scale(1,-1)\" />        <path           style=\"fill:#ff00ff;stroke:"+color+";stroke-width:455.263;stroke-linecap:round;stroke-linejoin:miter;stroke-miterlimit:4;stroke-dasharray:none;stroke-opacity:1\"           d=\"M 6853.7622,9334.1777 H 11820.265\"           id=\"path1220\"           sodipodi:nodetypes=\"cc\" />        <path           style=\"fill:#ff00ff;stroke:"+color+";stroke-width:455.263;stroke-linecap:round;stroke-linejoin:miter;stroke-miterlimit:4;stroke-dasharray:none;stroke-opacity:1\"           d=\"M 9337.0127,6850.9285 V 11817.43\"           id=\"path1220-0\"           sodipodi:nodetypes=\"cc\" />        <rect           style=\"fill:none;stroke:"+color+";stroke-width:485.59976322;stroke-linecap:round;stroke-linejoin:round;stroke-miterlimit:4;stroke-dasharray:none;paint-order:markers fill stroke\"           id=\"rect2405\"           width=\"7976.3965\"           height=\"8002.0747\"           x=\"5320.6187\"           y=\"-13421.969\"           transform=\"scale(1,-1)\"           ry=\"748.55707\"           rx=\"748.55707\" />        <path           style=\"fill:none;stroke:"+color+";stroke-width:485.6;stroke-linecap:round;stroke-linejoin:round;stroke-miterlimit:4;stroke-dasharray:none;stroke-opacity:1\"           d=\"m 7079.1125,14282.669 -3.1373,116.734 c 57.0831,417.321 275.7055,703.443 760.3201,725.561 l 6353.6447,1.787 c 382.497,20.374 789.465,-144.695 859.697,-679.782 l 10.174,-6616.262 c 2.222,-415.8376 -355.788,-697.9189 -639.79,-700.1286 l -302.519,0.2468\"           id=\"path1651\"           sodipodi:nodetypes=\"cccccccc\" />      </g>    </g>  </g></svg>";
            return svgCode;
        }

        /// <summary>
        /// Returns SVG text made of two filled paths and one thick stroked line, all colored by the
        /// single color argument. This markup is identical to the one from SvgImageImport except
        /// for the transform on the g14-1 group. Here that transform has a negative vertical scale,
        /// which mirrors that group's path upside down.
        /// </summary>
        private static string SvgImageExport(string color, int height, int width)
        {
            // The color appears both in group styles and in each path's own style; the path-level
            // values are the ones that take effect. All of them must therefore change together for
            // the whole icon to switch color.
            string svgCode = "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\"?><!-- Created with Inkscape (http://www.inkscape.org/) --><svg   version=\"1.1\"   id=\"svg2\"   width=\"" + width.ToString() + "\"   height=\"" + height.ToString() + "\"   viewBox=\"0 0 511.99999 511.99999\"   sodipodi:docname=\"Scripty_export.svg\"   inkscape:version=\"1.1.1 (3bf5ae0d25, 2021-09-20)\"   xmlns:inkscape=\"http://www.inkscape.org/namespaces/inkscape\"   xmlns:sodipodi=\"http://sodipodi.sourceforge.net/DTD/sodipodi-0.dtd\"   xmlns=\"http://www.w3.org/2000/svg\"   xmlns:svg=\"http://www.w3.org/2000/svg\">  <defs     id=\"defs6\" />  <sodipodi:namedview     id=\"namedview4\"     pagecolor=\"#ffffff\"     bordercolor=\"#000000\"     borderopacity=\"0.25\"     inkscape:showpageshadow=\"2\"     inkscape:pageopacity=\"0.0\"     inkscape:pagecheckerboard=\"0\"     inkscape:deskcolor=\"#d1d1d1\"     inkscape:pageshadow=\"2\"     showgrid=\"false\"     fit-margin-top=\"0\"     fit-margin-left=\"0\"     fit-margin-right=\"0\"     fit-margin-bottom=\"0\"     inkscape:zoom=\"0.35355339\"     inkscape:cx=\"97.580736\"     inkscape:cy=\"12.727922\"     inkscape:window-width=\"1920\"     inkscape:window-height=\"1111\"     inkscape:window-x=\"-9\"     inkscape:window-y=\"-9\"     inkscape:window-maximized=\"1\"     inkscape:current-layer=\"g12-6\" />  <g     id=\"g8\"     inkscape:groupmode=\"layer\"     inkscape:label=\"ink_ext_XXXXXX\"     transform=\"matrix(1.3333333,0,0,-1.3333333,-235.46778,2833.209)\">    <g       id=\"g10\"       transform=\"scale(0.1)\">      <g         id=\"g10-6\"         transform=\"matrix(0.36242811,0,0,0.36242811,-5.2474496,15609.051)\">        <g           transform=\"matrix(3.1072093,0,0,3.1072093,-23609.928,-35290.936)\"           id=\"g260\"           style=\"stroke:"+color+";stroke-width:33.2996;stroke-miterlimit:4;stroke-dasharray:none\">          <g             transform=\"matrix(0.94488904,0,0,0.94488904,8518.9408,12075.194)\"             id=\"g10-9\">            <g               transform=\"matrix(0.1,0,0,0.1,0,549.77208)\"               id=\"g12-6\">              <g                 transform=\"matrix(2.09904,0,0,-2.09904,0,41160.288)\"                 id=\"g14-1\"                 style=\"fill:"+color+";stroke-width:0;stroke-miterlimit:4;stroke-dasharray:none\">                <path                   id=\"path16-6\"                   style=\"fill:"+color+";fill-opacity:1;fill-rule:nonzero;stroke:none;stroke-width:0;stroke-miterlimit:4;stroke-dasharray:none\"                   d=\"m 8981.55,8932.1705 2897.85,-2898.13 2897.8,2898.13 h -922.5 c -240.6,0 -435.8,194.95 -435.8,435.87 V 14427.143 H 10340.3 V 9368.0405 c 0,-240.92 -195.3,-435.87 -436.04,-435.87 z m 2897.85,-3950.33 c -115.6,0 -226.4,45.93 -308.3,127.68 l -3950.08,3950.33 c -124.77,124.68 -162.03,312.1 -94.57,474.89 67.56,163.07 226.44,269.17 402.76,269.17 h 1539.08 v 5059.1325 c 0,240.8 195.24,435.8 435.97,435.8 h 3950.44 c 240.7,0 435.9,-195 435.9,-435.8 V 9803.9105 h 1539.1 c 176.5,0 335.1,-106.1 403,-269.17 67.3,-162.79 30,-350.21 -94.9,-474.89 l -3950.2,-3950.33 c -81.7,-81.75 -192.5,-127.68 -308.2,-127.68\"                   sodipodi:nodetypes=\"cccssccsscccccscsssscscccc\" />              </g>              <g                 transform=\"matrix(2.62194,0,0,2.62194,0,845.8032)\"                 id=\"g18-4\"                 style=\"fill:"+color+";stroke-width:0;stroke-miterlimit:4;stroke-dasharray:none\">                <path                   id=\"path20-4\"                   style=\"fill:"+color+";fill-opacity:1;fill-rule:nonzero;stroke:none;stroke-width:0;stroke-miterlimit:4;stroke-dasharray:none\"                   d=\"m 13257.2,6189.2 h -1922.693 v 697.84 H 13257.2 c 1293,0 2344.7,1051.97 2344.7,2344.95 0,1239.81 -969.2,2267.81 -2206.9,2340.41 l -328.4,19.2 v 329.2 c 0,1210.5 -980.6,2191.3 -2186.3,2191.3 -853.2,0 -1634.16,-501.8 -1989.44,-1278.3 l -233.87,-511.2 -354.39,436.5 c -252.53,311.1 -626.91,489.5 -1027.29,489.5 -729.39,0 -1322.84,-593.5 -1322.84,-1323 v -323.2 l -322.13,-32.4 c -1214.18,-93.1 -2165.32,-1120.1 -2165.32,-2338.01 0,-1292.98 1051.75,-2344.95 2344.73,-2344.95 H 7709.7934 V 6189.2 H 5809.75 c -1677.84,0 -3042.79,1364.87 -3042.79,3042.79 0,1479.51 1081.68,2741.71 2512.42,2996.11 151.98,978.4 989.15,1718.3 1995.93,1718.3 444.86,0 868.78,-144 1215.32,-405.3 531.02,783.1 1425.28,1268.8 2389.67,1268.8 1486,0 2713.1,-1129.4 2867.7,-2575.1 1453.8,-236.5 2552,-1500 2552,-3002.81 0,-1677.92 -1365.1,-3042.79 -3042.8,-3042.79\"                   sodipodi:nodetypes=\"cccssccsscccssccssccsscscscsc\" />              </g>              <path                 style=\"fill:none;stroke:"+color+";stroke-width:1691.61;stroke-linecap:round;stroke-linejoin:miter;stroke-miterlimit:4;stroke-dasharray:none;stroke-opacity:1\"                 d=\"M 13827.074,5094.4166 H 36056.001\"                 id=\"path882\"                 sodipodi:nodetypes=\"cc\" />            </g>          </g>        </g>      </g>    </g>  </g></svg>";
            return svgCode;
        }

        /// <summary>
        /// Returns the same SVG structure as SvgImageExport, but with a positive vertical scale and
        /// a different vertical offset on the g14-1 group. As a result, that group's path is drawn
        /// unflipped and shifted compared with the export icon.
        /// </summary>
        private static string SvgImageImport(string color, int height, int width)
        {
            // Width, height and color are inserted exactly as in the export builder, so both icons
            // render at the same size and in the same colors for the same arguments.
            string svgCode = "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\"?><!-- Created with Inkscape (http://www.inkscape.org/) --><svg   version=\"1.1\"   id=\"svg2\"   width=\"" + width.ToString() + "\"   height=\"" + height.ToString() + "\"   viewBox=\"0 0 511.99999 511.99999\"   sodipodi:docname=\"Scripty_import.svg\"   inkscape:version=\"1.1.1 (3bf5ae0d25, 2021-09-20)\"   xmlns:inkscape=\"http://www.inkscape.org/namespaces/inkscape\"   xmlns:sodipodi=\"http://sodipodi.sourceforge.net/DTD/sodipodi-0.dtd\"   xmlns=\"http://www.w3.org/2000/svg\"   xmlns:svg=\"http://www.w3.org/2000/svg\">  <defs     id=\"defs6\" />  <sodipodi:namedview     id=\"namedview4\"     pagecolor=\"#ffffff\"     bordercolor=\"#000000\"     borderopacity=\"0.25\"     inkscape:showpageshadow=\"2\"     inkscape:pageopacity=\"0.0\"     inkscape:pagecheckerboard=\"0\"     inkscape:deskcolor=\"#d1d1d1\"     inkscape:pageshadow=\"2\"     showgrid=\"false\"     fit-margin-top=\"0\"     fit-margin-left=\"0\"     fit-margin-right=\"0\"     fit-margin-bottom=\"0\"     inkscape:zoom=\"0.5\"     inkscape:cx=\"143\"     inkscape:cy=\"327\"     inkscape:window-width=\"1920\"     inkscape:window-height=\"1111\"     inkscape:window-x=\"-9\"     inkscape:window-y=\"-9\"     inkscape:window-maximized=\"1\"     inkscape:current-layer=\"g12-6\" />  <g     id=\"g8\"     inkscape:groupmode=\"layer\"     inkscape:label=\"ink_ext_XXXXXX\"     transform=\"matrix(1.3333333,0,0,-1.3333333,-235.46778,2833.209)\">    <g       id=\"g10\"       transform=\"scale(0.1)\">      <g         id=\"g10-6\"         transform=\"matrix(0.36242811,0,0,0.36242811,-5.2474496,15609.051)\">        <g           transform=\"matrix(3.1072093,0,0,3.1072093,-23609.928,-35290.936)\"           id=\"g260\"           style=\"stroke:"+color+";stroke-width:33.2996;stroke-miterlimit:4;stroke-dasharray:none\">          <g             transform=\"matrix(0.94488904,0,0,0.94488904,8518.9408,12075.194)\"             id=\"g10-9\">            <g               transform=\"matrix(0.1,0,0,0.1,0,549.77208)\"               id=\"g12-6\">              <g                 transform=\"matrix(2.09904,0,0,2.09904,0,-5215.7869)\"                 id=\"g14-1\"                 style=\"fill:"+color+";stroke-width:0;stroke-miterlimit:4;stroke-dasharray:none\">                <path                   id=\"path16-6\"                   style=\"fill:"+color+";fill-opacity:1;fill-rule:nonzero;stroke:none;stroke-width:0;stroke-miterlimit:4;stroke-dasharray:none\"                   d=\"m 8981.55,8932.1705 2897.85,-2898.13 2897.8,2898.13 h -922.5 c -240.6,0 -435.8,194.95 -435.8,435.87 V 14427.143 H 10340.3 V 9368.0405 c 0,-240.92 -195.3,-435.87 -436.04,-435.87 z m 2897.85,-3950.33 c -115.6,0 -226.4,45.93 -308.3,127.68 l -3950.08,3950.33 c -124.77,124.68 -162.03,312.1 -94.57,474.89 67.56,163.07 226.44,269.17 402.76,269.17 h 1539.08 v 5059.1325 c 0,240.8 195.24,435.8 435.97,435.8 h 3950.44 c 240.7,0 435.9,-195 435.9,-435.8 V 9803.9105 h 1539.1 c 176.5,0 335.1,-106.1 403,-269.17 67.3,-162.79 30,-350.21 -94.9,-474.89 l -3950.2,-3950.33 c -81.7,-81.75 -192.5,-127.68 -308.2,-127.68\"                   sodipodi:nodetypes=\"cccssccsscccccscsssscscccc\" />              </g>              <g                 transform=\"matrix(2.62194,0,0,2.62194,0,845.8032)\"                 id=\"g18-4\"                 style=\"fill:"+color+";stroke-width:0;stroke-miterlimit:4;stroke-dasharray:none\">                <path                   id=\"path20-4\"                   style=\"fill:"+color+";fill-opacity:1;fill-rule:nonzero;stroke:none;stroke-width:0;stroke-miterlimit:4;stroke-dasharray:none\"                   d=\"m 13257.2,6189.2 h -1922.693 v 697.84 H 13257.2 c 1293,0 2344.7,1051.97 2344.7,2344.95 0,1239.81 -969.2,2267.81 -2206.9,2340.41 l -328.4,19.2 v 329.2 c 0,1210.5 -980.6,2191.3 -2186.3,2191.3 -853.2,0 -1634.16,-501.8 -1989.44,-1278.3 l -233.87,-511.2 -354.39,436.5 c -252.53,311.1 -626.91,489.5 -1027.29,489.5 -729.39,0 -1322.84,-593.5 -1322.84,-1323 v -323.2 l -322.13,-32.4 c -1214.18,-93.1 -2165.32,-1120.1 -2165.32,-2338.01 0,-1292.98 1051.75,-2344.95 2344.73,-2344.95 H 7709.7934 V 6189.2 H 5809.75 c -1677.84,0 -3042.79,1364.87 -3042.79,3042.79 0,1479.51 1081.68,2741.71 2512.42,2996.11 151.98,978.4 989.15,1718.3 1995.93,1718.3 444.86,0 868.78,-144 1215.32,-405.3 531.02,783.1 1425.28,1268.8 2389.67,1268.8 1486,0 2713.1,-1129.4 2867.7,-2575.1 1453.8,-236.5 2552,-1500 2552,-3002.81 0,-1677.92 -1365.1,-3042.79 -3042.8,-3042.79\"                   sodipodi:nodetypes=\"cccssccsscccssccssccsscscscsc\" />              </g>              <path                 style=\"fill:none;stroke:"+color+";stroke-width:1691.61;stroke-linecap:round;stroke-linejoin:miter;stroke-miterlimit:4;stroke-dasharray:none;stroke-opacity:1\"                 d=\"M 13827.074,5094.4166 H 36056.001\"                 id=\"path882\"                 sodipodi:nodetypes=\"cc\" />            </g>          </g>        </g>      </g>    </g>  </g></svg>";
            return svgCode;
        }

        /// <summary>
        /// Renders every dashboard icon bitmap from SVG text at 512 by 512 pixels and assigns it to
        /// its static member, replacing any bitmap stored there before. For each icon, the SVG text
        /// is parsed into an SvgDocument and then drawn, which yields a bitmap at the document's
        /// width and height. The call must happen after the Style colors hold their intended
        /// values.
        /// </summary>
        private static void buildSvgImagesFromColorConfig()
        {
            // Three variants of the same image differ only in color: highlight for the normal
            // state, disabled text color for the disabled state, and output error color for the
            // deleted state.
            SvgRocket = SvgDocument.FromSvg<SvgDocument>(SvgImageRocket(Style.mainHighlightColor,512,512)).Draw();
            SvgRocketDisabled = SvgDocument.FromSvg<SvgDocument>(SvgImageRocket(Style.mainTextDisabledColor,512,512)).Draw();
            SvgRocketDeleted = SvgDocument.FromSvg<SvgDocument>(SvgImageRocket(Style.outputErrorColor, 512, 512)).Draw();
            // Most icons use the main highlight color. Whenever Style.mainHighlightColor changes,
            // this method must run again for those icons to follow.
            SvgAddNewTask = SvgDocument.FromSvg<SvgDocument>(SvgImageAdd(Style.mainHighlightColor, 512, 512)).Draw();
            SvgDeleteParameter = SvgDocument.FromSvg<SvgDocument>(SvgImageDelete(Style.mainHighlightColor, 512, 512)).Draw();
            SvgCreateEverthing = SvgDocument.FromSvg<SvgDocument>(SvgImageMagic(Style.mainHighlightColor, 512, 512)).Draw();
            SvgEditScriptyCode = SvgDocument.FromSvg<SvgDocument>(SvgImageCode(Style.mainHighlightColor, 512, 512)).Draw();
            SvgKillRunningTask = SvgDocument.FromSvg<SvgDocument>(SvgImageKill(Style.mainHighlightColor, 512, 512)).Draw();
            SvgExtraOptions = SvgDocument.FromSvg<SvgDocument>(SvgImageExtra(Style.mainHighlightColor, 512, 512)).Draw();
            SvgTaskInfo = SvgDocument.FromSvg<SvgDocument>(SvgImageInfo(Style.mainHighlightColor, 512, 512)).Draw();
            SvgClearTaskHistory = SvgDocument.FromSvg<SvgDocument>(SvgImageClean(Style.mainHighlightColor, 512, 512)).Draw();
            SvgEditTask = SvgDocument.FromSvg<SvgDocument>(SvgImageEdit(Style.mainHighlightColor, 512, 512)).Draw();
            SvgSortTasks = SvgDocument.FromSvg<SvgDocument>(SvgImageSort(Style.mainHighlightColor, 512, 512)).Draw();
            SvgCloneTask = SvgDocument.FromSvg<SvgDocument>(SvgImageClone(Style.mainHighlightColor, 512, 512)).Draw();
            SvgDeleteTask = SvgDocument.FromSvg<SvgDocument>(SvgImageDeleteTask(Style.mainHighlightColor, 512, 512)).Draw();
            SvgMultiRocket = SvgDocument.FromSvg<SvgDocument>(SvgImageMultiRocket(Style.mainHighlightColor, 512, 512)).Draw();
            SvgAddTasks = SvgDocument.FromSvg<SvgDocument>(SvgImageAddTasks(Style.mainHighlightColor, 512, 512)).Draw();
            SvgAddFollowedBys = SvgDocument.FromSvg<SvgDocument>(SvgImageAddFollowedBys(Style.mainHighlightColor, 512, 512)).Draw();
            SvgAddKeys = SvgDocument.FromSvg<SvgDocument>(SvgImageAddKeys(Style.mainHighlightColor, 512, 512)).Draw();
            // The two arrows use different colors: up takes the third output text color and down
            // takes the second. Each also has a variant drawn in the disabled text color.
            SvgArrowUp = SvgDocument.FromSvg<SvgDocument>(SvgImageArrowUp(Style.outputTextThirdColor, 512, 512)).Draw();
            SvgArrowUpDisabled = SvgDocument.FromSvg<SvgDocument>(SvgImageArrowUp(Style.mainTextDisabledColor, 512, 512)).Draw();
            SvgArrowDown = SvgDocument.FromSvg<SvgDocument>(SvgImageArrowDown(Style.outputTextSecondColor, 512, 512)).Draw();
            SvgArrowDownDisabled = SvgDocument.FromSvg<SvgDocument>(SvgImageArrowDown(Style.mainTextDisabledColor, 512, 512)).Draw();
            // Some builders feed several members. SvgImageAddShortcut produces both
            // SvgAddNewShortcut and SvgAddNewItem, and SvgImageDeleteTask produces SvgDeleteTask,
            // SvgDeleteShortcut and SvgDeleteItem. Each member still gets its own rendered bitmap,
            // not a shared one.
            SvgAddNewShortcut = SvgDocument.FromSvg<SvgDocument>(SvgImageAddShortcut(Style.mainHighlightColor, 512, 512)).Draw();
            SvgDeleteShortcut = SvgDocument.FromSvg<SvgDocument>(SvgImageDeleteTask(Style.mainHighlightColor, 512, 512)).Draw();
            SvgDeleteShortcutItem = SvgDocument.FromSvg<SvgDocument>(SvgImageDelete(Style.mainHighlightColor, 512, 512)).Draw();
            SvgAddNewItem = SvgDocument.FromSvg<SvgDocument>(SvgImageAddShortcut(Style.mainHighlightColor, 512, 512)).Draw();
            SvgEditItem = SvgDocument.FromSvg<SvgDocument>(SvgImageEdit(Style.mainHighlightColor, 512, 512)).Draw();
            SvgDeleteItem = SvgDocument.FromSvg<SvgDocument>(SvgImageDeleteTask(Style.mainHighlightColor, 512, 512)).Draw();
            SvgDeactivateItem = SvgDocument.FromSvg<SvgDocument>(SvgImageDeactivate(Style.mainHighlightColor, 512, 512)).Draw();
            SvgReactivateItem = SvgDocument.FromSvg<SvgDocument>(SvgImageReactivate(Style.mainHighlightColor, 512, 512)).Draw();
            // Import and export come from nearly identical markup and differ only by the flipped
            // group, so their bitmaps look like mirrored forms of one another.
            SvgImportItem = SvgDocument.FromSvg<SvgDocument>(SvgImageImport(Style.mainHighlightColor, 512, 512)).Draw();
            SvgExportItem = SvgDocument.FromSvg<SvgDocument>(SvgImageExport(Style.mainHighlightColor, 512, 512)).Draw();
            // The disabled item variants reuse the same builders with the disabled text color, so
            // every enabled/disabled pair has the same size and shape.
            SvgDeleteDisabledItem = SvgDocument.FromSvg<SvgDocument>(SvgImageDeleteTask(Style.mainTextDisabledColor, 512, 512)).Draw();
            SvgDeactivateDisabledItem = SvgDocument.FromSvg<SvgDocument>(SvgImageDeactivate(Style.mainTextDisabledColor, 512, 512)).Draw();
            SvgReactivateDisabledItem = SvgDocument.FromSvg<SvgDocument>(SvgImageReactivate(Style.mainTextDisabledColor, 512, 512)).Draw();
            SvgImportDisabledItem = SvgDocument.FromSvg<SvgDocument>(SvgImageImport(Style.mainTextDisabledColor, 512, 512)).Draw();
            SvgExportDisabledItem = SvgDocument.FromSvg<SvgDocument>(SvgImageExport(Style.mainTextDisabledColor, 512, 512)).Draw();
        }

        private void PercentageIndicator(int ToDo, int Done, string LabelName)
        {
            var progressInPercent = (int)Math.Round((double)(100D / ToDo * Done), MidpointRounding.AwayFromZero);
            if (ToDo == Done)
            {
                progressInPercent = 100;
            }
            // Controls.Find with true searches nested child controls as well. If no control has
            // that name, nothing is written and no error is raised. If several share the name,
            // only the first match found is updated.
            if(Controls.Find(LabelName, true).Length != 0)
                Controls.Find(LabelName, true)[0].Text = " " + progressInPercent.ToString() + "% " + Placeholder_appShutDownCurtain;
        }

    }
}
