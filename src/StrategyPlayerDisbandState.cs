/*
 * Runs the fleet disband panel for the fleet at the map's selected point. UIIn slides the panel in
 * and selects the first unit; unit buttons then choose which unit the act button removes. Each
 * discard redraws the fleet and marks it as having acted. The back button or a right-click returns
 * either to the fleet view for backFleet or to the main strategy state.
 */
using System.Collections;
using UnityEngine;

public class StrategyPlayerDisbandState : StrategyState {
    /// <summary>
    /// Cleared by IBackButton so a second right-click during the exit slide does nothing.
    /// </summary>
    private bool inState;

    public override void Enter() {
        base.Enter();
        inState = true;
        owner.dialogueCtrl.mask.SetActive(true);
        owner.isCamControll = false;
        StartCoroutine(UIIn());
    }
    protected override void AddListeners() {
        owner.disbandCtrl.backButton.onClick.AddListener(delegate {
            StartCoroutine(IBackButton());
        });
    }
    protected override void RemoveListeners() {
        owner.disbandCtrl.backButton.onClick.RemoveAllListeners();

        owner.disbandCtrl.actButton.onClick.RemoveAllListeners();

        // The count is read once, so the loop clears exactly as many buttons as the list held when
        // it started.
        for(int i = 0, listCount = owner.disbandCtrl.unitButtons.Count; i < listCount; ++i) {
            int index = i;
            owner.disbandCtrl.unitButtons[index].onClick.RemoveAllListeners();
        }
    }
    public override void Exit() {
        owner.dialogueCtrl.mask.SetActive(false);
        base.Exit();
    }
    private void Update() {
        if(inState) {
            if(Input.GetMouseButtonUp(1)) {
                owner.disbandCtrl.backButton.GetComponent<RightUIButton>().Click();
                StartCoroutine(IBackButton());
            }
        }
    }

    private IEnumerator UIIn() {
        // The fleet is read once and captured by the unit-button delegates, so the panel keeps
        // working on this fleet even if selectPoint changes later.
        Fleet selectFleet = owner.GetStrategyPoint(owner.selectPoint).fleet;
        owner.disbandCtrl.GetComponent<RectTransform>().anchoredPosition = owner.bigMenuTransformRight;
        owner.disbandCtrl.gameObject.SetActive(true);
        owner.disbandCtrl.Show(selectFleet);
        owner.disbandCtrl.SelectFleetUnit(selectFleet, 0);
        owner.disbandCtrl.GetComponent<RectTransform>().AnchorTo(owner.bigMenuTransformCenter, 0.2f);
        yield return new WaitForSeconds(0.2f);
        // Unit buttons are bound only after the 0.2 s slide-in. Button index i selects the unit at
        // position i in the fleet.
        for(int i = 0, listCount = owner.disbandCtrl.unitButtons.Count; i < listCount; ++i) {
            int index = i;
            owner.disbandCtrl.unitButtons[index].onClick.AddListener(delegate {
                SelectFleetUnit(selectFleet, index);
            });
        }
    }
    private IEnumerator UIOut() {
        if(owner.disbandCtrl.gameObject.activeSelf) {
            owner.disbandCtrl.GetComponent<RectTransform>().AnchorTo(owner.bigMenuTransformRight, 0.2f);
            yield return new WaitForSeconds(0.2f);
            owner.disbandCtrl.gameObject.SetActive(false);
        }
    }

    private IEnumerator IBackButton() {
        inState = false;
        RemoveListeners();
        SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
        yield return new WaitForSeconds(0.1f);
        yield return StartCoroutine(UIOut());
        // When the panel was opened from a fleet, the state returns to that fleet's point and
        // view. Otherwise it returns to the main map.
        if(owner.backFleet != null) {
            owner.selectPoint = owner.backFleet.point;
            owner.backFleet = null;
            owner.ChangeState<StrategyFleetMainState>();
        }
        else {
            owner.ChangeState<StrategyMainState>();
        }
    }
    /// <summary>
    /// Selects a unit and rebinds the act button so that it discards exactly this unit.
    /// </summary>
    private void SelectFleetUnit(Fleet f, int id) {
        owner.disbandCtrl.SelectFleetUnit(f, id);
        
        owner.disbandCtrl.actButton.onClick.RemoveAllListeners();
        owner.disbandCtrl.actButton.onClick.AddListener(delegate {
            IDiscard(f, id);
        });
    }
    /// <summary>
    /// Removes the unit and moves the selection back one slot, so discarding unit 3 selects unit 2.
    /// Unit buttons are rebound after the redraw. The fleet is marked as having acted, and its
    /// moveBackPoint is reset to (-1, -1).
    /// </summary>
    private void IDiscard(Fleet f, int id) {
        f.DiscardUnit(id);
        owner.disbandCtrl.Show(f);
        int x = id - 1;
        SelectFleetUnit(f, x);
        owner.upUICtrl.ShowResource();
        for(int i = 0, listCount = owner.disbandCtrl.unitButtons.Count; i < listCount; ++i) {
            int index = i;
            owner.disbandCtrl.unitButtons[index].onClick.AddListener(delegate {
                SelectFleetUnit(f, index);
            });
        }
        f.actOver = true;
        f.controller.Show();
        f.moveBackPoint = new Point(-1, -1);
    }
}
