/*
 * Holds two background-worker bodies, the form's closing handler and the builders that create and
 * place the dashboard's controls. The indicator worker polls Runner every GuiUpdateTaskIndicator
 * ms and pushes indicator text and colour to the UI thread through Invoke. It stops after a run of
 * quiet polls. On a user close with unfinished tasks, the closing handler asks for confirmation,
 * shows the shutdown curtain and starts the shutdown worker. That worker cancels task tokens,
 * reports progress in the label built by Layout_vHome_curtainShutDownApp and finally calls
 * Application.Exit.
 */
using NLog;
using Svg;
using System.ComponentModel;
using Scripty.Service;

namespace Scripty.Dashboard
{
    public partial class vHome : Form
    {
        /// <summary>
        /// Worker loop that keeps the global running-tasks indicator current. Increases in the task
        /// count are shown at once; decreases are throttled. The loop ends after (sleepMax /
        /// GuiUpdateTaskIndicator) * 5 quiet polls in a row. For example, with
        /// GuiUpdateTaskIndicator = 100 that is 10 * 5 = 50 polls, about five seconds without
        /// global running tasks.
        /// </summary>
        public void backgroundWorkerUpdateGlobalIndicator_DoWork(object? sender, DoWorkEventArgs e)
        {
            logger.Info("Task global indicator has started");

            //
            // Init indicatior management for BackgroundTaskWorker
            //
            int sleepRepeat = 0;
            // Reference span in ms; each throttled update of a falling count waits until
            // sleepCounter has counted down from this value.
            int sleepMax = 1000;
            // Starts full, so the first decrease is shown only after a full countdown.
            int sleepCounter = sleepMax;

            // Integer division, so the quiet threshold depends on how many whole
            // GuiUpdateTaskIndicator intervals fit into sleepMax.
            while (sleepRepeat < (sleepMax / Runner.GuiUpdateTaskIndicator) * 5)
            {
                // Reset every pass; only the GlobalRunningTasks check below can clear it.
                bool isQuiet = true;

                //
                // New, last or old tasks who where not claimed before
                //
                int GlobalRunningTaskCount = Runner.CountRunningTasks("");

                //
                // At first run lastGlobalRunningTaskCount is 0
                // Show new
                //
                if (lastGlobalRunningTaskCount < GlobalRunningTaskCount)
                {
                    // Built on the worker thread before Invoke, so the UI thread only assigns the
                    // prepared values.
                    string globalInfo = Runner.RunningTasksInfoGlobal();
                    // Invoke runs the delegate on the UI thread and waits for it, because form
                    // properties must not be set from the worker thread.
                    this.Invoke(new Action(() =>
                    {
                        this.RunningTasksIndicatorInfo = globalInfo;
                        // Done colour only when the count is zero; any running task shows the
                        // running colour.
                        this.RunningTasksIndicatorColor = (GlobalRunningTaskCount == 0) ? Style.taskDoneColor : Style.taskRunningColor;
                    }));
                    // Remembering the shown count lets the next pass compare against it; increases
                    // are never throttled.
                    lastGlobalRunningTaskCount = GlobalRunningTaskCount;
                }

                //
                // Delete and claim
                // Task running information has to be redrawn
                //
                if (lastGlobalRunningTaskCount > GlobalRunningTaskCount)
                {
                    // Set new information per sleepMax at lastest
                    if (sleepCounter == 0)
                    {
                        // A falling count is shown only when the countdown has reached zero, so
                        // short dips do not redraw the indicator on every poll.
                        string globalInfo = Runner.RunningTasksInfoGlobal();
                        this.Invoke(new Action(() =>
                        {
                            this.RunningTasksIndicatorInfo = globalInfo;
                            this.RunningTasksIndicatorColor = (GlobalRunningTaskCount == 0) ? Style.taskDoneColor : Style.taskRunningColor;
                        }));
                        // Accepting the lower count ends the decrease branch until the count drops
                        // again.
                        lastGlobalRunningTaskCount = GlobalRunningTaskCount;
                        // Restarts the countdown for the next decrease.
                        sleepCounter = sleepMax;
                    }

                    // Reduce time to 0
                    if (sleepMax > 0)
                    {
                        // Step = sleepMax / (sleepMax / GuiUpdateTaskIndicator). With 100 ms this
                        // is 1000 / 10 = 100, so 1000 reaches 0 after 10 polls. The zero check
                        // above runs before this subtraction, so the update lands on the following
                        // poll. The counter keeps its partial value while the count is not lower.
                        sleepCounter -= sleepMax / (sleepMax / Runner.GuiUpdateTaskIndicator);
                    }
                }

                // Quietness is judged by the GlobalRunningTasks collection, not by the count read
                // from CountRunningTasks.
                if (Runner.GlobalRunningTasks.Count > 0)
                {
                    isQuiet = false;
                }

                if (isQuiet == false)
                {
                    // Any activity restarts the quiet streak, so the exit needs consecutive quiet
                    // polls.
                    sleepRepeat = 0;
                }

                if (isQuiet == true)
                {
                    sleepRepeat++;
                }

                // One poll per GuiUpdateTaskIndicator ms; this also sets the time scale of the
                // countdown and of the quiet threshold.
                Thread.Sleep(Runner.GuiUpdateTaskIndicator);
            }

            logger.Info("Task global indicator is quiet again");
        }

