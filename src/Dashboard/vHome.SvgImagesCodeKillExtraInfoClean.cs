/*
 * Builds SVG markup for five small outline icons, each drawn in one color and at one pixel size
 * chosen by the caller. The five static methods follow one pattern: an XML declaration, an svg
 * root whose width and height come from the arguments while its viewBox stays fixed at about 512
 * by 512, editor metadata (the sodipodi:namedview element and prefixed attributes) that adds no
 * shapes, and then nested groups whose transforms map large internal coordinates into that
 * viewBox. Only the color and the two sizes vary; every coordinate is literal. The methods keep no
 * state and do not call one another, so they can be called in any order.
 */
using System.Windows.Forms;

namespace Scripty.Dashboard
{
    public partial class vHome : Form
    {
        /// <summary>
        /// Returns an icon of a rounded frame with a bar across its top, three filled dots in that
        /// bar, and an angle-bracket pair with a slash between them. The height parameter comes
        /// before width, but the markup writes width first, so positional callers must pass (color,
        /// height, width). The color is spliced verbatim into several style attributes, so it must
        /// be a plain CSS color such as "#3399ff" or "white"; a quote or semicolon in it would
        /// change the surrounding markup. Sizes are not checked, so zero or negative values are
        /// written as they are.
        /// </summary>
        private static string SvgImageCode(string color, int height, int width)
        {
            // With width 32 and height 32 the root gets width="32" height="32", while the viewBox
            // stays 0 0 511.99999 511.99999, so each viewBox unit is drawn at about 32/512 =
            // 0.0625 pixels. If width and height differ, the drawing keeps its aspect ratio,
            // because no preserveAspectRatio is set and SVG then defaults to xMidYMid meet. The
            // rect854 square has fill and stroke set to none, so it paints nothing. The slash path
            // has a fixed #ff00ff fill, but a two-point path encloses no area, so only its stroke
            // in the chosen color shows. The three ellipses are the only shapes here that are
            // filled with the color.
            return "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\"?>"
            + "<!-- Created with Inkscape (http://www.inkscape.org/) -->"
            + "<svg   "
            + "version=\"1.1\"   "
            + "id=\"svg2\"   "
            + "width=\"" + (width).ToString() + "\"   "
            + "height=\"" + (height).ToString() + "\"   "
            + "viewBox=\"0 0 511.99999 511.99999\"   "
            + "sodipodi:docname=\"Scripty_code.svg\"   "
            + "inkscape:version=\"1.1.1 (3bf5ae0d25, 2021-09-20)\"   "
            + "xmlns:inkscape=\"http://www.inkscape.org/namespaces/inkscape\"   "
            + "xmlns:sodipodi=\"http://sodipodi.sourceforge.net/DTD/sodipodi-0.dtd\"   "
            + "xmlns=\"http://www.w3.org/2000/svg\"   "
            + "xmlns:svg=\"http://www.w3.org/2000/svg\">  "
            + "<defs     "
            + "id=\"defs6\" />  "
            + "<sodipodi:namedview     "
            + "id=\"namedview4\"     "
            + "pagecolor=\"#ffffff\"     "
            + "bordercolor=\"#000000\"     "
            + "borderopacity=\"0.25\"     "
            + "inkscape:showpageshadow=\"2\"     "
            + "inkscape:pageopacity=\"0.0\"     "
            + "inkscape:pagecheckerboard=\"0\"     "
            + "inkscape:deskcolor=\"#d1d1d1\"     "
            + "inkscape:pageshadow=\"2\"     "
            + "showgrid=\"false\"     "
            + "fit-margin-top=\"0\"     "
            + "fit-margin-left=\"0\"     "
            + "fit-margin-right=\"0\"     "
            + "fit-margin-bottom=\"0\"     "
            + "inkscape:zoom=\"0.37237042\"     "
            + "inkscape:cx=\"-275.26354\"     "
            + "inkscape:cy=\"535.75684\"     "
            + "inkscape:window-width=\"1920\"     "
            + "inkscape:window-height=\"1111\"     "
            + "inkscape:window-x=\"-9\"     "
            + "inkscape:window-y=\"-9\"     "
            + "inkscape:window-maximized=\"1\"     "
            + "inkscape:current-layer=\"g10-6\" />  "
            + "<g     "
            + "id=\"g8\"     "
            + "inkscape:groupmode=\"layer\"     "
            + "inkscape:label=\"ink_ext_XXXXXX\"     "
            + "transform=\"matrix(1.3333333,0,0,-1.3333333,-235.46778,2833.209)\">    "
            + "<g       "
            + "id=\"g10\"       "
            + "transform=\"scale(0.1)\">      "
            + "<rect         "
            + "style=\"fill:none;stroke:none;stroke-width:158.429;stroke-linejoin:round;paint-order:markers fill stroke\"         "
            + "id=\"rect854\"         "
            + "width=\"3840\"         "
            + "height=\"3840\"         "
            + "x=\"1751.0084\"         "
            + "y=\"-21309.068\"         "
            + "transform=\"scale(1,-1)\" />      "
            + "<g         "
            + "id=\"g10-6\"         transform=\"matrix(0.36242811,0,0,0.36242811,-5.2474496,15609.051)\">        "
            + "<path           "
            + "style=\"fill:none;stroke:" + color
            + ";stroke-width:455.263;stroke-linecap:round;stroke-linejoin:round;stroke-miterlimit:4;stroke-dasharray:none;stroke-opacity:1\"           d=\"m 11342.341,10565.599 1228.002,-928.3722 -1208.354,-908.7219\"           id=\"path3592-9\"           sodipodi:nodetypes=\"ccc\" />        "
            + "<path           "
            + "style=\"fill:none;stroke:" + color
            + ";stroke-width:455.263;stroke-linecap:round;stroke-linejoin:round;stroke-miterlimit:4;stroke-dasharray:none;stroke-opacity:1\"           d=\"M 9011.1892,10564.784 7783.1868,9636.4115 8991.5412,8727.6896\"           id=\"path3592\"           sodipodi:nodetypes=\"ccc\" />        "
            + "<path           "
            + "style=\"fill:#ff00ff;stroke:" + color
            + ";stroke-width:455.263;stroke-linecap:round;stroke-linejoin:miter;stroke-miterlimit:4;stroke-dasharray:none;stroke-opacity:1\"           d=\"M 10626.537,11271.531 9745.1376,8026.2002\"           id=\"path1220-0\"           sodipodi:nodetypes=\"cc\" />        "
            + "<rect           "
            + "style=\"fill:none;stroke:" + color
            + ";stroke-width:485.605;stroke-linecap:round;stroke-linejoin:round;stroke-miterlimit:4;stroke-dasharray:none;paint-order:markers fill stroke\"           id=\"rect2405\"           width=\"9830.0918\"           height=\"9861.7373\"           x=\"5275.8779\"           y=\"-15175.25\"           transform=\"scale(1,-1)\"           ry=\"922.5199\"           rx=\"922.5199\" />        "
            + "<path           "
            + "style=\"fill:none;stroke:" + color
            + ";stroke-width:475.085;stroke-linecap:butt;stroke-linejoin:miter;stroke-miterlimit:4;stroke-dasharray:none;stroke-opacity:1\"           d=\"M 5482.3818,13174.487 H 15021.916\"           id=\"path2740\" />        "
            + "<ellipse           "
            + "style=\"fill:" + color
            + ";stroke:none;stroke-width:178.941;stroke-linecap:round;stroke-linejoin:round;stroke-miterlimit:4;stroke-dasharray:none;paint-order:markers fill stroke\"           id=\"path2939\"           cx=\"13846.627\"           cy=\"-14163.418\"           transform=\"scale(1,-1)\"           rx=\"223.086\"           ry=\"252.93559\" />        "
            + "<ellipse           "
            + "style=\"fill:" + color
            + ";stroke:none;stroke-width:178.941;stroke-linecap:round;stroke-linejoin:round;stroke-miterlimit:4;stroke-dasharray:none;paint-order:markers fill stroke\"           id=\"path2939-0\"           cx=\"12941.026\"           cy=\"-14163.418\"           transform=\"scale(1,-1)\"           rx=\"223.086\"           ry=\"252.93559\" />        "
            + "<ellipse           "
            + "style=\"fill:" + color
            + ";stroke:none;stroke-width:178.941;stroke-linecap:round;stroke-linejoin:round;stroke-miterlimit:4;stroke-dasharray:none;paint-order:markers fill stroke\"           id=\"path2939-6\"           cx=\"12044.099\"           cy=\"-14163.418\"           transform=\"scale(1,-1)\"           rx=\"223.086\"           ry=\"252.93559\" />      "
            + "</g>    "
            + "</g>  "
            + "</g></svg>";
        }


