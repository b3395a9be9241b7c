/*
 * Runs the options menu. Enter slides the second menu in from the right. Six buttons lead to the
 * language, video, audio, battle and developer states or back to the main menu. Every button
 * coroutine clears instate and removes all listeners before its first wait, plays a sound, slides
 * the menu right, then changes state. Exit clears instate and hides the menu.
 */
using System.Collections;
using UnityEngine;

public class StartOptionMainState : StartState {
	/// <summary>
	/// True only while the menu is interactive. Every exit path clears it so right click cannot
	/// start a second exit.
	/// </summary>
	private bool instate = false;
	public override void Enter() {
		base.Enter();
		instate = true;
		owner.secondMenu.anchoredPosition = owner.middleMenuTransformRight;
		owner.secondMenu.gameObject.SetActive(true);
		// The slide-in starts directly, with no coroutine waiting after it.
		owner.secondMenu.AnchorTo(owner.middleMenuTransformCenter, 0.2f);
	}

	protected override void AddListeners() {
		owner.languageButton.onClick.AddListener(() => { StartCoroutine(ILanguageButtonn()); });
		owner.videoButton.onClick.AddListener(() => { StartCoroutine(IVideoButton()); });
		owner.audioButton.onClick.AddListener(() => { StartCoroutine(IAudioButton()); });
		owner.battleOptionButton.onClick.AddListener(() => { StartCoroutine(IBattleButton()); });
		owner.developerButton.onClick.AddListener(() => { StartCoroutine(IDeveloperButton()); });
		owner.backButton.onClick.AddListener(() => { StartCoroutine(IBackButton()); });
	}

	protected override void RemoveListeners() {
		owner.languageButton.onClick.RemoveAllListeners();
		owner.videoButton.onClick.RemoveAllListeners();
		owner.audioButton.onClick.RemoveAllListeners();
		owner.battleOptionButton.onClick.RemoveAllListeners();
		owner.developerButton.onClick.RemoveAllListeners();
		owner.backButton.onClick.RemoveAllListeners();
	}

	public override void Exit() {
		instate = false;
		base.Exit();
		owner.secondMenu.gameObject.SetActive(false);
	}

	void Update() {
		if(Input.GetMouseButtonUp(1) && instate == true) {
			// instate is cleared here as well as inside IBackButton, so later frames' right clicks
			// are ignored.
			instate = false;
			owner.backButton.GetComponent<StartMainButton>().Click();
			StartCoroutine(IBackButton());
		}
	}

	private IEnumerator ILanguageButtonn() {
		instate = false;
		RemoveListeners();
		SoundController.Instance.PlaySound("Effect/UI/buttonL");
		// Sub-menu buttons wait 0.1 seconds after the sound, then 0.2 seconds while the menu
		// slides, 0.3 seconds in total.
		yield return new WaitForSeconds(0.1f);
		owner.secondMenu.AnchorTo(owner.middleMenuTransformRight, 0.2f);
		yield return new WaitForSeconds(0.2f);
		// Coming from here, Controller.checkLanguage is normally already true, so
		// StartLanguageState leaves its own checkLanguage false and returns to this state on exit.
		owner.ChangeState<StartLanguageState>();
	}

	private IEnumerator IVideoButton() {
		instate = false;
		RemoveListeners();
		SoundController.Instance.PlaySound("Effect/UI/buttonL");
		yield return new WaitForSeconds(0.1f);
		owner.secondMenu.AnchorTo(owner.middleMenuTransformRight, 0.2f);
		yield return new WaitForSeconds(0.2f);
		owner.ChangeState<StartOptionVideoState>();
	}

	private IEnumerator IAudioButton() {
		instate = false;
		RemoveListeners();
		SoundController.Instance.PlaySound("Effect/UI/buttonL");
		yield return new WaitForSeconds(0.1f);
		owner.secondMenu.AnchorTo(owner.middleMenuTransformRight, 0.2f);
		yield return new WaitForSeconds(0.2f);
		owner.ChangeState<StartOptionAudioState>();
	}

	private IEnumerator IBattleButton() {
		instate = false;
		RemoveListeners();
		SoundController.Instance.PlaySound("Effect/UI/buttonL");
		yield return new WaitForSeconds(0.1f);
		owner.secondMenu.AnchorTo(owner.middleMenuTransformRight, 0.2f);
		yield return new WaitForSeconds(0.2f);
		owner.ChangeState<StartOptionBattleState>();
	}

	private IEnumerator IBackButton() {
		instate = false;
		RemoveListeners();
		SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
		yield return new WaitForSeconds(0.1f);
		owner.secondMenu.AnchorTo(owner.middleMenuTransformRight, 0.2f);
		yield return new WaitForSeconds(0.2f);
		owner.ChangeState<StartMainState>();
	}

	private IEnumerator IDeveloperButton() {
		instate = false;
		RemoveListeners();
		SoundController.Instance.PlaySound("Effect/UI/buttonL");
		// The developer button skips the 0.1 second pause, so its state change comes after 0.2
		// seconds.
		owner.secondMenu.AnchorTo(owner.middleMenuTransformRight, 0.2f);
		yield return new WaitForSeconds(0.2f);
		owner.ChangeState<StartDeveloperState>();
	}
}
