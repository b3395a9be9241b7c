using UnityEngine;
using Xunit;

public class TitleTests
{
	[Fact]
	public void TitleStartsItsThemeAndSlidesTheLogoAway()
	{
		Play play = new Play("StartGame");
		StartSceneController title = GameObject.Find("StartSceneController").GetComponent<StartSceneController>();
		Assert.Contains("music: 01Theme", play.log);
		play.Do("wait 2.6");
		float x = title.gameLogo.anchoredPosition.x;
		Assert.True(x > 0 && x < 480, "the logo is on its way: " + x);
		play.Do("wait 0.4");
		Assert.Equal(480, title.gameLogo.anchoredPosition.x);
		Assert.IsType<StartLanguageState>(title.CurrentState);
		Assert.Equal(0, title.languageMenu.anchoredPosition.x);
	}
}
