/*
 * Battle state for the option panel: it slides the panel in from the right, and on its back button
 * or a right mouse click slides it out, shows the grid again and returns to BattlePlayerTurnState.
 * inState is set once the 0.2-second slide-in wait ends and is cleared at the start of a close.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BattleOptionUIState : BattleState
{
    bool inState;
    public override void Enter()
    {
        base.Enter();

        owner.isCamControll = false;
        owner.UIMask.SetActive(true);
        StartCoroutine(UIIn());
    }
    IEnumerator UIIn()
    {
        owner.battleOptionCtrol.GetComponent<RectTransform>().anchoredPosition = owner.menuTransformRight;
        owner.battleOptionCtrol.gameObject.SetActive(true);
        owner.battleOptionCtrol.Show();

        owner.battleOptionCtrol.GetComponent<RectTransform>().AnchorTo(owner.menuTransformCenter, 0.2f);
        yield return new WaitForSeconds(0.2f);
        inState = true;
    }

    protected override void AddListeners()
    {
        owner.battleOptionCtrol.backButton.onClick.AddListener(()=> { StartCoroutine(IBackButton()); });
    }

    protected override void RemoveListeners()
    {
        if(owner.battleOptionCtrol)
            owner.battleOptionCtrol.backButton.onClick.RemoveAllListeners();
    }

    IEnumerator IBackButton()
    {
        // The inState check lets only one close run, so a back-button click plus a right click, or
        // two quick clicks, cannot slide the panel out and change state twice.
        if(inState)
        {
            inState = false;
            RemoveListeners();
            SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
            owner.battleOptionCtrol.GetComponent<RectTransform>().AnchorTo(owner.menuTransformRight, 0.2f);
            yield return new WaitForSeconds(0.2f);
            owner.battleOptionCtrol.gameObject.SetActive(false);
            // The grid is shown again only after the panel is hidden, and before focus moves back
            // to the option button.
            owner.ShowGrid();
            owner.leftUpCtrl.optionButton.GetComponent<SelectButton>().Select();
            owner.ChangeState<BattlePlayerTurnState>();
        }        
    }

    public override void Exit()
    {
        owner.UIMask.SetActive(false);
        base.Exit();
    }
    private void Update()
    {
        if (Input.GetMouseButtonUp(1) && inState)
        {
            owner.battleOptionCtrol.backButton.GetComponent<RightUIButton>().Click();
            StartCoroutine(IBackButton());
        }
    }
}
