/*
 * Shows a short mission UI behind the dialogue mask with camera control off, and waits for
 * confirmation. After the intro animation, the OK button or a right-click plays a sound, animates
 * the UI out and switches to StrategyMainState.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using NewDialogueSystem;
using UnityEngine.UI;

public class StrategyMissionShortUIState : StrategyState
{
    /// <summary>
    /// True only from the end of the intro animation until confirmation or exit, so right-clicks
    /// are ignored otherwise.
    /// </summary>
    private bool inState;

    public override void Enter()
    {
        base.Enter();
        owner.dialogueCtrl.mask.SetActive(true);
        owner.isCamControll = false;
        StartCoroutine(IStrategyMissionUIIn());
    }

    protected override void AddListeners()
    {
        owner.missionCtrl.strategyOKButton.onClick.AddListener(() =>
        {
            StartCoroutine(IOKButton());
        });
    }

    protected override void RemoveListeners()
    {
        owner.missionCtrl.strategyOKButton.onClick.RemoveAllListeners();
    }

    private void Update()
    {
        if (inState)
            if (Input.GetMouseButtonUp(1))
            {
                owner.missionCtrl.strategyOKButton.GetComponent<TalkUIButton>().Click();
                StartCoroutine(IOKButton());
            }
    }

    public override void Exit()
    {
        inState = false;
        owner.dialogueCtrl.mask.SetActive(false);
        base.Exit();
    }

    IEnumerator IStrategyMissionUIIn()
    {
        yield return owner.missionCtrl.StrategyUIIn();

        inState = true;
    }

    IEnumerator IOKButton()
    {
        // Clearing the flag and listeners first stops a repeated click or right-click from
        // starting the exit sequence twice.
        inState = false;
        RemoveListeners();

        SoundController.Instance.PlaySound("Effect/UI/buttonL");
        yield return new WaitForSeconds(0.1f);
        yield return StartCoroutine(owner.missionCtrl.UIOut());
        owner.ChangeState<StrategyMainState>();
    }
}
