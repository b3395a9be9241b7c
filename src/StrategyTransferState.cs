/*
 * Strategy-map state for moving units between two fleets shown side by side. Enter masks the map,
 * locks the camera and slides the transfer panel in. The arrow buttons shift units through
 * transferCtrl and set moved. The action button and a right click both end the state. If anything
 * moved, the left fleet is marked as having acted, both fleet controllers redraw, and the left
 * commander speaks a line naming the right commander before the state returns to the fleet menu.
 * Otherwise the panel just slides out and the state returns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;
public class StrategyTransferState : StrategyState
{
    private bool inState;
    /// <summary>
    /// Set by either arrow button and reset on Enter; decides whether leaving counts as a transfer
    /// or a cancel.
    /// </summary>
    private bool moved;
    public override void Enter()
    {
        base.Enter();
        inState = true;
        moved = false;
        owner.dialogueCtrl.mask.SetActive(true);
        owner.isCamControll = false;
        StartCoroutine(UIIn());
    }

    protected override void AddListeners()
    {
        owner.transferCtrl.actButton.onClick.AddListener(delegate { StartCoroutine(IActButton()); });
        owner.transferCtrl.toRightButton.onClick.AddListener(ToRight);
        owner.transferCtrl.toLeftButton.onClick.AddListener(ToLeft);
    }

    protected override void RemoveListeners()
    {
        owner.transferCtrl.actButton.onClick.RemoveAllListeners();
        owner.transferCtrl.toRightButton.onClick.RemoveAllListeners();
        owner.transferCtrl.toLeftButton.onClick.RemoveAllListeners();
    }

    public override void Exit()
    {
        owner.dialogueCtrl.mask.SetActive(false);
        base.Exit();
    }
    private void Update()
    {
        if (inState == true && Input.GetMouseButtonUp(1))
        {
            // Here the action button also serves as the back button, so a right click takes the
            // same path, including the transfer when units were moved.
            owner.transferCtrl.actButton.GetComponent<RightUIButton>().Click();
            StartCoroutine(IActButton());
        }
    }
    private IEnumerator UIIn()
    {
        owner.transferCtrl.GetComponent<RectTransform>().anchoredPosition = owner.bigMenuTransformRight;
        owner.transferCtrl.gameObject.SetActive(true);
        owner.transferCtrl.Show(-1, -1);
        owner.transferCtrl.GetComponent<RectTransform>().AnchorTo(owner.bigMenuTransformCenter, 0.2f);
        yield return new WaitForSeconds(0.2f);
    }

    private IEnumerator UIOut()
    {
        if (owner.transferCtrl.gameObject.activeSelf)
        {
            owner.transferCtrl.GetComponent<RectTransform>().AnchorTo(owner.bigMenuTransformRight, 0.2f);
            yield return new WaitForSeconds(0.2f);
            owner.transferCtrl.gameObject.SetActive(false);
        }
    }

    private IEnumerator IActButton()
    {
                // Cleared first, so a later right-click release cannot start a second exit.
                inState = false;
        RemoveListeners();
        if (moved)
        {
            SoundController.Instance.PlaySound("Effect/UI/buttonH");
            yield return StartCoroutine(UIOut());
            owner.transferCtrl.left.actOver = true;
            owner.transferCtrl.left.controller.Show();
            owner.transferCtrl.right.controller.Show();
            // The right fleet's commander name is localized and passed as the argument of the line
            // the left commander speaks.
            string toFleet = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommander(owner.transferCtrl.right.commander).name);
            yield return StartCoroutine(owner.dialogueCtrl.TalkShort(owner.transferCtrl.left.commander, LanguageCollect.Instance.GetMenuName(2515, toFleet), null, true));
            // Both branches need owner.backFleet set, because its point becomes the new selection.
            owner.selectPoint = owner.backFleet.point;
            owner.backFleet = null;
            owner.ChangeState<StrategyFleetMainState>();
        }
        else
        {
            SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
            yield return StartCoroutine(UIOut());
            owner.selectPoint = owner.backFleet.point;
            owner.backFleet = null;
            owner.ChangeState<StrategyFleetMainState>();
        }

    }

    private void ToRight()
    {
        SoundController.Instance.PlaySound("Effect/UI/buttonL");
        owner.transferCtrl.ToRight();
        moved = true;
    }

    private void ToLeft()
    {
        SoundController.Instance.PlaySound("Effect/UI/buttonL");
        owner.transferCtrl.ToLeft();
        moved = true;
    }
}
