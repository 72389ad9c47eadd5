using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Talvenia.Tests
{
    /// <summary>Runs a background worker's progress and end on the test's thread, as the program's window thread gets them.</summary>
    internal static class WindowThread
    {
        /// <summary>
        /// Starts the worker with a synchronization context that queues its progress and end for this thread, and runs
        /// them here until done. Mono's WindowsFormsSynchronizationContext, which each new control installs, would post
        /// them to whichever thread first used it (an earlier test's), so it is kept off meanwhile.
        /// </summary>
        public static void RunAndWaitFor(Action start, Func<bool> done, int seconds = 60)
        {
            SynchronizationContext previous = SynchronizationContext.Current;
            QueueContext queue = new QueueContext();
            WindowsFormsSynchronizationContext.AutoInstall = false;
            SynchronizationContext.SetSynchronizationContext(queue);
            try
            {
                start();
                DateTime until = DateTime.Now.AddSeconds(seconds);
                while (!done() && DateTime.Now < until)
                {
                    queue.RunPosted();
                    Application.DoEvents();
                    Thread.Sleep(10);
                }
                queue.RunPosted();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
                WindowsFormsSynchronizationContext.AutoInstall = true;
            }
            Assert.True(done(), "the import did not end");
        }

        private sealed class QueueContext : SynchronizationContext
        {
            private readonly ConcurrentQueue<Tuple<SendOrPostCallback, object>> posted = new ConcurrentQueue<Tuple<SendOrPostCallback, object>>();

            public override void Post(SendOrPostCallback callback, object state)
            {
                posted.Enqueue(Tuple.Create(callback, state));
            }

            /// <summary>
            /// Runs what was posted, each with no synchronization context: Mono's HttpWebRequest now and then posts its
            /// own continuation to the caller's context, so a callback waiting on a WCF call (the import's unlock) would
            /// otherwise wait on itself.
            /// </summary>
            public void RunPosted()
            {
                Tuple<SendOrPostCallback, object> item;
                while (posted.TryDequeue(out item))
                {
                    SetSynchronizationContext(null);
                    try
                    {
                        item.Item1(item.Item2);
                    }
                    finally
                    {
                        SetSynchronizationContext(this);
                    }
                }
            }
        }
    }
}
