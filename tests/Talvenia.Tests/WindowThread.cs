using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using LorleNo;
using Xunit;

namespace Talvenia.Tests
{
    /// <summary>
    /// The tests' window thread, as the program's main thread: the first in the test process to use Windows Forms'
    /// synchronization context, which it installs; it processes its windows' messages while a test waits there for a
    /// worker. Mono posts the work of every WindowsFormsSynchronizationContext through one control, made on the thread
    /// that first uses the type, and xunit runs the tests on changing threads. Between such waits it leaves the X
    /// connection alone: a thread reading X events while another test draws takes that test's events.
    /// </summary>
    internal static class WindowThread
    {
        private static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();

        [ModuleInitializer]
        internal static void Start()
        {
            ManualResetEventSlim ready = new ManualResetEventSlim();
            new Thread(() =>
            {
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                ready.Set();
                foreach (Action action in work.GetConsumingEnumerable()) action();
            }) { IsBackground = true }.Start();
            ready.Wait();
        }

        /// <summary>Runs the action on the window thread; fails when it has not ended within the time.</summary>
        public static void Run(Action action, int seconds = 60)
        {
            ManualResetEventSlim ended = new ManualResetEventSlim();
            ExceptionDispatchInfo error = null;
            work.Add(() =>
            {
                try { action(); }
                catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
                ended.Set();
            });
            Assert.True(ended.Wait(TimeSpan.FromSeconds(seconds)), "the window thread did not end its work");
            if (error != null) error.Throw();
        }

        /// <summary>On the window thread, shows the main window and opens the screen of that name from its menu.</summary>
        public static Form OpenScreen(UserVariables userVariables, string screenFormName)
        {
            Form screen = null;
            Run(() =>
            {
                userVariables.Dashboard = new frmDashboard(Program.MenuRows, userVariables);
                userVariables.Dashboard.Show();
                screen = userVariables.Dashboard.OpenScreen(Program.MenuRows.Single(r => r.ScreenFormName == screenFormName));
            });
            return screen;
        }

        /// <summary>On the window thread, runs start, then processes its messages until done holds.</summary>
        public static void RunAndWaitFor(Action start, Func<bool> done, int seconds = 60)
        {
            Run(() =>
            {
                start();
                DateTime until = DateTime.Now.AddSeconds(seconds);
                while (!done() && DateTime.Now < until)
                {
                    Application.DoEvents();
                    Thread.Sleep(20);
                }
            }, seconds + 10);
            Assert.True(done(), "the worker did not end");
        }
    }
}
