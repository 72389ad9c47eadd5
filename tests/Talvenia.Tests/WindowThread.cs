using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using LorleNo;
using Xunit;

namespace Talvenia.Tests
{
    /// <summary>
    /// The tests' window thread, as the program's main thread: the first in the test process to use Windows Forms'
    /// synchronization context, which it installs, then Application.Run. Mono posts the work of every
    /// WindowsFormsSynchronizationContext through one control, made on the thread that first uses the type, and xunit
    /// runs the tests on changing threads.
    /// </summary>
    internal static class WindowThread
    {
        private static WindowsFormsSynchronizationContext window;

        [ModuleInitializer]
        internal static void Start()
        {
            using (ManualResetEventSlim ready = new ManualResetEventSlim())
            {
                new Thread(() =>
                {
                    SynchronizationContext.SetSynchronizationContext(window = new WindowsFormsSynchronizationContext());
                    ready.Set();
                    Application.Run();
                }) { IsBackground = true }.Start();
                ready.Wait();
            }
        }

        /// <summary>Runs the action on the window thread and waits for it.</summary>
        public static void Run(Action action)
        {
            window.Send(state => action(), null);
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

        /// <summary>Runs start on the window thread, then waits until done (read here) holds.</summary>
        public static void RunAndWaitFor(Action start, Func<bool> done, int seconds = 60)
        {
            Run(start);
            DateTime until = DateTime.Now.AddSeconds(seconds);
            while (!done() && DateTime.Now < until)
            {
                Thread.Sleep(20);
            }
            Assert.True(done(), "the worker did not end");
        }
    }
}
