/*
 * Runs the planet-management panel of the strategy map for the player's own planets. Enter slides
 * the panel in and picks a starting planet, and SelectPlanet wires the planet list, fort slots,
 * governor buttons and the four development actions to that planet. The flag inState gates
 * right-click handling and the action coroutines. isTalkCheck marks that a confirmation dialogue
 * is open, so right-click and Cancel close it rather than the panel. Leaving goes through
 * IBackButton, which returns to StrategyMainState, or through IAppointButton, which returns to
 * StrategyGovernorState.
 */
using System.Collections;

using UnityEngine;

public class StrategyPlanetManageState : StrategyState {
    /// <summary>
    /// True while the panel accepts input. It is cleared during slides, dialogue moves and actions,
    /// so right-clicks and repeated action clicks are ignored until the step finishes.
    /// </summary>
    private bool inState;
    /// <summary>
    /// Set once a two-button counsellor dialogue has been shown with OK and Cancel wired.
    /// ICheckBack and IRemoveGovernor only act while it is set, and the action coroutines use it to
    /// decide whether to close a dialogue first.
    /// </summary>
    private bool isTalkCheck;
    /// <summary>
    /// Id of the planet the panel currently shows. Every action, fort build and governor change
    /// reads it.
    /// </summary>
    private int selectId;

    public override void Enter() {
        base.Enter();
        inState = true;
        isTalkCheck = false;
        owner.dialogueCtrl.mask.SetActive(true);
        owner.isCamControll = false;
        // Input stays enabled during the slide-in, but the planet list buttons are only wired
        // after the 0.2 s animation in UIIn.
        StartCoroutine(UIIn());
    }
    /// <summary>
    /// Only navigation is wired here. The action, governor and fort buttons depend on the selected
    /// planet, so SelectPlanet binds them each time a planet is chosen.
    /// </summary>
    protected override void AddListeners() {
        owner.planetMCtrl.backButton.onClick.AddListener(delegate {
            StartCoroutine(IBackButton());
        });
        owner.planetMCtrl.pageUpButton.onClick.AddListener(delegate {
            StartCoroutine(owner.planetMCtrl.IPageUp());
        });
        owner.planetMCtrl.pageDownButton.onClick.AddListener(delegate {
            StartCoroutine(owner.planetMCtrl.IPageDown());
        });
    }
    /// <summary>
    /// This clears every panel button, including the per-planet ones bound in SelectPlanet, so no
    /// handler from this state is left when another state takes over the shared panel. The fort
    /// loop assumes at least five fortButtons.
    /// </summary>
    protected override void RemoveListeners() {
        owner.planetMCtrl.backButton.onClick.RemoveAllListeners();
        owner.planetMCtrl.pageUpButton.onClick.RemoveAllListeners();
        owner.planetMCtrl.pageDownButton.onClick.RemoveAllListeners();

        owner.planetMCtrl.tradeButton.onClick.RemoveAllListeners();
        owner.planetMCtrl.industryButton.onClick.RemoveAllListeners();
        owner.planetMCtrl.discontentButton.onClick.RemoveAllListeners();
        owner.planetMCtrl.defenceButton.onClick.RemoveAllListeners();

        owner.planetMCtrl.appointButton.onClick.RemoveAllListeners();
        owner.planetMCtrl.replaceButton.onClick.RemoveAllListeners();
        owner.planetMCtrl.displaceButton.onClick.RemoveAllListeners();

        for(int i = 0; i < 5; ++i) {
            owner.planetMCtrl.fortButtons[i].onClick.RemoveAllListeners();
        }
    }
    public override void Exit() {
        inState = false;
        isTalkCheck = false;
        owner.dialogueCtrl.mask.SetActive(false);
        base.Exit();
    }
    /// <summary>
    /// A right mouse release works like Cancel when a confirmation dialogue is open, and like the
    /// back button otherwise. The button's own Click is called for its visual feedback before the
    /// matching coroutine starts.
    /// </summary>
    private void Update() {
        if(inState) {
            if(Input.GetMouseButtonUp(1)) {
                if(isTalkCheck) {
                    owner.dialogueCtrl.cancelButton.GetComponent<TalkUIButton>().Click();
                    StartCoroutine(ICheckBack());
                }
                else {
                    owner.planetMCtrl.backButton.GetComponent<RightUIButton>().Click();
                    StartCoroutine(IBackButton());
                }
            }
        }
    }

