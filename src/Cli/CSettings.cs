/*
 * Mirrors the engine's native settings record as managed fields and properties that a UI can bind
 * to. op_Assign copies from the native record and to_eng copies back, both at fixed offsets that
 * must match the native layout. Each property setter stores its value and then, through
 * on_prop_set, passes either the visual-change id or the timer-change id that CPub.init saved. So
 * CPub must be constructed and initialized before properties are set. The raw fields can be
 * written directly, and that sends no notification.
 */
using Eng;

namespace Cli
{
    public class CSettings
    {
        public CSettings() { }

        public uint uTabIndex;

        public uint uButtonState;

        public bool bUpdateAutomatically;

        public double dLongitude;

        public double dLatitude;

        public ulong uSunriseOverride;

        public ulong uSunsetOverride;

        public uint uDayRed;

        public uint uDayGreen;

        public uint uDayBlue;

        public uint uDayGamma;

        public uint uDayBrightness;

        public uint uDayContrast;

        public uint uNightRed;

        public uint uNightGreen;

        public uint uNightBlue;

        public uint uNightGamma;

        public uint uNightBrightness;

        public uint uNightContrast;

        /// <summary>
        /// Offsets count in units of the pointer type: (int*)r + 8 is byte 32, (double*)r + 6 is
        /// byte 48 and (long*)r + 8 is byte 64, so the record is read from byte 32 through byte
        /// 127.
        /// </summary>
        unsafe public Cli.CSettings op_Assign(Eng.cSettings* r)
        {
    	    // Signed native ints are cast to uint bit for bit in the default unchecked context, so
    	    // -1 becomes 4294967295.
    	    uTabIndex = (uint)(*((int*)r + 8));
		    uButtonState = (uint)(*((int*)r + 9));
		    // The flag is a single byte at offset 40, and any nonzero value reads as true.
		    bUpdateAutomatically = (*((byte*)r + 40) != 0);
		    // Latitude sits at byte 48, before longitude at byte 56, which is the reverse of the
		    // field declaration order here.
		    dLatitude = *((double*)r + 6);
		    dLongitude = *((double*)r + 7);
		    uSunriseOverride = (ulong)(*((long*)r + 8));
		    uSunsetOverride = (ulong)(*((long*)r + 9));
		    // The twelve colour values fill ints 20 to 31, which is bytes 80 to 127. The first six
		    // are for day and the next six for night, each set in the order red, green, blue,
		    // gamma, brightness, contrast.
		    uDayRed = (uint)(*((int*)r + 20));
		    uDayGreen = (uint)(*((int*)r + 21));
		    uDayBlue = (uint)(*((int*)r + 22));
		    uDayGamma = (uint)(*((int*)r + 23));
		    uDayBrightness = (uint)(*((int*)r + 24));
		    uDayContrast = (uint)(*((int*)r + 25));
		    uNightRed = (uint)(*((int*)r + 26));
		    uNightGreen = (uint)(*((int*)r + 27));
		    uNightBlue = (uint)(*((int*)r + 28));
		    uNightGamma = (uint)(*((int*)r + 29));
		    uNightBrightness = (uint)(*((int*)r + 30));
		    uNightContrast = (uint)(*((int*)r + 31));
	        return this;
        }

        /// <summary>
        /// Writes each field back to the same offset that op_Assign reads, so a read followed by a
        /// write round-trips. Bytes 0 to 31 and 41 to 47 of the native record are left untouched,
        /// and no notification is sent.
        /// </summary>
        unsafe public void to_eng(Eng.cSettings *p)
        {
            *((int*)p + 8) = (int)uTabIndex;
		    *((int*)p + 9) = (int)uButtonState;
		    *((bool*)p + 40) = bUpdateAutomatically;
		    *((double*)p + 6) = dLatitude;
		    *((double*)p + 7) = dLongitude;
		    *((long*)p + 8) = ((long)uSunriseOverride);
		    *((long*)p + 9) = ((long)uSunsetOverride);
		    *((int*)p + 20) = (int)uDayRed;
		    *((int*)p + 21) = (int)uDayGreen;
		    *((int*)p + 22) = (int)uDayBlue;
		    *((int*)p + 23) = (int)uDayGamma;
		    *((int*)p + 24) = (int)uDayBrightness;
		    *((int*)p + 25) = (int)uDayContrast;
		    *((int*)p + 26) = (int)uNightRed;
		    *((int*)p + 27) = (int)uNightGreen;
		    *((int*)p + 28) = (int)uNightBlue;
		    *((int*)p + 29) = (int)uNightGamma;
		    *((int*)p + 30) = (int)uNightBrightness;
		    *((int*)p + 31) = (int)uNightContrast;
        }

        /// <summary>
        /// TabIndex counts as a visual change and is sent the same way as the colour properties.
        /// </summary>
        public uint TabIndex
        {
            get { return uTabIndex; }
            set
            {
                // The setter does not compare against the old value, so assigning an unchanged
                // value still sends a notification.
                uTabIndex = value;
                on_prop_set("TabIndex", CSettings.etType.visual);
            }
        }

