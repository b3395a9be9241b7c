/*
 * Shows a one-button message panel from the start menu. Enter fills its two texts and slides it in
 * from the right. The button or a right-click slides it out, hides it and returns to
 * StartMainState.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 主菜单-》关于游戏菜单
/// </summary>
public class StartDemoState : StartState
{
	private bool instate;
	public override void Enter()
	{
		base.Enter();
		instate = true;

		owner.demoUI.anchoredPosition = owner.bigMenuTransformRight;
		owner.demoUI.gameObject.SetActive(true);
		// Text 1850 is the message and text 1829 the button label.
		owner.demoText.text = LanguageCollect.Instance.GetMenuName(1850);
		owner.demoCheckText.text = LanguageCollect.Instance.GetMenuName(1829);
		StartCoroutine(MoveCenter());
	}

	protected override void AddListeners()
	{
		owner.demoCheckButton.onClick.AddListener(() => { StartCoroutine(IBackButton()); });
	}

	protected override void RemoveListeners()
	{
		owner.demoCheckButton.onClick.RemoveAllListeners();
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
			owner.demoCheckButton.GetComponent<TalkUIButton>().Click();
		}
	}

	//移动到中间
	private IEnumerator MoveCenter()
	{
		owner.demoUI.AnchorTo(owner.bigMenuTransformCenter, 0.2f);

		yield return new WaitForSeconds(0.2f);
	}

	//移动到右边
	private IEnumerator MoveRighft()
	{
		owner.demoUI.AnchorTo(owner.bigMenuTransformRight, 0.2f);
		yield return new WaitForSeconds(0.2f);

		owner.demoUI.gameObject.SetActive(false);

		//完成回退（回到主菜单上）
		owner.ChangeState<StartMainState>();
	}

	//点击返回按钮。水影按钮，需要回退，点击后接返回事件
	private IEnumerator IBackButton()
	{
		// Cleared first so a right-click during the exit delay cannot start a second return.
		instate = false;
		RemoveListeners();

		SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
		yield return new WaitForSeconds(0.2f);
		StartCoroutine(MoveRighft());
	}
}