        /// <summary>
        /// Returns an icon of a large circular outline holding two X marks, each made from a pair
        /// of crossing diagonals, with a horizontal line below them and two curved strokes further
        /// down. The first curve starts at that line. Every shape is stroked with the chosen color
        /// at width 455.263 and none is filled, so the color must again be a plain CSS color with
        /// no quote or semicolon. As in the other methods, height comes before width in the
        /// parameter list, and neither value is range-checked before it is written into the root
        /// element.
        /// </summary>
        private static string SvgImageKill(string color, int height, int width)
        {
            // The groups form a transform chain. g8 scales by 1.3333333 and flips y, because its
            // fourth matrix entry is negative. g10 scales by 0.1, and g10-6 scales by 0.36242811.
            // One inner unit is therefore about 1.3333333 × 0.1 × 0.36242811 ≈ 0.0483 viewBox
            // units, so the circle's radius of 4833.418 becomes roughly 233.6 of the 512. Because
            // of the flip, larger inner y values draw higher on screen. Shapes carrying
            // scale(1,-1) store y negated, so cy -10221.67 ends up at 10221.67. The long runs of
            // spaces between attributes are XML whitespace and do not affect the image.
            return "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\"?>"
            + "<!-- Created with Inkscape (http://www.inkscape.org/) -->"
            + "<svg   "
            + "version=\"1.1\"   "
            + "id=\"svg2\"   "
            + "width=\"" + (width).ToString() + "\"   "
            + "height=\"" + (height).ToString() + "\"   "
            + "viewBox=\"0 0 511.99999 511.99999\"   "
            + "sodipodi:docname=\"Scripty_kill.svg\"   "
            + "inkscape:version=\"1.1.1 (3bf5ae0d25, 2021-09-20)\"   "
            + "xmlns:inkscape=\"http://www.inkscape.org/namespaces/inkscape\"   "
            + "xmlns:sodipodi=\"http://sodipodi.sourceforge.net/DTD/sodipodi-0.dtd\"   "
            + "xmlns=\"http://www.w3.org/2000/svg\"   "
            + "xmlns:svg=\"http://www.w3.org/2000/svg\">  "
            + "<defs     "
            + "id=\"defs6\" />  "
            + "<sodipodi:namedview     "
            + "id=\"namedview4\"     "
            + "pagecolor=\"#ffffff\"     "
            + "bordercolor=\"#000000\"     "
            + "borderopacity=\"0.25\"     "
            + "inkscape:showpageshadow=\"2\"     "
            + "inkscape:pageopacity=\"0.0\"     "
            + "inkscape:pagecheckerboard=\"0\"     "
            + "inkscape:deskcolor=\"#d1d1d1\"     "
            + "inkscape:pageshadow=\"2\"     "
            + "showgrid=\"false\"     "
            + "fit-margin-top=\"0\"     "
            + "fit-margin-left=\"0\"     "
            + "fit-margin-right=\"0\"     "
            + "fit-margin-bottom=\"0\"     "
            + "inkscape:zoom=\"0.37237042\"     "
            + "inkscape:cx=\"-288.69103\"     "
            + "inkscape:cy=\"-388.05445\"     "
            + "inkscape:window-width=\"1920\"     "
            + "inkscape:window-height=\"1129\"     "
            + "inkscape:window-x=\"-8\"     "
            + "inkscape:window-y=\"-7\"     "
            + "inkscape:window-maximized=\"1\"     "
            + "inkscape:current-layer=\"g10-6\" />  "
            + "<g     "
            + "id=\"g8\"     "
            + "inkscape:groupmode=\"layer\"     "
            + "inkscape:label=\"ink_ext_XXXXXX\"     "
            + "transform=\"matrix(1.3333333,0,0,-1.3333333,-235.46778,2833.209)\">    "
            + "<g       "
            + "id=\"g10\"       "
            + "transform=\"scale(0.1)\">      "
            + "<rect         "
            + "style=\"fill:none;stroke:none;stroke-width:158.429;stroke-linejoin:round;paint-order:markers fill stroke\"         "
            + "id=\"rect854\"         "
            + "width=\"3840\"         "
            + "height=\"3840\"         "
            + "x=\"1766.0084\"         "
            + "y=\"-21249.068\"         "
            + "transform=\"scale(1,-1)\" />      "
            + "<g         "
            + "id=\"g10-6\"         "
            + "transform=\"matrix(0.36242811,0,0,0.36242811,-5.2474496,15609.051)\">        "
            + "<circle           "
            + "style=\"fill:none;stroke:" + color 
            + ";stroke-width:455.263;stroke-linecap:round;stroke-linejoin:round;paint-order:markers fill stroke\"           id=\"path854\"           cx=\"10223.091\"           cy=\"-10221.67\"           r=\"4833.418\"           transform=\"scale(1,-1)\" />        "
            + "<path           "
            + "style=\"fill:none;stroke:" + color 
            + ";stroke-width:455.263;stroke-linecap:round;stroke-linejoin:miter;stroke-miterlimit:4;stroke-dasharray:none;stroke-opacity:1\"           d=\"m 11412.533,12023.121 827.75,-827.751\"           id=\"path1906-9\"           sodipodi:nodetypes=\"cc\" />        "
            + "<path           "
            + "style=\"fill:none;stroke:" + color 
            + ";stroke-width:455.263;stroke-linecap:round;stroke-linejoin:miter;stroke-miterlimit:4;stroke-dasharray:none;stroke-opacity:1\"           d=\"m 12233.48,12023.121 -827.75,-827.751\"           id=\"path1906-9-5-9\"           sodipodi:nodetypes=\"cc\" />        "
            + "<path           "
            + "style=\"fill:none;stroke:" + color 
            + ";stroke-width:455.263;stroke-linecap:round;stroke-linejoin:miter;stroke-miterlimit:4;stroke-dasharray:none;stroke-opacity:1\"           d=\"m 8163.608,12023.121 827.75,-827.751\"           id=\"path1906-9-7\"           sodipodi:nodetypes=\"cc\" />        "
            + "<path           "
            + "style=\"fill:none;stroke:" + color 
            + ";stroke-width:455.263;stroke-linecap:round;stroke-linejoin:miter;stroke-miterlimit:4;stroke-dasharray:none;stroke-opacity:1\"           d=\"m 8984.555,12023.121 -827.75,-827.751\"           id=\"path1906-9-5-9-0\"           sodipodi:nodetypes=\"cc\" />        "
            + "<path           "
            + "style=\"fill:none;stroke:" + color 
            + ";stroke-width:455.263;stroke-linecap:round;stroke-linejoin:miter;stroke-miterlimit:4;stroke-dasharray:none;stroke-opacity:1\"           d=\"M 7170.5476,9001.4 H 13104.256\"           id=\"path2832\"           sodipodi:nodetypes=\"cc\" />        "
            + "<path           "
            + "style=\"fill:none;stroke:" + color 
            + ";stroke-width:455.263;stroke-linecap:butt;stroke-linejoin:miter;stroke-miterlimit:4;stroke-dasharray:none;stroke-opacity:1\"           d=\"m 11973.766,9009.8307 c 250.716,-306.0248 382.144,-608.8295 478.5,-878.407 66.073,-213.4512 -184.613,-407.5458 -408.455,-541.2237 -237.447,-157.9757 -820.295,-432.0821 -1081.337,80.6269 -338.382,669.2966 -732.955,1115.8219 -1136.4458,1313.8056\"           id=\"path2980\"           sodipodi:nodetypes=\"ccccc\" />        "
            + "<path           "
            + "style=\"fill:none;stroke:" + color 
            + ";stroke-width:455.263;stroke-linecap:round;stroke-linejoin:miter;stroke-miterlimit:4;stroke-dasharray:none;stroke-opacity:1\"           d=\"m 11844.109,7631.8798 c -21.598,260.7673 -129.297,433.3087 -307.241,642.8581\"           id=\"path4973\"           sodipodi:nodetypes=\"cc\" />      "
            + "</g>    "
            + "</g>  "
            + "</g></svg>";

        }


