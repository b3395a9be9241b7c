/*
 * Drives the main menu. Enter places the first menu on the right and slides it to the centre. Six
 * buttons each lead to another start-screen state, except the collection button, which hands off
 * to a scene fade. Every button coroutine first removes all six listeners, then plays its sound,
 * slides the menu back right and waits 0.2 seconds before changing state.
 */
using System.Collections;
using UnityEngine;

public class StartMainState : StartState {
	public override void Enter() {
		base.Enter();
		owner.firstMenu.anchoredPosition = owner.middleMenuTransformRight;
		owner.firstMenu.gameObject.SetActive(true);
		StartCoroutine(ButtonsIn());
	}

	protected override void AddListeners() {
		// Each listener starts a coroutine so the slide-out delay can finish before the state
		// switch.
		owner.startButton.onClick.AddListener(() => { StartCoroutine(IStartButton()); });
		owner.continueButton.onClick.AddListener(() => { StartCoroutine(IContinueButton()); });
		owner.collectButton.onClick.AddListener(() => { StartCoroutine(ICollectionButton()); });
		owner.demoButton.onClick.AddListener(() => { StartCoroutine(IDemoButton()); });
		owner.settingButton.onClick.AddListener(() => { StartCoroutine(IOptionButton()); });
		owner.exitButton.onClick.AddListener(() => { StartCoroutine(IExitButton()); });
	}

	protected override void RemoveListeners() {
		owner.startButton.onClick.RemoveAllListeners();
		owner.continueButton.onClick.RemoveAllListeners();
		owner.collectButton.onClick.RemoveAllListeners();
		owner.demoButton.onClick.RemoveAllListeners();
		owner.settingButton.onClick.RemoveAllListeners();
		owner.exitButton.onClick.RemoveAllListeners();
	}
	public override void Exit() {
		base.Exit();
		// Exit hides the first menu, so the next state begins with it inactive; this state's Enter
		// turns it back on.
		owner.firstMenu.gameObject.SetActive(false);
	}

	private IEnumerator ButtonsIn() {
		owner.firstMenu.AnchorTo(owner.middleMenuTransformCenter, 0.2f);
		yield return new WaitForSeconds(0.2f);
	}

	private IEnumerator IStartButton() {
		// Listeners are removed before any yield, so clicks on other buttons during the slide are
		// ignored.
		RemoveListeners();
		SoundController.Instance.PlaySound("Effect/UI/buttonH");
		owner.firstMenu.AnchorTo(owner.middleMenuTransformRight, 0.2f);
		yield return new WaitForSeconds(0.2f);
		owner.ChangeState<SelectFactionState>();
	}

	private IEnumerator IOptionButton() {
		RemoveListeners();
		SoundController.Instance.PlaySound("Effect/UI/buttonL");
		owner.firstMenu.AnchorTo(owner.middleMenuTransformRight, 0.2f);
		yield return new WaitForSeconds(0.2f);
		owner.ChangeState<StartOptionMainState>();
	}

	private IEnumerator IExitButton() {
		RemoveListeners();
		SoundController.Instance.PlaySound("Effect/UI/buttonH");
		owner.firstMenu.AnchorTo(owner.middleMenuTransformRight, 0.2f);
		yield return new WaitForSeconds(0.2f);
		owner.ChangeState<StartExitCheckState>();
	}

	private IEnumerator IContinueButton() {
		RemoveListeners();
		SoundController.Instance.PlaySound("Effect/UI/buttonH");
		owner.firstMenu.AnchorTo(owner.middleMenuTransformRight, 0.2f);
		yield return new WaitForSeconds(0.2f);
		owner.ChangeState<StartContinueState>();
	}

	private IEnumerator IDemoButton() {
		RemoveListeners();
		SoundController.Instance.PlaySound("Effect/UI/buttonL");
		owner.firstMenu.AnchorTo(owner.middleMenuTransformRight, 0.2f);
		yield return new WaitForSeconds(0.2f);
		owner.ChangeState<StartDemoState>();
	}

	/// <summary>
	/// Unlike the others, this button does not change state. After only 0.1 seconds it activates
	/// fadeOut and gives it the level name "Collection", leaving the transition to that object.
	/// </summary>
	private IEnumerator ICollectionButton() {
		RemoveListeners();
		SoundController.Instance.PlaySound("Effect/UI/buttonH");
		owner.firstMenu.AnchorTo(owner.middleMenuTransformRight, 0.2f);
		yield return new WaitForSeconds(0.1f);
		owner.fadeOut.gameObject.SetActive(true);
		owner.fadeOut.SetLevelName("Collection");
	}
}
