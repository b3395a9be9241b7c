/*
 * Shows the fleet at the selected strategy point in a panel that slides in from the right, under a
 * mask, with camera control off. The back button or a right-click slides the panel out. If
 * backFleet is set, the state reselects the backFleet's point, clears backFleet and returns to the
 * fleet main state; otherwise it returns to the main strategy state. The skill and story buttons
 * switch which of the two coCtrl sub-panels is visible.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StrategyFleetInfoState : StrategyState
{
    /// <summary>
    /// Set on Enter and cleared at the start of the back sequence, so a right-click triggers the
    /// back sequence only once.
    /// </summary>
    private bool inState;

    #region EinzelneStates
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
        owner.fleetInfoCtrl.backButton.onClick.AddListener(delegate
        {
            StartCoroutine(IBackButton());
        });

        owner.fleetInfoCtrl.coCtrl.skillButton.onClick.AddListener(delegate
        {
            StartCoroutine(ISkillButton());
        });

        owner.fleetInfoCtrl.coCtrl.storyButton.onClick.AddListener(delegate
        {
            StartCoroutine(IStoryButton());
        });
    }

    protected override void RemoveListeners()
    {
        owner.fleetInfoCtrl.backButton.onClick.RemoveAllListeners();
        owner.fleetInfoCtrl.coCtrl.skillButton.onClick.RemoveAllListeners();
        owner.fleetInfoCtrl.coCtrl.storyButton.onClick.RemoveAllListeners();
    }

    public override void Exit()
    {
        owner.dialogueCtrl.mask.SetActive(false);
        base.Exit();
    }
    #endregion

    private void Update()
    {
        if(inState)
        {
            if (Input.GetMouseButtonUp(1))
            {
                owner.fleetInfoCtrl.backButton.GetComponent<RightUIButton>().Click();
                StartCoroutine(IBackButton());
            }
        }
    }

    private IEnumerator UIIn()
    {
        // Reads the fleet at owner.selectPoint, so selectPoint must be set before this state is
        // entered.
        Fleet fleet = owner.GetStrategyPoint(owner.selectPoint).fleet;

        // Placing the panel at the right-hand spot before activating it makes it animate in from
        // there rather than appear at its last position.
        owner.fleetInfoCtrl.GetComponent<RectTransform>().anchoredPosition = owner.bigMenuTransformRight;
        owner.fleetInfoCtrl.gameObject.SetActive(true);
        owner.fleetInfoCtrl.Show(fleet);
        owner.fleetInfoCtrl.GetComponent<RectTransform>().AnchorTo(owner.bigMenuTransformCenter, 0.2f);
        yield return new WaitForSeconds(0.2f);
    }
    private IEnumerator UIOut()
    {
        // Skips the slide-out if the panel is already inactive.
        if (owner.fleetInfoCtrl.gameObject.activeSelf)
        {
            owner.fleetInfoCtrl.GetComponent<RectTransform>().AnchorTo(owner.bigMenuTransformRight, 0.2f);
            yield return new WaitForSeconds(0.2f);
            owner.fleetInfoCtrl.gameObject.SetActive(false);
        }
    }

    private IEnumerator IBackButton()
    {
        inState = false;

        RemoveListeners();
        SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
        yield return new WaitForSeconds(0.1f);
        
        yield return StartCoroutine(UIOut());

        // backFleet records where to return to; clearing it here means a later exit goes to the
        // main state unless it is set again.
        if(owner.backFleet != null)
        {
            owner.selectPoint = owner.backFleet.point;
            owner.backFleet = null;
            owner.ChangeState<StrategyFleetMainState>();
        }
        else
        {
            owner.ChangeState<StrategyMainState>();
        }
    }

    private IEnumerator ISkillButton()
    {
        SoundController.Instance.PlaySound("Effect/UI/buttonL");
        // The skill and story views are exclusive: each button shows one and hides the other.
        owner.fleetInfoCtrl.coCtrl.skillUI.SetActive(true);
        owner.fleetInfoCtrl.coCtrl.storyUI.SetActive(false);
        yield return new WaitForSeconds(0.1f);
    }

    private IEnumerator IStoryButton()
    {
        SoundController.Instance.PlaySound("Effect/UI/buttonL");
        owner.fleetInfoCtrl.coCtrl.skillUI.SetActive(false);
        owner.fleetInfoCtrl.coCtrl.storyUI.SetActive(true);
        yield return new WaitForSeconds(0.1f);
    }
}
