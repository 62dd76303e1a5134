using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Security;
using System.Threading;

namespace CrtImplementationDetails
{
    internal class ModuleUninitializer : Stack
    {
        [SecuritySafeCritical]
        internal void AddHandler(EventHandler handler)
        {
            // RuntimeHelpers.PrepareDelegate and AppDomain.DomainUnload may cause
            // thread aborts. We should guarantee the handle is added to the stack
            // and PrepareDelegate is called.
            bool taken = false;
            // The nested constrained regions keep the lock release in finally from being skipped
            // by thread aborts while the handler is pushed.
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                Monitor.Enter(@lock, ref taken);

                // Delegates need to be prepared ahead of time to guarantee there will be no
                // allocations upon finalizer execution.
                RuntimeHelpers.PrepareDelegate(handler);
                // Stack order means handlers run last-registered first during unload.
                Push(handler);
            }
            finally
            {
                if (taken)
                {
                    Monitor.Exit(@lock);
                }
            }
        }

        [SecurityCritical]
        static ModuleUninitializer() {
            @lock = new Object();
            _ModuleUninitializer = new ModuleUninitializer();
        }
        static Object @lock;

        internal static ModuleUninitializer _ModuleUninitializer;

        [SecuritySafeCritical]
        private ModuleUninitializer(){            
            EventHandler AD_UnloadHandle;
            AD_UnloadHandle = new EventHandler(SingletonDomainUnload);

            // The same handler is attached to both DomainUnload and ProcessExit, so it can run
            // twice when both events fire.
            AppDomain.CurrentDomain.DomainUnload += AD_UnloadHandle;
            AppDomain.CurrentDomain.ProcessExit += AD_UnloadHandle;
        }

        [PrePrepareMethod]
        [SecurityCritical]
        void SingletonDomainUnload(Object source, EventArgs arguments)
        {
            // Hold the lock while calling the handlers to guarantee all of them are called on
            // ProcessExit scenario when ProcessExit is triggered from the main thread and a
            // background thread.
            bool taken = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try {
                RuntimeHelpers.PrepareConstrainedRegions();
                // Taking the same lock as AddHandler means no handler can be pushed while the
                // stack is being enumerated.
                Monitor.Enter(@lock, ref taken);

                foreach(EventHandler handler in this)
                {
                    handler(source, arguments);
                }
            }
            finally
            {
                if (taken)
                {
                    Monitor.Exit(@lock);
                }
            }
        }
    }
}
