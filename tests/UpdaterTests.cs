/*
 * Runs run_updater against an HTTP server on the loopback address and checks the codes posted for
 * each kind of answer. check serves exactly the requests a case needs on the test thread while the
 * updater's background thread waits on them. outcome then collects the codes posted to HWND until
 * Finished.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Cli;
using Win32;
using Xunit;

/// <summary>
/// run_updater against an update server that the test plays on 127.0.0.1.
/// </summary>
public class UpdaterTests
{
    const nint HWND = 0x77;
    const uint DOWNLOADING = 0x501, NEWEST = 0x502, ERROR = 0x503, FINISHED = 0x504, CANNOT_DOWNLOAD = 0x505,
        CANNOT_REACH = 0x506, CANNOT_PARSE = 0x507;

    /// <summary>
    /// Port 0 lets the system pick an unused port; the listener stops at once, so nothing listens
    /// there unless check starts a server on it.
    /// </summary>
    static int free_port()
    {
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int i = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return i;
    }

    static bool run(string sUrl)
    {
        Environment.SetEnvironmentVariable("UPDATE_URL", sUrl);
        return new CPub().run_updater(HWND, DOWNLOADING, NEWEST, ERROR, FINISHED, CANNOT_DOWNLOAD, CANNOT_REACH, CANNOT_PARSE);
    }

    /// <summary>
    /// The codes posted to the updater window, up to Finished.
    /// </summary>
    static uint[] outcome()
    {
        List<uint> l = new List<uint>();
        // Messages to other windows are skipped, and the 5000 ms wait ends the loop if Finished
        // never comes.
        while (!l.Contains(FINISHED) && User32.take_message(5000, out MSG m))
            if (m.hwnd == HWND)
                l.Add(m.message);
        return l.ToArray();
    }

    /// <summary>
    /// Starts a check, then answers its iRequests requests: sInfo at /info.txt ({0} is the
    /// engine's own version), "new build" at /setup.bin, 404 elsewhere.
    /// </summary>
    static uint[] check(string sInfo, int iRequests)
    {
        EngineTests.posted(0);
        CVersion v = new CVersion();
        new CPub().get_unmanaged_version(ref v);
        using HttpListener server = new HttpListener();
        string sRoot = $"http://127.0.0.1:{free_port()}/";
        server.Prefixes.Add(sRoot);
        server.Start();
        Assert.True(run(sRoot + "info.txt"));
        // The first check is still waiting for its answer, so a second run must be refused.
        Assert.False(run(sRoot + "info.txt"));
        for (int i = 0; i < iRequests; i++)
        {
            HttpListenerContext c = server.GetContext();
            string sBody = c.Request.Url.AbsolutePath switch
            {
                "/info.txt" => string.Format(sInfo, v.to_string()),
                "/setup.bin" => "new build",
                _ => null
            };
            if (sBody == null)
                c.Response.StatusCode = 404;
            else
                c.Response.OutputStream.Write(Encoding.UTF8.GetBytes(sBody));
            c.Response.Close();
        }
        return outcome();
    }

    [Fact]
    public void newer_version_is_downloaded()
    {
        string sFile = Path.Combine(Path.GetTempPath(), "setup.bin");
        File.Delete(sFile);
        Assert.Equal(new[] { DOWNLOADING, FINISHED }, check("99.0.0.0\nsetup.bin\n", 2));
        Assert.Equal("new build", File.ReadAllText(sFile));
    }

    /// <summary>
    /// Cases: the engine's own version is not newer; one line cannot be parsed; a missing file gets
    /// 404 after downloading was announced.
    /// </summary>
    [Theory]
    [InlineData("{0}\nsetup.bin\n", 1, new[] { NEWEST, FINISHED })]
    [InlineData("no version here", 1, new[] { CANNOT_PARSE, FINISHED })]
    [InlineData("99.0.0.0\nmissing.bin", 2, new[] { DOWNLOADING, CANNOT_DOWNLOAD, FINISHED })]
    public void server_answer_gives_its_outcome(string sInfo, int iRequests, uint[] aExpected)
    {
        Assert.Equal(aExpected, check(sInfo, iRequests));
    }

    /// <summary>
    /// Nothing listens on the fresh port, so the request fails without a status; an empty
    /// UPDATE_URL gives ERROR before any request.
    /// </summary>
    [Theory]
    [InlineData("http://127.0.0.1:{0}/info.txt", new[] { CANNOT_REACH, FINISHED })]
    [InlineData("", new[] { ERROR, FINISHED })]
    public void no_server_gives_its_outcome(string sUrl, uint[] aExpected)
    {
        EngineTests.posted(0);
        Assert.True(run(string.Format(sUrl, free_port())));
        Assert.Equal(aExpected, outcome());
    }
}
