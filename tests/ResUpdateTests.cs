/*
 * Runs the resource updater end to end against a LocalServer on loopback. packageres.zip from
 * streaming assets is unpacked into the data folder, verfiles.txt from the server gives each
 * file's md5 and size, and files whose md5 differs are fetched as password-protected zips. Boot
 * builds the boot scene's ResUpdate with its progress panel, and Until steps frames with short
 * real sleeps until a condition holds. The assertions read the progress text, the slider, the
 * files written, EngineHost.log and the exact paths the server saw, in order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;
using LuaFramework;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>An HTTP server on 127.0.0.1 at a free port; answer gives the reply body, null for a 404. Records the paths asked.</summary>
sealed class LocalServer : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    public readonly string Url = "http://127.0.0.1:" + FreePort();
    /// <summary>
    /// The listener thread appends to hits under a lock while the tests read it.
    /// </summary>
    public readonly List<string> hits = new List<string>();

    public LocalServer(Func<HttpListenerRequest, byte[]> answer)
    {
        listener.Prefixes.Add(Url + "/");
        listener.Start();
        // One background thread serves requests one at a time; Dispose closes the listener, which
        // makes GetContext throw and the loop return.
        new Thread(() =>
        {
            while (true)
            {
                HttpListenerContext c;
                try { c = listener.GetContext(); } catch (Exception) { return; }
                lock (hits) hits.Add(c.Request.Url.AbsolutePath);
                // A null answer becomes an empty body, and an empty body is sent with status 404;
                // any other body goes out with 200.
                byte[] body = answer(c.Request) ?? new byte[0];
                c.Response.StatusCode = body.Length == 0 ? 404 : 200;
                c.Response.ContentLength64 = body.Length;
                c.Response.OutputStream.Write(body);
                c.Response.Close();
            }
        }) { IsBackground = true }.Start();
    }

    public static int FreePort()
    {
        // Port 0 lets the OS pick a free port, and the listener stops at once; a test that never
        // binds the port gets an address where nothing answers.
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    public void Dispose() => listener.Close();
}

public class ResUpdateTests
{
    // A zip with the password ResUpdate passes, from (name, text) pairs.
    static byte[] Zip(params string[] files)
    {
        // ToArray is read after the using block disposes the zip writer, which finishes the
        // archive; a closed MemoryStream still returns its bytes.
        MemoryStream ms = new MemoryStream();
        using (ZipOutputStream z = new ZipOutputStream(ms) { Password = "ZIP_PASSWORD_PLACEHOLDER" })
            for (int i = 0; i < files.Length; i += 2)
            {
                z.PutNextEntry(new ZipEntry(files[i]));
                z.Write(Encoding.UTF8.GetBytes(files[i + 1]));
            }
        return ms.ToArray();
    }

    /// <summary>
    /// Lower-case hex MD5 of the UTF-8 text, which is the form the md5 column of verfiles.txt uses
    /// here.
    /// </summary>
    static string Md5(string s) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(s))).ToLower();

    // The example's boot scene; MainScene gets its Main component when it loads.
    static Text Boot()
    {
        SceneManager.sceneLoaded += (s, m) => new GameObject("Main").AddComponent<Main>();
        ResUpdate u = new GameObject("ResUpdate").AddComponent<ResUpdate>();
        // The download panel starts hidden, as it does in the boot scene.
        u.dlPanel = new GameObject("Panel");
        u.dlPanel.SetActive(false);
        u.dlProgressSlider = new GameObject("Slider").AddComponent<Slider>();
        u.dlProgressNum = new GameObject("Text").AddComponent<Text>();
        return u.dlProgressNum;
    }

    static bool InMain() => SceneManager.GetActiveScene().name == "MainScene";

    // Small steps with real sleeps, so the local server answers well within the 3 s check timeout.
    static void Until(Func<bool> done) => World.FramesUntil(done, 1500, 0.005f);

    [Fact]
    public void FirstStartUnpacksAndUpdatesChangedAndNewFilesThenSecondStartFetchesOnlyWhatFailed()
    {
        // The served folder mirrors URL paths, so /welsalor/cn/Android/x maps to dir/x.
        string served = World.Dir("served"), dir = Path.Combine(served, "welsalor/cn/Android");
        using LocalServer server = new LocalServer(r =>
        {
            string f = served + r.Url.AbsolutePath;
            return File.Exists(f) ? File.ReadAllBytes(f) : null;
        });
        World.Start(World.DataWithSettings("\"CN\"", "\"Local\"", "http://192.168.1.39", server.Url));
        string oldMain = "M = {} function M.v() return 'old' end", newMain = oldMain.Replace("old", "new"), same = "S = 1", added = "A = 1";
        // big takes many reads; stale.zip holds another text than the list's md5; gone.zip is not served.
        string big = Convert.ToBase64String(RandomNumberGenerator.GetBytes(1500000));
        byte[] bigZip = Zip("big.lua", big);
        // The package carries the old Main.lua and a same.lua that already matches the list.
        File.WriteAllBytes(Path.Combine(Application.streamingAssetsPath, "packageres.zip"), Zip("Lua/Main.lua", oldMain, "Lua/same.lua", same));
        Directory.CreateDirectory(dir);
        // Each line is path|md5|size. Main differs from the package, new is absent locally,
        // stale's md5 is of "T = 2" while its zip holds "T = 1", and gone and ../out list md5 0.
        File.WriteAllText(dir + "/verfiles.txt", $"Lua/Main.lua|{Md5(newMain)}|40\nLua/same.lua|{Md5(same)}|5\nLua/new.lua|{Md5(added)}|5\n"
            + $"Lua/stale.lua|{Md5("T = 2")}|5\nLua/big.lua|{Md5(big)}|{bigZip.Length}\nLua/gone.lua|0|1\n../out.lua|0|1\n");
        File.WriteAllBytes(dir + "/Main.zip", Zip("Main.lua", newMain));
        File.WriteAllBytes(dir + "/new.zip", Zip("new.lua", added));
        // same.zip holds other text, but the unpacked same.lua already matches the list, so it
        // must not be fetched; the later assertion on same.lua checks its text is unchanged.
        File.WriteAllBytes(dir + "/same.zip", Zip("same.lua", "changed"));
        File.WriteAllBytes(dir + "/stale.zip", Zip("stale.lua", "T = 1"));
        File.WriteAllBytes(dir + "/big.zip", bigZip);
        File.WriteAllBytes(dir + "/out.zip", Zip("out.lua", "outside"));

        Text text = Boot();
        Slider slider = UnityEngine.Object.FindObjectsOfType<Slider>()[0];
        List<float> shown = new List<float>();
        // The unpack must first reach 100%; then the slider is sampled each step until MainScene
        // is active, and a value strictly between 0.1 and 0.9 shows progress was reported during
        // the big download.
        Until(() => text.text == "Resource decompressing 100%");
        Until(() => { shown.Add(slider.value); return InMain(); });
        World.Frames(1);
        Assert.Equal("Resource updating...", text.text);
        Assert.Contains(shown, v => v > 0.1f && v < 0.9f);
        // Lua runs the updated Main.lua, so its function returns "new".
        Assert.Equal("new", Util.CallMethod("M", "v")[0]);
        Assert.Equal(same, File.ReadAllText(Util.DataPath + "Lua/same.lua"));
        Assert.Equal(added, File.ReadAllText(Util.DataPath + "Lua/new.lua"));
        Assert.Equal(Md5(big), Util.md5file(Util.DataPath + "Lua/big.lua"));
        // The file whose download failed the md5 check is not kept and is logged as md5Error.
        Assert.False(File.Exists(Util.DataPath + "Lua/stale.lua"));
        Assert.Contains("md5Error:Lua/stale.lua", EngineHost.log);
        string ver = "/welsalor/cn/Android/verfiles.txt", stale = "/welsalor/cn/Android/stale.zip", gone = "/welsalor/cn/Android/gone.zip";
        // Requests follow list order after verfiles.txt; same.zip and out.zip are never requested.
        Assert.Equal(new[] { ver, "/welsalor/cn/Android/Main.zip", "/welsalor/cn/Android/new.zip", stale, "/welsalor/cn/Android/big.zip", gone }, server.hits);

        // Second start on the same folders: an unpack would bring back the old Main.lua and fetch it again;
        // only the rejected and the missing file are fetched again.
        EngineHost.Reset();
        // With the host reset and the AppFacade singleton cleared, the second boot starts fresh
        // while the data folder keeps the first run's files.
        World.SetStatic(typeof(AppFacade), "_instance", null);
        server.hits.Clear();
        Boot();
        Until(InMain);
        World.Frames(1);
        // Only verfiles, stale and gone are requested again, so Main and new are taken from the
        // kept files and no unpack replaced them.
        Assert.Equal(new[] { ver, stale, gone }, server.hits);
        Assert.Equal("new", Util.CallMethod("M", "v")[0]);
    }

    [Fact]
    public void BadZipAndNoServerEndInMainSceneAfterTheCheckTimesOut()
    {
        // FreePort returns a port with nothing listening, so the version check can't connect.
        World.Start(World.DataWithSettings("\"CN\"", "\"Local\"", "http://192.168.1.39", "http://127.0.0.1:" + LocalServer.FreePort()));
        File.WriteAllText(Path.Combine(Application.streamingAssetsPath, "packageres.zip"), "not a zip");
        Boot();
        // Just past 4 s of game time the game is still not in MainScene; the next Until lets it
        // get there.
        World.FramesUntil(() => Time.time > 4f);
        Assert.False(InMain());
        Until(InMain);
        // Both the failed unzip and the failed update are logged.
        Assert.Contains(EngineHost.log, l => l.Contains("unzip failed"));
        Assert.Contains("-----update failed", EngineHost.log);
    }
}
