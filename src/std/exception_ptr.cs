using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace std
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct exception_ptr
    {
        /// <summary>
        /// Copies the exception pointer from pSource into pDest through the native helper.
        /// </summary>
        public static unsafe void copy(std.exception_ptr* pDest, std.exception_ptr* pSource)
        {
            Eng.Basic.__ExceptionPtrCopy(pDest, pSource);
        }

        /// <summary>
        /// Releases the native exception reference held at p.
        /// </summary>
        public static unsafe void destroy(std.exception_ptr* p)
        {
            Eng.Basic.__ExceptionPtrDestroy(p);
        }
    }
}
