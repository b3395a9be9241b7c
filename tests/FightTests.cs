using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class FightTests
{
	[Fact]
	public void PlayerAttackPlaysTheFightAndTheMapShowsItsResult()
	{
		Play play = Battle(out BattleController board);
		// Mold 2's weapon always hits (damage type 2); mold 5 answers from range 2.
		(Troop player, Troop enemy) = Pair(board, 2, 5, 6);
		AttackFromTheMenu(play, board, player, enemy);
		Assert.NotNull(GameObject.Find("fightUnit2(Clone)").GetComponent<FightUnit2>());
		Assert.NotNull(GameObject.Find("fightUnit5(Clone)").GetComponent<FightUnit5>());
		play.Do("wait 20");
		Assert.Contains("music: 20PlayerFight", play.log);
		Assert.DoesNotContain(play.log, line => line.Contains("Exception"));
		Assert.IsType<BattlePlayerTurnState>(board.CurrentState);
		Assert.True(player.actionOver);
		Assert.Equal(90, player.currentEnergy);
		Assert.True(enemy.currentPower < 1200);
		Assert.Equal(enemy.currentPower + " / 1200", board.fightCtrl.uiCtrl.enemyPowerCountText.text);
		Assert.Equal(player.currentPower + " / 600", board.fightCtrl.uiCtrl.playerPowerCountText.text);
		ShowsOnTheMap(player);
		ShowsOnTheMap(enemy);
	}

	[Fact]
	public void TheFightChecksSwitchTurnsTheFightViewOff()
	{
		Play play = Battle(out BattleController board);
		(Troop player, Troop enemy) = Pair(board, 2, 5, 6);
		AttackFromTheMenu(play, board, player, enemy, "bar fightCheckCtrl/fightViewBar 0");
		play.Do("wait 20");
		Assert.False(Informations.Instance.isfightView);
		Assert.DoesNotContain("music: 20PlayerFight", play.log);
		Assert.True(player.actionOver);
		Assert.True(enemy.currentPower < 1200);
	}

	[Fact]
	public void EnemyAttackWaitsForTheDefenceChoiceAndPlaysIt()
	{
		Play play = Battle(out BattleController board);
		for (int turn = 0; turn < 10 && !board.fightCheckCtrl.gameObject.activeSelf; turn++)
		{
			play.Do("click turnEndButton", "wait 1", "click okButton");
			for (int i = 0; i < 60 && !board.fightCheckCtrl.gameObject.activeSelf && !(board.CurrentState is BattlePlayerTurnState); i++)
			{
				play.Do("wait 1");
			}
		}
		Assert.True(board.fightCheckCtrl.counterCommandBack.activeSelf);
		play.Do("wait 1", "click selectOption(Clone)#0", "click counterFightButton", "wait 1");
		Assert.False(board.fightCheckCtrl.gameObject.activeSelf);
		Assert.True(board.fightCtrl.fightUI.activeSelf);
		for (int i = 0; i < 30 && board.fightCtrl.fightUI.activeSelf; i++)
		{
			play.Do("wait 1");
		}
		play.Do("wait 2");
		Assert.Contains("music: 21EnemyFight", play.log);
		Assert.DoesNotContain(play.log, line => line.Contains("Exception"));
		Troop attacker = board.fightCtrl.enemyTroop;
		Assert.True(attacker.currentEnergy < 100);
		ShowsOnTheMap(attacker);
		ShowsOnTheMap(board.fightCtrl.playerTroop);
	}

	[Fact]
	public void ShieldsTwentyTwoAndThreeAbsorbTheirDamageTypeAndTwentyOneReducesAny()
	{
		Play play = Battle(out BattleController board);
		// Shield 22 (mold 13) against mold 3's damage type 3, shield 23 (mold 5) against mold 4's damage type 4.
		foreach ((int shielded, int attacking, int x) in new[] { (13, 3, 6), (5, 4, 7) })
		{
			(Troop player, Troop enemy) = Pair(board, shielded, attacking, x);
			Fight(play, board, board.fightCtrl.AIAttacPlayer(enemy, player, enemy.Weapons[0], -1, true, false));
			Assert.Equal(1200, player.currentPower);
			Assert.Equal(90, player.currentEnergy);
			Assert.Equal(90, enemy.currentEnergy);
		}
		// Shield 21 (mold 9) lets mold 4's two sure hits through at the shielded damage.
		(Troop barrier, Troop shooter) = Pair(board, 9, 4, 5);
		shooter.AddEffect(new TroopEffect(34, 1));
		Weapon weapon = shooter.Weapons[0];
		int shielded21 = shooter.GetDamage(barrier, weapon, barrier.Shield);
		Assert.True(shielded21 < shooter.GetDamage(barrier, weapon));
		Fight(play, board, board.fightCtrl.AIAttacPlayer(shooter, barrier, weapon, -1, true, false));
		Assert.Equal(1200 - 2 * shielded21, barrier.currentPower);
		Assert.Equal(90, barrier.currentEnergy);
		Assert.DoesNotContain(play.log, line => line.Contains("Exception"));
	}

	[Fact]
	public void TheDefenderCountersWithItsChosenWeaponOrDodges()
	{
		Play play = Battle(out BattleController board);
		(Troop player, Troop enemy) = Pair(board, 2, 3, 6);
		Fight(play, board, board.fightCtrl.AIAttacPlayer(enemy, player, enemy.Weapons[0], 0, false, false));
		// Mold 2's answer always hits; both paid their weapon's energy.
		Assert.True(enemy.currentPower < 800);
		Assert.Equal(90, player.currentEnergy);
		Assert.Equal(90, enemy.currentEnergy);
		Assert.True(enemy.actionOver);
		(Troop dodger, Troop other) = Pair(board, 2, 3, 7);
		Fight(play, board, board.fightCtrl.AIAttacPlayer(other, dodger, other.Weapons[0], -1, false, true));
		Assert.Equal(800, other.currentPower);
		Assert.Equal(100, dodger.currentEnergy);
		Assert.Equal(90, other.currentEnergy);
		Assert.DoesNotContain(play.log, line => line.Contains("Exception"));
	}

	[Fact]
	public void AnEnemyKilledByTheCounterFiresNoFollowUpVolley()
	{
		Play play = Battle(out BattleController board);
		// Mold 4's beam (damage type 4) fires again under effect 48; the player's sure answer finishes it at 1 power.
		(Troop player, Troop enemy) = Pair(board, 5, 4, 6);
		player.AddEffect(new TroopEffect(34, 1));
		enemy.AddEffect(new TroopEffect(48, 1));
		enemy.currentPower = 1;
		Fight(play, board, board.fightCtrl.AIAttacPlayer(enemy, player, enemy.Weapons[0], 0, false, false));
		Assert.True(enemy.isDestory);
		Assert.Equal(90, enemy.currentEnergy);
	}

	[Fact]
	public void AFollowUpVolleyThatMissesKeepsTheHitsAndDamageOnThePanel()
	{
		Play play = Battle(out BattleController board);
		// Mold 4's beam fires again under effect 48; its first shot is sure (effect 34), then the player's smoke (effect 55) turns the rest aside.
		(Troop player, Troop enemy) = Pair(board, 5, 4, 6);
		enemy.AddEffect(new TroopEffect(48, 1));
		enemy.AddEffect(new TroopEffect(34, 1));
		FightUIController panel = board.fightCtrl.uiCtrl;
		string hitLabel = LanguageCollect.Instance.GetMenuName(2236);
		bool done = false;
		board.StartCoroutine(Then(board.fightCtrl.AIAttacPlayer(enemy, player, enemy.Weapons[0], -1, false, false), () => done = true));
		for (int i = 0; i < 200 && panel.playerHitText.text != hitLabel; i++)
		{
			play.Do("wait 0.05");
		}
		player.AddEffect(new TroopEffect(55, 1));
		for (int i = 0; i < 60 && !done; i++)
		{
			play.Do("wait 1");
		}
		Assert.True(done);
		Assert.Equal(80, enemy.currentEnergy);
		Assert.Equal(hitLabel, panel.playerHitText.text);
		Assert.Equal((1200 - player.currentPower).ToString(), panel.playerDamageCount.text);
	}

	[Fact]
	public void StruckFromBehindOnlyAUnitWithAbilityEighteenAnswers()
	{
		Play play = Battle(out BattleController board);
		// Molds 23 and 7 differ only in ability 18; their weapon reaches the next tile and always hits.
		foreach ((int mold, int x) in new[] { (23, 6), (7, 7) })
		{
			(Troop player, Troop enemy) = Pair(board, 2, mold, x);
			enemy.dir = player.point.GetDirection(enemy.point);
			// A third of its power left: the team fires one shot, and the target lives to answer.
			player.currentPower = 200;
			Assert.Equal(Facings.Back, player.GetFacing(enemy));
			Fight(play, board, board.fightCtrl.PlayerAttackAI(player, enemy, player.Weapons[0]));
			Assert.Equal(mold == 23, player.currentPower < 200);
			Assert.Equal(mold == 23 ? 90 : 100, enemy.currentEnergy);
		}
	}

	[Fact]
	public void ThePlayersFlankShowsAmongItsBuffsOffTheReefsAsTheEnemys()
	{
		Play play = Battle(out BattleController board);
		(Troop player, Troop enemy) = Pair(board, 5, 3, 6);
		player.dir = enemy.point.GetDirection(player.point);
		Assert.Equal(Facings.Back, enemy.GetFacing(player));
		Fight(play, board, board.fightCtrl.AIAttacPlayer(enemy, player, enemy.Weapons[0], -1, false, true));
		string back = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetUnitEffect(29).name);
		Assert.Contains(back, board.fightCtrl.uiCtrl.playerBuffList.GetComponentsInChildren<BuffShow>().Select(b => b.buffNameText.text));
	}

	[Fact]
	public void AnAmbushIsNeverAnsweredAndCostsTheBackHitMorale()
	{
		Play play = Battle(out BattleController board);
		// The player's diving troop strikes from the menu with two sure shots; the target cannot answer.
		(Troop diver, Troop target) = Pair(board, 3, 5, 6);
		diver.AddEffect(new TroopEffect(15, 1));
		diver.AddEffect(new TroopEffect(34, 1));
		AttackFromTheMenu(play, board, diver, target);
		play.Do("wait 20");
		Assert.True(target.currentPower < 1200);
		Assert.Equal(100, target.currentEnergy);
		Assert.Equal(80, target.currentMorale);
		Assert.Equal(90, diver.currentEnergy);
		// An enemy's diving troop revealed: the player's troop is struck the same way.
		(Troop struck, Troop hidden) = Pair(board, 5, 3, 7);
		hidden.AddEffect(new TroopEffect(15, 1));
		hidden.AddEffect(new TroopEffect(34, 1));
		Fight(play, board, board.fightCtrl.AIAmbushPlayer(hidden, struck, 0));
		Assert.True(struck.currentPower < 1200);
		Assert.Equal(100, struck.currentEnergy);
		Assert.Equal(80, struck.currentMorale);
		Assert.DoesNotContain(play.log, line => line.Contains("Exception"));
	}

	[Fact]
	public void EveryMoldAttacksAndIsHitAliveAndDead()
	{
		Play play = Battle(out BattleController board);
		foreach (int mold in Enumerable.Range(1, 99))
		{
			(Troop player, Troop enemy) = Pair(board, mold, mold, 6);
			// Every shot lands but for a ghost's dodge, so the target's class plays its hit; then it is finished at 1 power.
			for (int i = 0; i < 6 && !enemy.isDestory; i++)
			{
				player = player.isDestory ? Settle(board, mold, Sides.Player, new Point(6, 6)) : player;
				player.AddEffect(new TroopEffect(34, 1));
				Fight(play, board, board.fightCtrl.PlayerAttackAI(player, enemy, player.Weapons[0]));
				enemy.currentPower = 1;
				enemy.currentEnergy = 0;
			}
			Assert.True(enemy.isDestory, "mold " + mold);
			Assert.DoesNotContain(play.log, line => line.Contains("Exception"));
		}
	}

	// The map's power, energy and morale bars end on the troop's values.
	static void ShowsOnTheMap(Troop troop)
	{
		Assert.Equal((float)troop.currentPower / troop.MaxPower, troop.pow.fillAmount, 3);
		Assert.Equal((float)troop.currentEnergy / troop.MaxEnergy, troop.en.fillAmount, 3);
		Assert.Equal((float)troop.currentMorale / troop.MaxMorale, troop.mo.fillAmount, 3);
	}

	// A player troop facing an enemy one, each a new troop of its mold placed by the board as the battle's own set-up places them
	// (columns 4 to 7, rows 3 to 13 hold no start tile and no reef on any space map).
	static (Troop, Troop) Pair(BattleController board, int playerMold, int enemyMold, int x)
	{
		return (Settle(board, playerMold, Sides.Player, new Point(x, 6)), Settle(board, enemyMold, Sides.Enemy, new Point(x, 7)));
	}

	static Troop Settle(BattleController board, int mold, Sides side, Point point)
	{
		Fleet fleet = side == Sides.Player ? BattleController.attackFleet : BattleController.defenceFleet;
		return board.SettleUnit(new Unit(mold, 0, fleet, false), point, side == Sides.Player ? Directions.East : Directions.West, side, false);
	}

	// One exchange as the battle states start it, run to its end.
	static void Fight(Play play, BattleController board, IEnumerator exchange)
	{
		bool done = false;
		board.StartCoroutine(Then(exchange, () => done = true));
		for (int i = 0; i < 60 && !done; i++)
		{
			play.Do("wait 1");
		}
		Assert.True(done);
	}

	static IEnumerator Then(IEnumerator exchange, Action done)
	{
		yield return exchange;
		done();
	}

	// The troop's menu: attack, its first weapon, the target on the map, then (after any commands on the fight check) its fight button.
	static void AttackFromTheMenu(Play play, BattleController board, Troop attacker, Troop target, params string[] onTheCheck)
	{
		board.CheckFog();
		play.Do(At(attacker), "wait 1", "click TroopActButton(Clone)#0/button", "wait 1", "click TroopActButton(Clone)#0/button", "wait 1", At(target), "wait 1");
		play.Do(onTheCheck).Do("click attackFightButton", "wait 2");
	}

	static string At(Troop troop)
	{
		Vector3 p = troop.transform.position;
		return "mouse " + p.x.ToString(CultureInfo.InvariantCulture) + " " + p.y.ToString(CultureInfo.InvariantCulture);
	}

	static Play Battle(out BattleController board)
	{
		Play play = FleetUnitTests.Battle();
		board = GameObject.Find("Board").GetComponent<BattleController>();
		return play;
	}
}
