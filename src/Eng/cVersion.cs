using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Eng
{
    /// <summary>
    /// The engine's version: four ints, major, minor, revision, build.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    public struct cVersion
    {
    }
}
