/*
 * Plays a one-time story event after a faction wins, picked by the winning faction's id, and
 * applies its effects to faction, planet and fleet data. Each case shows the event panel and plays
 * a fixed dialogue through dialogueCtrl coroutines. Some cases then wait for the player's pick
 * through button listeners that write the shared answer local. Each case then changes the game
 * data, hides the panel, sets its Controller.historyEvents flag and unlocks an event collection
 * entry. Cases 2 to 7, 12 and 14 run only while flag 4 and flags 7 through 20 are all unset, so
 * the first event to fire shuts them out. After the switch, a closing block cancels a pending
 * towerHeavenTime deadline when a faction other than 13 wins before it passes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class StrategyController : StateMachine {
    /// <summary>
    /// Coroutine entry point; it uses yield, so it must be started as a Unity coroutine and waited
    /// on. winFaction selects the case, and ids outside 2 to 15 match no case, so they go straight
    /// to the closing block after the switch. Each yield return StartCoroutine waits for that
    /// dialogue step to end before the next statement runs. Because of this, every data change
    /// happens strictly after the lines written before it have been shown to the player.
    /// </summary>
    public IEnumerator ShenduFallEventCheck(int winFaction) {
        Faction win = Informations.Instance.GetFaction(winFaction);
        // leader, counsellor and chiefStaff are read once at entry and never refreshed. When a
        // branch later sets win.leader to 61, this local keeps the earlier value. The speeches
        // after that assignment and the closing announcement therefore still use the leader read
        // here, not commander 61.
        int leader = win.leader;
        int counsellor = win.GetCounsellor();
        int chiefStaff = win.GetChiefStaff();
        string title = LanguageCollect.Instance.GetMenuName(win.leaderTitle);
        // The player's faction and officers are read up front for the parts that speak to the
        // player: the vassal offers in cases 8 and 9, the defection notices in case 15 and the
        // prestige change in the closing block. When the player is the winner, player and win are
        // looked up with the same faction id.
        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        int playerLeader = player.leader;
        int playerCounsellor = player.GetCounsellor();
        int playerChiefStaff = player.GetChiefStaff();

        // Shared by every prompt in this method. The button listeners are closures that capture
        // this local and write 0, 1 or the selected order into it. Each wait loop polls it once
        // per frame until it is no longer negative. It is reset to -1 before every wait and again
        // after every event, so a value left from an earlier prompt cannot end the next wait at
        // once.
        int answer = -1;

        // Each case checks a Controller.historyEvents flag before doing anything, so calling this
        // again for the same winner does nothing once that case's flag is set. The flag each case
        // writes is winFaction plus 5, and its collection index is winFaction plus 16. For
        // example, case 2 sets flag 7 and collection 18, and case 15 sets flag 20 and collection
        // 31.
        switch(winFaction) {
            //将各线历史事件融合成沈渡之一
            case 2: 
                // Runs only if flag 4 and every flag from 7 to 20 are still false. Flags 7 to 20
                // are exactly the ones written by the cases of this switch. So once any event here
                // has fired, case 2 is skipped from then on. Flag 4 is never written by this
                // method.
                if (!Controller.historyEvents[7]
                && !Controller.historyEvents[8]
                && !Controller.historyEvents[9]
                && !Controller.historyEvents[10]
                && !Controller.historyEvents[11]
                && !Controller.historyEvents[12]
                && !Controller.historyEvents[13]
                && !Controller.historyEvents[14]
                && !Controller.historyEvents[15]
                && !Controller.historyEvents[16]
                && !Controller.historyEvents[17]
                && !Controller.historyEvents[18]
                && !Controller.historyEvents[19]
                && !Controller.historyEvents[20]
                && !Controller.historyEvents[4]) {
                    // Starts the event music. The panel is then parked at menuTransformUp before
                    // it is activated, so it appears from that spot rather than wherever the
                    // previous event left it.
                    SoundController.Instance.PlayBackgroundMusic("Music/02Event");
                    dialogueCtrl.eventShowUI.anchoredPosition = dialogueCtrl.menuTransformUp;
                    dialogueCtrl.eventShowUI.gameObject.SetActive(true);

                    // The fifth argument is 61 in the cases where commander 61 takes part in the
                    // talk. It is 0 in the cases where only the faction's own officers speak.
                    dialogueCtrl.eventShow.Show(winFaction, leader, counsellor, chiefStaff, 61);

                    // AnchorTo moves the panel to menuTransformCenter with 0.2 as its time
                    // argument. The 0.5-second wait after it lets the move finish before the first
                    // line of dialogue appears.
                    dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformCenter, 0.2f);
                    yield return new WaitForSeconds(0.5f);

                    // Seven lines with consecutive text ids 3308 to 3314, spoken in turn by the
                    // chief of staff, the leader and commander 61. Each line is started with
                    // StartCoroutine and yielded, so the lines play one after another rather than
                    // all at once.
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefStaff, LanguageCollect.Instance.GetMenuName(3308)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3309)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefStaff, LanguageCollect.Instance.GetMenuName(3310)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3311)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(61, LanguageCollect.Instance.GetMenuName(3312)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3313)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(61, LanguageCollect.Instance.GetMenuName(3314)));

                    // Called with the leader right before the leader's question is put up.
                    dialogueCtrl.eventShow.Speak(leader);

                    // Opens the two-option prompt for the leader, with text 3315, button label
                    // 1829 and option texts 3793 and 3794; these become entries 0 and 1 of
                    // selectOptionButtons. The option and confirm listeners are added only after
                    // this call returns, so they attach to the buttons the prompt has just
                    // prepared.
                    yield return StartCoroutine(dialogueCtrl.SelectOptionOneButton(leader, LanguageCollect.Instance.GetMenuName(3315), 1829, new List<int>() { 3793, 3794}));
                    // j is copied from i inside the loop because a C# for-loop variable is shared
                    // by all iterations. A closure over i would see its final value 2 on every
                    // click, while each copy keeps 0 or 1 for its own button.
                    for(int i = 0; i < 2; i++) {
                        int j = i;
                        dialogueCtrl.selectOptionButtons[i].onClick.AddListener(delegate() { dialogueCtrl.Select(j); } );
                    }
                    // Clicking an option only records it through dialogueCtrl.Select. The choice
                    // takes effect when the confirm button copies selectOrder into answer. If
                    // selectOrder is still negative at that moment, answer stays negative and the
                    // wait below continues.
                    dialogueCtrl.checkButton.onClick.AddListener(delegate () { answer = dialogueCtrl.selectOrder; });

                    // Reset just before the wait, so only a click made during this prompt can end
                    // it. yield return 0 hands control back to Unity for one frame, so the loop
                    // checks answer once per frame without freezing the game.
                    answer = -1;
                    while (answer < 0) {
                        yield return 0;
                    }
                    
                    // The ok, cancel and confirm buttons are shared by every prompt, so their
                    // listeners are cleared as soon as an answer arrives. A listener left in place
                    // would keep writing into this coroutine's answer when the next dialogue
                    // reuses the same buttons.
                    dialogueCtrl.okButton.onClick.RemoveAllListeners();
                    dialogueCtrl.cancelButton.onClick.RemoveAllListeners();
                    dialogueCtrl.checkButton.onClick.RemoveAllListeners();

                    // The click sound plays once per accepted answer, after the listeners are
                    // removed.
                    SoundController.Instance.PlaySound("Effect/UI/buttonH");

                    // Answer 0 is the first option, 3793. The faction is renamed by assigning a
                    // text id to win.name, the leader's title becomes 3196 and prestige rises by
                    // 50. The leader and the fleets stay as they were.
                    if (answer == 0) {
                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3316)));
                        win.name = 3185;
                        win.leaderTitle = 3196;
                        win.ModifyPrestige(50);
                        yield return StartCoroutine(dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3317)));
                        // upUICtrl.Show runs after the new name and title are set and the closing
                        // text 3317 has been shown.
                        upUICtrl.Show();
                    }
                    else {
                        // Any answer other than 0 takes this branch. It applies name 3184, title
                        // 3195, a 100-point prestige gain and colorStyle 19. It also creates a new
                        // fleet for commander 61 and makes commander 61 the faction leader.
                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3318)));
                        win.name = 3184;
                        win.leaderTitle = 3195;
                        win.ModifyPrestige(100);
                        win.colorStyle = 19;
                        upUICtrl.Show();
                        // The fleet starts at the placeholder point (-1, -1) and gets its real
                        // point only when a map cell is found below. It is added to win.fleets
                        // before placement, so it belongs to the faction whether or not a map
                        // object is made for it.
                        Fleet newFleet = new Fleet(winFaction, 61, new Point(-1, -1));
                        // lost is set to 0 explicitly before the fleet joins the faction's list.
                        newFleet.lost = 0;
                        win.fleets.Add(newFleet);
                        // Planet 40 anchors the placement: its point is the first cell tried and
                        // the centre of the ring search.
                        Planet planet = Informations.Instance.GetPlanet(40);
                        // A strategy point holds one fleet reference. The planet's own cell is
                        // used only when nothing is registered there; otherwise the else branch
                        // searches outward for a free cell.
                        if (GetStrategyPoint(planet.point).fleet == null) {
                            // The map object is a clone of the fleet prefab loaded from Resources.
                            // SetParent with false keeps the prefab's local position, rotation and
                            // scale under fleetList instead of its world placement. That is why
                            // localPosition is set explicitly a few steps later.
                            GameObject fleet=(GameObject)Instantiate(Resources.Load("Prefabs/Strategy/fleet"));
                            fleet.transform.SetParent(fleetList,false);
                            // The link is made in both directions: the MapFleetController points
                            // at the Fleet, and the Fleet's controller points back at it. Show is
                            // called only after both ends are set.
                            fleet.GetComponent<MapFleetController>().fleet=newFleet;
                            newFleet.controller=fleet.GetComponent<MapFleetController>();
                            fleet.GetComponent<MapFleetController>().Show();
                            // The point must be assigned before PointtoPos and GetStrategyPoint
                            // read it. Registering newFleet on the cell marks the cell as taken,
                            // so later placements and free-cell tests see it. SortingOrder is
                            // called last, once the object is at its final position.
                            newFleet.point=planet.point;
                            fleet.GetComponent<RectTransform>().localPosition=PointtoPos(newFleet.point);
                            GetStrategyPoint(newFleet.point).fleet=newFleet;
                            fleet.GetComponent<MapFleetController>().SortingOrder();
                        }
                        else {
                            // Widening search for a free cell. r starts at 0 and becomes 1 before
                            // the first GetCircle call, so the planet's own cell is not tried
                            // again. Each ring is scanned in the order GetCircle returns it, and
                            // the first point with no fleet wins. For example, if every point at
                            // distance 1 holds a fleet and the third point at distance 2 is empty,
                            // the loop ends with r = 2 and p set to that third point.
                            Point p = new Point(-1, -1);
                            bool flag = false;
                            int r = 0;
                            // The loop exits only after flag is set, which happens only once a
                            // point with no fleet has been found. Until then p stays at (-1, -1).
                            while (!flag) {
                                r += 1;//进行到几圈了
                                List<Point> circle = GetCircle(planet.point, r, false);//获取点周围的圈
                                foreach (Point point in circle) {
                                    if (GetStrategyPoint(point).fleet == null) {
                                        p = point;
                                        flag = true;
                                        break;
                                    }
                                }
                            }
                            // The view is created only when CheckPoint accepts p. When it does
                            // not, newFleet stays in win.fleets at point (-1, -1) with no
                            // controller assigned here.
                            if (CheckPoint(p)) {//如果检测到该点是地图上的点
                                // Same steps as the direct placement above, with p used in place
                                // of the planet's point.
                                GameObject fleet=(GameObject)Instantiate(Resources.Load("Prefabs/Strategy/fleet"));
                                fleet.transform.SetParent(fleetList,false);
                                fleet.GetComponent<MapFleetController>().fleet = newFleet;
                                newFleet.controller = fleet.GetComponent<MapFleetController>();
                                fleet.GetComponent<MapFleetController>().Show();
                                newFleet.point = p;
                                fleet.GetComponent<RectTransform>().localPosition = PointtoPos(newFleet.point);
                                GetStrategyPoint(newFleet.point).fleet = newFleet;
                                fleet.GetComponent<MapFleetController>().SortingOrder();
                            }
                        }
                        // The leader changes only after the fleet exists and after the local
                        // leader has spoken every line of this branch; closing text 3319 follows.
                        win.leader = 61;
                        yield return StartCoroutine(dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3319)));                        
                    }

                    // answer is cleared now that the event is over. The panel is sent back toward
                    // menuTransformUp, and CreatePlanets and CreateFleets are called after every
                    // data change of this case. Both happen during the 0.2-second wait, and only
                    // after that wait is the panel deactivated.
                    answer = -1;
                    dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformUp, 0.2f);
                    CreatePlanets();
                    CreateFleets();
                    yield return new WaitForSeconds(0.2f);

                    // The mask is switched off here. Within this method, the mask is switched on
                    // only in the closing block after the switch.
                    dialogueCtrl.eventShowUI.gameObject.SetActive(false);
                    dialogueCtrl.mask.gameObject.SetActive(false);
                    // Flag 7 marks this event as done, and it also closes the shared guard on
                    // every case that checks flags 7 to 20. Collection entry 18 is requested only
                    // when Controller.eventCollections shows it is not held yet.
                    Controller.historyEvents[7] = true;
                    if (!Controller.eventCollections[18]) {
                        RecordController.GainEventCollection(18);
                    }
                }
                break;
            case 3: 
                // Same guard as case 2: flag 4 and flags 7 to 20 must all be false. So a win by
                // faction 3 plays this event only if no other event of this switch has run.
                if (!Controller.historyEvents[7]
                && !Controller.historyEvents[8]
                && !Controller.historyEvents[9]
                && !Controller.historyEvents[10]
                && !Controller.historyEvents[11]
                && !Controller.historyEvents[12]
                && !Controller.historyEvents[13]
                && !Controller.historyEvents[14]
                && !Controller.historyEvents[15]
                && !Controller.historyEvents[16]
                && !Controller.historyEvents[17]
                && !Controller.historyEvents[18]
                && !Controller.historyEvents[19]
                && !Controller.historyEvents[20]
                && !Controller.historyEvents[4]) {
                    
                    // Panel setup as in case 2: parked at menuTransformUp, activated, filled for
                    // faction 3 with commander 61 as the fifth argument, then slid to the centre
                    // followed by a 0.5-second wait.
                    SoundController.Instance.PlayBackgroundMusic("Music/02Event");
                    dialogueCtrl.eventShowUI.anchoredPosition = dialogueCtrl.menuTransformUp;
                    dialogueCtrl.eventShowUI.gameObject.SetActive(true);

                    dialogueCtrl.eventShow.Show(winFaction, leader, counsellor, chiefStaff, 61);

                    dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformCenter, 0.2f);
                    yield return new WaitForSeconds(0.5f);

                    // Dialogue texts 3320 to 3326, in the same speaker order as case 2: chief of
                    // staff, leader, chief of staff, leader, commander 61, leader, commander 61.
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefStaff, LanguageCollect.Instance.GetMenuName(3320)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3321)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefStaff, LanguageCollect.Instance.GetMenuName(3322)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3323)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(61, LanguageCollect.Instance.GetMenuName(3324)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3325)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(61, LanguageCollect.Instance.GetMenuName(3326)));

                    dialogueCtrl.eventShow.Speak(leader);

                    // The same two options, 3793 and 3794, with question text 3327. The loop after
                    // it binds buttons 0 and 1 through per-iteration copies of i.
                    yield return StartCoroutine(dialogueCtrl.SelectOptionOneButton(leader, LanguageCollect.Instance.GetMenuName(3327), 1829, new List<int>() { 3793, 3794}));
                    for(int i = 0; i < 2; i++) {
                        int j = i;
                        dialogueCtrl.selectOptionButtons[i].onClick.AddListener(delegate() { dialogueCtrl.Select(j); } );
                    }
                    // As in case 2, answer is set only by the confirm button, using selectOrder at
                    // the moment of the click.
                    dialogueCtrl.checkButton.onClick.AddListener(delegate () { answer = dialogueCtrl.selectOrder; });

                    answer = -1;
                    while (answer < 0) {
                        yield return 0;
                    }
                    
                    // Listeners are cleared on the shared buttons before the result is applied, so
                    // no later prompt can write into this answer.
                    dialogueCtrl.okButton.onClick.RemoveAllListeners();
                    dialogueCtrl.cancelButton.onClick.RemoveAllListeners();
                    dialogueCtrl.checkButton.onClick.RemoveAllListeners();

                    SoundController.Instance.PlaySound("Effect/UI/buttonH");

                    // First option: name 3186, title 3195 and 50 prestige. This title is the one
                    // the second option also uses, unlike the first options of cases 2, 4 and 5.
                    if (answer == 0) {
                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3328)));
                        win.name = 3186;
                        win.leaderTitle = 3195;
                        win.ModifyPrestige(50);
                        yield return StartCoroutine(dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3329)));
                        upUICtrl.Show();
                    }
                    else {
                        // Second option: the same outcome as in every case from 2 to 5, namely
                        // name 3184, title 3195, 100 prestige, colorStyle 19 and a new fleet for
                        // commander 61 near planet 40.
                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3330)));
                        win.name = 3184;
                        win.leaderTitle = 3195;
                        win.ModifyPrestige(100);
                        win.colorStyle = 19;
                        upUICtrl.Show();
                        Fleet newFleet = new Fleet(winFaction, 61, new Point(-1, -1));
                        newFleet.lost = 0;
                        win.fleets.Add(newFleet);
                        Planet planet = Informations.Instance.GetPlanet(40);
                        // Direct placement on planet 40's cell when no fleet is registered there.
                        if (GetStrategyPoint(planet.point).fleet == null) {
                            GameObject fleet=(GameObject)Instantiate(Resources.Load("Prefabs/Strategy/fleet"));
                            fleet.transform.SetParent(fleetList,false);
                            fleet.GetComponent<MapFleetController>().fleet=newFleet;
                            newFleet.controller=fleet.GetComponent<MapFleetController>();
                            fleet.GetComponent<MapFleetController>().Show();
                            newFleet.point=planet.point;
                            fleet.GetComponent<RectTransform>().localPosition=PointtoPos(newFleet.point);
                            GetStrategyPoint(newFleet.point).fleet=newFleet;
                            fleet.GetComponent<MapFleetController>().SortingOrder();
                        }
                        else {
                            // Ring search outward from planet 40 starting at r = 1, taking the
                            // first point whose strategy point has no fleet.
                            Point p = new Point(-1, -1);
                            bool flag = false;
                            int r = 0;
                            while (!flag) {
                                r += 1;//进行到几圈了
                                List<Point> circle = GetCircle(planet.point, r, false);//获取点周围的圈
                                foreach (Point point in circle) {
                                    if (GetStrategyPoint(point).fleet == null) {
                                        p = point;
                                        flag = true;
                                        break;
                                    }
                                }
                            }
                            // The map object is created only if CheckPoint accepts the point
                            // found.
                            if (CheckPoint(p)) {//如果检测到该点是地图上的点
                                GameObject fleet=(GameObject)Instantiate(Resources.Load("Prefabs/Strategy/fleet"));
                                fleet.transform.SetParent(fleetList,false);
                                fleet.GetComponent<MapFleetController>().fleet = newFleet;
                                newFleet.controller = fleet.GetComponent<MapFleetController>();
                                fleet.GetComponent<MapFleetController>().Show();
                                newFleet.point = p;
                                fleet.GetComponent<RectTransform>().localPosition = PointtoPos(newFleet.point);
                                GetStrategyPoint(newFleet.point).fleet = newFleet;
                                fleet.GetComponent<MapFleetController>().SortingOrder();
                            }
                        }
                        // Commander 61 becomes leader after placement, and text 3331 closes the
                        // branch.
                        win.leader = 61;
                        yield return StartCoroutine(dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3331)));                        
                    }

                    // Reset answer, slide the panel up and call CreatePlanets and CreateFleets
                    // before the 0.2-second wait and deactivation.
                    answer = -1;
                    dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformUp, 0.2f);
                    CreatePlanets();
                    CreateFleets();
                    yield return new WaitForSeconds(0.2f);

                    dialogueCtrl.eventShowUI.gameObject.SetActive(false);
                    dialogueCtrl.mask.gameObject.SetActive(false);
                    // Flag 8 and collection 19 record this event. Setting flag 8 also blocks cases
                    // 2 to 7, 12 and 14 from then on.
                    Controller.historyEvents[8] = true;
                    if (!Controller.eventCollections[19]) {
                        RecordController.GainEventCollection(19);
                    }
                }
                break;
            case 4: 
                // Guard shared with case 2. For faction 4 the event writes flag 9.
                if (!Controller.historyEvents[7]
                && !Controller.historyEvents[8]
                && !Controller.historyEvents[9]
                && !Controller.historyEvents[10]
                && !Controller.historyEvents[11]
                && !Controller.historyEvents[12]
                && !Controller.historyEvents[13]
                && !Controller.historyEvents[14]
                && !Controller.historyEvents[15]
                && !Controller.historyEvents[16]
                && !Controller.historyEvents[17]
                && !Controller.historyEvents[18]
                && !Controller.historyEvents[19]
                && !Controller.historyEvents[20]
                && !Controller.historyEvents[4]) {
                    
                    // Same panel setup as the earlier cases, filled for faction 4 with commander
                    // 61 present.
                    SoundController.Instance.PlayBackgroundMusic("Music/02Event");
                    dialogueCtrl.eventShowUI.anchoredPosition = dialogueCtrl.menuTransformUp;
                    dialogueCtrl.eventShowUI.gameObject.SetActive(true);

                    dialogueCtrl.eventShow.Show(winFaction, leader, counsellor, chiefStaff, 61);

                    dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformCenter, 0.2f);
                    yield return new WaitForSeconds(0.5f);

                    // Dialogue texts 3332 to 3338, in the speaker order used by cases 2 and 3.
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefStaff, LanguageCollect.Instance.GetMenuName(3332)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3333)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefStaff, LanguageCollect.Instance.GetMenuName(3334)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3335)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(61, LanguageCollect.Instance.GetMenuName(3336)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3337)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(61, LanguageCollect.Instance.GetMenuName(3338)));

                    dialogueCtrl.eventShow.Speak(leader);

                    // Question text 3339 with the same two options; each option button gets its
                    // own copy of the loop index.
                    yield return StartCoroutine(dialogueCtrl.SelectOptionOneButton(leader, LanguageCollect.Instance.GetMenuName(3339), 1829, new List<int>() { 3793, 3794}));
                    for(int i = 0; i < 2; i++) {
                        int j = i;
                        dialogueCtrl.selectOptionButtons[i].onClick.AddListener(delegate() { dialogueCtrl.Select(j); } );
                    }
                    // The confirm button copies selectOrder into answer, which ends the wait below
                    // once the value is not negative.
                    dialogueCtrl.checkButton.onClick.AddListener(delegate () { answer = dialogueCtrl.selectOrder; });

                    answer = -1;
                    while (answer < 0) {
                        yield return 0;
                    }
                    
                    // The shared button listeners are removed as soon as an answer is in.
                    dialogueCtrl.okButton.onClick.RemoveAllListeners();
                    dialogueCtrl.cancelButton.onClick.RemoveAllListeners();
                    dialogueCtrl.checkButton.onClick.RemoveAllListeners();

                    SoundController.Instance.PlaySound("Effect/UI/buttonH");

                    // First option: name 3187, title 3196 and 50 prestige; this is the same title
                    // as case 2's first option.
                    if (answer == 0) {
                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3340)));
                        win.name = 3187;
                        win.leaderTitle = 3196;
                        win.ModifyPrestige(50);
                        yield return StartCoroutine(dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3341)));
                        upUICtrl.Show();
                    }
                    else {
                        // Second option: the same data changes as the second option of cases 2, 3
                        // and 5. Only the texts 3342 and 3343 differ.
                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3342)));
                        win.name = 3184;
                        win.leaderTitle = 3195;
                        win.ModifyPrestige(100);
                        win.colorStyle = 19;
                        upUICtrl.Show();
                        Fleet newFleet = new Fleet(winFaction, 61, new Point(-1, -1));
                        newFleet.lost = 0;
                        win.fleets.Add(newFleet);
                        Planet planet = Informations.Instance.GetPlanet(40);
                        // Placement on planet 40's cell when it holds no fleet.
                        if (GetStrategyPoint(planet.point).fleet == null) {
                            GameObject fleet=(GameObject)Instantiate(Resources.Load("Prefabs/Strategy/fleet"));
                            fleet.transform.SetParent(fleetList,false);
                            fleet.GetComponent<MapFleetController>().fleet=newFleet;
                            newFleet.controller=fleet.GetComponent<MapFleetController>();
                            fleet.GetComponent<MapFleetController>().Show();
                            newFleet.point=planet.point;
                            fleet.GetComponent<RectTransform>().localPosition=PointtoPos(newFleet.point);
                            GetStrategyPoint(newFleet.point).fleet=newFleet;
                            fleet.GetComponent<MapFleetController>().SortingOrder();
                        }
                        else {
                            // Otherwise the rings around planet 40 are searched outward until a
                            // point with no fleet is found.
                            Point p = new Point(-1, -1);
                            bool flag = false;
                            int r = 0;
                            while (!flag) {
                                r += 1;//进行到几圈了
                                List<Point> circle = GetCircle(planet.point, r, false);//获取点周围的圈
                                foreach (Point point in circle) {
                                    if (GetStrategyPoint(point).fleet == null) {
                                        p = point;
                                        flag = true;
                                        break;
                                    }
                                }
                            }
                            // A map object is made for the found point only if CheckPoint accepts
                            // it.
                            if (CheckPoint(p)) {//如果检测到该点是地图上的点
                                GameObject fleet=(GameObject)Instantiate(Resources.Load("Prefabs/Strategy/fleet"));
                                fleet.transform.SetParent(fleetList,false);
                                fleet.GetComponent<MapFleetController>().fleet = newFleet;
                                newFleet.controller = fleet.GetComponent<MapFleetController>();
                                fleet.GetComponent<MapFleetController>().Show();
                                newFleet.point = p;
                                fleet.GetComponent<RectTransform>().localPosition = PointtoPos(newFleet.point);
                                GetStrategyPoint(newFleet.point).fleet = newFleet;
                                fleet.GetComponent<MapFleetController>().SortingOrder();
                            }
                        }
                        // Leadership passes to commander 61 once the fleet is in place.
                        win.leader = 61;
                        yield return StartCoroutine(dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3343)));                        
                    }

                    // Cleanup in the same order as cases 2 and 3: answer reset, panel sent up,
                    // then CreatePlanets and CreateFleets, the wait and deactivation.
                    answer = -1;
                    dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformUp, 0.2f);
                    CreatePlanets();
                    CreateFleets();
                    yield return new WaitForSeconds(0.2f);

                    dialogueCtrl.eventShowUI.gameObject.SetActive(false);
                    dialogueCtrl.mask.gameObject.SetActive(false);
                    // Flag 9 and collection 20 record this event and close the shared guard.
                    Controller.historyEvents[9] = true;
                    if (!Controller.eventCollections[20]) {
                        RecordController.GainEventCollection(20);
                    }

                }
                break;
            case 5: 
                // Guard shared with case 2. For faction 5 the event writes flag 10.
                if (!Controller.historyEvents[7]
                && !Controller.historyEvents[8]
                && !Controller.historyEvents[9]
                && !Controller.historyEvents[10]
                && !Controller.historyEvents[11]
                && !Controller.historyEvents[12]
                && !Controller.historyEvents[13]
                && !Controller.historyEvents[14]
                && !Controller.historyEvents[15]
                && !Controller.historyEvents[16]
                && !Controller.historyEvents[17]
                && !Controller.historyEvents[18]
                && !Controller.historyEvents[19]
                && !Controller.historyEvents[20]
                && !Controller.historyEvents[4]) {
                    
                    // Panel setup for faction 5 with commander 61 as the fifth argument.
                    SoundController.Instance.PlayBackgroundMusic("Music/02Event");
                    dialogueCtrl.eventShowUI.anchoredPosition = dialogueCtrl.menuTransformUp;
                    dialogueCtrl.eventShowUI.gameObject.SetActive(true);

                    dialogueCtrl.eventShow.Show(winFaction, leader, counsellor, chiefStaff, 61);

                    dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformCenter, 0.2f);
                    yield return new WaitForSeconds(0.5f);

                    // Dialogue texts 3344 to 3350.
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefStaff, LanguageCollect.Instance.GetMenuName(3344)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3345)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefStaff, LanguageCollect.Instance.GetMenuName(3346)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3347)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(61, LanguageCollect.Instance.GetMenuName(3348)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3349)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(61, LanguageCollect.Instance.GetMenuName(3350)));

                    dialogueCtrl.eventShow.Speak(leader);

                    // Question text 3351, with options 3793 and 3794 bound to buttons 0 and 1.
                    yield return StartCoroutine(dialogueCtrl.SelectOptionOneButton(leader, LanguageCollect.Instance.GetMenuName(3351), 1829, new List<int>() { 3793, 3794}));
                    for(int i = 0; i < 2; i++) {
                        int j = i;
                        dialogueCtrl.selectOptionButtons[i].onClick.AddListener(delegate() { dialogueCtrl.Select(j); } );
                    }
                    // Confirm copies selectOrder into answer.
                    dialogueCtrl.checkButton.onClick.AddListener(delegate () { answer = dialogueCtrl.selectOrder; });

                    answer = -1;
                    while (answer < 0) {
                        yield return 0;
                    }
                    
                    // Shared button listeners are cleared before the outcome is applied.
                    dialogueCtrl.okButton.onClick.RemoveAllListeners();
                    dialogueCtrl.cancelButton.onClick.RemoveAllListeners();
                    dialogueCtrl.checkButton.onClick.RemoveAllListeners();

                    SoundController.Instance.PlaySound("Effect/UI/buttonH");

                    // First option: name 3188, title 3196 and 50 prestige.
                    if (answer == 0) {
                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3352)));
                        win.name = 3188;
                        win.leaderTitle = 3196;
                        win.ModifyPrestige(50);
                        yield return StartCoroutine(dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3353)));
                        upUICtrl.Show();
                    }
                    else {
                        // Second option: name 3184, title 3195, 100 prestige, colorStyle 19, and a
                        // fleet and leadership for commander 61.
                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3354)));
                        win.name = 3184;
                        win.leaderTitle = 3195;
                        win.ModifyPrestige(100);
                        win.colorStyle = 19;
                        upUICtrl.Show();
                        Fleet newFleet = new Fleet(winFaction, 61, new Point(-1, -1));
                        newFleet.lost = 0;
                        win.fleets.Add(newFleet);
                        Planet planet = Informations.Instance.GetPlanet(40);
                        // Placement on planet 40's cell when it is free.
                        if (GetStrategyPoint(planet.point).fleet == null) {
                            GameObject fleet=(GameObject)Instantiate(Resources.Load("Prefabs/Strategy/fleet"));
                            fleet.transform.SetParent(fleetList,false);
                            fleet.GetComponent<MapFleetController>().fleet=newFleet;
                            newFleet.controller=fleet.GetComponent<MapFleetController>();
                            fleet.GetComponent<MapFleetController>().Show();
                            newFleet.point=planet.point;
                            fleet.GetComponent<RectTransform>().localPosition=PointtoPos(newFleet.point);
                            GetStrategyPoint(newFleet.point).fleet=newFleet;
                            fleet.GetComponent<MapFleetController>().SortingOrder();
                        }
                        else {
                            // Otherwise the outward ring search runs from r = 1 until it finds a
                            // cell with no fleet.
                            Point p = new Point(-1, -1);
                            bool flag = false;
                            int r = 0;
                            while (!flag) {
                                r += 1;//进行到几圈了
                                List<Point> circle = GetCircle(planet.point, r, false);//获取点周围的圈
                                foreach (Point point in circle) {
                                    if (GetStrategyPoint(point).fleet == null) {
                                        p = point;
                                        flag = true;
                                        break;
                                    }
                                }
                            }
                            // The map object is created only when CheckPoint accepts the found
                            // point.
                            if (CheckPoint(p)) {//如果检测到该点是地图上的点
                                GameObject fleet=(GameObject)Instantiate(Resources.Load("Prefabs/Strategy/fleet"));
                                fleet.transform.SetParent(fleetList,false);
                                fleet.GetComponent<MapFleetController>().fleet = newFleet;
                                newFleet.controller = fleet.GetComponent<MapFleetController>();
                                fleet.GetComponent<MapFleetController>().Show();
                                newFleet.point = p;
                                fleet.GetComponent<RectTransform>().localPosition = PointtoPos(newFleet.point);
                                GetStrategyPoint(newFleet.point).fleet = newFleet;
                                fleet.GetComponent<MapFleetController>().SortingOrder();
                            }
                        }
                        // Commander 61 is set as leader, and text 3355 closes the branch.
                        win.leader = 61;
                        yield return StartCoroutine(dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3355)));                        
                    }

                    // Reset answer, slide the panel up and call CreatePlanets and CreateFleets
                    // before hiding it.
                    answer = -1;
                    dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformUp, 0.2f);
                    CreatePlanets();
                    CreateFleets();
                    yield return new WaitForSeconds(0.2f);

                    dialogueCtrl.eventShowUI.gameObject.SetActive(false);
                    dialogueCtrl.mask.gameObject.SetActive(false);
                    // Flag 10 and collection 21 record this event.
                    Controller.historyEvents[10] = true;
                    if (!Controller.eventCollections[21]) {
                        RecordController.GainEventCollection(21);
                    }
                }
                break;
            case 6: 
                // Guard shared with case 2. For faction 6 the event writes flag 11.
                if (!Controller.historyEvents[7]
                && !Controller.historyEvents[8]
                && !Controller.historyEvents[9]
                && !Controller.historyEvents[10]
                && !Controller.historyEvents[11]
                && !Controller.historyEvents[12]
                && !Controller.historyEvents[13]
                && !Controller.historyEvents[14]
                && !Controller.historyEvents[15]
                && !Controller.historyEvents[16]
                && !Controller.historyEvents[17]
                && !Controller.historyEvents[18]
                && !Controller.historyEvents[19]
                && !Controller.historyEvents[20]
                && !Controller.historyEvents[4]) {
                    
                    // Panel setup for faction 6 with commander 61 taking part.
                    SoundController.Instance.PlayBackgroundMusic("Music/02Event");
                    dialogueCtrl.eventShowUI.anchoredPosition = dialogueCtrl.menuTransformUp;
                    dialogueCtrl.eventShowUI.gameObject.SetActive(true);

                    dialogueCtrl.eventShow.Show(winFaction, leader, counsellor, chiefStaff, 61);

                    dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformCenter, 0.2f);
                    yield return new WaitForSeconds(0.5f);

                    // Sixteen lines of dialogue, texts 3356 to 3371. This case has no prompt, so
                    // once the guard passes the outcome below always follows.
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefStaff, LanguageCollect.Instance.GetMenuName(3356)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3357)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefStaff, LanguageCollect.Instance.GetMenuName(3358)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3359)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(61, LanguageCollect.Instance.GetMenuName(3360)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3361)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(61, LanguageCollect.Instance.GetMenuName(3362)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3363)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(61, LanguageCollect.Instance.GetMenuName(3364)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3365)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3366)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(61, LanguageCollect.Instance.GetMenuName(3367)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3368)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(61, LanguageCollect.Instance.GetMenuName(3369)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3370)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(61, LanguageCollect.Instance.GetMenuName(3371)));

                    // The winner gains 100 prestige, then faction 19 is brought in as its vassal.
                    win.ModifyPrestige(100);
                    // Faction 19 is switched on with active = 1 and copies the policyStatus
                    // faction 1 has at this moment.
                    Faction king = Informations.Instance.GetFaction(19);
                    king.active = 1;
                    king.policyStatus = Informations.Instance.GetFaction(1).policyStatus;
                    // Planet 40 changes hands in three places that must agree: it is removed from
                    // the winner's planet list, added to faction 19's list, and its own faction
                    // field is set to 19.
                    win.planets.Remove(40);
                    king.planets.Add(40);
                    Informations.Instance.GetPlanet(40).faction = 19;
                    // A new fleet for commander 61 under faction 19, created at the placeholder
                    // point and added to faction 19's fleets before placement.
                    Fleet newFleet = new Fleet(19, 61, new Point(-1, -1));
                    newFleet.lost = 0;
                    king.fleets.Add(newFleet);
                    // The vassal link is written on both sides: 19 is added to the winner's
                    // vassals, and faction 19's suzerain becomes winFaction, here 6. Commander 61
                    // is then made faction 19's leader.
                    win.vassals.Add(19);
                    king.suzerain = winFaction;
                    king.leader = 61;
                    // Gives faction 19 relation entries with every other active faction. For each
                    // id from 1 to factionNum - 1 that is active and not 19, both sides add an
                    // entry built by their own InitRelation. The winner is active, so it gets one
                    // too. Faction 0 is never visited because the loop starts at 1.
                    for(int i = 1; i < Informations.factionNum; i++) {
                        Faction f = Informations.Instance.GetFaction(i);
                        if (f.active == 1 && f.id != king.id) {
                            f.relationTable.Add(king.id, f.InitRelation(king.id));
                            king.relationTable.Add(f.id, king.InitRelation(f.id));
                        }
                    }
                    // Only if faction 1 is active: the winner makes peace with it through
                    // MakePeace(1, 0), and FactionFleetOut is run for faction 1.
                    if (Informations.Instance.GetFaction(1).active == 1) {
                        win.MakePeace(1, 0);
                        FactionFleetOut(1);
                    }
                    // FactionFleetOut runs for faction 19 and for the winner before the new fleet
                    // is put on the map.
                    FactionFleetOut(19);
                    FactionFleetOut(winFaction);
                    // Same placement as in cases 2 to 5: planet 40's cell if it is free, otherwise
                    // the first free point from the widening rings.
                    Planet planet = Informations.Instance.GetPlanet(40);
                    if (GetStrategyPoint(planet.point).fleet == null) {
                        GameObject fleet=(GameObject)Instantiate(Resources.Load("Prefabs/Strategy/fleet"));
                        fleet.transform.SetParent(fleetList,false);
                        fleet.GetComponent<MapFleetController>().fleet=newFleet;
                        newFleet.controller=fleet.GetComponent<MapFleetController>();
                        fleet.GetComponent<MapFleetController>().Show();
                        newFleet.point=planet.point;
                        fleet.GetComponent<RectTransform>().localPosition=PointtoPos(newFleet.point);
                        GetStrategyPoint(newFleet.point).fleet=newFleet;
                        fleet.GetComponent<MapFleetController>().SortingOrder();
                    }
                    else {
                        // Outward ring search starting at distance 1. The first point with no
                        // fleet sets p and ends the loop.
                        Point p = new Point(-1, -1);
                        bool flag = false;
                        int r = 0;
                        while (!flag) {
                            r += 1;//进行到几圈了
                            List<Point> circle = GetCircle(planet.point, r, false);//获取点周围的圈
                            foreach (Point point in circle) {
                                if (GetStrategyPoint(point).fleet == null) {
                                    p = point;
                                    flag = true;
                                    break;
                                }
                            }
                        }
                        // The map object for faction 19's fleet is created only if CheckPoint
                        // accepts p.
                        if (CheckPoint(p)) {//如果检测到该点是地图上的点
                            GameObject fleet=(GameObject)Instantiate(Resources.Load("Prefabs/Strategy/fleet"));
                            fleet.transform.SetParent(fleetList,false);
                            fleet.GetComponent<MapFleetController>().fleet = newFleet;
                            newFleet.controller = fleet.GetComponent<MapFleetController>();
                            fleet.GetComponent<MapFleetController>().Show();
                            newFleet.point = p;
                            fleet.GetComponent<RectTransform>().localPosition = PointtoPos(newFleet.point);
                            GetStrategyPoint(newFleet.point).fleet = newFleet;
                            fleet.GetComponent<MapFleetController>().SortingOrder();
                        }
                    }
                    // Closing text 3372 is shown before CreatePlanets and CreateFleets. In this
                    // case the panel is sent up after those calls, not before them.
                    yield return StartCoroutine(dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3372)));

                    CreatePlanets();
                    CreateFleets();
                    dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformUp, 0.2f);
                    yield return new WaitForSeconds(0.2f);

                    dialogueCtrl.eventShowUI.gameObject.SetActive(false);
                    dialogueCtrl.mask.gameObject.SetActive(false);
                    // Flag 11 and collection 22 record this event.
                    Controller.historyEvents[11] = true;
                    if (!Controller.eventCollections[22]) {
                        RecordController.GainEventCollection(22);
                    }
                }
                break;
            case 7: 
                // Guard shared with case 2. For faction 7 the event writes flag 12.
                if (!Controller.historyEvents[7]
                && !Controller.historyEvents[8]
                && !Controller.historyEvents[9]
                && !Controller.historyEvents[10]
                && !Controller.historyEvents[11]
                && !Controller.historyEvents[12]
                && !Controller.historyEvents[13]
                && !Controller.historyEvents[14]
                && !Controller.historyEvents[15]
                && !Controller.historyEvents[16]
                && !Controller.historyEvents[17]
                && !Controller.historyEvents[18]
                && !Controller.historyEvents[19]
                && !Controller.historyEvents[20]
                && !Controller.historyEvents[4]) {
                    
                    // Panel setup for faction 7 with commander 61 taking part.
                    SoundController.Instance.PlayBackgroundMusic("Music/02Event");
                    dialogueCtrl.eventShowUI.anchoredPosition = dialogueCtrl.menuTransformUp;
                    dialogueCtrl.eventShowUI.gameObject.SetActive(true);

                    dialogueCtrl.eventShow.Show(winFaction, leader, counsellor, chiefStaff, 61);

                    dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformCenter, 0.2f);
                    yield return new WaitForSeconds(0.5f);

                    // Sixteen lines, texts 3373 to 3388, with no prompt afterwards.
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefStaff, LanguageCollect.Instance.GetMenuName(3373)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3374)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefStaff, LanguageCollect.Instance.GetMenuName(3375)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3376)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(61, LanguageCollect.Instance.GetMenuName(3377)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3378)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(61, LanguageCollect.Instance.GetMenuName(3379)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3380)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(61, LanguageCollect.Instance.GetMenuName(3381)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3382)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3383)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(61, LanguageCollect.Instance.GetMenuName(3384)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3385)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(61, LanguageCollect.Instance.GetMenuName(3386)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3387)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(61, LanguageCollect.Instance.GetMenuName(3388)));

                    // The same vassal setup as case 6, with suzerain 7: faction 19 is activated,
                    // given planet 40 and faction 1's policyStatus, and led by commander 61.
                    win.ModifyPrestige(100);
                    Faction king = Informations.Instance.GetFaction(19);
                    king.active = 1;
                    king.policyStatus = Informations.Instance.GetFaction(1).policyStatus;
                    win.planets.Remove(40);
                    king.planets.Add(40);
                    Informations.Instance.GetPlanet(40).faction = 19;
                    Fleet newFleet = new Fleet(19, 61, new Point(-1, -1));
                    newFleet.lost = 0;
                    king.fleets.Add(newFleet);
                    win.vassals.Add(19);
                    king.suzerain = winFaction;
                    king.leader = 61;
                    // Two-way relation entries between faction 19 and every other active faction
                    // from id 1 upwards.
                    for(int i = 1; i < Informations.factionNum; i++) {
                        Faction f = Informations.Instance.GetFaction(i);
                        if (f.active == 1 && f.id != king.id) {
                            f.relationTable.Add(king.id, f.InitRelation(king.id));
                            king.relationTable.Add(f.id, king.InitRelation(f.id));
                        }
                    }
                    // Peace with faction 1 and its FactionFleetOut happen only while faction 1 is
                    // active.
                    if (Informations.Instance.GetFaction(1).active == 1) {
                        win.MakePeace(1, 0);
                        FactionFleetOut(1);
                    }
                    FactionFleetOut(19);
                    FactionFleetOut(winFaction);
                    // The fleet is placed on planet 40's cell if it is free, otherwise through the
                    // ring search below.
                    Planet planet = Informations.Instance.GetPlanet(40);
                    if (GetStrategyPoint(planet.point).fleet == null) {
                        GameObject fleet=(GameObject)Instantiate(Resources.Load("Prefabs/Strategy/fleet"));
                        fleet.transform.SetParent(fleetList,false);
                        fleet.GetComponent<MapFleetController>().fleet=newFleet;
                        newFleet.controller=fleet.GetComponent<MapFleetController>();
                        fleet.GetComponent<MapFleetController>().Show();
                        newFleet.point=planet.point;
                        fleet.GetComponent<RectTransform>().localPosition=PointtoPos(newFleet.point);
                        GetStrategyPoint(newFleet.point).fleet=newFleet;
                        fleet.GetComponent<MapFleetController>().SortingOrder();
                    }
                    else {
                        // Search rings at distance 1, 2 and so on until a cell with no fleet turns
                        // up.
                        Point p = new Point(-1, -1);
                        bool flag = false;
                        int r = 0;
                        while (!flag) {
                            r += 1;//进行到几圈了
                            List<Point> circle = GetCircle(planet.point, r, false);//获取点周围的圈
                            foreach (Point point in circle) {
                                if (GetStrategyPoint(point).fleet == null) {
                                    p = point;
                                    flag = true;
                                    break;
                                }
                            }
                        }
                        // The view is created only when CheckPoint accepts the point.
                        if (CheckPoint(p)) {//如果检测到该点是地图上的点
                            GameObject fleet=(GameObject)Instantiate(Resources.Load("Prefabs/Strategy/fleet"));
                            fleet.transform.SetParent(fleetList,false);
                            fleet.GetComponent<MapFleetController>().fleet = newFleet;
                            newFleet.controller = fleet.GetComponent<MapFleetController>();
                            fleet.GetComponent<MapFleetController>().Show();
                            newFleet.point = p;
                            fleet.GetComponent<RectTransform>().localPosition = PointtoPos(newFleet.point);
                            GetStrategyPoint(newFleet.point).fleet = newFleet;
                            fleet.GetComponent<MapFleetController>().SortingOrder();
                        }
                    }
                    // Closing text 3389, then CreatePlanets and CreateFleets before the panel is
                    // sent up.
                    yield return StartCoroutine(dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3389)));

                    CreatePlanets();
                    CreateFleets();
                    dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformUp, 0.2f);
                    yield return new WaitForSeconds(0.2f);

                    dialogueCtrl.eventShowUI.gameObject.SetActive(false);
                    dialogueCtrl.mask.gameObject.SetActive(false);
                    // Flag 12 and collection 23 record this event.
                    Controller.historyEvents[12] = true;
                    if (!Controller.eventCollections[23]) {
                        RecordController.GainEventCollection(23);
                    }
                }
                break;
            case 8: 
                // Guarded only by its own flag 13. This event can therefore still play after a
                // guarded event has run, and once it has run it blocks those guarded events.
                if (!Controller.historyEvents[13]) {
                    SoundController.Instance.PlayBackgroundMusic("Music/02Event");
                    dialogueCtrl.eventShowUI.anchoredPosition = dialogueCtrl.menuTransformUp;
                    dialogueCtrl.eventShowUI.gameObject.SetActive(true);
                    // Fifth argument 0: only the faction's own officers speak in this case.
                    dialogueCtrl.eventShow.Show(winFaction, leader, counsellor, chiefStaff, 0);
                    dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformCenter, 0.2f);
                    yield return new WaitForSeconds(0.5f);

                    // Texts 3390 to 3392, after which the leader asks question 3393.
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefStaff, LanguageCollect.Instance.GetMenuName(3390)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3391)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefStaff, LanguageCollect.Instance.GetMenuName(3392)));

                    dialogueCtrl.eventShow.Speak(leader);
                    // A two-button prompt: TalkTwoButton with labels 1829 and 2215. The two
                    // listeners added after it make ok write 0 and cancel write 1 into answer.
                    yield return StartCoroutine(dialogueCtrl.TalkTwoButton(leader, LanguageCollect.Instance.GetMenuName(3393), 1829, 2215));

                    dialogueCtrl.okButton.onClick.AddListener(delegate () { answer = 0; });
                    dialogueCtrl.cancelButton.onClick.AddListener(delegate () { answer = 1; });

                    // Waits one frame at a time until ok or cancel is clicked.
                    answer = -1;
                    while (answer < 0) {
                        yield return 0;
                    }

                    // All three shared buttons are cleared, including the confirm button this
                    // prompt did not bind.
                    dialogueCtrl.okButton.onClick.RemoveAllListeners();
                    dialogueCtrl.cancelButton.onClick.RemoveAllListeners();
                    dialogueCtrl.checkButton.onClick.RemoveAllListeners();

                    SoundController.Instance.PlaySound("Effect/UI/buttonH");

                    // Answer 0: planet 40's feature, trade, industry, loyalty and defence are all
                    // set to 0, the winner loses 100 prestige, and the nuclearBomb effect plays
                    // before text 3395. Name and title do not change.
                    if (answer == 0) {
                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3394)));
                        Planet planet = Informations.Instance.GetPlanet(40);
                        planet.feature = 0;
                        planet.trade = 0;
                        planet.industry = 0;
                        planet.loyalty = 0;
                        planet.defence = 0;
                        win.ModifyPrestige(-100);
                        SoundController.Instance.PlaySound("Effect/Siege/nuclearBomb");
                        yield return StartCoroutine(dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3395)));
                    }
                    else {
                        // Answer 1: name 3189, 50 prestige and title 3197, then upUICtrl.Show
                        // after text 3397.
                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3396)));
                        win.name = 3189;
                        win.ModifyPrestige(50);
                        win.leaderTitle = 3197;
                        yield return StartCoroutine(dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3397)));
                        upUICtrl.Show();
                    }

                    // The main panel is closed before the follow-up, because the follow-up may
                    // reopen it for the player's faction.
                    dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformUp, 0.2f);
                    yield return new WaitForSeconds(0.2f);
                    dialogueCtrl.eventShowUI.gameObject.SetActive(false);

                    // The follow-up runs only when the leader chose answer 1, faction 9 is active
                    // and faction 9 is not already under faction 8. This test reads answer before
                    // the follow-up prompt reuses the variable.
                    if (answer == 1 && Informations.Instance.GetFaction(9).active == 1 && Informations.Instance.GetFaction(9).suzerain != 8) {
                        // If the player controls faction 9, the player decides; otherwise faction
                        // 9 submits without a prompt.
                        if (Controller.playFaction == 9) {
                            dialogueCtrl.eventShowUI.anchoredPosition = dialogueCtrl.menuTransformUp;
                            dialogueCtrl.eventShowUI.gameObject.SetActive(true);
                            // The panel is refilled with faction 9 and the player's leader,
                            // counsellor and chief of staff read at entry. The player's counsellor
                            // then asks question 3399.
                            dialogueCtrl.eventShow.Show(9, playerLeader, playerCounsellor, playerChiefStaff, 0);
                            dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformCenter, 0.2f);
                            yield return new WaitForSeconds(0.5f);
                            dialogueCtrl.eventShow.Speak(playerCounsellor);
                            yield return StartCoroutine(dialogueCtrl.TalkTwoButton(playerCounsellor, LanguageCollect.Instance.GetMenuName(3399), 1829, 2215));

                            dialogueCtrl.okButton.onClick.AddListener(delegate () { answer = 0; });
                            dialogueCtrl.cancelButton.onClick.AddListener(delegate () { answer = 1; });

                            // Reset before the second wait, because answer still holds 1 from the
                            // first prompt and would otherwise end the wait immediately.
                            answer = -1;
                            while (answer < 0) {
                                yield return 0;
                            }

                            dialogueCtrl.okButton.onClick.RemoveAllListeners();
                            dialogueCtrl.cancelButton.onClick.RemoveAllListeners();
                            dialogueCtrl.checkButton.onClick.RemoveAllListeners();

                            SoundController.Instance.PlaySound("Effect/UI/buttonH");

                            // Accepting: faction 9's DiplomacyDie is called, its suzerain becomes
                            // 8 and 9 joins the winner's vassals. These are the same three steps
                            // as the automatic path below.
                            if (answer == 0) {
                                yield return StartCoroutine(dialogueCtrl.RoomTalkShort(playerLeader, LanguageCollect.Instance.GetMenuName(3400)));
                                Informations.Instance.GetFaction(9).DiplomacyDie();
                                Informations.Instance.GetFaction(9).suzerain = 8;
                                win.vassals.Add(9);
                                yield return StartCoroutine(dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3401)));
                            }
                            else {
                                // Refusing changes no data; only texts 3402 and 3403 are shown.
                                yield return StartCoroutine(dialogueCtrl.RoomTalkShort(playerLeader, LanguageCollect.Instance.GetMenuName(3402)));
                                yield return StartCoroutine(dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3403)));
                            }
                            dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformUp, 0.2f);
                            yield return new WaitForSeconds(0.2f);
                            dialogueCtrl.eventShowUI.gameObject.SetActive(false);
                        }
                        else {
                            // Faction 9 is not played by the player, so it submits at once. The
                            // player's counsellor then announces it with text 3398, whichever
                            // faction the player controls.
                            Informations.Instance.GetFaction(9).DiplomacyDie();
                            Informations.Instance.GetFaction(9).suzerain = 8;
                            win.vassals.Add(9);
                            yield return StartCoroutine(dialogueCtrl.TalkShort(playerCounsellor, LanguageCollect.Instance.GetMenuName(3398)));
                        }
                    }

                    // The mask is cleared and answer reset whichever path was taken; then flag 13
                    // and collection 24 are recorded.
                    dialogueCtrl.mask.gameObject.SetActive(false);
                    answer = -1;
                    Controller.historyEvents[13] = true;
                    if (!Controller.eventCollections[24]) {
                        RecordController.GainEventCollection(24);
                    }
                }
                break;
            case 9: 
                // Mirror of case 8 with factions 8 and 9 swapped, guarded only by flag 14.
                if (!Controller.historyEvents[14]) {
                    SoundController.Instance.PlayBackgroundMusic("Music/02Event");
                    dialogueCtrl.eventShowUI.anchoredPosition = dialogueCtrl.menuTransformUp;
                    dialogueCtrl.eventShowUI.gameObject.SetActive(true);
                    // Fifth argument 0, with only faction 9's own officers in the talk.
                    dialogueCtrl.eventShow.Show(winFaction, leader, counsellor, chiefStaff, 0);
                    dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformCenter, 0.2f);
                    yield return new WaitForSeconds(0.5f);

                    // Texts 3404 to 3406, then the leader's question 3407 follows.
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefStaff, LanguageCollect.Instance.GetMenuName(3404)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3405)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefStaff, LanguageCollect.Instance.GetMenuName(3406)));

                    dialogueCtrl.eventShow.Speak(leader);
                    // Yes/no prompt: ok writes 0 and cancel writes 1 through the listeners added
                    // just after.
                    yield return StartCoroutine(dialogueCtrl.TalkTwoButton(leader, LanguageCollect.Instance.GetMenuName(3407), 1829, 2215));

                    dialogueCtrl.okButton.onClick.AddListener(delegate () { answer = 0; });
                    dialogueCtrl.cancelButton.onClick.AddListener(delegate () { answer = 1; });

                    answer = -1;
                    while (answer < 0) {
                        yield return 0;
                    }

                    // The shared button listeners are removed before the outcome is applied.
                    dialogueCtrl.okButton.onClick.RemoveAllListeners();
                    dialogueCtrl.cancelButton.onClick.RemoveAllListeners();
                    dialogueCtrl.checkButton.onClick.RemoveAllListeners();

                    SoundController.Instance.PlaySound("Effect/UI/buttonH");

                    // Answer 0: planet 40's five stats are zeroed, 100 prestige is lost and the
                    // nuclearBomb sound plays before text 3409.
                    if (answer == 0) {
                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3408)));
                        Planet planet = Informations.Instance.GetPlanet(40);
                        planet.feature = 0;
                        planet.trade = 0;
                        planet.industry = 0;
                        planet.loyalty = 0;
                        planet.defence = 0;
                        win.ModifyPrestige(-100);
                        SoundController.Instance.PlaySound("Effect/Siege/nuclearBomb");
                        yield return StartCoroutine(dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3409)));
                    }
                    else {
                        // Answer 1: name 3190, 50 prestige and title 3197, then upUICtrl.Show.
                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3410)));
                        win.name = 3190;
                        win.ModifyPrestige(50);
                        win.leaderTitle = 3197;
                        yield return StartCoroutine(dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3411)));
                        upUICtrl.Show();
                    }

                    // The main panel slides up and is hidden before any follow-up uses it again.
                    dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformUp, 0.2f);
                    yield return new WaitForSeconds(0.2f);
                    dialogueCtrl.eventShowUI.gameObject.SetActive(false);

                    // Follow-up for faction 8, which must be active and not already under faction
                    // 9, and only after answer 1.
                    if (answer == 1 && Informations.Instance.GetFaction(8).active == 1 && Informations.Instance.GetFaction(8).suzerain != 9) {
                        // The player answers only when playing faction 8; otherwise submission is
                        // automatic.
                        if (Controller.playFaction == 8) {
                            dialogueCtrl.eventShowUI.anchoredPosition = dialogueCtrl.menuTransformUp;
                            dialogueCtrl.eventShowUI.gameObject.SetActive(true);
                            // The panel is filled with faction 8 and the player's officers, and
                            // the player's counsellor asks question 3413.
                            dialogueCtrl.eventShow.Show(8, playerLeader, playerCounsellor, playerChiefStaff, 0);
                            dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformCenter, 0.2f);
                            yield return new WaitForSeconds(0.5f);
                            dialogueCtrl.eventShow.Speak(playerCounsellor);
                            yield return StartCoroutine(dialogueCtrl.TalkTwoButton(playerCounsellor, LanguageCollect.Instance.GetMenuName(3413), 1829, 2215));

                            dialogueCtrl.okButton.onClick.AddListener(delegate () { answer = 0; });
                            dialogueCtrl.cancelButton.onClick.AddListener(delegate () { answer = 1; });

                            // Reset so that the 1 left by the first prompt does not end this wait.
                            answer = -1;
                            while (answer < 0) {
                                yield return 0;
                            }

                            dialogueCtrl.okButton.onClick.RemoveAllListeners();
                            dialogueCtrl.cancelButton.onClick.RemoveAllListeners();
                            dialogueCtrl.checkButton.onClick.RemoveAllListeners();

                            SoundController.Instance.PlaySound("Effect/UI/buttonH");

                            // Accepting: DiplomacyDie, suzerain 9, and 8 is added to the winner's
                            // vassals.
                            if (answer == 0) {
                                yield return StartCoroutine(dialogueCtrl.RoomTalkShort(playerLeader, LanguageCollect.Instance.GetMenuName(3414)));
                                Informations.Instance.GetFaction(8).DiplomacyDie();
                                Informations.Instance.GetFaction(8).suzerain = 9;
                                win.vassals.Add(8);
                                yield return StartCoroutine(dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3415)));
                            }
                            else {
                                // Refusing shows texts 3416 and 3417 and changes nothing.
                                yield return StartCoroutine(dialogueCtrl.RoomTalkShort(playerLeader, LanguageCollect.Instance.GetMenuName(3416)));
                                yield return StartCoroutine(dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3417)));
                            }
                            dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformUp, 0.2f);
                            yield return new WaitForSeconds(0.2f);
                            dialogueCtrl.eventShowUI.gameObject.SetActive(false);
                        }
                        else {
                            // Automatic submission for a non-player faction 8, announced by the
                            // player's counsellor with text 3412.
                            Informations.Instance.GetFaction(8).DiplomacyDie();
                            Informations.Instance.GetFaction(8).suzerain = 9;
                            win.vassals.Add(8);
                            yield return StartCoroutine(dialogueCtrl.TalkShort(playerCounsellor, LanguageCollect.Instance.GetMenuName(3412)));
                        }
                    }

                    // Mask off, answer reset, then flag 14 and collection 25 are recorded.
                    dialogueCtrl.mask.gameObject.SetActive(false);
                    answer = -1;
                    Controller.historyEvents[14] = true;
                    if (!Controller.eventCollections[25]) {
                        RecordController.GainEventCollection(25);
                    }
                }
                break;
            case 10: 
                // Guarded only by flag 15, with no prompt. Seven lines (texts 3418 to 3424) are
                // spoken by the chief of staff, the leader and the counsellor.
                if (!Controller.historyEvents[15]) {
                    SoundController.Instance.PlayBackgroundMusic("Music/02Event");
                    dialogueCtrl.eventShowUI.anchoredPosition = dialogueCtrl.menuTransformUp;
                    dialogueCtrl.eventShowUI.gameObject.SetActive(true);
                    dialogueCtrl.eventShow.Show(winFaction, leader, counsellor, chiefStaff, 0);
                    dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformCenter, 0.2f);
                    yield return new WaitForSeconds(0.5f);

                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefStaff, LanguageCollect.Instance.GetMenuName(3418)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3419)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefStaff, LanguageCollect.Instance.GetMenuName(3420)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3421)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3422)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3423)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3424)));
                    // Name 3191, title 3198 and 50 prestige are applied before closing text 3425
                    // and upUICtrl.Show.
                    win.name = 3191;
                    win.leaderTitle = 3198;
                    win.ModifyPrestige(50);
                    yield return StartCoroutine(dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3425)));
                    upUICtrl.Show();

                    // Panel slide-up, wait, deactivation and mask off, in the same order as the
                    // other cases.
                    dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformUp, 0.2f);
                    yield return new WaitForSeconds(0.2f);
                    dialogueCtrl.eventShowUI.gameObject.SetActive(false);
                    dialogueCtrl.mask.gameObject.SetActive(false);
                    // Flag 15 and collection 26 record this event.
                    Controller.historyEvents[15] = true;
                    if (!Controller.eventCollections[26]) {
                        RecordController.GainEventCollection(26);
                    }
                }
                break;
            case 11: 
                // Guarded only by flag 16, with no prompt, following the same pattern as case 10
                // with texts 3426 to 3432.
                if (!Controller.historyEvents[16]) {
                    SoundController.Instance.PlayBackgroundMusic("Music/02Event");
                    dialogueCtrl.eventShowUI.anchoredPosition = dialogueCtrl.menuTransformUp;
                    dialogueCtrl.eventShowUI.gameObject.SetActive(true);
                    dialogueCtrl.eventShow.Show(winFaction, leader, counsellor, chiefStaff, 0);
                    dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformCenter, 0.2f);
                    yield return new WaitForSeconds(0.5f);

                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefStaff, LanguageCollect.Instance.GetMenuName(3426)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3427)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefStaff, LanguageCollect.Instance.GetMenuName(3428)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3429)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3430)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3431)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3432)));
                    // Name 3192, title 3199 and 50 prestige, then text 3433 and upUICtrl.Show.
                    win.name = 3192;
                    win.leaderTitle = 3199;
                    win.ModifyPrestige(50);
                    yield return StartCoroutine(dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3433)));
                    upUICtrl.Show();

                    dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformUp, 0.2f);
                    yield return new WaitForSeconds(0.2f);
                    dialogueCtrl.eventShowUI.gameObject.SetActive(false);
                    dialogueCtrl.mask.gameObject.SetActive(false);
                    // Flag 16 and collection 27 record this event.
                    Controller.historyEvents[16] = true;
                    if (!Controller.eventCollections[27]) {
                        RecordController.GainEventCollection(27);
                    }
                }
                break;
            case 12: 
                // Guard shared with case 2. For faction 12 the event writes flag 17.
                if (!Controller.historyEvents[7]
                && !Controller.historyEvents[8]
                && !Controller.historyEvents[9]
                && !Controller.historyEvents[10]
                && !Controller.historyEvents[11]
                && !Controller.historyEvents[12]
                && !Controller.historyEvents[13]
                && !Controller.historyEvents[14]
                && !Controller.historyEvents[15]
                && !Controller.historyEvents[16]
                && !Controller.historyEvents[17]
                && !Controller.historyEvents[18]
                && !Controller.historyEvents[19]
                && !Controller.historyEvents[20]
                && !Controller.historyEvents[4]) {
                    
                    SoundController.Instance.PlayBackgroundMusic("Music/02Event");
                    dialogueCtrl.eventShowUI.anchoredPosition = dialogueCtrl.menuTransformUp;
                    dialogueCtrl.eventShowUI.gameObject.SetActive(true);
                    // Panel setup for faction 12 with commander 61 taking part.
                    dialogueCtrl.eventShow.Show(winFaction, leader, counsellor, chiefStaff, 61);

                    dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformCenter, 0.2f);
                    yield return new WaitForSeconds(0.5f);

                    // Sixteen lines, texts 3434 to 3449, with no prompt afterwards.
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefStaff, LanguageCollect.Instance.GetMenuName(3434)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3435)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefStaff, LanguageCollect.Instance.GetMenuName(3436)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3437)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(61, LanguageCollect.Instance.GetMenuName(3438)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3439)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(61, LanguageCollect.Instance.GetMenuName(3440)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3441)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(61, LanguageCollect.Instance.GetMenuName(3442)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3443)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3444)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(61, LanguageCollect.Instance.GetMenuName(3445)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3446)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(61, LanguageCollect.Instance.GetMenuName(3447)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3448)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(61, LanguageCollect.Instance.GetMenuName(3449)));

                    // The same vassal setup as cases 6 and 7, with suzerain 12.
                    win.ModifyPrestige(100);
                    Faction king = Informations.Instance.GetFaction(19);
                    king.active = 1;
                    king.policyStatus = Informations.Instance.GetFaction(1).policyStatus;
                    win.planets.Remove(40);
                    king.planets.Add(40);
                    Informations.Instance.GetPlanet(40).faction = 19;
                    Fleet newFleet = new Fleet(19, 61, new Point(-1, -1));
                    newFleet.lost = 0;
                    king.fleets.Add(newFleet);
                    win.vassals.Add(19);
                    king.suzerain = winFaction;
                    king.leader = 61;
                    // Two-way relation entries between faction 19 and every other active faction
                    // from id 1 upwards, the winner included.
                    for(int i = 1; i < Informations.factionNum; i++) {
                        Faction f = Informations.Instance.GetFaction(i);
                        if (f.active == 1 && f.id != king.id) {
                            f.relationTable.Add(king.id, f.InitRelation(king.id));
                            king.relationTable.Add(f.id, king.InitRelation(f.id));
                        }
                    }
                    // Peace with faction 1 and its FactionFleetOut happen only if faction 1 is
                    // active.
                    if (Informations.Instance.GetFaction(1).active == 1) {
                        win.MakePeace(1, 0);
                        FactionFleetOut(1);
                    }
                    FactionFleetOut(19);
                    FactionFleetOut(winFaction);
                    // Planet 40's cell is used if free; otherwise the nearest free ring point is
                    // used.
                    Planet planet = Informations.Instance.GetPlanet(40);
                    if (GetStrategyPoint(planet.point).fleet == null) {
                        GameObject fleet=(GameObject)Instantiate(Resources.Load("Prefabs/Strategy/fleet"));
                        fleet.transform.SetParent(fleetList,false);
                        fleet.GetComponent<MapFleetController>().fleet=newFleet;
                        newFleet.controller=fleet.GetComponent<MapFleetController>();
                        fleet.GetComponent<MapFleetController>().Show();
                        newFleet.point=planet.point;
                        fleet.GetComponent<RectTransform>().localPosition=PointtoPos(newFleet.point);
                        GetStrategyPoint(newFleet.point).fleet=newFleet;
                        fleet.GetComponent<MapFleetController>().SortingOrder();
                    }
                    else {
                        // Outward search over the rings returned by GetCircle, starting at
                        // distance 1.
                        Point p = new Point(-1, -1);
                        bool flag = false;
                        int r = 0;
                        while (!flag) {
                            r += 1;//进行到几圈了
                            List<Point> circle = GetCircle(planet.point, r, false);//获取点周围的圈
                            foreach (Point point in circle) {
                                if (GetStrategyPoint(point).fleet == null) {
                                    p = point;
                                    flag = true;
                                    break;
                                }
                            }
                        }
                        // The view is created only when CheckPoint accepts the point found.
                        if (CheckPoint(p)) {//如果检测到该点是地图上的点
                            GameObject fleet=(GameObject)Instantiate(Resources.Load("Prefabs/Strategy/fleet"));
                            fleet.transform.SetParent(fleetList,false);
                            fleet.GetComponent<MapFleetController>().fleet = newFleet;
                            newFleet.controller = fleet.GetComponent<MapFleetController>();
                            fleet.GetComponent<MapFleetController>().Show();
                            newFleet.point = p;
                            fleet.GetComponent<RectTransform>().localPosition = PointtoPos(newFleet.point);
                            GetStrategyPoint(newFleet.point).fleet = newFleet;
                            fleet.GetComponent<MapFleetController>().SortingOrder();
                        }
                    }
                    // Closing text 3450, then CreatePlanets and CreateFleets before the panel is
                    // sent up.
                    yield return StartCoroutine(dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3450)));

                    CreatePlanets();
                    CreateFleets();
                    dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformUp, 0.2f);
                    yield return new WaitForSeconds(0.2f);

                    dialogueCtrl.eventShowUI.gameObject.SetActive(false);
                    dialogueCtrl.mask.gameObject.SetActive(false);
                    // Flag 17 and collection 28 record this event.
                    Controller.historyEvents[17] = true;
                    if (!Controller.eventCollections[28]) {
                        RecordController.GainEventCollection(28);
                    }
                }
                break;
            case 13: 
                if (!Controller.historyEvents[18]) {
                    SoundController.Instance.PlayBackgroundMusic("Music/02Event");
                    dialogueCtrl.eventShowUI.anchoredPosition = dialogueCtrl.menuTransformUp;
                    dialogueCtrl.eventShowUI.gameObject.SetActive(true);
                    dialogueCtrl.eventShow.Show(winFaction, leader, counsellor, chiefStaff, 0);
                    dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformCenter, 0.2f);
                    yield return new WaitForSeconds(0.5f);

                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefStaff, LanguageCollect.Instance.GetMenuName(3451)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3452)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3453)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3454)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3455)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3456)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3457)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3458)));
                    // Sets a deadline 24 months ahead: with Controller.month at 100,
                    // towerHeavenTime becomes 124. The closing block after the switch cancels it
                    // if another faction wins while the month is still below that value.
                    // winFaction 13 is excluded there, so this same call does not cancel the
                    // deadline it has just set.
                    Informations.Instance.towerHeavenTime = Controller.month + 24;
                    yield return StartCoroutine(dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3459)));

                    dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformUp, 0.2f);
                    yield return new WaitForSeconds(0.2f);
                    dialogueCtrl.eventShowUI.gameObject.SetActive(false);
                    dialogueCtrl.mask.gameObject.SetActive(false);
                    // The result of missionCtrl.CheckMission is yielded after the panel and mask
                    // are hidden and before flag 18 is recorded.
                    yield return missionCtrl.CheckMission();
                    // Flag 18 and collection 29 record this event.
                    Controller.historyEvents[18] = true;
                    if (!Controller.eventCollections[29]) {
                        RecordController.GainEventCollection(29);
                    }
                }
                break;
            case 14: 
                // Guard shared with case 2. For faction 14 the event writes flag 19.
                if (!Controller.historyEvents[7]
                && !Controller.historyEvents[8]
                && !Controller.historyEvents[9]
                && !Controller.historyEvents[10]
                && !Controller.historyEvents[11]
                && !Controller.historyEvents[12]
                && !Controller.historyEvents[13]
                && !Controller.historyEvents[14]
                && !Controller.historyEvents[15]
                && !Controller.historyEvents[16]
                && !Controller.historyEvents[17]
                && !Controller.historyEvents[18]
                && !Controller.historyEvents[19]
                && !Controller.historyEvents[20]
                && !Controller.historyEvents[4]) {
                    
                    SoundController.Instance.PlayBackgroundMusic("Music/02Event");
                    dialogueCtrl.eventShowUI.anchoredPosition = dialogueCtrl.menuTransformUp;
                    dialogueCtrl.eventShowUI.gameObject.SetActive(true);
                    // Panel setup for faction 14 with commander 61 taking part.
                    dialogueCtrl.eventShow.Show(winFaction, leader, counsellor, chiefStaff, 61);

                    dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformCenter, 0.2f);
                    yield return new WaitForSeconds(0.5f);

                    // Sixteen lines, texts 3460 to 3475, with no prompt afterwards.
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefStaff, LanguageCollect.Instance.GetMenuName(3460)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3461)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefStaff, LanguageCollect.Instance.GetMenuName(3462)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3463)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(61, LanguageCollect.Instance.GetMenuName(3464)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3465)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(61, LanguageCollect.Instance.GetMenuName(3466)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3467)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(61, LanguageCollect.Instance.GetMenuName(3468)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3469)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3470)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(61, LanguageCollect.Instance.GetMenuName(3471)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3472)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(61, LanguageCollect.Instance.GetMenuName(3473)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3474)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(61, LanguageCollect.Instance.GetMenuName(3475)));

                    // The same vassal setup as cases 6, 7 and 12, with suzerain 14.
                    win.ModifyPrestige(100);
                    Faction king = Informations.Instance.GetFaction(19);
                    king.active = 1;
                    king.policyStatus = Informations.Instance.GetFaction(1).policyStatus;
                    win.planets.Remove(40);
                    king.planets.Add(40);
                    Informations.Instance.GetPlanet(40).faction = 19;
                    Fleet newFleet = new Fleet(19, 61, new Point(-1, -1));
                    newFleet.lost = 0;
                    king.fleets.Add(newFleet);
                    win.vassals.Add(19);
                    king.suzerain = winFaction;
                    king.leader = 61;
                    // Relation entries are added both ways between faction 19 and each active
                    // faction from id 1 upwards.
                    for(int i = 1; i < Informations.factionNum; i++) {
                        Faction f = Informations.Instance.GetFaction(i);
                        if (f.active == 1 && f.id != king.id) {
                            f.relationTable.Add(king.id, f.InitRelation(king.id));
                            king.relationTable.Add(f.id, king.InitRelation(f.id));
                        }
                    }
                    // Peace with faction 1 happens only while faction 1 is active.
                    if (Informations.Instance.GetFaction(1).active == 1) {
                        win.MakePeace(1, 0);
                        FactionFleetOut(1);
                    }
                    FactionFleetOut(19);
                    FactionFleetOut(winFaction);
                    // Fleet placement on planet 40's cell, or through the ring search when the
                    // cell holds a fleet.
                    Planet planet = Informations.Instance.GetPlanet(40);
                    if (GetStrategyPoint(planet.point).fleet == null) {
                        GameObject fleet=(GameObject)Instantiate(Resources.Load("Prefabs/Strategy/fleet"));
                        fleet.transform.SetParent(fleetList,false);
                        fleet.GetComponent<MapFleetController>().fleet=newFleet;
                        newFleet.controller=fleet.GetComponent<MapFleetController>();
                        fleet.GetComponent<MapFleetController>().Show();
                        newFleet.point=planet.point;
                        fleet.GetComponent<RectTransform>().localPosition=PointtoPos(newFleet.point);
                        GetStrategyPoint(newFleet.point).fleet=newFleet;
                        fleet.GetComponent<MapFleetController>().SortingOrder();
                    }
                    else {
                        // Widening ring search, starting at distance 1 around planet 40.
                        Point p = new Point(-1, -1);
                        bool flag = false;
                        int r = 0;
                        while (!flag) {
                            r += 1;//进行到几圈了
                            List<Point> circle = GetCircle(planet.point, r, false);//获取点周围的圈
                            foreach (Point point in circle) {
                                if (GetStrategyPoint(point).fleet == null) {
                                    p = point;
                                    flag = true;
                                    break;
                                }
                            }
                        }
                        // The map object is created only if CheckPoint accepts p.
                        if (CheckPoint(p)) {//如果检测到该点是地图上的点
                            GameObject fleet=(GameObject)Instantiate(Resources.Load("Prefabs/Strategy/fleet"));
                            fleet.transform.SetParent(fleetList,false);
                            fleet.GetComponent<MapFleetController>().fleet = newFleet;
                            newFleet.controller = fleet.GetComponent<MapFleetController>();
                            fleet.GetComponent<MapFleetController>().Show();
                            newFleet.point = p;
                            fleet.GetComponent<RectTransform>().localPosition = PointtoPos(newFleet.point);
                            GetStrategyPoint(newFleet.point).fleet = newFleet;
                            fleet.GetComponent<MapFleetController>().SortingOrder();
                        }
                    }
                    // Closing text 3476, then CreatePlanets and CreateFleets.
                    yield return StartCoroutine(dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3476)));

                    CreatePlanets();
                    CreateFleets();
                    dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformUp, 0.2f);
                    yield return new WaitForSeconds(0.2f);

                    dialogueCtrl.eventShowUI.gameObject.SetActive(false);
                    dialogueCtrl.mask.gameObject.SetActive(false);
                    // Flag 19 and collection 30 record this event.
                    Controller.historyEvents[19] = true;
                    if (!Controller.eventCollections[30]) {
                        RecordController.GainEventCollection(30);
                    }
                }
                break;
            case 15: 
                // Guarded only by flag 20. Four lines and text 3481 are followed by a pass that
                // moves certain fleets from other factions to the winner.
                if (!Controller.historyEvents[20]) {
                    SoundController.Instance.PlayBackgroundMusic("Music/02Event");
                    dialogueCtrl.eventShowUI.anchoredPosition = dialogueCtrl.menuTransformUp;
                    dialogueCtrl.eventShowUI.gameObject.SetActive(true);
                    dialogueCtrl.eventShow.Show(winFaction, leader, counsellor, chiefStaff, 0);
                    dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformCenter, 0.2f);
                    yield return new WaitForSeconds(0.5f);

                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefStaff, LanguageCollect.Instance.GetMenuName(3477)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3478)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3479)));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3480)));
                    yield return StartCoroutine(dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3481)));

                    // Visits every faction id from 0 to factionNum - 1, skipping the winner and
                    // inactive factions. Unlike the relation loops in cases 6, 7, 12 and 14, this
                    // one starts at 0.
                    for(int i = 0; i < Informations.factionNum; i++) {
                        Faction faction = Informations.Instance.GetFaction(i);
                        if (faction.id != winFaction && faction.active == 1) {
                            // Walks the fleet list from the end because matching fleets are
                            // removed during the loop. Removing index j shifts only the entries
                            // after j, which have already been visited. With three fleets the
                            // order is 2, 1, 0, and removing index 1 leaves index 0 still to be
                            // checked.
                            for(int j = faction.fleets.Count - 1; j >= 0; j--) {
                                Fleet fleet = faction.fleets[j];
                                Commander fleetLeader = Informations.Instance.GetCommander(fleet.commander);
                                // A fleet changes sides only when its commander's species is 2.
                                if (fleetLeader.species == 2) {
                                    // The fleet moves from the old faction's list to the winner's,
                                    // and its faction field is set to 15, the same value as
                                    // winFaction in this case.
                                    faction.fleets.Remove(fleet);
                                    win.fleets.Add(fleet);
                                    fleet.faction = 15;
                                    // Only when the player is the winner. The collection index is
                                    // the commander id minus one, so commander 5 maps to index 4.
                                    // It is gained only if that index is listed in
                                    // Informations.commandnerArrays and is not yet collected. The
                                    // list is rebuilt from the array for every moved fleet.
                                    if (winFaction == Controller.playFaction) {
                                        int cIndex = fleet.commander - 1;
                                        List<int> commanderArray = new List<int>(Informations.commandnerArrays);
                                        if (!Controller.commanderCollections[cIndex] && commanderArray.Contains(cIndex)) {
                                            RecordController.GainCommanderCollection(cIndex);
                                        }
                                    }
                                    // The commander is removed as governor from the faction that
                                    // lost the fleet.
                                    faction.RemoveGovernor(fleet.commander);
                                    // If the player lost the fleet, a post held by that commander
                                    // is cleared to 0: counsellor first, otherwise marshal. The
                                    // speaker is then fetched again through player.GetCounsellor()
                                    // rather than the playerCounsellor read at entry, so it
                                    // reflects the cleared post.
                                    if (faction.id == Controller.playFaction) {
                                        if (faction.counsellor == fleet.commander) {
                                            faction.counsellor = 0;
                                        }
                                        else if (faction.marshal == fleet.commander) {
                                            faction.marshal = 0;
                                        }
                                        // Text 4105 is formatted with the player's leader title
                                        // and the departing commander's name.
                                        yield return StartCoroutine(dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(4105, LanguageCollect.Instance.GetMenuName(player.leaderTitle), LanguageCollect.Instance.GetMenuName(fleetLeader.name))));
                                    }
                                    else {
                                        // Losses by non-player factions are announced with text
                                        // 3795 and the commander's name.
                                        yield return StartCoroutine(dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3795, LanguageCollect.Instance.GetMenuName(fleetLeader.name))));
                                    }
                                }
                            }
                        }
                    }
                    // FactionFleetOut runs for faction 15 once every fleet has moved, followed by
                    // CreatePlanets and CreateFleets.
                    FactionFleetOut(15);
                    CreatePlanets();
                    CreateFleets();
                    dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformUp, 0.2f);
                    yield return new WaitForSeconds(0.2f);

                    dialogueCtrl.eventShowUI.gameObject.SetActive(false);
                    dialogueCtrl.mask.gameObject.SetActive(false);
                    // Flag 20 and collection 31 record this event.
                    Controller.historyEvents[20] = true;
                    if (!Controller.eventCollections[31]) {
                        RecordController.GainEventCollection(31);
                    }
                }
                break;
        }
        // Cancels a deadline set by case 13. It runs when the winner is not faction 13 and
        // towerHeavenTime is still later than the current month. With towerHeavenTime at 124, a
        // win in month 123 triggers it and a win in month 124 does not. The value is zeroed first,
        // so the block runs at most once per deadline.
        if (winFaction != 13 && Informations.Instance.towerHeavenTime > Controller.month) {
            Informations.Instance.towerHeavenTime = 0;
            // The mask is shown for the announcement and hidden again at the end of this block.
            dialogueCtrl.mask.gameObject.SetActive(true);
            // Text 3789 names the winner through win.name, which may already hold the name given
            // by the case above. It names the leader through the leader local read at entry.
            yield return StartCoroutine(dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3789, LanguageCollect.Instance.GetMenuName(win.name), LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommander(leader).name))));
            // When the player is faction 13, the counsellor local (the winner's counsellor read at
            // entry) speaks text 3805, then texts 2062 and 3790 follow. The player's faction loses
            // 50 prestige, the same amount passed as "50" into text 2062.
            if (Controller.playFaction == 13) {
                yield return StartCoroutine(dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3805, LanguageCollect.Instance.GetMenuName(win.name))));
                yield return StartCoroutine(dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(2062, "50")));
                yield return StartCoroutine(dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3790)));
                player.ModifyPrestige(-50);
            }
            else if (Controller.playFaction == winFaction) {
                yield return StartCoroutine(dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(2078, "50")));
                player.ModifyPrestige(50);
            }
            // The result of missionCtrl.CheckMission is yielded before the mask is hidden.
            yield return missionCtrl.CheckMission();
            dialogueCtrl.mask.gameObject.SetActive(false);
        }
    }
}
