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
			else if (Active(map.prisonerCtrl.releaseButton)) play.Do("click prisonerCtrl/releaseButton");
			else if (map.CurrentState is StrategyMainState && map.isCamControll && Active(map.strategyDownUI) && !Active(map.dialogueCtrl.talkUI))
			{
				// The bottom bar slides in and its fleet heads take their listeners.
				play.Do("wait 0.5");
				return map;
			}
			else play.Do("key");
			play.Do("wait 0.5");
		}
		throw new Exception("the map did not settle: " + map.CurrentState.GetType().Name);
	}

	[Fact]
	public void NewGameReachesTheMapWithItsFleetsAndResources()
	{
		Play play = new Play("StartGame").Do(newGame);
		StrategyController map = Settle(play);
		Faction player = Informations.Instance.GetFaction(Controller.playFaction);
		Assert.Equal(1, Controller.month);
		// The tutorial declined, the yearly meeting held: its mission chosen.
		Assert.True(Controller.teaching);
		Assert.Equal(0, Controller.teachStep);
		Assert.NotNull(Informations.Instance.strategyMission);
		Assert.Equal(Informations.planetNum, map.planetList.childCount);
		Assert.Equal(Enumerable.Range(0, Informations.factionNum).Select(Informations.Instance.GetFaction).Where(f => f.active == 1)
			.Sum(f => f.fleets.Count(x => x.lost == 0)), map.fleetList.childCount);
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
		if (!done()) Assert.Fail("still waiting in " + Map().CurrentState.GetType().Name);
	}

	[Fact]
	public void EndingTheMonthRunsTheEnemyMonthsThenIncomeUpkeepReportAndAnAutosaveToContinue()
	{
		Play play = new Play("StartGame").Do(newGame);
		StrategyController map = Settle(play);
		Faction player = Informations.Instance.GetFaction(Controller.playFaction);
		int gold = player.gold;
		EndMonth(play);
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
		// Continue from the title, in a new start of the program: the autosave brings the campaign back.
		int savedGold = player.gold;
		play = new Play("StartGame", play.data).Do("wait 6", "click continueButton", "wait 1", "click loadCtrl/slots[0]/selectButton",
			"click saveLoadButton", "wait 3");
		map = Settle(play);
		Assert.Equal(2, Controller.month);
		Assert.Equal(savedGold, Informations.Instance.GetFaction(Controller.playFaction).gold);
		Assert.Equal(Informations.planetNum, map.planetList.childCount);
	}
	// A new game whose fleets stand where a saved campaign would hold them (placed before the map loads).
	internal static StrategyController NewGameWith(Play play, Action<Faction> place)
	{
		play.Do(newGame.Take(newGame.Length - 1).ToArray());
		place(Informations.Instance.GetFaction(Controller.playFaction));
		play.Do(newGame[newGame.Length - 1]);
		return Settle(play);
	}

	internal static string Click(Point point)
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
		// The commander's page: his story, then his skills again.
		play.Do("click fleetInfoCtrl/coCtrl/storyButton");
		Assert.True(map.fleetInfoCtrl.coCtrl.storyUI.activeSelf);
		Assert.False(map.fleetInfoCtrl.coCtrl.skillUI.activeSelf);
		play.Do("click fleetInfoCtrl/coCtrl/skillButton");
		Assert.True(map.fleetInfoCtrl.coCtrl.skillUI.activeSelf);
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
	// Fleet k of the player selected, attacking the target cell; the counsellor's three choices then stand open.
	static void Attack(Play play, int k, Point target)
	{
		StrategyController map = Map();
		play.Do("click fleetHeadButton#" + k, "wait 1", "click attackButton", "wait 1", Click(target));
		KeyUntil(play, () => Active(map.dialogueCtrl.checkButton) && Active(map.dialogueCtrl.okButton));
	}

	[Fact]
	public void AutoBattlesAgainstAFleetAndAPlanetComeBackToTheMap()
	{
		Play play = new Play("StartGame");
		Fleet enemy = null;
		Planet planet = Informations.Instance.GetPlanet(3);
		StrategyController map = NewGameWith(play, player =>
		{
			// An enemy fleet worn down beside the second fleet; the first fleet, reinforced, beside the enemy's planet of one fort.
			enemy = Informations.Instance.GetFaction(3).fleets[1];
			enemy.point = new Point(player.fleets[1].point.x + 1, player.fleets[1].point.y);
			enemy.units.ForEach(u => u.power = 1);
			Informations.Instance.GetFaction(3).fleets[0].point = new Point(planet.point.x, planet.point.y + 6);
			player.fleets[0].point = new Point(planet.point.x - 1, planet.point.y);
			planet.forts = new int[] { planet.forts.First(f => f > 0), 0, 0, 0, 0 };
			for (int k = 0; k < 5; k++) player.fleets[0].units.Add(new Unit(5, 0, player.fleets[0], false));
		});
		Faction player = Informations.Instance.GetFaction(Controller.playFaction);
		Fleet first = player.fleets[1];
		Fleet second = player.fleets[0];
		Assert.Contains(3, player.Enemies);
		int prestige = player.prestige;
		int enemyPrestige = Informations.Instance.GetFaction(3).prestige;
		Point enemyPoint = enemy.point;
		// The auto battle, confirmed: the enemy fleet is destroyed and the attacker takes its cell.
		Attack(play, 1, enemyPoint);
		play.Do("click checkButton");
		KeyUntil(play, () => Active(map.dialogueCtrl.okButton));
		play.Do("click okButton");
		Settle(play);
		Assert.Null(Informations.Instance.battleReport);
		Assert.Equal(3, enemy.lost);
		Assert.Equal(new Point(-1, -1), enemy.point);
		Assert.Equal(enemyPoint, first.point);
		Assert.True(first.actOver);
		// The battle is counted in the star system where it was fought (not the last battle's).
		Assert.NotEqual(1, map.GetSystem(enemyPoint));
		Assert.Equal(map.GetSystem(enemyPoint), BattleController.systemId);
		Assert.Equal(1, Informations.Instance.spaceWarCount[map.GetSystem(enemyPoint) - 1]);
		Assert.Equal(prestige + player.GetBattlePrestige(true), player.prestige);
		Assert.True(Informations.Instance.GetFaction(3).prestige < enemyPrestige);
		// Against the planet: its forts fall, the planet stays the enemy's until it is besieged.
		Attack(play, 0, planet.point);
		play.Do("click checkButton");
		KeyUntil(play, () => Active(map.dialogueCtrl.okButton));
		play.Do("click okButton");
		Settle(play);
		Assert.Equal(0, planet.FortCount());
		Assert.Equal(planet.point, second.point);
		Assert.Equal(3, planet.faction);
		Assert.Equal(1, Informations.Instance.planetWarCount[planet.id - 1]);
	}

	[Fact]
	public void AFoughtBattleLoadsTheBattleSceneAndItsResultComesBackToTheMap()
	{
		Play play = new Play("StartGame");
		Fleet enemy = null;
		StrategyController map = NewGameWith(play, player =>
		{
			enemy = Informations.Instance.GetFaction(3).fleets[1];
			enemy.point = new Point(player.fleets[0].point.x + 1, player.fleets[0].point.y);
		});
		Faction player = Informations.Instance.GetFaction(Controller.playFaction);
		Attack(play, 0, enemy.point);
		// A right click while the scene fades does not call the battle off.
		play.Do("click okButton");
		KeyUntil(play, () => map.fadeOut.enabled);
		play.Do("rclick", "wait 0.3");
		Assert.False(Active(map.fleetAttackCancelBack));
		play.Do("wait 3");
		Assert.Contains("== scene Battle ==", play.log);
		Assert.Equal(player.fleets[0], BattleController.attackFleet);
		Assert.Equal(enemy, BattleController.defenceFleet);
		Assert.Equal(0, BattleController.noPlanetFleetType);
		// The battle won, its report as the battle leaves it: back on the map the enemy fleet is gone.
		Informations.Instance.battleReport = new BattleReport { attackFleet = player.fleets[0], defenceFleet = enemy, result = 0 };
		play.Load("Strategy");
		Settle(play);
		Assert.Null(Informations.Instance.battleReport);
		Assert.Equal(3, enemy.lost);
		Assert.True(player.fleets[0].actOver);
	}

	[Fact]
	public void AFleetChoosingWhomToTransferToStaysPutWhenItsOwnEmptyPlanetIsClicked()
	{
		Play play = new Play("StartGame");
		StrategyController map = NewGameWith(play, player => player.fleets[1].point = new Point(17, 4));
		Fleet fleet = Informations.Instance.GetFaction(Controller.playFaction).fleets[1];
		Planet planet = Informations.Instance.GetPlanet(2);
		Assert.True(map.GetMoveRange(fleet).ContainsKey(planet.point));
		play.Do("click fleetHeadButton#1", "wait 1", "click transferButton", "wait 1", Click(planet.point), "wait 3");
		Assert.Equal(new Point(17, 4), fleet.point);
		Assert.True(Active(map.fleetTransferCancelBack));
	}

	[Fact]
	public void TheFleetBarDoesNothingWhileThePlanetOrFleetOnATileIsAsked()
	{
		Play play = new Play("StartGame");
		StrategyController map = NewGameWith(play, player => { });
		Point planet = Informations.Instance.GetPlanet(1).point;
		// The third fleet selected, then the first planet, where the first fleet stands.
		play.Do("click fleetHeadButton#2", "wait 1", Click(planet), "wait 1");
		Assert.IsType<StrategyChooseFleetPlaentState>(map.CurrentState);
		play.Do("click fleetHeadButton#3", "wait 1");
		Assert.Equal(planet, map.selectPoint);
		Assert.False(Active(map.fleetActBack));
	}

	[Fact]
	public void ARightClickWhileTheChosenAidFleetAnswersDoesNotCallTheBattleOff()
	{
		Play play = new Play("StartGame");
		Fleet enemy = null;
		StrategyController map = NewGameWith(play, player =>
		{
			enemy = Informations.Instance.GetFaction(3).fleets[1];
			enemy.point = new Point(player.fleets[0].point.x + 1, player.fleets[0].point.y);
			player.fleets[1].point = new Point(enemy.point.x + 1, enemy.point.y);
		});
		Faction player = Informations.Instance.GetFaction(Controller.playFaction);
		Attack(play, 0, enemy.point);
		// The second fleet is the one aid on offer (option 0 is none); it answers, and a right click comes meanwhile.
		play.Do("click selectOption#1", "click okButton");
		KeyUntil(play, () => !Active(map.dialogueCtrl.okButton) && Active(map.dialogueCtrl.talkUI));
		play.Do("rclick", "wait 0.3");
		Assert.False(Active(map.fleetAttackCancelBack));
		KeyUntil(play, () => play.log.Contains("== scene Battle =="));
		Assert.Equal(player.fleets[1], BattleController.attackAidFleet);
	}

	[Fact]
	public void AFleetBesiegingAPlanetCapturesItWhenItsDefenceFalls()
	{
		Play play = new Play("StartGame");
		Planet planet = Informations.Instance.GetPlanet(3);
		StrategyController map = NewGameWith(play, player =>
		{
			// The enemy's fleet gone from its planet, the forts already beaten down, the first fleet standing on it.
			Informations.Instance.GetFaction(3).fleets[0].point = new Point(planet.point.x, planet.point.y + 6);
			planet.forts = new int[5];
			planet.defence = 1;
			player.fleets[0].point = planet.point;
		});
		Faction player = Informations.Instance.GetFaction(Controller.playFaction);
		Fleet fleet = player.fleets[0];
		Assert.Equal(fleet.faction, map.CheckSeige(planet));
		play.Do("click fleetHeadButton#0", "wait 1", "click captureButton", "wait 1", "click captureAssaultButton", "wait 1");
		Settle(play);
		Assert.Equal(Controller.playFaction, planet.faction);
		Assert.Contains(planet.id, player.planets);
		Assert.DoesNotContain(planet.id, Informations.Instance.GetFaction(3).planets);
		Assert.Equal(0, planet.governor);
		Assert.True(fleet.actOver);
		Assert.Equal(1, Informations.Instance.GetFaction(3).active);
	}
	// The month ended through its confirmation.
	static void EndMonth(Play play)
	{
		StrategyController map = Map();
		play.Do("click endMonthButton", "wait 1");
		KeyUntil(play, () => Active(map.dialogueCtrl.okButton));
		play.Do("click okButton", "wait 1");
	}

	// The month ended with the first fleet, worn down, beside the planet where the enemy's fleet stands: the enemy attacks it,
	// and the defender's choice stands open (fight, auto battle or retreat).
	static StrategyController EnemyAttack(Play play)
	{
		Planet planet = Informations.Instance.GetPlanet(3);
		StrategyController map = NewGameWith(play, player =>
		{
			player.fleets[0].point = new Point(planet.point.x - 1, planet.point.y);
			player.fleets[0].units.ForEach(u => u.power = 1);
			// The enemy short of supply: its fleet buys nothing at home and looks for a fight.
			Informations.Instance.GetFaction(3).supply = 0;
		});
		Fleet enemy = Informations.Instance.GetFaction(3).fleets[0];
		Assert.Equal(planet.point, enemy.point);
		EndMonth(play);
		KeyUntil(play, () => map.CurrentState is StrategyEnemyMonthState && Active(map.dialogueCtrl.checkButton) && Active(map.dialogueCtrl.cancelButton));
		Assert.Equal(enemy, BattleController.attackFleet);
		Assert.Equal(Informations.Instance.GetFaction(Controller.playFaction).fleets[0], BattleController.defenceFleet);
		return map;
	}

	[Fact]
	public void AnEnemyAttackOnAPlayerFleetIsAnsweredByAnAutoBattle()
	{
		Play play = new Play("StartGame");
		Planet planet = Informations.Instance.GetPlanet(3);
		StrategyController map = EnemyAttack(play);
		Fleet fleet = Informations.Instance.GetFaction(Controller.playFaction).fleets[0];
		Fleet enemy = Informations.Instance.GetFaction(3).fleets[0];
		play.Do("click checkButton");
		KeyUntil(play, () => Active(map.dialogueCtrl.okButton) && !Active(map.dialogueCtrl.checkButton));
		play.Do("click okButton");
		Settle(play);
		Assert.Equal(2, Controller.month);
		// Destroyed (three months away), one month already counted down.
		Assert.Equal(2, fleet.lost);
		Assert.Equal(new Point(-1, -1), fleet.point);
		Assert.Equal(new Point(planet.point.x - 1, planet.point.y), enemy.point);
	}

	[Fact]
	public void AnEnemyAttackOnAPlayerFleetIsFoughtInTheBattleScene()
	{
		Play play = new Play("StartGame");
		EnemyAttack(play);
		Fleet fleet = Informations.Instance.GetFaction(Controller.playFaction).fleets[0];
		Fleet enemy = Informations.Instance.GetFaction(3).fleets[0];
		// The Battle scene, to the player's first turn: the enemy the attacker, the player's fleet the defender, off any planet.
		play.Do("click okButton");
		KeyUntil(play, () => GameObject.Find("Board")?.GetComponent<BattleController>().CurrentState is BattlePlayerTurnState);
		BattleController board = GameObject.Find("Board").GetComponent<BattleController>();
		Assert.Equal(enemy, BattleController.attackFleet);
		Assert.Equal(fleet, BattleController.defenceFleet);
		Assert.Equal(0, BattleController.planetId);
		Assert.Equal(fleet.units, board.playerTroops.Select(t => t.unit));
		Assert.Equal(enemy.units, board.enemyTroops.Select(t => t.unit));
		Assert.DoesNotContain(play.log, l => l.Contains("Exception"));
	}

	[Fact]
	public void AnEnemyAttackOnAPlayerFleetIsAnsweredByARetreat()
	{
		Play play = new Play("StartGame");
		StrategyController map = EnemyAttack(play);
		Faction player = Informations.Instance.GetFaction(Controller.playFaction);
		Fleet fleet = player.fleets[0];
		Fleet enemy = Informations.Instance.GetFaction(3).fleets[0];
		Point point = fleet.point;
		int power = enemy.TotalPower;
		int prestige = player.prestige;
		play.Do("click cancelButton");
		KeyUntil(play, () => Active(map.dialogueCtrl.okButton) && Active(map.dialogueCtrl.cancelButton));
		play.Do("click okButton");
		Settle(play);
		Assert.Equal(2, Controller.month);
		// No battle: the fleet is given up as lost (three months away, one counted down), the enemy unharmed takes its cell.
		Assert.Equal(2, fleet.lost);
		Assert.Equal(point, fleet.deadPoint);
		Assert.Equal(new Point(-1, -1), fleet.point);
		Assert.Equal(point, enemy.point);
		Assert.Equal(power, enemy.TotalPower);
		Assert.True(player.prestige < prestige);
		Assert.DoesNotContain(play.log, l => l.Contains("Exception"));
	}
	[Fact]
	public void AStrongEnemyFleetMarchesOnTheNearestPlayerFleetAndAttacksIt()
	{
		Play play = new Play("StartGame");
		Planet planet = Informations.Instance.GetPlanet(3);
		Fleet enemy = null;
		StrategyController map = NewGameWith(play, player =>
		{
			// The enemy's fleet at home, past 5000 power and short of supply to recruit; the second fleet five cells away.
			enemy = Informations.Instance.GetFaction(3).fleets[0];
			enemy.units.Add(new Unit(5, 0, enemy, false));
			enemy.units.Add(new Unit(5, 0, enemy, false));
			Informations.Instance.GetFaction(3).supply = 0;
			player.fleets[1].point = new Point(planet.point.x - 5, planet.point.y);
		});
		Fleet fleet = Informations.Instance.GetFaction(Controller.playFaction).fleets[1];
		Assert.Equal(planet.point, enemy.point);
		Assert.True(enemy.TotalPower >= 5000);
		EndMonth(play);
		KeyUntil(play, () => map.CurrentState is StrategyEnemyMonthState && Active(map.dialogueCtrl.checkButton) && Active(map.dialogueCtrl.cancelButton));
		Assert.Equal(enemy, BattleController.attackFleet);
		Assert.Equal(fleet, BattleController.defenceFleet);
		Assert.NotEqual(planet.point, enemy.point);
		Assert.True(enemy.point.Distance(fleet.point) < 5);
	}
	// Every faction but the player's and faction 3 already fallen, as a late campaign would hold them.
	static void LastRival(Faction player)
	{
		for (int i = 1; i < Informations.factionNum; i++)
		{
			Faction f = Informations.Instance.GetFaction(i);
			if (f.active == 1 && i != player.id && i != 3) f.active = 2;
		}
	}

	[Fact]
	public void TheCampaignIsWonWhenTheLastRivalFalls()
	{
		Play play = new Play("StartGame");
		Planet planet = Informations.Instance.GetPlanet(3);
		Faction rival = Informations.Instance.GetFaction(3);
		StrategyController map = NewGameWith(play, player =>
		{
			LastRival(player);
			// The rival keeps one planet, defenceless, without fleets; the first fleet stands on it.
			Informations.Instance.GetPlanet(4).faction = 0;
			rival.planets.Remove(4);
			rival.fleets.ForEach(f => f.lost = 3);
			planet.forts = new int[5];
			planet.defence = 1;
			player.fleets[0].point = planet.point;
		});
		play.Do("click fleetHeadButton#0", "wait 1", "click captureButton", "wait 1", "click captureAssaultButton", "wait 1");
		Settle(play);
		Assert.Equal(2, rival.active);
		EndMonth(play);
		KeyUntil(play, () => play.log.LastIndexOf("== scene StartGame ==") > play.log.IndexOf("== scene Strategy =="));
		Assert.True(map == null);
		Assert.Contains("music: 18Win", play.log);
	}

	[Fact]
	public void ThePlayerFallsWithTheLastPlanetAndGoesBackToTheTitle()
	{
		Play play = new Play("StartGame");
		Planet home = Informations.Instance.GetPlanet(1);
		Faction rival = Informations.Instance.GetFaction(3);
		StrategyController map = NewGameWith(play, player =>
		{
			LastRival(player);
			// One planet left, defenceless, with the rival's fleet on it; the player's first fleet away.
			Informations.Instance.GetPlanet(2).faction = 0;
			player.planets.Remove(2);
			player.fleets[0].lost = 3;
			home.forts = new int[5];
			home.defence = 1;
			rival.fleets[0].point = home.point;
			rival.supply = 0;
		});
		Faction player = Informations.Instance.GetFaction(Controller.playFaction);
		EndMonth(play);
		KeyUntil(play, () => play.log.LastIndexOf("== scene StartGame ==") > play.log.IndexOf("== scene Strategy =="));
		Assert.Equal(2, player.active);
		Assert.Equal(3, home.faction);
		Assert.Contains("music: 19Fail", play.log);
	}
	[Fact]
	public void AResearchedDesignJoinsTheBuildListAndUnlocksItsGalleryEntry()
	{
		Play play = new Play("StartGame");
		int paper = 0;
		StrategyController map = NewGameWith(play, player =>
		{
			// A policy with a unit design in its last month of study, as a saved campaign would hold it.
			int k = Enumerable.Range(0, 30).First(j => Informations.Instance.GetPolicy(player.policyId, j + 1).unitPaper > 0
				&& !Controller.unitCollections[Informations.Instance.GetPolicy(player.policyId, j + 1).unitPaper - 1]);
			paper = Informations.Instance.GetPolicy(player.policyId, k + 1).unitPaper;
			player.policyStatus[k].learned = 1;
			player.policyStatus[k].learningTime = 1;
		});
		Faction player = Informations.Instance.GetFaction(Controller.playFaction);
		Assert.False(Controller.unitCollections[paper - 1]);
		EndMonth(play);
		Settle(play);
		Assert.Contains(paper, player.buildableUnits);
		Assert.True(Controller.unitCollections[paper - 1]);
		// The gallery's record is the config file: a new start of the program reads it back.
		new Play("StartGame", play.data).Do("wait 6");
		Assert.True(Controller.unitCollections[paper - 1]);
	}
	[Fact]
	public void TheFirstMonthOfAYearOpensTheStrategyMeeting()
	{
		Play play = new Play("StartGame").Do(newGame);
		StrategyController map = Settle(play);
		// The campaign in the year's last month, its mission settled.
		Controller.month = 12;
		Informations.Instance.strategyMission = null;
		EndMonth(play);
		Settle(play);
		Assert.Equal(13, Controller.month);
		Assert.NotNull(Informations.Instance.strategyMission);
		Assert.Equal(25, Informations.Instance.strategyMission.monthLimit);
	}
	[Fact]
	public void TheMonthsEndAsksAboutTheOnlyPolicyLeftWhenItIsAffordable()
	{
		Play play = new Play("StartGame");
		StrategyController map = NewGameWith(play, player =>
		{
			// Every policy learned but the last.
			for (int j = 0; j < 29; j++) player.policyStatus[j].learned = 2;
		});
		Faction player = Informations.Instance.GetFaction(Controller.playFaction);
		// Every fleet done for the month.
		for (int i = 0; i < player.fleets.Count; i++)
		{
			play.Do("click fleetHeadButton#" + i, "wait 1", "click restButton", "wait 1");
		}
		play.Do("rclick", "wait 1");
		Assert.All(player.fleets, f => Assert.True(f.actOver));
		Assert.IsType<StrategyMainState>(map.CurrentState);
		Assert.Equal(new[] { 30 }, player.GetAblePolicy());
		Assert.True(player.gold >= player.GetPolicyNeedGold(30));
		play.Do("click endMonthButton", "wait 1");
		Assert.IsType<StrategyEndMonthCheckState>(map.CurrentState);
		// The counsellor's question: end the month, or go to the policies.
		KeyUntil(play, () => Active(map.dialogueCtrl.okButton) && Active(map.dialogueCtrl.cancelButton));
		play.Do("click cancelButton", "wait 1");
		Assert.IsType<StrategyPolicyState>(map.CurrentState);
	}

	[Fact]
	public void TwoFleetCommandersWithThePrestigeTalentShowTheirSumInTheTopBar()
	{
		Play play = new Play("StartGame");
		StrategyController map = NewGameWith(play, player =>
		{
			foreach (Fleet fleet in player.fleets.Take(2)) Informations.Instance.GetCommander(fleet.commander).talent = 1;
		});
		Assert.False(string.IsNullOrEmpty(map.upUICtrl.histroyTime.text));
		play.Do("click prestigeCount", "wait 1");
		TipData row = map.upUICtrl.prestigeCount.GetComponentsInChildren<TipData>()
			.Single(t => t.title.text == "T" + Informations.Instance.GetCommanderTalent(1).name);
		Assert.Equal("+ 2", row.count.text);
	}
}
