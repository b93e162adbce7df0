// Stand-in for the C++ runtime's exception_ptr helpers, which are not on this machine: the 8
// bytes of a std.exception_ptr hold a GC handle to the exception, or zero for none.
using System;
using System.Runtime.InteropServices;

namespace Eng
{
    internal static unsafe partial class Basic
    {
        /// <summary>
        /// Makes pDest hold the exception that pSource holds, releasing what pDest held before.
        /// </summary>
        internal static void __ExceptionPtrCopy(void* pDest, void* pSource)
        {
            nint h = *(nint*)pSource;
            nint hCopy = h == 0 ? 0 : GCHandle.ToIntPtr(GCHandle.Alloc(GCHandle.FromIntPtr(h).Target));
            __ExceptionPtrDestroy(pDest);
            *(nint*)pDest = hCopy;
        }

        /// <summary>
        /// Releases the exception that p holds and clears its 8 bytes.
        /// </summary>
        internal static void __ExceptionPtrDestroy(void* p)
        {
            nint h = *(nint*)p;
            if (h != 0)
            {
                GCHandle.FromIntPtr(h).Free();
            }
            *(nint*)p = 0;
        }
    }
}
