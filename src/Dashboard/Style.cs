/*
 * Holds the dashboard's colour palette and font constants as static strings that the rest of the
 * program reads. Colors() resolves the palette once: it picks a preset from the stored
 * colour-composition setting, fills every colour field through Light(), Dark() or Gator(), and
 * then may replace the highlight with a random or user-chosen colour. Several output and logo
 * colours are derived from mainHighlightColor through ChangeColorBrightness. So any code that
 * changes the highlight must also recompute those derived colours afterwards.
 */
using Svg;
using System;
using System.Drawing;
namespace Scripty.Dashboard;

class Style
{
    /// <summary>
    /// Name of the resolved composition; it stays null until Colors() matches a setting, and while
    /// it is non-null further calls to Colors() change nothing.
    /// </summary>
    public static string colorComposition;

    public static string mainColor;            // alternative main color
    public static string mainSecondColor;      // alternative main color
    public static string mainThirdColor;        // alternative main color 
    public static string mainConsoleColor;     // main console color

    public static string mainTextColor;        // alternative main text color
    public static string mainHighlightColor;   // alternative main highlight color
    public static string mainTextDisabledColor;// alternative main text disabled color

    public static string mainTextSecondColor; // alternative main text second color
    public static string mainTextThirdColor;  // alternative main text third color

    public static string taskRunningColor; // alternative task running color
    public static string taskDoneColor;    // alternative task done color 
    public static string taskCancelledColor;   // alternative task cancelled color
 
    public static string outputErrorInScriptColor;// alternative output error in script color
    public static string outputErrorNotFoundScriptColor;// alternative output error script not found color

    public static string outputTextColor;         // output text standard color
    public static string outputTextSecondColor;  // output text second color
    public static string outputTextThirdColor;   // output text third color

    public static string outputErrorColor;    // output error color
    public static string outputDoneColor;      // output done color
    public static string outputSystemNotificationColor; // output system notification color
    public static string outputCanceledColor; // output canceled color


    // Scripty Logo related (SVGS)
    public static string logoColorLight;    // light color logo 
    public static string logoColorDark;     // dark color logo

    // Global font sizes used across program
    public const int FontSize00 = 72;
    public const int FontSize0 = 36;
    public const int FontSize1 = 26;
    public const int FontSize2 = 20;
    public const int FontSize3 = 18;
    public const int FontSize4 = 16;
    public const int FontSize5 = 14;
    public const int FontSize6 = 12;

    public const int FontSizeWebStandard = 14;
    public const int FontSizeWebTitle = 22;

    // Font Type
    public const string FontFamily = "Segoe UI";

    // Preset Colors Available in Scripty
    public static void Light()
    {
        // Main Colors
        mainColor = "#ffffff";
        mainSecondColor = "#f2f3f6";
        mainThirdColor = "#e4e6ec";
        mainConsoleColor = "#ffffff";

        // Text Colors
        mainHighlightColor = "#0096F7";

        mainTextColor = "#313131";
        mainTextSecondColor = "#616161";
        mainTextThirdColor = "#919191";

        mainTextDisabledColor = "#747474";

        // Misc Colors
        taskRunningColor = "#f76100";
        taskDoneColor = "#919191";
        taskCancelledColor = "#cc0000";

        outputTextColor = "#151922";
        // Derived from mainHighlightColor, so it must follow that assignment; for #0096F7 the -0.2
        // step gives R0 G120 B197 and the +0.2 step below gives R51 G171 B248.
        outputTextSecondColor = ColorTranslator.ToHtml(ChangeColorBrightness(ColorTranslator.FromHtml(mainHighlightColor), -0.2f));
        outputTextThirdColor = ColorTranslator.ToHtml(ChangeColorBrightness(ColorTranslator.FromHtml(mainHighlightColor), +0.2f));

        outputErrorColor = "#DC143C";
        outputDoneColor = "#10BF10";
        outputCanceledColor = "#BC2C06";

        outputErrorInScriptColor = "#f262b7"; //Similar to Visual Studio "#f22727"
        outputErrorNotFoundScriptColor = "#e562f2"; // Slight Variation as a test of above

        outputSystemNotificationColor = "#00CED1";

        // Fixed logo colours; Colors() overwrites both whenever a random or custom highlight is
        // applied.
        logoColorLight = "#22ffe5";
        logoColorDark = "#2e3dff";
    }

