using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine;
using CLeopardZip;

namespace LuaFramework
{
    /// <summary>
    /// Runs events on a worker thread; their reports reach the callback on the main thread, from Update.
    /// </summary>
    public class ThreadManager : MonoBehaviour
    {
        Queue<Action> m_reports = new Queue<Action>();

        public void AddEvent(ThreadEvent ev, Action<NotiData> func)
        {
            Thread thread = new Thread(() => OnThreadEvent(ev, func));
            thread.IsBackground = true;
            thread.Start();
        }

        void Post(Action report)
        {
            lock (m_reports) m_reports.Enqueue(report);
        }

        void OnThreadEvent(ThreadEvent ev, Action<NotiData> func)
        {
            if (ev.Key == NotiConst.UPDATE_UPZIPED) OnUnzip(ev, func);
        }

        /// <summary>
        /// Unzips zipData into evParams[0] with password evParams[1]. "UpdateUpziped" comes also when
        /// the zip fails, so the caller goes on.
        /// </summary>
        void OnUnzip(ThreadEvent ev, Action<NotiData> func)
        {
            try
            {
                ZipHelper.UnZip(new MemoryStream(ev.zipData), (string)ev.evParams[0], (string)ev.evParams[1], (done, total) =>
                {
                    NotiData data = new NotiData(NotiConst.UPDATE_UPZIPED_PROGRESS);
                    data.doneFiles = done;
                    data.totalFiles = total;
                    Post(() => func(data));
                });
            }
            catch (Exception e)
            {
                Post(() => Debug.LogError("unzip failed: " + e));
            }
            Post(() => func(new NotiData(NotiConst.UPDATE_UPZIPED)));
        }

        void Update()
        {
            while (true)
            {
                Action report;
                lock (m_reports)
                {
                    if (m_reports.Count == 0) return;
                    report = m_reports.Dequeue();
                }
                report();
            }
        }
    }
}
