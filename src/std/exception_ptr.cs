using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace std
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct exception_ptr
    {
        /// <summary>
        /// Copies the exception pointer from A_1 into A_0 through the native helper.
        /// </summary>
        public static unsafe void copy(std.exception_ptr* A_0, std.exception_ptr* A_1)
        {
            Eng.Basic.__ExceptionPtrCopy((void*)A_0, (void*)A_1);
        }

        /// <summary>
        /// Releases the native exception reference held at A_0.
        /// </summary>
        public static unsafe void destroy(std.exception_ptr* A_0)
        {
            Eng.Basic.__ExceptionPtrDestroy((void*)A_0);
        }
    }
}