    public static void Dark()
    {
        // Main Colors
        mainColor = "#191919";
        mainSecondColor = "#282828";
        mainThirdColor = "#343434";
        mainConsoleColor = "#000000";

        // Text Colors
        mainHighlightColor = "#0096F7";

        mainTextColor = "#f7f7f7";
        mainTextSecondColor = "#e5e5e5";
        mainTextThirdColor = "#919191";

        mainTextDisabledColor = "#747474";

        // Misc Colors
        taskRunningColor = "#f76100";
        taskDoneColor = "#919191";
        taskCancelledColor = "#cc0000";

        outputTextColor = "#F5F5F5";
        // Same derivation as in Light(), recomputed here because each preset reassigns
        // mainHighlightColor first.
        outputTextSecondColor = ColorTranslator.ToHtml(ChangeColorBrightness(ColorTranslator.FromHtml(mainHighlightColor), -0.2f));
        outputTextThirdColor = ColorTranslator.ToHtml(ChangeColorBrightness(ColorTranslator.FromHtml(mainHighlightColor), +0.2f));


        outputErrorColor = "#DC143C";
        outputDoneColor = "#10BF10";
        outputCanceledColor = "#BC2C06";

        outputErrorInScriptColor = "#f262b7"; //Similar to Visual Studio "#f22727"
        outputErrorNotFoundScriptColor = "#e562f2"; // Slight Variation as a test of above
 


        outputSystemNotificationColor = "#00CED1";

        logoColorLight = "#22ffe5";
        logoColorDark = "#2e3dff";
    }

    public static void Gator()
    {
        // Main Colors
        mainColor = "#065535";
        mainSecondColor = "#086d44";
        mainThirdColor = "#8a395a";
        mainConsoleColor = "#000000";

        // Text Colors
        mainHighlightColor = "#DAA520";

        mainTextColor = "#f7f7f7";
        mainTextSecondColor = "#e5e5e5";
        mainTextThirdColor = "#919191";

        mainTextDisabledColor = "#747474";

        // Misc Colors
        taskRunningColor = "#f76100";
        taskDoneColor = "#919191";
        taskCancelledColor = "#cc0000";

        outputTextColor = "#F5F5F5";
        // With the gold highlight #DAA520 these become darker and lighter variants of it, not of
        // the blue used by the other presets.
        outputTextSecondColor = ColorTranslator.ToHtml(ChangeColorBrightness(ColorTranslator.FromHtml(mainHighlightColor), -0.2f));
        outputTextThirdColor = ColorTranslator.ToHtml(ChangeColorBrightness(ColorTranslator.FromHtml(mainHighlightColor), +0.2f));


        outputErrorColor = "#DC143C";
        outputDoneColor = "#10BF10";
        outputCanceledColor = "#BC2C06";

        outputErrorInScriptColor = "#f262b7"; //Similar to Visual Studio "#f22727"
        outputErrorNotFoundScriptColor = "#e562f2"; // Slight Variation as a test of above



        outputSystemNotificationColor = "#00CED1";

        logoColorLight = "#22ffe5";
        logoColorDark = "#2e3dff";
    }

    public static void Colors()
    {
        // If the setting matches none of the known names, colorComposition stays null, no preset
        // runs, and the next call tries again.
        if (colorComposition == null)
        {
            if (Service.Settings.ColorComposition() == Service.Settings.ColorCompositionStandard())
            {
                colorComposition = Service.Settings.ColorCompositionStandard();
            }
            if (Service.Settings.ColorComposition() == Service.Settings.ColorCompositionDark())
            {
                colorComposition = Service.Settings.ColorCompositionDark();
            }
            if (Service.Settings.ColorComposition() == Service.Settings.ColorCompositionGator())
            {
                colorComposition = Service.Settings.ColorCompositionGator();
            }
            if (Service.Settings.ColorComposition() == Service.Settings.ColorCompositionDisco())
            {
                // The returned name is only applied if it equals one of the three preset names
                // tested just below.
                colorComposition = Service.Settings.SetRandomColorComposition();
            }
            // The preset runs before the highlight checks because it resets mainHighlightColor and
            // the derived colours, which the later branches override.
            if (colorComposition == Service.Settings.ColorCompositionStandard())
            {
                Light();
            }
            if (colorComposition == Service.Settings.ColorCompositionDark())
            {
                Dark();
            }
            if (colorComposition == Service.Settings.ColorCompositionGator())
            {
                Gator();
            }
            // SetRandomHighlightColor reads colorComposition to choose its channel limits, so it
            // must run after the composition is resolved.
            if (Service.Settings.ColorHighlight() == Service.Settings.ColorCompositionDisco())
            {
                SetRandomHighlightColor();
            }
            // Any other highlight setting is used directly as an HTML colour string, and the
            // derived output and logo colours are rebuilt from it.
            if (Service.Settings.ColorHighlight() != Service.Settings.ColorCompositionDisco() && Service.Settings.ColorHighlight() != Service.Settings.ColorCompositionStandard())
            {
                mainHighlightColor = Service.Settings.ColorHighlight();
                outputTextSecondColor = ColorTranslator.ToHtml(ChangeColorBrightness(ColorTranslator.FromHtml(mainHighlightColor), -0.2f));
                outputTextThirdColor = ColorTranslator.ToHtml(ChangeColorBrightness(ColorTranslator.FromHtml(mainHighlightColor), +0.2f));
                // The lighter variant goes to the light logo colour and the darker variant to the
                // dark one.
                logoColorLight = outputTextThirdColor;
                logoColorDark = outputTextSecondColor;
            }
        }
    }