        /// <summary>
        /// Shutdown worker, started only from the closing handler after the user confirms. It first
        /// flags Runner as shutting down. It then loops in 50 ms steps, cancelling task tokens and
        /// updating the progress label, until the tasks settle or the wait runs out, and ends the
        /// application.
        /// </summary>
        public void backgroundWorkerHandleAppShutDown_DoWork(object? sender, DoWorkEventArgs e)
        {
            //
            // Start with emergency shutdown
            //
            Runner.ServiceIsShuttingDown = true;
            logger.Info("Shutting down app has started");

            //
            // Wait for max. waitingTimeMax till the close message is send
            //
            int waitingTime = 0;
            // Upper wait bound in ms; it may be cut to 750 below once nothing is left to wait for.
            int waitingTimeMax = Runner.MaxWaitBeforFinallyShutDownAppAfterXMilliseconds;
            bool stillCancel = false;
            // The loop continues while any foreground task is preparing, running, or finished but
            // not dead. The waitingTime <= 750 term keeps it going for at least 800 ms even when
            // all is idle, so the curtain is visible briefly.
            while (!Runner.NoTaskIsPreparinImForeground()
                || !Runner.NoTaskIsRunningInForeground()
                || !Runner.AllFinishedTasksAreDeadInForeground()
                || waitingTime <= 750)
            {
                //
                // Cancel running tasks
                //
                stillCancel = false;
                // Each pass re-scans all runners, so tasks that appear during the wait are
                // cancelled too.
                foreach (Runner service in Runner.GetCollectionList())
                {
                    // Tokens already cancelled are skipped, so each token is cancelled and logged
                    // once.
                    if (Runner.GetTaskThreadCancellationToken(service.TaskUuid) != null
                        && Runner.GetTaskThreadCancellationToken(service.TaskUuid).IsCancellationRequested == false)
                    {
                        Runner.GetTaskThreadCancellationToken(service.TaskUuid).Cancel();
                        logger.Info("Task " + service.TaskUuid + " has been canceled");
                        // Something was cancelled in this pass, so the shortcut below waits at
                        // least one more pass for it to settle.
                        stillCancel = true;
                    }
                }

                //
                // Edge Case
                // When no task is getting canceled and no task is active anymore, shorten the waiting time
                //
                if (
                    stillCancel == false      // No task is getting canceled
                    && Runner.NoTaskIsPreparinImForeground()
                    && Runner.NoTaskIsRunningInForeground()
                    && Runner.AllFinishedTasksAreDeadInForeground()
                )
                {
                    // Once lowered, the bound stays 750 for the rest of the loop. Example: with a
                    // 5000 ms maximum and all tasks idle, the break at waitingTime = 750 ends the
                    // wait instead of running to 5000.
                    waitingTimeMax = 750;
                }

                //
                // Indicate progress of waiting
                //
                this.Invoke(new Action(() =>
                {
                    // Runs on the UI thread. The label name must match the one set in
                    // Layout_vHome_curtainShutDownApp.
                    PercentageIndicator(waitingTimeMax, waitingTime, "lab_vHome_shutDownInfo");
                }));
                // A configured maximum below 750 never satisfies this test. The loop then ends
                // only through its own condition, once the tasks settle after 750 ms. Example: a
                // maximum of 10000 ms with a stuck task breaks after 200 steps of 50 ms.
                if (waitingTime >= waitingTimeMax && waitingTimeMax >= 750)
                {
                    break;
                }
                else
                {
                    // The counter is advanced by the same 50 ms as the sleep, so it approximates
                    // elapsed time without a clock.
                    waitingTime = waitingTime + 50;
                    Thread.Sleep(50);
                }
            }

            logger.Info("App is shutting down");
            // Application.Exit closes the form with a close reason other than UserClosing, so the
            // closing handler does not ask again and lets the close through.
            Application.Exit();
        }

