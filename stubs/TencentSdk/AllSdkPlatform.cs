// Stand-in for allSdk.AllSdkPlatform, the QQ/WeChat sign-in service (not here; see README). It signs in at once,
// as this machine's user, and answers with the JSON the game reads; it has no pay.
using System;
using System.Security.Cryptography;
using System.Text;

namespace allSdk
{
	public class AllSdkPlatform
	{
		static AllSdkPlatform _instance;
		AndroidTengxun sdk;

		public static AllSdkPlatform instance()
		{
			if (_instance == null) _instance = new AllSdkPlatform();
			return _instance;
		}

		public void init(AndroidTengxun tengxun)
		{
			sdk = tengxun;
		}

		// Answers the callback at once with openId, accessToken, pf, pfKey, and payToken for QQ ("1") or
		// refreshToken for WeChat ("2"): fixed values for this machine's user and the login kind.
		public void login(AndroidTengxun tengxun, Action<string> callback)
		{
			string type = tengxun.loginType;
			string kind = type == "1" ? "qq" : type == "2" ? "wx" : "type" + type;
			string who = Environment.UserName + "@" + Environment.MachineName + "/" + kind;
			StringBuilder json = new StringBuilder("{");
			json.Append("\"openId\":\"").Append(Hash(who)).Append("\",");
			json.Append("\"accessToken\":\"").Append(Hash("access:" + who)).Append("\",");
			if (type == "1") json.Append("\"payToken\":\"").Append(Hash("pay:" + who)).Append("\",");
			if (type == "2") json.Append("\"refreshToken\":\"").Append(Hash("refresh:" + who)).Append("\",");
			json.Append("\"pf\":\"desktop_m_").Append(kind).Append("\",");
			json.Append("\"pfKey\":\"").Append(Hash("pf:" + who)).Append("\"}");
			if (callback != null) callback(json.ToString());
		}

		static string Hash(string s)
		{
			byte[] h = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(s));
			return BitConverter.ToString(h).Replace("-", "");
		}
	}
}
