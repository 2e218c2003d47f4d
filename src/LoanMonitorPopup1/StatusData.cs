using EllieMae.Encompass.BusinessObjects.Loans.Logging;
using System;
using System.Linq;
using System.Text;
using System.Timers;

namespace LoanMonitorPopup1
{
    /// <summary>
    /// Buffers log text in memory and appends it to the file at logPath about 0.2 seconds after the
    /// first unflushed entry, so bursts of entries cost one file write.
    /// </summary>
    class StatusData
    {
        private string logPath = null;
        private StringBuilder buffer = null;
        private DateTime lastLogged = DateTime.MaxValue;  // last time entry was logged
        private System.Timers.Timer timer = null; // timer to log entries

        public StatusData(string path)
        {
            logPath = path;
            buffer = new StringBuilder(); 
        }

        /// <summary>
        /// Flushes whatever is buffered right away and cancels any pending timer write.
        /// </summary>
        public void Close()
        {
            lock (this)
            {
                StopTimer();  // turn off timer
                WriteLog();   // write current log file 
            }
        }

        /// <summary>
        /// Only the first entry after a flush starts the timer; later entries join the same pending
        /// write rather than delaying it.
        /// </summary>
        public void Info(string text) // add to log
        {
            lock(this)
            {
                buffer.Append(text);
                lastLogged = DateTime.Now;

                if(timer == null) // create timer
                {
                    StartTimer();
                }
            }
        }

        private void StartTimer()
        {
            lock(this)
            {
                StopTimer();  // turn off timer if exists
                timer = new System.Timers.Timer(200);  // 0.2 second
                // One-shot timer: it fires once and the next entry after the flush creates a fresh
                // one.
                timer.AutoReset = false;
                timer.Elapsed += new ElapsedEventHandler(OnTimerElapsed); // write log when timer fires
                timer.Enabled = true;
            }
        }

        /// <summary>
        /// Callers already hold the lock; Monitor locks are reentrant, so the nested lock is
        /// allowed.
        /// </summary>
        private void StopTimer()
        {
            lock (this)
            {
                if (timer != null)
                {
                    timer.Enabled = false; // turn off
                    timer.Dispose();       // delete object
                    timer = null;
                }
            }
        }

        private void OnTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // Runs on a thread-pool thread, so the lock keeps Info(text) from appending while the
            // buffer is written and replaced.
            lock (this)
            {
                StopTimer();  // turn off timer
                WriteLog();  // write current file      
            }
        }

        private void WriteLog()
        {
            // Write errors are swallowed, and the buffer is cleared either way, so failed text is
            // lost rather than retried.
            try
            {
                // The file is never created here; if it is missing, buffered text is dropped.
                if (System.IO.File.Exists(logPath))
                {
                    // append to existing log
                    using (System.IO.FileStream file = System.IO.File.Open(logPath, System.IO.FileMode.Append, System.IO.FileAccess.Write, System.IO.FileShare.Read))
                    {
                        using (System.IO.StreamWriter sw = new System.IO.StreamWriter(file))
                        {
                            sw.Write(buffer.ToString());
                        }
                    }
                }
            }
            catch { }

            // The buffer is always replaced, even when nothing was written, so memory stays
            // bounded.
            buffer = new StringBuilder();
        }
    }

    internal class AssemblyInfoAttribute : System.Attribute
    {
        public AssemblyInfoAttribute(string str)
        {

        }
    }
}
