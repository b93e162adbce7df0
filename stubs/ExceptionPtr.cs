// Stand-in for the C++ runtime's exception_ptr helpers, which are not on this machine: the 8
// bytes of a std.exception_ptr hold a GC handle to the exception, or zero for none.
using System;
using System.Runtime.InteropServices;

namespace Eng
{
    internal static unsafe partial class Basic
    {
        /// <summary>
        /// Makes A_0 hold the exception that A_1 holds, releasing what A_0 held before.
        /// </summary>
        internal static void __ExceptionPtrCopy(void* A_0, void* A_1)
        {
            nint h = *(nint*)A_1;
            nint hCopy = h == 0 ? 0 : GCHandle.ToIntPtr(GCHandle.Alloc(GCHandle.FromIntPtr(h).Target));
            __ExceptionPtrDestroy(A_0);
            *(nint*)A_0 = hCopy;
        }

        /// <summary>
        /// Releases the exception that A_0 holds and clears its 8 bytes.
        /// </summary>
        internal static void __ExceptionPtrDestroy(void* A_0)
        {
            nint h = *(nint*)A_0;
            if (h != 0)
            {
                GCHandle.FromIntPtr(h).Free();
            }
            *(nint*)A_0 = 0;
        }
    }
}
