/*
 * Plays the Strategy map's screens from a new game, mostly through the same text commands that
 * clicks and keys become. Results are read off the factions, planets and controllers, and some
 * tests call faction, planet and mission methods directly. Ready is the usual start: NewGame
 * passes the title and story, Ready declines the tutorial, keys through the first yearly meeting
 * and takes the left adviser's mission, leaving the main map at 5000 gold. Placed and Capture
 * build on Ready by editing a campaign and saving and loading it, so the map is rebuilt from the
 * edits. ReenterMap and JudgeStep enter the map again so that it runs the checks a month's start
 * runs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The Strategy scene's screens: planets, governors, personnel, policy, diplomacy, missions, dialogues,
/// level-ups, prisoners, save and load, story events; each from a new game through the host's commands.
/// </summary>
public class StrategyScreenTests
{
	static Faction Player()
	{
		// The faction is read on each call, so it follows whatever Informations holds after a load
		// or a new Play.
		return Informations.Instance.GetFaction(Controller.playFaction);
	}

	// The planet that the planet screen shows.
	static Planet Shown()
	{
		// The name text on the planet screen is matched against "T" plus each owned planet's name;
		// First throws if none of the player's planets is shown.
		return Informations.Instance.GetPlanet(Player().planets.First(id => StrategyTests.Map().planetMCtrl.planetName.text == "T" + Informations.Instance.GetPlanet(id).name));
	}

	[Fact]
	public void APlanetTradesAndBuildsAFortForItsGold()
	{
		Play play = Ready().Do("click manageButton", "wait 1");
		Planet planet = Shown();
		// The trade spends GetTradeCost from the starting 5000 gold and then disables the trade
		// button for the rest of the month.
		play.Do("click tradeButton", "wait 3", "click okButton", "wait 2");
		Assert.True(planet.tradeActOver);
		Assert.Equal(5000 - planet.GetTradeCost(), Player().gold);
		Assert.False(StrategyTests.Map().planetMCtrl.tradeButton.enabled);
		int fortCost = Player().GetFortCost(Player().buildableForts[0]);
		// fortButtons[4] is the fifth fort slot. buildButton[0] builds the first buildable fort
		// type, and its cost comes off on top of the trade.
		play.Do("click fortButtons[4]", "wait 1", "click buildButton[0]", "wait 1");
		Assert.Equal(Player().buildableForts[0], planet.forts[4]);
		Assert.Equal(5000 - planet.GetTradeCost() - fortCost, Player().gold);
	}

	[Fact]
	public void TwoFleetCommandersWithTheTradeTalentShowTheirSumOnThePlanetScreen()
	{
		Play play = Ready();
		// Commanders of the first two fleets are given talent 4. The trade breakdown row the test
		// finds by its title T99 must then show their total, + 4.
		foreach (Fleet fleet in Player().fleets.Take(2)) Informations.Instance.GetCommander(fleet.commander).talent = 4;
		play.Do("click manageButton", "wait 1");
		PlanetManageController screen = StrategyTests.Map().planetMCtrl;
		// The industry text is the planet's industry number with nothing added.
		Assert.Equal(Shown().industry.ToString(), screen.industryCount.text);
		play.Do("click tradeChange", "wait 1");
		TipData row = screen.tradeChange.GetComponentsInChildren<TipData>().Single(t => t.title.text == "T99");
		Assert.Equal("+ 4", row.count.text);
	}

	[Fact]
	public void APlanetWithoutTheGoldRefusesAndAnActionRaisesNextMonthsGrowth()
	{
		Ready();
		Planet planet = Informations.Instance.GetPlanet(Player().planets[0]);
		int growth = planet.GetTradeChange();
		// One gold short of the trade cost, all four acts are refused: the gold stays put, no act
		// flag is set, and next month's trade growth is unchanged.
		Player().gold = planet.GetTradeCost() - 1;
		planet.TradeAct();
		planet.IndustryAct();
		planet.LoyaltyAct();
		planet.DefenceAct();
		Assert.Equal(planet.GetTradeCost() - 1, Player().gold);
		Assert.False(planet.tradeActOver || planet.industryActOver || planet.discontentActOver || planet.defenceActOver);
		Assert.Equal(growth, planet.GetTradeChange());
		// With exactly the cost, the trade goes through: the gold falls to 0 and GetTradeChange
		// rises above what it was before.
		Player().gold = planet.GetTradeCost();
		planet.TradeAct();
		Assert.Equal(0, Player().gold);
		Assert.True(planet.GetTradeChange() > growth);
	}

	[Fact]
	public void AnAppointedGovernorServesTheSamePlanetUntilDismissed()
	{
		Play play = Ready().Do("click manageButton", "wait 1");
		Planet planet = Shown();
		// Backing out of the governor list must return to the same planet's screen, not to another
		// one.
		play.Do("click planetMCtrl/noGovUI/appointButton", "wait 1", "click selectGovCtrl/backButton", "wait 1");
		Assert.Same(planet, Shown());
		play.Do("click planetMCtrl/noGovUI/appointButton", "wait 1", "click governorButton#0", "wait 1", "click selectGovCtrl/appointButton", "wait 3",
			"click okButton", "wait 3", "key", "wait 2");
		// The appointment is passed by OK and a key. The governor is one of the player's fleet
		// commanders.
		int governor = planet.governor;
		Assert.Contains(Player().fleets, f => f.commander == governor);
		Assert.Same(planet, Shown());
		// Replacing picks the second candidate, so the governor changes to someone else and does
		// not drop to 0.
		play.Do("click planetMCtrl/govUI/replaceButton", "wait 1", "click governorButton#1", "wait 1", "click selectGovCtrl/appointButton", "wait 3",
			"click okButton", "wait 3", "key", "wait 2");
		Assert.NotEqual(governor, planet.governor);
		Assert.NotEqual(0, planet.governor);
		// Displacing leaves governor 0, which these tests read as no governor.
		play.Do("click planetMCtrl/govUI/displaceButton", "wait 3", "click okButton", "wait 2");
		Assert.Equal(0, planet.governor);
	}

	// A commander neither the leader, the chief of staff nor the counsellor: the one personnel may appoint or banish.
	static int Free()
	{
		// The first fleet commander who holds none of the three posts; First throws if every
		// commander holds one.
		return Player().fleets.Select(f => f.commander).First(c => c != Player().leader && c != Player().GetChiefStaff() && c != Player().GetCounsellor());
	}

	[Fact]
	public void AnEnemyFillsEachVacantPlanetWithItsOwnIdleCommander()
	{
		Ready();
		Faction enemy = Informations.Instance.GetFaction(4);
		// Faction 4 starts with no governors. FillGovernor must give each planet one of its
		// fleets' commanders; both lists are sorted, so the order of assignment does not matter
		// and the counts must match.
		Assert.All(enemy.planets, id => Assert.Equal(0, Informations.Instance.GetPlanet(id).governor));
		enemy.FillGovernor();
		int[] governors = enemy.planets.Select(id => Informations.Instance.GetPlanet(id).governor).ToArray();
		Assert.Equal(enemy.fleets.Select(f => f.commander).OrderBy(c => c), governors.OrderBy(c => c));
	}

	[Fact]
	public void PersonnelNamesAMarshalAndBanishesACommanderFromHisPlanet()
	{
		Play play = Ready().Do("click manageButton", "wait 1");
		Planet planet = Shown();
		// The chief of staff is first made governor of the shown planet, so that banishing him can
		// be seen to empty that planet.
		int banished = Player().GetChiefStaff();
		play.Do("click planetMCtrl/noGovUI/appointButton", "wait 1");
		// The candidate's button is found by its GovernorButton candidate, not by a fixed
		// position.
		play.Do("click governorButton#" + StrategyTests.Map().selectGovCtrl.govButtons.FindIndex(b => b.GetComponent<GovernorButton>().candidate == banished),
			"wait 1", "click selectGovCtrl/appointButton", "wait 3", "click okButton", "wait 3", "key", "wait 2", "rclick", "wait 1",
			"click personnelButton", "wait 1");
		// Free is read after the appointment, so it skips the leader and both advisers.
		int marshal = Free();
		// The personnel list is indexed as the player's fleets are, so a fleet's index picks that
		// fleet's commander.
		play.Do("click commanderList/personnelButton#" + Player().fleets.FindIndex(f => f.commander == marshal), "wait 1", "click marshalButton", "wait 3",
			"click okButton", "wait 3", "key", "wait 2");
		// Naming a marshal makes that commander chief of staff and leaves the map in its main
		// state with the dialogue mask hidden.
		Assert.Equal(marshal, Player().GetChiefStaff());
		Assert.IsType<StrategyMainState>(StrategyTests.Map().CurrentState);
		Assert.False(StrategyTests.Map().dialogueCtrl.mask.activeSelf);
		play.Do("click personnelButton", "wait 1", "click commanderList/personnelButton#" + Player().fleets.FindIndex(f => f.commander == banished),
			"wait 1", "click banishButton", "wait 3", "click okButton", "wait 3", "key", "wait 2");
		// Banishing removes the commander's fleet, puts him on RougeList and frees the planet he
		// governed.
		Assert.DoesNotContain(Player().fleets, f => f.commander == banished);
		Assert.Contains(banished, Informations.Instance.RougeList);
		Assert.Equal(0, planet.governor);
	}

	[Fact]
	public void ASaveInSlotThreeIsLoadedBackAndSlotZeroIsRefused()
	{
		Play play = Ready().Do("click systemButton", "wait 1", "click saveButton", "wait 1",
			"click saveLoadCtrl/slots[0]/selectButton", "click saveLoadButton", "wait 1",
			"click saveLoadCtrl/slots[3]/selectButton", "click saveLoadButton", "wait 1", "rclick", "wait 1");
		// Slot 0 is refused, so no file is written for it; slot 3 writes savedata3.cg into this
		// Play's data folder.
		Assert.False(System.IO.File.Exists(System.IO.Path.Combine(play.data, "savedata0.cg")));
		Assert.True(System.IO.File.Exists(System.IO.Path.Combine(play.data, "savedata3.cg")));
		// After the save, a trade and a banishment change the gold and the fleet count, so the
		// load can be seen to undo both.
		int fleets = Player().fleets.Count;
		play.Do("click manageButton", "wait 1", "click tradeButton", "wait 3", "click okButton", "wait 2", "rclick", "wait 1",
			"click personnelButton", "wait 1", "click commanderList/personnelButton#" + Player().fleets.FindIndex(f => f.commander == Free()), "wait 1",
			"click banishButton", "wait 3", "click okButton", "wait 3", "key", "wait 2");
		Assert.NotEqual(5000, Player().gold);
		Assert.Equal(fleets - 1, Player().fleets.Count);
		play.Do("click systemButton", "wait 1", "click loadButton", "wait 1", "click saveLoadCtrl/slots[3]/selectButton", "click saveLoadButton", "wait 4");
		// Loading reloads the Strategy scene, so its log line appears again after the first one.
		Assert.Contains("== scene Strategy ==", play.log.Skip(play.log.IndexOf("== scene Strategy ==") + 1));
		Assert.Equal(5000, Player().gold);
		Assert.Equal(fleets, Player().fleets.Count);
		// The trade flags come back cleared, as they were when the save was made.
		Assert.All(Player().planets, id => Assert.False(Informations.Instance.GetPlanet(id).tradeActOver));
		Assert.IsType<StrategyMainState>(StrategyTests.Map().CurrentState);
	}

	[Fact]
	public void APolicyIsResearchedForItsGoldAndALockedOrDearOneIsRefused()
	{
		Play play = Ready().Do("click policyButton", "wait 1", "click PolicyButton#4", "wait 1");
		PolicyUIController policy = StrategyTests.Map().policyCtrl;
		// Policy 4's button leaves the act button disabled.
		Assert.False(policy.actButton.enabled);
		int gold = Player().gold;
		// PolicyButton#0 is priced by GetPolicyNeedGold(1) and fills policyStatus[0]; with one
		// gold short, the act button stays disabled.
		Player().gold = Player().GetPolicyNeedGold(1) - 1;
		play.Do("click PolicyButton#0", "wait 1");
		Assert.False(policy.actButton.enabled);
		Player().gold = gold;
		play.Do("click PolicyButton#1", "wait 1", "click PolicyButton#0", "wait 1", "click policyCtrl/actButton", "wait 1");
		// Research sets learned to 1, takes its month count from GetPolicyNeedMonth(1) and spends
		// the policy's gold.
		Assert.Equal(1, Player().policyStatus[0].learned);
		Assert.Equal(Player().GetPolicyNeedMonth(1), Player().policyStatus[0].learningTime);
		Assert.Equal(gold - Player().GetPolicyNeedGold(1), Player().gold);
		play.Do("click PolicyButton#1", "wait 1");
		Assert.False(policy.actButton.enabled);
		// A right click closes the policy screen and returns to the main state.
		play.Do("rclick", "wait 1");
		Assert.IsType<StrategyMainState>(StrategyTests.Map().CurrentState);
	}

	[Fact]
	public void ALearnedPolicyLowersTheFortCostThatReadsIt()
	{
		Ready();
		int cost = Player().GetFortCost(1);
		Player().policyStatus[4].learned = 2;
		// With level 2 learned on policyStatus[4], the fort cost is cut to 80 per cent and
		// truncated: a cost of 1005 would become (int)804.0 = 804.
		Assert.Equal((int)(cost * 0.8), Player().GetFortCost(1));
	}

	[Fact]
	public void DiplomacyOffersGoldToANeutralMakesPeaceWithAnEnemyAndDeclaresWar()
	{
		Play play = Ready().Do("click diplomacyButton", "wait 1");
		DiplomacyController diplomacy = StrategyTests.Map().diplomacyCtrl;
		int relation = Player().relationTable[4];
		int offer = Player().GetOfferGold();
		// Option 0 to neutral faction 4 pays GetOfferGold, raises the relation and uses up this
		// month's diplomacy with faction 4, which disables the act button.
		play.Do("click factionIcon#" + diplomacy.flagButtons.FindIndex(b => b.GetComponent<FactionIcon>().id == 4), "wait 1",
			"click selectOption#0", "wait 1", "click diplomacyCtrl/actButton", "wait 3", "key", "wait 3", "key", "wait 3");
		Assert.Equal(5000 - offer, Player().gold);
		Assert.True(Player().relationTable[4] > relation);
		Assert.True(Player().diplomacyOver[4]);
		Assert.False(diplomacy.actButton.enabled);
		// Option 0 to enemy faction 3 asks for an extra OK; it ends the war and starts a peace
		// count.
		play.Do("click factionIcon#" + diplomacy.flagButtons.FindIndex(b => b.GetComponent<FactionIcon>().id == 3), "wait 1",
			"click selectOption#0", "wait 1", "click diplomacyCtrl/actButton", "wait 3", "click okButton", "wait 3", "key", "wait 3", "key", "wait 3");
		Assert.DoesNotContain(3, Player().enemies);
		Assert.True(Player().peaceTime[3] > 0);
		// Option 5 to faction 5 also asks for an OK, and it adds faction 5 to the enemies.
		play.Do("click factionIcon#" + diplomacy.flagButtons.FindIndex(b => b.GetComponent<FactionIcon>().id == 5), "wait 1",
			"click selectOption#5", "wait 1", "click diplomacyCtrl/actButton", "wait 3", "click okButton", "wait 3", "key", "wait 3", "key", "wait 3");
		Assert.Contains(5, Player().enemies);
	}

	// A faction's flag on the diplomacy map, its option, the action, and the talk that follows.
	static Play Act(Play play, int faction, int option)
	{
		// The flag is found by its FactionIcon id rather than assumed from the faction number. The
		// talk is passed by keys alone, so Act suits only actions that ask for no OK.
		int flag = StrategyTests.Map().diplomacyCtrl.flagButtons.FindIndex(b => b.GetComponent<FactionIcon>().id == faction);
		return play.Do("click factionIcon#" + flag, "wait 1", "click selectOption#" + option, "wait 1", "click diplomacyCtrl/actButton", "wait 3",
			"key", "wait 3", "key", "wait 3");
	}

	[Fact]
	public void DiplomacyMakesAnAllianceBreaksOneAndReleasesAVassal()
	{
		Play play = Ready();
		// Relation 120 lets faction 6 take option 2, an alliance. Faction 7 is made a vassal on
		// both sides by hand so that option 6 can release it.
		Player().relationTable[6] = 120;
		Player().vassals.Add(7);
		Informations.Instance.GetFaction(7).suzerain = Controller.playFaction;
		play.Do("click diplomacyButton", "wait 1");
		Act(play, 6, 2);
		Assert.Contains(6, Player().allies);
		Assert.Contains(Controller.playFaction, Informations.Instance.GetFaction(6).allies);
		// Option 6 to ally 15 ends the alliance on both sides; the same option to vassal 7
		// releases it and clears its suzerain.
		Act(play, 15, 6);
		Assert.DoesNotContain(15, Player().allies);
		Assert.DoesNotContain(Controller.playFaction, Informations.Instance.GetFaction(15).allies);
		Act(play, 7, 6);
		Assert.DoesNotContain(7, Player().vassals);
		Assert.NotEqual(Controller.playFaction, Informations.Instance.GetFaction(7).suzerain);
	}

	[Fact]
	public void AnotherFlagClickedWhileChoosingAVassalsPlanetShowsThatFaction()
	{
		Play play = Ready();
		Player().vassals.Add(7);
		Informations.Instance.GetFaction(7).suzerain = Controller.playFaction;
		play.Do("click diplomacyButton", "wait 1");
		DiplomacyController diplomacy = StrategyTests.Map().diplomacyCtrl;
		// Option 4 on vassal 7 opens the planet chooser. Clicking faction 4's flag must close the
		// chooser and retarget the screen to faction 4.
		play.Do("click factionIcon#" + diplomacy.flagButtons.FindIndex(b => b.GetComponent<FactionIcon>().id == 7), "wait 1", "click selectOption#4", "wait 1");
		Assert.True(diplomacy.choosePlanetBack.activeSelf);
		play.Do("click factionIcon#" + diplomacy.flagButtons.FindIndex(b => b.GetComponent<FactionIcon>().id == 4), "wait 1");
		Assert.False(diplomacy.choosePlanetBack.activeSelf);
		Assert.Equal(4, diplomacy.target);
		Assert.Equal("T" + Informations.Instance.GetFaction(4).name, diplomacy.factionName.text);
	}

	[Fact]
	public void DiplomacyOutcomesFollowPrestigeRelationAndStrength()
	{
		Ready();
		Faction player = Player();
		Faction neutral = Informations.Instance.GetFaction(4);
		player.prestige = 100;
		// Asking gold: a neutral gives at prestige/10 + relation 150, an ally at 120, none without 1000 gold.
		player.relationTable[4] = 139;
		// With prestige 100, relation 139 gives 10 + 139 = 149, below 150, so the check returns 2;
		// relation 140 reaches 150 and returns 0.
		Assert.Equal(2, player.CheckAskGold(4));
		player.relationTable[4] = 140;
		Assert.Equal(0, player.CheckAskGold(4));
		player.relationTable[15] = 110;
		// Ally 15 at relation 110 gives 10 + 110 = 120, which is enough for an ally.
		Assert.Equal(0, player.CheckAskGold(15));
		neutral.gold = 999;
		// At 999 gold the neutral answers 1, which differs from the 2 that a low relation gives.
		Assert.Equal(1, player.CheckAskGold(4));
		// An alliance: refused below 120, accepted at it; both sides then count each other as allies.
		player.relationTable[4] = 109;
		// Relation 109 gives 10 + 109 = 119, refused with 2; relation 110 gives 120, accepted with
		// 0.
		Assert.Equal(2, player.CheckAlliance(4));
		player.relationTable[4] = 110;
		Assert.Equal(0, player.CheckAlliance(4));
		player.Alliance(4);
		// The alliance puts the player's faction, 2, into the neutral's allies as well.
		Assert.Contains(2, neutral.allies);
		// War on an ally ends the alliance on both sides.
		player.DeclareWar(15);
		// Faction 15 starts as an ally, as the ask-gold check above treats it.
		Assert.DoesNotContain(15, player.allies);
		Assert.DoesNotContain(2, Informations.Instance.GetFaction(15).allies);
		Assert.Contains(15, player.enemies);
	}

	// The main map entered again (through the policy screen and back), as each month's start enters it.
	static Play ReenterMap(Play play)
	{
		return play.Do("click policyButton", "wait 1", "rclick", "wait 2");
	}

	// The talk of a meeting or an outcome, a key a line, until the two advisers' missions are offered.
	static Play TalkUntilAdvice(Play play)
	{
		// The loop is capped at 40 keys, so a talk that never reaches the advice ends the loop and
		// leaves the caller's asserts to fail.
		for (int i = 0; i < 40 && !StrategyTests.Map().adviseCtrl.leftUI.gameObject.activeInHierarchy; i++)
		{
			play.Do("key", "wait 1");
		}
		return play;
	}

	[Fact]
	public void TheYearlyMeetingRewardsAMetMissionPunishesAFailedOneAndOffersTheNext()
	{
		Play play = Ready();
		Mission chosen = Informations.Instance.strategyMission;
		Assert.NotNull(chosen);
		// Ready took a mission with month limit 13, a year on from month 1.
		Assert.Equal(13, chosen.monthLimit);
		Assert.Equal("T" + chosen.missionName, StrategyTests.Map().missionCtrl.strategyMissionName.text);
		// A year on (as the month's start leaves it): a gold goal that is met.
		Informations.Instance.strategyMission = new Mission { type = 1, missionName = chosen.missionName, target = 12, targetCount = 1000, monthLimit = 13,
			successType = 1, successCount = 700, failType = 1, failCount = -300 };
		// Month 13 with skipMeeting cleared makes the re-entered map hold the yearly meeting and
		// judge the mission.
		Controller.month = 13;
		Informations.Instance.skipMeeting = false;
		TalkUntilAdvice(ReenterMap(play));
		Assert.IsType<StrategyMissionShortCheckState>(StrategyTests.Map().CurrentState);
		// The goal of 1000 is met at 5000 gold, so the success reward of 700 gives 5700.
		Assert.Equal(5700, Player().gold);
		play.Do("wait 1", "click rightButton", "wait 3", "key", "wait 2", "click strategyOKButton", "wait 2");
		// Taking the right adviser's mission sets the next limit to 25, twelve months on.
		Assert.Equal(25, Informations.Instance.strategyMission.monthLimit);
		// A goal of 100000 cannot be met at 5700 gold, so the fail count of -300 leaves 5400.
		Informations.Instance.strategyMission = new Mission { type = 1, missionName = chosen.missionName, target = 12, targetCount = 100000, monthLimit = 25,
			successType = 1, successCount = 700, failType = 1, failCount = -300 };
		Controller.month = 25;
		Informations.Instance.skipMeeting = false;
		TalkUntilAdvice(ReenterMap(play));
		Assert.Equal(5400, Player().gold);
	}

	[Fact]
	public void TheYearlyMeetingAfterTheLastFleetsRetreatOffersTheNextMissions()
	{
		Play play = Ready();
		Fleet last = Player().fleets[0];
		// Every other fleet is marked lost 3, the same value the campaign battle's retreat leaves.
		foreach (Fleet fleet in Player().fleets.Where(f => f != last)) fleet.lost = 3;
		// The last fleet's retreat from an attack on faction 3's planet, as the Battle scene reports it.
		Informations.Instance.battleReport = new BattleReport { attackFleet = last, planetId = Informations.Instance.GetFaction(3).planets[0], result = 2 };
		// The report is set before the map is entered again, so the month's start handles the
		// retreat first and then the meeting.
		Controller.month = 13;
		Informations.Instance.skipMeeting = false;
		TalkUntilAdvice(ReenterMap(play));
		// The last fleet is lost too, yet the meeting still reaches the advisers' offer.
		Assert.Equal(3, last.lost);
		Assert.True(StrategyTests.Map().adviseCtrl.leftUI.gameObject.activeInHierarchy);
	}

	[Fact]
	public void TheYearsMissionOpensFromItsButtonWithItsTextsAndOKGoesBackToTheMap()
	{
		// The strategy button opens the mission in its short UI state; its OK returns to the main
		// state and hides the panel.
		Play play = Ready().Do("click strategyButton", "wait 2");
		StrategyMissionController mission = StrategyTests.Map().missionCtrl;
		Assert.IsType<StrategyMissionShortUIState>(StrategyTests.Map().CurrentState);
		Assert.True(StrategyTests.Active(mission.strategyOKButton));
		Assert.Equal("T" + Informations.Instance.strategyMission.missionName, mission.strategyUIName.text);
		play.Do("click strategyOKButton", "wait 2");
		Assert.IsType<StrategyMainState>(StrategyTests.Map().CurrentState);
		Assert.False(mission.strategyUI.gameObject.activeSelf);
	}

	[Fact]
	public void AMissionOnAPlanetNoLongerOwnedShowsRedAndGoalsAreCheckedByTarget()
	{
		Play play = Ready();
		// Target 18 checks that the player owns the planet numbered by targetCount. Planet 3 is
		// not the player's at the start, so the name turns red and the check fails until
		// targetCount is one of the player's planets.
		Informations.Instance.strategyMission = new Mission { type = 1, missionName = 2099, target = 18, targetCount = 3, targetCount2 = 100, monthLimit = 13 };
		ReenterMap(play);
		Assert.Equal((Color)new Color32(242, 51, 34, 255), StrategyTests.Map().missionCtrl.strategyMissionName.color);
		Assert.False(Informations.Instance.strategyMission.CheckSuccess());
		Informations.Instance.strategyMission.targetCount = Player().planets[0];
		Assert.True(Informations.Instance.strategyMission.CheckSuccess());
		// Target 12 compares the player's gold with targetCount: exactly the gold passes, and one
		// more fails.
		Assert.False(new Mission { target = 12, targetCount = Player().gold + 1 }.CheckSuccess());
		Assert.True(new Mission { target = 12, targetCount = Player().gold }.CheckSuccess());
		// Target 2 compares strategyMissionCurrentCount with targetCount, so the check passes only
		// once that count reaches 1.
		Assert.False(new Mission { target = 2, targetCount = 1 }.CheckSuccess());
		Informations.Instance.strategyMissionCurrentCount = 1;
		Assert.True(new Mission { target = 2, targetCount = 1 }.CheckSuccess());
	}

	// A key a line until the state is reached.
	static Play TalkUntil<T>(Play play)
	{
		// Up to 40 keys; the helper returns whichever state it ends in, and the callers' asserts
		// catch a miss.
		for (int i = 0; i < 40 && !(StrategyTests.Map().CurrentState is T); i++)
		{
			play.Do("key", "wait 1");
		}
		return play;
	}

	// The month's start (as it leaves the flags) and the map entered again: the tutorial step is judged.
	static Play JudgeStep(Play play)
	{
		Informations.Instance.skipTeaching = false;
		ReenterMap(play);
		// The history screen's OK closes the judgment before the map goes on.
		return TalkUntil<StrategyMissionHistoryUIState>(play).Do("wait 1", "click historyOKButton", "wait 2");
	}

	[Fact]
	public void TheTutorialsFourStepsAreRewardedOrPunishedInTurn()
	{
		// OK accepts the tutorial, and the first history screen sets step 1 with a month limit of
		// 2.
		Play play = NewGame().Do("click okButton", "wait 2");
		TalkUntil<StrategyMissionHistoryUIState>(play).Do("wait 1", "click historyOKButton", "wait 2");
		Assert.Equal(1, Controller.teachStep);
		Assert.Equal(2, Informations.Instance.teachStepTime);
		Assert.IsType<StrategyMainState>(StrategyTests.Map().CurrentState);
		// Step 1 met (a recruit sets it): 1000 gold, then step 2.
		Informations.Instance.teachStepSuccess = true;
		JudgeStep(play);
		Assert.Equal(6000, Player().gold);
		Assert.Equal(2, Controller.teachStep);
		// Step 2: a trade action on a planet meets it.
		play.Do("click manageButton", "wait 1", "click tradeButton", "wait 3", "click okButton", "wait 2", "rclick", "wait 1");
		// The trade act itself sets teachStepSuccess, which step 2's judgment then reads.
		Assert.True(Informations.Instance.teachStepSuccess);
		int supply = Player().supply;
		JudgeStep(play);
		Assert.Equal(supply + 1000, Player().supply);
		Assert.Equal(3, Controller.teachStep);
		// Step 3's limit is five months after the current month.
		Assert.Equal(Controller.month + 5, Informations.Instance.teachStepTime);
		// Step 3 runs out of time: 5 prestige lost, then step 4 until month 12.
		int prestige = Player().prestige;
		// At the step's limit, with success left false, the judgment fails the step.
		Controller.month = Informations.Instance.teachStepTime;
		JudgeStep(play);
		Assert.Equal(prestige - 5, Player().prestige);
		Assert.Equal(4, Controller.teachStep);
		Assert.Equal(12, Informations.Instance.teachStepTime);
		// Step 4 met (a capture sets it): 20 prestige, and the tutorial ends.
		Informations.Instance.teachStepSuccess = true;
		Informations.Instance.skipTeaching = false;
		ReenterMap(play);
		// The last judgment is passed by ten keys, not through the history OK.
		for (int i = 0; i < 10; i++)
		{
			play.Do("key", "wait 1");
		}
		// The 5 prestige lost and the 20 gained net + 15 on the value read before step 3.
		Assert.Equal(prestige + 15, Player().prestige);
		Assert.Equal(0, Controller.teachStep);
	}

	[Fact]
	public void ACommanderWithTheExpForAStarChoosesOneOfThreeNewSkills()
	{
		Play play = Ready();
		Commander commander = Informations.Instance.GetCommander(Player().fleets[1].commander);
		// The exp is set to the table's value for the current star, enough for the next star.
		commander.exp = commander.StarExpTable[commander.star];
		int star = commander.star;
		// Entering the map again runs the level-up check, and one key reaches the level-up panel.
		ReenterMap(play).Do("wait 2", "key", "wait 2");
		CommanderLevelUpController levelUp = StrategyTests.Map().coLvUpCtrl;
		Assert.True(levelUp.gameObject.activeInHierarchy);
		// The third option's text is read before the choice, so the learned skill can be matched
		// by its name.
		string chosen = levelUp.skillsOptions[2].buttonText.text;
		play.Do("click skillButtons[2]", "wait 1", "click coLvUpCtrl/okButton", "wait 1");
		Assert.Equal(star + 1, commander.star);
		Assert.Contains(commander.skills, k => k != 0 && "T" + Informations.Instance.GetCommanderSkill(k).name == chosen);
		Assert.False(levelUp.gameObject.activeSelf);
		Assert.IsType<StrategyMainState>(StrategyTests.Map().CurrentState);
	}

	[Fact]
	public void ExitLeavesForTheTitleAndAContinueResumesTheSavedCampaign()
	{
		Play play = Ready().Do("click manageButton", "wait 1", "click tradeButton", "wait 3", "click okButton", "wait 2", "rclick", "wait 1",
			"click systemButton", "wait 1", "click saveButton", "wait 1", "click saveLoadCtrl/slots[2]/selectButton", "click saveLoadButton", "wait 1",
			"rclick", "wait 1");
		// The campaign is saved to slot 2 after one trade, so the save holds exactly one traded
		// planet, which Single finds.
		int gold = Player().gold;
		int traded = Player().planets.Single(id => Informations.Instance.GetPlanet(id).tradeActOver);
		play.Do("click systemButton", "wait 1", "click exitButton", "wait 3", "click okButton", "wait 3");
		Assert.Equal("== scene StartGame ==", play.log.Last(l => l.StartsWith("== scene")));
		// A new Play on the same data folder resets the statics like a fresh start of the program,
		// and it still finds slot 2's save there.
		play = new Play("StartGame", play.data).Do("wait 6", "click continueButton", "wait 1", "click loadCtrl/slots[2]/selectButton",
			"click saveLoadButton", "wait 4");
		Assert.Equal("== scene Strategy ==", play.log.Last(l => l.StartsWith("== scene")));
		Assert.Equal(gold, Player().gold);
		Assert.True(Informations.Instance.GetPlanet(traded).tradeActOver);
		// Month 1 and four fleets, as in the saved campaign.
		Assert.Equal(1, Controller.month);
		Assert.Equal(4, Player().fleets.Count);
	}

	// The campaign as a save would hold it (the enemy faction left with its first planet alone and at war with the player,
	// the planets to take at defence 1, the player's fleets 32 on that planet and 56 on planet 40), saved and loaded back,
	// so the map is built with them.
	static Play Placed(int id)
	{
		Play play = Ready();
		Faction enemy = Informations.Instance.GetFaction(id);
		Planet capital = Informations.Instance.GetPlanet(40);
		Planet last = Informations.Instance.GetPlanet(enemy.planets[0]);
		Planet other = Informations.Instance.GetPlanet(enemy.planets[1]);
		capital.defence = 1;
		last.defence = 1;
		enemy.planets.Remove(other.id);
		other.faction = 0;
		// The enemy fleet standing on the last planet is moved one cell diagonally off it; Single
		// throws unless exactly one fleet stands there.
		enemy.fleets.Single(f => f.point.Equals(last.point)).point = new Point(last.point.x + 1, last.point.y + 1);
		if (!Player().enemies.Contains(id))
		{
			Player().DeclareWar(id);
		}
		// Single throws unless exactly one fleet has commander 32, and likewise for 56.
		Player().fleets.Single(f => f.commander == 32).point = last.point;
		Player().fleets.Single(f => f.commander == 56).point = capital.point;
		return play.Do("click systemButton", "wait 1", "click saveButton", "wait 1", "click saveLoadCtrl/slots[1]/selectButton", "click saveLoadButton",
			"wait 1", "rclick", "wait 1", "click systemButton", "wait 1", "click loadButton", "wait 1", "click saveLoadCtrl/slots[1]/selectButton",
			"click saveLoadButton", "wait 4");
	}

	[Fact]
	public void APrisonerTooProudForTheFactionCannotBeRecruitedAndIsReleasedToWander()
	{
		Play play = Capture("key Alpha2", () => StrategyTests.Map().prisonerCtrl.gameObject.activeInHierarchy, 0);
		// At prestige 0 the recruit button is disabled and a click on it changes nothing. Release
		// then puts the prisoner, commander 33, on RougeList.
		Assert.False(StrategyTests.Map().prisonerCtrl.recruitButton.enabled);
		play.Do("click recruitButton", "wait 1", "click releaseButton", "wait 2", "key", "wait 2");
		Assert.Empty(Player().prisoners);
		Assert.Contains(33, Informations.Instance.RougeList);
		Assert.DoesNotContain(Player().fleets, f => f.commander == 33);
	}

	[Fact]
	public void AnExecutedPrisonerIsGoneAndCostsTwentyPrestige()
	{
		Play play = Capture("key Alpha2", () => StrategyTests.Map().prisonerCtrl.gameObject.activeInHierarchy);
		int prestige = Player().prestige;
		// At the default prestige of 500 the execute option shows.
		Assert.True(StrategyTests.Map().prisonerCtrl.executeBack.activeInHierarchy);
		play.Do("click executeButton", "wait 2");
		// The talk text is built from T2218, the commander's name and the 20 prestige it costs.
		Assert.Equal("T2218 T" + Informations.Instance.GetCommander(33).name + " 20", StrategyTests.Map().dialogueCtrl.talkText.text);
		play.Do("key", "wait 2");
		Assert.Empty(Player().prisoners);
		Assert.Equal(prestige - 20, Player().prestige);
		// An executed commander is neither a wanderer nor in any fleet.
		Assert.DoesNotContain(33, Informations.Instance.RougeList);
		Assert.DoesNotContain(Player().fleets, f => f.commander == 33);
		Assert.False(StrategyTests.Map().prisonerCtrl.gameObject.activeSelf);
		Assert.DoesNotContain(play.log, l => l.Contains("Exception"));
	}

	[Fact]
	public void AWanderingCommanderOfferedAtTheThirdMonthsStartIsHiredAndArrivesNextMonth()
	{
		Play play = Ready();
		// The campaign at its second month's end, its prestige high, with the wanderers the scenario lists.
		Controller.month = 2;
		// Month 2 makes the month's end lead into month 3's start. The assert below checks that
		// the scenario lists a wanderer whose PersonalityDValue with the leader is under 40.
		Player().prestige = 999;
		Commander leader = Informations.Instance.GetCommander(Player().leader);
		Assert.Contains(Informations.Instance.RougeList, co => leader.PersonalityDValue(co) < 40);
		play.Do("click endMonthButton", "wait 1");
		// Up to 300 half-second steps, answering OK, else check, else a key, until the prisoner
		// panel opens with the offer.
		for (int i = 0; i < 300 && !StrategyTests.Map().prisonerCtrl.gameObject.activeInHierarchy; i++)
		{
			if (StrategyTests.Map().dialogueCtrl.okButton.gameObject.activeInHierarchy) play.Do("click okButton");
			else if (StrategyTests.Map().dialogueCtrl.checkButton.gameObject.activeInHierarchy) play.Do("click checkButton");
			else play.Do("key");
			play.Do("wait 0.5");
		}
		Assert.Equal(3, Controller.month);
		PrisonerController offer = StrategyTests.Map().prisonerCtrl;
		// A wanderer's offer shows no execute option.
		Assert.False(offer.executeBack.activeInHierarchy);
		// The wanderer is found by the name the panel shows.
		int wanderer = Informations.Instance.RougeList.Single(co => offer.coName.text == "T" + Informations.Instance.GetCommander(co).name);
		play.Do("wait 1", "click prisonerCtrl/recruitButton", "wait 2");
		Assert.Equal("T2217 T" + Informations.Instance.GetCommander(wanderer).name, StrategyTests.Map().dialogueCtrl.talkText.text);
		play.Do("key", "wait 2");
		Assert.DoesNotContain(wanderer, Informations.Instance.RougeList);
		Fleet hired = Player().fleets.Single(f => f.commander == wanderer);
		// The hired fleet has lost 1 now and 0 once month 4 starts, that is, it arrives next
		// month.
		Assert.Equal(1, hired.lost);
		// The four starting fleets plus the hire.
		Assert.Equal(5, Player().fleets.Count);
		StrategyTests.Settle(play);
		play.Do("click endMonthButton", "wait 1");
		StrategyTests.KeyUntil(play, () => StrategyTests.Active(StrategyTests.Map().dialogueCtrl.okButton));
		StrategyTests.Settle(play.Do("click okButton", "wait 1"));
		Assert.Equal(4, Controller.month);
		Assert.Equal(0, hired.lost);
		Assert.DoesNotContain(play.log, l => l.Contains("Exception"));
	}

	// The placed fleet chosen by its key assaults the planet it stands on; its talk passed by keys until the question.
	static Play Capture(string key, System.Func<bool> asked, int prestige = 500, int enemy = 3)
	{
		Play play = Placed(enemy);
		// Prestige is set after Placed's load so the loaded value does not replace it.
		Player().prestige = prestige;
		// The key picks a placed fleet: these tests use Alpha2 to take the enemy's last planet and
		// Alpha3 to take capital 40.
		play.Do(key, "wait 1", "click captureButton", "wait 1", "click captureAssaultButton", "wait 2");
		for (int i = 0; i < 40 && !asked(); i++)
		{
			play.Do("key", "wait 1");
		}
		return play;
	}

	[Fact]
	public void AFactionsLastPlanetTakenItFallsAndItsCommanderIsRecruitedFromPrison()
	{
		Play play = Capture("key Alpha2", () => StrategyTests.Map().prisonerCtrl.gameObject.activeInHierarchy);
		// With faction 3's last planet taken, faction 3's active becomes 2 and its commander 33 is
		// held prisoner.
		Assert.Contains(3, Player().planets);
		Assert.Equal(2, Informations.Instance.GetFaction(3).active);
		Assert.Equal(new[] { 33 }, Player().prisoners);
		Assert.True(StrategyTests.Map().prisonerCtrl.recruitButton.enabled);
		play.Do("click recruitButton", "wait 2", "key", "wait 2");
		Assert.Empty(Player().prisoners);
		// A recruited prisoner's fleet joins with lost 1.
		Assert.Equal(1, Player().fleets.Single(f => f.commander == 33).lost);
		Assert.False(StrategyTests.Map().prisonerCtrl.gameObject.activeSelf);
	}

	[Fact]
	public void TheWesternKingdomsFallTurnsFaction15AgainstEveryFreeFaction()
	{
		// Faction 14's last planet is taken at prestige 500; the first history event is set, and
		// faction 15 turns on both the player and faction 3.
		Capture("key Alpha2", () => StrategyTests.Map().prisonerCtrl.gameObject.activeInHierarchy, 500, 14);
		Assert.Equal(2, Informations.Instance.GetFaction(14).active);
		Assert.True(Controller.historyEvents[0]);
		Assert.Contains(15, Player().enemies);
		Assert.DoesNotContain(15, Player().allies);
		Assert.Contains(3, Informations.Instance.GetFaction(15).enemies);
	}

	[Fact]
	public void TakingTheCapitalPlaysItsStoryAndTheChosenAnswerRenamesTheFaction()
	{
		// Alpha3 takes capital 40, and its story asks a question with two options.
		Play play = Capture("key Alpha3", () => StrategyTests.Map().dialogueCtrl.checkBack.activeInHierarchy);
		Assert.Contains(40, Player().planets);
		Assert.Equal(2, StrategyTests.Map().dialogueCtrl.selectOptionButtons.Count);
		play.Do("click selectOption#0", "wait 1", "click checkButton", "wait 2", "key", "wait 2", "key", "wait 2");
		// Option 0 renames the player's faction to 3185 and raises prestige from 500 to 550.
		Assert.Equal(3185, Player().name);
		Assert.Equal(550, Player().prestige);
	}

	// A new game of the first faction, through the title and the story, to the map.
	static Play ToTheMap(string data = null)
	{
		return new Play("StartGame", data).Do(StrategyTests.newGame);
	}

	[Fact]
	public void TheFactionsStartDialogueWaitsForAKeyThenTheTutorialIsOffered()
	{
		Play play = ToTheMap();
		DialogueController talk = StrategyTests.Map().dialogueCtrl;
		// The start dialogue shows at once and stays through five seconds without a key.
		Assert.Equal("T" + Informations.Instance.GetDialogue(Player().startDialogue).dialogue, talk.talkText.text);
		Assert.Equal("T" + Informations.Instance.GetCommander(Player().leader).name, talk.speakerName.text);
		play.Do("wait 5");
		Assert.Equal("T" + Informations.Instance.GetDialogue(Player().startDialogue).dialogue, talk.talkText.text);
		play.Do("key", "wait 3");
		// After a key, the next line starts with T2444 and shows both OK and cancel; teaching
		// stays off until an answer is given.
		Assert.StartsWith("T2444", talk.talkText.text);
		Assert.True(talk.okBack.activeInHierarchy && talk.cancelBack.activeInHierarchy);
		Assert.False(Controller.teaching);
	}

	[Fact]
	public void TheTutorialsRoomSceneHoldsEachLineUntilAKey()
	{
		// Accepting opens the room scene: the chief of staff speaks first, then the leader, and
		// each line stays until a key.
		Play play = NewGame().Do("click okButton", "wait 3");
		DialogueController talk = StrategyTests.Map().dialogueCtrl;
		Assert.True(talk.eventShowUI.gameObject.activeInHierarchy);
		Assert.Equal("T3811 T" + Player().leaderTitle, talk.talkText.text);
		Assert.Equal("T" + Informations.Instance.GetCommander(Player().GetChiefStaff()).name, talk.speakerName.text);
		play.Do("wait 5");
		Assert.Equal("T3811 T" + Player().leaderTitle, talk.talkText.text);
		play.Do("key", "wait 3");
		Assert.Equal("T3812", talk.talkText.text);
		Assert.Equal("T" + Informations.Instance.GetCommander(Player().leader).name, talk.speakerName.text);
		Assert.True(talk.eventShowUI.gameObject.activeInHierarchy);
	}

	// A new game of the first faction, through the title and the story, up to the start dialogue's end: the
	// counsellor's question about the tutorial, with its buttons.
	public static Play NewGame(string data = null)
	{
		Play play = ToTheMap(data);
		DialogueController talk = StrategyTests.Map().dialogueCtrl;
		// Keys until the T2444 line shows with its cancel button active; the loop is capped at 40.
		for (int i = 0; i < 40 && !(talk.talkText.text.StartsWith("T2444") && StrategyTests.Active(talk.cancelButton)); i++)
		{
			play.Do("key", "wait 1");
		}
		return play;
	}

	// The new game past the tutorial question (declined) and the first yearly meeting (the chief of staff's
	// mission chosen), on the map.
	public static Play Ready(string data = null)
	{
		// Cancel declines the tutorial; keys then pass the talk until the left adviser's panel
		// shows.
		Play play = NewGame(data).Do("click cancelButton", "wait 3");
		StrategyAdviseUIController advise = StrategyTests.Map().adviseCtrl;
		for (int i = 0; i < 40 && !advise.leftUI.gameObject.activeInHierarchy; i++)
		{
			play.Do("key", "wait 1");
		}
		// The left mission is taken, its talk passed by a key, and the mission screen closed by
		// strategyOKButton.
		return play.Do("wait 1", "click leftButton", "wait 3", "key", "wait 2", "click strategyOKButton", "wait 2");
	}

}
