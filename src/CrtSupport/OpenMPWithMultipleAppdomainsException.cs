/*
 * Runs registered cleanup handlers when the application domain unloads or the process exits, and
 * declares an exception type with no members of its own. ModuleUninitializer is a stack of
 * EventHandler delegates with one shared instance built by the static constructor. AddHandler
 * pushes onto that stack, and the unload callback invokes its contents. Both paths take the same
 * static lock, so handlers cannot be added from another thread while the stack is being run.
 */
using System;
using System.Runtime.ConstrainedExecution;
using System.Runtime.Serialization;
using System.Runtime.CompilerServices;
using System.Security;
using System.Threading;
using Eng;

namespace CrtSupport
{
    internal class ModuleUninitializer : System.Collections.Stack
    {
        [SecuritySafeCritical]
        internal void AddHandler(EventHandler handler)
        {
            bool lockTaken = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                // lockTaken records whether the lock was taken, so finally only exits a lock that
                // is held.
                Monitor.Enter(CrtSupport.ModuleUninitializer.@lock, ref lockTaken);
                // Prepares the delegate before it is stored, so the unload path can call it
                // without preparing code at that moment.
                RuntimeHelpers.PrepareDelegate(handler);
                this.Push(handler);
            }
            finally { if (lockTaken) Monitor.Exit(CrtSupport.ModuleUninitializer.@lock); }
        }

        [SecurityCritical]
        static ModuleUninitializer()
        {
            @lock = new Object();
            Singleton = new ModuleUninitializer();
        }

        [SecuritySafeCritical]
        private ModuleUninitializer()
        {
            // One delegate is attached to both events, so the stacked handlers run whenever either
            // event fires, and twice if both do.
            EventHandler handler = new EventHandler(this.SingletonDomainUnload);
            AppDomain.CurrentDomain.DomainUnload += handler;
            AppDomain.CurrentDomain.ProcessExit += handler;
        }

        [PrePrepareMethod]
        [SecurityCritical]
        private void SingletonDomainUnload(object source, EventArgs arguments)
        {
            bool lockTaken = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                Monitor.Enter(CrtSupport.ModuleUninitializer.@lock, ref lockTaken);
                // Stack enumeration yields the newest item first, so handlers run in the reverse
                // order of registration.
                System.Collections.IEnumerator enumerator = this.GetEnumerator();
                try
                {
                    // A handler that throws ends the loop early, and the finally blocks still
                    // release the lock.
                    while (enumerator.MoveNext())
                        ((EventHandler)enumerator.Current)(source, arguments);
                }
                finally
                {
                    IDisposable disposable;
                    if ((disposable = enumerator as IDisposable) != null)
                        disposable.Dispose();
                }
            }
            finally { if (lockTaken) Monitor.Exit(CrtSupport.ModuleUninitializer.@lock); }
        }

        private static Object @lock;

        internal static CrtSupport.ModuleUninitializer Singleton;
    }

    [Serializable]
    internal class OpenMPWithMultipleAppdomainsException : Exception
    {
        /// <summary>
        /// This serialization constructor rebuilds the exception from SerializationInfo and is used
        /// together with [Serializable].
        /// </summary>
        protected OpenMPWithMultipleAppdomainsException
        (
            SerializationInfo info,
            StreamingContext context
        )
            : base(info, context) { }

        public OpenMPWithMultipleAppdomainsException() { }
    }
}
