// The engine's part and no more: host settings, the boot scene, MainScene when it loads, and frames until
// Application.Quit() or the optional limit.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    static int Main(string[] args)
    {
        string data = "src", persistent = "run/persistent", streaming = "run/StreamingAssets";
        int maxFrames = 0;
        double maxSeconds = 0;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--data": data = args[i + 1]; break;
                case "--persistent": persistent = args[i + 1]; break;
                case "--streaming": streaming = args[i + 1]; break;
                case "--language": Application.systemLanguage = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), args[i + 1]); break;
                case "--frames": maxFrames = int.Parse(args[i + 1]); break;
                case "--seconds": maxSeconds = double.Parse(args[i + 1]); break;
                default: Console.Error.WriteLine("usage: [--data DIR] [--persistent DIR] [--streaming DIR] [--language NAME] [--frames N] [--seconds S]"); return 2;
            }
        }
        Application.dataPath = Path.GetFullPath(data);
        Application.persistentDataPath = Path.GetFullPath(persistent);
        Application.streamingAssetsPath = Path.GetFullPath(streaming);
        Application.platform = RuntimePlatform.Android;
        Application.isEditor = false;
        Application.isMobilePlatform = true;
        Directory.CreateDirectory(Application.persistentDataPath);

        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.name == "MainScene") new GameObject("Main").AddComponent<global::Main>();
        };
        BuildBootScene();

        Stopwatch clock = Stopwatch.StartNew();
        double last = 0;
        for (int frame = 1; !EngineHost.quitRequested; frame++)
        {
            double now = clock.Elapsed.TotalSeconds;
            EngineHost.Frame((float)(now - last));
            last = now;
            if ((maxFrames > 0 && frame >= maxFrames) || (maxSeconds > 0 && now >= maxSeconds)) break;
            Thread.Sleep(16);
        }
        return 0;
    }

    static void BuildBootScene()
    {
        GameObject panel = new GameObject("DownloadPanel", typeof(RectTransform));
        panel.SetActive(false);
        Slider slider = new GameObject("Slider").AddComponent<Slider>();
        slider.transform.SetParent(panel.transform);
        RectTransform fill = new GameObject("Fill Area", typeof(RectTransform)).GetComponent<RectTransform>();
        fill.SetParent(slider.transform);
        Text text = new GameObject("ProgressText").AddComponent<Text>();
        text.transform.SetParent(panel.transform);

        ResUpdate update = new GameObject("ResUpdate").AddComponent<ResUpdate>();
        update.dlPanel = panel;
        update.dlProgressSlider = slider;
        update.dlProgressNum = text;
        update.dlSliderFillArea = fill;
    }
}
