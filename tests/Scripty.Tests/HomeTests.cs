using System.Windows.Forms;
using Scripty.Dashboard;

namespace Scripty.Tests
{
    public class Home
    {
        /// <summary>
        /// Lets the window's message loop run, its timers included
        /// </summary>
        internal static void Pump(int Milliseconds)
        {
            var Until = DateTime.Now.AddMilliseconds(Milliseconds);
            while (DateTime.Now < Until)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        [Fact]
        public void MenuShowsEachViewAndLiftsTheCurtain()
        {
            Given.App();
            using (var Window = new vHome())
            {
                Window.Show();
                Pump(800);
                Control Frame = Window.Controls.Find("pnl_vHome_mainFrame", true)[0];
                Control Curtain = Window.Controls.Find("pnl_vHome_curtainSwitchLoad", true)[0];
                Form[] Views = { Dashboard.Views.viewTopics, Dashboard.Views.viewAccounts, Dashboard.Views.viewTasks, Dashboard.Views.viewTrails, Dashboard.Views.viewKeys, Dashboard.Views.viewSettings };
                Assert.Equal(Dashboard.Views.vType.Topics, Dashboard.Views.CurrentView);

                foreach (Views.vType View in new[] { Dashboard.Views.vType.Accounts, Dashboard.Views.vType.Tasks, Dashboard.Views.vType.Trails, Dashboard.Views.vType.Keys, Dashboard.Views.vType.Settings, Dashboard.Views.vType.Topics })
                {
                    ((Button)Window.Controls.Find("btn_vHome_v" + View, true)[0]).PerformClick();
                    Assert.True(Curtain.Visible);
                    Pump(600);
                    Assert.Equal(View, Dashboard.Views.CurrentView);
                    Assert.Equal(0, Frame.Controls.GetChildIndex(Views[(int)View]));
                    Assert.False(Curtain.Visible);
                }
                Window.Close();
            }
        }
    }
}
