/*
 * Strategy-map state for recruiting into, and discarding from, the fleet at the selected point.
 * Enter masks the map, locks the camera and slides the recruit panel in. Once the 0.2-second slide
 * ends, every recruit and fleet-unit button is bound to a selection handler. Selecting an entry
 * rebinds the action button to recruit that buildable unit or discard that fleet unit, and each
 * action redraws the panel and binds the list buttons again. Back, by button or right click,
 * unbinds everything and slides the panel out. It then returns to the fleet menu when backFleet is
 * set, otherwise to the main map.
 */
using System.Collections;
using UnityEngine;

using UnityEngine.UI;
public class StrategyPlayerRecruitState : StrategyState
{
    /// <summary>
    /// True while a right-click release may trigger back. IBackButton clears it at once, so a later
    /// release does not start another exit.
    /// </summary>
    private bool inState;
    public override void Enter()
    {
        base.Enter();
        inState = true;
        owner.dialogueCtrl.mask.SetActive(true);
        owner.isCamControll = false;
        StartCoroutine(UIIn());
    }

    protected override void AddListeners()
    {
        owner.fleetRecruitCtrl.backButton.onClick.AddListener(delegate { StartCoroutine(IBackButton()); });
        owner.fleetRecruitCtrl.pageUp.onClick.AddListener(delegate { StartCoroutine(owner.fleetRecruitCtrl.IPageUp()); });
        owner.fleetRecruitCtrl.pageDown.onClick.AddListener(delegate { StartCoroutine(owner.fleetRecruitCtrl.IPageDown()); });
    }

