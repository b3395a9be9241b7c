/*
 * Runs the commander info panel as a battle state. Entering turns off camera control, shows the UI
 * mask and slides the panel in from the right. The back button or a right click slides it out,
 * reselects the info button and hands control to BattlePlayerTurnState. inState lets right-click
 * back and side selection act only after the slide-in has finished and while no other transition
 * is running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BattleCommanderInfoState : BattleState {
	private bool inState;

	#region 繼承方法

	////   進入狀態   ////
	public override void Enter(){
		base.Enter();
		owner.isCamControll = false;
		owner.UIMask.SetActive(true);
		StartCoroutine(UIIn());
	}

	////   畫面進入   ////
	private IEnumerator UIIn(){
		owner.commanderInfoCtrl.GetComponent<RectTransform>().anchoredPosition = owner.menuTransformRight;
		owner.commanderInfoCtrl.gameObject.SetActive(true);
		owner.commanderInfoCtrl.Show();
		for(int i = 0;i < owner.commanderInfoCtrl.sides.Count;i++){
			// The index is copied so each listener keeps its own side number. A lambda over i
			// would see the final value of the shared loop variable.
			int selectCount = i;
			owner.commanderInfoCtrl.sideButtons[selectCount].onClick.AddListener(() =>{StartCoroutine(ISelectSide(selectCount));});
		}

		owner.commanderInfoCtrl.GetComponent<RectTransform>().AnchorTo(owner.menuTransformCenter, 0.2f);
		yield return new WaitForSeconds(0.2f);

		// This is set only after the 0.2 second slide-in, so right clicks and side buttons are
		// ignored while the panel is still moving.
		inState = true;
	}

	////   添加監聽事件   ////
	protected override void AddListeners(){
		// Side-button listeners left from earlier entries are cleared here, and UIIn attaches the
		// current ones.
		for(int i = 0;i < owner.commanderInfoCtrl.sides.Count;i++){
			owner.commanderInfoCtrl.sideButtons[i].onClick.RemoveAllListeners();
		}
		owner.commanderInfoCtrl.backButton.onClick.AddListener(() =>{StartCoroutine(IBackButton());});
		owner.commanderInfoCtrl.commanderInfoCtrl.storyButton.onClick.AddListener(() =>{StartCoroutine(IStory());});
		owner.commanderInfoCtrl.commanderInfoCtrl.skillButton.onClick.AddListener(() =>{StartCoroutine(ISkill());});
	}

	////   移除監聽事件   ////
	protected override void RemoveListeners(){
		if(owner.commanderInfoCtrl){
			owner.commanderInfoCtrl.backButton.onClick.RemoveAllListeners();
			for(int i = 0;i < owner.commanderInfoCtrl.sides.Count;i++){
				owner.commanderInfoCtrl.sideButtons[i].onClick.RemoveAllListeners();
			}
			owner.commanderInfoCtrl.commanderInfoCtrl.storyButton.onClick.RemoveAllListeners();
			owner.commanderInfoCtrl.commanderInfoCtrl.skillButton.onClick.RemoveAllListeners();
		}
	}

	////   返回按鈕   ////
	private IEnumerator IBackButton(){
		// inState is cleared first so the right-click check in Update cannot start a second exit
		// during the 0.2 second slide-out.
		inState = false;
		RemoveListeners();

		SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
		owner.commanderInfoCtrl.GetComponent<RectTransform>().AnchorTo(owner.menuTransformRight, 0.2f);
		yield return new WaitForSeconds(0.2f);
		owner.commanderInfoCtrl.gameObject.SetActive(false);
		owner.leftUpCtrl.infoButton.GetComponent<SelectButton>().Select();
		owner.ChangeState<BattlePlayerTurnState>();
	}

	////   離開狀態   ////
	public override void Exit(){
		owner.UIMask.SetActive(false);
		base.Exit();
	}

	////   更新   ////
	void Update(){
		//按滑鼠右鍵回到功能選擇
		if(Input.GetMouseButtonUp(1) && inState){
			owner.commanderInfoCtrl.backButton.GetComponent<RightUIButton>().Click();
			StartCoroutine(IBackButton());
		}
	}

	#endregion

	////   選擇功能   ////
	private IEnumerator ISelectSide(int order){
		if(inState){
			// Further side clicks are blocked for 0.1 seconds before input is accepted again.
			inState = false;
			SoundController.Instance.PlaySound("Effect/UI/buttonL");
			owner.commanderInfoCtrl.SelectSide(order);
			yield return new WaitForSeconds(0.1f);
			inState = true;
		}
	}

	////   事蹟資訊   ////
	private IEnumerator IStory(){
		// Unlike side selection, the story and skill buttons are not gated by inState.
		SoundController.Instance.PlaySound("Effect/UI/buttonL");
		owner.commanderInfoCtrl.OnStory();
		yield return new WaitForSeconds(0.1f);
	}

	////   戰法資訊   ////
	private IEnumerator ISkill(){
		SoundController.Instance.PlaySound("Effect/UI/buttonL");
		owner.commanderInfoCtrl.OnSkill();
		yield return new WaitForSeconds(0.1f);
	}
}
