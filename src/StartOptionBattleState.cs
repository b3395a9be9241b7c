/*
 * Shows the battle options panel and returns to the options menu on back or right click. The start
 * position is set on battleOption's RectTransform, while both slides animate battleOptionMenu. The
 * panel is hidden only after the 0.2 second slide out.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class StartOptionBattleState : StartState {
	private bool instate = false;
	public override void Enter() {
		base.Enter();
		instate = true;
		owner.battleOption.GetComponent<RectTransform>().anchoredPosition = owner.middleMenuTransformRight;
		owner.battleOption.gameObject.SetActive(true);
		owner.battleOption.Show();
		StartCoroutine(MoveCenter());
	}

	protected override void AddListeners() {
		owner.battleOption.backButton.onClick.AddListener(() => { StartCoroutine(IBackOption()); });
	}

	protected override void RemoveListeners() {
		owner.battleOption.backButton.onClick.RemoveAllListeners();
	}

	public override void Exit() {
		base.Exit();
	}

	void Update() {
		if(Input.GetMouseButtonUp(1) && instate == true) {
			StartCoroutine(IBackOption());
			owner.battleOption.backButton.GetComponent<RightUIButton>().Click();
		}
	}

	private IEnumerator IBackOption() {
		instate = false;
		// Listeners are removed before the 0.2 second wait, so repeated back clicks in that time
		// start nothing more.
		RemoveListeners();
		SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
		yield return new WaitForSeconds(0.2f);
		StartCoroutine(MoveRight());
	}

	private IEnumerator MoveCenter() {
		owner.battleOptionMenu.AnchorTo(owner.middleMenuTransformCenter, 0.2f);
		yield return new WaitForSeconds(0.2f);
	}

	private IEnumerator MoveRight() {
		owner.battleOptionMenu.AnchorTo(owner.middleMenuTransformRight, 0.2f);
		yield return new WaitForSeconds(0.2f);
		owner.battleOption.gameObject.SetActive(false);
		owner.ChangeState<StartOptionMainState>();
	}
}
