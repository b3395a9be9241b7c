/*
 * Shows the language menu, where the player picks one of three languages or goes back. Each new
 * pick stores its code in Controller.languageSelect, saves the config and redraws the main menu
 * text and logo. Leaving, by back button or right click, slides the menu out and uses the
 * checkLanguage field to choose the next state. If this visit first set Controller.checkLanguage,
 * as on the path from StartInitState, it goes to the main menu. Otherwise it returns to the
 * options menu.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class StartLanguageState : StartState {
	/// <summary>
	/// True while right click may start the exit. IBackButton clears it at once, so a second right
	/// click does not start another exit.
	/// </summary>
	private bool instate = false;
	/// <summary>
	/// Set only when this state flips Controller.checkLanguage from false to true. MoveRighft reads
	/// and resets it to pick the next state.
	/// </summary>
	private bool checkLanguage = false;
	public override void Enter() {
		base.Enter();
		instate = true;
		owner.languageMenu.anchoredPosition = owner.middleMenuTransformRight;
		owner.languageMenu.gameObject.SetActive(true);
		owner.languageSetting.Show();
		StartCoroutine(MoveCenter());
	}

	protected override void AddListeners() {
		// Button indices 0, 1 and 2 map to EN, CN and TC, the same index each handler passes to
		// SelectShow.
		owner.languageSetting.backButton.onClick.AddListener(() => { StartCoroutine(IBackButton()); });
		owner.languageSetting.languageButton[0].onClick.AddListener(SelectEN);
		owner.languageSetting.languageButton[1].onClick.AddListener(SelectCN);
		owner.languageSetting.languageButton[2].onClick.AddListener(SelectTC);
	}

	protected override void RemoveListeners() {
		owner.languageSetting.backButton.onClick.RemoveAllListeners();
		owner.languageSetting.languageButton[0].onClick.RemoveAllListeners();
		owner.languageSetting.languageButton[1].onClick.RemoveAllListeners();
		owner.languageSetting.languageButton[2].onClick.RemoveAllListeners();
	}

	public override void Exit() {
		base.Exit();
		owner.languageMenu.gameObject.SetActive(false);
	}

	void Update() {
		if(Input.GetMouseButtonUp(1) && instate == true) {
			StartCoroutine(IBackButton());
			// The coroutine starts before the visual click, and its first step runs at once,
			// clearing instate and the listeners.
			owner.languageSetting.backButton.GetComponent<RightUIButton>().Click();
		}
	}

	void SelectEN() {
		SoundController.Instance.PlaySound("Effect/UI/buttonL");
		// Picking the language already in use only plays the sound; nothing is saved or redrawn.
		if(Controller.languageSelect != "EN") {
			Controller.languageSelect = "EN";
			if(Controller.checkLanguage == false) {
				checkLanguage = true;
				Controller.checkLanguage = true;
			}
			RecordController.SaveConfig();
			owner.languageSetting.SelectShow(0);
			owner.GetComponent<StartUILanguage>().MainMenuShow();
			owner.CheckLogo();
		}
	}
	void SelectCN() {
		SoundController.Instance.PlaySound("Effect/UI/buttonL");
		if(Controller.languageSelect != "CN") {
			Controller.languageSelect = "CN";
			if(Controller.checkLanguage == false) {
				checkLanguage = true;
				Controller.checkLanguage = true;
			}
			RecordController.SaveConfig();
			owner.languageSetting.SelectShow(1);
			owner.GetComponent<StartUILanguage>().MainMenuShow();
			owner.CheckLogo();
		}
	}
	void SelectTC() {
		SoundController.Instance.PlaySound("Effect/UI/buttonL");
		if(Controller.languageSelect != "TC") {
			Controller.languageSelect = "TC";
			if(Controller.checkLanguage == false) {
				checkLanguage = true;
				Controller.checkLanguage = true;
			}
			RecordController.SaveConfig();
			owner.languageSetting.SelectShow(2);
			owner.GetComponent<StartUILanguage>().MainMenuShow();
			owner.CheckLogo();
		}
	}

	private IEnumerator MoveCenter() {
		owner.languageMenu.AnchorTo(owner.middleMenuTransformCenter, 0.2f);
		yield return new WaitForSeconds(0.2f);
	}

	private IEnumerator IBackButton() {
		instate = false;
		RemoveListeners();
		SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
		yield return new WaitForSeconds(0.1f);
		// Backing out also confirms the language, so a first-run player who presses back still
		// gets checkLanguage set and saved.
		if(Controller.checkLanguage == false) {
			checkLanguage = true;
			Controller.checkLanguage = true;
		}
		RecordController.SaveConfig();
		StartCoroutine(MoveRighft());
	}

	private IEnumerator MoveRighft() {
		owner.languageMenu.AnchorTo(owner.middleMenuTransformRight, 0.2f);
		yield return new WaitForSeconds(0.2f);
		owner.languageMenu.gameObject.SetActive(false);
		// Example: on a first launch the flag was false, so this goes to StartMainState. When
		// opened from options, where the flag is already true, it goes back to
		// StartOptionMainState.
		if(checkLanguage) {
			checkLanguage = false;
			owner.ChangeState<StartMainState>();
		} else {
			owner.ChangeState<StartOptionMainState>();
		}
	}
}
