/*
 * Start-menu state for the video settings panel: entering slides the panel in from the right. The
 * back button or a right-click slides it out and returns to the main options state; the apply
 * button slides it out, applies the settings and opens the video check state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StartOptionVideoState : StartState
{
    /// <summary>
    /// True from Enter until a leaving coroutine starts, so a right-click cannot start a second
    /// exit.
    /// </summary>
    bool instate = false;
    public override void Enter()
    {
        base.Enter();
        instate = true;
        // Starting at the right anchor lets MoveCenter slide the panel in.
        owner.videoMenu.anchoredPosition = owner.middleMenuTransformRight;
        owner.videoMenu.gameObject.SetActive(true);

        owner.videoSetting.Show();

        StartCoroutine(MoveCenter());
    }

    protected override void AddListeners()
    {
        owner.videoSetting.backButton.onClick.AddListener(() => { StartCoroutine(IBackOption()); });
        owner.videoSetting.applyButton.onClick.AddListener(() => { StartCoroutine(ICheckResolution()); });
    }

    protected override void RemoveListeners()
    {
        owner.videoSetting.backButton.onClick.RemoveAllListeners();
        owner.videoSetting.applyButton.onClick.RemoveAllListeners();
    }

    public override void Exit()
    {
        base.Exit();
        owner.videoSetting.gameObject.SetActive(false);
    }

    private void Update()
    {
        if (Input.GetMouseButtonUp(1) && instate)
        {
            StartCoroutine(IBackOption());
            owner.videoSetting.backButton.GetComponent<RightUIButton>().Click();
        }
    }

    IEnumerator MoveCenter()
    {
        owner.videoMenu.AnchorTo(owner.middleMenuTransformCenter, 0.2f);
        yield return new WaitForSeconds(0.2f);
    }

    IEnumerator IBackOption()
    {
        instate = false;
        // Listeners are removed before the delays, so further clicks during the 0.3 second exit
        // cannot start another transition.
        RemoveListeners();
        SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
        yield return new WaitForSeconds(0.1f);
        owner.videoMenu.AnchorTo(owner.middleMenuTransformRight, 0.2f);
        yield return new WaitForSeconds(0.2f);
        owner.ChangeState<StartOptionMainState>();
    }

    IEnumerator ICheckResolution()
    {
        instate = false;
        RemoveListeners();
        SoundController.Instance.PlaySound("Effect/UI/buttonL");
        yield return new WaitForSeconds(0.1f);
        owner.videoMenu.AnchorTo(owner.middleMenuTransformRight, 0.2f);
        yield return new WaitForSeconds(0.2f);
        // Settings are applied only after the panel has moved off to the right.
        owner.videoSetting.Apply();
        owner.ChangeState<StartOptionVideoCheckState>();
    }
}
