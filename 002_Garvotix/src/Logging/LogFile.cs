/*
 * Formats log entries as tab-separated lines and appends them to one file. Write and every event
 * of an added ILogSource both end in src_Log. When Sync is set and the caller is on another
 * thread, src_Log queues itself onto Sync with BeginInvoke and returns, so the file is written on
 * Sync's thread. The lock serialises appends made from several threads.
 */
using System;
using System.ComponentModel;
using System.IO;

namespace Garvotix.Logging
{
    /// <summary>
    /// Writes its own entries and those of its log sources as timestamped lines to name.log in
    /// folder; writes run on the thread of Sync when one is set.
    /// </summary>
    public class LogFile
    {
        #region Fields
        private readonly object _lock = new object();
        #endregion Fields

        #region Properties
        public ISynchronizeInvoke Sync { get; set; }
        public String FileName { get; private set; }
        #endregion Properties

        #region Constructors
        public LogFile(ISynchronizeInvoke sync, String folder, String name)
        {
            Sync = sync;
            // The folder must exist: File.AppendAllText creates the file but not the folder.
            FileName = Path.Combine(folder, name + ".log");
        }
        #endregion Constructors

        #region Methods
        public void AddLogSource(ILogSource src)
        {
            // Each call adds another handler, so adding the same source twice writes each of its
            // entries twice.
            src.Log += src_Log;
        }

        public void Write(object sender, LogLevel level, String info)
        {
            // Write stamps the current time and has no exception to attach.
            src_Log(sender, DateTime.Now, level, info, null);
        }

        private void src_Log(object sender, DateTime timestamp, LogLevel level, String info, Garvotix.Exceptions.Exception ex)
        {
            if (Sync != null && Sync.InvokeRequired)
            {
                // The original timestamp travels with the queued call, so the line shows when the
                // entry was made, not when it was written.
                Sync.BeginInvoke(new LogDelegate(src_Log), new object[] { sender, timestamp, level, info, ex });
                return;
            }
            // Fields in order: time to milliseconds, level, the sender's ToString and info.
            String line = timestamp.ToString("yyyy-MM-dd HH:mm:ss.fff") + "\t" + level + "\t" + sender + "\t" + info;
            // Only the inner error's type name and message are written, without its stack trace.
            if (ex != null && ex.InnerException != null) line += "\t" + ex.InnerException.GetType().Name + ": " + ex.InnerException.Message;
            lock (_lock)
                File.AppendAllText(FileName, line + Environment.NewLine);
        }
        #endregion Methods
    }
}
