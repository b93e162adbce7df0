// Stand-in for Windows' user32 PostMessage, which these machines lack: posted messages go into one
// process-wide queue, and whoever plays a window takes them out with take_message.
using System.Collections.Concurrent;

namespace Win32
{
    public readonly record struct MSG(nint hwnd, uint message, nuint wParam, nint lParam);

    public static class User32
    {
        private static readonly BlockingCollection<MSG> queue = new BlockingCollection<MSG>();

        public static bool PostMessage(nint hWnd, uint Msg, nuint wParam, nint lParam)
        {
            queue.Add(new MSG(hWnd, Msg, wParam, lParam));
            return true;
        }

        /// <summary>
        /// Waits up to iTimeoutMs for the next posted message; false when none came.
        /// </summary>
        public static bool take_message(int iTimeoutMs, out MSG msg)
        {
            return queue.TryTake(out msg, iTimeoutMs);
        }
    }
}