        /// <summary>
        /// Runs before the form closes.
        /// </summary>
        private void event_vHome_FormClosing(object? sender, FormClosingEventArgs e)
        {
            //
            // Wait till properties are saved
            //
            if (Model.PropertiesXmlObjectSaveToDiskPending == true)
            {
                // Blocks the UI thread in 50 ms steps until the pending flag clears, so the close
                // continues only after the properties are on disk.
                logger.Info("Wait till properties get saved");
                while (Model.PropertiesXmlObjectSaveToDiskPending == true)
                {
                    Thread.Sleep(50);
                }
            }

            //
            // Ask to shut down, in case tasks are still running
            //
            if (!Runner.AllTasksAreFinishedInForeground() && e.CloseReason == CloseReason.UserClosing)
            {
                // Picks the singular text (index 0, caption 4) when at most one task is running,
                // else the plural text (1, 5). Index 2 gets its placeholder replaced with the wait
                // in seconds; for example, 10000 ms gives "10".
                if (MessageBox.Show((Runner.CountRunningTasksGlobal()[0] <= 1 ? MessageBox_taskStillRunning[0] : MessageBox_taskStillRunning[1]) + " " + MessageBox_taskStillRunning[2].Replace("<milliseconds>", TimeSpan.FromMilliseconds(Runner.MaxWaitBeforFinallyShutDownAppAfterXMilliseconds).TotalSeconds.ToString()), Runner.CountRunningTasksGlobal()[0] <= 1 ? MessageBox_taskStillRunning[4] : MessageBox_taskStillRunning[5], MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    // The curtain is created hidden in Layout_vHome_curtainShutDownApp and shown
                    // only after the user agrees.
                    CurtainShutDownApp.Visible = true;
                    // RunWorkerAsync throws on a busy BackgroundWorker, so a second confirmed
                    // close does not restart the shutdown.
                    if (!backgroundWorkerHandleAppShutDown.IsBusy)
                    {
                        backgroundWorkerHandleAppShutDown.RunWorkerAsync();
                    }
                }

                // The close is cancelled for both Yes and No. On Yes, the shutdown worker later
                // ends the app through Application.Exit.
                e.Cancel = true;
            }

            //
            // Just for safety reasons when there could be an indirect close; only when the app closes
            //
            if (Model.InstanceIsInDesignerMode == true && !e.Cancel)
            {
                // Runs only on a close that is actually going ahead, never when it was cancelled
                // above.
                Data.CleanUpInstanceDesignerModeList("data.core.db");
            }
        }

        /// <summary>
        /// Sets the borderless form's fixed size and colours and wires its event handlers. Calling
        /// it a second time would subscribe each handler again.
        /// </summary>
        private void Layout_vHome_control_form()
        {
            this.DoubleBuffered = true;
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            // No automatic scaling, so every pixel position in the layout methods below applies as
            // written.
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = ColorTranslator.FromHtml(Style.mainColor);
            this.ClientSize = new Size(vHome.FormWidth, vHome.FormHeight);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Padding = new Padding(0, 0, 0, 0);
            this.Name = "vHome";
            this.Text = "Scripty";
            this.Icon = ResourceImages.scripty_logo_256;
            // Taken from the screen the form is on when this runs, so maximising fills that
            // screen's working area.
            this.MaximizedBounds = Screen.FromHandle(this.Handle).WorkingArea;
            this.Load += new System.EventHandler(this.event_vHome_Load);
            this.Resize += new System.EventHandler(this.event_vHome_Resize);
            this.FormClosing += new FormClosingEventHandler(this.event_vHome_FormClosing);
            this.Move += new System.EventHandler(this.event_vHome_Move);
            this.ResumeLayout(false);
        }

        //
        // Transparent Focus Catcher
        //
        private void Layout_vHome_control_focusCatcher()
        {
            // Placed at -50,-50 with a size of 40x40, so it lies wholly outside the client area.
            // With TabIndex 0 it can take focus without being seen.
            var element = new Button();
            element.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            element.FlatStyle = FlatStyle.Flat;
            element.FlatAppearance.BorderSize = 0;
            element.Width = 40;
            element.Height = 40;
            element.Top = -50;
            element.Left = -50;
            element.Name = "btn_vHome_focusCatcher";
            element.TabIndex = 0;
            this.Controls.Add(element);
        }

        /// <summary>
        /// Builds the right-anchored view menu bar. Its buttons sit side by side, and the bar's
        /// width is the sum of their widths.
        /// </summary>
        private void Layout_vHome_headerControl_menu()
        {
            //
            // Menu l_r_b Bar
            //
            var element = new Panel();
            element.Anchor = AnchorStyles.Right | AnchorStyles.Top;
            element.Height = 40;
            element.Top = 10;
            element.Name = "pnl_vHome_headerControl_bar";
            this.Controls.Add(element);


            //
            // Calculate Menu Width
            //
            var width = 0;
            // One button per entry of Views.Names; the index is cast to Views.vType, so both lists
            // must stay in the same order.
            for (int i = 0; i < Views.Names.Length; i++)
            {
                var button = new ScriptyButton();
                button.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                button.BackColor = ColorTranslator.FromHtml(Style.mainColor);
                button.ForeColor = ColorTranslator.FromHtml(Style.mainTextColor);
                button.FlatAppearance.MouseOverBackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
                button.FlatAppearance.MouseDownBackColor = ColorTranslator.FromHtml(Style.mainColor);
                button.FlatStyle = FlatStyle.Flat;
                button.FlatAppearance.BorderSize = 0;
                button.AutoSize = true;
                button.Height = 40;
                button.Top = 0;
                button.Left = width;
                button.Text = Views.Names[i];
                // The click handler reads this value to choose the view.
                button.EP_View = (Views.vType)i;
                button.Font = new Font("Segoe UI", 20F, FontStyle.Regular, GraphicsUnit.Pixel);
                button.Padding = new Padding(8, 0, 8, 0);
                button.Name = "btn_vHome_v" + Views.Names[i];
                button.Click += new System.EventHandler(this.event_vHome_Menu_Click);

                element.Controls.Add(button);
                // The next button starts where this one ends; there is no gap between buttons.
                width = width + button.Width + 0;
            }

            //
            // Finally set the width correctly, when calculate by Add
            //
            element.Width = width;
            // Keeps the bar's right edge at x = 1305 whatever the total button width.
            element.Left = 1305 - element.Width;
        }

        //
        // vHome_Menu_Click
        //
        private void event_vHome_Menu_Click(object? sender, EventArgs e)
        {
            // Direct cast, so this handler must only be wired to ScriptyButton controls.
            ScriptyButton btn = (ScriptyButton)sender;
            Menu(btn.EP_View);
        }


        /// <summary>
        /// Covers the whole client area. BringToFront puts it above controls added earlier.
        /// </summary>
        private void Layout_vHome_curtainInitialLoad()
        {
            var element = CurtainInitialLoad;
            element.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            element.BackColor = ColorTranslator.FromHtml(Style.mainColor);
            element.Size = new Size(vHome.FormWidth, vHome.FormHeight);
            element.Top = 0;
            element.Left = 0;
            element.Margin = new Padding(0);
            element.Name = "pnl_vHome_curtainInitialLoad";
            this.Controls.Add(element);
            element.BringToFront();
        }

        /// <summary>
        /// Curtain for view switches. It leaves 173 px above for the header and 40 px below, and is
        /// inset 10 px at each side. For a form of width W and height H it measures W - 20 by H -
        /// 213.
        /// </summary>
        public void Layout_vHome_curtainSwitchLoad()
        {
            int left = 10;
            int xMax = 40;
            int xMin = 173;
            var element = CurtainSwitchLoad;

            element.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            element.BackColor = ColorTranslator.FromHtml(Style.mainColor);
            element.Size = new Size(vHome.FormWidth - left * 2, vHome.FormHeight - xMin - xMax);
            element.Top = xMin;
            element.Left = left;
            element.Margin = new Padding(0);
            element.Name = "pnl_vHome_curtainSwitchLoad";
            this.Controls.Add(element);
            element.BringToFront();

            var background = CurtainSwitchLoadBackground;
            background.BackColor = ColorTranslator.FromHtml(Style.mainColor);
            background.RoundPanelBackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
            // Height FormHeight + 10 - 213, which is 10 px taller than the curtain itself.
            background.Size = new Size(vHome.FormWidth - 2 * vHome.FormPadding, FormHeight + left - xMin - xMax);
            background.Top = 0;
            background.CornerRadius = 15;
            background.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            // Offset by -10 inside a parent already at Left 10, so on the form it starts at
            // FormPadding, in line with the main frame.
            background.Left = vHome.FormPadding - left;
            CurtainSwitchLoad.Controls.Add(background);
        }

        /// <summary>
        /// Full-window curtain for shutdown, created hidden and shown by the closing handler. It
        /// holds a rounded bottom strip, the logo and the progress label.
        /// </summary>
        private void Layout_vHome_curtainShutDownApp()
        {
            int left = 10;
            var element = CurtainShutDownApp;
            element.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            element.BackColor = ColorTranslator.FromHtml(Style.mainColor);
            element.Size = new Size(vHome.FormWidth - left * 2, vHome.FormHeight - left - 50);
            element.Top = left;
            element.Left = left;
            element.Margin = new Padding(0);
            element.Name = "pnl_vHome_curtainShutDownApp";
            element.Visible = false;
            this.Controls.Add(element);
            element.BringToFront();

            //
            // Background
            //
            var curtainShutDownAppBackground = new ScriptyRoundCornerPanel();
            curtainShutDownAppBackground.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            curtainShutDownAppBackground.BackColor = ColorTranslator.FromHtml(Style.mainColor);
            curtainShutDownAppBackground.RoundPanelBackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
            curtainShutDownAppBackground.Size = new Size(FormWidth - 2 * FormPadding, FormHeight);
            // Placed at FormHeight - 75 inside a curtain of height FormHeight - 60, so only its
            // top 15 px, one corner radius, show as a rounded strip.
            curtainShutDownAppBackground.Top = (FormHeight - 65) - left;
            curtainShutDownAppBackground.CornerRadius = 15;
            curtainShutDownAppBackground.Left = FormPadding - left;
            CurtainShutDownApp.Controls.Add(curtainShutDownAppBackground);

            //
            // Picture
            //
            var pictureBox = new PictureBox();
            pictureBox.Width = 320;
            pictureBox.Height = 320;
            pictureBox.Anchor = AnchorStyles.Top;
            pictureBox.Left = (FormWidth - pictureBox.Width) / 2;
            // Centres the 320 px image vertically on y = 364, putting its top at 204.
            pictureBox.Top = (500 - 136) - pictureBox.Height / 2;
            pictureBox.Size = new Size(320, 320);
            pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            // Renders the SVG logo at 512x512, and Zoom scales it down to the 320 px box.
            pictureBox.Image = SvgDocument.FromSvg<SvgDocument>(Model.AppLogoSVG(512, 512, Style.logoColorLight, Style.logoColorDark, Scripty.Service.License.currentLicenseType)).Draw();
            pictureBox.BackColor = ColorTranslator.FromHtml(Style.mainColor);
            CurtainShutDownApp.Controls.Add(pictureBox);

            //
            // PlaceholderText
            //
            var placeholder = new Label();
            placeholder.Left = 0;
            // Sits 75 px below the image: 364 + 160 + 75 = 599.
            placeholder.Top = (500 - 136) + (pictureBox.Height / 2) + 75;
            placeholder.Width = FormWidth - left * 2;
            placeholder.Height = MainFrameTop;
            placeholder.Anchor = AnchorStyles.Top;
            placeholder.TextAlign = ContentAlignment.MiddleCenter;
            placeholder.Font = new Font("Segoe UI", 20F, FontStyle.Regular, GraphicsUnit.Pixel);
            placeholder.Text = Placeholder_appShutDownCurtain;
            // The shutdown worker passes this name to PercentageIndicator, so renaming it here
            // breaks the progress display.
            placeholder.Name = "lab_vHome_shutDownInfo";
            placeholder.BackColor = ColorTranslator.FromHtml(Style.mainColor);
            placeholder.ForeColor = ColorTranslator.FromHtml(Style.mainTextColor);
            CurtainShutDownApp.Controls.Add(placeholder);
        }

        /// <summary>
        /// Content area starting at MainFrameTop and inset by FormPadding on both sides; it has a
        /// fixed 850 px height and grows with the form through its anchors.
        /// </summary>
        private void Layout_vHome_mainFrame()
        {
            var mainFrame = new Panel();
            mainFrame.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            mainFrame.BackColor = ColorTranslator.FromHtml(Style.mainColor);
            mainFrame.Size = new Size(vHome.FormWidth - (vHome.FormPadding * 2), 850);
            mainFrame.Top = vHome.MainFrameTop;
            mainFrame.Left = vHome.FormPadding;
            mainFrame.Margin = new Padding(0);
            mainFrame.Name = "pnl_vHome_mainFrame";
            this.Controls.Add(mainFrame);
        }

        private void Layout_vHome_mainFrame_footerLid()
        {
            var element = new ScriptyRoundCornerPanel();
            element.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            element.BackColor = ColorTranslator.FromHtml(Style.mainColor);
            element.RoundPanelBackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
            element.Size = new Size(FormWidth - 2 * FormPadding, 30);
            // Fixed y of 855, bottom-anchored, so it follows the form's lower edge when resized.
            element.Top = 855;
            element.CornerRadius = 15;
            element.Left = FormPadding;
            element.Name = "pnl_vHome_mainFrame_footerLid";
            this.Controls.Add(element);
        }

        /// <summary>
        /// Builds the task indicator from three nested 32x32 round buttons. Paddings 4, 6 and 8
        /// with circle sizes 24, 20 and 16 all centre on 16 (4 + 12, 6 + 10, 8 + 8), so the circles
        /// are concentric. The middle circle in the main colour shows as a gap ring between outer
        /// and inner.
        /// </summary>
        private void Layout_vHome_headerControl_runningTasksIndicator()
        {
            //
            // Outer Circle
            //
            var indicatorOuter = new ScriptyRoundButton();
            indicatorOuter.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            indicatorOuter.Left = 14;
            indicatorOuter.Top = 14;
            indicatorOuter.Size = new Size(32, 32);
            indicatorOuter.FlatStyle = FlatStyle.Flat;
            indicatorOuter.FlatAppearance.BorderSize = 0;
            indicatorOuter.FlatAppearance.MouseOverBackColor = Color.Transparent;
            indicatorOuter.FlatAppearance.MouseDownBackColor = Color.Transparent;
            indicatorOuter.CirclePadding = 4;
            indicatorOuter.Padding = new Padding(0);
            indicatorOuter.CircleSize = 24;
            // Starts in the done colour until the indicator worker reports running tasks.
            indicatorOuter.CircleColor = ColorTranslator.FromHtml(Style.taskDoneColor);
            indicatorOuter.BackColor = ColorTranslator.FromHtml(Style.mainColor);
            indicatorOuter.Name = "btn_vHome_headerControl_runningTasksIndicatorOuter";
            this.Controls.Add(indicatorOuter);

            //
            // Middle Circle
            //
            var indicatorMiddle = new ScriptyRoundButton();
            indicatorMiddle.Left = 0;
            indicatorMiddle.Top = 0;
            indicatorMiddle.Size = new Size(32, 32);
            indicatorMiddle.FlatStyle = FlatStyle.Flat;
            indicatorMiddle.FlatAppearance.BorderSize = 0;
            indicatorMiddle.FlatAppearance.MouseOverBackColor = ColorTranslator.FromHtml(Style.mainColor);
            indicatorMiddle.FlatAppearance.MouseDownBackColor = ColorTranslator.FromHtml(Style.mainColor);
            indicatorMiddle.CirclePadding = 6;
            indicatorMiddle.CircleSize = 20;
            indicatorMiddle.CircleColor = ColorTranslator.FromHtml(Style.mainColor);
            indicatorMiddle.BackColor = Color.Transparent;
            indicatorMiddle.Name = "btn_vHome_headerControl_runningTasksIndicatorMiddle";
            indicatorOuter.Controls.Add(indicatorMiddle);

            //
            // Inner Circle
            //
            var indicatorInner = new ScriptyRoundButton();
            indicatorInner.Left = 0;
            indicatorInner.Top = 0;
            indicatorInner.Size = new Size(32, 32);
            indicatorInner.FlatStyle = FlatStyle.Flat;
            indicatorInner.FlatAppearance.BorderSize = 0;
            indicatorInner.FlatAppearance.MouseOverBackColor = Color.Transparent;
            indicatorInner.FlatAppearance.MouseDownBackColor = Color.Transparent;
            indicatorInner.CirclePadding = 8;
            indicatorInner.CircleSize = 16;
            indicatorInner.CircleColor = ColorTranslator.FromHtml(Style.taskDoneColor);
            indicatorInner.BackColor = Color.Transparent;
            indicatorInner.Name = "btn_vHome_headerControl_runningTasksIndicatorInner";
            indicatorMiddle.Controls.Add(indicatorInner);
        }

        private void Layout_vHome_headerControl_runningTasksInfo()
        {
            // Text button for the running-tasks info, placed at x = 45, just right of the
            // indicator. Clicking it calls event_focusCatcher.
            var button = new ScriptyButton();
            button.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            button.BackColor = ColorTranslator.FromHtml(Style.mainColor);
            button.ForeColor = ColorTranslator.FromHtml(Style.mainTextThirdColor);
            button.FlatStyle = FlatStyle.Flat;
            button.FlatAppearance.BorderSize = 0;
            button.FlatAppearance.MouseOverBackColor = ColorTranslator.FromHtml(Style.mainColor);
            button.FlatAppearance.MouseDownBackColor = ColorTranslator.FromHtml(Style.mainColor);
            button.AutoSize = true;
            button.Height = 40;
            button.TextAlign = ContentAlignment.MiddleLeft;
            button.Top = 10;
            button.Left = 45;
            button.Font = new Font("Segoe UI", 16F, FontStyle.Regular, GraphicsUnit.Pixel);
            button.Padding = new Padding(0);
            button.Click += new System.EventHandler(this.event_focusCatcher);
            button.Name = "btn_vHome_headerControl_runningTasksInfo";

            this.Controls.Add(button);
            button.BringToFront();
        }

        private void Layout_vHome_headerControl_close()
        {
            var button = new ScriptyRoundButton();
            // Right-aligned inside FormPadding and anchored right, so it stays at the corner when
            // the form is resized.
            button.Left = vHome.FormWidth - vHome.FormPadding - 24;
            button.Top = vHome.FormPadding;
            button.Size = new Size(24, 24);
            button.FlatStyle = FlatStyle.Flat;
            button.FlatAppearance.BorderSize = 0;
            button.FlatAppearance.MouseOverBackColor = ColorTranslator.FromHtml(Style.mainColor);
            button.FlatAppearance.MouseDownBackColor = ColorTranslator.FromHtml(Style.mainColor);
            button.CirclePadding = 4;
            button.CircleSize = 16;
            button.CircleColor = ColorTranslator.FromHtml(Style.outputTextSecondColor);
            button.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            button.BackColor = ColorTranslator.FromHtml(Style.mainColor);
            button.Click += new System.EventHandler(this.btn_menu_close_Click);
            button.Name = "btn_vHome_close";
            button.Cursor = Cursors.Hand;
            this.Controls.Add(button);

            new ScriptyToolTip().SetToolTip(button, ToolTipText_closeWindow);
        }

        private void Layout_vHome_headerControl_fullSize()
        {
            var button = new ScriptyRoundButton();
            // One 24 px button plus a 10 px gap to the left of the close button.
            button.Left = vHome.FormWidth - vHome.FormPadding - 24 - 10 - 24;
            button.Top = vHome.FormPadding;
            button.Size = new Size(24, 24);
            button.FlatStyle = FlatStyle.Flat;
            button.FlatAppearance.BorderSize = 0;
            button.FlatAppearance.MouseOverBackColor = ColorTranslator.FromHtml(Style.mainColor);
            button.FlatAppearance.MouseDownBackColor = ColorTranslator.FromHtml(Style.mainColor);
            button.CirclePadding = 4;
            button.CircleSize = 16;
            button.CircleColor = ColorTranslator.FromHtml(Style.mainHighlightColor);
            button.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            button.BackColor = ColorTranslator.FromHtml(Style.mainColor);
            button.Click += new System.EventHandler(this.btn_menu_fullscreen_Click);
            button.Name = "btn_vHome_fullsize";
            button.Cursor = Cursors.Hand;
            this.Controls.Add(button);

            new ScriptyToolTip().SetToolTip(button, ToolTipText_fullScreenMode);
        }
    }
}
