/*
 * Shows the save panel in load mode, sliding it in from the right while a mask blocks the map. The
 * player picks one of seven slots and loads it, or backs out with the back button or a
 * right-click. Both paths detach the listeners, slide the panel right and switch to the main
 * strategy state.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class StrategyLoadState : StrategyState
{
	bool instate = false;
	public override void Enter()
	{
		base.Enter();
		instate = true;
		//入力遮断
		owner.dialogueCtrl.mask.SetActive(true);

		owner.saveLoadCtrl.GetComponent<RectTransform>().anchoredPosition = owner.bigMenuTransformRight;
		owner.saveLoadCtrl.gameObject.SetActive(true);
		owner.saveLoadCtrl.Show(false);
		StartCoroutine(MoveCenter());
	}

	protected override void AddListeners()
	{
		//ボタン
		owner.saveLoadCtrl.saveLoadButton.onClick.AddListener(() => StartCoroutine(ILoadGame()));
		owner.saveLoadCtrl.backButton.onClick.AddListener(() => StartCoroutine(IBackButton()));

		//スロットセレクト
		for (int i = 0; i < 7; i++)
		{
			int num = i;
			owner.saveLoadCtrl.slots[num].selectButton.onClick.AddListener(() => SelectSlot(num));
		}
	}

	protected override void RemoveListeners()
	{
		//ボタン
		owner.saveLoadCtrl.saveLoadButton.onClick.RemoveAllListeners();
		owner.saveLoadCtrl.backButton.onClick.RemoveAllListeners();

		//スロットセレクト
		for (int i = 0; i < 7; i++)
		{
			owner.saveLoadCtrl.slots[i].selectButton.onClick.RemoveAllListeners();
		}
	}

	public override void Exit()
	{
		//ライン遮断
		owner.dialogueCtrl.mask.SetActive(false);
		base.Exit();
	}

	void Update()
	{
		//右クリックで戻る
		if (Input.GetMouseButtonUp(1) && instate)
		{
			// The coroutine clears instate at once, so a second right-click does not start it
			// again.
			StartCoroutine(IBackButton());
			owner.saveLoadCtrl.backButton.GetComponent<RightUIButton>().Click();
		}
	}

	IEnumerator MoveCenter()
	{
		owner.saveLoadCtrl.GetComponent<RectTransform>().AnchorTo(owner.bigMenuTransformCenter, 0.2f);
		yield return new WaitForSeconds(0.2f);
	}

	IEnumerator MoveRighft()
	{
		owner.saveLoadCtrl.GetComponent<RectTransform>().AnchorTo(owner.bigMenuTransformRight, 0.2f);
		yield return new WaitForSeconds(0.2f);
		owner.saveLoadCtrl.gameObject.SetActive(false);
		owner.ChangeState<StrategyMainState>();
	}

	IEnumerator IBackButton()
	{
		// No instate check here, so repeated back-button clicks can each start the slide-out.
		instate = false;

		RemoveListeners();
		//ボタン音
		SoundController.Instance.PlaySound("Effect/UI/buttonCancel");

		yield return new WaitForSeconds(0.2f);

		StartCoroutine(MoveRighft());
	}

	IEnumerator ILoadGame()
	{
		int num = owner.saveLoadCtrl.selectOrder;
		// Slot 3, for example, reads persistentDataPath + "/savedata3.cg".
		string path = Application.persistentDataPath + "/savedata" + num + ".cg";
		// If no valid slot is selected or its file is missing, nothing happens and the listeners
		// stay attached.
		if ((num >= 0 && num < 7) && File.Exists(path))
		{
			instate = false;

			RemoveListeners();

			//ボタン音
			SoundController.Instance.PlaySound("Effect/UI/buttonH");

			owner.fadeOut.FakeLoad();
			// One second of fake loading plays before LoadGame runs.
			yield return new WaitForSeconds(1.0f);

			RecordController.LoadGame(num);

			StartCoroutine(MoveRighft());
			// MoveRighft is started, not awaited, so the level name is set while the 0.2 s
			// slide-out is still running.
			owner.fadeOut.SetLevelName("Strategy");
		}
	}

	//スロットを選択
	void SelectSlot(int num)
	{
		// Clicking the already selected slot plays no sound and reselects nothing.
		if (owner.saveLoadCtrl.selectOrder != num)
		{
			//ボタン音
			SoundController.Instance.PlaySound("Effect/UI/buttonL");
			owner.saveLoadCtrl.SelectSlot(num, false);
		}
	}
}
