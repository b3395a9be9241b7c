/*
 * Starts a battle by showing the main menu UI, building the fog and setting the turn to 1 with
 * zero tactics points for all four sides. The camera is placed on the first player position and
 * the mask is hidden. After 0.1 seconds the fade-in is shown and CheckSide runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleInitState : BattleState {

	#region 繼承方法

	////   進入狀態   ////
	public override void Enter (){
		base.Enter();

		//顯示主選單UI
		owner.UILanguage.MainMenuShow();
		//建立迷霧
		owner.CreateFog();
		//設置行動力
		owner.turnCount = 1;
		ResetTP();
		//鏡頭移動
		owner.SetCam(owner.playerPos[0]);
		//關閉畫面遮罩
		owner.UIMask.SetActive(false);
		StartCoroutine(FadeIn());
	}

	////   畫面進入 ////
	private IEnumerator FadeIn(){
		yield return new WaitForSeconds(0.1f);
		owner.fadeIn.gameObject.SetActive(true);
		owner.CheckSide();
	}
	#endregion

	public void ResetTP(){
		owner.playerTPMax = Informations.tacticsCost;
		owner.playerTP = 0;
		owner.enemyTPMax = Informations.tacticsCost;
		owner.enemyTP = 0;
		owner.playerAidTPMax = Informations.tacticsCost;
		owner.playerAidTP = 0;
		owner.enemyAidTPMax = Informations.tacticsCost;
		owner.enemyAidTP = 0;
	}
}
