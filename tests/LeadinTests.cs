/*
 * Times the logo scene: it is still Leadin at 2.8 seconds, and the title is loaded and logged by
 * 3.2.
 */
using UnityEngine;
using Xunit;

public class LeadinTests
{
	[Fact]
	public void LogosLeadToTheTitleAfterThreeSeconds()
	{
		Play play = new Play("Leadin").Do("wait 2.8");
		Assert.Equal("Leadin", Engine.sceneName);
		play.Do("wait 0.4");
		Assert.Equal("StartGame", Engine.sceneName);
		Assert.Contains("== scene StartGame ==", play.log);
	}
}
