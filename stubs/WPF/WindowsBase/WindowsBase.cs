// Stand-in for WPF's WindowsBase (no WPF under Mono): DispatcherObject, DependencyObject and a
// dispatcher whose Run blocks its thread until InvokeShutdown, as WPF's message loop does.
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.Windows.Threading
{
    public sealed class Dispatcher
    {
        private static readonly Dictionary<Thread, Dispatcher> Dispatchers = new Dictionary<Thread, Dispatcher>();
        private readonly ManualResetEvent _shutdown = new ManualResetEvent(false);

        public static Dispatcher CurrentDispatcher
        {
            get
            {
                lock (Dispatchers)
                {
                    Dispatcher dispatcher;
                    if (!Dispatchers.TryGetValue(Thread.CurrentThread, out dispatcher))
                    {
                        dispatcher = new Dispatcher();
                        Dispatchers[Thread.CurrentThread] = dispatcher;
                    }
                    return dispatcher;
                }
            }
        }

        /// <summary>Runs the current thread's message loop until its dispatcher is shut down.</summary>
        public static void Run()
        {
            CurrentDispatcher._shutdown.WaitOne();
        }

        public void InvokeShutdown()
        {
            _shutdown.Set();
        }
    }

    public class DispatcherObject
    {
        private readonly Dispatcher _dispatcher = Dispatcher.CurrentDispatcher;

        public Dispatcher Dispatcher
        {
            get { return _dispatcher; }
        }
    }
}

namespace System.Windows
{
    public class DependencyObject : Threading.DispatcherObject
    {
    }

    public sealed class DependencyProperty
    {
        public static DependencyProperty Register(string name, Type propertyType, Type ownerType)
        {
            return new DependencyProperty();
        }
    }
}
