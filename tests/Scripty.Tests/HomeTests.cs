/*
 * Clicks each menu button of the main window in turn and checks that the loading curtain shows
 * right after the click, then that the chosen view becomes current and frontmost in the main frame
 * with the curtain hidden.
 */
using System.Windows.Forms;
using Scripty.Dashboard;

namespace Scripty.Tests
{
    public class Home
    {
        [Fact]
        public void MenuShowsEachViewAndLiftsTheCurtain() => Gui.Run(() =>
        {
            vHome Window = Gui.Window;
            Control Frame = Window.Controls.Find("pnl_vHome_mainFrame", true)[0];
            Control Curtain = Window.Controls.Find("pnl_vHome_curtainSwitchLoad", true)[0];
            // Indexed by the integer value of the view type, so this order has to match the order
            // of Views.vType.
            Form[] Views = { Dashboard.Views.viewTopics, Dashboard.Views.viewAccounts, Dashboard.Views.viewTasks, Dashboard.Views.viewTrails, Dashboard.Views.viewKeys, Dashboard.Views.viewSettings };

            foreach (Views.vType View in new[] { Dashboard.Views.vType.Accounts, Dashboard.Views.vType.Tasks, Dashboard.Views.vType.Trails, Dashboard.Views.vType.Keys, Dashboard.Views.vType.Settings, Dashboard.Views.vType.Topics })
            {
                ((Button)Window.Controls.Find("btn_vHome_v" + View, true)[0]).PerformClick();
                Assert.True(Curtain.Visible);
                Gui.Pump(600);
                Assert.Equal(View, Dashboard.Views.CurrentView);
                // Child index 0 is the front of the frame's z-order, the view the user sees.
                Assert.Equal(0, Frame.Controls.GetChildIndex(Views[(int)View]));
                Assert.False(Curtain.Visible);
            }
        });
    }
}
