/*
 * Drives scripted space battles through the Play harness and checks the BattleController's state.
 * Most tests open a battle with Battle, which can change the fleets first, then send text commands
 * (clicks, waits, key presses, bar settings) to play.Do and read the board's troops, tiles, tactic
 * points and current state. Click, MoveToward, Wait, Settle and EndTurn each step one troop or one
 * whole turn. Their loops poll the state up to a fixed count, so a stalled battle ends in a failed
 * assertion rather than a hang. The closing tests call Troop and BattleController rule methods
 * directly on the opened board, and two tests run AutoBattle from the strategy scene instead.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test reads the shared statics BattleController.attackFleet, defenceFleet and
/// Informations.Instance, so a test's assertions depend on what its own setup put there.
/// </summary>
public class BattleTests
{
	// A space battle of scenario 1, faction 2's leader fleet against faction 3's, at the player's first turn, the fight
	// view switched off in the battle's options. change: the fleets as a saved campaign would hold them.
	static Play Battle(out BattleController board, System.Action change = null)
	{
		// The change callback runs before the board is found, so any fleet edits are already in
		// place when the troops are built from the fleets.
		Play play = FleetUnitTests.Battle(change);
		board = GameObject.Find("Board").GetComponent<BattleController>();
		// This opens the command menu and then the options screen, sets fightViewBar to 0 and goes
		// back. It then pauses on the command button again. Later map attacks therefore resolve
		// without switching to the fight view.
		play.Do("wait 1", "click commandButton", "wait 1", "click optionButton", "wait 1", "bar fightViewBar 0", "click backButton", "wait 1", "click commandButton", "wait 1");
		return play;
	}

	// A left click on the tile.
	static void Click(Play play, Point point)
	{
		// The tile is turned into a world position so that the "mouse" command can click its
		// centre. The trailing wait lets the click take effect.
		Vector3 at = BattleController.PointToPostion(point);
		play.Do("mouse " + at.x + " " + at.y, "wait 1");
	}

	// Ends the player's turn and waits out the other sides' turns; an AI attack is taken with the choice preselected (dodge).
	static void EndTurn(Play play, BattleController board)
	{
		// The okButton confirms the turn-end question, which is shown while troops still have to
		// act.
		play.Do("click turnEndButton", "wait 1", "click okButton", "wait 1");
		// The loop stops at 120 rounds so that an enemy turn that never returns fails a later
		// assertion instead of hanging. It also stops once the battle has ended.
		for (int i = 0; i < 120 && !(board.CurrentState is BattlePlayerTurnState || board.CurrentState is BattleEndingState); i++)
		{
			// An enemy attack on a player troop opens the counter prompt. Clicking
			// counterFightButton accepts whatever choice is already selected, so the enemy turn
			// can carry on past the prompt.
			if (board.fightCheckCtrl.counterCommandBack.activeInHierarchy)
			{
				play.Do("wait 1", "click counterFightButton");
			}
			play.Do("wait 1", "key");
		}
		play.Do("wait 1");
	}

	// Selects the troop and moves it to the tile of its move area nearest the point, if that is not its own.
	static void MoveToward(Play play, BattleController board, Troop troop, Point point)
	{
		Click(play, troop.point);
		// Move targets are sorted by Manhattan distance to the goal. For example, with a goal of
		// (5,5), the tile (4,5) scores 1 and beats (5,3), which scores 2. DefaultIfEmpty keeps
		// First from throwing when the area is empty, and the troop then stays where it is.
		Point to = board.GetMoveTargetArea(troop).Keys.OrderBy(p => System.Math.Abs(p.x - point.x) + System.Math.Abs(p.y - point.y)).DefaultIfEmpty(troop.point).First();
		// If the troop stays put, the menu left open by the selection click is the one Wait or the
		// attack code uses next.
		if (to != troop.point)
		{
			Click(play, to);
			play.Do("wait 1");
		}
	}

	// The selected troop waits, facing north.
	static void Wait(Play play, BattleController board)
	{
		// The last button of the troop menu is wait. The menu changes length, because a moved
		// troop gets a cancel-move button at index 0, so the index is counted from the end.
		play.Do("click button#" + (board.troopActCtrl.buttons.Count - 1), "wait 1", "click faceSelectButtons[0]", "wait 1");
	}

	// Waits for the troop's action to end; a menu left open (a target not reached) is closed with right clicks.
	static void Settle(Play play, BattleController board)
	{
		// Only 15 rounds are allowed here, because one troop's action is short compared with a
		// whole enemy turn.
		for (int i = 0; i < 15 && !(board.CurrentState is BattlePlayerTurnState || board.CurrentState is BattleEndingState); i++)
		{
			play.Do("wait 1", "key");
		}
		// The two right clicks back out of a target or action menu that is still open, so the next
		// troop can be selected from the player-turn state.
		if (board.CurrentState is BattlePlayerTroopControlState || board.CurrentState is BattlePlayerTroopActionState) play.Do("rclick", "wait 1", "rclick", "wait 1");
	}

	// A live enemy in sight and in the reach of the troop's first weapon.
	static Troop InRange(BattleController board, Troop troop)
	{
		// The trailing true is passed through to GetWeaponRange. Only the first weapon's ability
		// is used, matching the click on button#0 in the weapon list before an attack.
		List<Point> range = board.GetWeaponRange(troop, troop.Weapons[0].ability, true);
		// Enemies on undiscovered tiles are skipped, even inside the range, so a troop hidden
		// under fog is never picked as the target.
		return board.enemyTroops.Where(Live).FirstOrDefault(e => range.Contains(e.point) && board.GetTile(e.point).discover);
	}

	// Beyond a range of 2.
	static bool Far(Troop a, Troop b)
	{
		// This uses Manhattan distance. For example, (2,3) and (4,4) give 2 + 1 = 3, which is
		// greater than 2, so they count as far.
		return System.Math.Abs(a.point.x - b.point.x) + System.Math.Abs(a.point.y - b.point.y) > 2;
	}

	/// <summary>
	/// A troop that was destroyed or has retreated is no longer acted with or targeted.
	/// </summary>
	static bool Live(Troop troop)
	{
		return !troop.isDestory && !troop.isRetreat;
	}

	[Fact]
	public void TheBattleOpensWithTheFleetsPlacedUnderFogAndThePlayerFirst()
	{
		Play play = Battle(out BattleController board);
		// This checks that Battle's options step has switched the fight view off.
		Assert.False(Informations.Instance.isfightView);
		// Here sideTurn holds just the player and the enemy, with the player first, because no aid
		// fleet was set.
		Assert.Equal(new[] { Sides.Player, Sides.Enemy }, board.sideTurn);
		// Troops are built in the same order as the fleet's units. Later tests rely on this when
		// they pick troops by index.
		Assert.Equal(BattleController.attackFleet.units.Select(u => u.Mold), board.playerTroops.Select(t => t.unit.Mold));
		Assert.Equal(BattleController.defenceFleet.units.Select(u => u.Mold), board.enemyTroops.Select(t => t.unit.Mold));
		Assert.All(board.playerTroops, t => Assert.True(board.GetTile(t.point).discover));
		Assert.Contains(board.tiles.Values, tile => !tile.discover);
		// There is one fog object for each tile of the xMax by yMax grid.
		Assert.Equal(board.xMax * board.yMax, board.fogRoof.childCount);
		play.Do("show");
		Assert.Contains("01/30", play.log);
		// This takes the first map row's first tile, which the test uses as the grid overlay
		// sprite.
		SpriteRenderer grid = board.mapRoof.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>();
		Assert.True(grid.enabled);
		// Setting gridViewBar to 0 in the options is expected to switch that sprite's renderer
		// off.
		play.Do("click commandButton", "wait 1", "click optionButton", "wait 1", "bar gridViewBar 0", "click backButton", "wait 1");
		Assert.False(grid.enabled);
	}

	[Fact]
	public void APlanetBattleSetsThePlanetItsFortsAndAnAidFleetThatTakesItsOwnTurn()
	{
		// The aid fleet is put one cell east of the defence, and planet 3 is named as the battle's
		// planet.
		Play play = Battle(out BattleController board, () =>
		{
			Fleet defence = BattleController.defenceFleet, aid = Informations.Instance.GetFaction(2).fleets[1];
			aid.point = new Point(defence.point.x + 1, defence.point.y);
			BattleController.attackAidFleet = aid;
			BattleController.planetId = 3;
		});
		Planet planet = Informations.Instance.GetPlanet(3);
		// A planet battle puts the defending fleet at the planet's point.
		Assert.Equal(BattleController.defenceFleet.point, planet.point);
		// The aid becomes a third side that takes its own turn, after the enemy's.
		Assert.Equal(new[] { Sides.Player, Sides.Enemy, Sides.PlayerAid }, board.sideTurn);
		Assert.Equal(planet.FortCount(), board.defenceForts.Count);
		Assert.All(board.defenceForts, t => Assert.Equal(Sides.Enemy, t.Side));
		Assert.Equal(BattleController.attackAidFleet.units.Count, board.playerAidTroops.Count);
		// The test expects seven tiles marked orbit around the single planet object.
		Assert.Equal(7, board.tiles.Values.Count(t => t.orbit));
		Assert.Equal(1, board.planetRoof.childCount);
		// After one EndTurn the counter reads 2 and control is back with the player. This shows
		// that the aid's turn ended by itself.
		EndTurn(play, board);
		Assert.Equal(2, board.turnCount);
		Assert.IsType<BattlePlayerTurnState>(board.CurrentState);
	}

	[Fact]
	public void ThePlayerHelpingAFleetlessPlanetEntersOnceWithNoAbsentFleetCalledIn()
	{
		// These are set inside the callback and read after the battle opens.
		Fleet player = null, attack = null;
		Play play = Battle(out BattleController board, () =>
		{
			// Faction 15's planet 27, attacked by faction 3's fleet, the player's fleet beside it as the defence's aid.
			Planet planet = Informations.Instance.GetPlanet(27);
			attack = BattleController.defenceFleet;
			player = BattleController.attackFleet;
			attack.point = new Point(planet.point.x + 1, planet.point.y);
			player.point = new Point(planet.point.x - 1, planet.point.y);
			// The player's former opponent becomes the attacker, and the defence slot is emptied
			// because the planet has no fleet of its own.
			BattleController.attackFleet = attack;
			BattleController.defenceFleet = null;
			BattleController.defenceAidFleet = player;
			BattleController.planetId = planet.id;
			BattleController.noPlanetFleetType = 3;
		});
		// The attacking enemy moves first. The player's aid side comes next, and the player moves
		// last.
		Assert.Equal(new[] { Sides.Enemy, Sides.PlayerAid, Sides.Player }, board.sideTurn);
		// The player's own fleet fills the player troops and not an aid slot, so no separate
		// player aid fleet is set.
		Assert.Null(board.playerAidFleet);
		Assert.Equal(player.units, board.playerTroops.Select(t => t.unit));
		Assert.Equal(attack.units, board.enemyTroops.Select(t => t.unit));
		// The log is searched for any exception that was caught and written during setup.
		Assert.DoesNotContain(play.log, l => l.Contains("Exception"));
	}

	[Fact]
	public void ATroopMovesUndoesTheMoveAndWaitsFacingTheChosenWay()
	{
		Play play = Battle(out BattleController board);
		Troop troop = board.playerTroops[1];
		Point start = troop.point;
		Click(play, start);
		Assert.IsType<BattlePlayerTroopControlState>(board.CurrentState);
		Assert.True(board.tileInfoCtrl.gameObject.activeSelf);
		// This takes the first move target other than the start. It throws if troop 1 cannot move
		// at all.
		Point to = board.GetMoveTargetArea(troop).Keys.First(p => p != start);
		Click(play, to);
		play.Do("wait 1");
		Assert.Equal(to, troop.point);
		// After a move, button#0 is cancel move, and the troop goes back to its start tile.
		play.Do("click button#0", "wait 1");
		Assert.Equal(start, troop.point);
		Click(play, to);
		play.Do("wait 1", "click button#" + (board.troopActCtrl.buttons.Count - 1), "wait 1");
		Assert.True(troop.faceSelect.activeSelf);
		// faceSelectButtons[2] is expected to face the troop south. Battle's Wait uses index 0,
		// which faces north.
		play.Do("click faceSelectButtons[2]", "wait 1");
		Assert.Equal(to, troop.point);
		Assert.Equal(Directions.South, troop.dir);
		Assert.True(troop.actionOver);
		Assert.IsType<BattlePlayerTurnState>(board.CurrentState);
	}

	[Fact]
	public void DiveFocusAndRadarGoThroughTheTroopMenuAndTheDataScreenShowsTheTroop()
	{
		Play play = Battle(out BattleController board, () =>
		{
			Fleet fleet = BattleController.attackFleet;
			// The three added units become troops 4, 5 and 6, in this order, after the fleet's
			// four existing units.
			foreach (int type in new[] { 6, 13, 12 }) fleet.units.Add(new Unit(type, 0, fleet, false));
		});
		Troop diver = board.playerTroops[4], focus = board.playerTroops[5], radar = board.playerTroops[6];
		// The menu: attack, the ability, data, wait.
		Click(play, diver.point);
		play.Do("click button#1", "wait 2");
		// Effect 15 should appear on the diver right after its ability.
		Assert.True(diver.EffectListContain(15));
		Click(play, focus.point);
		// Unlike the dive, the focus and radar abilities ask for a confirmation before they take
		// effect.
		play.Do("click button#1", "wait 3", "click okButton", "wait 3");
		Assert.True(focus.EffectListContain(18));
		Assert.True(focus.actionOver);
		Click(play, radar.point);
		play.Do("click button#1", "wait 3", "click okButton", "wait 3");
		Assert.True(radar.actionOver);
		Click(play, board.playerTroops[3].point);
		// Count-2 is the data button, one place before the last (wait).
		play.Do("click button#" + (board.troopActCtrl.buttons.Count - 2), "wait 1");
		Assert.IsType<BattleTroopDataUIState>(board.CurrentState);
		Assert.Equal(1, board.troopDataCtrl.weapons[0].childCount);
		Assert.Equal(1, board.troopDataCtrl.weapons[1].childCount);
		// One right click leaves the data screen and the second closes the troop menu.
		play.Do("rclick", "wait 1", "rclick", "wait 1");
		EndTurn(play, board);
		Click(play, diver.point);
		play.Do("click button#1", "wait 2");
		// In the next player turn the same button removes effect 15 again, and it also uses up the
		// troop's action.
		Assert.False(diver.EffectListContain(15));
		Assert.True(diver.actionOver);
	}

	[Fact]
	public void AnAttackOnAnEnemyInRangeIsPreviewedAndResolvedOnTheMap()
	{
		Play play = Battle(out BattleController board);
		Troop attacker = null, target = null;
		// Each troop closes in on the nearest enemy until one has an enemy in reach.
		for (int turn = 0; turn < 8 && attacker == null && !(board.CurrentState is BattleEndingState); turn++)
		{
			// A snapshot is taken because a troop can be destroyed during the loop.
			foreach (Troop troop in board.playerTroops.Where(Live).ToList())
			{
				MoveToward(play, board, troop, board.enemyTroops.Where(Live).OrderBy(e => e.point.Distance(troop.point)).First().point);
				target = InRange(board, troop);
				// An attack needs the troop menu still open after the move, with the troop not yet
				// spent.
				if (target != null && board.CurrentState is BattlePlayerTroopControlState && !troop.actionOver)
				{
					attacker = troop;
					break;
				}
				// Troops that have no enemy in reach wait, and so free the menu for the next
				// troop.
				Wait(play, board);
				Settle(play, board);
			}
			if (attacker == null && board.CurrentState is BattlePlayerTurnState) EndTurn(play, board);
		}
		// The failure message lists each troop as x,y:power, with "?" added when the troop stands
		// under fog.
		Assert.True(attacker != null, board.CurrentState.GetType().Name + " " + board.turnCount + " " + string.Join(" ", board.playerTroops.Concat(board.enemyTroops).Select(t => t.point.x + "," + t.point.y + ":" + t.currentPower + (board.GetTile(t.point).discover ? "" : "?"))));
		// Energy, power and experience are saved before the attack for the comparisons that
		// follow.
		int energy = attacker.currentEnergy, power = target.currentPower, exp = attacker.unit.Exp;
		// The menu: [cancel move] attack ...; then the weapons.
		play.Do("click button#" + (attacker.moveBackUp != null ? 1 : 0), "wait 1", "click button#0", "wait 1");
		Assert.IsType<BattlePlayerTroopActionState>(board.CurrentState);
		Click(play, target.point);
		Assert.True(board.fightCheckCtrl.attackCommandBack.activeInHierarchy);
		// The preview's own fight view bar.
		play.Do("bar fightViewBar 1");
		Assert.True(Informations.Instance.isfightView);
		// The fight view is turned off again before the fight, so the attack plays out on the map.
		play.Do("bar fightViewBar 0", "click attackFightButton", "wait 6");
		// The attack costs exactly the first weapon's Energy.
		Assert.Equal(energy - attacker.Weapons[0].Energy, attacker.currentEnergy);
		Assert.True(target.currentPower <= power);
		// The damage dealt is the attacker's experience (and a kill's worth more).
		Assert.True(attacker.unit.Exp >= exp + power - target.currentPower);
		Assert.True(attacker.actionOver);
	}

	[Fact]
	public void AHealMendsAFriendAndTheCommanderTacticFiresWhenThePointsAreFull()
	{
		Play play = Battle(out BattleController board, () =>
		{
			Fleet fleet = BattleController.attackFleet;
			fleet.units.Add(new Unit(27, 0, fleet, false));
			fleet.units[1].power = 20;
			fleet.units[2].power = 20;
		});
		Troop healer = board.playerTroops[4], hurt = board.playerTroops[1];
		// The added unit type 27 carries ability 22, which is the heal that is clicked below.
		Assert.Equal(22, healer.unit.AblityIds[0]);
		// The wounded troop comes toward the healer and waits, the healer toward it, for as many turns as that takes.
		for (int turn = 0; turn < 3 && (turn == 0 || Far(healer, hurt)); turn++)
		{
			if (turn > 0) EndTurn(play, board);
			MoveToward(play, board, hurt, healer.point);
			Wait(play, board);
			MoveToward(play, board, healer, hurt.point);
			// If the troops are close enough, the healer's menu is left open for the heal.
			if (Far(healer, hurt)) Wait(play, board);
		}
		// The menu: [cancel move] attack, heal, data, wait.
		play.Do("click button#" + (board.troopActCtrl.buttons.Count - 3), "wait 1");
		Assert.IsType<BattlePlayerTroopActionState>(board.CurrentState);
		Click(play, hurt.point);
		play.Do("wait 2", "click okButton", "wait 4");
		Assert.True(hurt.currentPower > 20);
		Assert.True(healer.actionOver);

		// This fills the player's points to the maximum so the commander tactic can be used.
		board.AddTp(Sides.Player, board.playerTPMax);
		play.Do("click tacticsButton", "wait 3", "click okButton", "wait 4", "key", "wait 4");
		Assert.Equal(0, board.playerTP);
		Assert.Equal(8000, board.playerTPMax);
		// The test expects troop 2 to rise from 20 by three tenths of 800: 800 * 3 / 10 = 240,
		// which gives 260.
		Assert.Equal(20 + 800 * 3 / 10, board.playerTroops[2].currentPower);
	}

	[Fact]
	public void TheEnemysTacticWaitsForItsOwnPointsNotTheEnemyAidsMaximum()
	{
		Play play = Battle(out BattleController board, () => Informations.Instance.GetCommander(BattleController.defenceFleet.commander).tactics = 1);
		// As after three enemy tactics: its points reach the aid's untouched maximum, but not its own.
		int max = Informations.tacticsCost + 3 * Informations.tacticsCostAdd;
		board.enemyTPMax = max;
		// The points are set to equal the aid's maximum, which is below the enemy's own maximum.
		board.enemyTP = board.enemyAidTPMax;
		EndTurn(play, board);
		// An unchanged maximum shows that the enemy's tactic did not fire when its points only
		// reached the aid's maximum.
		Assert.Equal(max, board.enemyTPMax);
	}

	[Fact]
	public void TheEnemyTurnAsksThePlayerHowToMeetItsAttack()
	{
		Play play = Battle(out BattleController board);
		play.Do("click turnEndButton", "wait 1", "click okButton", "wait 1");
		// Enemy energy is saved so that a drop can show an attack went ahead.
		int[] energy = board.enemyTroops.Select(t => t.currentEnergy).ToArray();
		for (int i = 0; i < 200 && !board.fightCheckCtrl.counterCommandBack.activeInHierarchy; i++)
		{
			if (board.CurrentState is BattlePlayerTurnState)
			{
				play.Do("wait 1", "click turnEndButton", "wait 1", "click okButton", "wait 1");
				// Each time a player turn comes back, the snapshot is taken again. The comparison
				// then covers only the turn in which the prompt opened.
				energy = board.enemyTroops.Select(t => t.currentEnergy).ToArray();
			}
			play.Do("wait 1", "key");
		}
		Assert.True(board.fightCheckCtrl.counterCommandBack.activeInHierarchy);
		Assert.IsType<BattleOtherTurnState>(board.CurrentState);
		// The last choice is to take the attack, dodging.
		int options = board.fightCheckCtrl.counterButtonPanel.childCount;
		// The last option in counterButtonPanel is picked, and then the fight is confirmed.
		play.Do("wait 1", "click counterButtonPanel/selectOption#" + (options - 1), "click counterFightButton", "wait 4");
		Assert.Equal(0, board.fightCheckCtrl.counterOrder);
		// At least one enemy troop has spent energy, so the attack went through.
		Assert.Contains(board.enemyTroops, t => t.currentEnergy < energy[board.enemyTroops.IndexOf(t)]);
	}

	[Fact]
	public void ARetreatShowsTheResultsWritesTheLossesBackAndReturnsToStrategy()
	{
		Play play = Battle(out BattleController board);
		EndTurn(play, board);
		Fleet fleet = BattleController.attackFleet;
		// A copy of the troop list is kept, since it is needed after the battle ends.
		List<Troop> troops = board.playerTroops.ToList();
		play.Do("click commandButton", "wait 1", "click retreatButton", "wait 3", "click okButton", "wait 3", "key", "wait 3");
		Assert.IsType<BattleEndingState>(board.CurrentState);
		// Result 2 is what a retreat writes into the battle report.
		Assert.Equal(2, Informations.Instance.battleReport.result);
		Assert.True(board.battleEndCtrl.retreatBack.activeInHierarchy);
		play.Do("click battleEndCtrl/retreatBack/retreatButton");
		// Only surviving units stay in the fleet. The flagship's unit is kept even if it was
		// destroyed.
		Assert.Equal(troops.Where(t => !t.isDestory || t.unit.flagShip).Select(t => t.unit), fleet.units);
		// Each survivor's power is written back to its unit, and never below 1.
		Assert.All(troops.Where(t => !t.isDestory), t => Assert.Equal(System.Math.Max(1, t.currentPower), t.unit.power));
		// The report is cleared once the game has returned to the strategy scene.
		for (int i = 0; i < 30 && Informations.Instance.battleReport != null; i++)
		{
			play.Do("wait 1", "key");
		}
		Assert.Contains("== scene Strategy ==", play.log);
		Assert.Null(Informations.Instance.battleReport);
		Assert.Equal(3, fleet.lost);
	}

	[Fact]
	public void ARefightStartsTheBattleAgainWithTheExperienceItBeganWith()
	{
		Play play = Battle(out BattleController board);
		Unit unit = BattleController.attackFleet.units[1];
		int exp = unit.Exp;
		// Experience gained after the battle started must be undone by the refight.
		unit.AddExp(300);
		play.Do("click commandButton", "wait 1", "click retreatButton", "wait 3", "click okButton", "wait 3", "key", "wait 3");
		// The refight is confirmed, and the battle is set up again from its start.
		play.Do("click refightButton", "wait 3", "click okButton");
		for (int i = 0; i < 30 && !(board.CurrentState is BattlePlayerTurnState); i++)
		{
			play.Do("wait 1", "key");
		}
		Assert.IsType<BattlePlayerTurnState>(board.CurrentState);
		Assert.Equal(exp, unit.Exp);
		Assert.Equal(1, board.turnCount);
		Assert.Equal(BattleController.attackFleet.units, board.playerTroops.Select(t => t.unit));
		Assert.All(board.playerTroops, t => Assert.False(t.actionOver));
	}

	[Fact]
	public void AFleetWipedOutInTheEnemyTurnEndsTheBattleOnceAndTheEnemyStops()
	{
		Play play = Battle(out BattleController board, () =>
		{
			// With 1 power each, the player's fleet can be wiped out during the enemy's turns.
			foreach (Unit unit in BattleController.attackFleet.units) unit.power = 1;
		});
		for (int turn = 0; turn < 10 && board.CurrentState is BattlePlayerTurnState; turn++)
		{
			EndTurn(play, board);
		}
		Assert.IsType<BattleEndingState>(board.CurrentState);
		Assert.Equal(2, Informations.Instance.battleReport.result);
		for (int i = 0; i < 10 && !board.battleEndCtrl.retreatBack.activeInHierarchy; i++)
		{
			play.Do("wait 1", "key");
		}
		Assert.True(board.battleEndCtrl.retreatBack.activeInHierarchy);
		// Enemy positions are saved once the results screen shows. Unchanged positions after five
		// more waits show that the enemy stopped moving.
		Vector3[] at = board.enemyTroops.Select(t => t.transform.localPosition).ToArray();
		play.Do("wait 5");
		Assert.Equal(at, board.enemyTroops.Select(t => t.transform.localPosition));
		Assert.True(board.battleEndCtrl.retreatBack.activeInHierarchy);
	}

	[Fact]
	public void PastTheTurnLimitTheDefenderHoldsAndTheAttackerLoses()
	{
		Play play = Battle(out BattleController board);
		// The turn counter is pushed past the limit, so ending this turn is enough to end the
		// battle.
		board.turnCount = Informations.battleTurnLimit + 1;
		play.Do("click turnEndButton", "wait 1", "click okButton", "wait 3");
		Assert.IsType<BattleEndingState>(board.CurrentState);
		// Result 1 is expected when the defender holds out.
		Assert.Equal(1, Informations.Instance.battleReport.result);
		play.Do("key", "wait 3");
		Assert.True(board.battleEndCtrl.refightBack.activeInHierarchy);
		// A loss offers a refight and no exit.
		Assert.False(board.battleEndCtrl.exitBack.activeInHierarchy);
	}

	[Fact]
	public void AWonBattleGoesBackToStrategyWhereTheBeatenFleetIsLost()
	{
		Play play = Battle(out BattleController board, () =>
		{
			Fleet beaten = BattleController.defenceFleet;
			// Only the first unit is kept, at 1 power, so a single hit can end the battle.
			beaten.units.RemoveRange(1, beaten.units.Count - 1);
			beaten.units[0].power = 1;
		});
		Troop enemy = board.enemyTroops[0];
		// Up to 12 turns are allowed. The loop ends early once the enemy is gone or the battle has
		// ended.
		for (int turn = 0; turn < 12 && Live(enemy) && !(board.CurrentState is BattleEndingState); turn++)
		{
			foreach (Troop troop in board.playerTroops.Where(Live).ToList())
			{
				// The kill may end the battle in the middle of the player's turn, so no further
				// troop is selected.
				if (!Live(enemy) || !(board.CurrentState is BattlePlayerTurnState)) break;
				MoveToward(play, board, troop, enemy.point);
				if (InRange(board, troop) != enemy)
				{
					Wait(play, board);
				}
				else
				{
					// The menu: [cancel move] attack ...; then the weapons.
					play.Do("click button#" + (troop.moveBackUp != null ? 1 : 0), "wait 1", "click button#0", "wait 1");
					Click(play, enemy.point);
					play.Do("click attackFightButton", "wait 6");
				}
				Settle(play, board);
			}
			if (board.CurrentState is BattlePlayerTurnState) EndTurn(play, board);
		}
		for (int i = 0; i < 20 && !board.battleEndCtrl.exitBack.activeInHierarchy; i++)
		{
			play.Do("wait 1", "key");
		}
		Assert.False(Live(enemy), board.CurrentState.GetType().Name + " " + board.turnCount + " " + string.Join(" ", board.playerTroops.Concat(board.enemyTroops).Select(t => t.point.x + "," + t.point.y + ":" + t.currentPower + "/" + t.currentEnergy + (board.GetTile(t.point).discover ? "" : "?"))));
		Assert.IsType<BattleEndingState>(board.CurrentState);
		Assert.Equal(0, Informations.Instance.battleReport.result);
		Fleet beaten2 = BattleController.defenceFleet;
		Commander commander = Informations.Instance.GetCommander(BattleController.attackFleet.commander);
		int exp = commander.exp;
		// The commander's experience is read just before exit, because the exit button is what
		// applies it.
		play.Do("click exitButton");
		// The winner's commander gains 20; scenario 1's units are worth too little for kills (100/200) to add.
		Assert.Equal(exp + 20, commander.exp);
		for (int i = 0; i < 30 && Informations.Instance.battleReport != null; i++)
		{
			play.Do("wait 1", "key");
		}
		Assert.Equal(3, beaten2.lost);
	}

	[Fact]
	public void AFriendlyTroopClickedWhileTheTurnEndIsAskedLeavesTheQuestionOpen()
	{
		Play play = Battle(out BattleController board);
		// Troops still to act: the turn end is asked; a click on a troop shows its tile and keeps the question open.
		play.Do("click turnEndButton", "wait 1");
		Click(play, board.playerTroops[1].point);
		Assert.IsType<BattlePlayerTurnState>(board.CurrentState);
		// Clicking a friendly troop here does not open its action menu.
		Assert.False(board.troopActCtrl.gameObject.activeInHierarchy);
		play.Do("click okButton", "wait 1");
		Assert.IsType<BattleOtherTurnBeginState>(board.CurrentState);
	}

	[Fact]
	public void TheMissionAndCommanderScreensShowTheirTexts()
	{
		Play play = Battle(out BattleController board);
		play.Do("click commandButton", "wait 1", "click missionButton", "wait 1", "show");
		Assert.IsType<BattleMissionUIState>(board.CurrentState);
		Assert.Contains("T2334", play.log);
		play.Do("rclick", "wait 1", "click infoButton", "wait 1", "show");
		Assert.IsType<BattleCommanderInfoState>(board.CurrentState);
		Assert.Contains("T5035", play.log);
		play.Do("click defaultButtons[1]", "wait 1", "show");
		Assert.Contains("T5037", play.log);
		play.Do("rclick", "wait 1");
		Assert.IsType<BattlePlayerTurnState>(board.CurrentState);
	}

	[Fact]
	public void AnAutoBattleGivesItsWinnerTwentyExperience()
	{
		new Play("StartGame").Load("Strategy");
		Fleet attack = Informations.Instance.GetFaction(2).fleets[0], defence = Informations.Instance.GetFaction(3).fleets[0];
		Commander attacker = Informations.Instance.GetCommander(attack.commander), defender = Informations.Instance.GetCommander(defence.commander);
		int attackExp = attacker.exp, defenceExp = defender.exp;
		// The test treats a result of 0 as a win for the attacker. The three null arguments are
		// the two aid fleets and the planet.
		int result = GameObject.Find("StrategyController").GetComponent<StrategyController>().autoCtrl.AutoBattle(attack, defence, null, null, null);
		// Every unit of scenario 1 is worth 100: no experience for a loss (100/500) or a kill (100/200).
		Assert.Equal(result == 0 ? 20 : 0, attacker.exp - attackExp);
		Assert.Equal(result == 0 ? 0 : 20, defender.exp - defenceExp);
	}

	[Fact]
	public void AnAutoBattleFightsAPlanetsFortStandingInALaterSlot()
	{
		new Play("StartGame").Load("Strategy");
		Fleet attack = Informations.Instance.GetFaction(2).fleets[0];
		Planet planet = Informations.Instance.GetPlanet(3);
		// This takes the planet's first non-empty fort slot. First throws if the planet has no
		// fort.
		int fort = planet.forts.First(f => f > 0);
		// The fort is moved into slot 1 and every other slot is emptied, so only that slot can
		// hold it.
		planet.forts = new int[] { 0, fort, 0, 0, 0 };
		int result = GameObject.Find("StrategyController").GetComponent<StrategyController>().autoCtrl.AutoBattle(attack, null, null, null, planet);
		// The fort falls when the attackers win, its own slot cleared.
		Assert.Equal(result == 0 ? 0 : fort, planet.forts[1]);
	}

	// The battle's rules: the hit chance, damage, counters, the move area, losses.

	[Fact]
	public void TheHitChanceIsTheWeaponsLessTheCoverAndADodge()
	{
		Battle(out BattleController board);
		Troop attacker = board.playerTroops[3], target = board.enemyTroops[2];
		Weapon weapon = attacker.Weapons[0];
		// A reef under the target takes 10 off the hit chance.
		int cover = board.GetTile(target.point).isReef ? 10 : 0;
		// On a reef the three calls give 70, 60 and 70. The third true drops the cover, leaving 80
		// minus the dodge's 10.
		Assert.Equal(80 - cover, attacker.CheckHit(target, weapon));
		Assert.Equal(70 - cover, attacker.CheckHit(target, weapon, true));
		Assert.Equal(70, attacker.CheckHit(target, weapon, true, true));
		// Shells (damage type 2) always hit.
		Assert.Equal(100, board.playerTroops[1].CheckHit(target, board.playerTroops[1].Weapons[0], true));
	}

	[Fact]
	public void DamageGrowsFromTheSideAndBehindAndAShieldStopsItsKind()
	{
		Battle(out BattleController board);
		Troop attacker = board.playerTroops[2], target = board.enemyTroops[2];
		Weapon weapon = attacker.Weapons[0];
		Dictionary<Facings, int> damage = new Dictionary<Facings, int>();
		// All four directions are tried. Directions that give the same facing overwrite one
		// another with the same value.
		for (int d = 0; d < 4; d++)
		{
			target.dir = (Directions)d;
			damage[attacker.GetFacing(target)] = attacker.GetDamage(target, weapon);
		}
		// Against the 300 front damage, the back gives 390 (times 1.3) and a side gives 360 (times
		// 1.2).
		Assert.Equal(300, damage[Facings.Front]);
		Assert.Equal(390, damage[Facings.Back]);
		if (damage.ContainsKey(Facings.Side)) Assert.Equal(360, damage[Facings.Side]);
		target.dir = Directions.North;
		int open = attacker.GetDamage(target, weapon);
		// A beam field (22) stops beams (damage type 3); the barrier (21) halves what comes through.
		Assert.Equal(0, attacker.GetDamage(target, weapon, Informations.Instance.GetUnitWeapon(22)));
		Assert.Equal(open / 2, attacker.GetDamage(target, weapon, Informations.Instance.GetUnitWeapon(21)));
		Assert.Equal(open, attacker.GetDamage(target, weapon, Informations.Instance.GetUnitWeapon(23)));
	}

	[Fact]
	public void ACounterOnTheMapLosesMostOfItsDamageAgainstADefendingTroop()
	{
		Play play = Battle(out BattleController board);
		Troop attacker = board.playerTroops[3], target = board.enemyTroops[2];
		Weapon weapon = attacker.Weapons[0];
		// Effect 45 is added to the target for 1 before the counter's damage is computed.
		target.AddEffect(new TroopEffect(45, 1));
		// The fourth argument, true, marks the damage as a counter, which the test expects to be
		// lower than normal damage.
		int damage = attacker.GetDamage(target, weapon, null, true), power = target.currentPower;
		Assert.True(damage < attacker.GetDamage(target, weapon));
		// The attack runs as a coroutine, which plays out over the waits that follow.
		attacker.StartCoroutine(attacker.AttackNormal(target, weapon, true, 1));
		play.Do("wait 5");
		Assert.Equal(power - damage, target.currentPower);
	}

	[Fact]
	public void TheMoveAreaKeepsToDiscoveredOpenTilesWithinTheMove()
	{
		Battle(out BattleController board);
		foreach (Troop troop in board.playerTroops)
		{
			Dictionary<Point, MoveRange> area = board.GetMoveArea(troop);
			Assert.Contains(troop.point, area.Keys);
			Assert.All(area.Keys, p => Assert.True(board.GetTile(p).discover && !board.GetTile(p).isReef));
			// Every tile in the area lies within the troop's currentMove by Manhattan distance.
			Assert.All(area.Keys, p => Assert.True(System.Math.Abs(p.x - troop.point.x) + System.Math.Abs(p.y - troop.point.y) <= troop.currentMove));
			// No discovered enemy tile is ever a move target.
			Assert.DoesNotContain(board.enemyTroops.Select(e => e.point), p => board.GetMoveTargetArea(troop).ContainsKey(p) && board.GetTile(p).discover);
		}
	}

	[Fact]
	public void ATroopIsDestroyedAtNoPowerAndRoutsAtNoMorale()
	{
		Battle(out BattleController board);
		Troop troop = board.enemyTroops[1];
		// A troop with power and morale left reports 0.
		Assert.Equal(0, troop.CheckDead());
		troop.currentMorale = 0;
		Assert.Equal(2, troop.CheckDead());
		troop.currentPower = 0;
		// With power and morale both at zero the code reports 1, so having no power wins over
		// having no morale.
		Assert.Equal(1, troop.CheckDead());
	}
}
