/*
 * Copies values from the Cli classes into the engine's native blocks and back and checks that
 * nothing is lost. Each test fills raw memory of the block's declared size, reads it through
 * op_Assign and compares.
 */
using System;
using System.Runtime.InteropServices;
using Cli;
using Eng;
using Xunit;

/// <summary>
/// The copies between the managed classes and the engine's native blocks.
/// </summary>
public unsafe class BridgeTests
{
    [Fact]
    public void settings_round_trip_keeps_every_field()
    {
        // 1UL << 40 needs all 64 bits, and 0xFFFFFFFF is the top of the uint range, so a slot that
        // is too narrow shows up here.
        CSettings s = new CSettings { bUpdateAutomatically = true, dLatitude = 52.5, dLongitude = 13.4,
            uSunriseOverride = 1UL << 40, uSunsetOverride = 7, uDayRed = 0xFFFFFFFF, uNightContrast = 90 };
        cSettings* p = (cSettings*)NativeMemory.AllocZeroed(128);
        s.to_eng(p);
        CSettings r = new CSettings().op_Assign(p);
        NativeMemory.Free(p);
        Assert.Equal((true, 52.5, 13.4, 1UL << 40, 7UL, 0xFFFFFFFF, 90U),
            (r.bUpdateAutomatically, r.dLatitude, r.dLongitude, r.uSunriseOverride, r.uSunsetOverride, r.uDayRed, r.uNightContrast));
    }

    [Fact]
    public void version_round_trip_prints_and_compares_all_parts()
    {
        cVersion v;
        new CVersion(1, 2, 3, 4).to_eng(&v);
        CVersion r = new CVersion().op_Assign(&v);
        Assert.Equal("1.2.3.4", r.to_string());
        Assert.True(r.equals(new CVersion(1, 2, 3, 4)));
        Assert.False(r.equals(new CVersion(1, 2, 3, 5)));
    }

    [Fact]
    public void internal_data_reads_times_strings_and_flags()
    {
        byte* p = (byte*)NativeMemory.AllocZeroed(80);
        *(long*)p = 100;
        *(long*)(p + 8) = 200;
        *(long*)(p + 16) = 300;
        string[] a = { "calc", "next", "set", "rise" };
        for (int i = 0; i < 4; i++)
            *(nint*)(p + 24 + 12 * i) = Marshal.StringToHGlobalUni(a[i]);
        // Byte 73 stays zero, so bPolarDay must read false, while the 2 at byte 74 still reads as
        // true.
        p[72] = 1;
        p[74] = 2;
        CInternalData d = new CInternalData().op_Assign((cInternalData*)p);
        Assert.Equal((100UL, 200UL, 300UL, true, false, true), (d.uNextTimer, d.uSunset, d.uSunrise, d.bIsDay, d.bPolarDay, d.bPolarNight));
        // print takes its strings from the slots at bytes 36, 60 and 48, in that order, and puts
        // the slot at byte 24 last.
        Assert.Equal("Next timer = next\nSunrise = rise\nSunset = set\nIs day = true\n\naCalcArray:\n\ncalc", d.print());
    }
}
