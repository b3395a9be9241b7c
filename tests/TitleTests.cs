/*
 * Drives the title scene end to end through the scripted Play runner. Each test starts
 * "StartGame", feeds it click, wait, bar and show commands, then checks the run's log, the title
 * controller's current state and engine globals. A restart is modelled by passing one run's data
 * into a new Play, which is how language, settings and saves are checked when read back. NewGame
 * builds on Title, so both test helpers share the same opening sequence.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TitleTests
{
	// A fresh start: the language picker (English), then the title's first menu.
	internal static Play Title(string data = null)
	{
		return new Play("StartGame", data).Do("wait 6", "click languageButton[1]", "click languageButton[0]", "rclick", "wait 2");
	}

	// A new game of the faction on the button (0 is faction 2), into the story.
	static Play NewGame(int button)
	{
		return Title().Do("click startButton", "wait 2", "click factionButtons[" + button + "]", "click startButton", "wait 4");
	}

	static StartSceneController Controller()
	{
		// Looked up by name on each call, so after a restart or scene change it returns the
		// controller of the scene that is loaded at that moment.
		return GameObject.Find("StartSceneController").GetComponent<StartSceneController>();
	}

	[Fact]
	public void TitleStartsItsThemeAndSlidesTheLogoAway()
	{
		Play play = new Play("StartGame");
		StartSceneController title = Controller();
		Assert.Contains("music: 01Theme", play.log);
		// At 2.6 s the logo must sit strictly between 0 and 480. By 3.0 s it has reached exactly
		// 480, and the language menu is in place at 0.
		play.Do("wait 2.6");
		float x = title.gameLogo.anchoredPosition.x;
		Assert.True(x > 0 && x < 480, "the logo is on its way: " + x);
		play.Do("wait 0.4");
		Assert.Equal(480, title.gameLogo.anchoredPosition.x);
		Assert.IsType<StartLanguageState>(title.CurrentState);
		Assert.Equal(0, title.languageMenu.anchoredPosition.x);
	}

	[Fact]
	public void AChosenLanguageIsSeenAndReadBackAtTheNextStart()
	{
		// Unlike Title, this run picks only languageButton[1]. The log must then hold the CN1 text
		// and no T1 text.
		Play play = new Play("StartGame").Do("wait 6", "click languageButton[1]", "rclick", "wait 2", "show");
		Assert.Contains("CN1", play.log);
		Assert.DoesNotContain("T1", play.log);
		// With the first run's data, the second start goes straight to StartMainState. It skips
		// the language picker and keeps the choice.
		play = new Play("StartGame", play.data).Do("wait 6", "show");
		Assert.Contains("[state StartMainState]", play.log);
		Assert.Contains("CN1", play.log);
		// The language can still be changed later from the settings page, and the new choice is
		// shown at once.
		play.Do("click settingButton", "wait 1", "click languageButton", "wait 1", "click languageButton[2]", "show");
		Assert.Contains("TC5", play.log);
	}

	[Fact]
	public void TheFactionPageClosesWhenLeftForTheMenu()
	{
		// Backing out of the faction page with rclick must both return to the main state and hide
		// selectCtrl.
		Play play = Title().Do("click startButton", "wait 2", "rclick", "wait 1", "show");
		Assert.IsType<StartMainState>(Controller().CurrentState);
		Assert.False(Controller().selectCtrl.gameObject.activeSelf);
		Assert.DoesNotContain("T1831", play.log);
	}

	[Fact]
	public void TheStorySkippedGoesToTheStrategyMapAtOnce()
	{
		// Since button 0 is faction 2, button 1 gives faction 3, which the assertion below expects
		// once the story is skipped.
		Play play = NewGame(1);
		Assert.Equal("Story", Engine.sceneName);
		play.Do("click buttonBack", "wait 2");
		Assert.Equal("Strategy", Engine.sceneName);
		Assert.Equal(3, global::Controller.playFaction);
	}

	[Fact]
	public void TheStoryEndsOnTheStrategyMapAfterItsMinute()
	{
		// NewGame already waited 4 s. At 59 s the story is still running, and by 67 s it has moved
		// on to the map.
		Play play = NewGame(0).Do("wait 55");
		Assert.Equal("Story", Engine.sceneName);
		play.Do("wait 8");
		Assert.Equal("Strategy", Engine.sceneName);
	}

	[Fact]
	public void ContinueLoadsTheCampaignSavedInSlot3()
	{
		Play play = NewGame(1).Do("click buttonBack", "wait 2");
		RecordController.SaveGame(3);
		// The new run first selects slots[2]. The next assertions require that this leaves the
		// title loaded with playFaction at 2.
		play = new Play("StartGame", play.data).Do("wait 6", "click continueButton", "wait 1", "click loadCtrl/slots[2]/selectButton", "click loadCtrl/saveLoadButton", "wait 2");
		Assert.Equal("StartGame", Engine.sceneName);
		Assert.Equal(2, global::Controller.playFaction);
		// Only the slot written by SaveGame(3) loads the map and restores faction 3.
		play.Do("click loadCtrl/slots[3]/selectButton", "click loadCtrl/saveLoadButton", "wait 3");
		Assert.Equal("Strategy", Engine.sceneName);
		Assert.Equal(3, global::Controller.playFaction);
	}

	[Fact]
	public void VideoAudioAndBattleOptionsAreReadBackAtTheNextStart()
	{
		Play play = Title().Do("click settingButton", "wait 1", "click videoButton", "wait 1", "click leftButton", "bar fullScreenBar 0", "click applyButton", "wait 1",
			"click talkOkButton", "wait 1", "rclick", "wait 1", "click audioButton", "wait 1", "bar musicBar 0.25", "rclick", "wait 1",
			"click battleOptionButton", "wait 1", "bar fightViewBar 0", "bar gridViewBar 0");
		// The music volume takes effect in the same run, before any restart.
		AudioSource music = GameObject.Find("Music").GetComponent<AudioSource>();
		Assert.Equal(0.25f, music.volume);
		// After the restart, each settings page is shown so the log records the values read back
		// from the saved data.
		play = new Play("StartGame", play.data).Do("wait 6", "click settingButton", "wait 1", "click videoButton", "wait 1", "show", "rclick", "wait 1",
			"click audioButton", "wait 1", "show", "rclick", "wait 1", "click battleOptionButton", "wait 1", "show");
		Assert.Contains("1600x900", play.log);
		Assert.Contains("[bar fullScreenBar 0]", play.log);
		Assert.Contains("[bar musicBar 0.25]", play.log);
		Assert.Contains("[bar fightViewBar 0]", play.log);
		Assert.Contains("[bar gridViewBar 0]", play.log);
		Assert.Equal(0.25f, GameObject.Find("Music").GetComponent<AudioSource>().volume);
	}

	[Fact]
	public void TheDemoPageShowsItsTextAndGoesBack()
	{
		Play play = Title().Do("click demoButton", "wait 1", "show");
		// SkipWhile drops everything logged before the first state line. The remaining lines must
		// then match these three entries exactly, in this order.
		Assert.Equal(new[] { "[state StartDemoState]", "T1850", "T1829" }, play.log.SkipWhile(l => !l.StartsWith("[state")).ToArray());
		play.Do("click demoCheckButton", "wait 1");
		Assert.IsType<StartMainState>(Controller().CurrentState);
	}

	[Fact]
	public void ExitAsksAndQuitsOnlyOnOk()
	{
		// Cancelling the exit prompt keeps the main state and leaves quitting false. Only the
		// later OK sets it.
		Play play = Title().Do("click exitButton", "wait 1", "show", "click talkCancelButton", "wait 1");
		Assert.Contains("T1845", play.log);
		Assert.IsType<StartMainState>(Controller().CurrentState);
		Assert.False(Engine.quitting);
		play.Do("click exitButton", "wait 1", "click talkOkButton", "wait 1");
		Assert.True(Engine.quitting);
	}

	[Fact]
	public void ACollectedEventUnlocksItsAchievementOnceOnTheTitleAndTheMap()
	{
		Play play = Title();
		RecordController.GainEventCollection(5);
		play.Do("wait 16");
		// Assert.Single with a value requires exactly one log entry equal to it, so a repeated
		// unlock would fail.
		Assert.Single(play.log, "achievement: COLLECT5");
		play.Do("click startButton", "wait 2", "click factionButtons[0]", "click startButton", "wait 4", "click buttonBack", "wait 2");
		RecordController.GainEventCollection(6);
		play.Do("wait 16");
		// Going on to the map must not unlock COLLECT5 again, while the newly collected event 6
		// unlocks COLLECT6 once.
		Assert.Single(play.log, "achievement: COLLECT5");
		Assert.Single(play.log, "achievement: COLLECT6");
	}

	[Fact]
	public void TheCollectionPagesItsTabsAndShowsLockedAndUnlockedEntries()
	{
		Play play = Title().Do("click collectButton", "wait 3", "click pageDownButton", "wait 1", "show");
		Assert.Contains("2/6", play.log);
		// The UI controller is kept across the clicks below, so each assertion reads its live page
		// text and visibility.
		CollectUIController ui = GameObject.Find("CollectionController").GetComponent<CollectionController>().uiCtrl;
		play.Do("click unitButton", "wait 1", "click collectUnittButton#0", "wait 1");
		Assert.Equal("1/5", ui.pageCount.text);
		Assert.True(ui.unitCtrl.gameObject.activeSelf && !ui.unitLock.gameObject.activeSelf);
		// Entry #0 shows its details, while entry #6 shows the lock instead.
		play.Do("click collectUnittButton#6", "wait 1");
		Assert.True(!ui.unitCtrl.gameObject.activeSelf && ui.unitLock.gameObject.activeSelf);
		// Down, down, up from page 1 of the event tab ends on page 2, so the counter reads 2/6.
		play.Do("click eventButton", "wait 1", "click pageDownButton", "wait 1", "click pageDownButton", "wait 1", "click pageUpButton", "wait 1");
		Assert.Equal("2/6", ui.pageCount.text);
		play.Do("click backButton", "wait 2");
		Assert.Equal("StartGame", Engine.sceneName);
	}
}
