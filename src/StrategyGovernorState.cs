/*
 * Runs the governor-appointment screen, where the player picks a candidate for a planet and
 * confirms the choice in a two-button dialogue before returning to planet management. Enter slides
 * the selection panel in from the right and wires one listener per candidate button. Appointing
 * opens a confirmation whose OK and cancel buttons lead to IAppointGovernor and ICheckBack. The
 * inState flag is cleared while a coroutine runs so clicks and right-clicks are ignored until it
 * finishes. The isTalkCheck flag marks the confirmation as open, which sends right-click to cancel
 * rather than back.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class StrategyGovernorState : StrategyState
{
	bool inState = false;
	bool isTalkCheck = false;

	public override void Enter()
	{
		base.Enter();
		// Input is accepted from the start, even while the 0.2 s slide-in is still running.
		inState = true;
		isTalkCheck = false;
		//ライン遮断
		owner.dialogueCtrl.mask.SetActive(true);
		//カメラ
		owner.isCamControll = false;
		//ボタン表示
		StartCoroutine(UIIn());
	}

	protected override void AddListeners()
	{
		//ボタン
		owner.selectGovCtrl.backButton.onClick.AddListener(() => StartCoroutine(IBackButton()));
		owner.selectGovCtrl.skillButton.onClick.AddListener(() => StartCoroutine(ISkillButton()));
		owner.selectGovCtrl.storyButton.onClick.AddListener(() => StartCoroutine(IStoryButton()));

		owner.selectGovCtrl.pageUp.onClick.AddListener(() => StartCoroutine(owner.selectGovCtrl.IPageUp()));
		owner.selectGovCtrl.pageDown.onClick.AddListener(() => StartCoroutine(owner.selectGovCtrl.IPageDown()));
		owner.selectGovCtrl.appointButton.onClick.AddListener(() => StartCoroutine(IAppointButton()));
	}

	protected override void RemoveListeners()
	{
		//ボタン
		owner.selectGovCtrl.backButton.onClick.RemoveAllListeners();
		owner.selectGovCtrl.skillButton.onClick.RemoveAllListeners();
		owner.selectGovCtrl.storyButton.onClick.RemoveAllListeners();

		owner.selectGovCtrl.pageUp.onClick.RemoveAllListeners();
		owner.selectGovCtrl.pageDown.onClick.RemoveAllListeners();
		owner.selectGovCtrl.appointButton.onClick.RemoveAllListeners();
	}

	public override void Exit()
	{
		base.Exit();
	}

	void Update()
	{
		if (inState && Input.GetMouseButtonUp(1))
		{
			if (isTalkCheck)
			{
				// Right-click calls Click on the visible button and starts the same coroutine that
				// button would, so mouse and button take one path.
				owner.dialogueCtrl.cancelButton.GetComponent<TalkUIButton>().Click();
				StartCoroutine(ICheckBack());
			}
			else
			{
				owner.selectGovCtrl.backButton.GetComponent<RightUIButton>().Click();
				StartCoroutine(IBackButton());
			}
		}
	}

	IEnumerator UIIn()
	{
		owner.selectGovCtrl.GetComponent<RectTransform>().anchoredPosition = owner.bigMenuTransformRight;
		owner.selectGovCtrl.gameObject.SetActive(true);
		owner.selectGovCtrl.Show();
		// The loop index is copied into order so each lambda keeps its own candidate index rather
		// than the loop variable's final value.
		for(int i = 0; i < owner.selectGovCtrl.govButtons.Count; i++)
		{
			int order = i;
			owner.selectGovCtrl.govButtons[i].onClick.AddListener(() => StartCoroutine(ISelectButton(order)));
		}

		owner.selectGovCtrl.GetComponent<RectTransform>().AnchorTo(owner.bigMenuTransformCenter, 0.2f);
		yield return new WaitForSeconds(0.2f);
	}

	IEnumerator UIOut()
	{
		if (owner.selectGovCtrl.gameObject.activeSelf)
		{
			owner.selectGovCtrl.GetComponent<RectTransform>().AnchorTo(owner.bigMenuTransformRight, 0.2f);
			yield return new WaitForSeconds(0.2f);
			owner.selectGovCtrl.gameObject.SetActive(false);
		}
	}

	IEnumerator IAppointButton()
	{
		if (inState)
		{
			inState = false;
			SoundController.Instance.PlaySound("Effect/UI/buttonH");
			Faction f = Informations.Instance.GetFaction(Controller.playFaction);
			Planet p = owner.selectGovCtrl.planet;
			// The candidate is read from the button at the panel's current order, the index
			// SelectGov last set.
			int commander = owner.selectGovCtrl.govButtons[owner.selectGovCtrl.order].GetComponent<GovernorButton>().candidate;
			Commander c = Informations.Instance.GetCommander(commander);
			string str = "";
			// A governor id of 0 selects message 2840, built from the leader title, candidate and
			// planet names; any other id also looks up the sitting commander for message 2826.
			if (p.governor == 0)
			{
				str = LanguageCollect.Instance.GetMenuName(2840, LanguageCollect.Instance.GetMenuName(f.leaderTitle)
					, LanguageCollect.Instance.GetMenuName(c.name)
					, LanguageCollect.Instance.GetMenuName(p.name));
			}
			else
			{
				Commander s = Informations.Instance.GetCommander(p.governor);
				str = LanguageCollect.Instance.GetMenuName(2826, LanguageCollect.Instance.GetMenuName(c.name)
					, LanguageCollect.Instance.GetMenuName(p.name)
					, LanguageCollect.Instance.GetMenuName(s.name)
					, LanguageCollect.Instance.GetMenuName(p.name));
			}
			// The OK and cancel listeners are attached only after the dialogue has finished
			// appearing, and input is then re-enabled with isTalkCheck set.
			yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(f.GetCounsellor(), str, 1829, 1830));
			owner.dialogueCtrl.okButton.onClick.AddListener(() => StartCoroutine(IAppointGovernor()));
			owner.dialogueCtrl.cancelButton.onClick.AddListener(() => StartCoroutine(ICheckBack()));
			isTalkCheck = true;
			inState = true;
		}
	}

	IEnumerator IAppointGovernor()
	{
		// Checking and clearing isTalkCheck first means a second OK click starts no second
		// appointment.
		if (isTalkCheck)
		{
			isTalkCheck = false;
			inState = false;
			SoundController.Instance.PlaySound("Effect/UI/buttonH");
			int commander = owner.selectGovCtrl.govButtons[owner.selectGovCtrl.order].GetComponent<GovernorButton>().candidate;
			owner.selectGovCtrl.planet.AppointGovernor(commander);
			yield return StartCoroutine(owner.dialogueCtrl.TalkShort(commander, LanguageCollect.Instance.GetMenuName(2838, LanguageCollect.Instance.GetMenuName(owner.selectGovCtrl.planet.name)), null, false));
			yield return StartCoroutine(UIOut());
			//惑星運営に戻る
			owner.planetMCtrl.recordPlanetId = 1 + owner.selectGovCtrl.planet.id;
			owner.ChangeState<StrategyPlanetManageState>();
		}
	}

	IEnumerator ICheckBack()
	{
		if(isTalkCheck)
		{
			isTalkCheck = false;
			inState = false;
			SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
			yield return StartCoroutine(owner.dialogueCtrl.MoveOut(false));
			// Re-enabling input after the dialogue has moved out returns control to the candidate
			// panel.
			inState = true;
		}
	}

	IEnumerator ISelectButton(int order)
	{
		if (inState)
		{
			inState = false;
			//ボタン音
			SoundController.Instance.PlaySound("Effect/UI/buttonL");

			// The 0.1 s pause lets the button sound start before the panel switches to the chosen
			// candidate.
			yield return new WaitForSeconds(0.1f);

			owner.selectGovCtrl.SelectGov(order);

			inState = true;
		}
	}

	IEnumerator IBackButton()
	{
		if (inState)
		{
			inState = false;
			// Listeners are detached before the slide-out so the panel buttons start nothing
			// further while the state is leaving.
			RemoveListeners();
			SoundController.Instance.PlaySound("Effect/UI/buttonCancel");

			yield return new WaitForSeconds(0.1f);

			yield return StartCoroutine(UIOut());
			owner.planetMCtrl.recordPlanetId = 1 + owner.selectGovCtrl.planet.id;
			owner.ChangeState<StrategyPlanetManageState>();
		}
	}

	IEnumerator ISkillButton()
	{
		// No inState check here, so the skill and story views can be switched even while other
		// coroutines run.
		SoundController.Instance.PlaySound("Effect/UI/buttonL");
		owner.selectGovCtrl.skillUI.SetActive(true);
		owner.selectGovCtrl.storyUI.SetActive(false);

		yield return new WaitForSeconds(0.1f);
	}

	IEnumerator IStoryButton()
	{
		SoundController.Instance.PlaySound("Effect/UI/buttonL");
		owner.selectGovCtrl.skillUI.SetActive(false);
		owner.selectGovCtrl.storyUI.SetActive(true);

		yield return new WaitForSeconds(0.1f);
	}
}
