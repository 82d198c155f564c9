using System;
using System.IO;
using System.Threading;

namespace Common
{
    /// <summary>
    /// Starts a thread in one call. The threads are background ones, so a reader blocked on a
    /// stream does not keep the process alive once the window has closed.
    /// </summary>
    public static class OneLineThread
    {
        public static Thread Start(ThreadStart start)
        {
            return Start(state => start());
        }

        public static Thread Start(ParameterizedThreadStart start)
        {
            var thread = new Thread(state =>
            {
                try
                {
                    start(state);
                }
                catch (IOException e) when (e.InnerException is ThreadAbortException)
                {
                    // Mono aborts background threads at exit, and a blocked stream read reports
                    // that abort as an IOException, which would show as unhandled.
                }
            }) { IsBackground = true };
            thread.Start(null);
            return thread;
        }
    }
}
