/*
 * Wraps the platform SDK in a lazily created singleton that holds the current login details. init
 * must be called before LoginIn, because it creates the SDK object that LoginIn configures and
 * passes to the SDK. LoginIn picks a game name by login type and fills PlatformLoginInfo from the
 * JSON the SDK returns. After a payment succeeds, the client-side amount is raised and the player
 * info is polled until the server's saved amount matches it or the retries run out.
 */
using UnityEngine;
using LitJson;
using allSdk;

public class TencentPlatformInterface
{
    private static TencentPlatformInterface _instance;
    private AndroidTengxun tengxun;

    public static TencentPlatformInterface Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new TencentPlatformInterface();
            }
            return _instance;
        }
    }

    private PlatformLoginInfo _info = new PlatformLoginInfo();

    public PlatformLoginInfo info
    {
        get { return _info; }
    }

    public void init()
    {
        tengxun = new AndroidTengxun();
        tengxun.setInitParameter("YOUR_QQ_APP_ID", "YOUR_QQ_APP_KEY", "YOUR_WX_APP_ID", "YOUR_WX_APP_KEY", "YOUR_QQ_APP_ID", "test");
        // 初始化
        AllSdkPlatform.instance().init(tengxun);
    }

    private float _lastLoginTime = 0f;

    /// <summary>
    /// Type 1 and type 2 select different game names and token fields; any other type still logs in
    /// but sets neither.
    /// </summary>
    public void LoginIn(int type, CallBackWithObj callback)
    {
        float time = Time.realtimeSinceStartup;
        // Calls within 2 seconds of the last accepted one are ignored, for example a call at 101.5
        // s after one at 100.0 s. Because the field starts at 0, calls in the first 2 seconds
        // after startup are ignored too.
        if (time < _lastLoginTime + 2)
        {
            return;
        }
        if (type == 1)
        {
            ConfigStrings.GAME_NAME = "MKLR-QQ-ANDROID-ZH_CN_PR2";
        }
        else if (type == 2)
        {
            ConfigStrings.GAME_NAME = "MKLR-WX-ANDROID-ZH_CN_PR2";
        }
        _lastLoginTime = time;
        _info.loginType = type;
        tengxun.setLoginParameter(type.ToString());
        // The callback receives the shared _info object, not a copy, so later logins overwrite
        // what the caller holds.
        AllSdkPlatform.instance().login(tengxun, delegate(string response)
        {
            JsonData LoginBackJosnData = UTTools.JsonCovert(response);
            _info.openId = LoginBackJosnData["openId"].ToString();
            _info.accessToken = LoginBackJosnData["accessToken"].ToString();
            if (type == 1)
            {
                _info.payToken = LoginBackJosnData["payToken"].ToString();
            }
            else if (type == 2)
            {
                _info.refreshToken = LoginBackJosnData["refreshToken"].ToString();
            }
            _info.pf = LoginBackJosnData["pf"].ToString();
            _info.pfKey = LoginBackJosnData["pfKey"].ToString();
            if (callback != null)
            {
                callback(_info);
            }
        });
    }

    public void Pay(int zoneId, int saveValue)
    {
        UTTools.CreatTips("充值暂未开放");
    }

    /// <summary>
    /// Shared by all pending checks and reset on every payment success, so overlapping payments
    /// share one retry count.
    /// </summary>
    private int retryTime = 0;

    public void PaySuccessCallBack(object pars)
    {
        // pars must be a boxed int, or the cast throws.
        int saveValue = (int)pars;
        PlayerController.GetInstance().GetSplayer().tpinfo.ClientNowMoney += saveValue;
        retryTime = 0;
        updatePlayerInfo();
    }

    private void updatePlayerInfo()
    {
        PlayerController.GetInstance().UpdateTecentPlayerInfo(delegate(object result)
        {
            TecentPlayerInfo tpinfo = result as TecentPlayerInfo;
            // Success means the server's save_amt equals the amount the client expects after
            // adding the payment.
            if (tpinfo != null && tpinfo.save_amt == tpinfo.ClientNowMoney)
            {
                UTTools.CreatTips("充值成功,余额:" + tpinfo.balance);
            }
            else
            {
                retryTime++;
                // Up to six checks are made: failures one to five each schedule another try after
                // 10 seconds, and the sixth failure shows the error tip.
                if (retryTime > 5)
                {
                    UTTools.CreatTips("重置失败，请联系客服");
                }
                else
                {
                    TimeDelayUtil.instance().delaySeconds(10f, updatePlayerInfo);
                }
            }
        }, false);
    }
}

public class PlatformLoginInfo
{
    public int loginType;
    public int selectZoneId = -1;
    public string openId = "-1";
    public string accessToken = string.Empty;
    public string payToken = string.Empty;
    public string pf = string.Empty;
    public string pfKey = string.Empty;
    public string refreshToken = string.Empty;
}
