using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Eng
{
    /// <summary>
    /// The engine's string; its first 8 bytes point to NUL-terminated UTF-16 characters.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    internal struct cl
    {
    }
}
