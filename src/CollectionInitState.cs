/*
 * Enter turns on the fade-in, refreshes the UI language and prepares the button lists on the
 * CollectionController beside this component, then slides the panel in from the right. Clicks on
 * tabs, pages and entries go through Play, which plays the click sound and runs the UI
 * controller's coroutine.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// The gallery's only state: fills the texts, builds the three button grids, slides the panel in
/// and wires the tabs, pages and entries. Back or a right click returns to the title menu.
/// </summary>
public class CollectionInitState : State
{
    /// <summary>
    /// Found in Awake on the same GameObject; every other method reads the panel and its buttons
    /// through it.
    /// </summary>
    private CollectionController owner;
    /// <summary>
    /// True only between Enter and the start of an exit, so a right click before Enter or during
    /// the slide out does nothing.
    /// </summary>
    private bool instate = false;

    private void Awake()
    {
        owner = GetComponent<CollectionController>();
    }

    public override void Enter()
    {
        owner.fadeIn.SetActive(true);
        owner.UILanguage.MainMenuShow();
        // Init builds the button lists that AddListeners wires, so it runs first.
        owner.uiCtrl.Init();
        base.Enter();
        instate = true;
        // Snapping to the right first makes the slide always start off screen, whatever position
        // the panel was left in.
        owner.collectPanel.anchoredPosition = owner.panelTransformRight;
        owner.collectPanel.AnchorTo(owner.panelTransformCenter, 0.2f);
    }

    protected override void AddListeners()
    {
        CollectUIController ui = owner.uiCtrl;
        // Back bypasses Play because the exit plays its own cancel sound instead of the click
        // sound.
        ui.backButton.onClick.AddListener(() => { StartCoroutine(IBackButton()); });
        ui.commanderButton.onClick.AddListener(() => { Play(ui.ChooseHero()); });
        ui.unitButton.onClick.AddListener(() => { Play(ui.ChooseUnit()); });
        ui.eventButton.onClick.AddListener(() => { Play(ui.ChooseEvent()); });
        ui.pageUpButton.onClick.AddListener(() => { Play(ui.PageUp()); });
        ui.pageDownButton.onClick.AddListener(() => { Play(ui.PageDown()); });
        // The index is copied so each listener keeps its own entry.
        for (int i = 0; i < ui.commanderButtons.Count; i++)
        {
            int order = i;
            ui.commanderButtons[i].onClick.AddListener(() => { Play(ui.SelectHero(order)); });
        }
        for (int i = 0; i < ui.unitButtons.Count; i++)
        {
            int order = i;
            ui.unitButtons[i].onClick.AddListener(() => { Play(ui.SelectUnit(order)); });
        }
        for (int i = 0; i < ui.eventButtons.Count; i++)
        {
            int order = i;
            ui.eventButtons[i].onClick.AddListener(() => { Play(ui.SelectEvent(order)); });
        }
    }

    protected override void RemoveListeners()
    {
        CollectUIController ui = owner.uiCtrl;
        ui.backButton.onClick.RemoveAllListeners();
        ui.commanderButton.onClick.RemoveAllListeners();
        ui.unitButton.onClick.RemoveAllListeners();
        ui.eventButton.onClick.RemoveAllListeners();
        ui.pageUpButton.onClick.RemoveAllListeners();
        ui.pageDownButton.onClick.RemoveAllListeners();
        foreach (var b in ui.commanderButtons)
            b.onClick.RemoveAllListeners();
        foreach (var b in ui.unitButtons)
            b.onClick.RemoveAllListeners();
        foreach (var b in ui.eventButtons)
            b.onClick.RemoveAllListeners();
    }

    void Update()
    {
        if (Input.GetMouseButtonUp(1) && instate)
        {
            StartCoroutine(IBackButton());
        }
    }

    void Play(IEnumerator routine)
    {
        SoundController.Instance.PlaySound("Effect/UI/buttonL");
        // The routine runs on uiCtrl, so it is tied to that component rather than to this state.
        owner.uiCtrl.StartCoroutine(routine);
    }

    private IEnumerator IBackButton()
    {
        // Cleared and unwired before the slide, so no click or right click can start a second exit
        // during the 0.2 s wait.
        instate = false;
        RemoveListeners();
        SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
        owner.collectPanel.AnchorTo(owner.panelTransformRight, 0.2f);
        // Matches the slide's 0.2 s, so the scene change starts only after the panel is off
        // screen.
        yield return new WaitForSeconds(0.2f);
        owner.fadeOut.SetLevelName("StartGame");
    }
}
