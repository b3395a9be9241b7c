using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// A battle reached as a player reaches it: from the title's new game, over the map, to the fight and back.
/// </summary>
public class CampaignBattleTests
{
	[Fact]
	public void AFleetMarchedOnTheEnemysHomeFightsThereTakesAnAttackAsAFightAndRetreatsToTheMap()
	{
		Play play = new Play("StartGame").Do(StrategyTests.newGame);
		StrategyController map = StrategyTests.Settle(play);
		Fleet fleet = Informations.Instance.GetFaction(Controller.playFaction).fleets[1];
		Fleet enemy = Informations.Instance.GetFaction(3).fleets[0];
		Planet home = Informations.Instance.GetPlanet(3);
		// The second fleet goes four cells east a month and rests; the month ends.
		for (int month = 1; month < 3; month++)
		{
			play.Do("click fleetHeadButton#1", "wait 1", StrategyTests.Click(new Point(fleet.point.x + 4, fleet.point.y)), "wait 2", "click restButton", "wait 1", "rclick", "wait 1",
				"click endMonthButton", "wait 1");
			StrategyTests.KeyUntil(play, () => StrategyTests.Active(map.dialogueCtrl.okButton));
			play.Do("click okButton", "wait 1");
			StrategyTests.Settle(play);
		}
		// The third month, beside the enemy's home planet where its fleet stands: the attack, and the choice to fight.
		play.Do("click fleetHeadButton#1", "wait 1", StrategyTests.Click(new Point(home.point.x - 1, home.point.y)), "wait 2", "click attackButton", "wait 1", StrategyTests.Click(home.point));
		StrategyTests.KeyUntil(play, () => StrategyTests.Active(map.dialogueCtrl.okButton) && StrategyTests.Active(map.dialogueCtrl.checkButton));
		play.Do("click okButton");
		BattleController board = null;
		for (int i = 0; i < 40 && !(board != null && board.CurrentState is BattlePlayerTurnState); i++)
		{
			play.Do("key", "wait 1");
			board = GameObject.Find("Board")?.GetComponent<BattleController>();
		}
		Assert.IsType<BattlePlayerTurnState>(board.CurrentState);
		Assert.Equal(3, Controller.month);
		Assert.Equal(fleet, BattleController.attackFleet);
		Assert.Equal(enemy, BattleController.defenceFleet);
		Assert.Equal(home.id, BattleController.planetId);
		Assert.Equal(fleet.units, board.playerTroops.Select(t => t.unit));
		Assert.Equal(enemy.units, board.enemyTroops.Select(t => t.unit));
		Assert.Equal(home.FortCount(), board.defenceForts.Count);
		// The fight view on: the turns ended until an enemy troop attacks; met head on, the exchange plays as a fight.
		Assert.True(Informations.Instance.isfightView);
		for (int turn = 0; turn < 10 && !board.fightCheckCtrl.counterCommandBack.activeInHierarchy; turn++)
		{
			play.Do("click turnEndButton", "wait 1", "click okButton");
			for (int i = 0; i < 30 && !board.fightCheckCtrl.counterCommandBack.activeInHierarchy && !(board.CurrentState is BattlePlayerTurnState); i++)
			{
				play.Do("wait 1");
			}
		}
		play.Do("wait 1", "click counterFightButton", "wait 1");
		Assert.True(board.fightCtrl.fightUI.activeSelf);
		Assert.Contains(board.fightCtrl.playerTroop, board.playerTroops);
		Assert.Contains(board.fightCtrl.enemyTroop, board.enemyTroops);
		for (int i = 0; i < 30 && board.fightCtrl.fightUI.activeSelf; i++)
		{
			play.Do("wait 1");
		}
		Assert.Contains("music: 21EnemyFight", play.log);
		// Any further attack of the turn met the same way, until the player's turn.
		for (int i = 0; i < 60 && !(board.CurrentState is BattlePlayerTurnState); i++)
		{
			if (board.fightCheckCtrl.counterCommandBack.activeInHierarchy) play.Do("wait 1", "click counterFightButton");
			play.Do("wait 1", "key");
		}
		Assert.IsType<BattlePlayerTurnState>(board.CurrentState);
		// The retreat: its results, and the map again, where the fleet is lost.
		play.Do("click commandButton", "wait 1", "click retreatButton", "wait 3", "click okButton", "wait 3", "key", "wait 3", "click battleEndCtrl/retreatBack/retreatButton");
		for (int i = 0; i < 30 && Informations.Instance.battleReport != null; i++)
		{
			play.Do("wait 1", "key");
		}
		map = StrategyTests.Settle(play);
		Assert.Equal(2, play.log.Count(l => l == "== scene Strategy =="));
		Assert.Null(Informations.Instance.battleReport);
		Assert.Equal(3, fleet.lost);
		Assert.Equal(3, Controller.month);
		Assert.DoesNotContain(play.log, l => l.Contains("Exception"));
	}
}
