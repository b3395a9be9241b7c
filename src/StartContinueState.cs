/*
 * Runs the load-game menu of the start screen. It slides the shared load panel in and lets the
 * player pick one of seven save slots. From there it either loads the picked save and moves to the
 * Strategy scene, or slides back out and returns to StartMainState. Loading and going back both
 * drop instate and all listeners before waiting, so a second click cannot start another
 * transition.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 主菜单-》继续游戏菜单
/// </summary>
public class StartContinueState : StartState
{
	private bool instate;
	public override void Enter()
	{
		base.Enter();
		instate = true;
		owner.loadCtrl.GetComponent<RectTransform>().anchoredPosition = owner.bigMenuTransformRight;
		owner.loadCtrl.gameObject.SetActive(true);
		owner.loadCtrl.Show(false);
		StartCoroutine(MoveCenter());
	}

	protected override void AddListeners()
	{
		owner.loadCtrl.saveLoadButton.onClick.AddListener(() => { StartCoroutine(ILoadGame()); });
		owner.loadCtrl.backButton.onClick.AddListener(() => { StartCoroutine(IBackButton()); });
		for (int i = 0; i < 7; i++)
		{
			int num = i;
			// Local copy so each slot button passes its own index, from 0 to 6.
			owner.loadCtrl.slots[num].selectButton.onClick.AddListener(() => { SelectSlot(num); });
		}
	}

	protected override void RemoveListeners()
	{
		owner.loadCtrl.saveLoadButton.onClick.RemoveAllListeners();
		owner.loadCtrl.backButton.onClick.RemoveAllListeners();

		for (int i = 0; i < 7; i++)
		{
			owner.loadCtrl.slots[i].selectButton.onClick.RemoveAllListeners();
		}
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
			owner.loadCtrl.backButton.GetComponent<RightUIButton>().Click();
		}
	}


	//移动到中间
	private IEnumerator MoveCenter()
	{
		owner.loadCtrl.GetComponent<RectTransform>().AnchorTo(owner.bigMenuTransformCenter, 0.2f);

		yield return new WaitForSeconds(0.2f);
	}

	//移动到右边
	private IEnumerator MoveRighft()
	{
		owner.loadCtrl.GetComponent<RectTransform>().AnchorTo(owner.bigMenuTransformRight, 0.2f);
		yield return new WaitForSeconds(0.2f);

		//完成回退（回到主菜单上）
		owner.loadCtrl.gameObject.SetActive(false);

		owner.ChangeState<StartMainState>();
	}

	//水影按钮，需要回退，点击后接返回事件
	private IEnumerator IBackButton()
	{
		//途中不能再触发任何按钮
		instate = false;
		RemoveListeners();

		SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
		yield return new WaitForSeconds(0.2f);
		StartCoroutine(MoveRighft());
	}

	//点击开始游戏
	private IEnumerator ILoadGame()
	{
		int num = owner.loadCtrl.selectOrder;
		// Slot 2, for example, maps to savedata2.cg under persistentDataPath.
		string path = Application.persistentDataPath + "/savedata" + num + ".cg";//预设好存储游戏的路径字符串
		// Without a valid slot and an existing file, the click does nothing, not even a sound, and
		// the menu stays live.
		if (num >= 0 && num < 7 && File.Exists(path))//选了存储游戏，并且存储游戏的路径文件存在
		{
			//途中不能再触发任何按钮
			instate = false;
			RemoveListeners();

			SoundController.Instance.PlaySound("Effect/UI/buttonH");
			owner.fadeOut.FakeLoad();
			// Waits one second after FakeLoad before reading the save with
			// RecordController.LoadGame.
			yield return new WaitForSeconds(1f);
			RecordController.LoadGame(num);
			owner.loadCtrl.GetComponent<RectTransform>().AnchorTo(owner.bigMenuTransformRight, 0.2f);

			owner.fadeOut.SetLevelName("Strategy");
		}
	}

	//选择存储游戏
	private void SelectSlot(int num)
	{
		// Clicking the slot that is already selected is ignored.
		if (owner.loadCtrl.selectOrder != num)
		{
			SoundController.Instance.PlaySound("Effect/UI/buttonL");
			//开始读取记录
			owner.loadCtrl.SelectSlot(num, false);
		}
	}
}
