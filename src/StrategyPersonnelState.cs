/*
 * Runs a strategy-map screen that slides in the personnel panel and lets the player browse their
 * commanders, then banish one, make one marshal or make one counsellor after a yes/no dialogue.
 * Enter slides the panel in and wires each commander button, and AddListeners wires the panel's
 * own buttons. Each action coroutine opens a confirmation through dialogueCtrl and then attaches
 * ok and cancel handlers to its buttons. The two bool fields gate input across these coroutines.
 * Banish, appoint and back slide the panel out and change to StrategyMainState.
 */
using System.Collections;
using Zaldalix.UnityAssets.Animation;
using UnityEngine;

public class StrategyPersonnelState : StrategyState
{
	/// <summary>
	/// True while the screen accepts new actions; it is cleared for the length of a running
	/// coroutine so repeated clicks or a right-click cannot start a second action on top of it.
	/// </summary>
	bool inState;
	/// <summary>
	/// True while a confirmation dialogue is waiting. IBanish, IAppointMarshal, IAppointCounsellor
	/// and ICheckBack act only when it is set and clear it first, so only one of them runs per
	/// dialogue.
	/// </summary>
	bool isTalkCheck;

	public override void Enter()
	{
		base.Enter();
		inState = true;
		isTalkCheck = false;
		// The dialogue mask stays on for the whole state; Exit turns it off again.
		owner.dialogueCtrl.mask.SetActive(true);
		owner.isCamControll = false;
		StartCoroutine(UIIn());
	}

	protected override void AddListeners()
	{
		owner.personnelCtrl.backButton.onClick.AddListener(() =>
		{
			StartCoroutine(IBackButton());
		});
		owner.personnelCtrl. skillButton.onClick.AddListener(() =>
		{
			StartCoroutine(ISkillButton());
		});
		owner.personnelCtrl.storyButton.onClick.AddListener(() =>
		{
			StartCoroutine(IStoryButton());
		});
		owner.personnelCtrl.pageUp.onClick.AddListener(() => { StartCoroutine(owner.personnelCtrl.IPageUp()); });
		owner.personnelCtrl.pageDown.onClick.AddListener(() => { StartCoroutine(owner.personnelCtrl.IPageDown()); });
		owner.personnelCtrl.banishButton.onClick.AddListener(() => { StartCoroutine(IBanishButton()); });
		owner.personnelCtrl.marshalButton.onClick.AddListener(() => { StartCoroutine(IMarshalButton()); });
		owner.personnelCtrl.counsellorButton.onClick.AddListener(() => { StartCoroutine(ICounsellorButton()); });
	}

	/// <summary>
	/// RemoveAllListeners drops every listener on these buttons, including any attached elsewhere.
	/// Commander buttons and the dialogue ok/cancel buttons are not cleared here.
	/// </summary>
	protected override void RemoveListeners()
	{
		owner.personnelCtrl.backButton.onClick.RemoveAllListeners();
		owner.personnelCtrl.skillButton.onClick.RemoveAllListeners();
		owner.personnelCtrl.storyButton.onClick.RemoveAllListeners();
		owner.personnelCtrl.pageUp.onClick.RemoveAllListeners();
		owner.personnelCtrl.pageDown.onClick.RemoveAllListeners();
		owner.personnelCtrl.banishButton.onClick.RemoveAllListeners();
		owner.personnelCtrl.marshalButton.onClick.RemoveAllListeners();
		owner.personnelCtrl.counsellorButton.onClick.RemoveAllListeners();
	}

	public override void Exit()
	{
		base.Exit();
		owner.dialogueCtrl.mask.SetActive(false);
	}

	private void Update()
	{
		// Right mouse release acts as cancel: with a dialogue open it clicks the dialogue's cancel
		// button and runs ICheckBack, otherwise it clicks the panel's back button and runs
		// IBackButton.
		if (inState && Input.GetMouseButtonUp(1))
		{
			if (isTalkCheck)
			{
				owner.dialogueCtrl.cancelButton.GetComponent<TalkUIButton>().Click();
				StartCoroutine(ICheckBack());
			}
			else
			{
				owner.personnelCtrl.backButton.GetComponent<RightUIButton>().Click();
				StartCoroutine(IBackButton());
			}
		}
	}

