/*
 * Sends client diagnostics to the server's client-log endpoint with a form field named msg.
 * logCrash posts Unity's last crash report, prefixed with the player's user ID and nickname.
 * clientErrorLog posts any string the caller passes through the same request, and getClientInfo
 * only builds a colon-separated hardware summary and returns it.
 */
using UnityEngine;

public class CrashReportLog
{
    public CrashReportLog()
    {
    }

    /// <summary>
    /// Static and never reset in this class, so the once-only guard covers the whole running
    /// process.
    /// </summary>
    public static bool reported = false;
    
    public static void logCrash()
    {
        if(!reported)
        {
            // Only the first call sends the last crash report; later calls do nothing.
            reported = true;
            if(CrashReport.lastReport != null)
            {
                // Produces "userID:nickname:report text"; before user data is set, SPlayer gives
                // -1 and an empty nickname, so the text starts "-1::".
                string msg = PlayerController.GetInstance().GetSplayer().GetUserID()+":"+PlayerController.GetInstance().GetSplayer().GetUserNickName()+":"+CrashReport.lastReport.text;
                WWWForm form = new WWWForm();
                form.AddField("msg",msg);
                HttpClient.GetInstance().Request("index.php?do=ClientLog", form, null, false);
            }
        }
    }

    public static void clientErrorLog(string logstr)
    {
        WWWForm form = new WWWForm();
        form.AddField("msg",logstr);
        HttpClient.GetInstance().Request("index.php?do=ClientLog", form, null, false);
    }

    public static string getClientInfo()
    {
        // Values are joined by colons, and two dashed runs separate the CPU group, the device and
        // memory group, and the graphics group.
        return ""+SystemInfo.operatingSystem
            +":"+ SystemInfo.processorType
            +":"+ SystemInfo.processorCount +":-----------------------------"
            + SystemInfo.deviceName
            +":"+ SystemInfo.deviceType
            +":"+ SystemInfo.deviceModel
            +":"+ SystemInfo.systemMemorySize+":------------------------------"
            + SystemInfo.graphicsDeviceID
            +":"+ SystemInfo.graphicsDeviceName
            +":"+ SystemInfo.graphicsMemorySize
            +":"+ SystemInfo.maxTextureSize;
    }
}
