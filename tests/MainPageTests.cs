/*
 * Covers the main page's loading and its timed behaviour. Each case builds a Play and prepares the
 * test server's character before MainPage or the scene load. FirstStart and SecondStart share the
 * Saved folder, so the second start can use the tables the first one stored. The avatar cases set
 * picture URLs on the server. Heartbeat and timeout cases move the clock with Engine.Away. The
 * timeout cases hold a lock on play.Server, so no request is answered while it is held.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using GameServer;
using UnityEngine;
using Xunit;

public class MainPageTests
{
	// One data folder for two starts (a static field is the same in every AppDomain of this process).
	static readonly string Saved = Path.Combine(Path.GetTempPath(), "cardgame-saved-" + Process.GetCurrentProcess().Id);

	[Fact]
	public void FirstLoadingShowsTheCharacterAndASecondStartReusesTheSavedTables()
	{
		// The folder is removed first so the first start has to download everything, and it is
		// removed again after both runs.
		if (Directory.Exists(Saved)) Directory.Delete(Saved, true);
		Play.Run(FirstStart);
		Play.Run(SecondStart);
		Directory.Delete(Saved, true);
	}
	static void FirstStart()
	{
		using (Play play = new Play(Saved))
		{
			play.Server.DefaultAccount.Character.SignedToday = true;  // no sign-in popup
			List<string> stages = new List<string>();
			play.Load("UIScene1");
			// Every poll records the KBLabel text it finds. Both stage texts must be seen by some
			// poll before Button801 appears, so a stage shown only between two polls would be
			// missed.
			play.Until(delegate()
			{
				GameObject kb = Engine.FindActive("KBLabel");
				if (kb != null) stages.Add(kb.GetComponent<UILabel>().text);
				return Engine.FindActive("Button801") != null;
			}, 30, "main page");
			Assert.Contains("静态数据下载中……", stages);
			Assert.Contains("动态数据准备中……", stages);
			// These are the values of the server's default character, read with the sign-in popup
			// suppressed.
			Assert.Equal("5", play.Text("LVLabel"));
			Assert.Equal("8888", play.Text("CoinLabel"));
			Assert.Equal("120", play.Text("CashLabel"));
			Assert.Equal("45/60", play.Text("BPLabel"));
			play.Do("click HeadBG");
			Assert.Equal("风云少侠(10001)", play.Text("nameLabel"));
			// The first start asks for all cards; SecondStart requires that this request is
			// absent.
			Assert.Contains("do=GetAllCard", play.Log.ToString());
		}
	}
	static void SecondStart()
	{
		using (Play play = new Play(Saved).MainPage())
		{
			Assert.DoesNotContain("do=GetAllCard", play.Log.ToString());
			play.Shown("Button804/Sprite_lock");  // level 6 opens it: the saved level table is read
		}
	}

	[Fact]
	public void TheAvatarShowsAsPngJpegOrTheGifFirstFrame() { Play.Run(Png); Play.Run(Jpeg); Play.Run(GifAfterNoPicture); }
	static void Png() { Avatar("head.png", null); }
	static void Jpeg() { Avatar("head.jpg", null); }
	// A picture100 that gives no picture (the code's reply to the default picture too) falls back to picture40.
	static void GifAfterNoPicture() { Avatar("none.png", "head.gif"); }
	static void Avatar(string picture100, string picture40)
	{
		using (Play play = new Play())
		{
			Character ch = play.Server.DefaultAccount.Character;
			ch.Picture100 = play.Server.Root + "avatar/" + picture100;
			// Without a separate picture40, both URLs point at the same file.
			ch.Picture40 = picture40 == null ? ch.Picture100 : play.Server.Root + "avatar/" + picture40;
			play.MainPage();
			UITexture head = play.Shown("HeadBG/HeadTex").GetComponent<UITexture>();
			// the 16x16 picture in place of the prefab's blank texture
			play.Until(delegate() { return head.mainTexture.width == 16; }, 5, "the avatar");
			// Unity's pixel origin is bottom-left, so y 15 of a 16-pixel-high texture is its top
			// row.
			Assert.True(((Texture2D)head.mainTexture).GetPixel(0, 15).r > 0.5f);  // the picture's light top-left corner
			// One log line when picture100 loads; two when it gives no picture and picture40 is
			// fetched as well.
			Assert.Equal(picture40 == null ? 1 : 2, Regex.Matches(play.Log.ToString(), "head icon url is").Count);  // picture40 asked once
		}
	}

	[Fact]
	public void DailySignInShowsTheTwentyDaysAndAddsTheReward() { Play.Run(SignIn); }
	static void SignIn()
	{
		using (Play play = new Play().MainPage())
		{
			// SignedToday is left false here, so the popup opens by itself.
			play.UntilShown("Sign in(Clone)", 5);
			Assert.Equal("0", play.Text("Sign in(Clone)/Label2"));
			Assert.Equal("x100", play.Text("GridReward/Reward_0/NumberLabel"));
			Assert.Equal("x1000", play.Text("GridReward/Reward_19/NumberLabel"));
			// 8988 is 8888 plus the first day's 100, already counted before ButtonReward is
			// tapped.
			Assert.Equal("8988", play.Text("CoinLabel"));
			Assert.Equal(8988, play.Server.DefaultAccount.Character.Coins);
			play.Do("click ButtonReward");
			Assert.Equal("1", play.Text("Sign in(Clone)/Label2"));
			play.Until(delegate() { return Engine.FindActive("Sign in(Clone)") == null; }, 5, "popup closed");
		}
	}

	[Fact]
	public void ALevelUpShowsThePopupWithTheModuleItOpens() { Play.Run(LevelUp); }
	static void LevelUp()
	{
		using (Play play = new Play())
		{
			Character ch = play.Server.DefaultAccount.Character;
			ch.SignDays = 1;  // today is day 2: 100 exp, enough for level 6
			// 1450 plus the 100 of day 2 gives 1550.
			ch.Exp = 1450;
			play.MainPage();
			play.UntilShown("LevelPanel(Clone)", 5);
			Assert.Equal("5", play.Text("Label_startLevel"));
			Assert.Equal("6", play.Text("Label_endLevel"));
			Assert.Equal("新功能“[ffff00]特殊关卡[-]”开启\n点击图标查看", play.Text("Label_newModule"));
			Assert.Equal("6", play.Text("LVLabel"));
		}
	}

	[Fact]
	public void TheHeartbeatAfterAMinuteRaisesTheMailRedPoint() { Play.Run(Heartbeat); }
	static void Heartbeat()
	{
		using (Play play = new Play().MainPage())
		{
			Assert.Null(Engine.FindActive("HeadBG/RedSprite"));
			Engine.Away(61);  // the real clock moves on a minute
			play.UntilShown("HeadBG/RedSprite", 5);
			Assert.Contains("do=Heartbeat", play.Log.ToString());
		}
	}

	// The server takes no call while the test holds it: the version request of the first loading times out (20 s).
	[Fact]
	public void ATimedOutRequestIsResentOnTapAndRepeatedTimeOutsRestartTheGame() { Play.Run(Resent); Play.Run(Restart); }
	static void Resent()
	{
		using (Play play = new Play())
		{
			// The lock is held while the scene starts loading, so the version request goes
			// unanswered. It is released before the tap, so the resend is answered.
			lock (play.Server)
			{
				play.Load("UIScene1");
				TimeOut(play, "网络异常，尝试再次连接");
			}
			play.Do("click SimpleTipBox(Clone)/Button");
			play.UntilShown("Button801", 30);
		}
	}
	static void Restart()
	{
		using (Play play = new Play())
		{
			lock (play.Server)
			{
				play.Load("UIScene1");
				for (int i = 0; i < 5; i++)  // the first request, then four resends
				{
					TimeOut(play, "网络异常，尝试再次连接");
					play.Do("click SimpleTipBox(Clone)/Button");
				}
				// After five timeouts, the next tip announces a restart instead of another retry.
				Assert.Equal("多次尝试失败，请检查网络！游戏会重启！", play.Text("SimpleTipBox(Clone)/Message"));
				play.Do("click SimpleTipBox(Clone)/Button");
				play.UntilShown("btn_palyWithQQ", 5);
				Assert.Equal("Login", Application.loadedLevelName);
				// The restart must leave the login scene without the core menu of the game scene.
				Assert.Null(Engine.FindActive("CoreMenuView"));
			}
		}
	}
	static void TimeOut(Play play, string tip)
	{
		// The short wait comes before the jump of 21 s, one second past the 20 s timeout; the tip
		// is then awaited for up to 5 s.
		play.Do("wait 0.2");
		Engine.Away(21);
		play.Until(delegate() { GameObject m = Engine.FindActive("SimpleTipBox(Clone)/Message"); return m != null && m.GetComponent<UILabel>().text == tip; }, 5, tip);
	}
}
