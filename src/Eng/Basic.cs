using System;
using System.IO;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Threading;
using Win32;

namespace Eng
{
    /// <summary>
    /// The engine's functions that the Cli bridge calls.
    /// </summary>
    internal static unsafe partial class Basic
    {
        /// <summary>
        /// The engine that vn registered last; wb posts through it.
        /// </summary>
        private static cPub* pEngine;

        /// <summary>
        /// The engine's own version, filled once from the assembly's version.
        /// </summary>
        private static readonly cVersion* pVersion = make_version();

        /// <summary>
        /// 1 while an update check runs.
        /// </summary>
        private static int iUpdating;

        internal static char* os(cl* p)
        {
            return *(char**)p;
        }

        internal static string qo(char* p)
        {
            return new string(p);
        }

        /// <summary>
        /// Keeps the interface window and the codes in *p and makes p the engine wb posts through.
        /// </summary>
        internal static void vn(cPub* p, void* hwnd, uint uWm, uint uSetTimer, uint uVisual, uint uTimer)
        {
            p->hwndAui = hwnd;
            p->uWM_ENGINE_TO_AUI = uWm;
            p->uWPARAM_SET_TIMER = uSetTimer;
            p->uWPARAM_SETTING_CHANGED_VISUAL = uVisual;
            p->uWPARAM_SETTING_CHANGED_TIMER = uTimer;
            pEngine = p;
        }

        internal static void wb(uint wParam, uint lParam)
        {
            if (pEngine != null)
            {
                post(pEngine, wParam, lParam);
            }
        }

        /// <summary>
        /// Asks the interface to run its timer path now.
        /// </summary>
        internal static void vp(cPub* p)
        {
            post(p, p->uWPARAM_SET_TIMER, 0U);
        }

        /// <summary>
        /// Forgets the interface window, so nothing is posted to it after the application exits.
        /// </summary>
        internal static void vm(cPub* p)
        {
            p->hwndAui = null;
        }

        internal static cVersion* vw()
        {
            return pVersion;
        }

        internal static uint vu()
        {
            return *((uint*)pVersion + 3);
        }

        /// <summary>
        /// When the engine's assembly file was written, UTC, as a Windows FILETIME.
        /// </summary>
        internal static ulong vv()
        {
            return (ulong)File.GetLastWriteTimeUtc(typeof(Basic).Assembly.Location).ToFileTimeUtc();
        }

        /// <summary>
        /// Starts an update check on a background thread; false while an earlier check still runs.
        /// </summary>
        internal static bool vx(cPub* p, void* hwnd, uint uDownloadingNewer, uint uHaveNewest, uint uError,
            uint uFinished, uint uCannotDownload, uint uCannotReach, uint uCannotParse)
        {
            if (Interlocked.CompareExchange(ref iUpdating, 1, 0) != 0)
            {
                return false;
            }
            nint h = (nint)hwnd;
            new Thread(() =>
            {
                check_update(h, uDownloadingNewer, uHaveNewest, uError, uCannotDownload, uCannotReach, uCannotParse);
                Volatile.Write(ref iUpdating, 0);
                User32.PostMessage(h, uFinished, 0, 0);
            }) { IsBackground = true }.Start();
            return true;
        }

        /// <summary>
        /// Posts WM_ENGINE_TO_AUI to the interface window while one is registered.
        /// </summary>
        private static void post(cPub* p, uint wParam, uint lParam)
        {
            if (p->hwndAui != null)
            {
                User32.PostMessage((nint)p->hwndAui, p->uWM_ENGINE_TO_AUI, wParam, (nint)lParam);
            }
        }

        /// <summary>
        /// .NET's Build is the revision and its Revision the build, so CVersion.to_string shows the
        /// version as the project file writes it.
        /// </summary>
        private static cVersion* make_version()
        {
            Version v = typeof(Basic).Assembly.GetName().Version;
            cVersion* p = (cVersion*)NativeMemory.AllocZeroed((nuint)sizeof(cVersion));
            new Cli.CVersion((uint)v.Major, (uint)v.Minor, (uint)v.Build, (uint)v.Revision).to_eng(p);
            return p;
        }

        /// <summary>
        /// Reads the newest version and its download address from the server that UPDATE_URL names,
        /// downloads a newer one into the temp folder, and posts each outcome to hwnd.
        /// </summary>
        private static void check_update(nint hwnd, uint uDownloadingNewer, uint uHaveNewest, uint uError,
            uint uCannotDownload, uint uCannotReach, uint uCannotParse)
        {
            void tell(uint u) => User32.PostMessage(hwnd, u, 0, 0);
            try
            {
                string sUrl = Environment.GetEnvironmentVariable("UPDATE_URL");
                if (string.IsNullOrEmpty(sUrl))
                {
                    tell(uError);
                    return;
                }
                using HttpClient client = new HttpClient();
                string sInfo;
                try
                {
                    sInfo = client.GetStringAsync(sUrl).GetAwaiter().GetResult();
                }
                catch (HttpRequestException e) when (e.StatusCode == null)
                {
                    tell(uCannotReach);
                    return;
                }
                string[] aLines = sInfo.TrimEnd('\r', '\n').Split('\n');
                Version vNewest;
                Uri uriDownload;
                if (aLines.Length != 2 || !Version.TryParse(aLines[0].Trim(), out vNewest) || vNewest.Revision < 0
                    || !Uri.TryCreate(new Uri(sUrl), aLines[1].Trim(), out uriDownload))
                {
                    tell(uCannotParse);
                    return;
                }
                int* a = (int*)pVersion;
                if (vNewest <= new Version(a[0], a[1], a[2], a[3]))
                {
                    tell(uHaveNewest);
                    return;
                }
                tell(uDownloadingNewer);
                try
                {
                    byte[] aFile = client.GetByteArrayAsync(uriDownload).GetAwaiter().GetResult();
                    File.WriteAllBytes(Path.Combine(Path.GetTempPath(), Path.GetFileName(uriDownload.LocalPath)), aFile);
                }
                catch (Exception)
                {
                    tell(uCannotDownload);
                }
            }
            catch (Exception)
            {
                tell(uError);
            }
        }
    }
}
