/*
 * Uses the shared talk dialog as a quit confirmation. Enter switches the dialog to its plain
 * OK/Cancel layout, fills the message and button texts and slides it in. OK quits the application
 * after a short sound delay. Cancel or right-click slides it out and returns to StartMainState.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 主菜单-》退出游戏菜单
/// </summary>
public class StartExitCheckState : StartState
{
	private bool instate;
	public override void Enter()
	{
		base.Enter();
		instate = true;

		owner.talkUI.anchoredPosition = owner.bigMenuTransformRight;
		owner.talkUI.gameObject.SetActive(true);
		// The same dialog objects serve other layouts, so each element's visibility is set here
		// rather than assumed.
		owner.resolutionTalk.SetActive(false);
		owner.normalTalk.SetActive(true);
		owner.talkOkBack.SetActive(true);
		owner.talkCancelBack.SetActive(true);
		owner.talkCheckBack.SetActive(false);

		owner.normalText.text = LanguageCollect.Instance.GetMenuName(1845);
		owner.talkOkButton.GetComponent<TalkUIButton>().buttonText.text = LanguageCollect.Instance.GetMenuName(1846);
		owner.talkCancelButton.GetComponent<TalkUIButton>().buttonText.text = LanguageCollect.Instance.GetMenuName(1830);
		StartCoroutine(MoveCenter());
	}

	protected override void AddListeners()
	{
		owner.talkOkButton.onClick.AddListener(() => { StartCoroutine(IExitButton()); });
		owner.talkCancelButton.onClick.AddListener(() => { StartCoroutine(IBackButton()); });
	}

	protected override void RemoveListeners()
	{
		owner.talkOkButton.onClick.RemoveAllListeners();
		owner.talkCancelButton.onClick.RemoveAllListeners();
	}

	public override void Exit()
	{
		base.Exit();
	}
	//鼠标右键，返回主菜单
	void Update()
	{
		if (Input.GetMouseButtonUp(1) && instate)
		{
			StartCoroutine(IBackButton());
			owner.talkCancelButton.GetComponent<TalkUIButton>().Click();
		}
	}

	//移动到中间
	private IEnumerator MoveCenter()
	{
		owner.talkUI.AnchorTo(owner.bigMenuTransformCenter, 0.2f);

		yield return new WaitForSeconds(0.2f);
	}

	//移动到右边
	private IEnumerator MoveRighft()
	{
		owner.talkUI.AnchorTo(owner.bigMenuTransformRight, 0.2f);
		yield return new WaitForSeconds(0.2f);

		owner.talkUI.gameObject.SetActive(false);

		//完成回退（回到主菜单上）
		owner.ChangeState<StartMainState>();
	}

	//点击确定按钮，退出游戏
	private IEnumerator IExitButton()
	{
		// Listeners are removed before the delay so OK or Cancel cannot fire again while the game
		// is quitting.
		instate = false;
		RemoveListeners();

		SoundController.Instance.PlaySound("Effect/UI/buttonH");
		yield return new WaitForSeconds(0.2f);
		// Unity ignores this call in the editor, so there the dialog stays on screen with its
		// buttons unwired.
		Application.Quit();
	}


	//点击返回按钮。水影按钮，需要回退，点击后接返回事件
	private IEnumerator IBackButton()
	{
		instate = false;
		RemoveListeners();

		SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
		yield return new WaitForSeconds(0.2f);
		StartCoroutine(MoveRighft());
	}
}
