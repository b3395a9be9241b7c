/*
 * Shows the data panel for the troop on the selected tile, sliding it in from the right under the
 * UI mask with camera control off. The back button or a right-click returns to
 * BattlePlayerTroopControlState.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class BattleTroopDataUIState : BattleState
{
    /// <summary>
    /// Set only after the panel's 0.2 s entry wait, so right-clicks during the slide-in are
    /// ignored.
    /// </summary>
    private bool instate;

    public override void Enter()
    {
        base.Enter();
        owner.isCamControll = false;
        owner.UIMask.SetActive(true);
        StartCoroutine(UIIn());
    }

    IEnumerator UIIn()
    {
        owner.troopDataCtrl.GetComponent<RectTransform>().anchoredPosition = owner.menuTransformRight;
        owner.troopDataCtrl.gameObject.SetActive(true);
        owner.troopDataCtrl.ShowTroop(owner.GetTile(owner.selectPoint).troop);
        owner.troopDataCtrl.GetComponent<RectTransform>().AnchorTo(owner.menuTransformCenter);
        yield return new WaitForSeconds(0.2f);
        instate = true;
    }

    protected override void AddListeners()
    {
        owner.troopDataCtrl.backButton.onClick.AddListener(()=> 
        {
            StartCoroutine(IBackButton());
        });
    }

    protected override void RemoveListeners()
    {
        // Unity's object test also fails for a destroyed controller, so the cleanup is skipped
        // once the controller is gone.
        if (owner.troopDataCtrl)
        {
            owner.troopDataCtrl.backButton.onClick.RemoveAllListeners();
        }
    }

    IEnumerator IBackButton()
    {
        instate = false;
        RemoveListeners();
        SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
        yield return new WaitForSeconds(0.1f);
        owner.troopDataCtrl.GetComponent<RectTransform>().AnchorTo(owner.menuTransformRight);
        yield return new WaitForSeconds(0.2f);
        owner.troopDataCtrl.gameObject.SetActive(false);
        owner.ChangeState<BattlePlayerTroopControlState>();
    }

    public override void Exit()
    {
        owner.UIMask.SetActive(false);
        base.Exit();
    }

    /// <summary>
    /// Right-click calls Click on the back button's RightUIButton and then runs the same exit
    /// directly. IBackButton clears instate first, so repeated right-clicks start only one exit.
    /// </summary>
    private void Update()
    {
        if(Input.GetMouseButtonUp(1))
        {
            if(instate)
            {
                owner.troopDataCtrl.backButton.GetComponent<RightUIButton>().Click();
                StartCoroutine(IBackButton());
            }
        }
    }
}
