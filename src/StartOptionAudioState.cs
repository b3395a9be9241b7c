/*
 * Shows the audio settings panel. Enter parks the sound menu on the right, activates and shows the
 * audio panel, and slides it in. The back button or a right click plays a sound, waits 0.2
 * seconds, slides the menu right, hides the panel and returns to the options menu.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class StartOptionAudioState : StartState {
	/// <summary>
	/// Guards the right-click exit. IBackOption clears it as its first step, so the exit starts
	/// only once.
	/// </summary>
	private bool instate = false;
	public override void Enter() {
		base.Enter();
		instate = true;
		owner.soundMenu.anchoredPosition = owner.middleMenuTransformRight;
		owner.audioSetting.gameObject.SetActive(true);
		owner.audioSetting.Show();
		StartCoroutine(MoveCenter());
	}

	protected override void AddListeners() {
		owner.audioSetting.backButton.onClick.AddListener(() => { StartCoroutine(IBackOption()); });
	}

	protected override void RemoveListeners() {
		owner.audioSetting.backButton.onClick.RemoveAllListeners();
	}

	public override void Exit() {
		base.Exit();
	}

	void Update() {
		if(Input.GetMouseButtonUp(1) && instate == true) {
			StartCoroutine(IBackOption());
			owner.audioSetting.backButton.GetComponent<RightUIButton>().Click();
		}
	}

	private IEnumerator IBackOption() {
		instate = false;
		// Listeners go before the wait, so further back clicks during the delay start nothing.
		RemoveListeners();
		SoundController.Instance.PlaySound("Effect/UI/buttonL");
		yield return new WaitForSeconds(0.2f);

		StartCoroutine(MoveRight());
	}

	private IEnumerator MoveCenter() {
		owner.soundMenu.AnchorTo(owner.middleMenuTransformCenter, 0.2f);
		yield return new WaitForSeconds(0.2f);
	}

	private IEnumerator MoveRight() {
		owner.soundMenu.AnchorTo(owner.middleMenuTransformRight, 0.2f);
		yield return new WaitForSeconds(0.2f);
		owner.audioSetting.gameObject.SetActive(false);
		owner.ChangeState<StartOptionMainState>();
	}
}