        /// <summary>
        /// Returns an icon of three hollow rings of radius 518.35663 placed in a row at one height.
        /// Their centers have x values of 7164.5186, 10185.808 and 13207.097. That gives a spacing
        /// of about 3021.29 on each side, so the middle ring sits exactly halfway between the outer
        /// two. Each circle carries scale(1,-1), so cy -10263.139 resolves to 10263.139 before the
        /// outer flip. Unlike the kill and info icons, this one has no large enclosing circle. The
        /// parameter order (color, height, width) and the verbatim color splicing follow the same
        /// rules as the other methods.
        /// </summary>
        private static string SvgImageExtra(string color, int height, int width)
        {
            // Worked size, using the 0.0483 inner-to-viewBox factor that all icons sharing this
            // group chain use: a ring radius of 518.35663 becomes about 25.0 viewBox units, so
            // each ring is roughly 50 units across before stroke width. The center spacing of
            // 3021.29 becomes about 146.0 units. At width 24, one viewBox unit is 24/512 ≈ 0.047
            // pixels, so each ring is about 2.3 pixels across and the centers are about 6.8 pixels
            // apart. At such small sizes the 455.263-wide stroke, about 22 viewBox units, fills
            // most of each ring. Larger sizes are needed for the holes to show.
            return "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\"?>"
            + "<!-- Created with Inkscape (http://www.inkscape.org/) -->"
            + "<svg   "
            + "version=\"1.1\"   "
            + "id=\"svg2\"   "
            + "width=\"" + (width).ToString() + "\"   "
            + "height=\"" + (height).ToString() + "\"   "
            + "viewBox=\"0 0 511.99999 511.99999\"   "
            + "sodipodi:docname=\"Scripty_extra.svg\"   "
            + "inkscape:version=\"1.1.1 (3bf5ae0d25, 2021-09-20)\"   "
            + "xmlns:inkscape=\"http://www.inkscape.org/namespaces/inkscape\"   "
            + "xmlns:sodipodi=\"http://sodipodi.sourceforge.net/DTD/sodipodi-0.dtd\"   "
            + "xmlns=\"http://www.w3.org/2000/svg\"   "
            + "xmlns:svg=\"http://www.w3.org/2000/svg\">  "
            + "<defs     "
            + "id=\"defs6\" />  "
            + "<sodipodi:namedview     "
            + "id=\"namedview4\"     "
            + "pagecolor=\"#ffffff\"     "
            + "bordercolor=\"#000000\"     "
            + "borderopacity=\"0.25\"     "
            + "inkscape:showpageshadow=\"2\"     "
            + "inkscape:pageopacity=\"0.0\"     "
            + "inkscape:pagecheckerboard=\"0\"     "
            + "inkscape:deskcolor=\"#d1d1d1\"     "
            + "inkscape:pageshadow=\"2\"     "
            + "showgrid=\"false\"     "
            + "fit-margin-top=\"0\"     "
            + "fit-margin-left=\"0\"     "
            + "fit-margin-right=\"0\"     "
            + "fit-margin-bottom=\"0\"     "
            + "inkscape:zoom=\"0.52661128\"     "
            + "inkscape:cx=\"-50.321748\"     "
            + "inkscape:cy=\"44.624946\"     "
            + "inkscape:window-width=\"1920\"     "
            + "inkscape:window-height=\"1111\"     "
            + "inkscape:window-x=\"-9\"     "
            + "inkscape:window-y=\"-9\"     "
            + "inkscape:window-maximized=\"1\"     "
            + "inkscape:current-layer=\"g10-6\" />  "
            + "<g     "
            + "id=\"g8\"     "
            + "inkscape:groupmode=\"layer\"     "
            + "inkscape:label=\"ink_ext_XXXXXX\"     "
            + "transform=\"matrix(1.3333333,0,0,-1.3333333,-235.46778,2833.209)\">    "
            + "<g       "
            + "id=\"g10\"       "
            + "transform=\"scale(0.1)\">      "
            + "<rect         "
            + "style=\"fill:none;stroke:none;stroke-width:158.429;stroke-linejoin:round;paint-order:markers fill stroke\"         "
            + "id=\"rect854\"         "
            + "width=\"3840\"         "
            + "height=\"3840\"         "
            + "x=\"1766.0084\"         "
            + "y=\"-21249.068\"         "
            + "transform=\"scale(1,-1)\" />      "
            + "<g         "
            + "id=\"g10-6\"         transform=\"matrix(0.36242811,0,0,0.36242811,-5.2474496,15609.051)\">        "
            + "<circle           "
            + "style=\"fill:none;stroke:" + color + 
            ";stroke-width:455.263;stroke-linecap:round;stroke-linejoin:round;stroke-miterlimit:4;stroke-dasharray:none;paint-order:markers fill stroke\"           id=\"path934\"           cx=\"10185.808\"           cy=\"-10263.139\"           r=\"518.35663\"           transform=\"scale(1,-1)\" />        "
            + "<circle           "
            + "style=\"fill:none;stroke:" + color + 
            ";stroke-width:455.263;stroke-linecap:round;stroke-linejoin:round;stroke-miterlimit:4;stroke-dasharray:none;paint-order:markers fill stroke\"           id=\"path934-8\"           cx=\"7164.5186\"           cy=\"-10263.139\"           r=\"518.35663\"           transform=\"scale(1,-1)\" />        "
            + "<circle           "
            + "style=\"fill:none;stroke:" + color + 
            ";stroke-width:455.263;stroke-linecap:round;stroke-linejoin:round;stroke-miterlimit:4;stroke-dasharray:none;paint-order:markers fill stroke\"           id=\"path934-0\"           cx=\"13207.097\"           cy=\"-10263.139\"           r=\"518.35663\"           transform=\"scale(1,-1)\" />      "
            + "</g>    "
            + "</g>  "
            + "</g></svg>";
        }

