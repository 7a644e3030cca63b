/*
 * Tests LogFile and ExceptionHandler, alone and together. In QueueSync, InvokeRequired is true
 * except while Run drains the queue, BeginInvoke only queues the call and Invoke runs it at once,
 * so a test can check that nothing happened before Run and everything after it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Garvotix.Exceptions;
using Garvotix.Logging;
using Xunit;

namespace Garvotix.Tests
{
    /// <summary>An ISynchronizeInvoke whose calls are queued until Run, as another thread's would be.</summary>
    public class QueueSync : ISynchronizeInvoke
    {
        public readonly Queue<Action> Pending = new Queue<Action>();
        private bool _running;
        public bool InvokeRequired { get { return !_running; } }
        public IAsyncResult BeginInvoke(Delegate method, object[] args) { Pending.Enqueue(() => method.DynamicInvoke(args)); return null; }
        public object EndInvoke(IAsyncResult result) { return null; }
        public object Invoke(Delegate method, object[] args) { return method.DynamicInvoke(args); }
        /// <summary>
        /// Calls queued while Run drains also execute, since it loops until the queue is empty.
        /// </summary>
        public void Run() { _running = true; while (Pending.Count > 0) Pending.Dequeue()(); _running = false; }
    }

    public class LoggingTests
    {
        [Fact]
        public void HandledError_ReachesLogFile_ThroughExceptionHandlerLogSource()
        {
            // The log source stays subscribed for the rest of the run, so its folder stays too.
            var dir = new TempDir();
            {
                var log = new LogFile(null, dir.Path, "app");
                log.AddLogSource(new ExceptionHandlerLogSource());
                log.Write(this, LogLevel.Information, "Application started");
                ExceptionHandler.HandleException(new InvalidOperationException("disk gone"), "Save Xml", "saver");

                var lines = File.ReadAllLines(dir.File("app.log"));
                Assert.Equal(2, lines.Length);
                Assert.Contains("Information", lines[0]);
                Assert.EndsWith("Application started", lines[0]);
                // Each handled exception becomes one Error line with source and info tab-separated
                // after the level, below the line written directly.
                Assert.Contains("Error\tsaver\tSave Xml", lines[1]);
                Assert.Contains("disk gone", lines[1]);
            }
        }

        [Fact]
        public void LogFile_WithSync_WritesOnlyWhenSyncRuns()
        {
            using (var dir = new TempDir())
            {
                var sync = new QueueSync();
                var log = new LogFile(sync, dir.Path, "queued");
                log.Write(this, LogLevel.Warning, "later");
                // With a sync object Write is only queued through BeginInvoke, so the file does
                // not exist until Run executes it.
                Assert.False(File.Exists(dir.File("queued.log")));
                sync.Run();
                Assert.Contains("Warning", File.ReadAllText(dir.File("queued.log")));
            }
        }

        [Fact]
        public void ExceptionHandler_Attached_RaisesOnSyncThread_UntilDetached()
        {
            var seen = new List<Exceptions.Exception>();
            Action<object, Exceptions.Exception> handler = (s, e) => seen.Add(e);
            ExceptionHandler.Exceptions += handler;
            var sync = new QueueSync();
            try
            {
                ExceptionHandler.Attach(sync);
                ExceptionHandler.HandleException(new InvalidOperationException("x"), "first");
                // While attached, the Exceptions event is raised through the sync object's queue,
                // so the handler sees nothing until Run.
                Assert.Empty(seen);
                sync.Run();
                Assert.Equal("first", Assert.Single(seen).Info);
                Assert.Equal(LogLevel.Error, seen[0].Level);

                ExceptionHandler.Detach();
                ExceptionHandler.HandleException(new InvalidOperationException("y"), "second");
                Assert.Equal(2, seen.Count);
                // After Detach the event is raised directly: the count grows at once and nothing
                // is queued.
                Assert.Empty(sync.Pending);
            }
            finally
            {
                // ExceptionHandler is static, so the attachment and the handler would otherwise
                // reach other tests.
                ExceptionHandler.Detach();
                ExceptionHandler.Exceptions -= handler;
            }
        }
    }
}