    private IEnumerator UIIn() {
        // The panel is placed at the right off-screen anchor before it is activated, so AnchorTo
        // below can animate it to the center.
        owner.planetMCtrl.GetComponent<RectTransform>().anchoredPosition = owner.bigMenuTransformRight;
        owner.planetMCtrl.gameObject.SetActive(true);
        Faction thisFaction = Informations.Instance.GetFaction(Controller.playFaction);
        // Sorting first fixes the order of faction.planets. The fallback selection planets[0] and
        // the index-to-button mapping of planetMCtrl.planets both depend on this order.
        thisFaction.SortPlanets();
        // recordPlanetId holds a planet id plus one, so zero means nothing was recorded. For
        // example, a stored 4 selects planet 3 and is then reset to 0, so the record is used only
        // once.
        if(owner.planetMCtrl.recordPlanetId > 0) {
            selectId = owner.planetMCtrl.recordPlanetId - 1;
            owner.planetMCtrl.recordPlanetId = 0;
        }
        else {
            // With no record, the planet at the map's selected point is used if the point is valid
            // and holds a planet. Otherwise the faction's first planet after sorting is used.
            if(owner.CheckPoint(owner.selectPoint)) {
                if(owner.GetStrategyPoint(owner.selectPoint).planet != null) {
                    selectId = owner.GetStrategyPoint(owner.selectPoint).planet.id;
                }
                else {
                    selectId = thisFaction.planets[0];
                }
            }
            else {
                selectId = thisFaction.planets[0];
            }
        }
        SelectPlanet(selectId);
        owner.planetMCtrl.GetComponent<RectTransform>().AnchorTo(owner.bigMenuTransformCenter, 0.2f);
        yield return new WaitForSeconds(0.2f);
        // The planet list is bound only if the starting planet belongs to the player. Button i
        // then selects the i-th planet in sorted order, and index is copied so each delegate
        // captures its own value.
        if(Informations.Instance.GetPlanet(selectId).faction == Controller.playFaction) {
            for(int i = 0; i < thisFaction.planets.Count; ++i) {
                int index = i;
                owner.planetMCtrl.planets[index].onClick.AddListener(delegate {
                    SelectPlanet(thisFaction.planets[index]);
                });
            }
        }
    }
    /// <summary>
    /// Slides the panel back to the right anchor and deactivates it after the 0.2 s animation. If
    /// the panel is already inactive, the coroutine finishes at once.
    /// </summary>
    private IEnumerator UIOut() {
        if(owner.planetMCtrl.gameObject.activeSelf) {
            owner.planetMCtrl.GetComponent<RectTransform>().AnchorTo(owner.bigMenuTransformRight, 0.2f);
            yield return new WaitForSeconds(0.2f);
            owner.planetMCtrl.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// inState is cleared first so a right-click during the exit cannot start this again. If the
    /// top bar's manage button is still selected, calling Select on it toggles it off. The map
    /// selection and backFleet are cleared before returning to the main state.
    /// </summary>
    private IEnumerator IBackButton() {
        inState = false;
        RemoveListeners();
        if(owner.upUICtrl.manageButton.GetComponent<SelectButton>().selected) {
            owner.upUICtrl.manageButton.GetComponent<SelectButton>().Select();
        }
        SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
        yield return new WaitForSeconds(0.1f);
        yield return StartCoroutine(UIOut());
        owner.selectPoint = new Point(-1, -1);
        owner.backFleet = null;
        owner.ChangeState<StrategyMainState>();
    }

    /// <summary>
    /// Redraws the panel for the given planet. If the planet is the player's, it also rebinds the
    /// planet list, five fort slots, the governor buttons and the four development buttons. Each
    /// button is cleared before it is rebound, so repeated selections do not stack handlers.
    /// </summary>
    private void SelectPlanet(int id) {
        selectId = id;
        owner.planetMCtrl.Show(selectId);
        if(Informations.Instance.GetPlanet(selectId).faction == Controller.playFaction) {
            Faction thisFaction = Informations.Instance.GetFaction(Controller.playFaction);
            for(int i = 0; i < thisFaction.planets.Count; ++i) {
                int index = i;
                owner.planetMCtrl.planets[index].onClick.RemoveAllListeners();
                owner.planetMCtrl.planets[index].onClick.AddListener(delegate {
                    SelectPlanet(thisFaction.planets[index]);
                });
            }
            for(int i = 0; i < 5; ++i) {
                int index = i;
                owner.planetMCtrl.fortButtons[index].onClick.RemoveAllListeners();
                owner.planetMCtrl.fortButtons[index].onClick.AddListener(delegate {
                    SelectFort(index);
                });
            }

            owner.planetMCtrl.appointButton.onClick.RemoveAllListeners();
            owner.planetMCtrl.replaceButton.onClick.RemoveAllListeners();
            owner.planetMCtrl.displaceButton.onClick.RemoveAllListeners();
            
            // Appoint and replace share one handler, because both open the governor selection for
            // this planet.
            owner.planetMCtrl.appointButton.onClick.AddListener(delegate {
                StartCoroutine(IAppointButton());
            });
            owner.planetMCtrl.replaceButton.onClick.AddListener(delegate {
                StartCoroutine(IAppointButton());
            });
            owner.planetMCtrl.displaceButton.onClick.AddListener(delegate {
                StartCoroutine(IDisplaceButton());
            });

            owner.planetMCtrl.tradeButton.onClick.RemoveAllListeners();
            owner.planetMCtrl.industryButton.onClick.RemoveAllListeners();
            owner.planetMCtrl.discontentButton.onClick.RemoveAllListeners();
            owner.planetMCtrl.defenceButton.onClick.RemoveAllListeners();
            owner.planetMCtrl.tradeButton.onClick.AddListener(delegate {
                StartCoroutine(ITradeCheck());
            });
            owner.planetMCtrl.industryButton.onClick.AddListener(delegate {
                StartCoroutine(IIndustryCheck());
            });
            owner.planetMCtrl.discontentButton.onClick.AddListener(delegate {
                StartCoroutine(IDiscontentCheck());
            });
            owner.planetMCtrl.defenceButton.onClick.AddListener(delegate {
                StartCoroutine(IDefenceCheck());
            });
        }
    }

    /// <summary>
    /// When the planet has no governor (governor == 0), the counsellor asks for confirmation and
    /// shows the trade cost from GetTradeCost. OK runs the trade and Cancel closes the dialogue.
    /// When a governor is assigned, the trade runs at once without asking. The listeners are added
    /// after TalkTwoButton returns, and input is re-enabled only after that.
    /// </summary>
    private IEnumerator ITradeCheck() {
        Planet thisPlanet = Informations.Instance.GetPlanet(selectId);
        if(thisPlanet.governor == 0) {
            inState = false;
            SoundController.Instance.PlaySound("Effect/UI/buttonL");
            Faction thisFaction = Informations.Instance.GetFaction(Controller.playFaction);
            yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(thisFaction.GetCounsellor(), LanguageCollect.Instance.GetMenuName(2827, LanguageCollect.Instance.GetMenuName(thisPlanet.name), thisPlanet.GetTradeCost().ToString(), LanguageCollect.Instance.GetMenuName(2832)), 1829, 1830));
            owner.dialogueCtrl.okButton.onClick.AddListener(delegate {
                StartCoroutine(ITradeButton());
            });
            owner.dialogueCtrl.cancelButton.onClick.AddListener(delegate {
                StartCoroutine(ICheckBack());
            });
            isTalkCheck = true;
            inState = true;
        }
        else {
            yield return StartCoroutine(ITradeButton());
        }
    }

    /// <summary>
    /// Works the same way as ITradeCheck, but shows GetIndustryCost in the confirmation and runs
    /// IIndustryButton.
    /// </summary>
    private IEnumerator IIndustryCheck() {
        Planet thisPlanet = Informations.Instance.GetPlanet(selectId);
        if(thisPlanet.governor == 0) {
            inState = false;
            SoundController.Instance.PlaySound("Effect/UI/buttonL");
            Faction thisFaction = Informations.Instance.GetFaction(Controller.playFaction);
            yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(thisFaction.GetCounsellor(), LanguageCollect.Instance.GetMenuName(2827, LanguageCollect.Instance.GetMenuName(thisPlanet.name), thisPlanet.GetIndustryCost().ToString(), LanguageCollect.Instance.GetMenuName(2833)), 1829, 1830));
            owner.dialogueCtrl.okButton.onClick.AddListener(delegate {
                StartCoroutine(IIndustryButton());
            });
            owner.dialogueCtrl.cancelButton.onClick.AddListener(delegate {
                StartCoroutine(ICheckBack());
            });
            isTalkCheck = true;
            inState = true;
        }
        else {
            yield return StartCoroutine(IIndustryButton());
        }
    }

