/*
 * Drives the CPub link through the shared message queue. Each test registers a window handle and
 * codes with init, drains what the engine posted, and compares it in order with what it expects.
 * Parallel runs are off because registration is process-wide and every post lands in one queue.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Cli;
using Win32;
using Xunit;

// The tests share one engine and one message queue.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The engine link: registration, notifications, test, exit and version.
/// </summary>
public class EngineTests
{
    const nint HWND = 0x42;
    const uint WM = 0x8001, SET_TIMER = 1, VISUAL = 2, TIMER = 3;

    /// <summary>
    /// The messages posted within iMs, in order.
    /// </summary>
    internal static List<MSG> posted(int iMs)
    {
        List<MSG> l = new List<MSG>();
        while (User32.take_message(iMs, out MSG m))
            l.Add(m);
        return l;
    }

    static CPub started()
    {
        // posted(0) drains what earlier tests left, so only this test's posts are compared.
        posted(0);
        CPub pub = new CPub();
        pub.init(HWND, WM, SET_TIMER, VISUAL, TIMER);
        return pub;
    }

    [Fact]
    public void settings_post_their_kind_of_change_to_the_window()
    {
        CPub pub = started();
        Assert.Same(pub, CPub.pub());
        CSettings s = new CSettings();
        // DayRed posts the visual kind, while Latitude and ButtonState post the timer kind, one
        // message per assignment.
        s.DayRed = 10;
        s.Latitude = 48.1;
        s.ButtonState = 2;
        Assert.Equal(new[] { new MSG(HWND, WM, VISUAL, 0), new MSG(HWND, WM, TIMER, 0), new MSG(HWND, WM, TIMER, 0) }, posted(200));
    }

    [Fact]
    public void test_posts_set_timer_and_nothing_is_posted_after_exit()
    {
        CPub pub = started();
        pub.test();
        Assert.Equal(new[] { new MSG(HWND, WM, SET_TIMER, 0) }, posted(200));
        // After on_app_exit the window is forgotten, so neither test nor a setting change may post
        // anything.
        pub.on_app_exit();
        pub.test();
        new CSettings().NightBlue = 5;
        Assert.Empty(posted(200));
    }

    [Fact]
    public void version_and_build_agree_with_the_assembly()
    {
        CPub pub = new CPub();
        CVersion v = new CVersion();
        pub.get_unmanaged_version(ref v);
        Version a = typeof(CPub).Assembly.GetName().Version;
        Assert.Equal($"{a.Major}.{a.Minor}.{a.Build}.{a.Revision}", v.to_string());
        // build_number is the assembly's Revision, its fourth part.
        Assert.Equal((uint)a.Revision, pub.build_number());
        Assert.Equal(File.GetLastWriteTimeUtc(typeof(CPub).Assembly.Location), DateTime.FromFileTimeUtc((long)pub.unmanaged_build_time_utc()));
    }
}
