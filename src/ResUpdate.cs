/*
 * Prepares game resources at startup and then loads MainScene. Until one extraction has succeeded,
 * it loads the bundled packageres.zip and unpacks it on a ThreadManager worker while polling for
 * progress. It then fetches verfiles.txt, compares each listed file's md5 with the local copy and
 * downloads the mismatches in turn. DownLoadRes pops the head of needUpdateFiles and starts
 * downfile, which calls DownLoadRes again when it finishes or gives up, until an empty queue loads
 * the scene. updateCheckIndex is shared with a three-second timeout so that only one of the
 * manifest handler and the timeout proceeds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System;
using System.Net;
using LuaFramework;



public class ResUpdate : MonoBehaviour
{
    string resSerAddr;
    
    string resPath;
    /// <summary>
    /// Queue of manifest paths still to fetch; DownLoadRes takes from the front, so files download
    /// in manifest order.
    /// </summary>
    List<string> needUpdateFiles = new List<string>();
    /// <summary>
    /// Expected md5 per queued path, keyed by the same untrimmed string that is queued, so downfile
    /// can look it up by its filename argument.
    /// </summary>
    Dictionary<string, string> needUpdateMd5 = new Dictionary<string, string>();
    /// <summary>
    /// Sum of the manifest size column over queued files, used as the progress denominator;
    /// haveDlLen counts bytes received so far across all files.
    /// </summary>
    int needDlLen;
    int haveDlLen;

    public GameObject dlPanel;
    public Slider dlProgressSlider;
    public Text dlProgressNum;
    public RectTransform dlSliderFillArea;
    string dlTotalStr;


    /// <summary>
    /// Stays 0 until either checkResUpdate handles the manifest or UpdateCheckTimeOutCheck fires;
    /// whichever sets it to 1 first decides, and the other does nothing.
    /// </summary>
    int updateCheckIndex = 0;

    /// <summary>
    /// Set by OnThreadZipedCompleted when the worker reports completion; exportLocalFiles polls it
    /// to leave its progress loop.
    /// </summary>
    bool isLocalZipFinish;
    ThreadManager threadManager;

    /// <summary>
    /// Progress counts written by the worker callback and read by the polling loop to fill the
    /// slider.
    /// </summary>
    long LocalZipDoneFiles;
    long LocalZipTotalFiles; 

    void Start()
    {
        // The system language is taken directly and isLangBack set, so GlobalSettings.curLan
        // returns it rather than the asset default.
        GlobalSettings._curLan = Application.systemLanguage;
        GlobalSettings.isLangBack = true;
        resSerAddr = GlobalSettings.getSerIpAddr();
        StartCoroutine("exportLocalFiles");
    }

    /// <summary>
    /// Calls getSystemLanguage on the current Android activity obtained from the Unity player
    /// class, returning early with an error log when no activity is available.
    /// </summary>
    private void getCurLanguage()
    {
        Debug.Log("------------getCurLanguage()");
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
      
        if (currentActivity == null)
        {
            Debug.LogError("获得不到JAVA对象");
            return;
        }
        currentActivity.Call("getSystemLanguage");
    }

    public void curLanguageBack(string objStr)
    {
        // Keeps the first character of the text before the first '|', then marks the language as
        // delivered and starts the manifest check.
        string[] strList = objStr.Split('|');

        string tag = strList[0].Remove(1);

        GlobalSettings.isLangBack = true;
        StartCoroutine("checkResUpdate");
    }
    
    /// <summary>
    /// 拷贝资源文件到本地
    /// </summary>
    /// <returns></returns>
    IEnumerator exportLocalFiles()
    {
        yield return new WaitForSeconds(1f);
        // An absent key reads as 0, and the flag becomes 1 only after an extraction finishes, so
        // the bundled archive is unpacked until one run completes it.
        int isZipStreamData = 0;
        if (PlayerPrefs.HasKey("isZipStreamData"))
        {
            isZipStreamData = PlayerPrefs.GetInt("isZipStreamData");
        }
        if (isZipStreamData != 1)
        {
            string url = Util.GetRelativePath() + "packageres.zip";
            WWW www = new WWW(url);
            //把www的东西读取到zip文件里面
            yield return www;
            // On a load error extraction is skipped and the flag stays unset, so the next launch
            // tries again; the update check below still runs.
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.Log("www.error:" + www.error);
            }
            else
            {
                threadManager = gameObject.AddComponent<ThreadManager>();

                // The worker gets the archive bytes, the target data directory and a password
                // string; progress and completion come back through OnThreadZipedCompleted.
                ThreadEvent ev = new ThreadEvent();
                ev.Key = NotiConst.UPDATE_UPZIPED;
                ev.zipData = www.bytes; 
                ev.evParams.Add(Util.DataPath);
                ev.evParams.Add("ZIP_PASSWORD_PLACEHOLDER");
                threadManager.AddEvent(ev, OnThreadZipedCompleted);

                dlPanel.SetActive(true);
              
                // Any of the three Chinese variants selects the Chinese label; every other
                // language gets English.
                if (GlobalSettings._curLan == SystemLanguage.Chinese || GlobalSettings._curLan == SystemLanguage.ChineseSimplified || GlobalSettings._curLan == SystemLanguage.ChineseTraditional)
                {
                    dlProgressNum.text = "正在解压资源 0%";
                }
                else
                {
                   dlProgressNum.text = "Resource decompressing 0%";
                }

                // Polls once per fixed step until the worker signals completion; the ratio guards
                // a zero total so the bar shows 0% before the first progress report. Example: 30
                // of 120 files gives 0.25 and the label 25%.
                while (!isLocalZipFinish)
                {
                    yield return new WaitForFixedUpdate();
                    //显示进度条
                    float dlP = LocalZipTotalFiles > 0 ? LocalZipDoneFiles * 1f / LocalZipTotalFiles : 0f;

                    if (GlobalSettings._curLan == SystemLanguage.Chinese || GlobalSettings._curLan == SystemLanguage.ChineseSimplified || GlobalSettings._curLan == SystemLanguage.ChineseTraditional)
                    {
                        dlProgressNum.text = "正在解压资源 " + Mathf.FloorToInt(dlP * 100) + "%";
                    }
                    else
                    {
                        dlProgressNum.text ="Resource decompressing "+  Mathf.FloorToInt(dlP * 100) + "%";
                    }
                    dlProgressSlider.value = dlP;
                }
                yield return new WaitForFixedUpdate();

                // Written only after completion, so an extraction cut short by quitting is
                // repeated on the next start.
                PlayerPrefs.SetInt("isZipStreamData", 1);
                PlayerPrefs.Save();
            }
        }

        // Both the extraction path and the already-extracted path reach here and go on to the
        // manifest check.
        dlProgressSlider.gameObject.SetActive(false);
        dlProgressNum.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.1f);

        StartCoroutine("checkResUpdate");
    }

    void OnThreadZipedCompleted(NotiData data)
    {
        // Completion and progress notices share this callback and are told apart by evName; any
        // other event name is ignored.
        if (data.evName == NotiConst.UPDATE_UPZIPED)
        {
            //解压完成结束解压操作
            isLocalZipFinish = true;
        }
        else if (data.evName == NotiConst.UPDATE_UPZIPED_PROGRESS)
        {
            LocalZipDoneFiles = data.doneFiles;
            LocalZipTotalFiles = data.totalFiles;
        }
    }
    //获取服务器上最新资源列表，检查本地资源跟最新资源的区别，下载更新
    IEnumerator checkResUpdate()
    {
        // Starts the three-second race against this manifest request; see updateCheckIndex.
        StartCoroutine("UpdateCheckTimeOutCheck");

        needUpdateFiles.Clear();
        yield return new WaitForFixedUpdate();

        dlPanel.SetActive(true);
        dlProgressNum.gameObject.SetActive(true);
       if (GlobalSettings._curLan == SystemLanguage.Chinese || GlobalSettings._curLan == SystemLanguage.ChineseSimplified || GlobalSettings._curLan == SystemLanguage.ChineseTraditional)
        {
           dlProgressNum.text = "正在加载资源...";
        }
        else
        {
            dlProgressNum.text ="Resource Loading...";
        }
        string dataPath = Util.DataPath;  //数据目录


        if (!Directory.Exists(dataPath))
        {
            Directory.CreateDirectory(dataPath);
        }

        // Appended as a query value so each request has a distinct URL, keeping an HTTP cache from
        // serving an old manifest.
        string random = DateTime.Now.ToString("yyyymmddhhmmss");

        // Base for the manifest and every download: server address, a fixed folder, the configured
        // resource path and the platform name.
        resPath = resSerAddr + "/welsalor/" + GlobalSettings.getResPath() + "/" + Util.curPlatform;

        string verFileURL = resPath + "/verfiles.txt" + "?v=" + random;

        WWW www = new WWW(verFileURL);

        yield return www;

        // A failed manifest request stops here, leaving updateCheckIndex at 0 so the timeout
        // coroutine is what moves on to MainScene.
        if (www.error != null)
        {
            Debug.Log("-----update failed");

            yield break;
        }
        else
        {
          // Skipped when the timeout already fired, so a late manifest changes nothing.
          if (updateCheckIndex == 0)
          {
              updateCheckIndex = 1;
              
              File.WriteAllBytes(dataPath + "verfiles.txt", www.bytes);

              string filesText = www.text;
              // Each non-empty line reads path|md5|size. A path resolving outside the data
              // directory is skipped, a local file whose md5 matches is kept, and a mismatched one
              // is deleted and queued. Example: lua/a.lua|abc|2048 with no local copy queues
              // lua/a.lua and adds 2048 to needDlLen.
              string[] files = filesText.Split('\n');

              for (int i = 0; i < files.Length; i++)
              {
                  if (string.IsNullOrEmpty(files[i])) continue;

                  string[] keyValue = files[i].Split('|');
                  string f = keyValue[0];

                  if (!IsInsideDataPath(dataPath, f.Trim()))
                  {
                      Debug.Log(">>>>> skip file outside data path: " + f);
                      continue;
                  }

                  string localfile = (dataPath + f).Trim();
                  bool canUpdate = true;
                  if (File.Exists(localfile))
                  {
                      string sv = keyValue[1].Trim();
                      string curmd5 = Util.md5file(localfile);
                      bool isOk = string.Equals(sv, curmd5);

                      if (isOk)
                      {
                          canUpdate = false;
                      }
                      else
                      { 
                          //删除老版本文件
                          File.Delete(localfile);
                      }
                  }
                  else
                  {
                      Debug.Log(">>>>> not exit file" + localfile);
                  }
                 
                  if (canUpdate)
                  {
                      needUpdateFiles.Add(keyValue[0]);
                      needUpdateMd5[keyValue[0]] = keyValue[1].Trim();
                      // A non-numeric size column throws here, which ends this coroutine.
                      needDlLen += int.Parse(keyValue[2]);
                  }
              }
        
              haveDlLen = 0;
              if (needUpdateFiles.Count > 0)
              {
                  // Totals under 1 MiB show as whole kilobytes rounded up, e.g. 1500 bytes gives 1
                  // + 1 = 2K; larger totals are converted to megabytes, e.g. 3145728 bytes is 3.0
                  // before StrUtils formats it.
                  if (needDlLen < 1024 * 1024)
                  {
                      int dlKB = needDlLen / 1024 + (needDlLen % 1024 > 0 ? 1 : 0);
                      dlTotalStr = dlKB.ToString() + "K";
                  }
                  else
                  {
                      float dlMB = needDlLen / (1024f * 1024);
                      dlTotalStr = StrUtils.getFloatToString(0f, dlMB, 2, false, 0.01f, 2) + "M";
                  }
                  dlPanel.SetActive(true);
                  dlProgressSlider.gameObject.SetActive(true);
              }
              // Called even with an empty queue, in which case DownLoadRes goes straight to
              // MainScene.
              DownLoadRes();  //遍历数组去下载资源
              yield return new WaitForEndOfFrame();
          }
        }
    }

    //判断相对路径是否位于数据目录之内
    private static bool IsInsideDataPath(string basePath, string relative)
    {
        // Both paths are made absolute and the result must start with the root plus one separator,
        // so a root with or without a trailing separator yields the same prefix. Example: base
        // /data/ and ../x resolve to /x, which lacks the /data/ prefix, so it is rejected. The
        // comparison is ordinal and case-sensitive, and any exception from path resolution counts
        // as outside.
        try
        {
            string root = Path.GetFullPath(string.IsNullOrEmpty(basePath) ? "." : basePath);
            root = root.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(basePath + relative);
            return full.StartsWith(root, StringComparison.Ordinal);
        }
        catch (Exception)
        {
            return false;
        }
    }

    //遍历资源表下载文件
    void DownLoadRes()
    {
        //没有资源更新，直接进入游戏
        if (needUpdateFiles.Count == 0)
        {       
            SceneManager.LoadScene("MainScene");
            return;
        }

        string filename = needUpdateFiles[0]; //需要更新的文档名
        needUpdateFiles.RemoveAt(0); //更新资源队列里的第一条数据删掉

        StartCoroutine(downfile(filename));
    }

    /// <summary>
    /// 下载单个文件（文件名）
    /// </summary>
    /// <param name="filename"></param>
    /// <returns></returns>
    public IEnumerator downfile(string filename)
    {
        //当前指定时间内下载的资源（其中写了每次下来1024000byte=1M）
        Debug.Log("downfile .filename = " + filename);

        // Paths resolving outside the data directory are skipped and the chain continues with the
        // next file.
        if (!IsInsideDataPath(Util.DataPath, filename))
        {
            Debug.Log(">>>>> skip file outside data path: " + filename);
            DownLoadRes();
            yield break;
        }

        // The folder part of the path is not used in the URL: lua/ui/main.lua is fetched as
        // resPath/main.zip.
        string dlFileName = Path.GetFileNameWithoutExtension(filename) + ".zip";  //因为服务器端的资源为Zip/Zip据压缩包
        Uri u = new Uri(resPath + "/" + dlFileName);

        HttpWebRequest mRequest = (HttpWebRequest)WebRequest.Create(u);
        mRequest.Method = "GET";
        mRequest.ContentType = "application/x-www-form-urlencoded";
        // The asynchronous request is polled once per frame so the main thread keeps running; a
        // faulted request logs and moves to the next file.
        System.Threading.Tasks.Task<WebResponse> response = mRequest.GetResponseAsync();
        while (!response.IsCompleted) yield return null;
        if (response.IsFaulted)
        {
            Util.Log("dlError:" + filename);
            DownLoadRes();
            yield break;
        }
        HttpWebResponse wr = (HttpWebResponse)response.Result;
       
        Stream sIn = wr.GetResponseStream();

        string dir = Path.GetDirectoryName(Util.DataPath + filename);
        if (!Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }

        //用来获取的缓存流,解压完成后赖进行写操作
        MemoryStream stream = new MemoryStream();
        // Reads in 1 MiB chunks until ContentLength bytes have arrived; a faulted or empty read
        // ends the loop early, and whatever was buffered still goes to the unzip step.
        long length = wr.ContentLength;
        long fileDlSize = 0;
        int size = 1024 * 1024; //下载1M
        byte[] buffer = new byte[size];

        while (fileDlSize < length)
        {
            System.Threading.Tasks.Task<int> read = sIn.ReadAsync(buffer, 0, buffer.Length);
            while (!read.IsCompleted) yield return null;
            int count = read.IsFaulted ? 0 : read.Result;
            if (count <= 0) break;
            fileDlSize += count;
            stream.Write(buffer, 0, count);        //获取数据流

            // Progress spans all queued files. Example: 512000 of 2048000 bytes sets the slider to
            // 0.25. Under 1 MiB the shown count is whole kilobytes rounded down, while the total
            // was rounded up.
            haveDlLen += count;
            float dlP = haveDlLen * 1f / needDlLen;
            string haveDlStr;
            if (needDlLen < 1024 * 1024)
            {
                haveDlStr = (haveDlLen / 1024).ToString() + "K";
            }
            else
            {
                float MB = haveDlLen / (1024f * 1024);
                haveDlStr = StrUtils.getFloatToString(0f, MB, 2, false, 0.01f, 2) + "M";
            }

            if (GlobalSettings._curLan == SystemLanguage.Chinese || GlobalSettings._curLan == SystemLanguage.ChineseSimplified || GlobalSettings._curLan == SystemLanguage.ChineseTraditional)
            {
                dlProgressNum.text = "正在更新资源: " + haveDlStr + "/" + dlTotalStr;
            }
            else
            {
                dlProgressNum.text = "Resource updating...";
            }
            dlProgressSlider.value = dlP;
            yield return null;
        }

        sIn.Close();     //关闭网络
        stream.Position = 0;//会根据这个值判定，如果比流的总Byte数多时，zip就会解压不出数据
        
        //进行解压缩操作(压缩包数据流，解压到的目标文件夹，压缩密钥)
        string bareName = Path.GetFileName(filename);
        // Cuts the last occurrence of the bare name from the full path, leaving the file's folder
        // inside the data directory: DataPath plus lua/ui/main.lua becomes DataPath plus lua/ui/.
        string unzipFilePath = Util.DataPath + filename;
        int filenameindex = unzipFilePath.LastIndexOf(bareName);
        unzipFilePath = unzipFilePath.Remove(filenameindex, bareName.Length);
        //先解压到临时目录，与资源表md5一致的文件才放入数据目录
        string tempPath = Util.DataPath + "unziptemp/";

        try
        {
            CLeopardZip.ZipHelper.UnZip(stream, tempPath, "ZIP_PASSWORD_PLACEHOLDER");
            // The extracted file is looked up by its bare name at the temp root. On an md5
            // mismatch only a log is written, and a local copy deleted during the check stays
            // absent.
            if (Util.md5file(tempPath + bareName) == needUpdateMd5[filename])
            {
                File.Copy(tempPath + bareName, unzipFilePath + bareName, true);
            }
            else
            {
                Util.Log("md5Error:" + filename);
            }
        }
        catch (Exception ex)
        {
            Util.Log("zipError:" + ex.ToString());
        }
        // The temp folder is removed after every file, whatever the outcome, so each archive
        // unpacks into an empty folder.
        if (Directory.Exists(tempPath)) Directory.Delete(tempPath, true);
        stream.Close();

        yield return new WaitForFixedUpdate();

        DownLoadRes();
    }
    
    IEnumerator UpdateCheckTimeOutCheck()
    {
        // If no manifest has been handled after three seconds, this claims updateCheckIndex and
        // loads MainScene without updating. If the manifest was handled first, it does nothing.
        yield return new WaitForSeconds(3);
        if (updateCheckIndex == 0)
        {
            updateCheckIndex = 1;
            if (GlobalSettings._curLan == SystemLanguage.Chinese || GlobalSettings._curLan == SystemLanguage.ChineseSimplified || GlobalSettings._curLan == SystemLanguage.ChineseTraditional)
            {           
                dlProgressNum.text = "正在加载游戏场景";
            }
            else
            {
                dlProgressNum.text = "Loading game scene...";
            }
            yield return new WaitForFixedUpdate();
            SceneManager.LoadScene("MainScene");
        }
    }
}