    /// <summary>
    /// Works the same way as ITradeCheck, but shows GetLoyaltyCost for the discontent action and
    /// runs IDiscontentButton.
    /// </summary>
    private IEnumerator IDiscontentCheck() {
        Planet thisPlanet = Informations.Instance.GetPlanet(selectId);
        if(thisPlanet.governor == 0) {
            inState = false;
            SoundController.Instance.PlaySound("Effect/UI/buttonL");
            Faction thisFaction = Informations.Instance.GetFaction(Controller.playFaction);
            yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(thisFaction.GetCounsellor(), LanguageCollect.Instance.GetMenuName(2827, LanguageCollect.Instance.GetMenuName(thisPlanet.name), thisPlanet.GetLoyaltyCost().ToString(), LanguageCollect.Instance.GetMenuName(2834)), 1829, 1830));
            owner.dialogueCtrl.okButton.onClick.AddListener(delegate {
                StartCoroutine(IDiscontentButton());
            });
            owner.dialogueCtrl.cancelButton.onClick.AddListener(delegate {
                StartCoroutine(ICheckBack());
            });
            isTalkCheck = true;
            inState = true;
        }
        else {
            yield return StartCoroutine(IDiscontentButton());
        }
    }

    /// <summary>
    /// Works the same way as ITradeCheck, but shows GetDefenceCost and runs IDefenceButton.
    /// </summary>
    private IEnumerator IDefenceCheck() {
        Planet thisPlanet = Informations.Instance.GetPlanet(selectId);
        if(thisPlanet.governor == 0) {
            inState = false;
            SoundController.Instance.PlaySound("Effect/UI/buttonL");
            Faction thisFaction = Informations.Instance.GetFaction(Controller.playFaction);
            yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(thisFaction.GetCounsellor(), LanguageCollect.Instance.GetMenuName(2827, LanguageCollect.Instance.GetMenuName(thisPlanet.name), thisPlanet.GetDefenceCost().ToString(), LanguageCollect.Instance.GetMenuName(2835)), 1829, 1830));
            owner.dialogueCtrl.okButton.onClick.AddListener(delegate {
                StartCoroutine(IDefenceButton());
            });
            owner.dialogueCtrl.cancelButton.onClick.AddListener(delegate {
                StartCoroutine(ICheckBack());
            });
            isTalkCheck = true;
            inState = true;
        }
        else {
            yield return StartCoroutine(IDefenceButton());
        }
    }
    
    /// <summary>
    /// Asks the counsellor to confirm removing the current governor. The text is built from the
    /// faction leader's title, the governor's name and the planet name. OK leads to IRemoveGovernor
    /// and Cancel to ICheckBack.
    /// </summary>
    private IEnumerator IDisplaceButton() {
        if(inState) {
            inState = false;
            SoundController.Instance.PlaySound("Effect/UI/buttonH");
            Faction thisFaction = Informations.Instance.GetFaction(Controller.playFaction);
            Planet thisPlanet = Informations.Instance.GetPlanet(selectId);
            Commander thisGovernor = Informations.Instance.GetCommander(thisPlanet.governor);
            string talkContent =LanguageCollect.Instance.GetMenuName(2837, LanguageCollect.Instance.GetMenuName(thisFaction.leaderTitle), LanguageCollect.Instance.GetMenuName(thisGovernor.name), LanguageCollect.Instance.GetMenuName(thisPlanet.name));
            yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(thisFaction.GetCounsellor(), talkContent, 1829, 1830));
            owner.dialogueCtrl.okButton.onClick.AddListener(delegate {
                StartCoroutine(IRemoveGovernor());
            });
            owner.dialogueCtrl.cancelButton.onClick.AddListener(delegate {
                StartCoroutine(ICheckBack());
            });
            isTalkCheck = true;
            inState = true;
        }
    }
    /// <summary>
    /// Runs only while the removal dialogue is open. It closes the dialogue first, then sets the
    /// governor to 0 and redraws. After this, the development actions on this planet ask for
    /// confirmation again.
    /// </summary>
    private IEnumerator IRemoveGovernor() {
        if(isTalkCheck) {
            isTalkCheck = false;
            inState = false;
            SoundController.Instance.PlaySound("Effect/UI/buttonH");
            yield return StartCoroutine(owner.dialogueCtrl.MoveOut(false));
            Informations.Instance.GetPlanet(selectId).governor = 0;
            owner.planetMCtrl.Show(selectId);
            Faction thisFaction = Informations.Instance.GetFaction(Controller.playFaction);
            for(int i = 0; i < thisFaction.planets.Count; ++i) {
                int index = i;
                owner.planetMCtrl.planets[index].onClick.AddListener(delegate {
                    SelectPlanet(thisFaction.planets[index]);
                });
            }
            inState = true;
        }
    }
    /// <summary>
    /// Listeners are cleared and the panel slides out before control passes to the
    /// governor-selection state. The dialogue MoveOut is started without waiting on it, so it runs
    /// alongside the panel slide. The chosen planet is handed over through selectGovCtrl.planet.
    /// </summary>
    private IEnumerator IAppointButton() {
        inState = false;
        RemoveListeners();
        SoundController.Instance.PlaySound("Effect/UI/buttonH");
        StartCoroutine(owner.dialogueCtrl.MoveOut(false));
        yield return StartCoroutine(UIOut());
        owner.selectGovCtrl.planet = Informations.Instance.GetPlanet(selectId);
        owner.ChangeState<StrategyGovernorState>();
    }
    /// <summary>
    /// Closes an open confirmation dialogue without acting. It has no effect when no dialogue is
    /// open, so a stray Cancel click does nothing.
    /// </summary>
    private IEnumerator ICheckBack() {
        if(isTalkCheck) {
            isTalkCheck = false;
            inState = false;
            SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
            yield return StartCoroutine(owner.dialogueCtrl.MoveOut(false));
            inState = true;
        }
    }

    /// <summary>
    /// Applies the trade action to the selected planet. If it came from a confirmation, it waits
    /// for the dialogue to move out; otherwise it waits a short 0.1 s. After TradeAct, the panel
    /// and the planet list are refreshed, and the top bar's resources are redrawn because the
    /// action changes them.
    /// </summary>
    private IEnumerator ITradeButton() {
        if(inState) {
            inState = false;
            SoundController.Instance.PlaySound("Effect/UI/buttonL");
            if(isTalkCheck) {
                isTalkCheck = false;
                yield return StartCoroutine(owner.dialogueCtrl.MoveOut(false));
            }
            else {
                yield return new WaitForSeconds(0.1f);
            }
            Informations.Instance.GetPlanet(selectId).TradeAct();
            owner.planetMCtrl.Show(selectId);
            Faction thisFaction = Informations.Instance.GetFaction(Controller.playFaction);
            for(int i = 0; i < thisFaction.planets.Count; ++i) {
                int index = i;
                owner.planetMCtrl.planets[index].onClick.AddListener(delegate {
                    SelectPlanet(thisFaction.planets[index]);
                });
            }
            owner.upUICtrl.ShowResource();
            //新手引导
            if(Controller.teachStep == 2 && Informations.Instance.teachStepSuccess == false) {
                Informations.Instance.teachStepSuccess = true;
            }

            inState = true;
        }
    }
    /// <summary>
    /// Same flow as ITradeButton, but applies IndustryAct and has no tutorial check.
    /// </summary>
    private IEnumerator IIndustryButton() {
        if(inState) {
            inState = false;
            SoundController.Instance.PlaySound("Effect/UI/buttonL");
            if(isTalkCheck) {
                isTalkCheck = false;
                yield return StartCoroutine(owner.dialogueCtrl.MoveOut(false));
            }
            else {
                yield return new WaitForSeconds(0.1f);
            }
            Informations.Instance.GetPlanet(selectId).IndustryAct();
            owner.planetMCtrl.Show(selectId);
            Faction thisFaction = Informations.Instance.GetFaction(Controller.playFaction);
            for(int i = 0; i < thisFaction.planets.Count; ++i) {
                int index = i;
                owner.planetMCtrl.planets[index].onClick.AddListener(delegate {
                    SelectPlanet(thisFaction.planets[index]);
                });
            }
            owner.upUICtrl.ShowResource();
            inState = true;
        }
    }
    /// <summary>
    /// Same flow as ITradeButton, but applies LoyaltyAct, which is the action behind the discontent
    /// button.
    /// </summary>
    private IEnumerator IDiscontentButton() {
        if(inState) {
            inState = false;
            SoundController.Instance.PlaySound("Effect/UI/buttonL");
            if(isTalkCheck) {
                isTalkCheck = false;
                yield return StartCoroutine(owner.dialogueCtrl.MoveOut(false));
            }
            else {
                yield return new WaitForSeconds(0.1f);
            }
            Informations.Instance.GetPlanet(selectId).LoyaltyAct();
            owner.planetMCtrl.Show(selectId);
            Faction thisFaction = Informations.Instance.GetFaction(Controller.playFaction);
            for(int i = 0; i < thisFaction.planets.Count; ++i) {
                int index = i;
                owner.planetMCtrl.planets[index].onClick.AddListener(delegate {
                    SelectPlanet(thisFaction.planets[index]);
                });
            }
            owner.upUICtrl.ShowResource();
            inState = true;
        }
    }
    /// <summary>
    /// Same flow as ITradeButton, but applies DefenceAct.
    /// </summary>
    private IEnumerator IDefenceButton() {
        if(inState) {
            inState = false;
            SoundController.Instance.PlaySound("Effect/UI/buttonL");
            if(isTalkCheck) {
                isTalkCheck = false;
                yield return StartCoroutine(owner.dialogueCtrl.MoveOut(false));
            }
            else {
                yield return new WaitForSeconds(0.1f);
            }
            Informations.Instance.GetPlanet(selectId).DefenceAct();
            owner.planetMCtrl.Show(selectId);
            Faction thisFaction = Informations.Instance.GetFaction(Controller.playFaction);
            for(int i = 0; i < thisFaction.planets.Count; ++i) {
                int index = i;
                owner.planetMCtrl.planets[index].onClick.AddListener(delegate {
                    SelectPlanet(thisFaction.planets[index]);
                });
            }
            owner.upUICtrl.ShowResource();
            inState = true;
        }
    }
    /// <summary>
    /// Builds the given fort type through fortBuildCtrl after a short 0.1 s delay. It then
    /// refreshes the panel, the resources and the planet's own map controller, so the new fort also
    /// shows on the map.
    /// </summary>
    private IEnumerator IBuildFort(int fortId) {
        if(inState) {
            inState = false;
            SoundController.Instance.PlaySound("Effect/UI/buttonL");
            yield return new WaitForSeconds(0.1f);
            owner.planetMCtrl.fortBuildCtrl.Build(fortId);
            owner.planetMCtrl.Show(selectId);
            Faction thisFaction = Informations.Instance.GetFaction(Controller.playFaction);
            for(int i = 0; i < thisFaction.planets.Count; ++i) {
                int index = i;
                owner.planetMCtrl.planets[index].onClick.AddListener(delegate {
                    SelectPlanet(thisFaction.planets[index]);
                });
            }
            owner.upUICtrl.ShowResource();

            Planet selectPlanet = Informations.Instance.GetPlanet(selectId);
            selectPlanet.controller.Show();
            inState = true;
        }
    }

    /// <summary>
    /// Opens the build choices for fort slot id on the selected planet. Build button i is bound to
    /// the faction's i-th buildable fort type, so buildButton needs at least as many entries as
    /// buildableForts.
    /// </summary>
    private void SelectFort(int id) {
        owner.planetMCtrl.SelectFort(selectId, id);
        Faction thisFaction = Informations.Instance.GetFaction(Controller.playFaction);

        for(int i = 0; i < thisFaction.buildableForts.Count; ++i) {
            int index = i;
            owner.planetMCtrl.fortBuildCtrl.buildButton[index].onClick.RemoveAllListeners();
            owner.planetMCtrl.fortBuildCtrl.buildButton[index].onClick.AddListener(delegate {
                StartCoroutine(IBuildFort(thisFaction.buildableForts[index]));
            });
        }
    }
}
