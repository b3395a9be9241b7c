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
	internal static readonly string[] newGame = { "wait 6", "click languageButton[1]", "click languageButton[0]", "rclick", "wait 2",
		"click startButton", "wait 2", "click factionButtons[0]", "click startButton", "wait 66" };

	internal static StrategyController Map()
	{
		return GameObject.Find("StrategyController").GetComponent<StrategyController>();
	}

	internal static bool Active(Component c)
	{
		return c != null && c.gameObject.activeInHierarchy;
	}

	// The dialogues played through as a player would: each line by a key, "no" to the tutorial, the first mission offered,
	// until the map waits in its main state.
	internal static StrategyController Settle(Play play, int rounds = 300)
	{
		StrategyController map = Map();
		for (int i = 0; i < rounds; i++)
		{
			if (Active(map.dialogueCtrl.cancelButton)) play.Do("click cancelButton");
			else if (Active(map.adviseCtrl.leftButton)) play.Do("click leftButton");
			else if (Active(map.missionCtrl.strategyOKButton)) play.Do("click strategyOKButton");
			else if (Active(map.dialogueCtrl.checkButton)) play.Do("click checkButton");
			else if (map.CurrentState is StrategyMainState && Active(map.strategyDownUI) && !Active(map.dialogueCtrl.talkUI))
			{
				// The bottom bar slides in and its fleet heads take their listeners.
				play.Do("wait 0.5");
				return map;
			}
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
	internal static void KeyUntil(Play play, Func<bool> done, int rounds = 300)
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
	// A new game whose fleets stand where a saved campaign would hold them (placed before the map loads).
	internal static StrategyController NewGameWith(Play play, Action<Faction> place)
	{
		play.Do(newGame.Take(newGame.Length - 1).ToArray());
		place(Informations.Instance.GetFaction(Controller.playFaction));
		play.Do(newGame[newGame.Length - 1]);
		return Settle(play);
	}

	static string Click(Point point)
	{
		Vector3 pos = Map().PointtoPos(point);
		return "mouse " + pos.x.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + pos.y.ToString(System.Globalization.CultureInfo.InvariantCulture);
	}

	[Fact]
	public void AFleetMovesUndoesTrainsAndASecondFleetRests()
	{
		Play play = new Play("StartGame").Do(newGame);
		StrategyController map = Settle(play);
		Faction player = Informations.Instance.GetFaction(Controller.playFaction);
		Fleet first = player.fleets[0];
		Fleet second = player.fleets[1];
		Point home = first.point;
		play.Do("click fleetHeadButton#0", "wait 1");
		Assert.IsType<StrategyFleetMainState>(map.CurrentState);
		Assert.True(Active(map.fleetActBack));
		play.Do(Click(new Point(home.x + 2, home.y)), "wait 2");
		Assert.Equal(new Point(home.x + 2, home.y), first.point);
		Assert.Equal(first, map.GetStrategyPoint(first.point).fleet);
		play.Do("click moveBackButton", "wait 1");
		Assert.Equal(home, first.point);
		Assert.Null(map.GetStrategyPoint(new Point(home.x + 2, home.y)).fleet);
		// Training: the cost asked, then paid in supply, and the units gain experience.
		int supply = player.supply;
		int cost = first.GetTrainCost();
		int exp = first.units.Sum(u => u.Exp);
		play.Do("click trainButton");
		KeyUntil(play, () => Active(map.dialogueCtrl.okButton));
		play.Do("click okButton", "wait 2");
		Assert.Equal(supply - cost, player.supply);
		Assert.True(first.units.Sum(u => u.Exp) > exp);
		Assert.True(first.actOver);
		KeyUntil(play, () => !Active(map.dialogueCtrl.talkUI));
		// The second fleet, picked on the map: its cell holds a planet too, so the fleet is chosen of the two.
		play.Do(Click(second.point), "wait 1");
		Assert.IsType<StrategyChooseFleetPlaentState>(map.CurrentState);
		play.Do("click tileSelectFleetButton", "wait 1");
		Assert.IsType<StrategyFleetMainState>(map.CurrentState);
		play.Do("click restButton", "wait 1");
		Assert.True(second.actOver);
		Assert.True(second.controller.end.activeSelf);
	}
	[Fact]
	public void OnAnOwnPlanetAFleetRecruitsWithinItsLimitsDiscardsAndShowsItsInfo()
	{
		Play play = new Play("StartGame").Do(newGame);
		StrategyController map = Settle(play);
		Faction player = Informations.Instance.GetFaction(Controller.playFaction);
		Fleet fleet = player.fleets[0];
		Assert.Contains(fleet.point, player.planets.Select(id => Informations.Instance.GetPlanet(id).point));
		play.Do("click fleetHeadButton#0", "wait 1", "click recruitButton", "wait 1");
		Assert.IsType<StrategyPlayerRecruitState>(map.CurrentState);
		UnitTypeData type = Informations.Instance.GetUnitTypeData(player.buildableUnits[0]);
		int gold = player.gold;
		int units = fleet.units.Count;
		int cost = type.BuildGold(fleet);
		play.Do("click recruitButton#0", "click actButton", "wait 0.5");
		Assert.Equal(units + 1, fleet.units.Count);
		Assert.Equal(type.id, fleet.units.Last().Mold);
		Assert.Equal(gold - cost, player.gold);
		Assert.True(fleet.actOver);
		// Limits: without the gold the recruit is refused.
		player.gold = cost - 1;
		play.Do("click recruitButton#0", "click actButton", "wait 0.5");
		Assert.Equal(units + 1, fleet.units.Count);
		// The new unit discarded gives its disband supply back; the flagship cannot go.
		int supply = player.supply;
		int refund = fleet.units.Last().DisbandSupply;
		play.Do("click fleetUnitButton#" + units, "click actButton", "wait 0.5");
		Assert.Equal(units, fleet.units.Count);
		Assert.Equal(supply + refund, player.supply);
		play.Do("click fleetUnitButton#0", "click actButton", "wait 0.5");
		Assert.Equal(units, fleet.units.Count);
		Assert.True(fleet.units[0].flagShip);
		play.Do("click backButton", "wait 1");
		Assert.IsType<StrategyFleetMainState>(map.CurrentState);
		int from = play.log.Count;
		play.Do("click playerInfoButton", "wait 1", "show");
		Assert.IsType<StrategyFleetInfoState>(map.CurrentState);
		Assert.Contains(fleet.TotalCost + " / " + Informations.Instance.GetCommander(fleet.commander).military, play.log.Skip(from));
		play.Do("click backButton", "wait 1");
		Assert.IsType<StrategyFleetMainState>(map.CurrentState);
	}

	[Fact]
	public void AwayFromOwnPlanetsAFleetDisbandsAndTwoAdjacentFleetsTransferUnits()
	{
		Play play = new Play("StartGame");
		StrategyController map = NewGameWith(play, player => player.fleets[1].point = new Point(player.fleets[0].point.x + 1, player.fleets[0].point.y));
		Faction player = Informations.Instance.GetFaction(Controller.playFaction);
		Fleet left = player.fleets[0];
		Fleet right = player.fleets[1];
		Assert.Null(map.GetStrategyPoint(right.point).planet);
		// The second fleet, off any planet: its recruit button disbands.
		play.Do("click fleetHeadButton#1", "wait 1", "click recruitButton", "wait 1");
		Assert.IsType<StrategyPlayerDisbandState>(map.CurrentState);
		int units = right.units.Count;
		int supply = player.supply;
		int refund = right.units.Last().DisbandSupply;
		play.Do("click fleetUnitButton#" + (units - 1), "click actButton", "wait 0.5");
		Assert.Equal(units - 1, right.units.Count);
		Assert.Equal(supply + refund, player.supply);
		Assert.True(right.actOver);
		play.Do("click backButton", "wait 1");
		// The first fleet hands its second unit to the one beside it.
		play.Do("click fleetHeadButton#0", "wait 1", "click transferButton", "wait 1", Click(right.point), "wait 1");
		Assert.IsType<StrategyTransferState>(map.CurrentState);
		Unit moved = left.units[1];
		play.Do("click transferCtrl/leftUnitsList/fleetUnitButton#1", "click toRightButton", "wait 0.5");
		Assert.Contains(moved, right.units);
		Assert.DoesNotContain(moved, left.units);
		play.Do("click transferCtrl/actButton", "wait 1");
		KeyUntil(play, () => map.CurrentState is StrategyFleetMainState);
		Assert.True(left.actOver);
	}
}