	IEnumerator UIIn()
	{
		// Placing the panel at the right-hand offset before activating it makes the slide start
		// from off to the side.
		owner.personnelCtrl.GetComponent<RectTransform>().anchoredPosition = owner.bigMenuTransformRight;
		owner.personnelCtrl.gameObject.SetActive(true);
		owner.personnelCtrl.Show();
		for (int i = 0; i < owner.personnelCtrl.commanderButtons.Count; i++)
		{
			// Copying i into a local gives each closure its own index; in a C# for loop every
			// lambda would otherwise share i and see its final value, commanderButtons.Count.
			int order = i;
			owner.personnelCtrl.commanderButtons[i].onClick.AddListener(() => { StartCoroutine(ISelectButton(order)); });
		}
		// The 0.2 second wait matches the AnchorTo duration, so the coroutine ends when the slide
		// has finished.
		owner.personnelCtrl.GetComponent<RectTransform>().AnchorTo(owner.bigMenuTransformCenter, 0.2f);
		yield return new WaitForSeconds(0.2f);
	}

	IEnumerator UIOut()
	{
		// When the panel is already inactive nothing happens, so a second call does not slide it
		// again.
		if (owner.personnelCtrl.gameObject.activeSelf)
		{
			owner.personnelCtrl.GetComponent<RectTransform>().AnchorTo(owner.bigMenuTransformRight, 0.2f);
			yield return new WaitForSeconds(0.2f);
			owner.personnelCtrl.gameObject.SetActive(false);
		}
	}

