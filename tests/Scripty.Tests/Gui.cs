using System.Collections.Concurrent;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Scripty.Dashboard;

namespace Scripty.Tests
{
    /// <summary>
    /// The main window as the program builds it, kept open for the view tests on one thread of its own,
    /// and a hand that answers the message boxes a view shows and keeps their texts
    /// </summary>
    static class Gui
    {
        private static vHome window;
        public static readonly List<string> Messages = new List<string>();
        public static DialogResult Answer = DialogResult.Yes;
        private static readonly BlockingCollection<Action> Work = new BlockingCollection<Action>();
        private static readonly Thread UiThread = new Thread(() =>
        {
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            foreach (Action Next in Work.GetConsumingEnumerable()) Next();
        }) { IsBackground = true };

        static Gui() => UiThread.Start();

        /// <summary>
        /// Runs a test's steps on the window's thread, since xunit moves a test between threads
        /// </summary>
        public static void Run(Action Steps)
        {
            if (Thread.CurrentThread == UiThread) { Steps(); return; }
            Exception Fault = null;
            using (var Done = new ManualResetEventSlim())
            {
                Work.Add(() => { try { Steps(); } catch (Exception e) { Fault = e; } finally { Done.Set(); } });
                Done.Wait();
            }
            if (Fault != null) ExceptionDispatchInfo.Capture(Fault).Throw();
        }

        public static vHome Window
        {
            get
            {
                if (window == null || window.IsDisposed)
                {
                    Given.App();
                    window = new vHome();
                    window.Show();
                    var Answering = new System.Windows.Forms.Timer { Interval = 50 };
                    Answering.Tick += (sender, e) => AnswerMessageBoxes();
                    Answering.Start();
                    Pump(800);
                }
                return window;
            }
        }

        /// <summary>
        /// Lets the window's message loop run, its timers included
        /// </summary>
        public static void Pump(int Milliseconds)
        {
            var Until = DateTime.Now.AddMilliseconds(Milliseconds);
            while (DateTime.Now < Until)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Pumps until the condition holds, at most ten seconds
        /// </summary>
        public static bool Until(Func<bool> Condition)
        {
            var Until = DateTime.Now.AddSeconds(10);
            while (!Condition() && DateTime.Now < Until) Pump(50);
            return Condition();
        }

        private static void AnswerMessageBoxes()
        {
            foreach (Form Box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm" && f.DialogResult == DialogResult.None).ToList())
            {
                lock (Messages) Messages.Add(Box.Text + ": " + Box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(Box));
                Box.DialogResult = Answer;
            }
        }

        public static T Find<T>(Control Parent, string Name) where T : Control => (T)Parent.Controls.Find(Name, true)[0];

        /// <summary>
        /// Calls a handler or member of a view the way its control would
        /// </summary>
        public static object Call(object View, string Member, params object[] Arguments)
        {
            return View.GetType().GetMethod(Member, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).Invoke(View, Arguments);
        }

        public static object Field(object View, string Name)
        {
            return View.GetType().GetField(Name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static).GetValue(View);
        }

        public static KeyEventArgs Key(System.Windows.Forms.Keys Key) => new KeyEventArgs(Key);

        public static void Open(Views.vType View) => Run(() =>
        {
            ((Button)Window.Controls.Find("btn_vHome_v" + View, true)[0]).PerformClick();
            Pump(400);
        });
    }
}
