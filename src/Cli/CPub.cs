/*
 * Owns the native engine object and is the managed way in to it. The constructor allocates a
 * zeroed cPub, and the static eng and pub methods hand that pointer and this instance to other
 * code such as CSettings. init must run before settings change, because it stores the message ids
 * that CSettings reads from static fields when a property is set. It also passes the window handle
 * and those ids to the engine. The other methods forward to native calls, most of them with the
 * engine pointer.
 */
using System;
using Eng;

namespace Cli
{
    public class CPub
    {
        /// <summary>
        /// Creates the engine object and makes this instance the one pub and eng return.
        /// </summary>
        unsafe public CPub()
        {
            pEng = (cPub*)System.Runtime.InteropServices.NativeMemory.AllocZeroed((nuint)sizeof(cPub));
            // Each construction overwrites pThis, so pub and eng return the latest instance.
            // Calling eng before any CPub exists dereferences null and throws
            // NullReferenceException.
            pThis = this;
        }

        unsafe public static cPub *eng()
        {
            return CPub.pThis.pEng;
        }

        public static CPub pub()
        {
            return CPub.pThis;
        }

        unsafe public bool run_updater
        (
            System.IntPtr hwndUpdater, 
            uint uWmShowDownloadingNewer,
            uint uWmShowYouHaveNewest, 
            uint uWmShowError, 
            uint uWmFinished, 
            uint uWmShowNewerExistsButCannotDownload, 
            uint uWmCannotReachServer, 
            uint uWmCannotParseInfoFromServer
        )
        {
            // The window handle is passed as a raw pointer along with seven message ids, in the
            // order of this method's parameters, and the result is returned unchanged.
            return Eng.Basic.vx(this.pEng, (void*)hwndUpdater, uWmShowDownloadingNewer, uWmShowYouHaveNewest, uWmShowError,
                    uWmFinished, uWmShowNewerExistsButCannotDownload, uWmCannotReachServer, uWmCannotParseInfoFromServer);
        }

        unsafe public void get_unmanaged_version(ref CVersion pRet)
        {
            pRet.op_Assign(Eng.Basic.vw());
        }

        public ulong unmanaged_build_time_utc()
        {
            return Eng.Basic.vv();
        }

        unsafe public void test()
        {
            if (pEng != null) 
            {
                Eng.Basic.vp(pEng);
            }
        }

        unsafe public uint build_number()
        {
            // Returns 0 when there is no engine object, without making the native call.
            if (pEng == null)
            {
                return 0U;
            }
            return Eng.Basic.vu();
        }

        unsafe public void on_app_exit()
        {
            if (pEng != null) 
            {
                Eng.Basic.vm(pEng);
            }
        }

        unsafe public void init
        (
            System.IntPtr hwndAuiA, 
            uint uWM_ENGINE_TO_AUI_A, 
            uint uWPARAM_SET_TIMER_A,
            uint uWPARAM_SETTING_CHANGED_VISUAL_A, 
            uint uWPARAM_SETTING_CHANGED_TIMER_A
        )
        {
            // The ids are saved in managed fields first, so CSettings can use the WPARAM values
            // even when the native call is skipped.
            hwndAui = hwndAuiA;
    	    uWM_ENGINE_TO_AUI = uWM_ENGINE_TO_AUI_A;
	        uWPARAM_SET_TIMER = uWPARAM_SET_TIMER_A;
	        uWPARAM_SETTING_CHANGED_VISUAL = uWPARAM_SETTING_CHANGED_VISUAL_A;
	        uWPARAM_SETTING_CHANGED_TIMER = uWPARAM_SETTING_CHANGED_TIMER_A;
	        if (pEng != null)
            {
                Eng.Basic.vn(pEng, (void*)hwndAuiA, uWM_ENGINE_TO_AUI_A, uWPARAM_SET_TIMER_A,
	    		    uWPARAM_SETTING_CHANGED_VISUAL_A, uWPARAM_SETTING_CHANGED_TIMER_A);
            }
        }

        /// <summary>
        /// These public statics are written by init and read by CSettings.on_prop_set, and they
        /// stay 0 until init runs.
        /// </summary>
        public static uint uWPARAM_SET_TIMER;

        public static uint uWPARAM_SETTING_CHANGED_VISUAL;

        public static uint uWPARAM_SETTING_CHANGED_TIMER;

        private static uint uWM_ENGINE_TO_AUI;

        private System.IntPtr hwndAui;
        
        private unsafe Eng.cPub *pEng;
        
        private static Cli.CPub pThis;

        public class sDouble
        {
            public double d;
        }

        public class sUint64
        {
            public ulong u;
        }

        public class sDataToGui
        {
            public uint uScreenState;

            public bool bTimeDataIsValid;

            public bool bPolarDay;

            public bool bPolarNight;

            public System.DateTime dtSunrise;

            public System.DateTime dtSunset;
        }
    }
}
