/*
 * Shows the developer panel as a sub-menu. It slides in from the right, and its close button or a
 * right-click slides it back out and returns to StartOptionMainState rather than the main menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 主菜单-》关于游戏菜单-》关于开发者菜单
/// </summary>
public class StartDeveloperState : StartState
{
	private bool instate;
	public override void Enter()
	{
		base.Enter();
		instate = true;

		owner.developerUI.anchoredPosition = owner.bigMenuTransformRight;
		owner.developerUI.gameObject.SetActive(true);
		StartCoroutine(MoveCenter());
	}

	protected override void AddListeners()
	{
		owner.developCloseButton.onClick.AddListener(() => { StartCoroutine(IBackButton()); });
	}

	protected override void RemoveListeners()
	{
		owner.developCloseButton.onClick.RemoveAllListeners();
	}

	public override void Exit()
	{
		// Exit also clears the flag, so Update stops reacting whichever way the state is left.
		instate = false;
		base.Exit();
	}
	//鼠标右键，返回上一级菜单
	void Update()
	{
		if (Input.GetMouseButtonUp(1) && instate)
		{
			// Cleared before the coroutine starts so right-clicks in the following frames are
			// ignored; the coroutine clears it again.
			instate = false;
			owner.developCloseButton.GetComponent<CloseButton>().Click();
			StartCoroutine(IBackButton());
		}
	}

	//移动到中间
	private IEnumerator MoveCenter()
	{
		owner.developerUI.AnchorTo(owner.bigMenuTransformCenter, 0.2f);

		yield return new WaitForSeconds(0.2f);
	}

	//移动到右边
	private IEnumerator MoveRighft()
	{
		owner.developerUI.AnchorTo(owner.bigMenuTransformRight, 0.2f);
		yield return new WaitForSeconds(0.2f);

		owner.developerUI.gameObject.SetActive(false);

		//完成回退（回到关于游戏菜单上）
		owner.ChangeState<StartOptionMainState>();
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
