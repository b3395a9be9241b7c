/*
 * Checks a scenario fleet's make-up, troop level-ups and the expiry of troop effects; the last two
 * run inside a Battle scene that the shared Battle helper sets up. That helper starts a fresh Play
 * on the title and fills BattleController's static fleets and planet before it loads the Battle
 * scene. It then presses keys until the board reaches the player's turn, and FightTests starts its
 * fights from there.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FleetUnitTests
{
	[Fact]
	public void ScenarioFleetHoldsItsFlagshipAndListedUnits()
	{
		new Play("StartGame");
		Faction faction = Informations.Instance.GetFaction(2);
		Fleet fleet = faction.fleets[0];
		Assert.Equal(2, fleet.commander);
		Assert.Equal(new Point(6, 4), fleet.point);
		// The flagship comes first and is the only unit flagged as one; the scenario's listed
		// molds follow it.
		Assert.Equal(new[] { 5, 2, 3, 4 }, fleet.units.Select(u => u.Mold));
		Assert.Equal(new[] { true, false, false, false }, fleet.units.Select(u => u.flagShip));
		Assert.Equal(23, fleet.units[0].Shield.id);
		Unit unit = fleet.units[3];
		Assert.Equal(3, unit.Type);
		Assert.Equal(1000, unit.power);
		Assert.Equal(new[] { 9, 14 }, unit.Weapons.Select(w => w.id));
		// WeaponCounts lines up with Weapons: two of weapon 9 and one of weapon 14.
		Assert.Equal(new[] { 2, 1 }, unit.WeaponCounts);
		Assert.Equal(new[] { 5, 2, 3 }, faction.fleets[1].units.Select(u => u.Mold));
	}

	[Fact]
	public void ExperienceRaisesTheLevelAtTheTableThreshold()
	{
		Play play = Battle();
		BattleController board = GameObject.Find("Board").GetComponent<BattleController>();
		Troop plain = board.playerTroops[1];
		Troop tripled = board.playerTroops[2];
		tripled.AddEffect(new TroopEffect(35, 1));
		// These asserts put level 1 at 1100 exp. The plain troop's 1099 stops one short. Effect 35
		// turns the other troop's 400 into 1200, which passes the threshold at once.
		plain.StartCoroutine(plain.CheckLevelUp(1099));
		tripled.StartCoroutine(tripled.CheckLevelUp(400));
		play.Do("wait 2");
		Assert.Equal(0, plain.unit.Level);
		Assert.Equal(0, plain.levelBack.childCount);
		Assert.Equal(1200, tripled.unit.Exp);
		Assert.Equal(1, tripled.unit.Level);
		// One more point takes the plain troop to 1100: level 1, and one child is added under
		// levelBack.
		plain.StartCoroutine(plain.CheckLevelUp(1));
		play.Do("wait 2");
		Assert.Equal(1, plain.unit.Level);
		Assert.Equal(1, plain.levelBack.childCount);
	}

	[Fact]
	public void EffectRunsOutAfterItsTurnsAtTurnEnd()
	{
		Play play = Battle();
		Troop troop = GameObject.Find("Board").GetComponent<BattleController>().playerTroops[0];
		// At turn end each effect loses one turn: effect 4 with 1 turn left is removed, and effect
		// 6 drops from 2 to 1.
		troop.AddEffect(new TroopEffect(4, 1));
		troop.AddEffect(new TroopEffect(6, 2));
		play.Do("click turnEndButton", "wait 1", "click okButton", "wait 1");
		TroopEffect left = Assert.Single(troop.effectList);
		Assert.Equal(6, left.effect.id);
		Assert.Equal(1, left.time);
	}

	// A space battle of scenario 1, faction 2's leader fleet against faction 3's, at the player's first turn.
	// change: the fleets as a saved campaign would hold them.
	internal static Play Battle(System.Action change = null)
	{
		Play play = new Play("StartGame");
		BattleController.attackFleet = Informations.Instance.GetFaction(2).fleets[0];
		BattleController.defenceFleet = Informations.Instance.GetFaction(3).fleets[0];
		// The aid fleets and the planet are set here so the battle is built with no aid and at
		// planet 0.
		BattleController.attackAidFleet = BattleController.defenceAidFleet = null;
		BattleController.planetId = 0;
		// change runs after the two fleets are chosen and before the scene loads, so the board is
		// built from whatever it edits.
		change?.Invoke();
		play.Load("Battle");
		BattleController board = GameObject.Find("Board").GetComponent<BattleController>();
		// The fleet's entry line waits for a key; how long the units take to enter depends on the map.
		for (int i = 0; i < 30 && !(board.CurrentState is BattlePlayerTurnState); i++)
		{
			// The loop is capped at 30 rounds, so a battle that never reaches the player's turn
			// ends the loop and fails the assert below.
			play.Do("wait 1", "key");
		}
		Assert.IsType<BattlePlayerTurnState>(board.CurrentState);
		return play;
	}
}
