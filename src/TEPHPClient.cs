/*
 * Sends HTTP requests one at a time through WWW and passes each reply to a Lua callback.
 * getInstance creates the single component on a new GameObject, which Start keeps across scene
 * loads. pushPHPRequestToQuene appends a request and starts the queue coroutine only when none is
 * running; the coroutine handles the head, removes it after the callback and starts itself again
 * until the list is empty. TEPHPRequest carries the base64-encoded body, the URL and the callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using LuaInterface;
using ProtoBuf.Meta;

public class TEPHPClient : MonoBehaviour {
    public delegate void VoidDelegate(int retCode, MemoryStream msg,Dictionary<string, object> requestParam);


    static TEPHPClient m_PHPSingle = null;

    public static TEPHPClient getInstance() {
        if (m_PHPSingle == null) {
            GameObject rpcObj = new GameObject();
            rpcObj.name = "TEPHPClient";
            m_PHPSingle = rpcObj.AddComponent<TEPHPClient>();
        }
        return m_PHPSingle;
    }

    void Start() {
        DontDestroyOnLoad(this.gameObject);
    }

    /// <summary>
    /// True while a queue coroutine is handling the head of _phpRequestList.
    /// </summary>
    bool _InRequested = false;
    List<TEPHPRequest> _phpRequestList = new List<TEPHPRequest>();

    /// <summary>
    /// Drops queued requests, the one in progress included, without calling their callbacks, and
    /// stops the running coroutine.
    /// </summary>
    public void clearQuene() {
        _phpRequestList.Clear();
        StopAllCoroutines();
        _InRequested = false;
    }
    
    public void pushPHPRequestToQuene(TEPHPRequest phpRequest) {
        if (phpRequest != null)
            _phpRequestList.Add(phpRequest);
        if (!_InRequested)
            StartCoroutine(PHPServerQuenes());
    }

    IEnumerator PHPServerQuenes() {
        if (_phpRequestList.Count > 0) {
            _InRequested = true;
            TEPHPRequest tempRequest = _phpRequestList[0];
            WWW w;
            if (tempRequest.requestData != null) {
                // A body makes WWW send a POST; with no body it sends a GET.
                w = new WWW(tempRequest.requestHost, tempRequest.requestData);
            }
            else {
                w = new WWW(tempRequest.requestHost);
            }

            // Polls at the end of each frame until the download is done.
            yield return new WaitForEndOfFrame();
            while (!w.isDone) {
                yield return new WaitForEndOfFrame();
            }

            string result;
            int state = 1;

            if(w.error != null) {
                result = w.error;
                state = 0;
            } else {
                result = w.text;
            }
            w.Dispose();

            try
            {
                if (tempRequest.requestCbFun != null)
                {
                    // The reply body must be base64; on a network error the callback gets 0 and the
                    // error text. A decode error or a Lua error is logged, so the queue still advances.
                    var stringBytes = state == 1 ? Convert.FromBase64String(result) : System.Text.Encoding.UTF8.GetBytes(result);
                    tempRequest.requestCbFun.Call(state, new LuaByteBuffer(stringBytes));

                }
            }
            catch (Exception e)
            {
                result = e.ToString();
                state = 0;
                Debug.LogError(result);
            }

            // The head is removed only after its callback, so a request stays in the list while it
            // is served.
            if (_phpRequestList.Count > 0) {
                _phpRequestList.RemoveAt(0);
            }

            if (_phpRequestList.Count == 0) {
                _InRequested = false;
            }
            else {
                StartCoroutine(PHPServerQuenes());
            }
        }
    }

    private byte[] sendpkg<T>(T packet) {
        MemoryStream stream = new MemoryStream();
        ProtobufSerializer serializer = new ProtobufSerializer();
        serializer.Serialize(stream, packet);
        return stream.GetBuffer();
    }
}

public class TEPHPRequest {
    public byte[] requestData;
    public string requestHost = null;
    public LuaFunction requestCbFun = null;

    public TEPHPRequest(LuaByteBuffer reqData, string host, LuaFunction cbFun) {

        // The payload is sent as base64 text: bytes {1, 2, 3} become "AQID", sent as four bytes.
        string base64String = System.Convert.ToBase64String(reqData.buffer);
        this.requestData = System.Text.Encoding.Default.GetBytes(base64String);
        this.requestHost = host;
        this.requestCbFun = cbFun;


    }
}
