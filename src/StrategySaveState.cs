/*
 * Strategy-map state for saving the game into a slot. Enter masks the map, opens the save/load
 * panel in save mode at the right edge and slides it to the centre. AddListeners binds the save
 * button, the back button and seven slot buttons. A slot click highlights that slot, and Save
 * writes the selected slot and redraws it. Back, by button or right click, unbinds everything and
 * slides the panel out before returning to the main map.
 */
using System.Collections;
using UnityEngine;

using UnityEngine.UI;
public class StrategySaveState : StrategyState
{
    /// <summary>
    /// Cleared during a save and on exit, so right clicks and repeated saves are ignored meanwhile.
    /// </summary>
    private bool instate;
    public override void Enter()
    {
        base.Enter();
        instate = true;
        owner.dialogueCtrl.mask.SetActive(true);
        owner.saveLoadCtrl.GetComponent<RectTransform>().anchoredPosition = owner.bigMenuTransformRight;
        owner.saveLoadCtrl.gameObject.SetActive(true);
        owner.saveLoadCtrl.Show(true);
        StartCoroutine(MoveCenter());
    }
    protected override void AddListeners()
    {
        owner.saveLoadCtrl.saveLoadButton.onClick.AddListener(delegate { StartCoroutine(ISaveGame()); });
        owner.saveLoadCtrl.backButton.onClick.AddListener(delegate { StartCoroutine(IBackButton()); });
        for (int i = 0; i < 7; i++)
        {
            // num is a per-iteration copy, so each lambda keeps its own slot index.
            int num = i;
            owner.saveLoadCtrl.slots[num].selectButton.onClick.AddListener(delegate { SelectSlot(num); });
        }
    }

    protected override void RemoveListeners()
    {
        owner.saveLoadCtrl.saveLoadButton.onClick.RemoveAllListeners();
        owner.saveLoadCtrl.backButton.onClick.RemoveAllListeners();
        for (int i = 0; i < 7; i++)
        {
            owner.saveLoadCtrl.slots[i].selectButton.onClick.RemoveAllListeners();
        }
    }

    public override void Exit()
    {
        owner.dialogueCtrl.mask.SetActive(false);
        base.Exit();
    }
    private void Update()
    {
        if (Input.GetMouseButtonUp(1) && instate)
        {
            owner.saveLoadCtrl.backButton.GetComponent<RightUIButton>().Click();
            StartCoroutine(IBackButton());
        }
    }
    private IEnumerator MoveCenter()
    {
        owner.saveLoadCtrl.GetComponent<RectTransform>().AnchorTo(owner.bigMenuTransformCenter, 0.2f);
        yield return new WaitForSeconds(0.2f);
    }

    private IEnumerator MoveRighft()
    {
        owner.saveLoadCtrl.GetComponent<RectTransform>().AnchorTo(owner.bigMenuTransformRight, 0.2f);
        yield return new WaitForSeconds(0.2f);
        owner.saveLoadCtrl.gameObject.SetActive(false);
        // The state change waits for the slide-out, so the panel is hidden before the main map
        // state takes over.
        owner.ChangeState<StrategyMainState>();
    }

    private IEnumerator IBackButton()
    {
                instate = false;
        RemoveListeners();
        SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
        yield return new WaitForSeconds(0.1f);
        // Not awaited; MoveRighft finishes the slide-out and the state change.
        StartCoroutine(MoveRighft());
    }

    private IEnumerator ISaveGame()
    {
        int num = owner.saveLoadCtrl.selectOrder;
        // Saves go only to slots 1 to 6. Slot 0 and any order of 7 or more are ignored, as is a
        // click during a previous save's 0.2-second lock.
        if (num > 0 && num < 7 && instate)
        {
            instate = false;
            SoundController.Instance.PlaySound("Effect/UI/buttonH");
            RecordController.SaveGame(num);
            owner.saveLoadCtrl.slots[num].Show(num);
            yield return new WaitForSeconds(0.2f);
            instate = true;
        }
    }

    private void SelectSlot(int num)
    {
        // Clicking the slot that is already selected does nothing, not even a sound.
        if (owner.saveLoadCtrl.selectOrder != num)
        {
            SoundController.Instance.PlaySound("Effect/UI/buttonL");
            owner.saveLoadCtrl.SelectSlot(num, true);
        }
    }
}
