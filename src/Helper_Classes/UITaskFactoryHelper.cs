using System.Threading.Tasks;

namespace LORRIRIA.Helper_Classes
{
    public static class UITaskFactoryHelper
    {
        /// <summary>
        /// The task factory to synchronize task with the UI thread
        /// </summary>
        public static TaskFactory UIFactory { get; private set; }

        /// <summary>
        /// Initialize the task factory to syncrhonize task with the UI thread
        /// </summary>
        public static void Initialize()
        {
            // This must run on the UI thread. FromCurrentSynchronizationContext throws
            // InvalidOperationException if there is no current context, and UIFactory is null
            // until this is called.
            UIFactory = new TaskFactory( TaskScheduler.FromCurrentSynchronizationContext() );
        }
    }
}
