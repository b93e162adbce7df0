using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Eng
{
    /// <summary>
    /// The engine's timer and sun data: three times, four cl strings from byte 24, flags at 72 to 74.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 80)]
    public struct cInternalData
    {
    }
}
