/*
 * Builds the window chrome for the vHome form: a round minimize button, a bar across the top that
 * the user drags to move the window, and a footer. The footer shows the designer-mode state, an
 * app information line and the app logo. Each layout method creates its controls at fixed pixel
 * positions worked out from shared sizes (BorderSize, FormPadding, MainFrameTop, FormHeight) and
 * adds them to the form or to the footer. The file also declares the form's display texts and
 * static panels, and holds its Dispose and designer InitializeComponent.
 */
namespace Scripty.Dashboard;

using System;
using System.IO;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using Svg;
using NLog;
using static Scripty.Service.Model;
using Scripty.Service;
using System.Diagnostics;

/// <summary>
/// The app main entry and menu.
/// </summary>
public partial class vHome : Form
{
    // MARK: - Localization Properties
    private static readonly string Placeholder_appShutDownCurtain = "App is carefully shutting down...";
    /// <summary>
    /// The footer label takes this text, or the "on" text below, depending on
    /// Model.InstanceIsInDesignerMode when the footer is built.
    /// </summary>
    private static readonly string DesginerModeTextOff = "Designer mode is off";
    private static readonly string DesginerModeTextOn = "Designer mode is on";
    /// <summary>
    /// The footer fills in each angle-bracket token with a chained Replace; for example, the pid
    /// token becomes the current process id.
    /// </summary>
    private static readonly string AppInformation = "<appName> version: <version>    <year>    Pid: <pid>    Color: <color>";
    private static readonly string[] MessageBox_taskStillRunning = new string[]
    {
        "1 task is still running, do you want to cancel it?",
        "Multiple tasks are still running, do you want to cancel all?",
        "Max waiting time is <milliseconds> seconds after that periode the app will force to shut down anyway",
        null,
        "One task is still running",
        "Multiple tasks are still running"
    };
    private static readonly string ToolTipText_closeWindow = "Close window";
    private static readonly string ToolTipText_fullScreenMode = "Fullscreen mode";
    private static readonly string ToolTipText_minimizeMode = "Minimize window";

    // MARK: - Properties
    public static bool FullScreen = false;
    public static bool MousePressed = false;

    // MARK: - Private
    private static int BorderSize = 5;
    /// <summary>
    /// Static initializers run in textual order, so this copies BorderSize's value of 5 once; later
    /// changes to BorderSize do not reach it.
    /// </summary>
    private static int WindowPadding = BorderSize;
    private static int lastGlobalRunningTaskCount = 0;
    private static Panel CurtainInitialLoad = new Panel();
    private static Panel CurtainSwitchLoad = new Panel();
    private static ScriptyRoundCornerPanel CurtainSwitchLoadBackground = new ScriptyRoundCornerPanel();
    private static Panel CurtainShutDownApp = new Panel();

    /// <summary>
    /// The ScriptyLogFile property is attached to every event from this logger and holds the
    /// default log directory combined with the default log file name, worked out once when the type
    /// is initialized.
    /// </summary>
    private static Logger logger = NLog.LogManager
        .GetCurrentClassLogger().WithProperty("ScriptyLogFile", Path.Combine(DefaultAppDirectories(AppDirectories.Log), GetDefaultLogFileName()));

    /// <summary>
    /// Layout menu minimize control
    /// </summary>
    private void Layout_vHome_headerControl_minimize()
    {
        // Left is a fixed pixel value, and the Top|Right anchor keeps the same gap to the right
        // edge when the form is resized. Hover and press colors equal the back color, so only the
        // drawn circle shows.
        ScriptyRoundButton minimizeButton = new ScriptyRoundButton
        {
            Left = 1330,
            Top = FormPadding,
            Size = new Size(24, 24),
            FlatStyle = FlatStyle.Flat,
            FlatAppearance = { BorderSize = 0, MouseOverBackColor = ColorTranslator.FromHtml(Style.mainColor), MouseDownBackColor = ColorTranslator.FromHtml(Style.mainColor) },
            CirclePadding = 4,
            CircleSize = 16,
            CircleColor = ColorTranslator.FromHtml(Style.outputTextThirdColor),
            Anchor = AnchorStyles.Top | AnchorStyles.Right,
            BackColor = ColorTranslator.FromHtml(Style.mainColor),
            Name = "btn_vHome_minimize",
            Cursor = System.Windows.Forms.Cursors.Hand
        };
        // Minimizing is done in this click handler, not by the button itself.
        minimizeButton.Click += new EventHandler(btn_menu_minimize_Click);
        Controls.Add(minimizeButton);
        // The tooltip text comes from the localization fields above.
        ScriptyToolTip toolTip_minimizeMode = new ScriptyToolTip();
        toolTip_minimizeMode.SetToolTip(minimizeButton, ToolTipText_minimizeMode);
    }


