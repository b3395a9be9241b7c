using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The strategy map: its start, the month cycle, the enemy months, fleet actions, attacks and the campaign's end.
/// </summary>
public class StrategyTests
{
	// A new game from the title: the language, faction 2 (the first button), the story, to the map.
	static readonly string[] newGame = { "wait 6", "click languageButton[1]", "click languageButton[0]", "rclick", "wait 2",
		"click startButton", "wait 2", "click factionButtons[0]", "click startButton", "wait 66" };

	static StrategyController Map()
	{
		return GameObject.Find("StrategyController").GetComponent<StrategyController>();
	}

	static bool Active(Component c)
	{
		return c != null && c.gameObject.activeInHierarchy;
	}

	// The dialogues played through as a player would: each line by a key, "no" to the tutorial, the first mission offered,
	// until the map waits in its main state.
	static StrategyController Settle(Play play, int rounds = 300)
	{
		StrategyController map = Map();
		for (int i = 0; i < rounds; i++)
		{
			if (Active(map.dialogueCtrl.cancelButton)) play.Do("click cancelButton");
			else if (Active(map.adviseCtrl.leftButton)) play.Do("click leftButton");
			else if (Active(map.missionCtrl.strategyOKButton)) play.Do("click strategyOKButton");
			else if (Active(map.dialogueCtrl.checkButton)) play.Do("click checkButton");
			else if (map.CurrentState is StrategyMainState && Active(map.strategyUpUI) && !Active(map.dialogueCtrl.talkUI)) return map;
			else play.Do("key");
			play.Do("wait 0.5");
		}
		throw new Exception("the map did not settle: " + map.CurrentState);
	}

	[Fact]
	public void NewGameReachesTheMapWithItsFleetsAndResources()
	{
		Play play = new Play("StartGame").Do(newGame);
		StrategyController map = Settle(play);
		Faction player = Informations.Instance.GetFaction(Controller.playFaction);
		Assert.Equal(1, Controller.month);
		Assert.NotNull(Informations.Instance.strategyMission);
		Assert.Equal(Informations.planetNum, map.planetList.childCount);
		Assert.Equal(player.fleets.Count, map.downUICtrl.fleetButtons.Length);
		Assert.Equal(player.gold.ToString(), map.upUICtrl.goldCount.text);
		Assert.False(string.IsNullOrEmpty(map.upUICtrl.histroyTime.text));
	}

	// Until the condition holds, each dialogue line passed by a key.
	static void KeyUntil(Play play, Func<bool> done, int rounds = 300)
	{
		for (int i = 0; i < rounds && !done(); i++)
		{
			play.Do("key", "wait 0.5");
		}
		Assert.True(done(), "still waiting in " + Map().CurrentState.GetType().Name);
	}

	[Fact]
	public void EndingTheMonthRunsTheEnemyMonthsThenIncomeUpkeepReportAndAutosave()
	{
		Play play = new Play("StartGame").Do(newGame);
		StrategyController map = Settle(play);
		Faction player = Informations.Instance.GetFaction(Controller.playFaction);
		int gold = player.gold;
		play.Do("click endMonthButton", "wait 1");
		Assert.IsType<StrategyEndMonthCheckState>(map.CurrentState);
		KeyUntil(play, () => Active(map.dialogueCtrl.okButton));
		play.Do("click okButton", "wait 1");
		KeyUntil(play, () => map.dialogueCtrl.reportUI.activeInHierarchy && Active(map.dialogueCtrl.checkButton) && map.dialogueCtrl.checkButton.enabled);
		// Each enemy faction has had its month: every fleet of theirs acted (or rested).
		Faction[] enemies = Enumerable.Range(1, Informations.factionNum - 1).Select(Informations.Instance.GetFaction)
			.Where(f => f.id != Controller.playFaction && f.active == 1).ToArray();
		Assert.NotEmpty(enemies);
		Assert.All(enemies.SelectMany(f => f.fleets).Where(f => f.lost == 0), f => Assert.True(f.actOver));
		// Income: the flat grant and each unsieged planet's taxes; upkeep: each live fleet's.
		int tax = player.planets.Select(Informations.Instance.GetPlanet).Sum(p => (int)(p.GetGoldTaxCount() * (1.0 - (player.planets.Count * 0.005 + 0.05))));
		int supplyTax = player.planets.Select(Informations.Instance.GetPlanet).Sum(p => p.GetSupplyTaxCount());
		int upkeep = player.fleets.Where(f => f.lost == 0).Sum(f => f.TotalUpKeep);
		Assert.Equal((Informations.baseResouce + tax).ToString(), map.dialogueCtrl.reportGoldTotal.text);
		Assert.Equal((Informations.baseResouce + supplyTax - upkeep).ToString(), map.dialogueCtrl.reportSupplyTotal.text);
		Assert.Equal(gold + Informations.baseResouce + tax, player.gold);
		play.Do("click checkButton");
		Settle(play);
		Assert.Equal(2, Controller.month);
		Assert.True(System.IO.File.Exists(System.IO.Path.Combine(play.data, "savedata0.cg")));
		Assert.All(player.fleets, f => Assert.False(f.actOver));
	}
}

public static class StrategyTestsAccess
{
	public static string[] NewGame => (string[])typeof(StrategyTests).GetField("newGame", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
	public static StrategyController Settle(Play p) => (StrategyController)typeof(StrategyTests).GetMethod("Settle", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, new object[] { p, 300 });
	public static bool Act(Component c) => c != null && c.gameObject.activeInHierarchy;
}
