/*
 * Runs the strategy map's diplomacy panel as a state. Entering slides the panel in, binds the
 * faction flag buttons and builds the option list for the current target faction. Leaving returns
 * to the fleet state or the main state. Each option works in two steps: an IOption coroutine
 * writes a preview into detailText and binds actButton. The matching IAct coroutine then slides
 * the panel out, checks the Faction again, applies the result, sets diplomacyOver for that target
 * and plays dialogue whose callbacks restart UIIn. inState controls right-click handling, and
 * inChoosePlaent switches the panel between the option list and the planet picker used by the
 * planet request.
 */
using CustomAnimation;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class StrategyDiplomacyState : StrategyState
{
    /// <summary>
    /// True only while the panel is fully on screen. It is set at the end of UIIn and cleared by
    /// UIOut and IBackButton, so right-clicks during a slide in either direction are ignored by
    /// Update.
    /// </summary>
    private bool inState;
    /// <summary>
    /// True while the planet picker of the planet request is open. In that mode right-click and
    /// flag clicks cancel the picker instead of leaving the state or switching target directly. It
    /// is set by IOptionAskPlanet and cleared by IOptionAskPlanetCancel, UIIn and Exit.
    /// </summary>
    private bool inChoosePlaent;

    /// <summary>
    /// Turns on the dialogue mask and turns off camera control, then starts the slide-in. Exit
    /// hides the mask again; isCamControll is not changed by Exit.
    /// </summary>
    public override void Enter()
    {
        base.Enter();

        owner.dialogueCtrl.mask.SetActive(true);
        owner.isCamControll = false;
        StartCoroutine(UIIn());
    }

    /// <summary>
    /// Binds only the fixed panel buttons: the picker's cancel, up and down buttons and the back
    /// button. Flag buttons and option buttons are bound by UIIn and OptionsAddLister, because
    /// their handlers depend on the current target.
    /// </summary>
    protected override void AddListeners()
    {
        owner.diplomacyCtrl.choosePlanetCancelButton.onClick.AddListener(() => StartCoroutine(IOptionAskPlanetCancel()));
        owner.diplomacyCtrl.choosePlanetUpButton.onClick.AddListener(() => StartCoroutine(IOptionAskPlanetUp()));
        owner.diplomacyCtrl.choosePlanetDownButton.onClick.AddListener(() => StartCoroutine(IOptionAskPlanetDown()));
        owner.diplomacyCtrl.backButton.onClick.AddListener(() => StartCoroutine(IBackButton()));
    }

    /// <summary>
    /// Clears the fixed buttons and also actButton, which each IOption coroutine rebinds.
    /// IBackButton calls this directly before sliding out, so a pending act binding cannot fire
    /// while the state is being left.
    /// </summary>
    protected override void RemoveListeners()
    {
        owner.diplomacyCtrl.choosePlanetCancelButton.onClick.RemoveAllListeners();
        owner.diplomacyCtrl.choosePlanetUpButton.onClick.RemoveAllListeners();
        owner.diplomacyCtrl.choosePlanetDownButton.onClick.RemoveAllListeners();
        owner.diplomacyCtrl.backButton.onClick.RemoveAllListeners();
        owner.diplomacyCtrl.actButton.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// Resets the picker flag so a later Enter starts with the option list, then hides the mask
    /// before the base exit runs.
    /// </summary>
    public override void Exit()
    {
        inChoosePlaent = false;
        owner.dialogueCtrl.mask.SetActive(false);
        base.Exit();
    }

    /// <summary>
    /// Releasing the right mouse button is a shortcut for whichever cancel path is current. It is
    /// ignored unless inState is true.
    /// </summary>
    private void Update()
    {
        if (inState && Input.GetMouseButtonUp(1))
        {
            if (inChoosePlaent)
            {
                // In picker mode, calls Click on the cancel button's TalkUIButton component and
                // starts IOptionAskPlanetCancel directly, the same coroutine the cancel button's
                // listener starts.
                owner.diplomacyCtrl.choosePlanetCancelButton.GetComponent<TalkUIButton>().Click();
                StartCoroutine(IOptionAskPlanetCancel());
            }
            else
            {
                // Outside picker mode, right-click does the same for the back button: it calls
                // Click on its RightUIButton component and starts IBackButton.
                owner.diplomacyCtrl.backButton.GetComponent<RightUIButton>().Click();
                StartCoroutine(IBackButton());
            }
        }
    }

    /// <summary>
    /// Brings the panel in and makes it interactive. The panel is placed at bigMenuTransformRight
    /// and activated, the picker area is hidden, Show is called, and the panel is anchored to
    /// bigMenuTransformCenter over 0.2 seconds. The coroutine waits those same 0.2 seconds, so the
    /// bindings and inState are set only after the slide ends. Every IAct path finishes by
    /// restarting this coroutine.
    /// </summary>
    private IEnumerator UIIn()
    {
        // Every return to the panel opens the option list, even after an action that went through
        // the planet picker.
        inChoosePlaent = false;

        owner.diplomacyCtrl.GetComponent<RectTransform>().anchoredPosition = owner.bigMenuTransformRight;
        owner.diplomacyCtrl.gameObject.SetActive(true);

        owner.diplomacyCtrl.choosePlanetBack.SetActive(false);
        owner.diplomacyCtrl.Show();

        owner.diplomacyCtrl.GetComponent<RectTransform>().AnchorTo(owner.bigMenuTransformCenter, 0.2f);
        yield return new WaitForSeconds(0.2f);

        int i;
        // Each flag button passes the id read from its FactionIcon. factionId is declared inside
        // the loop body, so every delegate captures its own copy instead of one shared variable.
        for (i = owner.diplomacyCtrl.flagButtons.Count - 1; i >= 0; i--)
        {
            int factionId = owner.diplomacyCtrl.flagButtons[i].GetComponent<FactionIcon>().id;
            owner.diplomacyCtrl.flagButtons[i].onClick.AddListener(
                delegate
                {
                    StartCoroutine(ISelectTargetFaction(factionId));
                }
            );
        }

        // Rebuilds the option handlers for the target diplomacyCtrl currently holds. When
        // returning after an action, this picks the branch that matches the updated relationship.
        OptionsAddLister();

        // Set last so right-click cannot trigger back or cancel while the slide-in is still
        // running.
        inState = true;
    }

    /// <summary>
    /// Slides the panel back to bigMenuTransformRight and deactivates it after 0.2 seconds. If the
    /// panel is already inactive it returns at once, so callers can yield on it in any case.
    /// </summary>
    private IEnumerator UIOut()
    {
        if (owner.diplomacyCtrl.gameObject.activeSelf)
        {
            // Cleared before the animation starts, so Update stops reacting to right-click
            // straight away.
            inState = false;

            owner.diplomacyCtrl.GetComponent<RectTransform>().AnchorTo(owner.bigMenuTransformRight, 0.2f);
            yield return new WaitForSeconds(0.2f);

            owner.diplomacyCtrl.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Leaves diplomacy. Listeners are removed and inState is cleared first so no more input
    /// reaches the panel. After the cancel sound and a 0.1 second wait, the top bar's diplomacy
    /// button is updated, the panel slides out, and then the state changes.
    /// </summary>
    private IEnumerator IBackButton()
    {
        inState = false;
        RemoveListeners();

        SoundController.Instance.PlaySound("Effect/UI/buttonCancel");

        yield return new WaitForSeconds(0.1f);

        // Select is called on the top bar's diplomacy button only when that button reports
        // selected.
        if (owner.upUICtrl.diplomacyButton.GetComponent<SelectButton>().selected)
        {
            owner.upUICtrl.diplomacyButton.GetComponent<SelectButton>().Select();
        }

        yield return StartCoroutine(UIOut());

        // If owner.backFleet holds a fleet, its point becomes owner.selectPoint and the reference
        // is cleared before switching to StrategyFleetMainState, so a later exit does not return
        // to the same fleet. Otherwise StrategyMainState is entered.
        if (owner.backFleet != null)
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

    /// <summary>
    /// Handles a flag click; clicking the faction that is already the target does nothing. In
    /// picker mode the new id is stored and the picker is cancelled. In option mode SelectTarget
    /// runs at once, and the option handlers are rebuilt after the click sound and a 0.1 second
    /// wait.
    /// </summary>
    private IEnumerator ISelectTargetFaction(int factionId)
    {
        if (owner.diplomacyCtrl.target != factionId)
        {
            if (inChoosePlaent)
            {
                // SelectTarget is not called here because IOptionAskPlanetCancel calls
                // SelectTarget with the stored target after the picker slides out, then rebuilds
                // the options.
                owner.diplomacyCtrl.target = factionId;
                StartCoroutine(IOptionAskPlanetCancel());
            }
            else
            {
                owner.diplomacyCtrl.SelectTarget(factionId);

                SoundController.Instance.PlaySound("Effect/UI/buttonL");

                yield return new WaitForSeconds(0.1f);

                OptionsAddLister();
            }
        }
    }

    /// <summary>
    /// Decides which option buttons get handlers, based on the player's relationship to the target.
    /// The branches are tried in this order. A target rejected by CheckTarget, or one whose
    /// diplomacyOver is set, gets only a disabled act button. A player with a suzerain gets options
    /// 0 to 4, and only toward that suzerain. Otherwise vassals, allies, enemies and the remaining
    /// factions each get their own option set, except factions that belong to some other suzerain.
    /// In every branch actButton stays disabled until an option is picked.
    /// </summary>
    private void OptionsAddLister()
    {
        int target = owner.diplomacyCtrl.target;
        if (owner.diplomacyCtrl.CheckTarget(target))
        {
            // target is also used as an index into player.diplomacyOver, so it must be a valid
            // faction id once CheckTarget accepts it.
            Faction player = Informations.Instance.GetFaction(Controller.playFaction);
            Faction faction = Informations.Instance.GetFaction(target);

            // Every IAct coroutine sets this flag for its target, except a war declaration the
            // player cancels. Once it is set, this method binds no new option handlers for that
            // faction.
            if (player.diplomacyOver[target])
            {
                owner.diplomacyCtrl.actButton.GetComponent<RightUIButton>().Enable(false);
                return;
            }

            // A suzerain value above zero marks the player as someone's vassal. Toward any faction
            // other than that suzerain, no options are bound.
            if (player.suzerain > 0)
            {
                if (player.suzerain == target)
                {
                    owner.diplomacyCtrl.actButton.GetComponent<RightUIButton>().Enable(false);

                    // Offering gold or supply needs at least 1000 of that resource, and
                    // SelectOption.Enable receives the result of the comparison: 999 gold disables
                    // option 0, while 1000 gold enables it.
                    owner.diplomacyCtrl.options[0].GetComponent<SelectOption>().Enable(player.gold >= 1000);
                    owner.diplomacyCtrl.options[1].GetComponent<SelectOption>().Enable(player.supply >= 1000);

                    // Each handler loops over all options and passes true to Select only for its
                    // own index, so exactly one option appears chosen, and then starts that
                    // option's preview coroutine. The same pattern repeats in every branch; only
                    // the index and the coroutine change.
                    owner.diplomacyCtrl.options[0].onClick.AddListener(
                    delegate
                    {
                        for (int i = owner.diplomacyCtrl.options.Count - 1; i >= 0; i--)
                        {
                            owner.diplomacyCtrl.options[i].GetComponent<SelectOption>().Select(i == 0);
                        }

                        StartCoroutine(IOptionOfferGold());
                    });
                    owner.diplomacyCtrl.options[1].onClick.AddListener(
                    delegate
                    {
                        for (int i = owner.diplomacyCtrl.options.Count - 1; i >= 0; i--)
                        {
                            owner.diplomacyCtrl.options[i].GetComponent<SelectOption>().Select(i == 1);
                        }

                        StartCoroutine(IOptionOfferSupply());
                    });
                    // Toward the suzerain, options 2 to 4 start IOptionAskGold, IOptionAskSupply
                    // and IOptionIndependence. None of them has a resource requirement here.
                    owner.diplomacyCtrl.options[2].onClick.AddListener(
                    delegate
                    {
                        for (int i = owner.diplomacyCtrl.options.Count - 1; i >= 0; i--)
                        {
                            owner.diplomacyCtrl.options[i].GetComponent<SelectOption>().Select(i == 2);
                        }

                        StartCoroutine(IOptionAskGold());
                    });
                    owner.diplomacyCtrl.options[3].onClick.AddListener(
                    delegate
                    {
                        for (int i = owner.diplomacyCtrl.options.Count - 1; i >= 0; i--)
                        {
                            owner.diplomacyCtrl.options[i].GetComponent<SelectOption>().Select(i == 3);
                        }

                        StartCoroutine(IOptionAskSupply());
                    });
                    owner.diplomacyCtrl.options[4].onClick.AddListener(
                    delegate
                    {
                        for (int i = owner.diplomacyCtrl.options.Count - 1; i >= 0; i--)
                        {
                            owner.diplomacyCtrl.options[i].GetComponent<SelectOption>().Select(i == 4);
                        }

                        StartCoroutine(IOptionIndependence());
                    });
                }
                else
                {
                    owner.diplomacyCtrl.actButton.GetComponent<RightUIButton>().Enable(false);
                }
            }
            else
            {
                // Vassal branch, seven options. Option 4 opens the planet picker, and options 5
                // and 6 start the annexation and release previews.
                if (player.vassals.Contains(target))
                {
                    owner.diplomacyCtrl.actButton.GetComponent<RightUIButton>().Enable(false);

                    owner.diplomacyCtrl.options[0].GetComponent<SelectOption>().Enable(player.gold >= 1000);
                    owner.diplomacyCtrl.options[1].GetComponent<SelectOption>().Enable(player.supply >= 1000);
                    // Option 4 asks for a planet and is enabled only when the vassal holds more
                    // than one planet. A vassal with exactly one planet cannot be asked for it.
                    owner.diplomacyCtrl.options[4].GetComponent<SelectOption>().Enable(faction.planets.Count > 1);

                    owner.diplomacyCtrl.options[0].onClick.AddListener(
                    delegate
                    {
                        for (int i = owner.diplomacyCtrl.options.Count - 1; i >= 0; i--)
                        {
                            owner.diplomacyCtrl.options[i].GetComponent<SelectOption>().Select(i == 0);
                        }

                        StartCoroutine(IOptionOfferGold());
                    });
                    owner.diplomacyCtrl.options[1].onClick.AddListener(
                    delegate
                    {
                        for (int i = owner.diplomacyCtrl.options.Count - 1; i >= 0; i--)
                        {
                            owner.diplomacyCtrl.options[i].GetComponent<SelectOption>().Select(i == 1);
                        }

                        StartCoroutine(IOptionOfferSupply());

                    });
                    owner.diplomacyCtrl.options[2].onClick.AddListener(
                    delegate
                    {
                        for (int i = owner.diplomacyCtrl.options.Count - 1; i >= 0; i--)
                        {
                            owner.diplomacyCtrl.options[i].GetComponent<SelectOption>().Select(i == 2);
                        }

                        StartCoroutine(IOptionAskGold());
                    });
                    owner.diplomacyCtrl.options[3].onClick.AddListener(
                    delegate
                    {
                        for (int i = owner.diplomacyCtrl.options.Count - 1; i >= 0; i--)
                        {
                            owner.diplomacyCtrl.options[i].GetComponent<SelectOption>().Select(i == 3);
                        }

                        StartCoroutine(IOptionAskSupply());
                    });
                    owner.diplomacyCtrl.options[4].onClick.AddListener(
                    delegate
                    {
                        for (int i = owner.diplomacyCtrl.options.Count - 1; i >= 0; i--)
                        {
                            owner.diplomacyCtrl.options[i].GetComponent<SelectOption>().Select(i == 4);
                        }

                        StartCoroutine(IOptionAskPlanet());
                    });
                    owner.diplomacyCtrl.options[5].onClick.AddListener(
                    delegate
                    {
                        for (int i = owner.diplomacyCtrl.options.Count - 1; i >= 0; i--)
                        {
                            owner.diplomacyCtrl.options[i].GetComponent<SelectOption>().Select(i == 5);
                        }

                        StartCoroutine(IOptionAnnex());
                    });
                    owner.diplomacyCtrl.options[6].onClick.AddListener(
                    delegate
                    {
                        for (int i = owner.diplomacyCtrl.options.Count - 1; i >= 0; i--)
                        {
                            owner.diplomacyCtrl.options[i].GetComponent<SelectOption>().Select(i == 6);
                        }

                        StartCoroutine(IOptionRelease());
                    });
                }
                else if (player.allies.Contains(target))
                {
                    // Ally branch. Options 0 and 1 are the gold and supply offers, gated at 1000.
                    // Then come the gold and supply requests, IOptionAskSubmitPeace,
                    // IOptionBowDownPeace and, as option 6, IOptionBreakUp.
                    owner.diplomacyCtrl.actButton.GetComponent<RightUIButton>().Enable(false);

                    owner.diplomacyCtrl.options[0].GetComponent<SelectOption>().Enable(player.gold >= 1000);
                    owner.diplomacyCtrl.options[1].GetComponent<SelectOption>().Enable(player.supply >= 1000);

                    owner.diplomacyCtrl.options[0].onClick.AddListener(
                    delegate
                    {
                        for (int i = owner.diplomacyCtrl.options.Count - 1; i >= 0; i--)
                        {
                            owner.diplomacyCtrl.options[i].GetComponent<SelectOption>().Select(i == 0);
                        }

                        StartCoroutine(IOptionOfferGold());
                    });
                    owner.diplomacyCtrl.options[1].onClick.AddListener(
                    delegate
                    {
                        for (int i = owner.diplomacyCtrl.options.Count - 1; i >= 0; i--)
                        {
                            owner.diplomacyCtrl.options[i].GetComponent<SelectOption>().Select(i == 1);
                        }

                        StartCoroutine(IOptionOfferSupply());

                    });
                    owner.diplomacyCtrl.options[2].onClick.AddListener(
                    delegate
                    {
                        for (int i = owner.diplomacyCtrl.options.Count - 1; i >= 0; i--)
                        {
                            owner.diplomacyCtrl.options[i].GetComponent<SelectOption>().Select(i == 2);
                        }

                        StartCoroutine(IOptionAskGold());
                    });
                    owner.diplomacyCtrl.options[3].onClick.AddListener(
                    delegate
                    {
                        for (int i = owner.diplomacyCtrl.options.Count - 1; i >= 0; i--)
                        {
                            owner.diplomacyCtrl.options[i].GetComponent<SelectOption>().Select(i == 3);
                        }

                        StartCoroutine(IOptionAskSupply());
                    });
                    owner.diplomacyCtrl.options[4].onClick.AddListener(
                    delegate
                    {
                        for (int i = owner.diplomacyCtrl.options.Count - 1; i >= 0; i--)
                        {
                            owner.diplomacyCtrl.options[i].GetComponent<SelectOption>().Select(i == 4);
                        }

                        StartCoroutine(IOptionAskSubmitPeace());
                    });
                    owner.diplomacyCtrl.options[5].onClick.AddListener(
                    delegate
                    {
                        for (int i = owner.diplomacyCtrl.options.Count - 1; i >= 0; i--)
                        {
                            owner.diplomacyCtrl.options[i].GetComponent<SelectOption>().Select(i == 5);
                        }

                        StartCoroutine(IOptionBowDownPeace());
                    });
                    owner.diplomacyCtrl.options[6].onClick.AddListener(
                    delegate
                    {
                        for (int i = owner.diplomacyCtrl.options.Count - 1; i >= 0; i--)
                        {
                            owner.diplomacyCtrl.options[i].GetComponent<SelectOption>().Select(i == 6);
                        }

                        StartCoroutine(IOptionBreakUp());
                    });
                }
                else
                {
                    // Factions bound to a suzerain other than the player get only a disabled act
                    // button and no option handlers.
                    if (faction.suzerain > 0 && faction.suzerain != Controller.playFaction)
                    {
                        owner.diplomacyCtrl.actButton.GetComponent<RightUIButton>().Enable(false);
                    }
                    else
                    {
                        // Enemy branch. There are only three options, IOptionMakePeace,
                        // IOptionAskSubmitWar and IOptionBowDownWar, and none needs a resource
                        // amount.
                        if (player.enemies.Contains(target))
                        {
                            owner.diplomacyCtrl.actButton.GetComponent<RightUIButton>().Enable(false);

                            owner.diplomacyCtrl.options[0].onClick.AddListener(
                            delegate
                            {
                                for (int i = owner.diplomacyCtrl.options.Count - 1; i >= 0; i--)
                                {
                                    owner.diplomacyCtrl.options[i].GetComponent<SelectOption>().Select(i == 0);
                                }

                                StartCoroutine(IOptionMakePeace());
                            });
                            owner.diplomacyCtrl.options[1].onClick.AddListener(
                            delegate
                            {
                                for (int i = owner.diplomacyCtrl.options.Count - 1; i >= 0; i--)
                                {
                                    owner.diplomacyCtrl.options[i].GetComponent<SelectOption>().Select(i == 1);
                                }

                                StartCoroutine(IOptionAskSubmitWar());
                            });
                            owner.diplomacyCtrl.options[2].onClick.AddListener(
                            delegate
                            {
                                for (int i = owner.diplomacyCtrl.options.Count - 1; i >= 0; i--)
                                {
                                    owner.diplomacyCtrl.options[i].GetComponent<SelectOption>().Select(i == 2);
                                }

                                StartCoroutine(IOptionBowDownWar());
                            });
                        }
                        else
                        {
                            // Remaining factions get options 0 to 5: the gold and supply offers
                            // gated at 1000, alliance, IOptionAskSubmitPeace, IOptionBowDownPeace
                            // and declaring war.
                            owner.diplomacyCtrl.actButton.GetComponent<RightUIButton>().Enable(false);

                            owner.diplomacyCtrl.options[0].GetComponent<SelectOption>().Enable(player.gold >= 1000);
                            owner.diplomacyCtrl.options[1].GetComponent<SelectOption>().Enable(player.supply >= 1000);

                            owner.diplomacyCtrl.options[0].onClick.AddListener(
                            delegate
                            {
                                for (int i = owner.diplomacyCtrl.options.Count - 1; i >= 0; i--)
                                {
                                    owner.diplomacyCtrl.options[i].GetComponent<SelectOption>().Select(i == 0);
                                }

                                StartCoroutine(IOptionOfferGold());
                            });
                            owner.diplomacyCtrl.options[1].onClick.AddListener(
                            delegate
                            {
                                for (int i = owner.diplomacyCtrl.options.Count - 1; i >= 0; i--)
                                {
                                    owner.diplomacyCtrl.options[i].GetComponent<SelectOption>().Select(i == 1);
                                }

                                StartCoroutine(IOptionOfferSupply());

                            });
                            owner.diplomacyCtrl.options[2].onClick.AddListener(
                            delegate
                            {
                                for (int i = owner.diplomacyCtrl.options.Count - 1; i >= 0; i--)
                                {
                                    owner.diplomacyCtrl.options[i].GetComponent<SelectOption>().Select(i == 2);
                                }

                                StartCoroutine(IOptionAlliance());
                            });
                            owner.diplomacyCtrl.options[3].onClick.AddListener(
                            delegate
                            {
                                for (int i = owner.diplomacyCtrl.options.Count - 1; i >= 0; i--)
                                {
                                    owner.diplomacyCtrl.options[i].GetComponent<SelectOption>().Select(i == 3);
                                }

                                StartCoroutine(IOptionAskSubmitPeace());
                            });
                            owner.diplomacyCtrl.options[4].onClick.AddListener(
                            delegate
                            {
                                for (int i = owner.diplomacyCtrl.options.Count - 1; i >= 0; i--)
                                {
                                    owner.diplomacyCtrl.options[i].GetComponent<SelectOption>().Select(i == 4);
                                }

                                StartCoroutine(IOptionBowDownPeace());
                            });
                            owner.diplomacyCtrl.options[5].onClick.AddListener(
                            delegate
                            {
                                for (int i = owner.diplomacyCtrl.options.Count - 1; i >= 0; i--)
                                {
                                    owner.diplomacyCtrl.options[i].GetComponent<SelectOption>().Select(i == 5);
                                }

                                StartCoroutine(IOptionDeclareWar());
                            });
                        }
                    }
                }
            }
        }
        else
        {
            // CheckTarget rejected the target, so only the act button is disabled and no option
            // handlers are added.
            owner.diplomacyCtrl.actButton.GetComponent<RightUIButton>().Enable(false);
        }
    }

    /// <summary>
    /// Preview for offering gold. It writes the player's title, the target's name and the
    /// GetOfferGold amount into detailText, then binds and enables actButton for IActOfferGold.
    /// Most IOption coroutines follow the same order: clear the binding, play the sound, wait,
    /// write the text, bind, enable.
    /// </summary>
    private IEnumerator IOptionOfferGold()
    {
        // The old binding must be removed first because options can be clicked one after another.
        // Without this, a single act click would start every action previewed so far.
        owner.diplomacyCtrl.actButton.onClick.RemoveAllListeners();

        SoundController.Instance.PlaySound("Effect/UI/buttonL");

        yield return new WaitForSeconds(0.1f);

        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        Faction faction = Informations.Instance.GetFaction(owner.diplomacyCtrl.target);

        owner.diplomacyCtrl.detailText.text = LanguageCollect.Instance.GetMenuName(2010, LanguageCollect.Instance.GetMenuName(player.leaderTitle), LanguageCollect.Instance.GetMenuName(faction.name), player.GetOfferGold().ToString());

        owner.diplomacyCtrl.actButton.onClick.AddListener(() => StartCoroutine(IActOfferGold()));

        owner.diplomacyCtrl.actButton.GetComponent<RightUIButton>().Enable(true);
    }

    /// <summary>
    /// Carries out the gold offer. The panel slides out before any state changes, and diplomacyOver
    /// is set for the target. The result text is built by calling OfferGoldModifyRelation, and the
    /// number it returns is inserted into the event line. The resource bar is refreshed after the
    /// talk coroutine returns.
    /// </summary>
    private IEnumerator IActOfferGold()
    {
        // Removed immediately so a second click on actButton cannot start the action again.
        owner.diplomacyCtrl.actButton.onClick.RemoveAllListeners();

        SoundController.Instance.PlaySound("Effect/UI/buttonL");

        yield return new WaitForSeconds(0.1f);

        yield return StartCoroutine(UIOut());

        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        Faction faction = Informations.Instance.GetFaction(owner.diplomacyCtrl.target);

        int leader = faction.leader;

        player.diplomacyOver[faction.id] = true;

        string speakText1 = LanguageCollect.Instance.GetMenuName(2023, LanguageCollect.Instance.GetMenuName(player.leaderTitle));
        // OfferGoldModifyRelation is called while speakText2 is built, so it runs before any
        // dialogue is shown.
        string speakText2 = LanguageCollect.Instance.GetMenuName(2051, LanguageCollect.Instance.GetMenuName(faction.name), player.OfferGoldModifyRelation(faction.id).ToString());

        // TalkShort receives a callback that starts EventShort, and EventShort's own callback
        // restarts UIIn. Nearly every result dialogue returns control to the panel through this
        // nesting.
        yield return StartCoroutine(owner.dialogueCtrl.TalkShort(leader, speakText1, () =>
        {
            StartCoroutine(owner.dialogueCtrl.EventShort(speakText2, () => StartCoroutine(UIIn())));
        }));

        owner.upUICtrl.ShowResource();
    }

    /// <summary>
    /// Same preview as the gold offer, except that the amount comes from GetOfferSupply and
    /// actButton is bound to IActOfferSupply.
    /// </summary>
    private IEnumerator IOptionOfferSupply()
    {
        owner.diplomacyCtrl.actButton.onClick.RemoveAllListeners();

        SoundController.Instance.PlaySound("Effect/UI/buttonL");

        yield return new WaitForSeconds(0.1f);

        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        Faction faction = Informations.Instance.GetFaction(owner.diplomacyCtrl.target);

        owner.diplomacyCtrl.detailText.text = LanguageCollect.Instance.GetMenuName(2077, LanguageCollect.Instance.GetMenuName(player.leaderTitle), LanguageCollect.Instance.GetMenuName(faction.name), player.GetOfferSupply().ToString());

        owner.diplomacyCtrl.actButton.onClick.AddListener(() => StartCoroutine(IActOfferSupply()));

        owner.diplomacyCtrl.actButton.GetComponent<RightUIButton>().Enable(true);
    }

    /// <summary>
    /// Supply version of IActOfferGold. Here the relation text is built through
    /// OfferSupplyModifyRelation before diplomacyOver is set; the rest of the sequence is the same.
    /// </summary>
    private IEnumerator IActOfferSupply()
    {
        owner.diplomacyCtrl.actButton.onClick.RemoveAllListeners();

        SoundController.Instance.PlaySound("Effect/UI/buttonL");

        yield return new WaitForSeconds(0.1f);

        yield return StartCoroutine(UIOut());

        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        Faction faction = Informations.Instance.GetFaction(owner.diplomacyCtrl.target);

        int leader = faction.leader;

        string speakText1 = LanguageCollect.Instance.GetMenuName(2024, LanguageCollect.Instance.GetMenuName(player.leaderTitle));
        string speakText2 = LanguageCollect.Instance.GetMenuName(2051, LanguageCollect.Instance.GetMenuName(faction.name), player.OfferSupplyModifyRelation(faction.id).ToString());

        player.diplomacyOver[faction.id] = true;

        yield return StartCoroutine(owner.dialogueCtrl.TalkShort(leader, speakText1, () =>
        {
            StartCoroutine(owner.dialogueCtrl.EventShort(speakText2, () => StartCoroutine(UIIn())));
        }));

        owner.upUICtrl.ShowResource();
    }

    /// <summary>
    /// Preview for asking for gold. The localized sentence is followed by a hint chosen from
    /// CheckAskGold's result 0, 1 or 2. Any other value adds only the separator.
    /// </summary>
    private IEnumerator IOptionAskGold()
    {
        owner.diplomacyCtrl.actButton.onClick.RemoveAllListeners();

        SoundController.Instance.PlaySound("Effect/UI/buttonL");

        yield return new WaitForSeconds(0.1f);

        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        Faction faction = Informations.Instance.GetFaction(owner.diplomacyCtrl.target);

        string detailText = LanguageCollect.Instance.GetMenuName(2011, LanguageCollect.Instance.GetMenuName(player.leaderTitle), LanguageCollect.Instance.GetMenuName(faction.name));

        // For the CN and TC language codes, no space is added between the sentence and the
        // appended outcome text. All other languages get one.
        if ((Controller.languageSelect != "CN") && (Controller.languageSelect != "TC"))
        {
            detailText += " ";
        }

        // IActAskGold repeats this CheckAskGold call when the player acts, and each of the three
        // hints here corresponds to one of the three branches there.
        switch (player.CheckAskGold(faction.id))
        {
            case 0:
                detailText += LanguageCollect.Instance.GetMenuName(2913);
                break;
            case 1:
                detailText += LanguageCollect.Instance.GetMenuName(2914);
                break;
            case 2:
                detailText += LanguageCollect.Instance.GetMenuName(2915);
                break;
            default:
                break;
        }

        owner.diplomacyCtrl.detailText.text = detailText;

        owner.diplomacyCtrl.actButton.onClick.AddListener(() => StartCoroutine(IActAskGold()));

        owner.diplomacyCtrl.actButton.GetComponent<RightUIButton>().Enable(true);
    }

    /// <summary>
    /// Acts on the gold request. CheckAskGold is read once into checkValue, and then diplomacyOver
    /// is set. Result 0 builds its text through AskGoldModifyRelation and refreshes resources.
    /// Results 1 and 2 play refusals that differ only in the spoken line. Every branch returns to
    /// UIIn through the dialogue callbacks.
    /// </summary>
    private IEnumerator IActAskGold()
    {
        owner.diplomacyCtrl.actButton.onClick.RemoveAllListeners();

        SoundController.Instance.PlaySound("Effect/UI/buttonL");

        yield return new WaitForSeconds(0.1f);

        yield return StartCoroutine(UIOut());

        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        Faction faction = Informations.Instance.GetFaction(owner.diplomacyCtrl.target);

        int checkValue = player.CheckAskGold(faction.id);

        player.diplomacyOver[faction.id] = true;

        switch (checkValue)
        {
            case 0:
                {
                    string speakText1 = LanguageCollect.Instance.GetMenuName(2025, LanguageCollect.Instance.GetMenuName(player.leaderTitle));
                    // The shown relation value comes from AskGoldModifyRelation. The literal "10"
                    // is a separate text argument and is not computed here.
                    string speakText2 = LanguageCollect.Instance.GetMenuName(2052, LanguageCollect.Instance.GetMenuName(faction.name), player.AskGoldModifyRelation(faction.id).ToString(), LanguageCollect.Instance.GetMenuName(faction.name), "10");

                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(faction.leader, speakText1, () =>
                    {
                        StartCoroutine(owner.dialogueCtrl.EventShort(speakText2, () => StartCoroutine(UIIn())));
                    }));

                    owner.upUICtrl.ShowResource();
                }
                break;
            case 1:
                {
                    string speakText1 = LanguageCollect.Instance.GetMenuName(2042);
                    string speakText2 = LanguageCollect.Instance.GetMenuName(2066, LanguageCollect.Instance.GetMenuName(faction.name));

                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(faction.leader, speakText1, () =>
                    {
                        StartCoroutine(owner.dialogueCtrl.EventShort(speakText2, () => StartCoroutine(UIIn())));
                    }));
                }
                break;
            case 2:
                {
                    string speakText1 = LanguageCollect.Instance.GetMenuName(2043);
                    string speakText2 = LanguageCollect.Instance.GetMenuName(2066, LanguageCollect.Instance.GetMenuName(faction.name));

                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(faction.leader, speakText1, () =>
                    {
                        StartCoroutine(owner.dialogueCtrl.EventShort(speakText2, () => StartCoroutine(UIIn())));
                    }));
                }
                break;
            default:
                break;
        }

        // Runs after the switch, so the resource bar is refreshed after every result, refusals
        // included.
        owner.upUICtrl.ShowResource();
    }

    /// <summary>
    /// Supply version of IOptionAskGold using CheckAskSupply. For result 1 it adds a different hint
    /// than the gold version; results 0 and 2 use the same texts.
    /// </summary>
    private IEnumerator IOptionAskSupply()
    {
        owner.diplomacyCtrl.actButton.onClick.RemoveAllListeners();

        SoundController.Instance.PlaySound("Effect/UI/buttonL");

        yield return new WaitForSeconds(0.1f);

        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        Faction faction = Informations.Instance.GetFaction(owner.diplomacyCtrl.target);

        string detailText = LanguageCollect.Instance.GetMenuName(2012, LanguageCollect.Instance.GetMenuName(player.leaderTitle), LanguageCollect.Instance.GetMenuName(faction.name));

        if ((Controller.languageSelect != "CN") && (Controller.languageSelect != "TC"))
        {
            detailText += " ";
        }

        switch (player.CheckAskSupply(faction.id))
        {
            case 0:
                detailText += LanguageCollect.Instance.GetMenuName(2913);
                break;
            case 1:
                detailText += LanguageCollect.Instance.GetMenuName(2916);
                break;
            case 2:
                detailText += LanguageCollect.Instance.GetMenuName(2915);
                break;
            default:
                break;
        }

        owner.diplomacyCtrl.detailText.text = detailText;

        owner.diplomacyCtrl.actButton.onClick.AddListener(() => StartCoroutine(IActAskSupply()));

        owner.diplomacyCtrl.actButton.GetComponent<RightUIButton>().Enable(true);
    }

    /// <summary>
    /// Supply version of IActAskGold. For result 0, AskSupplModifyRelation supplies the value shown
    /// in the event line.
    /// </summary>
    private IEnumerator IActAskSupply()
    {
        owner.diplomacyCtrl.actButton.onClick.RemoveAllListeners();

        SoundController.Instance.PlaySound("Effect/UI/buttonL");

        yield return new WaitForSeconds(0.1f);

        yield return StartCoroutine(UIOut());

        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        Faction faction = Informations.Instance.GetFaction(owner.diplomacyCtrl.target);

        int checkValue = player.CheckAskSupply(faction.id);

        player.diplomacyOver[faction.id] = true;

        switch (checkValue)
        {
            case 0:
                {
                    string speakText1 = LanguageCollect.Instance.GetMenuName(2025, LanguageCollect.Instance.GetMenuName(player.leaderTitle));
                    string speakText2 = LanguageCollect.Instance.GetMenuName(2053, LanguageCollect.Instance.GetMenuName(faction.name), player.AskSupplModifyRelation(faction.id).ToString(), LanguageCollect.Instance.GetMenuName(faction.name), "10");

                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(faction.leader, speakText1, () =>
                    {
                        StartCoroutine(owner.dialogueCtrl.EventShort(speakText2, () => StartCoroutine(UIIn())));
                    }));

                    owner.upUICtrl.ShowResource();
                }
                break;
            case 1:
                {
                    string speakText1 = LanguageCollect.Instance.GetMenuName(2043);
                    string speakText2 = LanguageCollect.Instance.GetMenuName(2067, LanguageCollect.Instance.GetMenuName(faction.name));

                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(faction.leader, speakText1, () =>
                    {
                        StartCoroutine(owner.dialogueCtrl.EventShort(speakText2, () => StartCoroutine(UIIn())));
                    }));
                }
                break;
            case 2:
                {
                    string speakText1 = LanguageCollect.Instance.GetMenuName(2044);
                    string speakText2 = LanguageCollect.Instance.GetMenuName(2067, LanguageCollect.Instance.GetMenuName(faction.name));

                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(faction.leader, speakText1, () =>
                    {
                        StartCoroutine(owner.dialogueCtrl.EventShort(speakText2, () => StartCoroutine(UIIn())));
                    }));
                }
                break;
            default:
                break;
        }

        owner.upUICtrl.ShowResource();
    }

    /// <summary>
    /// Preview for independence from the suzerain. CheckIndependence returns a bool here, and it
    /// picks one of two hints.
    /// </summary>
    private IEnumerator IOptionIndependence()
    {
        owner.diplomacyCtrl.actButton.onClick.RemoveAllListeners();

        SoundController.Instance.PlaySound("Effect/UI/buttonL");

        yield return new WaitForSeconds(0.1f);

        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        Faction faction = Informations.Instance.GetFaction(owner.diplomacyCtrl.target);

        string detailText = LanguageCollect.Instance.GetMenuName(2013, LanguageCollect.Instance.GetMenuName(player.leaderTitle), LanguageCollect.Instance.GetMenuName(faction.name));

        if ((Controller.languageSelect != "CN") && (Controller.languageSelect != "TC"))
        {
            detailText += " ";
        }

        if (player.CheckIndependence())
        {
            detailText += LanguageCollect.Instance.GetMenuName(2917);
        }
        else
        {
            detailText += LanguageCollect.Instance.GetMenuName(2918);
        }

        owner.diplomacyCtrl.detailText.text = detailText;

        owner.diplomacyCtrl.actButton.onClick.AddListener(() => StartCoroutine(IActIndependence()));

        owner.diplomacyCtrl.actButton.GetComponent<RightUIButton>().Enable(true);
    }

    /// <summary>
    /// Carries out independence. A one-time scripted scene runs when historyEvents[3] is still
    /// false, the player's faction id is 4 and the target's id is 1. In every other case
    /// CheckIndependence decides between IndependencePeace and IndependenceWar, and the map is
    /// rebuilt before the result dialogue.
    /// </summary>
    private IEnumerator IActIndependence()
    {
        owner.diplomacyCtrl.actButton.onClick.RemoveAllListeners();

        SoundController.Instance.PlaySound("Effect/UI/buttonL");

        yield return new WaitForSeconds(0.1f);

        yield return StartCoroutine(UIOut());

        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        Faction faction = Informations.Instance.GetFaction(owner.diplomacyCtrl.target);

        player.diplomacyOver[faction.id] = true;

        // historyEvents[3] is set to true at the end of this branch, so the scene cannot run a
        // second time while the flag stays set.
        if (!Controller.historyEvents[3] && (Controller.playFaction == 4) && (faction.id == 1))
        {
            int playerLeader = player.leader;
            int playerCounsellor = player.GetCounsellor();
            int playerChiefStaff = player.GetChiefStaff();

            // The event panel starts at menuTransformUp, is activated, and is filled by
            // eventShow.Show with the player's leader, counsellor and chief of staff. It is then
            // anchored to menuTransformCenter over 0.2 seconds, and the 0.5 second wait covers
            // that slide before the first line.
            owner.dialogueCtrl.eventShowUI.anchoredPosition = owner.dialogueCtrl.menuTransformUp;
            owner.dialogueCtrl.eventShowUI.gameObject.SetActive(true);

            owner.dialogueCtrl.eventShow.Show(4, playerLeader, playerCounsellor, playerChiefStaff, 0);
            owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformCenter, 0.2f);

            yield return new WaitForSeconds(0.5f);

            // Each room talk is awaited, so lines play strictly in order. The speakers alternate
            // among the three characters fetched above, and an event line closes the scene.
            yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(playerLeader, LanguageCollect.Instance.GetMenuName(3245)));
            yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(playerChiefStaff, LanguageCollect.Instance.GetMenuName(3246)));
            yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(playerLeader, LanguageCollect.Instance.GetMenuName(3247)));
            yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(playerCounsellor, LanguageCollect.Instance.GetMenuName(3248)));
            yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(playerLeader, LanguageCollect.Instance.GetMenuName(3249)));
            yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(playerCounsellor, LanguageCollect.Instance.GetMenuName(3250)));
            yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(playerLeader, LanguageCollect.Instance.GetMenuName(3251)));
            yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3252)));

            // Slides the event panel back to menuTransformUp and deactivates it once the 0.2
            // seconds of animation have passed.
            owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformUp, 0.2f);
            yield return new WaitForSeconds(0.2f);

            owner.dialogueCtrl.eventShowUI.gameObject.SetActive(false);

            // The scripted outcome is a war declared on faction 1, not the IndependencePeace or
            // IndependenceWar calls of the general branch. Fleets of factions 1 and 4 go through
            // FactionFleetOut before planets and fleets are recreated.
            player.DeclareWar(1);

            owner.FactionFleetOut(1);
            owner.FactionFleetOut(4);

            owner.CreatePlanets();
            owner.CreateFleets();

            // The flag is set only after the state changes. Event collection 14 is granted only if
            // Controller.eventCollections[14] is still false.
            Controller.historyEvents[3] = true;

            if (!Controller.eventCollections[14])
            {
                RecordController.GainEventCollection(14);
            }

            // Started but not awaited, so this coroutine ends while the panel slides in.
            StartCoroutine(UIIn());
        }
        else
        {
            if (player.CheckIndependence())
            {
                string speakText1 = LanguageCollect.Instance.GetMenuName(2026, LanguageCollect.Instance.GetMenuName(player.leaderTitle), LanguageCollect.Instance.GetMenuName(player.name));
                string speakText2 = LanguageCollect.Instance.GetMenuName(2054, LanguageCollect.Instance.GetMenuName(faction.name), "20", "50");

                // The faction change is applied before the dialogue, so the rebuilt map and
                // resource bar already show the new state while the leader speaks.
                player.IndependencePeace();

                owner.FactionFleetOut(Controller.playFaction);
                owner.FactionFleetOut(faction.id);

                owner.CreatePlanets();
                owner.CreateFleets();

                owner.upUICtrl.ShowResource();

                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(faction.leader, speakText1, () =>
                {
                    StartCoroutine(owner.dialogueCtrl.EventShort(speakText2, () => StartCoroutine(UIIn())));
                }));
            }
            else
            {
                string speakText1 = LanguageCollect.Instance.GetMenuName(2027, LanguageCollect.Instance.GetMenuName(player.leaderTitle));
                string speakText2 = LanguageCollect.Instance.GetMenuName(2055, LanguageCollect.Instance.GetMenuName(faction.name), LanguageCollect.Instance.GetMenuName(faction.name), "50", "100");

                player.IndependenceWar();

                owner.FactionFleetOut(Controller.playFaction);
                owner.FactionFleetOut(faction.id);

                owner.CreatePlanets();
                owner.CreateFleets();

                owner.upUICtrl.ShowResource();

                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(faction.leader, speakText1, () =>
                {
                    StartCoroutine(owner.dialogueCtrl.EventShort(speakText2, () => StartCoroutine(UIIn())));
                }));
            }
        }
    }

    /// <summary>
    /// Preview for annexing a vassal. CheckAnnex results 0, 1 and 2 pick the hint, and any other
    /// value adds only the separator.
    /// </summary>
    private IEnumerator IOptionAnnex()
    {
        owner.diplomacyCtrl.actButton.onClick.RemoveAllListeners();

        SoundController.Instance.PlaySound("Effect/UI/buttonL");

        yield return new WaitForSeconds(0.1f);

        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        Faction faction = Informations.Instance.GetFaction(owner.diplomacyCtrl.target);

        string detailText = LanguageCollect.Instance.GetMenuName(2014, LanguageCollect.Instance.GetMenuName(player.leaderTitle), LanguageCollect.Instance.GetMenuName(faction.name));

        if ((Controller.languageSelect != "CN") && (Controller.languageSelect != "TC"))
        {
            detailText += " ";
        }

        switch (player.CheckAnnex(faction.id))
        {
            case 0:
                detailText += LanguageCollect.Instance.GetMenuName(2913);
                break;
            case 1:
                detailText += LanguageCollect.Instance.GetMenuName(2919);
                break;
            case 2:
                detailText += LanguageCollect.Instance.GetMenuName(2920);
                break;
            default:
                break;
        }

        owner.diplomacyCtrl.detailText.text = detailText;

        owner.diplomacyCtrl.actButton.onClick.AddListener(() => StartCoroutine(IActAnnex()));

        owner.diplomacyCtrl.actButton.GetComponent<RightUIButton>().Enable(true);
    }

    /// <summary>
    /// Carries out annexation. The names used in the texts are looked up once before the switch.
    /// Result 0 plays the talk and event lines in order and awaits IAnnexResult. It then sends the
    /// player's fleets through FactionFleetOut, recreates planets and fleets, and calls Show on the
    /// whole top UI. Results 1 and 2 lower relations by 10 and play a refusal.
    /// </summary>
    private IEnumerator IActAnnex()
    {
        owner.diplomacyCtrl.actButton.onClick.RemoveAllListeners();

        SoundController.Instance.PlaySound("Effect/UI/buttonL");

        yield return new WaitForSeconds(0.1f);

        yield return StartCoroutine(UIOut());

        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        Faction faction = Informations.Instance.GetFaction(owner.diplomacyCtrl.target);

        int checkValue = player.CheckAnnex(faction.id);

        string playerTitle = LanguageCollect.Instance.GetMenuName(player.leaderTitle);
        string factionName = LanguageCollect.Instance.GetMenuName(faction.name);
        string playerName = LanguageCollect.Instance.GetMenuName(player.name);

        player.diplomacyOver[faction.id] = true;

        switch (checkValue)
        {
            case 0:
                {
                    string speakText1 = LanguageCollect.Instance.GetMenuName(2028, playerTitle, factionName, playerName);
                    string speakText2 = LanguageCollect.Instance.GetMenuName(2061, factionName, "50");

                    // No callbacks are passed here. The talk and event are awaited directly, and
                    // IAnnexResult is what returns control to the panel.
                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(faction.leader, speakText1));
                    yield return StartCoroutine(owner.dialogueCtrl.EventShort(speakText2));

                    yield return StartCoroutine(IAnnexResult(faction.id));

                    owner.FactionFleetOut(Controller.playFaction);

                    owner.CreatePlanets();
                    owner.CreateFleets();

                    owner.upUICtrl.Show();
                }
                break;
            case 1:
                {
                    string speakText1 = LanguageCollect.Instance.GetMenuName(2029, playerTitle, playerName);
                    string speakText2 = LanguageCollect.Instance.GetMenuName(2068, factionName, factionName, "10");

                    // The -10 applied here matches the literal "10" passed to text 2068. Changing
                    // one means changing the other, and the same holds for case 2.
                    player.ModifyRelation(faction.id, -10);

                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(faction.leader, speakText1, () =>
                    {
                        StartCoroutine(owner.dialogueCtrl.EventShort(speakText2, () => StartCoroutine(UIIn())));
                    }));
                }
                break;
            case 2:
                {
                    string speakText1 = LanguageCollect.Instance.GetMenuName(2030, playerTitle, playerName);
                    string speakText2 = LanguageCollect.Instance.GetMenuName(2068, factionName, factionName, "10");

                    player.ModifyRelation(faction.id, -10);

                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(faction.leader, speakText1, () =>
                    {
                        StartCoroutine(owner.dialogueCtrl.EventShort(speakText2, () => StartCoroutine(UIIn())));
                    }));
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Waits for owner.IFactionFallResult with the player's id, the target's id and true, then
    /// starts UIIn without waiting for it. IActAnnex therefore continues its map rebuild while the
    /// panel slides in.
    /// </summary>
    private IEnumerator IAnnexResult(int factionId)
    {
        yield return StartCoroutine(owner.IFactionFallResult(Controller.playFaction, factionId, true));

        StartCoroutine(UIIn());
    }

    /// <summary>
    /// Preview for releasing a vassal. No check runs, so the text has no outcome hint and the act
    /// always takes effect.
    /// </summary>
    private IEnumerator IOptionRelease()
    {
        owner.diplomacyCtrl.actButton.onClick.RemoveAllListeners();

        SoundController.Instance.PlaySound("Effect/UI/buttonL");

        yield return new WaitForSeconds(0.1f);

        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        Faction faction = Informations.Instance.GetFaction(owner.diplomacyCtrl.target);

        owner.diplomacyCtrl.detailText.text = LanguageCollect.Instance.GetMenuName(2015, LanguageCollect.Instance.GetMenuName(player.leaderTitle), LanguageCollect.Instance.GetMenuName(faction.name));

        owner.diplomacyCtrl.actButton.onClick.AddListener(() => StartCoroutine(IActRelease()));

        owner.diplomacyCtrl.actButton.GetComponent<RightUIButton>().Enable(true);
    }

    /// <summary>
    /// Releases the vassal unconditionally. Release is applied, both factions' fleets go through
    /// FactionFleetOut, planets and fleets are recreated and resources refreshed, and only then are
    /// diplomacyOver set and the dialogue started.
    /// </summary>
    private IEnumerator IActRelease()
    {
        owner.diplomacyCtrl.actButton.onClick.RemoveAllListeners();

        SoundController.Instance.PlaySound("Effect/UI/buttonL");

        yield return new WaitForSeconds(0.1f);

        yield return StartCoroutine(UIOut());

        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        Faction faction = Informations.Instance.GetFaction(owner.diplomacyCtrl.target);

        string speakText1 = LanguageCollect.Instance.GetMenuName(2031, LanguageCollect.Instance.GetMenuName(player.leaderTitle), LanguageCollect.Instance.GetMenuName(player.name));
        string speakText2 = LanguageCollect.Instance.GetMenuName(2056, LanguageCollect.Instance.GetMenuName(faction.name), LanguageCollect.Instance.GetMenuName(faction.name), "50", "10");

        player.Release(faction.id);

        owner.FactionFleetOut(Controller.playFaction);
        owner.FactionFleetOut(faction.id);

        owner.CreatePlanets();
        owner.CreateFleets();

        owner.upUICtrl.ShowResource();

        player.diplomacyOver[faction.id] = true;

        yield return StartCoroutine(owner.dialogueCtrl.TalkShort(faction.leader, speakText1, () =>
        {
            StartCoroutine(owner.dialogueCtrl.EventShort(speakText2, () => StartCoroutine(UIIn())));
        }));
    }

    /// <summary>
    /// Preview for demanding submission, used by the ally and neutral branches. CheckAskSubmitPeace
    /// results 0 to 2 pick the hint.
    /// </summary>
    private IEnumerator IOptionAskSubmitPeace()
    {
        owner.diplomacyCtrl.actButton.onClick.RemoveAllListeners();

        SoundController.Instance.PlaySound("Effect/UI/buttonL");

        yield return new WaitForSeconds(0.1f);

        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        Faction faction = Informations.Instance.GetFaction(owner.diplomacyCtrl.target);

        string detailText = LanguageCollect.Instance.GetMenuName(2016, LanguageCollect.Instance.GetMenuName(player.leaderTitle), LanguageCollect.Instance.GetMenuName(faction.name));

        if ((Controller.languageSelect != "CN") && (Controller.languageSelect != "TC"))
        {
            detailText += " ";
        }

        switch (player.CheckAskSubmitPeace(faction.id))
        {
            case 0:
                detailText += LanguageCollect.Instance.GetMenuName(2913);
                break;
            case 1:
                detailText += LanguageCollect.Instance.GetMenuName(2919);
                break;
            case 2:
                detailText += LanguageCollect.Instance.GetMenuName(2920);
                break;
            default:
                break;
        }

        owner.diplomacyCtrl.detailText.text = detailText;

        owner.diplomacyCtrl.actButton.onClick.AddListener(() => StartCoroutine(IActAskSubmitPeace()));

        owner.diplomacyCtrl.actButton.GetComponent<RightUIButton>().Enable(true);
    }

    /// <summary>
    /// Result 0 applies AskSubmitPeace, recreates planets and fleets, and refreshes resources
    /// before the dialogue. Results 1 and 2 lower relations by 10, matching the literal "10" in
    /// text 2070; only their spoken lines differ.
    /// </summary>
    private IEnumerator IActAskSubmitPeace()
    {
        owner.diplomacyCtrl.actButton.onClick.RemoveAllListeners();

        SoundController.Instance.PlaySound("Effect/UI/buttonL");

        yield return new WaitForSeconds(0.1f);

        yield return StartCoroutine(UIOut());

        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        Faction faction = Informations.Instance.GetFaction(owner.diplomacyCtrl.target);

        int checkValue = player.CheckAskSubmitPeace(faction.id);

        player.diplomacyOver[faction.id] = true;

        switch (checkValue)
        {
            case 0:
                {
                    string speakText1 = LanguageCollect.Instance.GetMenuName(2032, LanguageCollect.Instance.GetMenuName(player.leaderTitle), LanguageCollect.Instance.GetMenuName(faction.name));
                    string speakText2 = LanguageCollect.Instance.GetMenuName(2057, LanguageCollect.Instance.GetMenuName(faction.name), LanguageCollect.Instance.GetMenuName(faction.name), "50", "20");

                    player.AskSubmitPeace(faction.id);

                    owner.CreatePlanets();
                    owner.CreateFleets();

                    owner.upUICtrl.ShowResource();

                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(faction.leader, speakText1, () =>
                    {
                        StartCoroutine(owner.dialogueCtrl.EventShort(speakText2, () => StartCoroutine(UIIn())));
                    }));
                }
                break;
            case 1:
                {
                    string speakText1 = LanguageCollect.Instance.GetMenuName(2033, LanguageCollect.Instance.GetMenuName(player.leaderTitle));
                    string speakText2 = LanguageCollect.Instance.GetMenuName(2070, LanguageCollect.Instance.GetMenuName(faction.name), LanguageCollect.Instance.GetMenuName(faction.name), "10");

                    player.ModifyRelation(faction.id, -10);

                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(faction.leader, speakText1, () =>
                    {
                        StartCoroutine(owner.dialogueCtrl.EventShort(speakText2, () => StartCoroutine(UIIn())));
                    }));
                }
                break;
            case 2:
                {
                    string speakText1 = LanguageCollect.Instance.GetMenuName(2034, LanguageCollect.Instance.GetMenuName(player.leaderTitle));
                    string speakText2 = LanguageCollect.Instance.GetMenuName(2070, LanguageCollect.Instance.GetMenuName(faction.name), LanguageCollect.Instance.GetMenuName(faction.name), "10");

                    player.ModifyRelation(faction.id, -10);

                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(faction.leader, speakText1, () =>
                    {
                        StartCoroutine(owner.dialogueCtrl.EventShort(speakText2, () => StartCoroutine(UIIn())));
                    }));
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Enemy version of the submission preview. It shares text 2016 with the peace version; the
    /// check differs, and so does the hint for result 2.
    /// </summary>
    private IEnumerator IOptionAskSubmitWar()
    {
        owner.diplomacyCtrl.actButton.onClick.RemoveAllListeners();

        SoundController.Instance.PlaySound("Effect/UI/buttonL");

        yield return new WaitForSeconds(0.1f);

        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        Faction faction = Informations.Instance.GetFaction(owner.diplomacyCtrl.target);

        string detailText = LanguageCollect.Instance.GetMenuName(2016, LanguageCollect.Instance.GetMenuName(player.leaderTitle), LanguageCollect.Instance.GetMenuName(faction.name));

        if ((Controller.languageSelect != "CN") && (Controller.languageSelect != "TC"))
        {
            detailText += " ";
        }

        switch (player.CheckAskSubmitWar(faction.id))
        {
            case 0:
                detailText += LanguageCollect.Instance.GetMenuName(2913);
                break;
            case 1:
                detailText += LanguageCollect.Instance.GetMenuName(2919);
                break;
            case 2:
                detailText += LanguageCollect.Instance.GetMenuName(2921);
                break;
            default:
                break;
        }

        owner.diplomacyCtrl.detailText.text = detailText;

        owner.diplomacyCtrl.actButton.onClick.AddListener(() => StartCoroutine(IActAskSubmitWar()));

        owner.diplomacyCtrl.actButton.GetComponent<RightUIButton>().Enable(true);
    }

    /// <summary>
    /// Result 0 applies AskSubmitWar and sends only the target's fleets through FactionFleetOut
    /// before the map is rebuilt; this coroutine does not refresh resources. Results 1 and 2 behave
    /// the same way, lowering relations by 10.
    /// </summary>
    private IEnumerator IActAskSubmitWar()
    {
        owner.diplomacyCtrl.actButton.onClick.RemoveAllListeners();

        SoundController.Instance.PlaySound("Effect/UI/buttonL");

        yield return new WaitForSeconds(0.1f);

        yield return StartCoroutine(UIOut());

        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        Faction faction = Informations.Instance.GetFaction(owner.diplomacyCtrl.target);

        int checkValue = player.CheckAskSubmitWar(faction.id);

        player.diplomacyOver[faction.id] = true;

        switch (checkValue)
        {
            case 0:
                {
                    string speakText1 = LanguageCollect.Instance.GetMenuName(2035, LanguageCollect.Instance.GetMenuName(faction.name));
                    string speakText2 = LanguageCollect.Instance.GetMenuName(2069, LanguageCollect.Instance.GetMenuName(faction.name));

                    player.AskSubmitWar(faction.id);

                    owner.FactionFleetOut(faction.id);

                    owner.CreatePlanets();
                    owner.CreateFleets();

                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(faction.leader, speakText1, () =>
                    {
                        StartCoroutine(owner.dialogueCtrl.EventShort(speakText2, () => StartCoroutine(UIIn())));
                    }));
                }
                break;
            case 1:
                {
                    string speakText1 = LanguageCollect.Instance.GetMenuName(2047, LanguageCollect.Instance.GetMenuName(player.name));
                    string speakText2 = LanguageCollect.Instance.GetMenuName(2070, LanguageCollect.Instance.GetMenuName(faction.name), LanguageCollect.Instance.GetMenuName(faction.name), "10");

                    player.ModifyRelation(faction.id, -10);

                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(faction.leader, speakText1, () =>
                    {
                        StartCoroutine(owner.dialogueCtrl.EventShort(speakText2, () => StartCoroutine(UIIn())));
                    }));
                }
                break;
            case 2:
                {
                    string speakText1 = LanguageCollect.Instance.GetMenuName(2047, LanguageCollect.Instance.GetMenuName(player.name));
                    string speakText2 = LanguageCollect.Instance.GetMenuName(2070, LanguageCollect.Instance.GetMenuName(faction.name), LanguageCollect.Instance.GetMenuName(faction.name), "10");

                    player.ModifyRelation(faction.id, -10);

                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(faction.leader, speakText1, () =>
                    {
                        StartCoroutine(owner.dialogueCtrl.EventShort(speakText2, () => StartCoroutine(UIIn())));
                    }));
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Preview for submitting to the target while at peace. CheckBowDown returns a bool that picks
    /// one of two hints.
    /// </summary>
    private IEnumerator IOptionBowDownPeace()
    {
        owner.diplomacyCtrl.actButton.onClick.RemoveAllListeners();

        SoundController.Instance.PlaySound("Effect/UI/buttonL");

        yield return new WaitForSeconds(0.1f);

        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        Faction faction = Informations.Instance.GetFaction(owner.diplomacyCtrl.target);

        string detailText = LanguageCollect.Instance.GetMenuName(2017, LanguageCollect.Instance.GetMenuName(player.leaderTitle), LanguageCollect.Instance.GetMenuName(faction.name));

        if ((Controller.languageSelect != "CN") && (Controller.languageSelect != "TC"))
        {
            detailText += " ";
        }

        if (player.CheckBowDown(faction.id))
        {
            detailText += LanguageCollect.Instance.GetMenuName(2922);
        }
        else
        {
            detailText += LanguageCollect.Instance.GetMenuName(2921);
        }

        owner.diplomacyCtrl.detailText.text = detailText;

        owner.diplomacyCtrl.actButton.onClick.AddListener(() => StartCoroutine(IActBowDownPeace()));

        owner.diplomacyCtrl.actButton.GetComponent<RightUIButton>().Enable(true);
    }

    /// <summary>
    /// CheckBowDown is read once into vaild before diplomacyOver is set. When it is true, BowDown
    /// is applied, both factions' fleets go through FactionFleetOut, and the map and resources are
    /// refreshed before the dialogue. When it is false, only the refusal dialogue plays, and
    /// diplomacyOver is the only state that changes.
    /// </summary>
    private IEnumerator IActBowDownPeace()
    {
        owner.diplomacyCtrl.actButton.onClick.RemoveAllListeners();

        SoundController.Instance.PlaySound("Effect/UI/buttonL");

        yield return new WaitForSeconds(0.1f);

        yield return StartCoroutine(UIOut());

        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        Faction faction = Informations.Instance.GetFaction(owner.diplomacyCtrl.target);

        bool vaild = player.CheckBowDown(faction.id);

        player.diplomacyOver[faction.id] = true;

        if (vaild)
        {
            string speakText1 = LanguageCollect.Instance.GetMenuName(2036, LanguageCollect.Instance.GetMenuName(player.leaderTitle), LanguageCollect.Instance.GetMenuName(player.name));
            string speakText2 = LanguageCollect.Instance.GetMenuName(2064, LanguageCollect.Instance.GetMenuName(faction.name), "50");

            player.BowDown(faction.id);

            owner.FactionFleetOut(Controller.playFaction);
            owner.FactionFleetOut(faction.id);

            owner.CreatePlanets();
            owner.CreateFleets();

            owner.upUICtrl.ShowResource();

            yield return StartCoroutine(owner.dialogueCtrl.TalkShort(faction.leader, speakText1, () =>
            {
                StartCoroutine(owner.dialogueCtrl.EventShort(speakText2, () => StartCoroutine(UIIn())));
            }));
        }
        else
        {
            string speakText1 = LanguageCollect.Instance.GetMenuName(2038, LanguageCollect.Instance.GetMenuName(faction.name), LanguageCollect.Instance.GetMenuName(player.name), LanguageCollect.Instance.GetMenuName(player.leaderTitle));
            string speakText2 = LanguageCollect.Instance.GetMenuName(2076, LanguageCollect.Instance.GetMenuName(faction.name));

            yield return StartCoroutine(owner.dialogueCtrl.TalkShort(faction.leader, speakText1, () =>
            {
                StartCoroutine(owner.dialogueCtrl.EventShort(speakText2, () => StartCoroutine(UIIn())));
            }));
        }
    }

    /// <summary>
    /// Enemy-branch twin of IOptionBowDownPeace with the same texts and the same check. Only the
    /// bound act coroutine differs.
    /// </summary>
    private IEnumerator IOptionBowDownWar()
    {
        owner.diplomacyCtrl.actButton.onClick.RemoveAllListeners();

        SoundController.Instance.PlaySound("Effect/UI/buttonL");

        yield return new WaitForSeconds(0.1f);

        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        Faction faction = Informations.Instance.GetFaction(owner.diplomacyCtrl.target);

        string detailText = LanguageCollect.Instance.GetMenuName(2017, LanguageCollect.Instance.GetMenuName(player.leaderTitle), LanguageCollect.Instance.GetMenuName(faction.name));

        if ((Controller.languageSelect != "CN") && (Controller.languageSelect != "TC"))
        {
            detailText += " ";
        }

        if (player.CheckBowDown(faction.id))
        {
            detailText += LanguageCollect.Instance.GetMenuName(2922);
        }
        else
        {
            detailText += LanguageCollect.Instance.GetMenuName(2921);
        }

        owner.diplomacyCtrl.detailText.text = detailText;

        owner.diplomacyCtrl.actButton.onClick.AddListener(() => StartCoroutine(IActBowDownWar()));

        owner.diplomacyCtrl.actButton.GetComponent<RightUIButton>().Enable(true);
    }

    /// <summary>
    /// Same flow as IActBowDownPeace; only the acceptance texts differ.
    /// </summary>
    private IEnumerator IActBowDownWar()
    {
        owner.diplomacyCtrl.actButton.onClick.RemoveAllListeners();

        SoundController.Instance.PlaySound("Effect/UI/buttonL");

        yield return new WaitForSeconds(0.1f);

        yield return StartCoroutine(UIOut());

        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        Faction faction = Informations.Instance.GetFaction(owner.diplomacyCtrl.target);

        bool vaild = player.CheckBowDown(faction.id);

        player.diplomacyOver[faction.id] = true;

        if (vaild)
        {
            string speakText1 = LanguageCollect.Instance.GetMenuName(2037, LanguageCollect.Instance.GetMenuName(player.name));
            string speakText2 = LanguageCollect.Instance.GetMenuName(2065, LanguageCollect.Instance.GetMenuName(faction.name), "50");

            player.BowDown(faction.id);

            owner.FactionFleetOut(Controller.playFaction);
            owner.FactionFleetOut(faction.id);

            owner.CreatePlanets();
            owner.CreateFleets();

            owner.upUICtrl.ShowResource();

            yield return StartCoroutine(owner.dialogueCtrl.TalkShort(faction.leader, speakText1, () =>
            {
                StartCoroutine(owner.dialogueCtrl.EventShort(speakText2, () => StartCoroutine(UIIn())));
            }));
        }
        else
        {
            string speakText1 = LanguageCollect.Instance.GetMenuName(2038, LanguageCollect.Instance.GetMenuName(faction.name), LanguageCollect.Instance.GetMenuName(player.name), LanguageCollect.Instance.GetMenuName(player.leaderTitle));
            string speakText2 = LanguageCollect.Instance.GetMenuName(2076, LanguageCollect.Instance.GetMenuName(faction.name));

            yield return StartCoroutine(owner.dialogueCtrl.TalkShort(faction.leader, speakText1, () =>
            {
                StartCoroutine(owner.dialogueCtrl.EventShort(speakText2, () => StartCoroutine(UIIn())));
            }));
        }
    }

    /// <summary>
    /// Preview for leaving an alliance. No check runs because the act always takes effect.
    /// </summary>
    private IEnumerator IOptionBreakUp()
    {
        owner.diplomacyCtrl.actButton.onClick.RemoveAllListeners();

        SoundController.Instance.PlaySound("Effect/UI/buttonL");

        yield return new WaitForSeconds(0.1f);

        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        Faction faction = Informations.Instance.GetFaction(owner.diplomacyCtrl.target);

        owner.diplomacyCtrl.detailText.text = LanguageCollect.Instance.GetMenuName(2018, LanguageCollect.Instance.GetMenuName(player.leaderTitle), LanguageCollect.Instance.GetMenuName(faction.name));

        owner.diplomacyCtrl.actButton.onClick.AddListener(() => StartCoroutine(IActBreakUp()));

        owner.diplomacyCtrl.actButton.GetComponent<RightUIButton>().Enable(true);
    }

    /// <summary>
    /// Applies BreakUp before the dialogue and rebuilds the map for both factions. The literals
    /// "30" and "10" in text 2058 are only shown; nothing here applies them.
    /// </summary>
    private IEnumerator IActBreakUp()
    {
        owner.diplomacyCtrl.actButton.onClick.RemoveAllListeners();

        SoundController.Instance.PlaySound("Effect/UI/buttonL");

        yield return new WaitForSeconds(0.1f);

        yield return StartCoroutine(UIOut());

        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        Faction faction = Informations.Instance.GetFaction(owner.diplomacyCtrl.target);

        string speakText1 = LanguageCollect.Instance.GetMenuName(2040, LanguageCollect.Instance.GetMenuName(player.leaderTitle));
        string speakText2 = LanguageCollect.Instance.GetMenuName(2058, LanguageCollect.Instance.GetMenuName(faction.name), LanguageCollect.Instance.GetMenuName(faction.name), "30", "10");

        player.BreakUp(faction.id);

        owner.FactionFleetOut(Controller.playFaction);
        owner.FactionFleetOut(faction.id);

        owner.CreatePlanets();
        owner.CreateFleets();

        owner.upUICtrl.ShowResource();

        player.diplomacyOver[faction.id] = true;

        yield return StartCoroutine(owner.dialogueCtrl.TalkShort(faction.leader, speakText1, () =>
        {
            StartCoroutine(owner.dialogueCtrl.EventShort(speakText2, () => StartCoroutine(UIIn())));
        }));
    }

    /// <summary>
    /// Preview for a peace request to an enemy. CheckMakePeace has seven handled results: 0; 1, 2
    /// and 3, which share one hint; and 4, 5 and 6, each with its own hint.
    /// </summary>
    private IEnumerator IOptionMakePeace()
    {
        owner.diplomacyCtrl.actButton.onClick.RemoveAllListeners();

        SoundController.Instance.PlaySound("Effect/UI/buttonL");

        yield return new WaitForSeconds(0.1f);

        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        Faction faction = Informations.Instance.GetFaction(owner.diplomacyCtrl.target);

        string detailText = LanguageCollect.Instance.GetMenuName(2019, LanguageCollect.Instance.GetMenuName(player.leaderTitle), LanguageCollect.Instance.GetMenuName(faction.name));

        if ((Controller.languageSelect != "CN") && (Controller.languageSelect != "TC"))
        {
            detailText += " ";
        }

        switch (player.CheckMakePeace(faction.id))
        {
            case 0:
                detailText += LanguageCollect.Instance.GetMenuName(2913);
                break;
            case 1:
            case 2:
            case 3:
                detailText += LanguageCollect.Instance.GetMenuName(2923);
                break;
            case 4:
                detailText += LanguageCollect.Instance.GetMenuName(2925);
                break;
            case 5:
                detailText += LanguageCollect.Instance.GetMenuName(2921);
                break;
            case 6:
                detailText += LanguageCollect.Instance.GetMenuName(2924);
                break;
            default:
                break;
        }

        owner.diplomacyCtrl.detailText.text = detailText;

        owner.diplomacyCtrl.actButton.onClick.AddListener(() => StartCoroutine(IActMakePeace()));

        owner.diplomacyCtrl.actButton.GetComponent<RightUIButton>().Enable(true);
    }

    /// <summary>
    /// Acts on the peace request. Result 0 makes peace with no price. Results 1, 2 and 3 open a
    /// two-button talk naming a price in gold, supply or a planet, and the outcome depends on
    /// whether IMakePeaceAccept or IMakePeaceRefuse runs. Results 4, 5 and 6 are refusals that
    /// differ only in the spoken line.
    /// </summary>
    private IEnumerator IActMakePeace()
    {
        owner.diplomacyCtrl.actButton.onClick.RemoveAllListeners();

        SoundController.Instance.PlaySound("Effect/UI/buttonL");

        yield return new WaitForSeconds(0.1f);

        yield return StartCoroutine(UIOut());

        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        Faction faction = Informations.Instance.GetFaction(owner.diplomacyCtrl.target);

        player.diplomacyOver[faction.id] = true;

        int checkValue = player.CheckMakePeace(faction.id);

        switch (checkValue)
        {
            case 0:
                {
                    string speakText1 = LanguageCollect.Instance.GetMenuName(2045);
                    string speakText2 = LanguageCollect.Instance.GetMenuName(2071, LanguageCollect.Instance.GetMenuName(faction.name));

                    // Type 0 is the free case. IMakePeaceAccept passes 1, 2 or 3 for the paid
                    // cases.
                    player.MakePeace(faction.id, 0);

                    owner.CreatePlanets();
                    owner.CreateFleets();

                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(faction.leader, speakText1, () =>
                    {
                        StartCoroutine(owner.dialogueCtrl.EventShort(speakText2, () => StartCoroutine(UIIn())));
                    }));
                }
                break;
            case 1:
                {
                    // The price is half the player's gold, kept between 3000 and 10000. For 4000
                    // gold half is 2000, raised to 3000; 12000 gives 6000; 30000 gives 15000,
                    // capped at 10000. The cast truncates, so 7001 gives 3500.
                    int goldCount = Mathf.Clamp((int)(player.gold * 0.5f), 3000, 10000);
                    string speakText2 = LanguageCollect.Instance.GetMenuName(2898, LanguageCollect.Instance.GetMenuName(player.name), goldCount.ToString());

                    // TalkTwoButton is awaited before ok and cancel are bound, and then this
                    // coroutine ends. The next step comes only from the two button handlers.
                    yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(faction.leader, speakText2, 1829, 1830));

                    // The lambda captures the computed amount and passes it as count, so the price
                    // applied on accept is the one computed here, before the dialogue opened.
                    owner.dialogueCtrl.okButton.onClick.AddListener(() => StartCoroutine(IMakePeaceAccept(1, goldCount)));
                    owner.dialogueCtrl.cancelButton.onClick.AddListener(() => StartCoroutine(IMakePeaceRefuse()));
                }
                break;
            case 2:
                {
                    // The same clamp applies to supply: 5000 supply halves to 2500, which is
                    // raised to 3000.
                    int supplyCount = Mathf.Clamp((int)(player.supply * 0.5f), 3000, 10000);
                    string speakText2 = LanguageCollect.Instance.GetMenuName(2899, LanguageCollect.Instance.GetMenuName(player.name), supplyCount.ToString());

                    yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(faction.leader, speakText2, 1829, 1830));

                    owner.dialogueCtrl.okButton.onClick.AddListener(() => StartCoroutine(IMakePeaceAccept(2, supplyCount)));
                    owner.dialogueCtrl.cancelButton.onClick.AddListener(() => StartCoroutine(IMakePeaceRefuse()));
                }
                break;
            case 3:
                {
                    // The planet id from GetNearestTargetPlanet is passed as count, and
                    // IMakePeaceAccept reads it back as a planet id for type 3.
                    int planetId = faction.GetNearestTargetPlanet(Controller.playFaction);

                    string planetName = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetPlanet(planetId).name);

                    string speakText2 = LanguageCollect.Instance.GetMenuName(2900, LanguageCollect.Instance.GetMenuName(player.name), planetName);

                    yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(faction.leader, speakText2, 1829, 1830));

                    owner.dialogueCtrl.okButton.onClick.AddListener(() => StartCoroutine(IMakePeaceAccept(3, planetId)));
                    owner.dialogueCtrl.cancelButton.onClick.AddListener(() => StartCoroutine(IMakePeaceRefuse()));
                }
                break;
            case 4:
                {
                    string speakText1 = LanguageCollect.Instance.GetMenuName(2901, LanguageCollect.Instance.GetMenuName(player.leaderTitle));
                    string speakText2 = LanguageCollect.Instance.GetMenuName(2075, LanguageCollect.Instance.GetMenuName(faction.name));

                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(faction.leader, speakText1, () =>
                    {
                        StartCoroutine(owner.dialogueCtrl.EventShort(speakText2, () => StartCoroutine(UIIn())));
                    }));
                }
                break;
            case 5:
                {
                    string speakText1 = LanguageCollect.Instance.GetMenuName(2927);
                    string speakText2 = LanguageCollect.Instance.GetMenuName(2075, LanguageCollect.Instance.GetMenuName(faction.name));

                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(faction.leader, speakText1, () =>
                    {
                        StartCoroutine(owner.dialogueCtrl.EventShort(speakText2, () => StartCoroutine(UIIn())));
                    }));
                }
                break;
            case 6:
                {
                    string speakText1 = LanguageCollect.Instance.GetMenuName(2046);
                    string speakText2 = LanguageCollect.Instance.GetMenuName(2075, LanguageCollect.Instance.GetMenuName(faction.name));

                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(faction.leader, speakText1, () =>
                    {
                        StartCoroutine(owner.dialogueCtrl.EventShort(speakText2, () => StartCoroutine(UIIn())));
                    }));
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Clears both dialogue buttons so neither can fire again, then waits for the dialogue to move
    /// out. It applies MakePeace with the chosen type, rebuilds fleets and map for both factions
    /// and refreshes resources. Finally it shows an event line built from type and count, which
    /// restarts UIIn.
    /// </summary>
    private IEnumerator IMakePeaceAccept(int type, int count)
    {
        owner.dialogueCtrl.okButton.onClick.RemoveAllListeners();
        owner.dialogueCtrl.cancelButton.onClick.RemoveAllListeners();

        SoundController.Instance.PlaySound("Effect/UI/buttonL");

        yield return new WaitForSeconds(0.1f);

        yield return StartCoroutine(owner.dialogueCtrl.MoveOut(false));

        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        Faction faction = Informations.Instance.GetFaction(owner.diplomacyCtrl.target);

        player.MakePeace(faction.id, type);

        owner.FactionFleetOut(Controller.playFaction);
        owner.FactionFleetOut(faction.id);

        owner.CreatePlanets();
        owner.CreateFleets();

        owner.upUICtrl.ShowResource();

        string speakText1 = "";

        // count holds gold for type 1, supply for type 2 and a planet id for type 3. Any other
        // type leaves speakText1 empty.
        switch (type)
        {
            case 1:
                speakText1 = LanguageCollect.Instance.GetMenuName(2902, count.ToString(), LanguageCollect.Instance.GetMenuName(faction.name));
                break;
            case 2:
                speakText1 = LanguageCollect.Instance.GetMenuName(2903, count.ToString(), LanguageCollect.Instance.GetMenuName(faction.name));
                break;
            case 3:
                string planetName = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetPlanet(count).name);
                speakText1 = LanguageCollect.Instance.GetMenuName(2904, planetName, LanguageCollect.Instance.GetMenuName(faction.name));
                break;
            default:
                break;
        }

        yield return StartCoroutine(owner.dialogueCtrl.EventShort(speakText1, () => StartCoroutine(UIIn())));
    }

    /// <summary>
    /// The player declined the price. No faction state changes apart from the diplomacyOver flag
    /// already set by IActMakePeace, and a single event line returns to the panel.
    /// </summary>
    private IEnumerator IMakePeaceRefuse()
    {
        owner.dialogueCtrl.okButton.onClick.RemoveAllListeners();
        owner.dialogueCtrl.cancelButton.onClick.RemoveAllListeners();

        SoundController.Instance.PlaySound("Effect/UI/buttonL");

        yield return new WaitForSeconds(0.1f);

        yield return StartCoroutine(owner.dialogueCtrl.MoveOut(false));

        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        Faction faction = Informations.Instance.GetFaction(owner.diplomacyCtrl.target);

        string speakText1 = LanguageCollect.Instance.GetMenuName(2073, LanguageCollect.Instance.GetMenuName(faction.name));

        yield return StartCoroutine(owner.dialogueCtrl.EventShort(speakText1, () => StartCoroutine(UIIn())));
    }

    /// <summary>
    /// Preview for proposing an alliance. CheckAlliance results 0 to 2 pick the hint.
    /// </summary>
    private IEnumerator IOptionAlliance()
    {
        owner.diplomacyCtrl.actButton.onClick.RemoveAllListeners();

        SoundController.Instance.PlaySound("Effect/UI/buttonL");

        yield return new WaitForSeconds(0.1f);

        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        Faction faction = Informations.Instance.GetFaction(owner.diplomacyCtrl.target);

        string detailText = LanguageCollect.Instance.GetMenuName(2020, LanguageCollect.Instance.GetMenuName(player.leaderTitle), LanguageCollect.Instance.GetMenuName(faction.name));

        if ((Controller.languageSelect != "CN") && (Controller.languageSelect != "TC"))
        {
            detailText += " ";
        }

        switch (player.CheckAlliance(faction.id))
        {
            case 0:
                detailText += LanguageCollect.Instance.GetMenuName(2913);
                break;
            case 1:
                detailText += LanguageCollect.Instance.GetMenuName(2926);
                break;
            case 2:
                detailText += LanguageCollect.Instance.GetMenuName(2920);
                break;
            default:
                break;
        }

        owner.diplomacyCtrl.detailText.text = detailText;

        owner.diplomacyCtrl.actButton.onClick.AddListener(() => StartCoroutine(IActAlliancee()));

        owner.diplomacyCtrl.actButton.GetComponent<RightUIButton>().Enable(true);
    }

    /// <summary>
    /// Only result 0 changes state: it calls Alliance and recreates planets and fleets. Results 1
    /// and 2 play refusals and lower no relations. Like IActAskPlanet, this plays buttonH instead
    /// of buttonL.
    /// </summary>
    private IEnumerator IActAlliancee()
    {
        owner.diplomacyCtrl.actButton.onClick.RemoveAllListeners();

        SoundController.Instance.PlaySound("Effect/UI/buttonH");

        yield return new WaitForSeconds(0.1f);

        yield return StartCoroutine(UIOut());

        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        Faction faction = Informations.Instance.GetFaction(owner.diplomacyCtrl.target);

        player.diplomacyOver[faction.id] = true;

        int checkValue = player.CheckAlliance(faction.id);

        switch (checkValue)
        {
            case 0:
                {
                    string speakText1 = LanguageCollect.Instance.GetMenuName(2048, LanguageCollect.Instance.GetMenuName(player.name));
                    string speakText2 = LanguageCollect.Instance.GetMenuName(2059, LanguageCollect.Instance.GetMenuName(faction.name), LanguageCollect.Instance.GetMenuName(faction.name), "10");

                    player.Alliance(faction.id);

                    owner.CreatePlanets();
                    owner.CreateFleets();

                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(faction.leader, speakText1, () =>
                    {
                        StartCoroutine(owner.dialogueCtrl.EventShort(speakText2, () => StartCoroutine(UIIn())));
                    }));
                }
                break;
            case 1:
                {
                    string speakText1 = LanguageCollect.Instance.GetMenuName(2049, LanguageCollect.Instance.GetMenuName(player.leaderTitle), LanguageCollect.Instance.GetMenuName(player.name));
                    string speakText2 = LanguageCollect.Instance.GetMenuName(2074, LanguageCollect.Instance.GetMenuName(faction.name));

                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(faction.leader, speakText1, () =>
                    {
                        StartCoroutine(owner.dialogueCtrl.EventShort(speakText2, () => StartCoroutine(UIIn())));
                    }));
                }
                break;
            case 2:
                {
                    string speakText1 = LanguageCollect.Instance.GetMenuName(2050);
                    string speakText2 = LanguageCollect.Instance.GetMenuName(2074, LanguageCollect.Instance.GetMenuName(faction.name));

                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(faction.leader, speakText1, () =>
                    {
                        StartCoroutine(owner.dialogueCtrl.EventShort(speakText2, () => StartCoroutine(UIIn())));
                    }));
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Preview for declaring war. The text depends on whether peaceTime for the target is still
    /// above zero. No outcome hint is added because, once confirmed, the act always takes effect.
    /// </summary>
    private IEnumerator IOptionDeclareWar()
    {
        owner.diplomacyCtrl.actButton.onClick.RemoveAllListeners();

        SoundController.Instance.PlaySound("Effect/UI/buttonL");

        yield return new WaitForSeconds(0.1f);

        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        Faction faction = Informations.Instance.GetFaction(owner.diplomacyCtrl.target);

        if (player.peaceTime[owner.diplomacyCtrl.target] > 0)
        {
            owner.diplomacyCtrl.detailText.text = LanguageCollect.Instance.GetMenuName(2021, LanguageCollect.Instance.GetMenuName(player.leaderTitle), LanguageCollect.Instance.GetMenuName(faction.name));
        }
        else
        {
            owner.diplomacyCtrl.detailText.text = LanguageCollect.Instance.GetMenuName(2450, LanguageCollect.Instance.GetMenuName(player.leaderTitle), LanguageCollect.Instance.GetMenuName(faction.name));
        }

        owner.diplomacyCtrl.actButton.onClick.AddListener(() => StartCoroutine(IActDeclareWar()));

        owner.diplomacyCtrl.actButton.GetComponent<RightUIButton>().Enable(true);
    }

    /// <summary>
    /// Declares war, and asks for confirmation first while a peace period is still running. answer
    /// 0 means proceed and 1 means cancel. With no peace period answer keeps its initial 0, so the
    /// war goes ahead without a prompt.
    /// </summary>
    private IEnumerator IActDeclareWar()
    {
        owner.diplomacyCtrl.actButton.onClick.RemoveAllListeners();

        yield return StartCoroutine(UIOut());

        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        Faction faction = Informations.Instance.GetFaction(owner.diplomacyCtrl.target);

        int answer = 0;

        if (player.peaceTime[faction.id] > 0)
        {
            // The chief of staff presents a two-button talk. The ok and cancel delegates write to
            // answer, which they capture as a local variable.
            yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(player.GetChiefStaff(), LanguageCollect.Instance.GetMenuName(2447, LanguageCollect.Instance.GetMenuName(faction.name), LanguageCollect.Instance.GetMenuName(player.leaderTitle)), 2448, 1830));

            owner.dialogueCtrl.okButton.onClick.AddListener(
            delegate
            {
                answer = 0;
            });

            owner.dialogueCtrl.cancelButton.onClick.AddListener(
            delegate
            {
                answer = 1;
            });

            // Set to -1 only after both handlers are bound, then polled once per frame with yield
            // return 0 until a button writes 0 or 1.
            answer = -1;
            while (answer < 0)
            {
                yield return 0;
            }
        }

        if (answer == 0)
        {
            SoundController.Instance.PlaySound("Effect/UI/buttonH");

            string playerName = LanguageCollect.Instance.GetMenuName(player.name);

            // Breaking an active peace costs 100 prestige, matching the literal "100" shown in
            // text 2062. The resource bar is refreshed right after.
            if (player.peaceTime[faction.id] > 0)
            {
                yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(2062, "100")));
                player.ModifyPrestige(-100);

                owner.upUICtrl.ShowResource();

                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(faction.leader, LanguageCollect.Instance.GetMenuName(2449, playerName, playerName)));
            }
            else
            {
                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(faction.leader, LanguageCollect.Instance.GetMenuName(2039, playerName)));
            }

            string speakText2 = LanguageCollect.Instance.GetMenuName(2060, LanguageCollect.Instance.GetMenuName(faction.name), LanguageCollect.Instance.GetMenuName(faction.name), "50");

            // War and the map rebuild happen after the leader's reply and before the event line.
            // diplomacyOver is set only on this confirmed path.
            player.DeclareWar(faction.id);

            owner.FactionFleetOut(Controller.playFaction);
            owner.FactionFleetOut(faction.id);

            owner.CreatePlanets();
            owner.CreateFleets();

            player.diplomacyOver[faction.id] = true;

            yield return StartCoroutine(owner.dialogueCtrl.EventShort(speakText2));


            // Awaited here, whereas most act paths start UIIn from a dialogue callback.
            yield return StartCoroutine(UIIn());
        }
        else
        {
            // Cancelled: the dialogue's MoveOut is started without waiting while the panel slides
            // back in. diplomacyOver stays unset, so the target is still open to actions.
            SoundController.Instance.PlaySound("Effect/UI/buttonCancel");

            StartCoroutine(owner.dialogueCtrl.MoveOut(true));

            yield return StartCoroutine(UIIn());
        }
    }

    /// <summary>
    /// Opens the planet picker for a vassal. The act button stays disabled until a planet is
    /// picked. After the picker slides in, each of the target's planets gets a button bound to
    /// SetActAskPlanet with that planet's index.
    /// </summary>
    private IEnumerator IOptionAskPlanet()
    {
        inChoosePlaent = true;

        owner.diplomacyCtrl.actButton.onClick.RemoveAllListeners();
        owner.diplomacyCtrl.actButton.GetComponent<RightUIButton>().Enable(false);

        SoundController.Instance.PlaySound("Effect/UI/buttonL");

        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        Faction faction = Informations.Instance.GetFaction(owner.diplomacyCtrl.target);

        yield return StartCoroutine(owner.diplomacyCtrl.ChoosePlanetIn());

        int count = faction.planets.Count;
        // choosePlanetButtons must have at least as many entries as the target has planets,
        // because button i is used for planet index i. index is copied on each pass so every
        // delegate keeps its own value.
        for (int i = 0; i < count; i++)
        {
            int index = i;
            owner.diplomacyCtrl.choosePlanetButtons[i].onClick.AddListener(
            delegate
            {
                SetActAskPlanet(index);
            });
        }

        owner.diplomacyCtrl.detailText.text = LanguageCollect.Instance.GetMenuName(2906, LanguageCollect.Instance.GetMenuName(player.leaderTitle), LanguageCollect.Instance.GetMenuName(faction.name));
    }

    /// <summary>
    /// Selects the planet at position order in faction.planets. Only that button is highlighted,
    /// actButton is rebound to request that planet, and the prompt gets a hint from CheckAskPlanet.
    /// Results other than 0, 1 and 2 add only the separator.
    /// </summary>
    private void SetActAskPlanet(int order)
    {
        SoundController.Instance.PlaySound("Effect/UI/buttonL");

        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        Faction faction = Informations.Instance.GetFaction(owner.diplomacyCtrl.target);

        int count = faction.planets.Count;
        for (int i = 0; i < count; i++)
        {
            owner.diplomacyCtrl.choosePlanetButtons[i].GetComponent<ChooseOption>().Select(order == i);
        }

        owner.diplomacyCtrl.actButton.onClick.RemoveAllListeners();
        // The delegate reads faction.planets[order] when actButton is clicked, not when it is
        // bound.
        owner.diplomacyCtrl.actButton.onClick.AddListener(delegate
        {
            StartCoroutine(IActAskPlanet(faction.planets[order]));
        });

        string planetName = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetPlanet(faction.planets[order]).name);
        string detailText = LanguageCollect.Instance.GetMenuName(2907, LanguageCollect.Instance.GetMenuName(player.leaderTitle), LanguageCollect.Instance.GetMenuName(faction.name), planetName);

        if ((Controller.languageSelect != "CN") && (Controller.languageSelect != "TC"))
        {
            detailText += " ";
        }

        int checkValue = player.CheckAskPlanet(faction.planets[order], faction.id);

        switch (checkValue)
        {
            case 0:
                detailText += LanguageCollect.Instance.GetMenuName(2913);
                break;
            case 1:
                detailText += LanguageCollect.Instance.GetMenuName(2919);
                break;
            case 2:
                detailText += LanguageCollect.Instance.GetMenuName(2920);
                break;
        }

        owner.diplomacyCtrl.detailText.text = detailText;

        owner.diplomacyCtrl.actButton.GetComponent<RightUIButton>().Enable(true);
    }

    /// <summary>
    /// Leaves picker mode. It clears the act binding and slides the picker out, then reselects the
    /// stored target and rebuilds the option handlers. ISelectTargetFaction relies on this to apply
    /// a target chosen while the picker was open.
    /// </summary>
    private IEnumerator IOptionAskPlanetCancel()
    {
        inChoosePlaent = false;

        owner.diplomacyCtrl.actButton.onClick.RemoveAllListeners();

        SoundController.Instance.PlaySound("Effect/UI/buttonCancel");

        yield return StartCoroutine(owner.diplomacyCtrl.ChoosePlanetOut());

        owner.diplomacyCtrl.SelectTarget(owner.diplomacyCtrl.target);
        OptionsAddLister();
    }

    /// <summary>
    /// After the picker pages up, selects the last slot of the new page. There are five slots per
    /// page, so page 2 selects index 14.
    /// </summary>
    private IEnumerator IOptionAskPlanetUp()
    {
        SoundController.Instance.PlaySound("Effect/UI/buttonL");

        yield return StartCoroutine(owner.diplomacyCtrl.ChoosePlanetUp());

        SetActAskPlanet(owner.diplomacyCtrl.choosePlanetPage * 5 + 4);
    }

    /// <summary>
    /// After the picker pages down, selects the first slot of the new page, so page 2 selects index
    /// 10.
    /// </summary>
    private IEnumerator IOptionAskPlanetDown()
    {
        SoundController.Instance.PlaySound("Effect/UI/buttonL");

        yield return StartCoroutine(owner.diplomacyCtrl.ChoosePlanetDown());

        SetActAskPlanet(owner.diplomacyCtrl.choosePlanetPage * 5);
    }

    /// <summary>
    /// Acts on the planet request with the planet id chosen in the picker, and the check is run
    /// again with that id. Result 0 transfers the planet through GiveUpPlanet and lowers relations
    /// by 50 and prestige by 20, matching the "50" and "20" in text 2909, then rebuilds the map.
    /// Results 1 and 2 lower relations by 10 and only refresh resources.
    /// </summary>
    private IEnumerator IActAskPlanet(int planetId)
    {
        owner.diplomacyCtrl.actButton.onClick.RemoveAllListeners();

        SoundController.Instance.PlaySound("Effect/UI/buttonH");

        yield return new WaitForSeconds(0.1f);

        yield return StartCoroutine(UIOut());

        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        Faction faction = Informations.Instance.GetFaction(owner.diplomacyCtrl.target);

        player.diplomacyOver[faction.id] = true;

        int checkValue = player.CheckAskPlanet(planetId, faction.id);
        string planetName = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetPlanet(planetId).name);
        string factionName = LanguageCollect.Instance.GetMenuName(faction.name);
        string playerTitle = LanguageCollect.Instance.GetMenuName(player.leaderTitle);

        switch (checkValue)
        {
            case 0:
                {
                    string speakText1 = LanguageCollect.Instance.GetMenuName(2908, playerTitle, planetName);
                    string speakText2 = LanguageCollect.Instance.GetMenuName(2909, factionName, planetName, factionName, "50", "20");

                    faction.GiveUpPlanet(planetId, Controller.playFaction);
                    player.ModifyRelation(faction.id, -50);
                    player.ModifyPrestige(-20);

                    owner.CreatePlanets();
                    owner.CreateFleets();

                    owner.upUICtrl.ShowResource();

                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(faction.leader, speakText1, () =>
                    {
                        StartCoroutine(owner.dialogueCtrl.EventShort(speakText2, () => StartCoroutine(UIIn())));
                    }));
                }
                break;
            case 1:
                {
                    string speakText1 = LanguageCollect.Instance.GetMenuName(2910, playerTitle);
                    string speakText2 = LanguageCollect.Instance.GetMenuName(2912, factionName, planetName, factionName, "10");

                    player.ModifyRelation(faction.id, -10);

                    owner.upUICtrl.ShowResource();

                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(faction.leader, speakText1, () =>
                    {
                        StartCoroutine(owner.dialogueCtrl.EventShort(speakText2, () => StartCoroutine(UIIn())));
                    }));
                }
                break;
            case 2:
                {
                    string speakText1 = LanguageCollect.Instance.GetMenuName(2911, playerTitle);
                    string speakText2 = LanguageCollect.Instance.GetMenuName(2912, factionName, planetName, factionName, "10");

                    player.ModifyRelation(faction.id, -10);

                    owner.upUICtrl.ShowResource();

                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(faction.leader, speakText1, () =>
                    {
                        StartCoroutine(owner.dialogueCtrl.EventShort(speakText2, () => StartCoroutine(UIIn())));
                    }));
                }
                break;
            default:
                break;
        }
    }
}
