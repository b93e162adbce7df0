using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Eng
{
    /// <summary>
    /// The engine's settings block; CSettings reads and writes it at fixed offsets up to byte 127.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 128)]
    public struct cSettings
    {
    }
}