        /// <summary>
        /// Returns an icon of a large circular outline, with the same center and radius 4833.418 as
        /// the kill icon, enclosing the letter i. The letter is drawn as a circle of radius
        /// 650.91388 for its dot and a closed outline path for its stem. Both sit in group
        /// text2058, whose scale(1,-1) flips them. The dot's cy of -12585.076 therefore lands at
        /// 12585.076, above the stem, whose path starts at y -11183.474 and climbs through negative
        /// values. The dot uses stroke width 548.446, heavier than the 455.263 used for the stem
        /// and the enclosing circle.
        /// </summary>
        private static string SvgImageInfo(string color, int height, int width)
        {
            // The dot and stem styles are built as "stroke:" + color + " ;", leaving a space
            // before the semicolon. CSS tolerates that space around a property value. The text2058
            // group carries font and line-height properties and an aria-label of "i", but it holds
            // only a circle and a path, not text elements, so those font settings change no
            // geometry. Because the stem path has fill:none, the letter appears as a stroked
            // outline rather than a solid glyph. The namedview current-layer value names text2058,
            // which is editor metadata only and adds nothing to the drawing.
            return "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\"?>"
            + "<!-- Created with Inkscape (http://www.inkscape.org/) -->"
            + "<svg   "
            + "version=\"1.1\"   "
            + "id=\"svg2\"   "
            + "width=\"" + (width).ToString() + "\"   "
            + "height=\"" + (height).ToString() + "\"   "
            + "viewBox=\"0 0 511.99999 511.99999\"   "
            + "sodipodi:docname=\"Scripty_info.svg\"   "
            + "inkscape:version=\"1.1.1 (3bf5ae0d25, 2021-09-20)\"   "
            + "xmlns:inkscape=\"http://www.inkscape.org/namespaces/inkscape\"   "
            + "xmlns:sodipodi=\"http://sodipodi.sourceforge.net/DTD/sodipodi-0.dtd\"   "
            + "xmlns=\"http://www.w3.org/2000/svg\"   "
            + "xmlns:svg=\"http://www.w3.org/2000/svg\">  "
            + "<defs     "
            + "id=\"defs6\" />  "
            + "<sodipodi:namedview     "
            + "id=\"namedview4\"     "
            + "pagecolor=\"#ffffff\"     "
            + "bordercolor=\"#000000\"     "
            + "borderopacity=\"0.25\"     "
            + "inkscape:showpageshadow=\"2\"     "
            + "inkscape:pageopacity=\"0.0\"     "
            + "inkscape:pagecheckerboard=\"0\"     "
            + "inkscape:deskcolor=\"#d1d1d1\"     "
            + "inkscape:pageshadow=\"2\"     "
            + "showgrid=\"false\"     "
            + "fit-margin-top=\"0\"     "
            + "fit-margin-left=\"0\"     "
            + "fit-margin-right=\"0\"     "
            + "fit-margin-bottom=\"0\"     "
            + "inkscape:zoom=\"0.74474084\"     "
            + "inkscape:cx=\"93.321053\"     "
            + "inkscape:cy=\"212.82571\"     "
            + "inkscape:window-width=\"1920\"     "
            + "inkscape:window-height=\"1111\"     "
            + "inkscape:window-x=\"-9\"     "
            + "inkscape:window-y=\"-9\"     "
            + "inkscape:window-maximized=\"1\"     "
            + "inkscape:current-layer=\"text2058\" />  "
            + "<g     "
            + "id=\"g8\"     "
            + "inkscape:groupmode=\"layer\"     "
            + "inkscape:label=\"ink_ext_XXXXXX\"     "
            + "transform=\"matrix(1.3333333,0,0,-1.3333333,-235.46778,2833.209)\">    "
            + "<g       "
            + "id=\"g10\"       "
            + "transform=\"scale(0.1)\">      "
            + "<rect         "
            + "style=\"fill:none;stroke:none;stroke-width:158.429;stroke-linejoin:round;paint-order:markers fill stroke\"         "
            + "id=\"rect854\"         "
            + "width=\"3840\"         "
            + "height=\"3840\"         "
            + "x=\"1766.0084\"         "
            + "y=\"-21249.068\"         "
            + "transform=\"scale(1,-1)\" />      "
            + "<g         "
            + "id=\"g10-6\"         "
            + "transform=\"matrix(0.36242811,0,0,0.36242811,-5.2474496,15609.051)\">        "
            + "<circle           "
            + "style=\"fill:none;stroke:" + color 
            + ";stroke-width:455.263;stroke-linecap:round;stroke-linejoin:round;paint-order:markers fill stroke\"           id=\"path854\"           cx=\"10223.091\"           cy=\"-10221.67\"           r=\"4833.418\"           transform=\"scale(1,-1)\" />        "
            + "<g           aria-label=\"i\"           transform=\"scale(1,-1)\"           id=\"text2058\"           style=\"font-size:8277.5px;line-height:1.25;font-family:'Berlin Sans FB Demi';-inkscape-font-specification:'Berlin Sans FB Demi';stroke-width:20.6938\">          "
            + "<circle             style=\"fill:none;stroke:"+color+" ;stroke-width:548.446;stroke-linecap:round;stroke-linejoin:round;paint-order:markers fill stroke\"             id=\"path849\"             cx=\"10162.691\"             cy=\"-12585.076\"             r=\"650.91388\" />          "
            + "<path             style=\"fill:none;stroke:" + color 
            + " ;stroke-width:455.263;stroke-linecap:round;stroke-linejoin:round;stroke-miterlimit:4;stroke-dasharray:none;stroke-opacity:1\"             d=\"m 8819.0066,-11183.474 h 2168.7044 l 19.463,3443.6269 c 4.399,134.5339 62.897,214.9684 118.093,298.7051 l 408.759,48.763 v 132.44 H 8852.1166 v -132.44 l 383.6667,-27.9232 c 53.2575,-66.495 106.5151,-111.4338 159.7726,-201.4523 l 6.9466,-3000.9445 c -9.342,-258.168 -155.373,-337.588 -333.4383,-375.118 l -250.0576,-53.217 -1e-4,-132.44\"             id=\"path1199\"             sodipodi:nodetypes=\"cccccccccccccc\" />        "
            + "</g>      "
            + "</g>    "
            + "</g>  "
            + "</g></svg>";
        }

