/*
 * Shows the mission history panel during the strategy phase and waits for the player to dismiss
 * it. Enter raises the dialogue mask, disables camera control and plays the panel's intro, then
 * wires the OK button; that button or a right mouse release runs the close sequence, which hides
 * the panel and switches to StrategyMainState. The inState flag gates input until the intro
 * finishes.
 */
using UnityEngine;
using System.Collections;

///<summary>
///選択　戦略パート
///ミッション履歴の表示を行います
///</summary>
public class StrategyMissionHistoryUIState : StrategyState  {
	private bool inState = false;

    #region State use Method
    public override void Enter ()
	{
        base.Enter ();
        //会話中フラグをON
        owner.dialogueCtrl.mask.SetActive (true);
		owner.isCamControll = false;
		StartCoroutine (IHistoryMissionUIIn ());
	}
	protected override void RemoveListeners ()
	{
		// Clearing all listeners stops repeat visits to this state from stacking duplicate OK
		// handlers.
		owner.missionCtrl.historyOKButton.onClick.RemoveAllListeners ();
	}
	public override void Exit ()
	{
		// Keeps Update from reacting to right-clicks once the state is left.
		inState = false;
        owner.dialogueCtrl.mask.SetActive (false); //会話中フラグをOFF
		base.Exit ();
	}
    #endregion

    /// <summary>
    /// Update処理
    /// </summary>
    private void Update ()
	{
		// Right-click acts as the OK button; IOKButton clears inState first, so repeated clicks
		// don't restart the close.
		if (inState && Input.GetMouseButtonUp (1)) {
			owner.missionCtrl.historyOKButton.GetComponent<TalkUIButton> ().Click ();
			StartCoroutine (IOKButton ());
		}
	}

    /// <summary>
    /// ミッション履歴UIを表示
    /// </summary>
    /// <returns>The history mission UI in.</returns>
    private IEnumerator IHistoryMissionUIIn ()
	{
		//ミッション履歴UIの表示
		yield return StartCoroutine (owner.missionCtrl.HistoryUIIn ());
		//ミッション履歴UIのUIリスナーの追加
		owner.missionCtrl.historyOKButton.onClick.AddListener (() => {
			StartCoroutine (IOKButton ());
		});
		//入力処理を開始
		inState = true;
	}
    /// <summary>
    /// OKボタンが押された処理
    /// </summary>
    /// <returns>The OK button.</returns>
    private IEnumerator IOKButton ()
	{
		//入力を受け付けない
		inState = false;
		//UIリスナーの削除
		RemoveListeners ();
		//SEの再生
		SoundController.Instance.PlaySound ("Effect/UI/buttonL");
		yield return new WaitForSeconds (0.1f);
		//OKボタンが押されたのでミッションUIを非表示
		yield return StartCoroutine (owner.missionCtrl.UIOut ());
		//State変更をStrategyMainStateに通知
		owner.ChangeState<StrategyMainState> ();
	}
}
