/*
 * Decides after a turn whether the campaign is over and, if it is, plays the matching ending and
 * sends the game back to the start screen. ICheckGameEnding first builds flags from shared state:
 * the month, which factions are active, each rival's friendship record, planet counts and who owns
 * planet 40. It then runs at most one of three branches: victory, the player's defeat, or the
 * timed tower loss. Each scene is a chain of yielded dialogue coroutines on dialogueCtrl, and most
 * are framed by sliding the eventShowUI panel in and out. The victory and tower branches can set
 * history flags and unlock collection entries through RecordController, and every ending then sets
 * gameOver and names the StartGame level on fadeOut. The method is an iterator, so it does nothing
 * unless it is driven as a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class StrategyController : StateMachine
{
    /// <summary>
    /// Coroutine run once per turn to decide whether the campaign is over. Outcomes are checked in
    /// a fixed priority: any victory first, then the player's defeat, then the timed tower loss.
    /// Each ending plays its music and scenes in sequence, records history and collection unlocks,
    /// sets gameOver and queues the "StartGame" level. If no condition holds, it changes nothing
    /// and finishes without yielding, so play continues.
    /// </summary>
    public IEnumerator ICheckGameEnding()
    {
        // Victory kind: 0 means none, 1 means no rival is left, 2 means conquest by the player, 3
        // means the suzerain's triumph while the player is its vassal. Only one kind is chosen per
        // check.
        int win = 0;
        // Only the player's own active value sets this flag, after the rival loop. It is read only
        // in the branch after the victory test, so a defeat marked in the same check as a victory
        // is ignored.
        bool fail = false;
        // Stays true only if every other active faction counts the player as a friend. A single
        // hostile active faction blocks both planet-count victories.
        bool canWin = true;
        // Stays true only if no faction other than the player is active. This victory needs no
        // planet count.
        bool allIsFriend = true;
        // Starts false on every run and becomes true only if all three tower conditions hold
        // during this check, so nothing is carried over from an earlier turn.
        bool towerGameOver = false;

        // The timed loss is armed only while towerHeavenTime is positive, so 0 or less turns it
        // off. It fires once the month reaches that value, and only if faction 13 owns planet 40
        // at that moment. For example, with towerHeavenTime 120, month 119 never triggers it, and
        // month 120 or later does, provided the ownership holds.
        if (Informations.Instance.towerHeavenTime > 0 && Informations.Instance.towerHeavenTime <= Controller.month &&
            Informations.Instance.GetPlanet(40).faction == 13)
        {
            // Setting the flag ends nothing by itself. It blocks victory kinds 2 and 3, and it
            // selects the tower branch only if there is neither a victory nor a defeat.
            towerGameOver = true;
        }
        
        // The loop starts at 1, so index 0 is never treated as a rival. The player's own entry is
        // skipped inside the loop.
        for (int i = 1; i < Informations.factionNum; i++)
        {
            // Every index from 1 up to factionNum minus 1 is fetched, whatever its state. The test
            // below decides whether that faction matters for either flag.
            Faction faction = Informations.Instance.GetFaction(i);

            // Only factions whose active value is exactly 1 count as rivals. Any other value, such
            // as 2 (the value that marks the player's defeat below), leaves both flags untouched.
            if (faction.id != Controller.playFaction && faction.active == 1)
            {
                // Once any active rival is found, this flag cannot become true again, so the order
                // in which factions are visited does not change the result.
                allIsFriend = false;
                // Friendship is asked from the rival's side, CheckFriend(player), so the rival's
                // own record decides.
                if (!faction.CheckFriend(Controller.playFaction))
                {
                    // The loop does not stop here. Later factions are still visited, but nothing
                    // sets canWin back to true, so one hostile active rival anywhere in the list
                    // is enough to block the planet-count victories.
                    canWin = false;
                }
            }
        }

        // The player's faction is read only after the loop. Its own active value never affected
        // the two flags, because the loop skips the player's id.
        Faction player = Informations.Instance.GetFaction(Controller.playFaction);

        // Having no rival left wins even when the tower timer has already fired, and even when the
        // player is marked defeated, because victory is tested before both.
        if (allIsFriend)
        {
            // Kind 1 skips the planet checks completely. A player holding only 3 planets still
            // wins this way if no active rival is left.
            win = 1;
        }
        else if (!towerGameOver && canWin)
        {
            // A positive suzerain id means the player is a vassal. The id is used as a faction
            // index, so it must be a valid faction whenever it is above 0.
            if (player.suzerain > 0)
            {
                // A vassal's win counts once either the suzerain or the player holds 50 or more
                // planets. For example, a suzerain with 50 planets and a player with 3 still gives
                // kind 3.
                if (Informations.Instance.GetFaction(player.suzerain).planets.Count >= 50 ||
                    player.planets.Count >= 50)
                {
                    // The two counts are compared with 50 one at a time and are never added
                    // together. A suzerain with 30 planets and a player with 30 make 60 in total,
                    // yet neither reaches 50, so no victory is chosen.
                    win = 3;
                }
            }
            else
            {
                // An independent player needs 50 or more planets of its own. 49 is not enough.
                if (player.planets.Count >= 50)
                {
                    // This line is reached only when the tower timer has not fired and no active
                    // rival is hostile. If either condition fails, even 80 planets do not give
                    // kind 2.
                    win = 2;
                }
            }
        }

        // An active value of 2 marks the player as defeated. This is only acted on when no victory
        // was found.
        if (player.active == 2)
        {
            // The flag is worked out even when win is already set. The branch chain below tests
            // win first, so fail only matters while win is still 0.
            fail = true;
        }

        // These three ids are read once and reused by every scene below. The tower branch
        // overwrites them with the enemy's ids.
        int leader = player.leader;
        // The counsellor speaks the opening summary line for all three victory kinds and a line in
        // the leader-61 scene and in each faction scene. The tower branch reassigns this variable
        // to the enemy's counsellor.
        int counsellor = player.GetCounsellor();
        // The chief of staff opens every faction scene and the leader-61 scene, and it is passed
        // to the panel as its fourth argument in those scenes.
        int chiefStaff = player.GetChiefStaff();
        // Display strings are resolved through LanguageCollect before any branching, so every
        // scene below uses the same localized names.
        string leaderTitle = LanguageCollect.Instance.GetMenuName(player.leaderTitle);
        // The commander record for the player's leader supplies the name. leaderName is used only
        // in the vassal scene, where it fills message 3796 and, together with the suzerain
        // leader's name, message 3800.
        string leaderName = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommander(leader).name);
        // playerNmae fills the event line of kinds 1 and 2 and the vassal scene's message 3800.
        // The summary of kind 3 puts the suzerain's name in that place.
        string playerNmae = LanguageCollect.Instance.GetMenuName(player.name);
        // The victory music starts before the opening summary lines. It keeps playing through the
        // longer faction scene that follows.
        if (win > 0)
        {
            // The victory branch differs from both losing branches, which play Music/19Fail. The
            // call comes before any yield, so the track is already running when the first line
            // appears.
            SoundController.Instance.PlayBackgroundMusic("Music/18Win");

            // The opening summary is the counsellor's line followed by an event line that carries
            // the current time. Only kind 3 names the suzerain instead of the player.
            switch (win)
            {
                // Kind 1 passes only the leader title to the counsellor's line and no planet
                // count, because this victory does not depend on one.
                case 1:
                    yield return StartCoroutine(dialogueCtrl.TalkShort(counsellor,
                        LanguageCollect.Instance.GetMenuName(3484, leaderTitle), null, true));
                    // In each summary pair, the first line passes true as its last argument and
                    // the second passes false. All the scene lines further down pass false.
                    yield return StartCoroutine(dialogueCtrl.EventShort(
                        LanguageCollect.Instance.GetMenuName(3485, LanguageCollect.Instance.ShowTime(), playerNmae),
                        null, false));
                    break;
                // Kind 2 adds the player's planet count as text at the moment of the check. For
                // example, a player holding 53 planets sees 53 in message 3482, next to the leader
                // title.
                case 2:
                    yield return StartCoroutine(dialogueCtrl.TalkShort(counsellor,
                        LanguageCollect.Instance.GetMenuName(3482, leaderTitle, player.planets.Count.ToString()), null,
                        true));
                    // This mirrors the event line of kind 1 but uses message 3483. Both pass
                    // ShowTime first and the player's name second.
                    yield return StartCoroutine(dialogueCtrl.EventShort(
                        LanguageCollect.Instance.GetMenuName(3483, LanguageCollect.Instance.ShowTime(), playerNmae),
                        null, false));
                    break;
                case 3:

                    // This is reached only when suzerain is above 0, because kind 3 is set only
                    // inside that branch.
                    Faction suzerain = Informations.Instance.GetFaction(player.suzerain);
                    // The suzerain is fetched here only for its name. The vassal scene after the
                    // switch looks it up again in its own block.
                    string suzerainNmae = LanguageCollect.Instance.GetMenuName(suzerain.name);
                    // The speaker is still the player's own counsellor, so the vassal summary is
                    // spoken from the player's side even though it names the suzerain.
                    yield return StartCoroutine(dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance
                        .GetMenuName(3786, leaderTitle, suzerainNmae), null, true));
                    // The suzerain's name takes the place where kinds 1 and 2 put the player's
                    // name.
                    yield return StartCoroutine(dialogueCtrl.EventShort(
                        LanguageCollect.Instance.GetMenuName(3787, LanguageCollect.Instance.ShowTime(), suzerainNmae),
                        null, false));


                    break;
            }

            // Kind 3 replaces the per-faction ending: the else branches below run only for kinds 1
            // and 2. The special leader and the player's own faction scene are therefore skipped
            // when a vassal wins this way.
            if (win == 3)
            {
                // The lookup is repeated because the variable in the summary's case belongs to the
                // switch block and cannot be seen here.
                Faction suzerain = Informations.Instance.GetFaction(player.suzerain);
                string suzerainNmae = LanguageCollect.Instance.GetMenuName(suzerain.name);
                // suzerainTitle fills the reply of the player's leader, message 3797.
                string suzerainTitle = LanguageCollect.Instance.GetMenuName(suzerain.leaderTitle);
                // The suzerain's leader is a commander id, resolved the same way as the player's
                // leader above. Its name fills message 3800.
                string suzerainLeaderName = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommander(suzerain.leader).name);

                // The panel is placed at the top edge before it is shown, so AnchorTo slides it
                // down into the centre rather than popping it in.
                dialogueCtrl.eventShowUI.anchoredPosition = dialogueCtrl.menuTransformUp;
                // Only the panel scenes show this object. The summary lines before it run without
                // the panel.
                dialogueCtrl.eventShowUI.gameObject.SetActive(true);
                // The panel shows the suzerain's faction and officers, with the player's leader as
                // the last argument. This is the only call that passes a non-zero final value.
                dialogueCtrl.eventShow.Show(player.suzerain, suzerain.leader, suzerain.GetCounsellor(),suzerain.GetChiefStaff(), leader);
                dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformCenter, 0.2f);
                // The wait of 0.5 s is longer than the 0.2 s slide, so the panel is in place
                // before the first line appears.
                yield return new WaitForSeconds(0.5f);
                // Each StartCoroutine is yielded, so a line finishes before the next one starts.
                // Without the yield, all lines would run at the same time.
                yield return StartCoroutine(dialogueCtrl.RoomTalkShort(suzerain.leader, LanguageCollect.Instance.GetMenuName(3796, leaderName, suzerainNmae), null, false));
                // The player's leader speaks second, using the suzerain's title. The suzerain's
                // leader then speaks again, so the two alternate before the narration begins.
                yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader,
                    LanguageCollect.Instance.GetMenuName(3797, suzerainTitle), null, false));

               

                yield return StartCoroutine(dialogueCtrl.RoomTalkShort(suzerain.leader,
                    LanguageCollect.Instance.GetMenuName(3798), null, false));
               
                // From here the scene moves from RoomTalkShort, which is given a speaker id, to
                // EventShort, which is not. Three narration lines close the vassal ending.
                yield return StartCoroutine(dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3799), null, false));

                // Message 3800 receives three names in this order: the player's faction, the
                // player's leader and the suzerain's leader.
                yield return StartCoroutine(dialogueCtrl.EventShort(
                    LanguageCollect.Instance.GetMenuName(3800, playerNmae, leaderName, suzerainLeaderName), null, false));

                yield return StartCoroutine(dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3801), null, false));
                
                // Slide out first, then wait the same 0.2 s as the animation, and only then
                // deactivate. Deactivating earlier would cut the animation off. The mask is
                // cleared last so the map stays covered until the panel is gone.
                dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformUp, 0.2f);
                yield return new WaitForSeconds(0.2f);
                dialogueCtrl.eventShowUI.gameObject.SetActive(false);
                dialogueCtrl.mask.gameObject.SetActive(false);

                // The history flag and the collection unlock are recorded only after the full
                // scene has played. If the scene is interrupted, nothing is recorded.
                Controller.historyEvents[36] = true;

                // This check keeps an entry that is already unlocked from being granted again.
                if (!Controller.eventCollections[47])
                {
                    // Event 47 lies outside the faction range of 33 to 46 and differs from the 32
                    // used by the leader-61 ending, so no other shown ending unlocks this entry.
                    RecordController.GainEventCollection(47);
                }
            }
            else if (leader == 61)
            {
                // The leader test comes before the faction switch, so when leader 61 heads the
                // player's faction, that faction's own scene and rewards are skipped. For example,
                // if leader 61 led faction 5, messages 3486 to 3492 would play instead of 3514 to
                // 3520.
                dialogueCtrl.eventShowUI.anchoredPosition = dialogueCtrl.menuTransformUp;
                dialogueCtrl.eventShowUI.gameObject.SetActive(true);
                // The last argument is 0 here, unlike the vassal scene, so no extra figure is
                // shown alongside the faction's officers.
                dialogueCtrl.eventShow.Show(Controller.playFaction, leader, counsellor, chiefStaff, 0);
                dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformCenter, 0.2f);
                // Each panel scene spends at least 0.7 s in fixed waits, 0.5 s after the slide-in
                // and 0.2 s after the slide-out, on top of the time its dialogue lines take.
                yield return new WaitForSeconds(0.5f);

                // Messages 3486 to 3492 come just before the faction block, which starts at 3493.
                // The seven ids follow the same seven-line layout: four spoken lines and then
                // three narration lines.
                yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefStaff, LanguageCollect.Instance.GetMenuName(3486), null, false));

                yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader,
                    LanguageCollect.Instance.GetMenuName(3487), null, false));

                yield return StartCoroutine(dialogueCtrl.RoomTalkShort(counsellor,
                    LanguageCollect.Instance.GetMenuName(3488), null, false));

                yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader,
                    LanguageCollect.Instance.GetMenuName(3489), null, false));
                // The narration lines are given no speaker, so they read the same whoever holds
                // the offices of the faction.
                yield return StartCoroutine(dialogueCtrl.EventShort(
                    LanguageCollect.Instance.GetMenuName(3490), null, false));

                yield return StartCoroutine(dialogueCtrl.EventShort(
                    LanguageCollect.Instance.GetMenuName(3491), null, false));
                yield return StartCoroutine(dialogueCtrl.EventShort(
                    LanguageCollect.Instance.GetMenuName(3492), null, false));

                dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformUp, 0.2f);
                yield return new WaitForSeconds(0.2f);
                dialogueCtrl.eventShowUI.gameObject.SetActive(false);
                dialogueCtrl.mask.gameObject.SetActive(false);

                // The rewards for this leader ending go to different slots from any faction scene:
                // history 21, event 32 and commander 60.
                Controller.historyEvents[21] = true;

                if (!Controller.eventCollections[32])
                {
                    // History 21 and event 32 are what the faction formula gives for n equal to 1.
                    // Commander 60 does not fit 3n+1 for any whole n.
                    RecordController.GainEventCollection(32);
                }

                if (!Controller.commanderCollections[60])
                {
                    // The event unlock and the commander unlock are checked separately, so one can
                    // be granted while the other is already owned.
                    RecordController.GainCommanderCollection(60);
                }
            }
            else
            {
                // Only factions 2 to 15 have an ending scene. Any other faction gets the summary
                // lines and then the return, with no history flag or unlock.
                switch (Controller.playFaction)
                {
                    // Every case follows the same template: slide in, chief of staff, leader,
                    // counsellor, leader, three event lines, slide out, then rewards. Message ids
                    // advance by 7 per faction, starting at 3493 for faction 2.
                    case 2:

                        // Faction 2 uses messages 3493 to 3499, the first block of seven.
                        dialogueCtrl.eventShowUI.anchoredPosition = dialogueCtrl.menuTransformUp;
                        dialogueCtrl.eventShowUI.gameObject.SetActive(true);
                        // The panel receives the player's own faction and officers, with 0 as the
                        // last value, as in every faction case.
                        dialogueCtrl.eventShow.Show(Controller.playFaction, leader, counsellor, chiefStaff, 0);
                        dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformCenter, 0.2f);
                        yield return new WaitForSeconds(0.5f);
                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefStaff, LanguageCollect.Instance.GetMenuName(3493), null, false));
                       
                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader,
                            LanguageCollect.Instance.GetMenuName(3494), null, false));
                       
                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(counsellor,
                            LanguageCollect.Instance.GetMenuName(3495), null, false));
                       
                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader,
                            LanguageCollect.Instance.GetMenuName(3496), null, false));
                        // The three EventShort lines use the last three ids of the faction's block
                        // and close the scene.
                        yield return StartCoroutine(dialogueCtrl.EventShort(
                            LanguageCollect.Instance.GetMenuName(3497), null, false));
                       
                        yield return StartCoroutine(dialogueCtrl.EventShort(
                            LanguageCollect.Instance.GetMenuName(3498), null, false));
                        yield return StartCoroutine(dialogueCtrl.EventShort(
                            LanguageCollect.Instance.GetMenuName(3499), null, false));

                       
                        dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformUp, 0.2f);
                        yield return new WaitForSeconds(0.2f);
                        dialogueCtrl.eventShowUI.gameObject.SetActive(false);
                        // Each case takes down its own panel and mask. A new case that left out
                        // these four steps would leave both on screen when gameOver is set.
                        dialogueCtrl.mask.gameObject.SetActive(false);

                        // Across the cases, faction n sets historyEvents[n+20],
                        // eventCollections[n+31] and commanderCollections[3n+1]. For example,
                        // faction 2 gives 22, 33 and 7, and faction 15 gives 35, 46 and 46. Keep
                        // this mapping when adding a faction.
                        Controller.historyEvents[22] = true;

                        if (!Controller.eventCollections[33])
                        {
                            RecordController.GainEventCollection(33);
                        }

                        if (!Controller.commanderCollections[7])
                        {
                            RecordController.GainCommanderCollection(7);
                        }

                        // In C#, a case that has statements cannot fall through into the next one,
                        // so each case must end with break.
                        break;
                    // Faction 3 uses messages 3500 to 3506. By the mapping, it sets history 23,
                    // event 34 and commander 10.
                    case 3:
                        dialogueCtrl.eventShowUI.anchoredPosition = dialogueCtrl.menuTransformUp;
                        dialogueCtrl.eventShowUI.gameObject.SetActive(true);
                        dialogueCtrl.eventShow.Show(Controller.playFaction, leader, counsellor, chiefStaff, 0);
                        dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformCenter, 0.2f);
                        yield return new WaitForSeconds(0.5f);

                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefStaff, LanguageCollect.Instance.GetMenuName(3500), null, false));
                       
                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader,
                            LanguageCollect.Instance.GetMenuName(3501), null, false));
                      
                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(counsellor,
                            LanguageCollect.Instance.GetMenuName(3502), null, false));
                       
                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader,
                            LanguageCollect.Instance.GetMenuName(3503), null, false));
                        yield return StartCoroutine(dialogueCtrl.EventShort(
                            LanguageCollect.Instance.GetMenuName(3504), null, false));
                       
                        yield return StartCoroutine(dialogueCtrl.EventShort(
                            LanguageCollect.Instance.GetMenuName(3505), null, false));
                        yield return StartCoroutine(dialogueCtrl.EventShort(
                            LanguageCollect.Instance.GetMenuName(3506), null, false));
                       
                        dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformUp, 0.2f);
                        yield return new WaitForSeconds(0.2f);
                        dialogueCtrl.eventShowUI.gameObject.SetActive(false);
                        dialogueCtrl.mask.gameObject.SetActive(false);

                        Controller.historyEvents[23] = true;

                        if (!Controller.eventCollections[34])
                        {
                            RecordController.GainEventCollection(34);
                        }

                        if (!Controller.commanderCollections[10])
                        {
                            RecordController.GainCommanderCollection(10);
                        }

                        break;
                    // Faction 4 uses messages 3507 to 3513 and sets history 24, event 35 and
                    // commander 13. Commander 13 is a collection slot here and is unrelated to
                    // faction 13 below.
                    case 4:
                        dialogueCtrl.eventShowUI.anchoredPosition = dialogueCtrl.menuTransformUp;
                        dialogueCtrl.eventShowUI.gameObject.SetActive(true);
                        dialogueCtrl.eventShow.Show(Controller.playFaction, leader, counsellor, chiefStaff, 0);
                        dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformCenter, 0.2f);
                        yield return new WaitForSeconds(0.5f);

                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefStaff, LanguageCollect.Instance.GetMenuName(3507), null, false));
                        
                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader,
                            LanguageCollect.Instance.GetMenuName(3508), null, false));
                       
                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(counsellor,
                            LanguageCollect.Instance.GetMenuName(3509), null, false));
                       
                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader,
                            LanguageCollect.Instance.GetMenuName(3510), null, false));
                        yield return StartCoroutine(dialogueCtrl.EventShort(
                            LanguageCollect.Instance.GetMenuName(3511), null, false));
                       
                        yield return StartCoroutine(dialogueCtrl.EventShort(
                            LanguageCollect.Instance.GetMenuName(3512), null, false));
                        yield return StartCoroutine(dialogueCtrl.EventShort(
                            LanguageCollect.Instance.GetMenuName(3513), null, false));
                       
                        dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformUp, 0.2f);
                        yield return new WaitForSeconds(0.2f);
                        dialogueCtrl.eventShowUI.gameObject.SetActive(false);
                        dialogueCtrl.mask.gameObject.SetActive(false);

                        Controller.historyEvents[24] = true;

                        if (!Controller.eventCollections[35])
                        {
                            RecordController.GainEventCollection(35);
                        }

                        if (!Controller.commanderCollections[13])
                        {
                            RecordController.GainCommanderCollection(13);
                        }

                        break;
                    // Faction 5 uses messages 3514 to 3520 and sets history 25, event 36 and
                    // commander 16. Event 36 here and history 36 in the vassal ending are entries
                    // of different arrays.
                    case 5:
                        dialogueCtrl.eventShowUI.anchoredPosition = dialogueCtrl.menuTransformUp;
                        dialogueCtrl.eventShowUI.gameObject.SetActive(true);
                        dialogueCtrl.eventShow.Show(Controller.playFaction, leader, counsellor, chiefStaff, 0);
                        dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformCenter, 0.2f);
                        yield return new WaitForSeconds(0.5f);

                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefStaff, LanguageCollect.Instance.GetMenuName(3514), null, false));
                      
                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader,
                            LanguageCollect.Instance.GetMenuName(3515), null, false));

                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(counsellor,
                            LanguageCollect.Instance.GetMenuName(3516), null, false));
                      
                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader,
                            LanguageCollect.Instance.GetMenuName(3517), null, false));
                        yield return StartCoroutine(dialogueCtrl.EventShort(
                            LanguageCollect.Instance.GetMenuName(3518), null, false));
                      
                        yield return StartCoroutine(dialogueCtrl.EventShort(
                            LanguageCollect.Instance.GetMenuName(3519), null, false));
                        yield return StartCoroutine(dialogueCtrl.EventShort(
                            LanguageCollect.Instance.GetMenuName(3520), null, false));
                       
                        dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformUp, 0.2f);
                        yield return new WaitForSeconds(0.2f);
                        dialogueCtrl.eventShowUI.gameObject.SetActive(false);
                        dialogueCtrl.mask.gameObject.SetActive(false);

                        Controller.historyEvents[25] = true;

                        if (!Controller.eventCollections[36])
                        {
                            RecordController.GainEventCollection(36);
                        }

                        if (!Controller.commanderCollections[16])
                        {
                            RecordController.GainCommanderCollection(16);
                        }

                        break;
                    // Faction 6 uses messages 3521 to 3527 and sets history 26, event 37 and
                    // commander 19.
                    case 6:
                        dialogueCtrl.eventShowUI.anchoredPosition = dialogueCtrl.menuTransformUp;
                        dialogueCtrl.eventShowUI.gameObject.SetActive(true);
                        dialogueCtrl.eventShow.Show(Controller.playFaction, leader, counsellor, chiefStaff, 0);
                        dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformCenter, 0.2f);
                        yield return new WaitForSeconds(0.5f);

                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefStaff, LanguageCollect.Instance.GetMenuName(3521), null, false));
                       
                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader,
                            LanguageCollect.Instance.GetMenuName(3522), null, false));
                       
                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(counsellor,
                            LanguageCollect.Instance.GetMenuName(3523), null, false));
                       
                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader,
                            LanguageCollect.Instance.GetMenuName(3524), null, false));
                        yield return StartCoroutine(dialogueCtrl.EventShort(
                            LanguageCollect.Instance.GetMenuName(3525), null, false));
                       
                        yield return StartCoroutine(dialogueCtrl.EventShort(
                            LanguageCollect.Instance.GetMenuName(3526), null, false));
                        yield return StartCoroutine(dialogueCtrl.EventShort(
                            LanguageCollect.Instance.GetMenuName(3527), null, false));
                       

                        dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformUp, 0.2f);
                        yield return new WaitForSeconds(0.2f);
                        dialogueCtrl.eventShowUI.gameObject.SetActive(false);
                        dialogueCtrl.mask.gameObject.SetActive(false);

                        Controller.historyEvents[26] = true;

                        if (!Controller.eventCollections[37])
                        {
                            RecordController.GainEventCollection(37);
                        }

                        if (!Controller.commanderCollections[19])
                        {
                            RecordController.GainCommanderCollection(19);
                        }

                        break;
                    // Faction 7 uses messages 3528 to 3534. With n equal to 7, n+20, n+31 and 3n+1
                    // give history 27, event 38 and commander 22.
                    case 7:
                        dialogueCtrl.eventShowUI.anchoredPosition = dialogueCtrl.menuTransformUp;
                        dialogueCtrl.eventShowUI.gameObject.SetActive(true);
                        dialogueCtrl.eventShow.Show(Controller.playFaction, leader, counsellor, chiefStaff, 0);
                        dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformCenter, 0.2f);
                        yield return new WaitForSeconds(0.5f);
                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefStaff, LanguageCollect.Instance.GetMenuName(3528), null, false));
                       
                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader,
                            LanguageCollect.Instance.GetMenuName(3529), null, false));
                       
                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(counsellor,
                            LanguageCollect.Instance.GetMenuName(3530), null, false));
                       
                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader,
                            LanguageCollect.Instance.GetMenuName(3531), null, false));
                        yield return StartCoroutine(dialogueCtrl.EventShort(
                            LanguageCollect.Instance.GetMenuName(3532), null, false));
                       
                        yield return StartCoroutine(dialogueCtrl.EventShort(
                            LanguageCollect.Instance.GetMenuName(3533), null, false));
                        yield return StartCoroutine(dialogueCtrl.EventShort(
                            LanguageCollect.Instance.GetMenuName(3534), null, false));
                       
                        dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformUp, 0.2f);
                        yield return new WaitForSeconds(0.2f);
                        dialogueCtrl.eventShowUI.gameObject.SetActive(false);
                        dialogueCtrl.mask.gameObject.SetActive(false);

                        Controller.historyEvents[27] = true;

                        if (!Controller.eventCollections[38])
                        {
                            RecordController.GainEventCollection(38);
                        }

                        if (!Controller.commanderCollections[22])
                        {
                            RecordController.GainCommanderCollection(22);
                        }

                        break;
                    // Faction 8 uses messages 3535 to 3541 and sets history 28, event 39 and
                    // commander 25.
                    case 8:
                        dialogueCtrl.eventShowUI.anchoredPosition = dialogueCtrl.menuTransformUp;
                        dialogueCtrl.eventShowUI.gameObject.SetActive(true);
                        dialogueCtrl.eventShow.Show(Controller.playFaction, leader, counsellor, chiefStaff, 0);
                        dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformCenter, 0.2f);
                        yield return new WaitForSeconds(0.5f);
                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefStaff, LanguageCollect.Instance.GetMenuName(3535), null, false));
                       
                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader,
                            LanguageCollect.Instance.GetMenuName(3536), null, false));
                        
                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(counsellor,
                            LanguageCollect.Instance.GetMenuName(3537), null, false));
                       
                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader,
                            LanguageCollect.Instance.GetMenuName(3538), null, false));
                        yield return StartCoroutine(dialogueCtrl.EventShort(
                            LanguageCollect.Instance.GetMenuName(3539), null, false));
                       
                        yield return StartCoroutine(dialogueCtrl.EventShort(
                            LanguageCollect.Instance.GetMenuName(3540), null, false));
                        yield return StartCoroutine(dialogueCtrl.EventShort(
                            LanguageCollect.Instance.GetMenuName(3541), null, false));
                       
                        dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformUp, 0.2f);
                        yield return new WaitForSeconds(0.2f);
                        dialogueCtrl.eventShowUI.gameObject.SetActive(false);
                        dialogueCtrl.mask.gameObject.SetActive(false);

                        Controller.historyEvents[28] = true;

                        if (!Controller.eventCollections[39])
                        {
                            RecordController.GainEventCollection(39);
                        }

                        if (!Controller.commanderCollections[25])
                        {
                            RecordController.GainCommanderCollection(25);
                        }

                        break;
                    // Faction 9 uses messages 3542 to 3548 and sets history 29, event 40 and
                    // commander 28. Event 40 here and commander 40 of faction 13 are entries of
                    // different arrays.
                    case 9:
                        dialogueCtrl.eventShowUI.anchoredPosition = dialogueCtrl.menuTransformUp;
                        dialogueCtrl.eventShowUI.gameObject.SetActive(true);
                        dialogueCtrl.eventShow.Show(Controller.playFaction, leader, counsellor, chiefStaff, 0);
                        dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformCenter, 0.2f);
                        yield return new WaitForSeconds(0.5f);
                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefStaff, LanguageCollect.Instance.GetMenuName(3542), null, false));
                       
                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader,
                            LanguageCollect.Instance.GetMenuName(3543), null, false));
                       
                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(counsellor,
                            LanguageCollect.Instance.GetMenuName(3544), null, false));
                       
                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader,
                            LanguageCollect.Instance.GetMenuName(3545), null, false));
                        yield return StartCoroutine(dialogueCtrl.EventShort(
                            LanguageCollect.Instance.GetMenuName(3546), null, false));
                       
                        yield return StartCoroutine(dialogueCtrl.EventShort(
                            LanguageCollect.Instance.GetMenuName(3547), null, false));
                        yield return StartCoroutine(dialogueCtrl.EventShort(
                            LanguageCollect.Instance.GetMenuName(3548), null, false));
                       
                        dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformUp, 0.2f);
                        yield return new WaitForSeconds(0.2f);
                        dialogueCtrl.eventShowUI.gameObject.SetActive(false);
                        dialogueCtrl.mask.gameObject.SetActive(false);

                        Controller.historyEvents[29] = true;

                        if (!Controller.eventCollections[40])
                        {
                            RecordController.GainEventCollection(40);
                        }

                        if (!Controller.commanderCollections[28])
                        {
                            RecordController.GainCommanderCollection(28);
                        }

                        break;
                    // Faction 10 uses messages 3549 to 3555 and sets history 30, event 41 and
                    // commander 31.
                    case 10:
                        dialogueCtrl.eventShowUI.anchoredPosition = dialogueCtrl.menuTransformUp;
                        dialogueCtrl.eventShowUI.gameObject.SetActive(true);
                        dialogueCtrl.eventShow.Show(Controller.playFaction, leader, counsellor, chiefStaff, 0);
                        dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformCenter, 0.2f);
                        yield return new WaitForSeconds(0.5f);
                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefStaff, LanguageCollect.Instance.GetMenuName(3549), null, false));
                       
                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader,
                            LanguageCollect.Instance.GetMenuName(3550), null, false));
                       
                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(counsellor,
                            LanguageCollect.Instance.GetMenuName(3551), null, false));
                       
                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader,
                            LanguageCollect.Instance.GetMenuName(3552), null, false));
                        yield return StartCoroutine(dialogueCtrl.EventShort(
                            LanguageCollect.Instance.GetMenuName(3553), null, false));
                       
                        yield return StartCoroutine(dialogueCtrl.EventShort(
                            LanguageCollect.Instance.GetMenuName(3554), null, false));
                        yield return StartCoroutine(dialogueCtrl.EventShort(
                            LanguageCollect.Instance.GetMenuName(3555), null, false));
                       
                        dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformUp, 0.2f);
                        yield return new WaitForSeconds(0.2f);
                        dialogueCtrl.eventShowUI.gameObject.SetActive(false);
                        dialogueCtrl.mask.gameObject.SetActive(false);

                        Controller.historyEvents[30] = true;

                        if (!Controller.eventCollections[41])
                        {
                            RecordController.GainEventCollection(41);
                        }

                        if (!Controller.commanderCollections[31])
                        {
                            RecordController.GainCommanderCollection(31);
                        }

                        break;
                    // Faction 11 uses messages 3556 to 3562 and sets history 31, event 42 and
                    // commander 34. Commander 34 here and history 34 of faction 14 are entries of
                    // different arrays.
                    case 11:
                        dialogueCtrl.eventShowUI.anchoredPosition = dialogueCtrl.menuTransformUp;
                        dialogueCtrl.eventShowUI.gameObject.SetActive(true);
                        dialogueCtrl.eventShow.Show(Controller.playFaction, leader, counsellor, chiefStaff, 0);
                        dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformCenter, 0.2f);
                        yield return new WaitForSeconds(0.5f);
                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefStaff, LanguageCollect.Instance.GetMenuName(3556), null, false));
                       
                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader,
                            LanguageCollect.Instance.GetMenuName(3557), null, false));
                        
                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(counsellor,
                            LanguageCollect.Instance.GetMenuName(3558), null, false));
                       
                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader,
                            LanguageCollect.Instance.GetMenuName(3559), null, false));
                        yield return StartCoroutine(dialogueCtrl.EventShort(
                            LanguageCollect.Instance.GetMenuName(3560), null, false));
                      
                        yield return StartCoroutine(dialogueCtrl.EventShort(
                            LanguageCollect.Instance.GetMenuName(3561), null, false));
                        yield return StartCoroutine(dialogueCtrl.EventShort(
                            LanguageCollect.Instance.GetMenuName(3562), null, false));
                       
                        dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformUp, 0.2f);
                        yield return new WaitForSeconds(0.2f);
                        dialogueCtrl.eventShowUI.gameObject.SetActive(false);
                        dialogueCtrl.mask.gameObject.SetActive(false);

                        Controller.historyEvents[31] = true;

                        if (!Controller.eventCollections[42])
                        {
                            RecordController.GainEventCollection(42);
                        }

                        if (!Controller.commanderCollections[34])
                        {
                            RecordController.GainCommanderCollection(34);
                        }

                        break;
                    // Faction 12 uses messages 3563 to 3569 and sets history 32, event 43 and
                    // commander 37. Its block ends one id before 3570, the first line of the tower
                    // loss.
                    case 12:
                        dialogueCtrl.eventShowUI.anchoredPosition = dialogueCtrl.menuTransformUp;
                        dialogueCtrl.eventShowUI.gameObject.SetActive(true);
                        dialogueCtrl.eventShow.Show(Controller.playFaction, leader, counsellor, chiefStaff, 0);
                        dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformCenter, 0.2f);
                        yield return new WaitForSeconds(0.5f);
                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefStaff, LanguageCollect.Instance.GetMenuName(3563), null, false));
                        
                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader,
                            LanguageCollect.Instance.GetMenuName(3564), null, false));
                       
                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(counsellor,
                            LanguageCollect.Instance.GetMenuName(3565), null, false));
                        
                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader,
                            LanguageCollect.Instance.GetMenuName(3566), null, false));
                        yield return StartCoroutine(dialogueCtrl.EventShort(
                            LanguageCollect.Instance.GetMenuName(3567), null, false));
                       
                        yield return StartCoroutine(dialogueCtrl.EventShort(
                            LanguageCollect.Instance.GetMenuName(3568), null, false));
                        yield return StartCoroutine(dialogueCtrl.EventShort(
                            LanguageCollect.Instance.GetMenuName(3569), null, false));
                       
                        dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformUp, 0.2f);
                        yield return new WaitForSeconds(0.2f);
                        dialogueCtrl.eventShowUI.gameObject.SetActive(false);
                        dialogueCtrl.mask.gameObject.SetActive(false);

                        Controller.historyEvents[32] = true;

                        if (!Controller.eventCollections[43])
                        {
                            RecordController.GainEventCollection(43);
                        }

                        if (!Controller.commanderCollections[37])
                        {
                            RecordController.GainCommanderCollection(37);
                        }

                        break;
                    // Unlike the other cases, this scene has no second line from the leader. Its
                    // rewards (history 33, event 44, commander 40) are the same slots the tower
                    // ending below sets.
                    case 13:
                        // By the step of 7, faction 13's block would start at 3570. Its first line
                        // instead uses 3576, the last id before faction 14 starts at 3577, which
                        // leaves 3570 to the tower loss scene.
                        dialogueCtrl.eventShowUI.anchoredPosition = dialogueCtrl.menuTransformUp;
                        dialogueCtrl.eventShowUI.gameObject.SetActive(true);
                        dialogueCtrl.eventShow.Show(Controller.playFaction, leader, counsellor, chiefStaff, 0);
                        dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformCenter, 0.2f);
                        yield return new WaitForSeconds(0.5f);
                        // The first line uses id 3576, while the remaining lines use ids 3571 to
                        // 3575. Those ids are shared with the tower ending, so changing those
                        // texts affects both scenes.
                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefStaff, LanguageCollect.Instance.GetMenuName(3576), null, false));

                        // Because the leader's second line is missing, the counsellor follows the
                        // chief of staff directly, and the leader speaks only once, just before
                        // the narration.
                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(counsellor,
                            LanguageCollect.Instance.GetMenuName(3571), null, false));
                       
                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader,
                            LanguageCollect.Instance.GetMenuName(3572), null, false));
                       
                        yield return StartCoroutine(dialogueCtrl.EventShort(
                            LanguageCollect.Instance.GetMenuName(3573), null, false));
                       
                        yield return StartCoroutine(dialogueCtrl.EventShort(
                            LanguageCollect.Instance.GetMenuName(3574), null, false));
                        yield return StartCoroutine(dialogueCtrl.EventShort(
                            LanguageCollect.Instance.GetMenuName(3575), null, false));
                       

                        dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformUp, 0.2f);
                        yield return new WaitForSeconds(0.2f);
                        dialogueCtrl.eventShowUI.gameObject.SetActive(false);
                        dialogueCtrl.mask.gameObject.SetActive(false);

                        Controller.historyEvents[33] = true;

                        if (!Controller.eventCollections[44])
                        {
                            RecordController.GainEventCollection(44);
                        }

                        if (!Controller.commanderCollections[40])
                        {
                            RecordController.GainCommanderCollection(40);
                        }

                        break;
                    // Faction 14 uses messages 3577 to 3583 and sets history 34, event 45 and
                    // commander 43, so the step of 7 resumes after faction 13's shorter scene.
                    case 14:
                        dialogueCtrl.eventShowUI.anchoredPosition = dialogueCtrl.menuTransformUp;
                        dialogueCtrl.eventShowUI.gameObject.SetActive(true);
                        dialogueCtrl.eventShow.Show(Controller.playFaction, leader, counsellor, chiefStaff, 0);
                        dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformCenter, 0.2f);
                        yield return new WaitForSeconds(0.5f);
                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefStaff, LanguageCollect.Instance.GetMenuName(3577), null, false));
                       
                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader,
                            LanguageCollect.Instance.GetMenuName(3578), null, false));
                       
                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(counsellor,
                            LanguageCollect.Instance.GetMenuName(3579), null, false));
                      
                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader,
                            LanguageCollect.Instance.GetMenuName(3580), null, false));
                        yield return StartCoroutine(dialogueCtrl.EventShort(
                            LanguageCollect.Instance.GetMenuName(3581), null, false));
                       
                        yield return StartCoroutine(dialogueCtrl.EventShort(
                            LanguageCollect.Instance.GetMenuName(3582), null, false));
                        yield return StartCoroutine(dialogueCtrl.EventShort(
                            LanguageCollect.Instance.GetMenuName(3583), null, false));
                       
                        dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformUp, 0.2f);
                        yield return new WaitForSeconds(0.2f);
                        dialogueCtrl.eventShowUI.gameObject.SetActive(false);
                        dialogueCtrl.mask.gameObject.SetActive(false);

                        Controller.historyEvents[34] = true;

                        if (!Controller.eventCollections[45])
                        {
                            RecordController.GainEventCollection(45);
                        }

                        if (!Controller.commanderCollections[43])
                        {
                            RecordController.GainCommanderCollection(43);
                        }

                        break;
                    // Faction 15 uses messages 3584 to 3590, the last faction block.
                    case 15:
                        dialogueCtrl.eventShowUI.anchoredPosition = dialogueCtrl.menuTransformUp;
                        dialogueCtrl.eventShowUI.gameObject.SetActive(true);
                        dialogueCtrl.eventShow.Show(Controller.playFaction, leader, counsellor, chiefStaff, 0);
                        dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformCenter, 0.2f);
                        yield return new WaitForSeconds(0.5f);
                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefStaff, LanguageCollect.Instance.GetMenuName(3584), null, false));
                       
                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader,
                            LanguageCollect.Instance.GetMenuName(3585), null, false));
                       
                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(counsellor,
                            LanguageCollect.Instance.GetMenuName(3586), null, false));
                       
                        yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader,
                            LanguageCollect.Instance.GetMenuName(3587), null, false));
                        yield return StartCoroutine(dialogueCtrl.EventShort(
                            LanguageCollect.Instance.GetMenuName(3588), null, false));
                      
                        yield return StartCoroutine(dialogueCtrl.EventShort(
                            LanguageCollect.Instance.GetMenuName(3589), null, false));
                        yield return StartCoroutine(dialogueCtrl.EventShort(
                            LanguageCollect.Instance.GetMenuName(3590), null, false));
                       
                        dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformUp, 0.2f);
                        yield return new WaitForSeconds(0.2f);
                        dialogueCtrl.eventShowUI.gameObject.SetActive(false);
                        dialogueCtrl.mask.gameObject.SetActive(false);

                        Controller.historyEvents[35] = true;

                        if (!Controller.eventCollections[46])
                        {
                            RecordController.GainEventCollection(46);
                        }

                        // For faction 15, the event id and the commander id are both 46. They
                        // index separate arrays, so they do not clash.
                        if (!Controller.commanderCollections[46])
                        {
                            RecordController.GainCommanderCollection(46);
                        }

                        break;
                }
            }

            // gameOver is set only after every scene has finished. Setting it earlier could let
            // other code act on the ended game while dialogue is still running.
            gameOver = true;
            // This only names the level to load when the fade runs. The scene change itself
            // happens outside this method.
            fadeOut.SetLevelName("StartGame");
        }
        else if (fail)
        {
            // The defeat plays the fail music and a single line. It shows no panel, makes no mask
            // change and records nothing in history or collections.
            SoundController.Instance.PlayBackgroundMusic("Music/19Fail");
            // The line comes from message 2208 with no arguments, so it does not name the player's
            // faction or leader.
            string playerFacion = LanguageCollect.Instance.GetMenuName(2208);
            // Its last argument is true, like the first line of each victory summary.
            yield return StartCoroutine(dialogueCtrl.EventShort(playerFacion, null, true));
            // gameOver is set only after that single line has finished.
            gameOver = true;
            fadeOut.SetLevelName("StartGame");
        }
        else if (towerGameOver)
        {
            // The music is the same as for the defeat, but the tower loss then plays a full panel
            // scene.
            SoundController.Instance.PlayBackgroundMusic("Music/19Fail");

            // From here on, the scene uses faction 13's officers. The local leader, counsellor and
            // chiefStaff now refer to the enemy.
            Faction enemy = Informations.Instance.GetFaction(13);

            leader = enemy.leader;
            counsellor = enemy.GetCounsellor();
            chiefStaff = enemy.GetChiefStaff();
            dialogueCtrl.eventShowUI.anchoredPosition = dialogueCtrl.menuTransformUp;
            dialogueCtrl.eventShowUI.gameObject.SetActive(true);
            // The panel still shows the player's faction id, but the officers passed are the
            // enemy's.
            dialogueCtrl.eventShow.Show(Controller.playFaction, leader, counsellor, chiefStaff, 0);
            dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformCenter, 0.2f);
            yield return new WaitForSeconds(0.5f);

            // The speaker order of chief of staff, counsellor, then leader matches faction 13's
            // victory scene. Only this first id, 3570, is not shared with that scene.
            yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefStaff, LanguageCollect.Instance.GetMenuName(3570), null, false));

            yield return StartCoroutine(dialogueCtrl.RoomTalkShort(counsellor,
                LanguageCollect.Instance.GetMenuName(3571), null, false));
           
            yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader,
                LanguageCollect.Instance.GetMenuName(3572), null, false));
           
            // As in the victory version, three narration lines close the scene before the panel
            // slides out.
            yield return StartCoroutine(dialogueCtrl.EventShort(
                LanguageCollect.Instance.GetMenuName(3573), null, false));
           
            yield return StartCoroutine(dialogueCtrl.EventShort(
                LanguageCollect.Instance.GetMenuName(3574), null, false));

            yield return StartCoroutine(dialogueCtrl.EventShort(
                LanguageCollect.Instance.GetMenuName(3575), null, false));
           

            // Of the two losing branches, only this one shows the panel, so only this one has to
            // slide it out and clear the mask before ending.
            dialogueCtrl.eventShowUI.AnchorTo(dialogueCtrl.menuTransformUp, 0.2f);
            yield return new WaitForSeconds(0.2f);
            dialogueCtrl.eventShowUI.gameObject.SetActive(false);
            dialogueCtrl.mask.gameObject.SetActive(false);

            // The rewards are the same ones that case 13 of the victory scene grants. Either path
            // unlocks these entries, and the checks keep them from being granted twice.
            Controller.historyEvents[33] = true;

            // These unlocks do not depend on the player's faction, so reaching this ending grants
            // event 44 and commander 40 whichever faction the player led.
            if (!Controller.eventCollections[44])
            {
                RecordController.GainEventCollection(44);
            }

            if (!Controller.commanderCollections[40])
            {
                RecordController.GainCommanderCollection(40);
            }

            // The game ends and returns to the start screen just as in the other endings.
            gameOver = true;
            // This ends the game the same way as the victory and defeat branches. No branch stops
            // the coroutine early, so the method simply runs to its end once the level name is
            // set.
            fadeOut.SetLevelName("StartGame");
        }
    }
}
