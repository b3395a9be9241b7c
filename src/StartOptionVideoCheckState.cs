/*
 * Asks the player to keep a newly applied resolution within a 15 second countdown. Enter slides
 * the dialog in with the resolution text and the OK and Cancel backings shown, and StartCheck arms
 * the timer. Update counts the timer down each frame and refreshes the seconds shown. OK saves the
 * chosen resolution to Informations and the config. Cancel, right click or the timer reaching zero
 * reapply the resolution still stored in Informations. Every path stops the timer, removes the
 * listeners and slides the dialog out before returning to the video options state.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class StartOptionVideoCheckState : StartState {
	private bool instate = false;
	/// <summary>
	/// Seconds left in the countdown; it starts at 15 and is reduced by Time.deltaTime each frame.
	/// </summary>
	private float timeCount;
	/// <summary>
	/// While true, Update runs the countdown. Every exit path sets it false, so the timeout cannot
	/// also fire.
	/// </summary>
	private bool waitReset;

	public override void Enter() {
		base.Enter();
		instate = true;
		owner.talkUI.anchoredPosition = owner.bigMenuTransformRight;
		owner.talkUI.gameObject.SetActive(true);
		owner.resolutionTalk.SetActive(true);
		owner.normalTalk.SetActive(false);
		owner.talkOkBack.SetActive(true);
		owner.talkCancelBack.SetActive(true);
		owner.talkCheckBack.SetActive(false);
		StartCheck();
		StartCoroutine(MoveCenter());
	}

	protected override void AddListeners() {
		owner.talkOkButton.onClick.AddListener(() => { StartCoroutine(IOKButton()); });
		owner.talkCancelButton.onClick.AddListener(() => { StartCoroutine(IBackButton()); });
	}

	protected override void RemoveListeners() {
		owner.talkOkButton.onClick.RemoveAllListeners();
		owner.talkCancelButton.onClick.RemoveAllListeners();
	}

	public override void Exit() {
		base.Exit();
	}

	void Update() {
		if(Input.GetMouseButtonUp(1) && instate == true) {
			StartCoroutine(IBackButton());
			owner.talkCancelButton.GetComponent<TalkUIButton>().Click();
		}

		if(waitReset == true) {
			if(timeCount > 0) {
				timeCount -= Time.deltaTime;
				SetResolutionText(timeCount);
			} else {
				instate = false;
				waitReset = false;
				SetOldResolution();
				RemoveListeners();
				StartCoroutine(MoveRighft());
			}
		}
	}

	public void StartCheck() {
		timeCount = 15;
		waitReset = true;
		SetResolutionText(15);
	}

	private void SetResolutionText(float timeCount) {
		// Rounds to the nearest whole second. For example, 1.4 shows 1 and uses menu text 1828,
		// while 2.6 shows 3 and uses 1827.
		int intTimeCount = Mathf.RoundToInt(timeCount);
		owner.resolutionTime.text = intTimeCount.ToString();
		if(intTimeCount > 1) {
			owner.resolutionText.text = LanguageCollect.Instance.GetMenuName(1827);
		} else {
			owner.resolutionText.text = LanguageCollect.Instance.GetMenuName(1828);
		}
	}

	private IEnumerator MoveCenter() {
		owner.talkUI.AnchorTo(owner.bigMenuTransformCenter, 0.2f);
		yield return new WaitForSeconds(0.2f);
	}

	private IEnumerator MoveRighft() {
		owner.talkUI.AnchorTo(owner.bigMenuTransformRight, 0.2f);
		yield return new WaitForSeconds(0.2f);
		owner.talkUI.gameObject.SetActive(false);
		owner.ChangeState<StartOptionVideoState>();
	}

	private IEnumerator IOKButton() {
		instate = false;
		RemoveListeners();
		waitReset = false;
		SaveResolution();
		SoundController.Instance.PlaySound("Effect/UI/buttonH");
		yield return new WaitForSeconds(0.2f);
		StartCoroutine(MoveRighft());
	}

	private IEnumerator IBackButton() {
		instate = false;
		RemoveListeners();
		waitReset = false;
		SetOldResolution();
		SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
		yield return new WaitForSeconds(0.2f);
		StartCoroutine(MoveRighft());
	}

	/// <summary>
	/// Informations still holds the previously saved size, since only SaveResolution overwrites it
	/// in this state. If that size is listed, it is reapplied with the saved full-screen flag.
	/// </summary>
	public void SetOldResolution() {
		Resolution[] resolutions = Screen.resolutions;
		bool hasFullHD = false;
		for(int i = 0; i < resolutions.Length; i++) {
			if(resolutions[i].width == Informations.Instance.videoResolutionX && resolutions[i].height == Informations.Instance.videoResolutionY) {
				Screen.SetResolution(Informations.Instance.videoResolutionX, Informations.Instance.videoResolutionY, Informations.Instance.isfullScreen);
				hasFullHD = true;
				break;
			}
		}

		// Otherwise it falls back to the last entry of Screen.resolutions in full screen, then
		// stores Screen.currentResolution into Informations and saves.
		if(!hasFullHD) {
			Screen.SetResolution(resolutions[resolutions.Length - 1].width, resolutions[resolutions.Length - 1].height, true);
			Informations.Instance.videoResolutionX = Screen.currentResolution.width;
			Informations.Instance.videoResolutionY = Screen.currentResolution.height;
			RecordController.SaveConfig();
		}
	}
	public void SaveResolution() {
		// resolutionNum must be a valid index into Screen.resolutions, the same list the stored
		// width and height are read from.
		Informations.Instance.videoResolutionX = Screen.resolutions[owner.videoSetting.resolutionNum].width;
		Informations.Instance.videoResolutionY = Screen.resolutions[owner.videoSetting.resolutionNum].height;
		Informations.Instance.isfullScreen = owner.videoSetting.full;
		RecordController.SaveConfig();
	}
}
