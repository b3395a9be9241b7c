/*
 * Battle state that slides the mission panel in from the right, closes it on its back button or a
 * right mouse click, and then returns to BattlePlayerTurnState. Enter starts the slide-in. instate
 * becomes true only after that slide-in finishes, and IBackButton clears it before sliding the
 * panel back out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BattleMissionUIState : BattleState
{
    /// <summary>
    /// True only between the end of the slide-in and the start of a close; Update ignores right
    /// clicks while it is false.
    /// </summary>
    bool instate;
    public override void Enter()
    {
        base.Enter();

        // Camera control stays off and UIMask stays shown while the panel is open; Exit hides the
        // mask again.
        owner.isCamControll = false;
        owner.UIMask.SetActive(true);
        StartCoroutine(UIIn());
    }
    IEnumerator UIIn()
    {
        owner.missionCtrl.GetComponent<RectTransform>().anchoredPosition = owner.menuTransformRight;
        owner.missionCtrl.gameObject.SetActive(true);
        owner.missionCtrl.Show();

        owner.missionCtrl.GetComponent<RectTransform>().AnchorTo(owner.menuTransformCenter, 0.2f);
        yield return new WaitForSeconds(0.2f);
        instate = true;
    }

    protected override void AddListeners()
    {
        owner.missionCtrl.backButton.onClick.AddListener(() => { StartCoroutine(IBackButton()); });
    }

    protected override void RemoveListeners()
    {
        // The null check covers the case where the panel object is already gone when the state
        // removes its listeners on exit.
        if (owner.missionCtrl)
            owner.missionCtrl.backButton.onClick.RemoveAllListeners();
    }

    IEnumerator IBackButton()
    {
        instate = false;
        RemoveListeners();
        SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
        owner.missionCtrl.GetComponent<RectTransform>().AnchorTo(owner.menuTransformRight, 0.2f);
        yield return new WaitForSeconds(0.2f);
        owner.missionCtrl.gameObject.SetActive(false);
        owner.leftUpCtrl.missionButton.GetComponent<SelectButton>().Select();
        owner.ChangeState<BattlePlayerTurnState>();
    }

    public override void Exit()
    {
        owner.UIMask.SetActive(false);
        base.Exit();
    }
    private void Update()
    {
        if (Input.GetMouseButtonUp(1) && instate)
        {
            owner.missionCtrl.backButton.GetComponent<RightUIButton>().Click();
            StartCoroutine(IBackButton());
        }
    }
}
