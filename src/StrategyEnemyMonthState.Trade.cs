/*
 * Settles an enemy faction's trade: its tradeLog sets a gold bonus for its treasury, the player's
 * counsellor reports the result, then the log is cleared.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 策略状态（EnumStrategyState.EnemyMonth的控制）
/// </summary>
public partial class StrategyEnemyMonthState : StrategyState
{
	IEnumerator CheckTradeResult(int factionId)
	{
		Faction enemy = Informations.Instance.GetFaction(factionId);
		int gold = 2000;
		// tradeLog[1] picks the base: up to 2 gives 2000, up to 4 gives 3000, up to 6 gives 4000,
		// else 5000.
		if (enemy.tradeLog[1] <= 2)
			gold = 2000;
		else if (enemy.tradeLog[1] <= 4)
			gold = 3000;
		else if (enemy.tradeLog[1] <= 6)
			gold = 4000;
		else
			gold = 5000;

		// Example: tradeLog[0]=1 and tradeLog[2]=2 with roll 1.8 gives rate 1.8; base 3000 then
		// yields 5400.
		float rate = (1 + enemy.tradeLog[0]) * 0.5f;
		switch (enemy.tradeLog[2])
		{
			case 1:
				rate *= Random.Range(2.0f, 3.0f);
				break;
			case 2:
				rate *= Random.Range(1.5f, 2.0f);
				break;
			case 3:
				rate *= Random.Range(0.3f, 0.5f);
				break;
		}
		// Truncating before multiplying rounds the bonus down to a whole hundred.
		int bonus = (int)(gold * rate * 0.01) * 100;
		enemy.gold += bonus;

		Faction faction = Informations.Instance.GetFaction(Controller.playFaction);
		string troopType = LanguageCollect.Instance.GetMenuName(enemy.tradeLog[1] + 3040);
		string player = LanguageCollect.Instance.GetMenuName(enemy.name);
		string playerLeader = LanguageCollect.Instance.GetMenuName(faction.leaderTitle);

		// Other tradeLog[2] values show no dialogue and leave the rate unscaled, but gold is still
		// added.
		switch (enemy.tradeLog[2])
		{
			case 1:
				yield return StartCoroutine(owner.dialogueCtrl.TalkShort(faction.GetCounsellor(),
					LanguageCollect.Instance.GetMenuName(3059, playerLeader, player, troopType), null, true));
				break;
			case 2:
				yield return StartCoroutine(owner.dialogueCtrl.TalkShort(faction.GetCounsellor(),
					LanguageCollect.Instance.GetMenuName(3060, playerLeader, player, troopType), null, true));
				break;
			case 3:
				yield return StartCoroutine(owner.dialogueCtrl.TalkShort(faction.GetCounsellor(),
					LanguageCollect.Instance.GetMenuName(3061, playerLeader, player, troopType), null, true));
				break;
		}

		// A zeroed five-entry log replaces the old one.
		enemy.tradeLog = new int[5];
	}
}
