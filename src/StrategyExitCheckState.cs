/*
 * Shows a two-button exit confirmation spoken by the player faction's counsellor. It then either
 * passes the "StartGame" level name to the fade-out, or slides the dialogue away and returns to
 * the main strategy state. Enter turns off camera control and starts the dialogue, and the button
 * listeners are attached only after the talk coroutine finishes. Both outcomes clear the instate
 * flag and every dialogue button listener before acting, so a right-click or a second press after
 * the choice does nothing more.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StrategyExitCheckState : StrategyState
{
    /// <summary>
    /// True from Enter until a choice is made, and it gates the right-click shortcut in Update.
    /// </summary>
    private bool instate;

    #region EinzelneState-Methoden
    public override void Enter()
    {
        base.Enter();
        owner.isCamControll = false;
        instate = true;

        StartCoroutine(MoveCenter());
    }

    protected override void AddListeners()
    {
    }

    protected override void RemoveListeners()
    {
        owner.dialogueCtrl.okButton.onClick.RemoveAllListeners();
        owner.dialogueCtrl.cancelButton.onClick.RemoveAllListeners();
    }
    
    public override void Exit()
    {
        base.Exit();
    }
    #endregion

    private void Update()
    {
        // Releasing the right mouse button acts as cancel: it runs the back sequence and calls
        // Click on the cancel button's TalkUIButton.
        if(Input.GetMouseButtonUp(1) && instate)
        {
            StartCoroutine(IBackButton());
            owner.dialogueCtrl.cancelButton.GetComponent<TalkUIButton>().Click();
        }
    }
    private IEnumerator MoveCenter()
    {     
        Faction faction = Informations.Instance.GetFaction(Controller.playFaction);
        int counsellor = faction.GetCounsellor();
        string dialogueText = LanguageCollect.Instance.GetMenuName(1954, LanguageCollect.Instance.GetMenuName(faction.leaderTitle));

        yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(counsellor, dialogueText, 1846, 1830));

        owner.dialogueCtrl.okButton.onClick.AddListener(delegate
        {
            StartCoroutine(IExitButton());
        });

        owner.dialogueCtrl.cancelButton.onClick.AddListener(delegate
        {
            StartCoroutine(IBackButton());
        });
    }
    private IEnumerator MoveRighft()
    {
        yield return StartCoroutine(owner.dialogueCtrl.MoveOut(true));
        owner.ChangeState<StrategyMainState>();
    }

    private IEnumerator IExitButton()
    {
        instate = false;
        RemoveListeners();
        SoundController.Instance.PlaySound("Effect/UI/buttonH");
        yield return new WaitForSeconds(0.2f);
        owner.fadeOut.SetLevelName("StartGame");
    }

    private IEnumerator IBackButton()
    {
        instate = false;
        RemoveListeners();
        SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
        yield return new WaitForSeconds(0.2f);
        StartCoroutine(MoveRighft());
    }
}
