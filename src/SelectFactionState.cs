/*
 * Runs the faction-selection menu as one state of the start screen. Enter slides the panel in from
 * the right with faction 2 chosen. The listeners wire the buttons to SelectFaction, the page
 * arrows and the story/data switch. Right-click or Back slides the panel out and returns to
 * StartMainState. Start and Back first clear instate and every listener, so no further click can
 * fire during the closing delay; Start then resets the shared game settings and hands the Story
 * scene to the fade-out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 阵营选择菜单
/// </summary>
public class SelectFactionState : StartState
{

	/// <summary>
	/// True while the menu accepts input; Update checks it before reacting to a right-click.
	/// </summary>
	private bool instate;
	public override void Enter()
	{
		base.Enter();
		instate = true;

		owner.selectMenu.anchoredPosition = owner.bigMenuTransformRight;
		owner.selectCtrl.gameObject.SetActive(true);
		// Only plays a sound and redraws when the selection is not already 2; Show is called next
		// in every case, so the screen is refreshed on each entry.
		SelectFaction(2);
		owner.selectCtrl.Show();
		StartCoroutine(MoveCenter());
	}

	protected override void AddListeners()
	{
		owner.selectCtrl.startButton.onClick.AddListener(() => { StartCoroutine(IStartButton()); });
		owner.selectCtrl.backButton.onClick.AddListener(() => { StartCoroutine(IBackOption()); });
		owner.selectCtrl.storyButton.onClick.AddListener(() => { SelectStoryData(true); });
		owner.selectCtrl.dataButton.onClick.AddListener(() => { SelectStoryData(false); });
		owner.selectCtrl.leftButton.onClick.AddListener(() => { StartCoroutine(owner.selectCtrl.IPageUp()); });
		owner.selectCtrl.rightButton.onClick.AddListener(() => { StartCoroutine(owner.selectCtrl.IPageDown()); });

		for (int i = 0; i < 14; i++)
		{
			// Copied on each pass so every button's lambda keeps its own id, button i selecting
			// faction i + 2.
			int count = i + 2;
			owner.selectCtrl.factionButtons[i].onClick.AddListener(() => { SelectFaction(count); });
		}
	}

	protected override void RemoveListeners()
	{
		owner.selectCtrl.startButton.onClick.RemoveAllListeners();
		owner.selectCtrl.backButton.onClick.RemoveAllListeners();
		owner.selectCtrl.storyButton.onClick.RemoveAllListeners();
		owner.selectCtrl.dataButton.onClick.RemoveAllListeners();
		owner.selectCtrl.leftButton.onClick.RemoveAllListeners();
		owner.selectCtrl.rightButton.onClick.RemoveAllListeners();

		for (int i = 0; i < 14; i++)
		{
			owner.selectCtrl.factionButtons[i].onClick.RemoveAllListeners();
		}
	}

	public override void Exit()
	{
		base.Exit();
		instate = false;
		owner.selectCtrl.gameObject.SetActive(false);
	}
	//鼠标右键，返回主菜单
	void Update()
	{
		if (Input.GetMouseButtonUp(1) && instate)
		{
			StartCoroutine(IBackOption());
			owner.selectCtrl.backButton.GetComponent<RightUIButton>().Click();
		}
	}

	//开始游戏。火影按钮，主动后接下来切换场景
	private IEnumerator IStartButton()
	{
		//途中不能再触发任何按钮
		instate = false;
		RemoveListeners();

		SoundController.Instance.PlaySound("Effect/UI/buttonH");
		yield return new WaitForSeconds(0.1f);
		//开始关闭菜单界面
		owner.fadeOut.gameObject.SetActive(true);

		// Copies the chosen faction id into Controller before the scene changes.
		Controller.playFaction = owner.selectCtrl.selectFaction;	//玩家选择的阵营
		Controller.month = 1;   //当前回合1
		Controller.teaching = false;//不是教学模式
		Controller.teachStep = 0;	//教学内容阶段从头开始
		// Clears all 128 history-event flags for the new game.
		for (int i = 0; i < 128; i++)//默认都没触发过历史事件
		{
			Controller.historyEvents[i] = false;
		}
		//加载故事场景
		owner.fadeOut.SetLevelName("Story");
	}

	//点击返回按钮。水影按钮，需要回退，点击后接返回事件
	private IEnumerator IBackOption()
	{
		//途中不能再触发任何按钮
		instate = false;
		RemoveListeners();

		SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
		yield return new WaitForSeconds(0.1f);
		StartCoroutine(MoveLeft());
	}

	//移动到中间
	private IEnumerator MoveCenter()
	{
		owner.selectMenu.AnchorTo(owner.bigMenuTransformCenter, 0.2f);

		yield return new WaitForSeconds(0.2f);
	}

	//移动到右边
	private IEnumerator MoveLeft()
	{
		owner.selectMenu.AnchorTo(owner.bigMenuTransformRight, 0.2f);
		yield return new WaitForSeconds(0.2f);

		//完成回退（回到主菜单上）
		owner.ChangeState<StartMainState>();
	}

	//选择阵营
	private void SelectFaction(int id)
	{
		// Clicking the faction that is already chosen does nothing: no sound and no redraw.
		if (owner.selectCtrl.selectFaction != id)
		{
			SoundController.Instance.PlaySound("Effect/UI/buttonH");
			owner.selectCtrl.selectFaction = id;
			owner.selectCtrl.Show();
		}
	}

	//展示故事/面板
	private void SelectStoryData(bool story)
	{
		SoundController.Instance.PlaySound("Effect/UI/buttonL");
		// Only the info panel is redrawn, not the page, the map or the button tints.
		owner.selectCtrl.showStory = story;
		owner.selectCtrl.ShowStoryData();
	}
}
