// Stand-in for allSdk.AndroidTengxun, the Android QQ/WeChat sign-in SDK's parameter holder (the SDK is not here; see README).
namespace allSdk
{
	public class AndroidTengxun
	{
		// QQ app id/key, WeChat app id/key, pay offer id, environment, as the game passes them; kept, not used.
		public string[] initParameters;
		// "1" = QQ, "2" = WeChat.
		public string loginType;

		public void setInitParameter(string qqAppId, string qqAppKey, string wxAppId, string wxAppKey, string offerId, string env)
		{
			initParameters = new string[] { qqAppId, qqAppKey, wxAppId, wxAppKey, offerId, env };
		}

		public void setLoginParameter(string type)
		{
			loginType = type;
		}
	}
}
