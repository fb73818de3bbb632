/*
 * Sends HTTP requests to the game server through Unity WWW coroutines and tracks each one while it
 * is in flight. LateUpdate times requests out and queues them for a resend that runs once the user
 * confirms a tip. Replies are turned into Response objects, and the resData setter on Response
 * parses the server envelope and pushes status, messages and player updates into game controllers.
 * Cookie requests share one static header dictionary, whose Cookie entry is replaced from each
 * successful reply. HttpClient also downloads head images, and ResponseFilter is a separate
 * registry of observers grouped by string key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Net;
using System.IO;
using LitJson;
using System.Collections;
using ICSharpCode.SharpZipLib.GZip;
using System.Security.Cryptography;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;

using System.Linq;

/// <summary>
/// Lives on a GameObject that GetInstance creates with DontDestroyOnLoad, so LateUpdate and running
/// coroutines survive scene loads. All request state belongs to the instance except headers, which
/// is static.
/// </summary>
public class HttpClient : MonoBehaviour
{
    //心跳用
    bool bStartBeat = false;
    /// <summary>
    /// Compared with Time.realtimeSinceStartup in LateUpdate. StartHeartBeat(true) resets it, so
    /// the first beat comes a full interval after heartbeats are enabled.
    /// </summary>
    float lastBeatRequest = 0;  //上次心跳请求时间

    //自动重发用
    float LastErrorTime = 0;
    /// <summary>
    /// A request still tracked after this many seconds of real time since its requestTime is
    /// treated as timed out by LateUpdate.
    /// </summary>
    float overtimeSeconds = 20;
    float heartBeatInterval = 60; //心跳时间间隔
    /// <summary>
    /// DoRepeateRequest increments a request's own count before comparing it with this value, and
    /// refuses the resend once the incremented count reaches 5.
    /// </summary>
    float repeateCount = 5;   //自动重发次数

    //Res Local Info(locallanguage + platform + login way)
    private string localplatform = string.Empty;
    private string locallogin = string.Empty;
    /// <summary>
    /// Both parts are built on first read and cached, so later reads reuse them. For example,
    /// Android with login type 2 yields "&amp;phpp=ANDROID" + ConfigStrings.LOCALLANGUAGE +
    /// "&amp;phpa=WECHAT".
    /// </summary>
    public string localInfo
    {
        get
        {
            if (localplatform == string.Empty)
            {
                if (Application.platform == RuntimePlatform.Android)
                    localplatform = "&phpp=ANDROID";
                else if (Application.platform == RuntimePlatform.IPhonePlayer)
                    localplatform = "&phpp=IOS";
                else
                    localplatform = "&phpp=OTHERS";
            }
            if (locallogin == string.Empty)
            {
                // Only login types 1 and 2 have their own values; every other value, including 0,
                // maps to PC.
                int logintype = TencentPlatformInterface.Instance.info.loginType;
                switch (logintype)
                {
                    case 1:
                        locallogin = "&phpa=QQ";
                        break;
                    case 2:
                        locallogin = "&phpa=WECHAT";
                        break;
                    default:
                        locallogin = "&phpa=PC";
                        break;
                }
            }
            return localplatform + ConfigStrings.LOCALLANGUAGE + locallogin;
        }
    }

    /// <summary>
    /// Marked volatile and paired with lockHelper, so the double-checked lock in GetInstance sees a
    /// fully assigned instance.
    /// </summary>
    private static volatile HttpClient _instance = null;
    private static readonly object lockHelper = new object();
    /// <summary>
    /// Requests in flight. UseCookieRequest, Request and DoRepeateRequest add to it, and LateUpdate
    /// removes entries once they finish or time out.
    /// </summary>
    private List<SRequestOrder> srequestOrderList = new List<SRequestOrder>();

    /// <summary>
    /// Timed-out requests that are still downloading. They wait here until the user dismisses the
    /// tip, whose callback is DoRepeateRequest.
    /// </summary>
    private List<SRequestOrder> OverLoadOrderlist = new List<SRequestOrder>();//记录超时的

    //记录连续但是不相同的红色框
    string LastErrorStr = string.Empty;
    /// <summary>
    /// Holds only the Cookie entry. It is sent with every cookie request and cleared by
    /// DoRestartGame, which drops the session.
    /// </summary>
    private static Dictionary<string, string> headers = new Dictionary<string, string>();

    public HttpClient()
    {
    }

    public static HttpClient GetInstance()
    {
        if (_instance == null)
        {
            lock (lockHelper)
            {
                if (_instance == null)
                {
                    // An HttpClient already in the scene is reused as is. Only a newly created one
                    // is marked DontDestroyOnLoad here.
                    _instance = (HttpClient)FindObjectOfType(typeof(HttpClient));
                    if (_instance == null)
                    {
                        //创建一个对象+挂上这个脚本类
                        GameObject reqfly = new GameObject("HttpClient");
                        _instance = reqfly.AddComponent<HttpClient>();
                        DontDestroyOnLoad(reqfly);
                    }
                }
            }
        }
        return _instance;
    }

    #region monobehaviour functions
    //放在Update中考虑超时情况
    public void LateUpdate()
    {
        if (srequestOrderList.Count > 0)
        {
            float curtime = Time.realtimeSinceStartup;

            SRequestOrder request = null;
            // Iterates backwards so that RemoveAt does not shift entries that have not been
            // visited yet.
            for (int i = srequestOrderList.Count - 1; i >= 0; i--)
            {
                request = srequestOrderList[i];
                // requestTime is reset when a request is resent, so each resend gets its own full
                // timeout.
                bool bover = curtime - request.requestTime > overtimeSeconds;
                if (bover)
                {
                    srequestOrderList.RemoveAt(i);
                    if (!request.www.isDone)
                    {
                        // Setting bDelay makes the coroutine discard the reply if the download
                        // finishes later; the resend handles the result instead.
                        request.bDelay = true;

                        // The tip is only shown when nothing is already queued, so several
                        // timeouts produce one prompt. Its callback then resends every queued
                        // request.
                        if (OverLoadOrderlist.Count <= 0)
                        {
                            HttpMsgTip("网络异常，尝试再次连接", new CallBack(DoRepeateRequest));
                        }
                        OverLoadOrderlist.Add(request);
                    }
                    else
                    {
                        // A request that finished just as it timed out keeps bDelay false, so its
                        // reply is delivered and it is not queued for a retry.
                        Debug.LogWarning("test for overload buy www is DONE!!!");
                    }
                }
                else if (request.www != null && request.www.isDone)
                {
                    // Finished requests are dropped quietly, because their coroutine has already
                    // delivered the reply.
                    srequestOrderList.RemoveAt(i);
                }
            }
        }

        if (bStartBeat && Time.realtimeSinceStartup - lastBeatRequest > heartBeatInterval)
        {
            // Goes through the cookie path, so the session cookie is sent and refreshed with every
            // beat.
            GetInstance().UseCookieRequest("user.php?do=Heartbeat", null, new OnResponse(HeartBeatResponse));
            lastBeatRequest = Time.realtimeSinceStartup;
        }
    }
    //设置是否开始心跳
    public void StartHeartBeat(bool bstart)
    {
        if (bstart)
        {
            // Enabling resets the clock so the first beat is not sent straight away.
            lastBeatRequest = Time.realtimeSinceStartup;
        }
        bStartBeat = bstart;
    }

    private void HeartBeatResponse(Response res)
    {
        // DetailData is the reply's "data" object, filled in by the resData setter; it is null for
        // network errors and replies without data.
        JsonData resData = res.DetailData;

        if (resData != null && resData.Contains("cache_status") && resData["cache_status"].IsObject)
        {
            JsonData cacheStatus = resData["cache_status"];

            if (cacheStatus.Contains("newnotice"))
            {
                // int.Parse throws if the value is not an integer. Any positive count raises a
                // new-mail notification.
                int ismail = int.Parse(cacheStatus["newnotice"].ToString());
                if (ismail > 0)
                    PlayerController.GetInstance().NotifyUIController(new ItemTipMsg(MsgTipType.ITT_NewMail, MsgOpCode.IOC_ADD));
            }
        }
    }

    //当网络连接失败或超时，尝试重发
    public void DoRepeateRequest()
    {
        if (OverLoadOrderlist.Count > 0)
        {
            SRequestOrder request = null;
            // Every queued entry is removed at the end of its iteration, whatever the outcome.
            for (int i = OverLoadOrderlist.Count - 1; i >= 0; i--)
            {
                request = OverLoadOrderlist[i];
                if (request.bcanRepeate)
                {
                    request.repeateCount++;
                    if (request.repeateCount < repeateCount)
                    {
                        // The resend is a new order built from the old one and given a fresh
                        // requestTime, so LateUpdate tracks it as a new request.
                        SRequestOrder tmpR = new SRequestOrder(request);
                        tmpR.requestTime = Time.realtimeSinceStartup;
                        srequestOrderList.Add(tmpR);
                        // Uses the same coroutine kind as the first send, so a cookie request
                        // keeps sending the shared headers.
                        if (tmpR.bUseCookie)
                            StartCoroutine(UseCookiePost(tmpR, tmpR.response));
                        else StartCoroutine(UseNoCookiePost(tmpR, tmpR.response));
                    }
                    else
                    {
                        Response res = new Response();
                        // Status -3 tells the caller that the resends ran out, before the restart
                        // prompt appears.
                        res.Status = -3;
                        request.response(res);
                        HttpMsgTip("多次尝试失败，请检查网络！游戏会重启！", new CallBack(DoRestartGame));
                    }
                }
                else
                {
                    // Requests created with canRepeate false are never resent; a timeout on one
                    // leads straight to a restart prompt.
                    HttpMsgTip("网络超时!", new CallBack(DoRestartGame));
                }
                OverLoadOrderlist.RemoveAt(i);
            }
        }
    }

    public void DoRestartGame()
    {
        // Tears down the controllers, cached data, session cookie and both request lists, then
        // loads the Login scene.
        StartHeartBeat(false);

        ControllerManager.GetInstance().Clear();        

        DefaultDataManager.Instance.Clear();
 
        PlayerController.GetInstance().Clear();

        AssetBundleManager.GetInstance().Clear();

        SNormalBattleController.GetInstance().Clear();

        HttpClient.headers.Clear();

        StartHeartBeat(false);
        srequestOrderList.Clear();
        OverLoadOrderlist.Clear();

        Application.LoadLevel("Login");
    }

    public void DoStartGame()
    {
        Application.LoadLevel("UIScene1");
    }

    public void HttpMsgTip(string msg, CallBack callback)
    {
        // A null callback is allowed and is used for plain error tips.
        SSimpleTip tips = SSimpleTip.CreateSimpleTip();
        tips.Init();
        tips.SetTipMessage(msg);
        tips.SetCallback(callback);
    }

    public SRequestOrder Request(string operation, WWWForm data, OnResponse callback, bool canRepeate = false)
    {
        return UseCookieRequest(operation, data, callback, canRepeate);
    }

    //使用cookies的请求
    public SRequestOrder UseCookieRequest(string urlkey, WWWForm formdata, OnResponse response, bool canRepeate = false)
    {
        SRequestOrder request = new SRequestOrder();
        request.key = urlkey;
        // The appended parameters begin with '&', so they join a query string the key already has,
        // as in the heartbeat key "user.php?do=Heartbeat".
        request.url = ConfigStrings.SERVER_ROOT + urlkey + localInfo;
        request.formData = formdata;
        request.requestTime = Time.realtimeSinceStartup;
        request.response = response;
        request.bcanRepeate = canRepeate;
        request.bUseCookie = true;

        // The request is tracked before its coroutine starts, so the timeout clock in LateUpdate
        // covers the whole download.
        srequestOrderList.Add(request);
        StartCoroutine(UseCookiePost(request, response));
        return request;
    }

    IEnumerator UseCookiePost(SRequestOrder request, OnResponse response)
    {
        printRequest(request);


        if (request.formData != null)
            request.www = new WWW(request.url, request.formData.data, headers);
        else request.www = new WWW(request.url, null, headers);

        // Suspends the coroutine until the download completes or fails.
        yield return request.www;


        // A request that LateUpdate marked as timed out never calls its callback from here.
        if (!request.bDelay)
        {
            Response rp = new Response();
            if (request.www.responseHeaders != null)
                printHeader(request.www.responseHeaders);

            if (String.IsNullOrEmpty(request.www.error))
            {
                // Only the part before the first ';' is kept, and it replaces any earlier cookie.
                // For example, "sid=abc; path=/" is stored as "sid=abc".
                if (request.www.responseHeaders.ContainsKey("SET-COOKIE"))
                {
                    if (headers.ContainsKey("Cookie"))
                        headers["Cookie"] = request.www.responseHeaders["SET-COOKIE"].Split(';')[0];
                    else headers.Add("Cookie", request.www.responseHeaders["SET-COOKIE"].Split(';')[0]);
                }

                rp.resString = request.www.text;
                if (request.www.text == string.Empty)
                {
                    Debug.LogWarning("http request answer is Empty");
                }
                // Assigning resData runs the envelope handling in the Response setter before the
                // callback sees the reply.
                rp.resData = Process(request.www, false);
            }
            else
            {
                Debug.LogWarning("error:" + request.www.error);

                CrashReportLog.clientErrorLog(request.www.error);

                rp.wwwError = "网络异常";
                // The tip is skipped when the same error text repeats within 2 seconds of the last
                // error. The length test is a cheap check made before Equals.
                if (request.www.error.Length == LastErrorStr.Length && Time.realtimeSinceStartup - LastErrorTime < 2.0f && request.www.error.Equals(LastErrorStr))
                {
                }
                else HttpMsgTip(rp.wwwError, null);

                // The time and text are updated on every error, so a steady stream of the same
                // error keeps showing no tips.
                LastErrorTime = Time.realtimeSinceStartup;
                LastErrorStr = request.www.error;
            }

            // The callback runs on success and on error. On error resData is never set, so
            // DetailData is null and NetError is true.
            if (response != null)
            {
                response(rp);
            }

        }
        else
        {
            Debug.LogWarning("have give up www request:" + request.key);
        }

    }

    private static void printRequest(SRequestOrder request)
    {
        // Form bytes are decoded as UTF-8 for the log only.
        Debug.Log("request is : " + request.url + "-------------------------- form: " + (request.formData != null ? Encoding.UTF8.GetString(request.formData.data) : string.Empty));
    }

    private static void printHeader(Dictionary<string, string> header)
    {
        string str = string.Empty;
        foreach (KeyValuePair<string, string> pair in header)
        {
            str += pair.Key + ":" + pair.Value + "   ";
        }
        Debug.Log("response is: " + str);
    }


    //Not Use Cookie Request
    public bool Request(string serverroot, string operation, WWWForm data, OnResponse callback)
    {
        // This overload uses a caller-supplied root without localInfo, sends no shared headers, is
        // always repeatable and always returns true.
        SRequestOrder request = new SRequestOrder();
        request.key = operation;
        request.url = serverroot + operation;
        request.formData = data;
        request.requestTime = Time.realtimeSinceStartup;
        request.response = callback;
        request.bcanRepeate = true;
        request.bUseCookie = false;

        srequestOrderList.Add(request);
        StartCoroutine(UseNoCookiePost(request, callback));

        return true;
    }

    IEnumerator UseNoCookiePost(SRequestOrder request, OnResponse response)
    {
        printRequest(request);


        // No headers are passed, so no cookie is sent, and none is stored from the reply.
        if (request.formData != null)
            request.www = new WWW(request.url, request.formData);
        else request.www = new WWW(request.url);

        yield return request.www;

        if (!request.bDelay)
        {
            Response rp = new Response();

            if (string.IsNullOrEmpty(request.www.error))
            {
                rp.resString = request.www.text;
                rp.resData = Process(request.www, false);
            }
            else
            {
                // The raw error text is shown to the user each time, without the 2-second repeat
                // check used by the cookie path.
                rp.wwwError = request.www.error;

                HttpMsgTip(rp.wwwError, null);
            }

            if (response != null)
            {
                response(rp);
            }
        }
        else
        {
            Debug.LogError("have give up www request:" + request.key);
        }
    }


    /// <summary>
    /// Returns null when the download is unfinished or empty, and when parsing the non-gzip body
    /// fails.
    /// </summary>
    public JsonData Process(WWW www, bool bUTF8)
    {
        if (!www.isDone)
        {
            return null;
        }

        if (www.bytes.Length == 0)
        {
            return null;
        }

        // BitConverter gives the bytes in machine order; on a little-endian machine the first two
        // are 0x1f and 0x8b, which are compared with the start of the body.
        byte[] gzbytes = BitConverter.GetBytes(0x8b1f);

        // The length test needs at least three bytes before the body is treated as gzip.
        if (www.bytes.Length > 2 && gzbytes[0] == www.bytes[0] && gzbytes[1] == www.bytes[1])
        {
            var inStream = new MemoryStream(www.bytes);
            var gzStream = new GZipInputStream(inStream);
            MemoryStream outStream = new MemoryStream();
            int size = 0;
            byte[] buffer = new byte[1024];
            // Copies the decompressed stream in 1024-byte chunks until Read returns 0.
            while ((size = gzStream.Read(buffer, 0, buffer.Length)) != 0)
            {
                outStream.Write(buffer, 0, size);
            }
            gzStream.Close();

            byte[] outBytes = outStream.ToArray();
            string outStr = System.Text.Encoding.UTF8.GetString(outBytes);

            Debug.Log("res:" + outStr);

            // This branch sits outside the try below, so exceptions from decompression or parsing
            // here propagate to the caller.
            return JsonMapper.ToObject(outStr);
        }


        try
        {
            Debug.Log("www return:" + www.text);

            if (bUTF8)
            {
                return JsonMapper.ToObject(Encoding.UTF8.GetString(www.bytes, 0, www.bytes.Length));
            }
            else
            {
                return JsonMapper.ToObject(www.text);
            }
        }
        catch (Exception e)
        {
            Debug.LogWarning(e);
        }
        return null;
    }
    #endregion

    #region headpic
    /// <summary>
    /// The callback receives a Texture2D, or null when the download fails or the image is not used.
    /// </summary>
    public void RequestTextureFromNet(string url, CallBackWithObj callback)
    {
        StartCoroutine(HeadPicRequest(url, callback));
    }


    IEnumerator HeadPicRequest(string url, CallBackWithObj callback)
    {
        WWW www = new WWW(url);
        Debug.Log("head icon url is : " + url);
        yield return www;
        Texture2D tex = null;
        if (String.IsNullOrEmpty(www.error))
        {
            tex = www.texture;
            MD5 md5 = new MD5CryptoServiceProvider();
            // The MD5 of the body is compared with the fixed 16-byte digest below. A match means
            // the image is treated as the default picture and the callback gets null.
            var bytes = md5.ComputeHash(www.bytes);
            var defaultImgs = new byte[] { 0x11, 0x56, 0x71, 0x01, 0x37, 0x8f, 0xc0, 0x89, 0x88, 0xb3, 0x8b, 0x8f, 0x0a, 0xcb, 0x1f, 0x74 };

            bool defa = true;
            int ind = 0;
            // Compares all 16 bytes and stops at the first mismatch.
            while (ind != defaultImgs.Length)
            {
                if (defaultImgs[ind] != bytes[ind])
                {
                    defa = false;
                    break;
                }
                ind++;
            }
            if (defa)
            {
                if (callback != null)
                {
                    Debug.Log("head icon is default ,not use");
                    callback(null);
                }
                yield break;
            }
        }
        else
        {
            Debug.LogError("can not Get Pic From :" + url);
            Debug.Log("head icon error is " + www.error);
            if (callback != null)
            {
                callback(null);
            }
            yield break;
        }

        // Bodies that do not begin with one of the signatures isJpegOrPng checks lose the texture,
        // unless the next check rebuilds it.
        if (www.bytes.Length < 2 || !isJpegOrPng(www.bytes))
        {
            tex = null;
        }

        // When the first three bytes match these values, the image is decoded through
        // System.Drawing instead of Unity.
        if (www.bytes.Length >= 3 && (www.bytes[0] == 0x47) && (www.bytes[1] == 0x49) && (www.bytes[2] == 0x46))
        {
            MemoryStream ms = new MemoryStream(www.bytes);
            Image img = Image.FromStream(ms);
            FrameDimension dimesion = new FrameDimension(img.FrameDimensionsList[0]);

            // Only frame 0 is used, so a multi-frame image becomes a still texture.
            img.SelectActiveFrame(dimesion, 0);
            // Drawing into a Bitmap of the same size gives per-pixel access through GetPixel.
            Bitmap bm = new Bitmap(img.Width, img.Height);
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bm);
            g.DrawImage(img, Point.Empty);
            tex = new Texture2D(bm.Width, bm.Height);
            // Each channel is scaled from 0–255 to 0–1; for example, a red value of 255 becomes
            // 1.0.
            for (var x = 0; x < tex.width; x++)
            {
                for (var y = 0; y < tex.height; y++)
                {
                    System.Drawing.Color color = bm.GetPixel(x, y);
                    // Rows are flipped when copying, since System.Drawing puts row 0 at the top
                    // while Texture2D puts it at the bottom. For a 4x4 image, pixel (0,0) lands
                    // at (0,3).
                    tex.SetPixel(x, tex.height - 1 - y, new UnityEngine.Color(color.R / 255f, color.G / 255f, color.B / 255f, color.A / 255f));
                }
            }
            // Apply uploads the SetPixel changes; without it the texture would not show them.
            tex.Apply();
        }

        // tex may be null here when the body matched neither the signatures in isJpegOrPng nor the
        // three-byte check.
        if (callback != null)
        {
            callback(tex);
        }
    }

    /// <summary>
    /// Returns true when the bytes begin with all eight bytes of pBytes or both bytes of jBytes.
    /// </summary>
    private static bool isJpegOrPng(byte[] bytes)
    {
        var pBytes = new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
        var jBytes = new byte[] { 0xff, 0xd8 };
        // A body whose first byte matches pBytes but whose later bytes differ returns false
        // without trying jBytes; the two first bytes differ, so no body could match both.
        if (bytes.Length >= pBytes.Length && bytes[0] == pBytes[0])
        {
            for (var i = 1; i < pBytes.Length; i++)
            {
                if (pBytes[i] != bytes[i])
                    return false;
            }
            return true;
        }
        if (bytes.Length >= jBytes.Length && bytes[0] == jBytes[0] && bytes[1] == jBytes[1])
            return true;
        return false;
    }
    #endregion
}


/// <summary>
/// Holds one server reply. Assigning resData parses the envelope and fills the other fields as a
/// side effect.
/// </summary>
public class Response
{
    public string wwwError;
    public string resString;
    public JsonData DetailData;
    public string message;

    public JsonData VersionJsonData;
    public JsonData UserUpdateJsonData;

    /// <summary>
    /// -2 means no status has been read yet, and DoRepeateRequest sets -3 when it gives up. A
    /// server status of -1 triggers a restart prompt.
    /// </summary>
    public int Status = -2;
    /// <summary>
    /// Set only when the resData setter runs to its end; the status -1 path returns first and
    /// leaves it null.
    /// </summary>
    private JsonData origindata;

    public Response()
    {
        DetailData = null;
        VersionJsonData = null;
        UserUpdateJsonData = null;
    }

    /// <summary>
    /// True whenever DetailData is null. That covers transport errors, replies without a "data" key
    /// and the status -1 path.
    /// </summary>
    public bool NetError//错误处理--网络问题
    {
        get
        {
            return (DetailData == null);
        }
    }

    public JsonData resData
    {
        get
        {
            return origindata;
        }
        set
        {
            if (value != null)
            {
                if (value.Contains("status"))
                {
                    // int.Parse throws if the status value is not an integer.
                    Status = int.Parse(value["status"].ToString());

                    if (Status == -1) //数据数组异常
                    {
                        string msg = string.Empty;
                        if (value.Keys.Contains("message"))
                        {
                            msg = value["message"].ToString();
                        }
                        HttpClient.GetInstance().HttpMsgTip(msg + "数据异常，点击重启游戏！", new CallBack(HttpClient.GetInstance().DoRestartGame));
                        // Returning here skips the data and system handling, so DetailData stays
                        // null and NetError reads true.
                        return;
                    }
                }
                if (value.Contains("message"))
                {
                    Debug.Log("Some Wrong Msg：" + value["message"].ToString());
                    message = value["message"].ToString();

                    // The message is shown as a tip only when the status is 1; otherwise it is
                    // just stored and logged.
                    if (Status == 1)
                    {
                        UTTools.CreatTips(message);
                    }
                }
                if (value.Contains("data"))
                {
                    DetailData = value["data"];
                }
                if (value.Contains("system"))
                {
                    JsonData systemData = value["system"];

                    // The version object is only stored and logged here.
                    if (systemData.Keys.Contains("version"))
                    {
                        VersionJsonData = systemData["version"];
                        Debug.Log("to do Version Res………………");
                    }

                    if (systemData.Contains("user"))
                    {
                        UserUpdateJsonData = systemData["user"];

                        if (systemData["user"].Contains("level"))
                        {
                            int curlevel = int.Parse(systemData["user"]["level"].ToString());
                            // The level is compared before UpdateUserData runs below, because the
                            // player's level would already be the new one afterwards. For example,
                            // a player at 9 with 10 reported gets the new card pack limit, and the
                            // level-up view once the tutorial is finished.
                            if (PlayerController.GetInstance().GetSplayer() != null && PlayerController.GetInstance().GetSplayer().GetUserLevel() < curlevel)
                            {
                                if (TutorialController.getInstance().tutorialFinished())
                                {
                                    ControllerManager.GetInstance().GetCoreMenuController().showLevelUp(curlevel);
                                }

                                PlayerController.GetInstance().GetSplayer().UpdateCardPackLimit(CardPackLimit.getCurrentCardCountLimit(curlevel));
                            }
                        }

                        // Applies the whole user object, including the new level.
                        PlayerController.GetInstance().UpdateUserData(UserUpdateJsonData);

                        if (UserUpdateJsonData.Keys.Contains("freshstep"))
                        {
                            TutorialController.getInstance().currentStep = UserUpdateJsonData["freshstep"].GetType<int>();
                        }
                    }

                    if (systemData.Contains("taskChange"))
                    {
                        PlayerController.GetInstance().TaskChangeUpdate(systemData["taskChange"]);
                    }

                    // Only the presence of the key matters; its value is ignored.
                    if (systemData.Contains("towerChange"))
                    {
                        (ControllerManager.GetInstance().GetStateUIController((int)TabName.LOGIN) as MainPageController).changeRedPointForButton(GameItemKeys.UIButtonKey.BTN_MainPage_Tower, true);
                    }

                    if (systemData.Contains("moshen"))
                    {
                        (ControllerManager.GetInstance().GetStateUIController((int)TabName.LOGIN) as MainPageController).showMoShen(true);
                    }

                    if (systemData.Contains("cashChange"))
                    {
                        // The value is ignored; the key alone triggers a refresh of the player
                        // info.
                        PlayerController.GetInstance().UpdateTecentPlayerInfo(null);
                    }
                }
            }


            origindata = value;
        }
    }
}

/// <summary>
/// Keyed observer registry. listenerDic maps a key to callbacks by id, and keyIndex maps each id
/// back to its key so RemoveObserver needs only the id.
/// </summary>
public class ResponseFilter
{
    /// <summary>
    /// Created on first GetInstance call.
    /// </summary>
    private static ResponseFilter _instance = null;

    //观察者设计模式
    private long serialNumber = 0;

    //监听者类型（监听事件）
    private Dictionary<string, Dictionary<long, ReturnGet>> listenerDic = null;

    //key：serialNumber, value：listenKey
    private Dictionary<long, string> keyIndex = null;

    private ResponseFilter()
    {
        listenerDic = new Dictionary<string, Dictionary<long, ReturnGet>>();
        keyIndex = new Dictionary<long, string>();
    }

    public static ResponseFilter GetInstance()
    {
        if (_instance == null)
        {
            _instance = new ResponseFilter();
        }
        return _instance;
    }

    /// <summary>
    /// The id is pre-incremented, so the first is 1 and ids are never reused. Registering the same
    /// callback twice gives two ids and two calls per broadcast.
    /// </summary>
    public long RegisterObserver(string key, ReturnGet callback)
    {
        Dictionary<long, ReturnGet> listenDic = null;

        if (listenerDic.ContainsKey(key))
        {
            listenDic = listenerDic[key];
        }
        else
        {
            listenDic = new Dictionary<long, ReturnGet>();
            listenerDic.Add(key, listenDic);
        }

        long curSn = ++serialNumber;
        listenDic.Add(curSn, callback);
        keyIndex.Add(curSn, key);

        return curSn;
    }

    /// <summary>
    /// Unknown ids are ignored. The inner dictionary for a key is kept even when it becomes empty.
    /// </summary>
    public void RemoveObserver(long id)
    {
        if (keyIndex.ContainsKey(id))
        {
            string key = keyIndex[id];
            Dictionary<long, ReturnGet> listenDic = listenerDic[key];
            listenDic.Remove(id);
            keyIndex.Remove(id);
        }
    }

    /// <summary>
    /// Does nothing for a key with no registrations. Exceptions are logged, so one failing observer
    /// does not stop the rest.
    /// </summary>
    public void Broadcast(string key, object obj)
    {
        if (listenerDic.ContainsKey(key))
        {
            // A copy is enumerated, so an observer may register or remove observers in its callback.
            Dictionary<long, ReturnGet> listenDic = new Dictionary<long, ReturnGet>(listenerDic[key]);
            List<long> removeIndex = new List<long>();
            // Null callbacks are gathered and removed after the loop.
            foreach (long index in listenDic.Keys)
            {
                ReturnGet callback = listenDic[index];
                if (callback != null)
                {
                    try
                    {
                        callback(obj);
                    }
                    catch (Exception e)
                    {
                        Debug.Log(e.Message);
                    }
                }
                else
                {
                    removeIndex.Add(index);
                }
            }

            foreach (long index in removeIndex)
            {
                RemoveObserver(index);
            }
        }
    }
}


/// <summary>
/// Passed to NotifyUIController to name a tip type and an operation. The constructor leaves tipObj
/// null.
/// </summary>
public class ItemTipMsg
{
    public MsgTipType tipType;
    public object tipObj;
    public MsgOpCode opcode;

    public ItemTipMsg(MsgTipType type, MsgOpCode code)
    {
        tipType = type;
        opcode = code;
    }
}
