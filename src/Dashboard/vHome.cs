/*
 * Main dashboard window: a borderless form that draws its own background and bottom border, does
 * its own resize hit-testing and window dragging, and hosts six child views stacked in one panel.
 * The constructor loads the NLog configuration, builds every control, builds the images and wires
 * the two static background workers. On Load the child views are created and docked before Menu
 * opens the first one, since Menu calls into those views. One shared WinForms timer hides both
 * loading curtains, so the two curtain handlers manage their own subscriptions to it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NLog;
using NLog.Targets;
using Scripty.Service;

namespace Scripty.Dashboard
{
	public partial class vHome : Form
	{
		public const int FormPadding = 18;

		public const int MainFrameTop = 60;

		public const int ListViewItemHeight = 36;

		public const int FormWidth = 1440;

		public const int FormHeight = 960;

		/// <summary>
		/// Delay before the curtain shown at startup is hidden; used by OpensCurtainCountdown.
		/// </summary>
		private const int OpensInitialLoadCurtainAfterXMilliseconds = 500;

		/// <summary>
		/// Delay before the curtain shown while switching views is hidden; used by
		/// OpensCurtainSwitchLoad.
		/// </summary>
		private const int OpensSwitchLoadCurtainAfterXMilliseconds = 250;

		/// <summary>
		/// Static, yet reassigned by every vHome constructor, so it refers to the worker of the
		/// most recently built form.
		/// </summary>
		public static BackgroundWorker backgroundWorkerHandleAppShutDown;

		public static BackgroundWorker backgroundWorkerUpdateGlobalIndicator;

		private Controls controls;

		private IContainer components;

		[DllImport("user32.dll")]
		public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

		[DllImport("user32.dll")]
		public static extern bool ReleaseCapture();

		[DllImport("User32.dll", CharSet = CharSet.Auto)]
		public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

		[DllImport("User32.dll")]
		private static extern IntPtr GetWindowDC(IntPtr hWnd);

		private const int WM_NCLBUTTONDOWN = 0xA1;

		private const int HT_CAPTION = 0x2;

		private const int CS_DROPSHADOW = 0x00020000;

		private const int WM_NCCALCSIZE = 0x0083;

		private const int WM_NCACTIVATE = 0x0086;

		private const int WM_NCHITTEST = 0x84;

		private const int WS_SIZEBOX = 0x00040000;

		/// <summary>
		/// Hit-test codes returned from WM_NCHITTEST so that Windows treats a point as a window
		/// edge or corner and resizes from it.
		/// </summary>
		private const int HTLEFT = 10;

		private const int HTRIGHT = 11;

		private const int HTTOP = 12;

		private const int HTTOPLEFT = 13;

		private const int HTTOPRIGHT = 14;

		private const int HTBOTTOM = 15;

		private const int HTBOTTOMLEFT = 16;

		private const int HTBOTTOMRIGHT = 17;

		private const int WM_NCPAINT = 0x0085;

		/// <summary>
		/// The eight edge and corner bands are in client coordinates and are WindowPadding thick.
		/// When WindowPadding is 0 they have zero width or height, so Contains is false and no edge
		/// resizing happens.
		/// </summary>
		private Rectangle Top
		{
			get { return new Rectangle(0, 0, ClientSize.Width, WindowPadding); }
		}

		private Rectangle Left
		{
			get { return new Rectangle(0, 0, WindowPadding, ClientSize.Height); }
		}

		private Rectangle Bottom
		{
			get { return new Rectangle(0, ClientSize.Height - WindowPadding, ClientSize.Width, WindowPadding); }
		}

		private Rectangle Right
		{
			get { return new Rectangle(ClientSize.Width - WindowPadding, 0, WindowPadding, ClientSize.Height); }
		}

		private Rectangle TopLeft
		{
			get { return new Rectangle(0, 0, WindowPadding, WindowPadding); }
		}

		private Rectangle TopRight
		{
			get { return new Rectangle(ClientSize.Width - WindowPadding, 0, WindowPadding, WindowPadding); }
		}

		private Rectangle BottomLeft
		{
			get { return new Rectangle(0, ClientSize.Height - WindowPadding, WindowPadding, WindowPadding); }
		}

		private Rectangle BottomRight
		{
			get
			{
				return new Rectangle(ClientSize.Width - WindowPadding, ClientSize.Height - WindowPadding, WindowPadding,
					WindowPadding);
			}
		}

		/// <summary>
		/// Returning before base.WndProc on WM_NCCALCSIZE reserves no non-client area, so the
		/// client area covers the whole window.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			//Suppress native border drawing (to prevent double border thickness)
			if (m.Msg == WM_NCCALCSIZE)
			{
				return;
			}

			//Block toggling when in focus
			if (m.Msg == WM_NCACTIVATE)
			{
				// An lParam of -1 on WM_NCACTIVATE tells the default handler not to repaint the
				// non-client area when activation changes.
				m.LParam = new IntPtr(-1);
			}

			//Body
			base.WndProc(ref m);

			//Make form resizeable
			if (m.Msg == WM_NCHITTEST)
			{
				// base.WndProc has already set a default result, which is overwritten only when
				// the cursor lies in a border band. Corners are tested before edges because each
				// corner square also lies inside two edge bands. With WindowPadding 4, the point
				// (2,2) is in both Top and Left, but the first test returns HTTOPLEFT.
				var cursor = PointToClient(Cursor.Position);

				if (TopLeft.Contains(cursor))
				{
					m.Result = (IntPtr)HTTOPLEFT;
				}
				else if (TopRight.Contains(cursor))
				{
					m.Result = (IntPtr)HTTOPRIGHT;
				}
				else if (BottomLeft.Contains(cursor))
				{
					m.Result = (IntPtr)HTBOTTOMLEFT;
				}
				else if (BottomRight.Contains(cursor))
				{
					m.Result = (IntPtr)HTBOTTOMRIGHT;
				}
				else if (Top.Contains(cursor))
				{
					m.Result = (IntPtr)HTTOP;
				}
				else if (Left.Contains(cursor))
				{
					m.Result = (IntPtr)HTLEFT;
				}
				else if (Right.Contains(cursor))
				{
					m.Result = (IntPtr)HTRIGHT;
				}
				else if (Bottom.Contains(cursor))
				{
					m.Result = (IntPtr)HTBOTTOM;
				}
			}
		}

		protected override CreateParams CreateParams
		{
			get
			{
				var parameters = base.CreateParams;
				// WS_SIZEBOX marks the window as resizable to the system, which the edge codes
				// returned from WndProc rely on.
				parameters.Style = parameters.Style | WS_SIZEBOX;

				return parameters;
			}
		}

		// draw the form background and its bottom border
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			using (var brush = new SolidBrush(ColorTranslator.FromHtml(Style.mainColor)))
			{
				using (var brush2 = new SolidBrush(ColorTranslator.FromHtml(Style.mainSecondColor)))
				{
					// Fills the whole form with the main color, then draws a strip BorderSize high
					// along the bottom. The strip is inset FormPadding on the left and 36 (twice
					// FormPadding) in width, so at Width 1440 it runs from x=18 to x=1422 and
					// leaves 18 pixels on each side.
					e.Graphics.FillRectangle(brush, new Rectangle(0, 0, Width, Height));
					e.Graphics.FillRectangle(brush2,
						new Rectangle(FormPadding, Height - BorderSize, Width - 36,
							BorderSize));
				}
			}
		}

		/// <summary>
		/// Shared by both curtains. The interval and Tick handlers are set just before each start,
		/// so the most recent call decides the delay.
		/// </summary>
		private System.Windows.Forms.Timer Timer = new System.Windows.Forms.Timer();

		public static System.Drawing.Image SvgRocket,
			SvgAddNewTask,
			SvgDeleteParameter,
			SvgCreateEverthing,
			SvgEditScriptyCode,
			SvgKillRunningTask,
			SvgExtraOptions,
			SvgTaskInfo,
			SvgClearTaskHistory,
			SvgEditTask,
			SvgSortTasks,
			SvgCloneTask,
			SvgDeleteTask,
			SvgMultiRocket,
			SvgAddTasks,
			SvgAddFollowedBys,
			SvgAddKeys,
			SvgArrowUp,
			SvgArrowUpDisabled,
			SvgArrowDown,
			SvgArrowDownDisabled,
			SvgAddNewShortcut,
			SvgDeleteShortcut,
			SvgDeleteShortcutItem,
			SvgAddNewItem,
			SvgEditItem,
			SvgDeleteItem,
			SvgDeactivateItem,
			SvgReactivateItem,
			SvgImportItem,
			SvgExportItem,
			SvgDeleteDisabledItem,
			SvgDeactivateDisabledItem,
			SvgReactivateDisabledItem,
			SvgImportDisabledItem,
			SvgExportDisabledItem,
			SvgRocketDisabled,
			SvgRocketDeleted;

		/// <summary>
		/// The order matters: Style.Colors() runs before any layout method, since those read the
		/// colors. The curtains are laid out after the main frame and footer.
		/// </summary>
		public vHome()
		{
			// Setup NLog API
			LogManager.Setup().LoadConfigurationFromFile(System.IO.Path.Combine(Model.DefaultAppDirectories(Model.AppDirectories.Config), "log.config"), true);
			backgroundWorkerHandleAppShutDown = new BackgroundWorker();
			backgroundWorkerUpdateGlobalIndicator = new BackgroundWorker();

			SetStyle(ControlStyles.ResizeRedraw, true);
			SuspendLayout();
			Style.Colors(); // init colors for use

			controls = new Controls();
			{
				Layout_vHome_control_form();
				Layout_vHome_control_focusCatcher();
				Layout_vHome_headerControl_close();
				Layout_vHome_headerControl_fullSize();
				Layout_vHome_headerControl_minimize();
				Layout_vHome_headerControl_menu();
				Layout_vHome_headerControl_runningTasksIndicator();
				Layout_vHome_headerControl_runningTasksInfo();
				Layout_vHome_headerControl_windowBar();
				Layout_vHome_footer();
				Layout_vHome_mainFrame_footerLid();
				Layout_vHome_mainFrame();
				Layout_vHome_curtainSwitchLoad();
				Layout_vHome_curtainInitialLoad();
				Layout_vHome_curtainShutDownApp();
			}

			buildSvgImagesFromColorConfig();

			backgroundWorkerHandleAppShutDown.DoWork += new DoWorkEventHandler(backgroundWorkerHandleAppShutDown_DoWork);
			backgroundWorkerUpdateGlobalIndicator.DoWork +=
				new DoWorkEventHandler(backgroundWorkerUpdateGlobalIndicator_DoWork);
			// Tasks that another process runs in the background start the indicator too
			Runner.GlobalRunningTasks.CollectionChanged += (sender, e) =>
			{
				// RunWorkerAsync throws if the worker is already running, so the IsBusy check lets
				// repeated collection changes start at most one run. This handler runs on
				// whichever thread changes the collection.
				if (Runner.GlobalRunningTasks.Count > 0 && !backgroundWorkerUpdateGlobalIndicator.IsBusy) backgroundWorkerUpdateGlobalIndicator.RunWorkerAsync();
			};
		}

		public void Layout_setChildViews()
		{
			{
				// Each view is made non-top-level so it can be added as a child control of the
				// main frame panel instead of opening as its own window.
				Views.viewTopics = new vTopics(this)
				{
					TopLevel = false,
					TopMost = false
				};

				Views.viewAccounts = new vAccounts(this)
				{
					TopLevel = false,
					TopMost = false
				};

				Views.viewTasks = new vTasks(this)
				{
					TopLevel = false,
					TopMost = false
				};

				Views.viewTrails = new vTrails(this)
				{
					TopLevel = false,
					TopMost = false
				};

				Views.viewKeys = new vKeys(this)
				{
					TopLevel = false,
					TopMost = false
				};

				Views.viewSettings = new vSettings(this)
				{
					TopLevel = false,
					TopMost = false
				};
			}

			// Every view is sized to the main frame panel and anchored on all four sides, so it
			// resizes with the panel. All six are shown and stacked in the same panel, and Menu
			// chooses the visible one by bringing it to the front. Controls.Find(...)[0] throws if
			// no control with that name exists.
			Views.viewTopics.Width = ((Panel)Controls.Find("pnl_vHome_mainFrame", true)[0]).Width;
			Views.viewTopics.Height = ((Panel)Controls.Find("pnl_vHome_mainFrame", true)[0]).Height;
			Views.viewTopics.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			Views.viewTopics.Show();
			((Panel)Controls.Find("pnl_vHome_mainFrame", true)[0]).Controls.Add(Views.viewTopics);

			Views.viewAccounts.Width = ((Panel)Controls.Find("pnl_vHome_mainFrame", true)[0]).Width;
			Views.viewAccounts.Height = ((Panel)Controls.Find("pnl_vHome_mainFrame", true)[0]).Height;
			Views.viewAccounts.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			Views.viewAccounts.Show();
			((Panel)Controls.Find("pnl_vHome_mainFrame", true)[0]).Controls.Add(Views.viewAccounts);

			Views.viewTasks.Width = ((Panel)Controls.Find("pnl_vHome_mainFrame", true)[0]).Width;
			Views.viewTasks.Height = ((Panel)Controls.Find("pnl_vHome_mainFrame", true)[0]).Height;
			Views.viewTasks.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			Views.viewTasks.Show();
			((Panel)Controls.Find("pnl_vHome_mainFrame", true)[0]).Controls.Add(Views.viewTasks);

			Views.viewTrails.Width = ((Panel)Controls.Find("pnl_vHome_mainFrame", true)[0]).Width;
			Views.viewTrails.Height = ((Panel)Controls.Find("pnl_vHome_mainFrame", true)[0]).Height;
			Views.viewTrails.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			Views.viewTrails.Show();
			((Panel)Controls.Find("pnl_vHome_mainFrame", true)[0]).Controls.Add(Views.viewTrails);

			Views.viewKeys.Width = ((Panel)Controls.Find("pnl_vHome_mainFrame", true)[0]).Width;
			Views.viewKeys.Height = ((Panel)Controls.Find("pnl_vHome_mainFrame", true)[0]).Height;
			Views.viewKeys.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			Views.viewKeys.Show();
			((Panel)Controls.Find("pnl_vHome_mainFrame", true)[0]).Controls.Add(Views.viewKeys);

			Views.viewSettings.Width = ((Panel)Controls.Find("pnl_vHome_mainFrame", true)[0]).Width;
			Views.viewSettings.Height = ((Panel)Controls.Find("pnl_vHome_mainFrame", true)[0]).Height;
			Views.viewSettings.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			Views.viewSettings.Show();
			((Panel)Controls.Find("pnl_vHome_mainFrame", true)[0]).Controls.Add(Views.viewSettings);
		}

		/// <summary>
		/// The assigned value is ignored; any assignment switches to the named view.
		/// </summary>
		public bool JumpToViewTopics
		{
			set { Menu(Views.vType.Topics); }
		}

		public bool JumpToViewAccounts
		{
			set { Menu(Views.vType.Accounts); }
		}

		public bool JumpToViewTasks
		{
			set { Menu(Views.vType.Tasks); }
		}

		public bool JumpToViewTraisl
		{
			set { Menu(Views.vType.Trails); }
		}

		public bool JumpToViewCronjobs
		{
			// Opens the Keys view.
			set { Menu(Views.vType.Keys); }
		}

		public bool JumpToViewSettings
		{
			set { Menu(Views.vType.Settings); }
		}

		/// <summary>
		/// Shows the switch curtain but does not hide it; hiding is done by OpensCurtainSwitchLoad
		/// through the OpenSwitchLoadCurtain setter. All menu buttons are reset to the normal text
		/// color before one is highlighted. The button name is built from Views.Names indexed by
		/// the enum value, so the order of Names must match vType.
		/// </summary>
		public void Menu(Views.vType View)
		{
			CurtainSwitchLoad.Visible = true;

			foreach (var vType in Views.Names)
			{
				((Button)Controls.Find("btn_vHome_v" + vType, true)[0]).ForeColor =
					ColorTranslator.FromHtml(Style.mainTextColor);
			}

			// Views.CurrentView still holds the previous view here, because it is updated only at
			// the end. That lets this switch close the view being left before the new one opens.
			switch (Views.CurrentView)
			{
				case Views.vType.Topics:
					Views.viewTopics.CloseViewEvent();
					break;
				case Views.vType.Accounts:
					Views.viewAccounts.CloseViewEvent();
					break;
				case Views.vType.Tasks:
					Views.viewTasks.CloseViewEvent();
					break;
				case Views.vType.Trails:
					Views.viewTrails.CloseViewEvent();
					break;
				case Views.vType.Keys:
					Views.viewKeys.CloseViewEvent();
					break;
				case Views.vType.Settings:
					Views.viewSettings.CloseViewEvent();
					break;
			}

			((Button)Controls.Find("btn_vHome_v" + Views.Names[(int)View], true)[0]).ForeColor =
				ColorTranslator.FromHtml(Style.mainHighlightColor);
			((Panel)Controls.Find("pnl_vHome_mainFrame_footerLid", true)[0]).Hide();

			// Each view receives OpenViewEvent, is brought to the front of the stacked views, and
			// only then receives VisibleViewEvent.
			switch (View)
			{
				case Views.vType.Topics:
					Views.viewTopics.OpenViewEvent();
					Views.viewTopics.BringToFront();
					Views.viewTopics.VisibleViewEvent();
					break;
				case Views.vType.Accounts:
					Views.viewAccounts.OpenViewEvent();
					Views.viewAccounts.BringToFront();
					Views.viewAccounts.VisibleViewEvent();
					break;
				case Views.vType.Tasks:
					Views.viewTasks.OpenViewEvent();
					Views.viewTasks.BringToFront();
					Views.viewTasks.VisibleViewEvent();
					break;
				case Views.vType.Trails:
					Views.viewTrails.OpenViewEvent();
					Views.viewTrails.BringToFront();
					Views.viewTrails.VisibleViewEvent();
					break;
				case Views.vType.Keys:
					Views.viewKeys.OpenViewEvent();
					Views.viewKeys.BringToFront();
					Views.viewKeys.VisibleViewEvent();
					break;
				case Views.vType.Settings:
					Views.viewSettings.OpenViewEvent();
					Views.viewSettings.BringToFront();
					Views.viewSettings.VisibleViewEvent();
					break;
			}

			Views.CurrentView = View;
		}

		/// <summary>
		/// Any assignment starts the timer that hides the switch curtain after
		/// OpensSwitchLoadCurtainAfterXMilliseconds.
		/// </summary>
		public bool OpenSwitchLoadCurtain
		{
			set { OpensCurtainSwitchLoad(); }
		}

		#region RunningTasksIndicator

		/// <summary>
		/// The assigned text replaces the caption of the running-tasks info button.
		/// </summary>
		public string RunningTasksIndicatorInfo
		{
			set { ((Button)Controls.Find("btn_vHome_headerControl_runningTasksInfo", true)[0]).Text = value; }
		}

		/// <summary>
		/// Takes an HTML color string and applies it to both the outer and inner indicator circles.
		/// Only the inner one is invalidated here.
		/// </summary>
		public string RunningTasksIndicatorColor
		{
			set
			{
				((ScriptyRoundButton)Controls.Find("btn_vHome_headerControl_runningTasksIndicatorOuter", true)[0]).CircleColor
					= ColorTranslator.FromHtml(value);
				((ScriptyRoundButton)Controls.Find("btn_vHome_headerControl_runningTasksIndicatorInner", true)[0]).CircleColor
					= ColorTranslator.FromHtml(value);
				((ScriptyRoundButton)Controls.Find("btn_vHome_headerControl_runningTasksIndicatorInner", true)[0]).Invalidate();
			}
		}

		#endregion

		#region Events

		/// <summary>
		///     Load
		/// </summary>
		private void event_vHome_Load(object sender, EventArgs e)
		{
			// Child views must exist before Menu runs below, because Menu calls methods on them.
			Layout_setChildViews();

			RunningTasksIndicatorInfo = Runner.RunningTasksInfoGlobal();
			// The indicator shows the done color when the count is zero and the running color
			// otherwise.
			RunningTasksIndicatorColor = Runner.CountRunningTasks("") == 0
				? Style.taskDoneColor
				: Style.taskRunningColor;

			Menu(Views.vType.Topics);
			// The startup curtain is hidden after OpensInitialLoadCurtainAfterXMilliseconds, once
			// the first view has been opened.
			OpensCurtainCountdown();
		}

		/// <summary>
		///     FocusCatcher
		/// </summary>
		private void event_focusCatcher(object sender, EventArgs e)
		{
			FocusCatcher();
		}

		/// <summary>
		///     Opens Curtain (1)
		/// </summary>
		private void event_OpensCurtain_do(object sender, EventArgs e)
		{
			// The handler detaches itself, so later starts of the shared timer for the switch
			// curtain do not run it again. The drop shadow is applied once the startup curtain is
			// gone.
			CurtainInitialLoad.Visible = false;
			Timer.Stop();
			Timer.Tick -= new EventHandler(event_OpensCurtain_do);
			new DropShadow().ApplyShadows(this);
		}

		/// <summary>
		///     Opens Switch Curtain (2)
		/// </summary>
		private void event_OpensSwitchCurtain_do(object sender, EventArgs e)
		{
			// This handler stays subscribed after it fires. OpensCurtainSwitchLoad removes it
			// before adding it so it is attached at most once.
			Timer.Stop();
			CurtainSwitchLoad.Visible = false;
		}

		#endregion

		#region Helpers

		/// <summary>
		/// Moves keyboard focus onto the btn_vHome_focusCatcher button, taking it off whatever
		/// control held it.
		/// </summary>
		public void FocusCatcher()
		{
			((Button)Controls.Find("btn_vHome_focusCatcher", true)[0]).Focus();
		}

		private void event_vHome_Resize(object sender, EventArgs e)
		{
			// WindowPadding sets the thickness of the resize bands used in WndProc. It is
			// BorderSize only in the normal state, so a maximized or minimized window has no
			// resize edges.
			if (WindowState == FormWindowState.Maximized)
			{
				FullScreen = true;
				WindowPadding = 0;
			}

			if (WindowState == FormWindowState.Normal)
			{
				FullScreen = false;
				WindowPadding = BorderSize;
			}

			if (WindowState == FormWindowState.Minimized)
			{
				FullScreen = false;
				WindowPadding = 0;
			}

			// The form is repainted so the background and bottom strip match the new size; the
			// switch curtain background is repainted too.
			Invalidate();
			CurtainSwitchLoadBackground.Invalidate();
		}

		private void event_vHome_Move(object sender, EventArgs e)
		{
			Invalidate();
		}

		private void WindowBar_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				if (Environment.OSVersion.Platform == PlatformID.Win32NT)
				{
					// On Windows, releasing mouse capture and sending WM_NCLBUTTONDOWN with
					// HT_CAPTION makes the system drag the window as if its title bar had been
					// pressed.
					ReleaseCapture();
					SendMessage(Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);
				}
				// Without user32 the window follows the mouse itself
				WindowBarDragStart = e.Location;
			}
		}

		/// <summary>
		/// Point in window-bar coordinates where the left button went down; only the non-Windows
		/// path in WindowBar_MouseMove reads it.
		/// </summary>
		private Point WindowBarDragStart;

		private void WindowBar_MouseMove(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left && Environment.OSVersion.Platform != PlatformID.Win32NT)
			{
				// Moves the window by the cursor's offset from the press point, so the grabbed
				// spot stays under the cursor. Pressed at (100,10) and now at (130,12), the window
				// shifts by +30, +2.
				Location = new Point(Location.X + e.X - WindowBarDragStart.X, Location.Y + e.Y - WindowBarDragStart.Y);
			}
		}

		private void OpensCurtainCountdown()
		{
			Timer.Interval = OpensInitialLoadCurtainAfterXMilliseconds;
			// Subscribed here and removed by event_OpensCurtain_do when it fires, so it runs only
			// once per call.
			Timer.Tick += new EventHandler(event_OpensCurtain_do);
			Timer.Start();
		}

		private void OpensCurtainSwitchLoad()
		{
			Timer.Interval = OpensSwitchLoadCurtainAfterXMilliseconds;
			Timer.Tick -= new EventHandler(event_OpensSwitchCurtain_do);
			Timer.Tick += new EventHandler(event_OpensSwitchCurtain_do);
			Timer.Start();
		}

		private void btn_menu_close_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void btn_menu_minimize_Click(object sender, EventArgs e)
		{
			WindowState = FormWindowState.Minimized;
		}

		private void btn_menu_fullscreen_Click(object sender, EventArgs e)
		{
			// This flips between maximized and normal. event_vHome_Resize sets FullScreen again to
			// match the resulting WindowState.
			if (!FullScreen)
			{
				WindowState = FormWindowState.Maximized;
				FullScreen = true;
			}
			else
			{
				WindowState = FormWindowState.Normal;
				FullScreen = false;
			}
		}

		#endregion
	}
}