    protected override void RemoveListeners()
    {
        // Also clears the action and list buttons, which UIIn and the selection handlers bind
        // outside AddListeners.
        owner.fleetRecruitCtrl.backButton.onClick.RemoveAllListeners();
        owner.fleetRecruitCtrl.actButton.onClick.RemoveAllListeners();
        owner.fleetRecruitCtrl.pageUp.onClick.RemoveAllListeners();
        owner.fleetRecruitCtrl.pageDown.onClick.RemoveAllListeners();
        int num = owner.fleetRecruitCtrl.recruitButtons.Count;
        int num2 = owner.fleetRecruitCtrl.unitButtons.Count;
        for (int i = 0; i < num; i++)
        {
            var j = i;
            owner.fleetRecruitCtrl.recruitButtons[j].onClick.RemoveAllListeners();
        }
        for (int i = 0; i < num2; i++)
        {
            var j = i;
            owner.fleetRecruitCtrl.unitButtons[j].onClick.RemoveAllListeners();
        }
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
            // Click only animates the back button; the exit itself comes from starting IBackButton
            // directly.
            owner.fleetRecruitCtrl.backButton.GetComponent<RightUIButton>().Click();
            StartCoroutine(IBackButton());
        }
    }

    private IEnumerator UIIn()
    {
        Fleet selectFleet = owner.GetStrategyPoint(owner.selectPoint).fleet;
        owner.fleetRecruitCtrl.GetComponent<RectTransform>().anchoredPosition = owner.bigMenuTransformRight;
        owner.fleetRecruitCtrl.gameObject.SetActive(true);
        // Opens on page 1 with fleet unit 0 highlighted. This calls the panel's own
        // SelectFleetUnit, so the action button gets no listener until an entry is clicked.
        owner.fleetRecruitCtrl.Show(selectFleet, 1);
        owner.fleetRecruitCtrl.SelectFleetUnit(selectFleet, 0);
        owner.fleetRecruitCtrl.GetComponent<RectTransform>().AnchorTo(owner.bigMenuTransformCenter, 0.2f);
        yield return new WaitForSeconds(0.2f);
        int num = owner.fleetRecruitCtrl.recruitButtons.Count;
        int num2 = owner.fleetRecruitCtrl.unitButtons.Count;
        // Copying i into j gives each lambda its own index. A lambda capturing the for-loop
        // variable would see its value after the loop, num, on every button.
        for (int i = 0; i < num; i++)
        {
            int j = i;
            // Binding happens only after the slide, so clicks during the 0.2-second animation do
            // nothing.
            owner.fleetRecruitCtrl.recruitButtons[j].onClick.AddListener(delegate { SelectRecruitUnit(selectFleet, j); });
        }
        for (int i = 0; i < num2; i++)
        {
            int j = i;
            owner.fleetRecruitCtrl.unitButtons[j].onClick.AddListener(delegate { SelectFleetUnit(selectFleet, j); });
        }
    }

    private IEnumerator UIOut()
    {
        // Skipped when the panel is already inactive, so the state change follows without the
        // 0.2-second wait.
        if (owner.fleetRecruitCtrl.gameObject.activeSelf)
        {
            owner.fleetRecruitCtrl.GetComponent<RectTransform>().AnchorTo(owner.bigMenuTransformRight, 0.2f);
            yield return new WaitForSeconds(0.2f);
            owner.fleetRecruitCtrl.gameObject.SetActive(false);
        }
    }

    private IEnumerator IBackButton()
    {
                inState = false;
        RemoveListeners();
        SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
        yield return new WaitForSeconds(0.1f);
        yield return StartCoroutine(UIOut());
        if (owner.backFleet != null)
        {
            // Consumes backFleet, so a later exit falls through to the main map unless it is set
            // again.
            owner.selectPoint = owner.backFleet.point;
            owner.backFleet = null;
            owner.ChangeState<StrategyFleetMainState>();
        }
        else
        {
        owner.ChangeState<StrategyMainState>();
        }
    }

    private void SelectRecruitUnit(Fleet fleet, int id)
    {
        owner.fleetRecruitCtrl.SelectRecruitUnit(fleet, id);
        owner.fleetRecruitCtrl.actButton.onClick.RemoveAllListeners();
        // The fleet and id are captured per selection, so the action always recruits the
        // last-selected buildable unit.
        owner.fleetRecruitCtrl.actButton.onClick.AddListener(delegate { IRecruit(fleet, id); });
    }

    private void IRecruit(Fleet fleet, int id)
    {
        Faction faction = Informations.Instance.GetFaction(Controller.playFaction);
        // id indexes the player faction's buildableUnits, matching the recruit button index.
        fleet.RecruitUnit(faction.buildableUnits[id], true);
        owner.fleetRecruitCtrl.Show(fleet, owner.fleetRecruitCtrl.currentPage);
        // Selecting the same id again rebinds the action button, so the same unit can be recruited
        // again without another click on the list.
        SelectRecruitUnit(fleet, id);
        owner.upUICtrl.ShowResource();
        int num = owner.fleetRecruitCtrl.recruitButtons.Count;
        int num2 = owner.fleetRecruitCtrl.unitButtons.Count;
        for (int i = 0; i < num; i++)
        {
            int j = i;
            owner.fleetRecruitCtrl.recruitButtons[j].onClick.AddListener(delegate { SelectRecruitUnit(fleet, j); });
        }
        for (int i = 0; i < num2; i++)
        {
            int j = i;
            owner.fleetRecruitCtrl.unitButtons[j].onClick.AddListener(delegate { SelectFleetUnit(fleet, j); });
        }
        fleet.actOver = true;
        fleet.controller.Show();
        fleet.moveBackPoint = new Point(-1, -1);
        // During teaching step 1, a recruit marks the step as completed.
        if (Controller.teachStep == 1)
        {
            if (!Informations.Instance.teachStepSuccess)
            {
                Informations.Instance.teachStepSuccess = true;
            }
        }
    }

    private void SelectFleetUnit(Fleet fleet, int id)
    {
        owner.fleetRecruitCtrl.SelectFleetUnit(fleet, id);
        owner.fleetRecruitCtrl.actButton.onClick.RemoveAllListeners();
        owner.fleetRecruitCtrl.actButton.onClick.AddListener(delegate { IDiscard(fleet, id); });
    }

    private void IDiscard(Fleet fleet, int id)
    {
        fleet.DiscardUnit(id);
        owner.fleetRecruitCtrl.Show(fleet, owner.fleetRecruitCtrl.currentPage);
        // After a discard the selection moves to the previous unit: discarding unit 3 selects unit
        // 2.
        int num = id - 1;
        SelectFleetUnit(fleet, num);
        owner.upUICtrl.ShowResource();
        int num2 = owner.fleetRecruitCtrl.recruitButtons.Count;
        int num3 = owner.fleetRecruitCtrl.unitButtons.Count;
        for (int i = 0; i < num2; i++)
        {
            int j = i;
            owner.fleetRecruitCtrl.recruitButtons[j].onClick.AddListener(delegate { SelectRecruitUnit(fleet, j); });
        }
        for (int i = 0; i < num3; i++)
        {
            int j = i;
            owner.fleetRecruitCtrl.unitButtons[j].onClick.AddListener(delegate { SelectFleetUnit(fleet, j); });
        }
        fleet.actOver = true;
        fleet.controller.CheckActOver();
        fleet.moveBackPoint = new Point(-1, -1);
    }
}