	IEnumerator IBanishButton()
	{
		if (inState)
		{
			inState = false;
			SoundController.Instance.PlaySound("Effect/UI/buttonL");
			var player = Informations.Instance.GetFaction(Controller.playFaction);
			// The selected commander is the button at personnelCtrl.order; its PersonnelButton.co
			// is the commander id passed to GetCommander.
			var co = Informations.Instance.GetCommander(owner.personnelCtrl.commanderButtons[owner.personnelCtrl.order]
				.GetComponent<PersonnelButton>().co);
			string mes = LanguageCollect.Instance.GetMenuName(2497,
				LanguageCollect.Instance.GetMenuName(player.leaderTitle),
				LanguageCollect.Instance.GetMenuName(co.name), LanguageCollect.Instance.GetMenuName(co.name));
			// Waits until the counsellor's two-button dialogue is shown before attaching the ok
			// and cancel handlers.
			yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(player.GetCounsellor(), mes, 1829, 1830));
			owner.dialogueCtrl.okButton.onClick.AddListener(() =>
			{
				StartCoroutine(IBanish());
			});
			owner.dialogueCtrl.cancelButton.onClick.AddListener(() =>
			{
				StartCoroutine(ICheckBack());
			});
			// isTalkCheck is set only after both handlers are attached, and inState is restored so
			// a right-click can now cancel the dialogue.
			isTalkCheck = true;
			inState = true;
		}
	}

	IEnumerator IMarshalButton()
	{
		if (inState)
		{
			inState = false;
			SoundController.Instance.PlaySound("Effect/UI/buttonL");
			var player = Informations.Instance.GetFaction(Controller.playFaction);
			var co = Informations.Instance.GetCommander(owner.personnelCtrl.commanderButtons[owner.personnelCtrl.order]
				.GetComponent<PersonnelButton>().co);
			// The chief staff commander's name goes into the marshal confirmation message.
			var fm = Informations.Instance.GetCommander(player.GetChiefStaff());
			string mes = LanguageCollect.Instance.GetMenuName(2498,
				LanguageCollect.Instance.GetMenuName(player.leaderTitle), LanguageCollect.Instance.GetMenuName(co.name),
				LanguageCollect.Instance.GetMenuName(fm.name));
			yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(player.GetCounsellor(), mes, 1829, 1830));
			owner.dialogueCtrl.okButton.onClick.AddListener(() =>
			{
				StartCoroutine(IAppointMarshal());
			});
			owner.dialogueCtrl.cancelButton.onClick.AddListener(() =>
			{
				StartCoroutine(ICheckBack());
			});
			isTalkCheck = true;
			inState = true;
		}
	}

	IEnumerator ICounsellorButton()
	{
		if (inState)
		{
			inState = false;
			SoundController.Instance.PlaySound("Effect/UI/buttonL");
			var player = Informations.Instance.GetFaction(Controller.playFaction);
			var co = Informations.Instance.GetCommander(owner.personnelCtrl.commanderButtons[owner.personnelCtrl.order]
				.GetComponent<PersonnelButton>().co);
			// The current counsellor's name goes into the counsellor confirmation message.
			var ap = Informations.Instance.GetCommander(player.GetCounsellor());
			string mes = LanguageCollect.Instance.GetMenuName(2499,
				LanguageCollect.Instance.GetMenuName(player.leaderTitle),
				LanguageCollect.Instance.GetMenuName(co.name), LanguageCollect.Instance.GetMenuName(ap.name));
			yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(player.GetCounsellor(), mes, 1829, 1830));
			owner.dialogueCtrl.okButton.onClick.AddListener(() =>
			{
				StartCoroutine(IAppointCounsellor());
			});
			owner.dialogueCtrl.cancelButton.onClick.AddListener(() =>
			{
				StartCoroutine(ICheckBack());
			});
			isTalkCheck = true;
			inState = true;
		}
	}

	IEnumerator IBanish()
	{
		if (isTalkCheck)
		{
			isTalkCheck = false;
			inState = false;
			SoundController.Instance.PlaySound("Effect/UI/buttonH");
			var player = Informations.Instance.GetFaction(Controller.playFaction);
			int target = owner.personnelCtrl.commanderButtons[owner.personnelCtrl.order].GetComponent<PersonnelButton>()
				.co;
			// The personality difference against the leader picks the reply: above 30 uses text
			// 2500, 11 to 30 uses 2501, 10 or less uses 2502 with the leader's title. For example,
			// a value of 30 gives 2501.
			int dVal = Informations.Instance.GetCommander(target).PersonalityDValue(player.leader);
			if (dVal > 30)
				yield return StartCoroutine(owner.dialogueCtrl.TalkShort(target,
					LanguageCollect.Instance.GetMenuName(2500), null, false));
			else if (dVal > 10)
				yield return StartCoroutine(owner.dialogueCtrl.TalkShort(target,
					LanguageCollect.Instance.GetMenuName(2501), null, false));
			else
				yield return StartCoroutine(owner.dialogueCtrl.TalkShort(target,
					LanguageCollect.Instance.GetMenuName(2502, LanguageCollect.Instance.GetMenuName(player.leaderTitle)),
					null, false));
			// Each closing path resets the top bar's personnel button through Select when it
			// reports selected, before the panel slides out.
			if (owner.upUICtrl.personnelButton.GetComponent<SelectButton>().selected)
				owner.upUICtrl.personnelButton.GetComponent<SelectButton>().Select();
			yield return StartCoroutine(UIOut());
			// The reverse loop stops at the first fleet whose commander is the target; the break
			// makes removing it from the list during the loop harmless. A commander with no fleet
			// changes nothing here, yet the state still switches.
			for (int i = player.fleets.Count - 1; i >= 0; i--)
			{
				if (player.fleets[i].commander == target)
				{
					Fleet fleet = player.fleets[i];
					fleet.status = FleetStatement.NORMAL;
					fleet.lost = 3;
					// When the fleet sits on a map point, that point is vacated and any planet
					// there re-checks its siege.
					if (owner.CheckPoint(fleet.point))
					{
						StrategyPoint p = owner.GetStrategyPoint(fleet.point);
						p.fleet = null;
						if (p.planet != null)
							p.planet.controller.CheckSeige();
					}

					// (-1, -1) marks the fleet as off the map before its scene object is
					// destroyed.
					fleet.point = new Point(-1, -1);
					if (fleet.controller)
						Destroy(fleet.controller.gameObject);

					// The commander joins RougeList and loses any governor post before the fleet
					// leaves the faction's list.
					Informations.Instance.RougeList.Add(fleet.commander);
					player.RemoveGovernor(fleet.commander);
					player.fleets.Remove(fleet);
					break;
				}
			}

			owner.ChangeState<StrategyMainState>();
		}
	}

	IEnumerator IAppointMarshal()
	{
		if (isTalkCheck)
		{
			isTalkCheck = false;
			inState = false;
			SoundController.Instance.PlaySound("Effect/UI/buttonH");
			var player = Informations.Instance.GetFaction(Controller.playFaction);
			int target = owner.personnelCtrl.commanderButtons[owner.personnelCtrl.order].GetComponent<PersonnelButton>()
				.co;
			// The appointment is applied before the commander's reply is shown.
			player.AppiontMarshal(target);
			yield return StartCoroutine(owner.dialogueCtrl.TalkShort(target, LanguageCollect.Instance.GetMenuName(2503),
				null, false));
			if (owner.upUICtrl.personnelButton.GetComponent<SelectButton>().selected)
				owner.upUICtrl.personnelButton.GetComponent<SelectButton>().Select();
			yield return StartCoroutine(UIOut());
			owner.ChangeState<StrategyMainState>();
		}
	}

	IEnumerator IAppointCounsellor()
	{
		if (isTalkCheck)
		{
			isTalkCheck = false;
			inState = false;
			SoundController.Instance.PlaySound("Effect/UI/buttonH");
			var player = Informations.Instance.GetFaction(Controller.playFaction);
			int target = owner.personnelCtrl.commanderButtons[owner.personnelCtrl.order].GetComponent<PersonnelButton>()
				.co;
			player.AppiontCounsellor(target);
			yield return StartCoroutine(owner.dialogueCtrl.TalkShort(target, LanguageCollect.Instance.GetMenuName(2504),
				null, false));
			if (owner.upUICtrl.personnelButton.GetComponent<SelectButton>().selected)
				owner.upUICtrl.personnelButton.GetComponent<SelectButton>().Select();
			yield return StartCoroutine(UIOut());
			owner.ChangeState<StrategyMainState>();
		}
	}

	/// <summary>
	/// Cancel path: waits for the dialogue to move out with input blocked, then re-enables input
	/// and leaves the panel open.
	/// </summary>
	IEnumerator ICheckBack()
	{
		if (isTalkCheck)
		{
			isTalkCheck = false;
			inState = false;
			SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
			yield return StartCoroutine(owner.dialogueCtrl.MoveOut(false));
			inState = true;
		}
	}

	/// <summary>
	/// Not gated by inState, so commander selection still responds while another coroutine runs.
	/// </summary>
	IEnumerator ISelectButton(int order)
	{
		SoundController.Instance.PlaySound("Effect/UI/buttonL");
		owner.personnelCtrl.SelectCommander(order);
		yield return new WaitForSeconds(0.1f);
	}

	/// <summary>
	/// Not gated by the flags; removing the listeners first keeps further panel clicks from doing
	/// anything during the slide-out.
	/// </summary>
	IEnumerator IBackButton()
	{
		inState = false;
		RemoveListeners();
		SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
		if (owner.upUICtrl.personnelButton.GetComponent<SelectButton>().selected)
			owner.upUICtrl.personnelButton.GetComponent<SelectButton>().Select();
		yield return StartCoroutine(UIOut());
		owner.ChangeState<StrategyMainState>();
	}

	/// <summary>
	/// The skill and story views are exclusive: showing one hides the other.
	/// </summary>
	IEnumerator ISkillButton()
	{
		SoundController.Instance.PlaySound("Effect/UI/buttonL");
		owner.personnelCtrl.skillUI.SetActive(true);
		owner.personnelCtrl.storyUI.SetActive(false);
		yield return new WaitForSeconds(0.1f);
	}

	IEnumerator IStoryButton()
	{
		SoundController.Instance.PlaySound("Effect/UI/buttonL");
		owner.personnelCtrl.skillUI.SetActive(false);
		owner.personnelCtrl.storyUI.SetActive(true);
		yield return new WaitForSeconds(0.1f);
	}
}
