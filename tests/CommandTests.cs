/*
 * Drives the title's load screen and settings through the text commands that Play.Do runs. Each
 * test checks that the clicked slot or the dragged bar reached the game's state; for the volume,
 * it also checks that a second Play on the same data folder reads it back.
 */
using UnityEngine;
using Xunit;

public class CommandTests
{
	[Fact]
	public void ClickReachesOneOfTheSameNamedButtonsByPathOrIndex()
	{
		Play play = TitleTests.Title().Do("click continueButton", "wait 1", "click loadCtrl/slots[3]/selectButton");
		SaveLoadUIController load = GameObject.Find("StartSceneController").GetComponent<StartSceneController>().loadCtrl;
		Assert.Equal(3, load.selectOrder);
		play.Do("click selectButton#5");
		Assert.Equal(5, load.selectOrder);
		play.Do("click loadCtrl/slots[9]/selectButton");
		// A path to a slot that is not active fails no assertion by itself; the command only
		// writes this line to the log, so the test reads it there.
		Assert.Contains("no active object named loadCtrl/slots[9]/selectButton", play.log);
	}

	[Fact]
	public void ADraggedVolumeBarIsSavedAndReadBackAtTheNextStart()
	{
		Play play = TitleTests.Title().Do("click settingButton", "wait 1", "click audioButton", "wait 1", "bar musicBar 0.25");
		Assert.Equal(0.25f, Informations.Instance.musicVolumn);
		play = new Play("StartGame", play.data).Do("wait 6", "click settingButton", "wait 1", "click audioButton", "wait 1", "show");
		Assert.Contains("[bar musicBar 0.25]", play.log);
	}
}
