using UnityEngine;
using Xunit;

public class LoginTests
{
	[Fact]
	public void QQSignInLoadsTheServerListAndShowsTheDefaultServer() { Play.Run(QQSignIn); }
	static void QQSignIn()
	{
		using (Play play = new Play().Load("Login"))
		{
			play.UntilShown("btn_palyWithQQ", 5);
			play.Do("wait 2");
			play.Do("click btn_palyWithQQ");
			play.UntilShown("btn_enter", 5);
			play.Until(delegate() { return play.Text("currentServerName") != ""; }, 5, "server name");
			Assert.Equal("本地一服" + ConfigStrings.RECOMMEND, play.Text("currentServerName"));
			Assert.Null(Engine.FindActive("btn_palyWithQQ"));
		}
	}
}
