/*
 * Asks the player to confirm ending the month when the faction can still do something useful. The
 * check is either that no policy is learned yet and an available policy is affordable, or that a
 * fleet has not lost and has not acted. Enter starts MoveCenter, which shows a counsellor dialogue
 * and then wires OK to end the month and cancel to open policies or return to the main state. A
 * right-click while instate is set reruns only the policy check and takes the matching cancel
 * path. Every button coroutine clears instate and the dialogue listeners first, so only one path
 * proceeds.
 */
using System.Collections;
using Smooth.Slinky;
using UnityEngine;
using UnityEngine.Events;

public class StrategyEndMonthCheckState : StrategyState
{
	/// <summary>
	/// Set in Enter and cleared by each button coroutine, so the right-click shortcut in Update
	/// fires at most once per visit.
	/// </summary>
	private bool instate;

	public override void Enter()
	{
		base.Enter();
		owner.isCamControll = false;
		instate = true;
		StartCoroutine(MoveCenter());
	}

	protected override void AddListeners()
	{
	}

	/// <summary>
	/// Clears the shared dialogue buttons before any state change, so the delegates added in
	/// MoveCenter cannot start a second coroutine.
	/// </summary>
	protected override void RemoveListeners()
	{
		owner.dialogueCtrl.okButton.onClick.RemoveAllListeners();
		owner.dialogueCtrl.cancelButton.onClick.RemoveAllListeners();
	}

	public override void Exit()
	{
		base.Exit();
	}

	private void Update()
	{
		// The shortcut repeats only the policy check and not the idle-fleet check, so it goes to
		// the policy state if a policy is affordable and back to the main state otherwise.
		if (Input.GetMouseButtonUp(1) && instate)
		{
			Faction faction = Informations.Instance.GetFaction(Controller.playFaction);
			bool hasLearnedPolicy = false;
			// Only the first 30 policy slots are scanned, and any slot with learned == 1
			// suppresses the policy reminder.
			for (int i = 0; i < 30; i++)
			{
				if (faction.policyStatus[i].learned == 1)
				{
					hasLearnedPolicy = true;
					break;
				}
			}
			bool canAffordPolicy = false;
			System.Collections.Generic.List<int> ablePolicy = faction.GetAblePolicy();
			if (!hasLearnedPolicy && ablePolicy.Count > 0)
			{
				// Stops at the first able policy the faction can pay for, so gold 100 with costs
				// 150 and 80 gives true.
				for (int index = ablePolicy.Count - 1; index >= 0; index--)
				{
					int policy = ablePolicy[index];
					if (faction.gold >= faction.GetPolicyNeedGold(policy))
					{
						canAffordPolicy = true;
						break;
					}
				}
			}
			owner.dialogueCtrl.cancelButton.GetComponent<TalkUIButton>().Click();
			if (canAffordPolicy)
			{
				StartCoroutine(IGoPolicyButton());
			}
			else
			{
				StartCoroutine(IBackButton());
			}
		}
	}

	private IEnumerator MoveCenter()
	{
		Faction faction = Informations.Instance.GetFaction(Controller.playFaction);
		int counsellor = faction.GetCounsellor();
		bool hasLearnedPolicy = false;
		for (int i = 0; i < 30; i++)
		{
			if (faction.policyStatus[i].learned == 1)
			{
				hasLearnedPolicy = true;
				break;
			}
		}
		bool canAffordPolicy = false;
		System.Collections.Generic.List<int> ablePolicy = faction.GetAblePolicy();
		if (!hasLearnedPolicy && ablePolicy.Count > 0)
		{
			for (int index = ablePolicy.Count - 1; index >= 0; index--)
			{
				int policy = ablePolicy[index];
				if (faction.gold >= faction.GetPolicyNeedGold(policy))
				{
					canAffordPolicy = true;
					break;
				}
			}
		}
		bool hasIdleFleet = false;
		for (int fleetIndex = faction.fleets.Count - 1; fleetIndex >= 0; fleetIndex--)
		{
			if (faction.fleets[fleetIndex].lost == 0 && !faction.fleets[fleetIndex].actOver)
			{
				hasIdleFleet = true;
				break;
			}
		}
		// The policy reminder wins over the idle-fleet reminder, and both messages are formatted
		// with the leader's title.
		if (canAffordPolicy)
		{
			string policyMessage = LanguageCollect.Instance.GetMenuName(2231, LanguageCollect.Instance.GetMenuName(faction.leaderTitle));
			yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(counsellor, policyMessage, 1856, 2230));
			// Listeners are attached only after TalkTwoButton completes, so button clicks before
			// then run nothing from this state.
			owner.dialogueCtrl.okButton.onClick.AddListener(delegate
			{
				StartCoroutine(IEndMonthButton());
			});
			owner.dialogueCtrl.cancelButton.onClick.AddListener(delegate
			{
				StartCoroutine(IGoPolicyButton());
			});
		}
		else if (hasIdleFleet)
		{
			string fleetMessage = LanguageCollect.Instance.GetMenuName(2232, LanguageCollect.Instance.GetMenuName(faction.leaderTitle));
			yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(counsellor, fleetMessage, 1856, 1830));
			owner.dialogueCtrl.okButton.onClick.AddListener(delegate
			{
				StartCoroutine(IEndMonthButton());
			});
			owner.dialogueCtrl.cancelButton.onClick.AddListener(delegate
			{
				StartCoroutine(IBackButton());
			});
		}
	}

	private IEnumerator MoveRight()
	{
		yield return StartCoroutine(owner.dialogueCtrl.MoveOut(true));
		owner.ChangeState<StrategyMainState>();
	}

	private IEnumerator IGoPolicyButton()
	{
		instate = false;
		RemoveListeners();
		SoundController.Instance.PlaySound("Effect/UI/buttonH");
		yield return new WaitForSeconds(0.2f);
		yield return StartCoroutine(owner.dialogueCtrl.MoveOut(true));
		owner.ChangeState<StrategyPolicyState>();
	}

	private IEnumerator IEndMonthButton()
	{
		instate = false;
		RemoveListeners();
		SoundController.Instance.PlaySound("Effect/UI/buttonH");
		// If the ending check sets gameOver, nothing below runs and the state is left unchanged
		// here.
		yield return StartCoroutine(owner.ICheckGameEnding());
		if (!owner.gameOver)
		{
			Faction faction = Informations.Instance.GetFaction(Controller.playFaction);
			// Every fleet that has not lost and has not acted is forced to done, its controller is
			// notified, and moveBackPoint is reset to (-1, -1).
			for (int i = 0; i < faction.fleets.Count; i++)
			{
				Fleet fleet = faction.fleets[i];
				if (!fleet.actOver && fleet.lost == 0)
				{
					fleet.actOver = true;
					fleet.controller.CheckActOver();
					fleet.moveBackPoint = new Point(-1, -1);
				}
			}
			yield return new WaitForSeconds(0.2f);
			owner.strategyUpUI.AnchorTo(owner.upMenuTransformUp, 0.2f);
			yield return StartCoroutine(owner.dialogueCtrl.MoveOut(true));
			owner.strategyUpUI.gameObject.SetActive(false);
			// The acting faction is reset to 0 before control passes to StrategyEnemyMonthState.
			Informations.Instance.actingFaction = 0;
			owner.ChangeState<StrategyEnemyMonthState>();
		}
	}

	private IEnumerator IBackButton()
	{
		instate = false;
		RemoveListeners();
		SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
		yield return new WaitForSeconds(0.2f);
		// MoveRight slides the dialogue out and then returns to StrategyMainState.
		StartCoroutine(MoveRight());
	}
}
