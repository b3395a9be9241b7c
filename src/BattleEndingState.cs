/*
 * Ends a battle by playing win or loss music based on the battle result and on whether the player
 * attacked. The player's commander, or the faction counsellor when there is no player fleet, then
 * speaks a result line before the result panel slides in. From the panel the player can exit:
 * losses, fort destruction and experience are applied to fleet and planet data, and the Strategy
 * scene is set to load. After a loss the player can instead confirm a refight, which restores unit
 * experience and rebuilds the battle. inState and refightCheck gate button and right-click input
 * so each action runs once per transition.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BattleEndingState : BattleState {
	/// <summary>
	/// This is the outcome from the player's view: 0 means won, 1 means lost as attacker to the
	/// defence, and 2 means fled as attacker or lost as defender. The value 0 wires only the exit
	/// button; any other value wires refight and retreat.
	/// </summary>
	int playerWin;
	/// <summary>
	/// This is true only while the refight confirmation dialogue is open, and it enables the
	/// right-click cancel in Update.
	/// </summary>
	bool refightCheck;
	private bool inState;
	#region 繼承方法

	////   進入狀態   ////
	public override void Enter(){
		base.Enter();
		owner.isCamControll = false;
		refightCheck = false;
		owner.UIMask.SetActive(true);
		string winMessage = "";
		// result 0 means the attacker won, 1 means the defender held and 2 means the attacker
		// fled. The player's outcome therefore flips with playerAttack; for example, defending
		// with result 2 counts as a win.
		if(owner.playerAttack){
			switch(Informations.Instance.battleReport.result){
				//進攻方獲勝
				case 0:
					SoundController.Instance.PlayBackgroundMusic("Music/18Win");
					SoundController.Instance.PlaySound("Effect/UI/battleWin");
					playerWin = 0;
					winMessage = LanguageCollect.Instance.GetMenuName(2282);
					// A win during tutorial step 3 marks the step as passed. The flag is only ever
					// set here, never cleared.
					if(Controller.teachStep == 3 && !Informations.Instance.teachStepSuccess){
						Informations.Instance.teachStepSuccess = true;
					}
					break;
				//防守方獲勝
				case 1:
					SoundController.Instance.PlayBackgroundMusic("Music/19Fail");
					SoundController.Instance.PlaySound("Effect/UI/battleFail");
					playerWin = 1;
					winMessage = LanguageCollect.Instance.GetMenuName(2285);
					break;
				//進攻方逃跑
				case 2:
					SoundController.Instance.PlayBackgroundMusic("Music/19Fail");
					SoundController.Instance.PlaySound("Effect/UI/battleFail");
					playerWin = 2;
					winMessage = LanguageCollect.Instance.GetMenuName(2286);
					break;
			}
		}else{
			switch(Informations.Instance.battleReport.result){
				//進攻方獲勝
				case 0:
					SoundController.Instance.PlayBackgroundMusic("Music/19Fail");
					SoundController.Instance.PlaySound("Effect/UI/battleFail");
					playerWin = 2;
					winMessage = LanguageCollect.Instance.GetMenuName(2286);
					break;
				//防守方獲勝
				case 1:
				// This falls through: the defender wins both when the defence holds and when the
				// attacker flees.
				case 2:
					SoundController.Instance.PlayBackgroundMusic("Music/18Win");
					SoundController.Instance.PlaySound("Effect/UI/battleWin");
					playerWin = 0;
					winMessage = LanguageCollect.Instance.GetMenuName(2282);
					if(Controller.teachStep == 3 && !Informations.Instance.teachStepSuccess){
						Informations.Instance.teachStepSuccess = true;
					}
					break;
			}
		}
		int commanderID = 0;
		if(owner.playerFleet != null){
			commanderID = owner.playerFleet.commander;
		}else{
			commanderID = Informations.Instance.GetFaction(Controller.playFaction).GetCounsellor();
		}
		// The result panel is slid in only from the dialogue's completion callback.
		StartCoroutine(owner.dialogueCtrl.TalkShort(commanderID, winMessage, () =>{StartCoroutine(ResultUIIn());}, true));
	}

	////   畫面進入   ////
	private IEnumerator ResultUIIn(){
		owner.battleEndCtrl.GetComponent<RectTransform>().anchoredPosition = owner.menuTransformRight;
		owner.battleEndCtrl.gameObject.SetActive(true);
		owner.battleEndCtrl.Show(Informations.Instance.battleReport);
		owner.battleEndCtrl.GetComponent<RectTransform>().AnchorTo(owner.menuTransformCenter, 0.2f);
		// This waits 0.5 seconds, longer than the 0.2 second slide, before the loss display.
		yield return new WaitForSeconds(0.5f);
		//顯示艦隊損失
		if(owner.playerFleet != null){
			// Fleet losses are shown only when the player had a fleet in the battle.
			yield return StartCoroutine(owner.battleEndCtrl.TroopDestroyCheckShow());
		}
		// Listeners and inState are set last, so no panel button responds until the slide and loss
		// display are done.
		SetListeners();
		inState = true;
	}

	////   離開狀態   ////
	public override void Exit(){
		inState = false;
		base.Exit();
	}

	////   畫面離開   ////
	private IEnumerator ResultUIOut(){
		owner.battleEndCtrl.GetComponent<RectTransform>().AnchorTo(owner.menuTransformRight, 0.2f);
		yield return new WaitForSeconds(0.2f);
		owner.battleEndCtrl.gameObject.SetActive(false);
	}

	////   設置按鈕監聽事件   ////
	private void SetListeners(){
		// Each button's listeners are removed before the new one is added, so reaching the end
		// screen again after a refight does not stack handlers. Retreat uses the same exit path as
		// the exit button.
		if(playerWin == 0){
			owner.battleEndCtrl.exitButton.onClick.RemoveAllListeners();
			owner.battleEndCtrl.exitButton.onClick.AddListener(ExitBattle);
		}else{
			owner.battleEndCtrl.refightButton.onClick.RemoveAllListeners();
			owner.battleEndCtrl.retreatButton.onClick.RemoveAllListeners();
			owner.battleEndCtrl.retreatButton.onClick.AddListener(ExitBattle);
			owner.battleEndCtrl.refightButton.onClick.AddListener(() => {StartCoroutine(IRefight());});
		}
	}

	////   UI更新   ////
	void Update(){
		//按滑鼠右鍵取消重戰
		if(refightCheck && Input.GetMouseButtonUp(1)){
			// The click on the dialogue's cancel button component is mirrored, then the same
			// cancel routine runs. That routine clears refightCheck, so this fires once.
			owner.dialogueCtrl.cancelButton.GetComponent<TalkUIButton>().Click();
			StartCoroutine(IRfightCancel());
		}
	}

	#endregion

	////   重戰   ////
	private IEnumerator IRefight(){
		if(inState){
			// Input is closed while the panel slides out and the dialogue opens; it is reopened
			// once the dialogue's buttons are wired.
			inState = false;
			yield return StartCoroutine(ResultUIOut());
				int commanderID = 0;
			if(owner.playerFleet != null){
				commanderID = owner.playerFleet.commander;
			}else{
				commanderID = Informations.Instance.GetFaction(Controller.playFaction).GetCounsellor();
			}
			string refightMessage = LanguageCollect.Instance.GetMenuName(2281);
			yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(commanderID, refightMessage, 1829, 1830));
			// The ok and cancel listeners are added only after the two-button dialogue coroutine
			// has returned.
			owner.dialogueCtrl.okButton.onClick.AddListener(() =>{StartCoroutine(IRefightAct());});
			owner.dialogueCtrl.cancelButton.onClick.AddListener(() =>{StartCoroutine(IRfightCancel());});
			refightCheck = true;
			inState = true;
		}
	}

	////   重戰動作   ////
	private IEnumerator IRefightAct(){
		// refightCheck ensures that only one of confirm or cancel runs for a given dialogue.
		if(refightCheck){
			refightCheck = false;
			SoundController.Instance.PlaySound("Effect/UI/buttonH");
			// The dialogue must finish leaving before the battle is torn down and restarted.
			yield return StartCoroutine(owner.dialogueCtrl.MoveOut(true));
			Refight();
		}
	}

	////   取消重戰動作   ////
	private IEnumerator IRfightCancel(){
		if(refightCheck){
			refightCheck = false;
			SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
			// The dialogue slide-out is not awaited here, so the result panel slides back in at
			// the same time. inState is still true from IRefight, so retreat and refight work
			// again afterwards.
			StartCoroutine(owner.dialogueCtrl.MoveOut(true));
			owner.battleEndCtrl.GetComponent<RectTransform>().anchoredPosition = owner.menuTransformRight;
			owner.battleEndCtrl.gameObject.SetActive(true);
			owner.battleEndCtrl.GetComponent<RectTransform>().AnchorTo(owner.menuTransformCenter, 0.2f);
			yield return new WaitForSeconds(0.5f);
		}
	}

	////   離開戰鬥   ////
	private void ExitBattle(){
		// inState makes the exit run once; afterwards the state stays closed to input while the
		// scene change is set up.
		if(inState){
			inState = false;
			SoundController.Instance.PlaySound("Effect/UI/buttonH");
			// Persistent fleet and planet data are updated first, then aid fleets are checked and
			// the Strategy scene is set for the fade-out.
			TroopDeal();
			owner.EndCheckAidFleet();
			owner.fadeOut.SetLevelName("Strategy");
		}
	}

	////   處理戰後結果   ////
	private void TroopDeal(){
		//攻擊星球
		if(BattleController.planetId > 0){
			// For each destroyed fort, the planet's fort slots are scanned from 4 down to 0 and
			// only the first slot holding that fort's Mold is zeroed. For example, forts
			// [3,3,0,5,3] with one destroyed Mold 3 fort become [3,3,0,5,0]. A second destroyed
			// Mold 3 fort would then clear slot 1.
			Planet planet = Informations.Instance.GetPlanet(BattleController.planetId);
			foreach(Troop fort in owner.defenceForts){
				if(fort.isDestory){
					for(int i = 4;i >= 0;i--){
						if(planet.forts[i] == fort.unit.Mold){
							planet.forts[i] = 0;
							break;
						}
					}
				}
			}
		}
		//處理玩家艦隊
		if(owner.playerFleet != null && owner.playerArrive == 0){
			//戰死與存活
			Commander playerCommander = Informations.Instance.GetCommander(owner.playerFleet.commander);
			// The loop treats troop i as fleet unit i. Going from the last index down keeps lower
			// indices valid after RemoveAt. A fleet whose arrive value is not 0 is skipped
			// entirely.
			for(int i = owner.playerTroops.Count - 1;i >= 0;i--){
				if(owner.playerTroops[i].isDestory){
					// This uses integer division: losing a unit with DestoryExp 1200 gives the
					// commander 2 experience, and a unit below 500 gives none.
					playerCommander.GetCommanderExp(owner.playerTroops[i].unit.DestoryExp / 500);
				}
				//擊殺單位經驗獎勵
				if(owner.playerTroops[i].killTroops.Count > 0){
					List<Troop> killTroops = owner.playerTroops[i].killTroops;
					for(int j = killTroops.Count - 1;j >= 0;j--){
						// Each recorded kill adds DestoryExp / 200, so a kill worth 1200 gives 6.
						// Kills are credited even when the killing troop was destroyed later.
						playerCommander.GetCommanderExp(killTroops[j].unit.DestoryExp / 200);
					}
				}
				// A destroyed flagship stays in the fleet and, like every survivor, keeps power
				// clamped to at least 1. Energy is clamped between 0 and the unit's maximum.
				if(owner.playerTroops[i].isDestory && !owner.playerTroops[i].unit.flagShip){
					owner.playerFleet.units.RemoveAt(i);
				}else{
					owner.playerFleet.units[i].power = Mathf.Clamp(owner.playerTroops[i].currentPower, 1, owner.playerFleet.units[i].PowerMax);
					owner.playerFleet.units[i].energy = Mathf.Clamp(owner.playerTroops[i].currentEnergy, 0, owner.playerFleet.units[i].EnergyMax);
				}
			}
		}
		//處理敵方艦隊
		if(owner.enemyFleet != null && owner.enemyArrive == 0){
			//戰死與存活
			Commander enemyCommander = Informations.Instance.GetCommander(owner.enemyFleet.commander);
			// The enemy fleet follows the same loss, kill-experience and clamping rules, credited
			// to its own commander.
			for(int i = owner.enemyTroops.Count - 1;i >= 0;i--){
				if(owner.enemyTroops[i].isDestory){
					enemyCommander.GetCommanderExp(owner.enemyTroops[i].unit.DestoryExp / 500);
				}
				//擊殺單位經驗獎勵
				if(owner.enemyTroops[i].killTroops.Count > 0){
					List<Troop> killTroops = owner.enemyTroops[i].killTroops;
					for(int j = killTroops.Count - 1;j >= 0;j--){
						enemyCommander.GetCommanderExp(killTroops[j].unit.DestoryExp / 200);
					}
				}
				if(owner.enemyTroops[i].isDestory && !owner.enemyTroops[i].unit.flagShip){
					owner.enemyFleet.units.RemoveAt(i);
				}else{
					owner.enemyFleet.units[i].power = Mathf.Clamp(owner.enemyTroops[i].currentPower, 1, owner.enemyFleet.units[i].PowerMax);
					owner.enemyFleet.units[i].energy = Mathf.Clamp(owner.enemyTroops[i].currentEnergy, 0, owner.enemyFleet.units[i].EnergyMax);
				}
			}
		}
		//處理玩家支援艦隊
		if(owner.playerAidFleet != null && owner.playerAidArrive == 0){
			//戰死與存活
			Commander playerAidCommander = Informations.Instance.GetCommander(owner.playerAidFleet.commander);
			// The same rules apply to the player's aid fleet and its commander.
			for(int i = owner.playerAidTroops.Count - 1;i >= 0;i--){
				if(owner.playerAidTroops[i].isDestory){
					playerAidCommander.GetCommanderExp(owner.playerAidTroops[i].unit.DestoryExp / 500);
				}
				//擊殺單位經驗獎勵
				if(owner.playerAidTroops[i].killTroops.Count > 0){
					List<Troop> killTroops = owner.playerAidTroops[i].killTroops;
					for(int j = killTroops.Count - 1;j >= 0;j--){
						playerAidCommander.GetCommanderExp(killTroops[j].unit.DestoryExp / 200);
					}
				}
				if(owner.playerAidTroops[i].isDestory && !owner.playerAidTroops[i].unit.flagShip){
					owner.playerAidFleet.units.RemoveAt(i);
				}else{
					owner.playerAidFleet.units[i].power = Mathf.Clamp(owner.playerAidTroops[i].currentPower, 1, owner.playerAidFleet.units[i].PowerMax);
					owner.playerAidFleet.units[i].energy = Mathf.Clamp(owner.playerAidTroops[i].currentEnergy, 0, owner.playerAidFleet.units[i].EnergyMax);
				}
			}
		}
		//處理敵方支援艦隊
		if(owner.enemyAidFleet != null && owner.enemyAidArrive == 0){
			//戰死與存活
			Commander enemyAidCommander = Informations.Instance.GetCommander(owner.enemyAidFleet.commander);
			// The same rules apply to the enemy's aid fleet and its commander.
			for(int i = owner.enemyAidTroops.Count - 1;i >= 0;i--){
				if(owner.enemyAidTroops[i].isDestory){
					enemyAidCommander.GetCommanderExp(owner.enemyAidTroops[i].unit.DestoryExp / 500);
				}
				//擊殺單位經驗獎勵
				if(owner.enemyAidTroops[i].killTroops.Count > 0){
					List<Troop> killTroops = owner.enemyAidTroops[i].killTroops;
					for(int j = killTroops.Count - 1;j >= 0;j--){
						enemyAidCommander.GetCommanderExp(killTroops[j].unit.DestoryExp / 200);
					}
				}
				if(owner.enemyAidTroops[i].isDestory && !owner.enemyAidTroops[i].unit.flagShip){
					owner.enemyAidFleet.units.RemoveAt(i);
				}else{
					owner.enemyAidFleet.units[i].power = Mathf.Clamp(owner.enemyAidTroops[i].currentPower, 1, owner.enemyAidFleet.units[i].PowerMax);
					owner.enemyAidFleet.units[i].energy = Mathf.Clamp(owner.enemyAidTroops[i].currentEnergy, 0, owner.enemyAidFleet.units[i].EnergyMax);
				}
			}
		}
		//副將經驗獎勵
		if(owner.playerAttack){
			// The winning side's fleet commanders get 20 more experience. That is the player side
			// when the player attacked with result 0, or defended with a result other than 0;
			// otherwise it is the enemy side. Fleets with a nonzero arrive value get nothing.
			if(Informations.Instance.battleReport.result == 0){
				if(owner.playerFleet != null && owner.playerArrive == 0){
					Informations.Instance.GetCommander(owner.playerFleet.commander).GetCommanderExp(20);
				}
				if(owner.playerAidFleet != null && owner.playerAidArrive == 0){
					Informations.Instance.GetCommander(owner.playerAidFleet.commander).GetCommanderExp(20);
				}
			}else{
				if(owner.enemyFleet != null && owner.enemyArrive == 0){
					Informations.Instance.GetCommander(owner.enemyFleet.commander).GetCommanderExp(20);
				}
				if(owner.enemyAidFleet != null && owner.enemyAidArrive == 0){
					Informations.Instance.GetCommander(owner.enemyAidFleet.commander).GetCommanderExp(20);
				}
			}
		}else{
			if(Informations.Instance.battleReport.result == 0){
				if(owner.enemyFleet != null && owner.enemyArrive == 0){
					Informations.Instance.GetCommander(owner.enemyFleet.commander).GetCommanderExp(20);
				}
				if(owner.enemyAidFleet != null && owner.enemyAidArrive == 0){
					Informations.Instance.GetCommander(owner.enemyAidFleet.commander).GetCommanderExp(20);
				}
			}else{
				if(owner.playerFleet != null && owner.playerArrive == 0){
					Informations.Instance.GetCommander(owner.playerFleet.commander).GetCommanderExp(20);
				}
				if(owner.playerAidFleet != null && owner.playerAidArrive == 0){
					Informations.Instance.GetCommander(owner.playerAidFleet.commander).GetCommanderExp(20);
				}
			}
		}
	}

	////   重戰   ////
	private void Refight(){
		//關閉戰鬥開始選單、顯示戰鬥名稱UI、關閉戰後結果UI
		owner.fadeIn.gameObject.SetActive(false);
		// fadeIn is turned off at the start of the reset and back on just before InitBattleData.
		owner.battleName.gameObject.SetActive(true);
		owner.battleEndCtrl.gameObject.SetActive(false);
		//消除範圍物件
		owner.ClearActionRange();
		owner.ClearMoveRange();
		//清除戰鬥紀錄資料
		owner.playerTroops.Clear();
		owner.playerAidTroops.Clear();
		owner.enemyTroops.Clear();
		owner.enemyAidTroops.Clear();
		owner.defenceForts.Clear();
		owner.tiles.Clear();
		//重設經驗值
		for(int i = 0;i < BattleController.attackFleet.units.Count;i++){
			// Each unit's experience is restored by index from the snapshot taken for its fleet,
			// so experience gained in the fight does not carry into the refight.
			BattleController.attackFleet.units[i].SetExp(owner.attackUnitExps[i]);
		}
		// The defence fleet and both aid fleets may be absent and are skipped when null.
		if(BattleController.defenceFleet != null){
			for(int i = 0;i < BattleController.defenceFleet.units.Count;i++){
				BattleController.defenceFleet.units[i].SetExp(owner.defenceUnitExps[i]);
			}
		}
		if(BattleController.attackAidFleet != null){
			for(int i = 0;i < BattleController.attackAidFleet.units.Count;i++){
				BattleController.attackAidFleet.units[i].SetExp(owner.attackAidUnitExps[i]);
			}
		}
		if(BattleController.defenceAidFleet != null){
			for(int i = 0;i < BattleController.defenceAidFleet.units.Count;i++){
				BattleController.defenceAidFleet.units[i].SetExp(owner.defenceAidUnitExps[i]);
			}
		}
		//開戰
		owner.fadeIn.gameObject.SetActive(true);
		StartCoroutine(owner.InitBattleData());
	}
}
