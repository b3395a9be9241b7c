/*
 * Builds the strategy map by creating fog, fleets and planets, then centres the camera on the
 * player faction's greatest planet or its leader's fleet. It then hands off to the main state, or
 * to the enemy-month state when a battle report shows another faction attacked.
 */
using UnityEngine;
using System.Collections;

public class StrategyInitState : StrategyState
{
	public override void Enter()
	{
		base.Enter();

		owner.fadeIn.SetActive(true);

		StartCoroutine(Init());
	}

	IEnumerator Init()
	{
		owner.UILanguage.MainMenuShow();

		owner.CreateFog();
		owner.CreateFleets();
		owner.CreatePlanets();

		Point point = new Point(0, 0);
		Faction f = Informations.Instance.GetFaction(Controller.playFaction);
		int greatestPlanet = f.GetGreatestPlanet();
		if (greatestPlanet > 0)
		{
			point = Informations.Instance.GetPlanet(greatestPlanet).point;
		}
		else
		{
			// With no positive planet id, the fleets are scanned back to front without breaking,
			// so the lowest-index unlost fleet led by the leader wins; with none, the camera stays
			// at (0,0).
			for (int i = f.fleets.Count - 1; i >= 0; i--)
			{
				if (f.fleets[i].commander == f.leader && f.fleets[i].lost == 0)
				{
					point = f.fleets[i].point;
				}
			}
		}

		owner.SetCam(owner.PointtoPos(point));

		yield return new WaitForSeconds(0.1f);

		//カメラを設定
		owner.isCamControll = false;

		//選択地点初期化
		owner.selectPoint = new Point(-1, -1);

		if (Informations.Instance.battleReport != null)
		{
			// A report whose attacking fleet belongs to the player returns to the main state; any
			// other attacker runs the enemy month first.
			if (Informations.Instance.battleReport.attackFleet.faction == Controller.playFaction)
			{
				owner.ChangeState<StrategyMainState>();
			}
			else
			{
				owner.ChangeState<StrategyEnemyMonthState>();
			}
		}
		else
		{
			owner.ChangeState<StrategyMainState>();
		}
	}
}
