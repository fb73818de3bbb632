/*
 * Holds a fixed server-list response for working without a server, plus a LoginResult that can be
 * set in the Inspector and is returned as is.
 */
using UnityEngine;

public class LoginDebug : MonoBehaviour {

    /// <summary>
    /// JSON with retcode 0, which LoginDataParser treats as success, and a data object holding a
    /// serverlist array of five servers, each with id, name, status, URL, chat host and port, role
    /// flag and three extension fields, plus defaultsid 3.
    /// </summary>
    public static string testServerListString = "{\"retcode\":0,\"data\":{\"serverlist\":[" +
"{\"ServerId\":1,\"ServerName\":\"降临天使\",\"ServerStatus\":1,\"ServerUrl\":\"http://xxx.com/\",\"ServerChatHost\":\"10.0.10.10\",\"ServerChatPort\":8000,\"ServerHasRole\":1,\"ServerExt1\":\"\",\"ServerExt2\":\"\",\"ServerExt3\":\"\"}," +
"{\"ServerId\":2,\"ServerName\":\"测试服务器2\",\"ServerStatus\":1,\"ServerUrl\":\"http://xxx.com/\",\"ServerChatHost\":\"10.0.10.10\",\"ServerChatPort\":8000,\"ServerHasRole\":1,\"ServerExt1\":\"\",\"ServerExt2\":\"\",\"ServerExt3\":\"\"}," +
"{\"ServerId\":3,\"ServerName\":\"测试服务器3\",\"ServerStatus\":1,\"ServerUrl\":\"http://xxx.com/\",\"ServerChatHost\":\"10.0.10.10\",\"ServerChatPort\":8000,\"ServerHasRole\":1,\"ServerExt1\":\"\",\"ServerExt2\":\"\",\"ServerExt3\":\"\"}," +
"{\"ServerId\":4,\"ServerName\":\"测试服务器4\",\"ServerStatus\":1,\"ServerUrl\":\"http://xxx.com/\",\"ServerChatHost\":\"10.0.10.10\",\"ServerChatPort\":8000,\"ServerHasRole\":1,\"ServerExt1\":\"\",\"ServerExt2\":\"\",\"ServerExt3\":\"\"}," +
"{\"ServerId\":5,\"ServerName\":\"测试服务器5\",\"ServerStatus\":1,\"ServerUrl\":\"http://xxx.com/\",\"ServerChatHost\":\"10.0.10.10\",\"ServerChatPort\":8000,\"ServerHasRole\":1,\"ServerExt1\":\"\",\"ServerExt2\":\"\",\"ServerExt3\":\"\"}]," +
"\"defaultsid\":3" +
"}}";

    private void Start()
    {
  
    }

    private void Update()
    {

    }

    public UILogin.LoginResult result;

    public UILogin.LoginResult ReturnLoginResult()
    {
        return result;
    }

}