        /// <summary>
        /// ButtonState, Latitude, Longitude and the two overrides notify with the timer id, and
        /// every other property uses the visual id.
        /// </summary>
        public uint ButtonState
        {
            get { return uButtonState; }
            set
            {
                uButtonState = value;
                on_prop_set("ButtonState", CSettings.etType.timer);
            }
        }

        public bool UpdateAutomatically
        {
            get { return bUpdateAutomatically; }
            set
            {
                bUpdateAutomatically = value;
                on_prop_set("UpdateAutomatically", CSettings.etType.visual);
            }
        }

        public uint DayRed
        {
            get { return uDayRed; }
            set
            {
                uDayRed = value;
                on_prop_set("DayRed", CSettings.etType.visual);
            }
        }

        public uint DayGreen
        {
            get { return uDayGreen; }
            set
            {
                uDayGreen = value;
                on_prop_set("DayGreen", CSettings.etType.visual);
            }
        }

        public uint DayBlue
        {
            get { return uDayBlue; }
            set 
            {
                uDayBlue = value;
                on_prop_set("DayBlue", CSettings.etType.visual);
            }
        }

        public uint DayGamma
        {
            get { return uDayGamma; }
            set
            {
                uDayGamma = value;
                on_prop_set("DayGamma", CSettings.etType.visual);
            }
        }

        public uint DayBrightness
        {
            get { return uDayBrightness; }
            set 
            {
                uDayBrightness = value;
                on_prop_set("DayBrightness", CSettings.etType.visual);
            }
        }

        public uint DayContrast
        {
            get { return uDayContrast; }
            set 
            {
                uDayContrast = value;
                on_prop_set("DayContrast", CSettings.etType.visual);
            }
        }

        public uint NightRed
        {
            get { return uNightRed; }
            set
            {
                uNightRed = value;
                on_prop_set("NightRed", CSettings.etType.visual);
            }
        }

        public uint NightGreen
        {
            get { return uNightGreen ; }
            set 
            {
                uNightGreen = value;
                on_prop_set("NightGreen", CSettings.etType.visual);
            }
        }

        public uint NightBlue
        {
            get { return uNightBlue ; }
            set 
            {
                uNightBlue = value;
                on_prop_set("NightBlue", CSettings.etType.visual);
            }
        }

        public uint NightGamma
        {
            get { return uNightGamma ; }
            set
            {
                uNightGamma = value;
                on_prop_set("NightGamma", CSettings.etType.visual);
            }
        }

        public uint NightBrightness
        {
            get { return uNightBrightness ; }
            set
            {
                uNightBrightness = value;
                on_prop_set("NightBrightness", CSettings.etType.visual);
            }
        }

        public uint NightContrast
        {
            get { return uNightContrast; }
            set 
            {
                uNightContrast = value;
                on_prop_set("NightContrast", CSettings.etType.visual);
            } 
        }

        public double Latitude
        {
            get { return dLatitude; }
            set 
            { 
                dLatitude = value;
                on_prop_set("Latitude", CSettings.etType.timer);
            }
        }

        public double Longitude
        {
            get { return dLongitude; }
            set 
            { 
                dLongitude = value;
                on_prop_set("Longitude", CSettings.etType.timer);
            }
            
        }

        public ulong SunriseOverride
        {
            get { return uSunriseOverride; }
            set
            {
                uSunriseOverride = value;
                on_prop_set("SunriseOverride", CSettings.etType.timer);
            }
        }

        public ulong SunsetOverride 
        {
            get { return uSunsetOverride; } 
            set
            {
                uSunsetOverride = value;
                on_prop_set("SunsetOverride", CSettings.etType.timer);
            }
        }

        /// <summary>
        /// Only e decides the outcome: visual sends CPub.uWPARAM_SETTING_CHANGED_VISUAL and timer
        /// sends CPub.uWPARAM_SETTING_CHANGED_TIMER, each with 0 as the second argument.
        /// </summary>
        private unsafe void on_prop_set(string s, etType e)
        {
            if (e == CSettings.etType.visual)
            {
                // CPub.eng() reads the shared CPub instance, so a setter called before any CPub is
                // constructed throws NullReferenceException.
                Eng.cPub* p = CPub.eng();
                // If CPub.init has not run, the static id is still 0, and 0 is what gets passed.
                Eng.Basic.wb(CPub.uWPARAM_SETTING_CHANGED_VISUAL, 0U);
            }
            else if (e == CSettings.etType.timer)
            {
                Eng.cPub *p = CPub.eng();
                Eng.Basic.wb(CPub.uWPARAM_SETTING_CHANGED_TIMER, 0U);
            }
        }

        /// <summary>
        /// Selects which of the two WPARAM ids on_prop_set sends.
        /// </summary>
        public enum etType
        {
            visual,
            timer
        }
    }
}