        /// <summary>
        /// Returns an icon drawn entirely with unfilled strokes in the chosen color, nested several
        /// groups deep. Unlike the other four, it has no enclosing circle and no invisible square.
        /// Its stroke widths are 174.292, 180 and 39.1692. Several paths share identical d data
        /// with a neighbour: 1332-0 and 1334-6, 1336-0 and 1338-5, 1324-0 and 1326-1, and 1340-9
        /// and 1342-1. Each pair is painted in document order, the later one over the earlier. When
        /// editing one path of a pair, change its twin too, or the other line shows through. The
        /// same color and size rules as in the other methods apply.
        /// </summary>
        private static string SvgImageClean(string color, int height, int width)
        {
            // Within this chain, text2058 scales by 0.36242811, g10-5 by 27.591679, g12 by 0.1,
            // g10-2 by 9.9999997 and g12-9 by 0.1. Their product is about 1.0, and the two
            // negative y factors cancel. Paths in g12-9 therefore use the same units and
            // orientation as g10, apart from a translation. g1129 then stretches its paths by
            // 1.0665773 horizontally and 1.015082 vertically, and g30 is empty. The dashed paths
            // start with a 4553.97552377 dash. That is longer than each such path; path1330-5, for
            // example, is about 466.9 long, the square root of 447.317² + 133.629². So they render
            // solid.
            return "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\"?>"
            + "<!-- Created with Inkscape (http://www.inkscape.org/) -->"
            + "<svg   "
            + "version=\"1.1\"   "
            + "id=\"svg2\"   "
            + "width=\"" + (width).ToString() + "\"   "
            + "height=\"" + (height).ToString() + "\"   "
            + "viewBox=\"0 0 511.99999 511.99999\"   "
            + "sodipodi:docname=\"Scripty_clean-stretched.svg\"   "
            + "inkscape:version=\"1.1.1 (3bf5ae0d25, 2021-09-20)\"   "
            + "xmlns:inkscape=\"http://www.inkscape.org/namespaces/inkscape\"   "
            + "xmlns:sodipodi=\"http://sodipodi.sourceforge.net/DTD/sodipodi-0.dtd\"   "
            + "xmlns=\"http://www.w3.org/2000/svg\"   "
            + "xmlns:svg=\"http://www.w3.org/2000/svg\">  "
            + "<defs     "
            + "id=\"defs6\" />  "
            + "<sodipodi:namedview     "
            + "id=\"namedview4\"     "
            + "pagecolor=\"#ffffff\"     "
            + "bordercolor=\"#000000\"     "
            + "borderopacity=\"0.25\"     "
            + "inkscape:showpageshadow=\"2\"     "
            + "inkscape:pageopacity=\"0.0\"     "
            + "inkscape:pagecheckerboard=\"0\"     "
            + "inkscape:deskcolor=\"#d1d1d1\"     "
            + "inkscape:pageshadow=\"2\"     "
            + "showgrid=\"false\"     "
            + "fit-margin-top=\"0\"     "
            + "fit-margin-left=\"0\"     "
            + "fit-margin-right=\"0\"     "
            + "fit-margin-bottom=\"0\"     "
            + "inkscape:zoom=\"0.74474084\"     "
            + "inkscape:cx=\"161.80125\"     "
            + "inkscape:cy=\"129.57528\"     "
            + "inkscape:window-width=\"1920\"     "
            + "inkscape:window-height=\"1111\"     "
            + "inkscape:window-x=\"-9\"     "
            + "inkscape:window-y=\"-9\"     "
            + "inkscape:window-maximized=\"1\"     "
            + "inkscape:current-layer=\"g12-9\" />  "
            + "<g     "
            + "id=\"g8\"     "
            + "inkscape:groupmode=\"layer\"     "
            + "inkscape:label=\"ink_ext_XXXXXX\"     "
            + "transform=\"matrix(1.3333333,0,0,-1.3333333,-235.46778,2833.209)\">    "
            + "<g       "
            + "id=\"g10\"       "
            + "transform=\"scale(0.1)\">      <g         aria-label=\"i\"         transform=\"matrix(0.36242811,0,0,-0.36242811,792.30478,15210.275)\"         id=\"text2058\"         style=\"font-size:8277.5px;line-height:1.25;font-family:'Berlin Sans FB Demi';-inkscape-font-specification:'Berlin Sans FB Demi';stroke-width:20.6938\">        <g           transform=\"matrix(27.591679,0,0,-27.591679,-27540.803,70117.875)\"           id=\"g10-5\">          "
            + "<g             transform=\"scale(0.1)\"             id=\"g12\">            "
            + "<g               transform=\"scale(1.56442)\"               id=\"g30\" />            "
            + "<g               transform=\"matrix(9.9999997,0,0,9.9999997,-28382.526,43355.111)\"               id=\"g10-2\">              "
            + "<g                 transform=\"scale(0.1)\"                 id=\"g12-9\">                "
            + "<path                   id=\"path1330-5\"                   style=\"font-size:8277.5px;line-height:1.25;font-family:'Berlin Sans FB Demi';-inkscape-font-specification:'Berlin Sans FB Demi';fill:none;stroke:"+color+";stroke-width:180.00000861;stroke-linecap:round;stroke-linejoin:round;stroke-miterlimit:10;stroke-dasharray:4553.97552377,180.00000861,17.99978794,215.99959258;stroke-dashoffset:0;stroke-opacity:1\"                   d=\"m 42608.09,-12253.383 447.317,133.629\"                   sodipodi:nodetypes=\"cc\" />                <path                   id=\"path1332-0\"                   style=\"font-size:8277.5px;line-height:1.25;font-family:'Berlin Sans FB Demi';-inkscape-font-specification:'Berlin Sans FB Demi';fill:none;fill-opacity:1;fill-rule:nonzero;stroke:"+color+";stroke-width:39.1692\"                   d=\"m 42667.274,-12551.132 h 376.403\" />                <path                   id=\"path1334-6\"                   style=\"font-size:8277.5px;line-height:1.25;font-family:'Berlin Sans FB Demi';-inkscape-font-specification:'Berlin Sans FB Demi';fill:none;stroke:"+color+";stroke-width:180.00000861;stroke-linecap:round;stroke-linejoin:round;stroke-miterlimit:10;stroke-dasharray:4553.97552377,180.00000861,17.99978794,215.99959258;stroke-dashoffset:0;stroke-opacity:1\"                   d=\"m 42667.274,-12551.132 h 376.403\" />                <path                   id=\"path1336-0\"                   style=\"font-size:8277.5px;line-height:1.25;font-family:'Berlin Sans FB Demi';-inkscape-font-specification:'Berlin Sans FB Demi';fill:none;fill-opacity:1;fill-rule:nonzero;stroke:"+color+";stroke-width:39.1692\"                   d=\"m 42574.244,-12856.437 378.945,-394.572\" />                <path                   id=\"path1338-5\"                   style=\"font-size:8277.5px;line-height:1.25;font-family:'Berlin Sans FB Demi';-inkscape-font-specification:'Berlin Sans FB Demi';fill:none;stroke:"+color+";stroke-width:180.00000861;stroke-linecap:round;stroke-linejoin:round;stroke-miterlimit:10;stroke-dasharray:4553.97552377,180.00000861,17.99978794,215.99959258;stroke-dashoffset:0;stroke-opacity:1\"                   d=\"m 42574.244,-12856.437 378.945,-394.572\" />                "
            + "<g                   id=\"g1129\"                   transform=\"matrix(1.0665773,0,0,1.015082,-2627.2226,185.19068)\"                   style=\"fill:none;stroke-width:174.292;stroke-miterlimit:4;stroke-dasharray:none\">                  "
            + "<path                     id=\"path1316-4\"                     style=\"font-size:8277.5px;line-height:1.25;font-family:'Berlin Sans FB Demi';-inkscape-font-specification:'Berlin Sans FB Demi';fill:none;fill-opacity:1;fill-rule:nonzero;stroke:"+color+";stroke-width:174.292;stroke-miterlimit:4;stroke-dasharray:none\"                     d=\"m 41253.933,-13268.753 72.538,-424.738 c 0,0 1249.633,-150.573 465.104,-1868.568 h -1808.542 c -8.182,-19.082 -808.513,1707.641 757.426,1892.419 v 392.101 l 513.474,8.786\"                     sodipodi:nodetypes=\"ccccccc\" />                  "
            + "<path                     id=\"path1318-2\"                     style=\"font-size:8277.5px;line-height:1.25;font-family:'Berlin Sans FB Demi';-inkscape-font-specification:'Berlin Sans FB Demi';fill:none;stroke:"+color + 
            ";stroke-width:174.292;stroke-linecap:round;stroke-linejoin:round;stroke-miterlimit:4;stroke-dasharray:none;stroke-dashoffset:0;stroke-opacity:1\"                     d=\"m 41297.108,-13268.753 84.587,-414.056 c 0,0 1194.409,-161.255 409.88,-1879.25 h -1808.542 c -106.275,382.069 -237.24,661.294 -215.856,989.021 4.094,62.723 13.768,127.222 30.261,194.559 78.998,317.223 313.186,602.038 856.671,708.839 v 392.101 z\"                     sodipodi:nodetypes=\"ccccscccc\" />                  "
            + "<path                     id=\"path1322-7\"                     style=\"font-size:8277.5px;line-height:1.25;font-family:'Berlin Sans FB Demi';-inkscape-font-specification:'Berlin Sans FB Demi';fill:none;stroke:"+color + 
            ";stroke-width:174.292;stroke-linecap:round;stroke-linejoin:round;stroke-miterlimit:4;stroke-dasharray:none;stroke-dashoffset:0;stroke-opacity:1\"                     d=\"m 41297.108,-13268.753 c 110.641,98.749 -263.5,-226.942 620.478,-309.279 0,0 -586.676,438.719 -383.689,762.329\"                     sodipodi:nodetypes=\"ccc\" />                  "
            + "<path                     id=\"path1324-0\"                     style=\"font-size:8277.5px;line-height:1.25;font-family:'Berlin Sans FB Demi';-inkscape-font-specification:'Berlin Sans FB Demi';fill:none;fill-opacity:1;fill-rule:nonzero;stroke:"+color+";stroke-width:174.292;stroke-miterlimit:4;stroke-dasharray:none\"                     d=\"m 39526.644,-12960.514 c 657.319,977.26 2611.227,616.555 2611.227,616.555 v -334.944 l -529.71,-57.06 c 0,0 -311.291,-133.969 -354.228,-532.79 l -513.474,-8.786 c 0,0 -102.59,350.025 -233.963,405.174 -213.429,89.634 -979.852,-88.149 -979.852,-88.149\" />                  "
            + "<path                     id=\"path1326-1\"                     style=\"font-size:8277.5px;line-height:1.25;font-family:'Berlin Sans FB Demi';-inkscape-font-specification:'Berlin Sans FB Demi';fill:none;stroke:"+color+";stroke-width:174.292;stroke-linecap:round;stroke-linejoin:round;stroke-miterlimit:4;stroke-dasharray:none;stroke-opacity:1\"                     d=\"m 39526.644,-12960.514 c 657.319,977.26 2611.227,616.555 2611.227,616.555 v -334.944 l -529.71,-57.06 c 0,0 -311.291,-133.969 -354.228,-532.79 l -513.474,-8.786 c 0,0 -102.59,350.025 -233.963,405.174 -213.429,89.634 -979.852,-88.149 -979.852,-88.149 z\" />                  "
            + "<path                     id=\"path1340-9\"                     style=\"font-size:8277.5px;line-height:1.25;font-family:'Berlin Sans FB Demi';-inkscape-font-specification:'Berlin Sans FB Demi';fill:none;fill-opacity:1;fill-rule:nonzero;stroke:"+color+";stroke-width:174.292;stroke-miterlimit:4;stroke-dasharray:none\"                     d=\"m 41843.564,-12305.03 v -409.924\" />                  "
            + "<path                     id=\"path1342-1\"                     style=\"font-size:8277.5px;line-height:1.25;font-family:'Berlin Sans FB Demi';-inkscape-font-specification:'Berlin Sans FB Demi';fill:none;stroke:"+color + 
            ";stroke-width:174.292;stroke-linecap:round;stroke-linejoin:round;stroke-miterlimit:4;stroke-dasharray:none;stroke-dashoffset:0;stroke-opacity:1\"                     d=\"m 41843.564,-12305.03 v -409.924\" />                  "
            + "<path                     id=\"path1346-8\"                     style=\"font-size:8277.5px;line-height:1.25;font-family:'Berlin Sans FB Demi';-inkscape-font-specification:'Berlin Sans FB Demi';fill:none;stroke:"+color+";stroke-width:174.292;stroke-linecap:round;stroke-linejoin:round;stroke-miterlimit:4;stroke-dasharray:none;stroke-dashoffset:0;stroke-opacity:1\"                     d=\"M 40497.903,-15215.915 H 41891.65\"                     sodipodi:nodetypes=\"cc\" />                  "
            + "<path                     id=\"path1350-1\"                     style=\"font-size:8277.5px;line-height:1.25;font-family:'Berlin Sans FB Demi';-inkscape-font-specification:'Berlin Sans FB Demi';fill:none;stroke:"+color + 
            ";stroke-width:174.292;stroke-linecap:round;stroke-linejoin:round;stroke-miterlimit:4;stroke-dasharray:none;stroke-dashoffset:0;stroke-opacity:1\"                     d=\"m 41027.232,-13277.539 v -1053.61\" />                "
            + "</g>              "
            + "</g>            "
            + "</g>          "
            + "</g>        "
            + "</g>      "
            + "</g>    "
            + "</g>  "
            + "</g></svg>";
        }
    }
}
