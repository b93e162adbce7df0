using System;
using Cli;
using Win32;

/// <summary>
/// Plays the interface: starts the bridge, changes two settings, runs the updater and prints every
/// message the engine posts until the updater has finished.
/// </summary>
static class Example
{
    const nint HWND = 1;
    const uint WM_ENGINE_TO_AUI = 0x8001, SET_TIMER = 1, SETTING_CHANGED_VISUAL = 2, SETTING_CHANGED_TIMER = 3;

    static readonly string[] aUpdater = { "ShowDownloadingNewer", "ShowYouHaveNewest", "ShowError", "Finished",
        "NewerExistsButCannotDownload", "CannotReachServer", "CannotParseInfoFromServer" };

    static void Main()
    {
        CPub pub = new CPub();
        pub.init(HWND, WM_ENGINE_TO_AUI, SET_TIMER, SETTING_CHANGED_VISUAL, SETTING_CHANGED_TIMER);
        CVersion v = new CVersion();
        pub.get_unmanaged_version(ref v);
        Console.WriteLine("engine {0}, build {1}, built {2:u}", v.to_string(), pub.build_number(),
            DateTime.FromFileTimeUtc((long)pub.unmanaged_build_time_utc()));
        CSettings s = new CSettings();
        s.DayRed = 200;
        s.Latitude = 52.5;
        // The updater's seven codes are 0x8101 to 0x8107, in the order of aUpdater.
        pub.run_updater(HWND, 0x8101, 0x8102, 0x8103, 0x8104, 0x8105, 0x8106, 0x8107);
        MSG m;
        while (User32.take_message(30000, out m))
        {
            if (m.message == WM_ENGINE_TO_AUI)
                Console.WriteLine("engine to interface: {0}", m.wParam == SETTING_CHANGED_VISUAL ? "setting changed, visual" : "setting changed, timer");
            else
                Console.WriteLine("updater: {0}", aUpdater[m.message - 0x8101]);
            if (m.message == 0x8104)
                break;
        }
        pub.on_app_exit();
    }
}
