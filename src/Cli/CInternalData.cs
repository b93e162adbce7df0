/*
 * Copies a native engine status record into managed fields and formats the main ones as text.
 * op_Assign reads the record at fixed byte offsets that must match the native layout, and print
 * shows whatever op_Assign last stored.
 */
using System;
using Eng;

namespace Cli
{
    public class CInternalData
    {
        public CInternalData() { }

        public unsafe Cli.CInternalData op_Assign(Eng.cInternalData *r)
        {
            uNextTimer = (ulong)(*(long *)r);
            uSunrise = (ulong)(*(long *)((byte *)r + 16));
            // The native record keeps sunset at byte 8, before sunrise at byte 16, which is the
            // reverse of the order used here.
            uSunset = (ulong)(*(long *)((byte *)r + 8));
            sNextTimer = Eng.Basic.qo(Eng.Basic.os((cl *)((byte *)r + 36)));
            sSunrise = Eng.Basic.qo(Eng.Basic.os((cl *)((byte *)r + 60)));
            sSunset = Eng.Basic.qo(Eng.Basic.os((cl *)((byte *)r + 48)));
            sCalcArray = Eng.Basic.qo(Eng.Basic.os((cl *)((byte *)r + 24)));
            // Each flag is one byte at offsets 72 to 74, and any nonzero value becomes true.
            bIsDay = *((byte *)r + 72) != 0;
            bPolarDay = *((byte *)r + 73) != 0;
            bPolarNight = *((byte *)r + 74) != 0;
            return this;
        }

        public string print()
        {
            // The polar flags and numeric times are not printed, and a string that was never
            // assigned prints as empty.
            return String.Format(
                "Next timer = {0}\nSunrise = {1}\nSunset = {2}\nIs day = {3}\n\n" +
                "aCalcArray:\n\n{4}",
                sNextTimer,
                sSunrise,
                sSunset,
                bIsDay ? "true" : "false",
                sCalcArray);
        }

        public ulong uNextTimer;

        public ulong uSunset;

        public ulong uSunrise;

        public string sNextTimer;

        public string sSunset;

        public string sSunrise;

        public string sCalcArray;

        public bool bIsDay;

        public bool bPolarDay;

        public bool bPolarNight;
    }
}
