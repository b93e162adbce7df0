using System.Runtime.InteropServices;

namespace Eng
{
    /// <summary>
    /// The engine object: the interface window and the message codes that vn hands it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct cPub
    {
        internal void* hwndAui;

        internal uint uWM_ENGINE_TO_AUI;

        internal uint uWPARAM_SET_TIMER;

        internal uint uWPARAM_SETTING_CHANGED_VISUAL;

        internal uint uWPARAM_SETTING_CHANGED_TIMER;
    }
}
