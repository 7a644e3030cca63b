/*
 * Adapts a WPF Dispatcher to ISynchronizeInvoke by turning each call into a Dispatcher operation.
 * BeginInvoke queues the delegate and wraps the returned DispatcherOperation in the private
 * DispatcherAsyncResult. EndInvoke casts its argument back to that wrapper, so it accepts only
 * results from this class's BeginInvoke, and then waits on the operation. Invoke runs the delegate
 * synchronously on the dispatcher thread.
 */
using System;
using System.ComponentModel;
using System.Windows.Threading;

namespace Garvotix
{
    /// <summary>
    /// Lets code that takes an ISynchronizeInvoke (timers, log files, clients) run its work on the
    /// thread of a WPF Dispatcher.
    /// </summary>
    public class DispatcherISynchronizeInvoke : ISynchronizeInvoke
    {
        public Dispatcher Dispatcher { get; private set; }

        public DispatcherISynchronizeInvoke(Dispatcher dispatcher)
        {
            Dispatcher = dispatcher;
        }

        public bool InvokeRequired
        {
            get { return !Dispatcher.CheckAccess(); }
        }

        public IAsyncResult BeginInvoke(Delegate method, object[] args)
        {
            // Null args are passed on as an empty array, so callers of ISynchronizeInvoke may give
            // null for a delegate without parameters.
            return new DispatcherAsyncResult(Dispatcher.BeginInvoke(method, args ?? new object[0]));
        }

        public object EndInvoke(IAsyncResult result)
        {
            DispatcherOperation operation = ((DispatcherAsyncResult)result).Operation;
            operation.Wait();
            return operation.Result;
        }

        public object Invoke(Delegate method, object[] args)
        {
            return Dispatcher.Invoke(method, args ?? new object[0]);
        }

        private class DispatcherAsyncResult : IAsyncResult
        {
            public DispatcherOperation Operation { get; private set; }

            public DispatcherAsyncResult(DispatcherOperation operation)
            {
                Operation = operation;
            }

            public object AsyncState { get { return null; } }
            /// <summary>
            /// The wait handle comes from the Task behind the DispatcherOperation.
            /// </summary>
            public System.Threading.WaitHandle AsyncWaitHandle { get { return ((IAsyncResult)Operation.Task).AsyncWaitHandle; } }
            /// <summary>
            /// Always false, because BeginInvoke only queues the work and never runs it on the
            /// calling thread.
            /// </summary>
            public bool CompletedSynchronously { get { return false; } }
            /// <summary>
            /// An aborted operation also counts as complete, so a caller polling IsCompleted stops
            /// waiting even though the delegate never ran.
            /// </summary>
            public bool IsCompleted { get { return Operation.Status == DispatcherOperationStatus.Completed || Operation.Status == DispatcherOperationStatus.Aborted; } }
        }
    }
}
