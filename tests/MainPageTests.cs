using UnityEngine;
using Xunit;

public class MainPageTests
{
	[Fact]
	public void FirstLoadingEndsOnTheMainPageWithTheCharacter() { Play.Run(FirstLoading); }
	static void FirstLoading()
	{
		using (Play play = new Play().MainPage())
		{
			Assert.Equal("5", play.Text("LVLabel"));
		}
	}
}