    /// <summary>
    /// Builds a highlight from one channel fixed at the low limit, one at the high limit and one
    /// random value between them, then shuffles the channel order so the strong and weak channels
    /// land in different places.
    /// </summary>
    static void SetRandomHighlightColor()
    {
        void Shuffle(int[] array)
        {
            Random r = new Random();
            // Each position swaps with a random index from itself to the end; r.Next's upper bound
            // is exclusive, so the last element may only swap with itself.
            for (int length = array.Length, first = 0; first < length; first++)
            {
                int other = r.Next(first, length);
                Swap(array, first, other);
            }
        }

        // Apply our random values
        void Swap(int[] array, int by, int next)
        {
            var previous = array[by];
            array[by] = array[next];
            array[next] = previous;
        }

        int ColorRandomMin;
        int ColorRandomMax;
        int limiter;

        // Create Two Colors to do randomize from
        int[] colArray = new int[3];


        // A second Random instance, separate from the one inside Shuffle, produces the middle
        // channel value.
        Random random = new Random();

        if (colorComposition == Service.Settings.ColorCompositionStandard())
        {
            // With limiter 56 the range is 56 to 199, and random.Next(56, 199) yields 56 to 198
            // for the third channel.
            limiter = 56;
            ColorRandomMin = limiter;
            ColorRandomMax = 255 - limiter;
            colArray[0] = ColorRandomMin;
            colArray[1] = ColorRandomMax;
            colArray[2] = random.Next(ColorRandomMin, ColorRandomMax);
        }

        if (colorComposition == Service.Settings.ColorCompositionDark())
        {
            // Dark uses limiter 32, widening the range to 32 to 223.
            limiter = 32;
            ColorRandomMin = limiter;
            ColorRandomMax = 255 - limiter;
            colArray[0] = ColorRandomMin;
            colArray[1] = ColorRandomMax;
            colArray[2] = random.Next(ColorRandomMin, ColorRandomMax);
        }

        if (colorComposition == Service.Settings.ColorCompositionGator())
        {
            limiter = 56;
            ColorRandomMin = limiter;
            ColorRandomMax = 255 - limiter;
            colArray[0] = ColorRandomMin;
            colArray[1] = ColorRandomMax;
            colArray[2] = random.Next(ColorRandomMin, ColorRandomMax);

        }

        Shuffle(colArray);

        // Example: shuffled values [199, 56, 120] format as "#C73878", two uppercase hex digits
        // per channel.
        mainHighlightColor = $"#{colArray[0]:X2}{colArray[1]:X2}{colArray[2]:X2}";
        outputTextSecondColor = ColorTranslator.ToHtml(ChangeColorBrightness(ColorTranslator.FromHtml(mainHighlightColor), -0.2f));
        outputTextThirdColor = ColorTranslator.ToHtml(ChangeColorBrightness(ColorTranslator.FromHtml(mainHighlightColor), +0.2f));
        logoColorLight = outputTextThirdColor;
        logoColorDark = outputTextSecondColor;
    }

    /// <summary>
    /// A negative factor scales each channel toward 0; a positive factor moves it toward 255 by
    /// that fraction of the remaining gap. Alpha is kept as it is.
    /// </summary>
    public static Color ChangeColorBrightness(Color color, float correctionFactor)
    {
        float red = (float)color.R;
        float green = (float)color.G;
        float blue = (float)color.B;

        if (correctionFactor < 0)
        {
            // For -0.2 the multiplier becomes 0.8, so a channel of 150 becomes 120.
            correctionFactor = 1 + correctionFactor;
            red *= correctionFactor;
            green *= correctionFactor;
            blue *= correctionFactor;
        }
        else
        {
            // For +0.2 a channel of 150 becomes (255-150)*0.2+150 = 171.
            red = (255 - red) * correctionFactor + red;
            green = (255 - green) * correctionFactor + green;
            blue = (255 - blue) * correctionFactor + blue;
        }

        // The casts truncate, so 197.6 becomes 197. A factor outside -1 to 1 produces channel
        // values outside 0 to 255, which Color.FromArgb rejects with an ArgumentException.
        return Color.FromArgb(color.A, (int)red, (int)green, (int)blue);
    }
}
