/*
 * Runs the opening of the start screen. Enter hides every sub-menu, parks the first menu off to
 * the right and centres the logo. The Init coroutine then resets and loads the saved config, seeds
 * the unit collection flags, loads language text and script data, applies the saved resolution and
 * audio volumes, and starts the theme music. After a 2.5 second hold it slides the logo right. It
 * goes to the language picker if no language has been confirmed yet, otherwise to the main menu.
 */
using System.Collections;
using UnityEngine;

public class StartInitState : StartState {
	public override void Enter() {
		base.Enter();
		// 9個Menu、物件初始化
		owner.secondMenu.gameObject.SetActive(false);
		owner.continueMenu.gameObject.SetActive(false);
		owner.languageMenu.gameObject.SetActive(false);
		owner.videoMenu.gameObject.SetActive(false);
		owner.soundMenu.gameObject.SetActive(false);
		owner.battleOption.gameObject.SetActive(false);
		owner.selectMenu.gameObject.SetActive(false);
		owner.talkUI.gameObject.SetActive(false);
		// The first menu is deactivated, moved, then reactivated, so it ends up active but sitting
		// at the right-hand position.
		owner.firstMenu.gameObject.SetActive(false);
		owner.firstMenu.anchoredPosition = owner.middleMenuTransformRight;
		owner.firstMenu.gameObject.SetActive(true);

		owner.gameLogo.anchoredPosition = owner.middleMenuTransformCenter;
		owner.gameLogo.gameObject.SetActive(true);
		StartCoroutine(Init());
	}
	IEnumerator Init() {
		owner.fadeIn.SetActive(true);
		// Reset and LoadConfig run first, because SetUnitCollection, SetResolution and the volume
		// calls below all read Controller or Informations fields afterwards.
		Informations.Reset();
		RecordController.LoadConfig();
		SetUnitCollection();
		DataLoader.Instance.LoadLanguageData();
		owner.CheckLogo();
		owner.UILanguage.MainMenuShow();
		SetResolution();
		DataLoader.Instance.LoadSnr(1);
		SoundController.Instance.SetBackgroundMusicVolume(Informations.Instance.musicVolumn);
		SoundController.Instance.SetEffectVolume(Informations.Instance.soundVolumn);
		SoundController.Instance.PlayBackgroundMusic("Music/01Theme");
		// The logo stays centred for 2.5 seconds before the slide and state change.
		yield return new WaitForSeconds(2.5f);
		owner.gameLogo.AnchorTo(owner.middleMenuTransformRight, 0.2f);
		if(Controller.checkLanguage == false) {
			owner.ChangeState<StartLanguageState>();
		} else {
			owner.ChangeState<StartMainState>();
		}
	}
	private void SetResolution() {
		Resolution[] resolutions = Screen.resolutions;
		bool hasFullHD = false;
		for(int i = 0; i < resolutions.Length; i++) {
			// The saved size is applied only on an exact width and height match in
			// Screen.resolutions. For example, a saved 1920x1080 is applied only if 1920x1080 is
			// listed.
			if(resolutions[i].width == Informations.Instance.videoResolutionX && resolutions[i].height == Informations.Instance.videoResolutionY) {
				Screen.SetResolution(Informations.Instance.videoResolutionX, Informations.Instance.videoResolutionY, Informations.Instance.isfullScreen);
				hasFullHD = true;
				break;
			}
		}

		// With no match it falls back to the current display resolution in full screen, writes
		// that size into Informations and saves the config.
		if(!hasFullHD) {
			Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
			Informations.Instance.videoResolutionX = Screen.currentResolution.width;
			Informations.Instance.videoResolutionY = Screen.currentResolution.height;
			RecordController.SaveConfig();
		}
	}
	private void SetUnitCollection() {
		// This runs only when flag 0 or flag 94 is unset. The loop sets both to true if
		// unitCollectionCount exceeds 94, so the block is skipped once that pass has been saved.
		if(!Controller.unitCollections[0] || !Controller.unitCollections[94]) {
			// Sets indices 0–5, 27–31, 41–45, 55–59, 69–72, 84–87 and 74, 79, 89, 94 to true. All
			// other flags keep their current values and are not cleared.
			for(int i = 0; i < Informations.unitCollectionCount; i++) {
				if(i < 6) {
					Controller.unitCollections[i] = true;
				} else if(i > 26 && i < 32) {
					Controller.unitCollections[i] = true;
				} else if(i > 40 && i < 46) {
					Controller.unitCollections[i] = true;
				} else if(i > 54 && i < 60) {
					Controller.unitCollections[i] = true;
				} else if(i > 68 && i < 73) {
					Controller.unitCollections[i] = true;
				} else if(i > 83 && i < 88) {
					Controller.unitCollections[i] = true;
				} else if(i == 74 || i == 79 || i == 89 || i == 94) {
					Controller.unitCollections[i] = true;
				}
			}
			RecordController.SaveConfig();
		} 
	}
}
