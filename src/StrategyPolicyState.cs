/*
 * Strategy-map state for choosing and starting a faction policy. Enter masks the map, locks the
 * camera and slides the policy panel in with order 1 selected; after the slide, the 30 policy
 * buttons and the action button are bound. Picking a button selects its order and rebinds the
 * action button to it. Acting starts that policy for the player faction and redraws both the top
 * bar and the panel. The inState flag also serves as a short lock that drops clicks and
 * right-click back while a selection or action settles.
 */
using System.Collections;
using UnityEngine;

using UnityEngine.UI;
public class StrategyPolicyState : StrategyState
{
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
        owner.policyCtrl.backButton.onClick.AddListener(delegate { StartCoroutine(IBackButton()); });
    }

    protected override void RemoveListeners()
    {
        owner.policyCtrl.backButton.onClick.RemoveAllListeners();
        // Assumes policyButtons holds at least 30 entries, the same count that UIIn binds.
        for (int i = 0; i < 30; i++)
        {
            owner.policyCtrl.policyButtons[i].onClick.RemoveAllListeners();
        }
        owner.policyCtrl.actButton.onClick.RemoveAllListeners();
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
            owner.policyCtrl.backButton.GetComponent<RightUIButton>().Click();
            StartCoroutine(IBackButton());
        }
    }

    private IEnumerator UIIn()
    {
        owner.policyCtrl.GetComponent<RectTransform>().anchoredPosition = owner.bigMenuTransformRight;
        owner.policyCtrl.gameObject.SetActive(true);
        Faction faction = Informations.Instance.GetFaction(Controller.playFaction);
        owner.policyCtrl.Show();
        owner.policyCtrl.SelectOrder(1);
        owner.policyCtrl.GetComponent<RectTransform>().AnchorTo(owner.bigMenuTransformCenter, 0.2f);
        yield return new WaitForSeconds(0.2f);
        for (int i = 0; i < 30; i++)
        {
            // Orders are 1-based: button index 0 selects order 1 and index 29 selects order 30.
            int order = i + 1;
            owner.policyCtrl.policyButtons[i].onClick.AddListener(delegate { StartCoroutine(ISelectButton(order)); });
        }
        // Until another button is picked, the action button starts policy order 1, matching the
        // initial SelectOrder(1).
        owner.policyCtrl.actButton.onClick.AddListener(delegate { StartCoroutine(IPolicyAct(1)); });
    }

    private IEnumerator UIOut()
    {
        if (owner.policyCtrl.gameObject.activeSelf)
        {
            owner.policyCtrl.GetComponent<RectTransform>().AnchorTo(owner.bigMenuTransformRight, 0.2f);
            yield return new WaitForSeconds(0.2f);
            owner.policyCtrl.gameObject.SetActive(false);
        }
    }

    private IEnumerator IBackButton()
    {
                inState = false;
        RemoveListeners();
        SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
        yield return new WaitForSeconds(0.1f);
        // Done before the slide-out, and only when the top bar's policy button reports itself
        // selected.
        if (owner.upUICtrl.policyButton.GetComponent<SelectButton>().selected)
        {
            owner.upUICtrl.policyButton.GetComponent<SelectButton>().Select();
        }
        yield return StartCoroutine(UIOut());
        owner.ChangeState<StrategyMainState>();
        
    }

    private IEnumerator ISelectButton(int order)
    {
        // Any click arriving within 0.1 seconds of a previous selection or action is dropped here.
        if (inState == false)
        {
            yield break;
        }
        inState = false;
        SoundController.Instance.PlaySound("Effect/UI/buttonL");
        owner.policyCtrl.SelectOrder(order);
        owner.policyCtrl.actButton.onClick.RemoveAllListeners();
        // Replaces the action binding, so only the most recently picked order is started.
        owner.policyCtrl.actButton.onClick.AddListener(delegate { StartCoroutine(IPolicyAct(order)); });
        yield return new WaitForSeconds(0.1f);
        inState = true;
    }

    private IEnumerator IPolicyAct(int order)
    {
        if (inState == false)
        {
            yield break;
        }
        // Clearing inState also blocks right-click back until the 0.1-second wait ends.
        inState = false;
        SoundController.Instance.PlaySound("Effect/UI/buttonH");
        Faction playFaction = Informations.Instance.GetFaction(Controller.playFaction);
        playFaction.StartPolicy(order);
        owner.upUICtrl.Show();
        owner.policyCtrl.Show();
        owner.policyCtrl.SelectOrder(order);
        for (int i = 0; i < 30; i++)
        {
            int num = i + 1;
            owner.policyCtrl.policyButtons[i].onClick.AddListener(delegate { StartCoroutine(ISelectButton(num)); });
        }
        yield return new WaitForSeconds(0.1f);
        inState = true;
    }
}