    /// <summary>
    /// Window bar used to drag the window
    /// </summary>
    private void Layout_vHome_headerControl_windowBar()
    {
        // Top is BorderSize and Height is MainFrameTop minus two border sizes, so the bar leaves
        // one border-size gap above and below it inside the header. The fixed width stretches
        // through the left/right anchor.
        Panel windowBar = new Panel()
        {
            BackColor = ColorTranslator.FromHtml(Style.mainColor),
            Top = vHome.BorderSize,
            Left = vHome.FormPadding,
            Height = vHome.MainFrameTop - vHome.BorderSize * 2,
            Width = 1404,
            Margin = new Padding(0),
            Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right,
            Name = "pnl_vHome_WindowBar",
            TabIndex = 0
        };
        // Dragging depends on both handlers being registered on the bar; the bar covers the
        // header, so the drag only starts from the header.
        windowBar.MouseDown += new MouseEventHandler(WindowBar_MouseDown);
        windowBar.MouseMove += new MouseEventHandler(WindowBar_MouseMove);
        Controls.Add(windowBar);
    }

    /// <summary>
    /// Footer tint control
    /// </summary>
    private void Layout_vHome_footer()
    {
        // This extra downward offset is added to the vertical centering of each footer child so
        // all three stay in line.
        int DesignerModeLabelAdditionalPadding = 5;
        Panel footer = new Panel()
        {
            BackColor = ColorTranslator.FromHtml(Style.mainSecondColor),
            Height = 50 - vHome.BorderSize,
            Width = 1404,
            Left = vHome.FormPadding,
            Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
            Name = "pnl_vHome_footer",
        };
        // Top is set after Height so it can use it; with BorderSize 5 the height is 45 and Top
        // becomes FormHeight − 50, which leaves a border-size gap at the bottom.
        footer.Top = vHome.FormHeight - footer.Height - vHome.BorderSize;
        this.Controls.Add(footer);
        // Designer mode label
        Label label_designerModeInfo = new Label
        {
            BackColor = ColorTranslator.FromHtml(Style.mainSecondColor),
            AutoSize = true,
            Anchor = AnchorStyles.Bottom | AnchorStyles.Right,
            Font = new Font("Segoe UI", 14f, FontStyle.Regular, GraphicsUnit.Pixel),
            ForeColor = Model.InstanceIsInDesignerMode ? ColorTranslator.FromHtml(Style.mainHighlightColor) : ColorTranslator.FromHtml(Style.mainTextThirdColor),
            Text = Model.InstanceIsInDesignerMode == true ? DesginerModeTextOn : DesginerModeTextOff,
            Name = "lab_vHome_footer_designerMode",
        };
        footer.Controls.Add(label_designerModeInfo);
        // Align label vertically
        label_designerModeInfo.Top = (int)Math.Ceiling((decimal)((footer.Height - label_designerModeInfo.Height) / 2)) + DesignerModeLabelAdditionalPadding;
        // This uses the form's width, not the footer's, so the label sits 50 px plus its own width
        // from the form's right edge.
        label_designerModeInfo.Left = this.Width - 50 - label_designerModeInfo.Width;

        // Info label
        Label label_info = new Label
        {
            BackColor = ColorTranslator.FromHtml(Style.mainSecondColor),
            Width = footer.Width - label_designerModeInfo.Width - 50 - 25,
            Left = 42,
            Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
            Font = new Font("Segoe UI", 14f, FontStyle.Regular, GraphicsUnit.Pixel),
            ForeColor = ColorTranslator.FromHtml(Style.mainTextThirdColor),
            Text = AppInformation
                .Replace("<appName>", "Scripty")
                .Replace("<version>", "1.5.75")
                .Replace("<pid>", Process.GetCurrentProcess().Id.ToString())
                .Replace("<color>", Style.mainHighlightColor)
                .Replace("<year>", "2024"),
            Name = "lab_vHome_footer_info",
        };
        // The info label's width leaves room for the designer-mode label plus 75 px of margin, so
        // the two labels do not overlap.
        footer.Controls.Add(label_info);
        // Align label vertically
        label_info.Top = (int)Math.Ceiling((decimal)((footer.Height - label_info.Height) / 2)) + DesignerModeLabelAdditionalPadding;

        // Bottom Left Info Logo
        PictureBox infoLogo = new PictureBox
        {
            Left = 15,
            Height = 20,
            Width = 20,
            Top = (int)Math.Ceiling((decimal)((footer.Height - 20) / 2)) - 1 + DesignerModeLabelAdditionalPadding,
            SizeMode = PictureBoxSizeMode.Zoom,
            Image = SvgDocument.FromSvg<SvgDocument>(Model.AppLogoSVG(20, 20, Style.logoColorLight, Style.logoColorDark, License.currentLicenseType)).Draw(),
            BackColor = ColorTranslator.FromHtml(Style.mainSecondColor)
        };
        // The logo bitmap is drawn once from the SVG text made by AppLogoSVG; its colors depend on
        // the style and the current license type.
        footer.Controls.Add(infoLogo);
    }

    // MARK: - Dispose
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing"></param>
    protected override void Dispose(bool disposing)
    {
        // components may be null when nothing was added to it, so Dispose is only called when it
        // exists and disposing is true.
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        // The base form's cleanup runs in every case, including finalization where disposing is
        // false.
        base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(vHome));


        this.SuspendLayout();
        // 
        // vHome
        // 
        this.ClientSize = new System.Drawing.Size(284, 261);
        this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
        this.Name = "vHome";
        this.ResumeLayout(false);
    }
}
