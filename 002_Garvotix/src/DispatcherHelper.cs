using System.Windows.Threading;

namespace Garvotix
{
    public static class DispatcherHelper
    {
        /// <summary>
        /// Runs all work queued on the current thread's dispatcher down to background priority,
        /// so that pending rendering takes place while the caller keeps the thread busy.
        /// </summary>
        public static void DoEvents()
        {
            DispatcherFrame frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(f =>
            {
                ((DispatcherFrame)f).Continue = false;
                return null;
            }), frame);
            Dispatcher.PushFrame(frame);
        }
    }
}
