/*
 * Runs at the start of a strategy turn. It first settles the player's current strategic mission,
 * then either returns to the main strategy state or holds a strategy meeting. At the meeting the
 * advisers report and each proposes one new mission. CheckAction is the entry coroutine: it
 * resolves a finished or expired mission through IMissionSuccess or IMissionFail, and when no
 * mission is left it runs IStrategyMeeting. IStrategyMeeting uses GetMilitaryAdvise and
 * GetAdministerAdvise to pick proposal kinds and stores the built missions in the two mission
 * fields. The button handlers later read those fields through SelectMission, which makes the
 * chosen proposal the active mission and moves to the mission UI state.
 */
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Audio;
using RTS;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// State of the strategy state machine; owner supplies the dialogue, advice and fade controllers
/// that every coroutine here drives.
/// </summary>
public class StrategyMissionShortCheckState : StrategyState
{
    /// <summary>
    /// Set only by an outcome of type 6. It stops the outcome coroutines from clearing the active
    /// mission.
    /// </summary>
    private bool isBreak;
    /// <summary>
    /// Military proposal built during the meeting, or null when the chief of staff proposes
    /// nothing. SelectMission reads it when the left button is clicked.
    /// </summary>
    private Mission militaryMission;
    /// <summary>
    /// Administrative proposal built during the meeting, or null when none applies. SelectMission
    /// reads it when the right button is clicked.
    /// </summary>
    private Mission AdministerMission;

    /// <summary>
    /// Clears both proposals and the break flag on every entry, so the buttons never act on
    /// missions left from an earlier meeting.
    /// </summary>
    public override void Enter()
    {
        base.Enter();
        isBreak = false;
        militaryMission = null;
        AdministerMission = null;

        // The dialogue mask stays on for as long as this state is active; Exit turns it off again.
        owner.dialogueCtrl.mask.SetActive(true);

        StartCoroutine(CheckAction());
    }
    /// <summary>
    /// Turns the mask off before base.Exit, which is the reverse of the order Enter uses.
    /// </summary>
    public override void Exit()
    {
        owner.dialogueCtrl.mask.SetActive(false);
        base.Exit();
    }
    /// <summary>
    /// Gives the player a short pause, then settles the mission in a fixed order. Success is tested
    /// before the deadline, so a mission that is met in its last month still counts as won.
    /// Example: monthLimit 30 and Controller.month 30 with CheckSuccess true goes to
    /// IMissionSuccess; with CheckSuccess false it goes to IMissionFail.
    /// </summary>
    IEnumerator CheckAction()
    {
        yield return new WaitForSeconds(0.5f);
        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        if (Informations.Instance.strategyMission != null)
        {
            // A mission that is neither complete nor past monthLimit is left as it is, and the
            // turn goes straight to the main state.
            if (Informations.Instance.strategyMission.CheckSuccess() == true)
            {
                yield return StartCoroutine(IMissionSuccess());
            }
            else if (Informations.Instance.strategyMission.monthLimit <= Controller.month)
            {
                yield return StartCoroutine(IMissionFail());
            }
        }
        // Tested again after resolution, because both outcome coroutines set strategyMission to
        // null when they finish. A settled mission therefore leads into a meeting in the same
        // turn.
        if (Informations.Instance.strategyMission == null)
        {
            yield return StartCoroutine(IStrategyMeeting());
        }
        else
        {
            // Reached while a mission is still running, and also after an outcome of type 6, which
            // keeps the mission set while the level name for the fade-out has already been
            // changed.
            owner.ChangeState<StrategyMainState>();
        }
    }
    /// <summary>
    /// Plays the failure sound and applies the mission's failType and failCount to the player. It
    /// then clears the mission unless the outcome ended the game. failType chooses what failCount
    /// means: an amount of prestige (0), gold (1) or supply (2), or a faction id (3 to 5).
    /// </summary>
    IEnumerator IMissionFail()
    {
        SoundController.Instance.PlaySound("Effect/UI/battleFail");

        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        Mission mission = Informations.Instance.strategyMission;
        string missionName = LanguageCollect.Instance.GetMenuName(mission.missionName);
        string dynamicText1 = "";

        // Builds the summary text. For amounts, the sign of failCount picks one of two text keys,
        // and the number shown is always non-negative. Example: failCount -20 under type 0 uses
        // key 2184 with "20".
        switch (mission.failType)
        {
            case 0:
                if (mission.failCount > 0) dynamicText1 = LanguageCollect.Instance.GetMenuName(2183, mission.failCount.ToString());
                else dynamicText1 = LanguageCollect.Instance.GetMenuName(2184, (-mission.failCount).ToString());
                break;
            case 1:
                if (mission.failCount > 0) dynamicText1 = LanguageCollect.Instance.GetMenuName(2185, mission.failCount.ToString());
                else dynamicText1 = LanguageCollect.Instance.GetMenuName(2186, (-mission.failCount).ToString());
                break;
            case 2:
                if (mission.failCount > 0) dynamicText1 = LanguageCollect.Instance.GetMenuName(2187, mission.failCount.ToString());
                else dynamicText1 = LanguageCollect.Instance.GetMenuName(2188, (-mission.failCount).ToString());
                break;
            case 3:
            case 4:
            case 5:
                // The text key is derived from the type: 2186 plus 3, 4 or 5 gives 2189, 2190 or
                // 2191. failCount is read as a faction id, and that faction's name fills the text.
                dynamicText1 = LanguageCollect.Instance.GetMenuName(2186 + mission.failType, LanguageCollect.Instance.GetMenuName(Informations.Instance.GetFaction(mission.failCount).name));
                break;
            case 6:
                dynamicText1 = LanguageCollect.Instance.GetMenuName(2193);
                break;
            case -1:
                dynamicText1 = LanguageCollect.Instance.GetMenuName(1842);
                break;
        }

        // Military missions (targets 1 to 11, as built in IStrategyMeeting) are announced by the
        // chief of staff. Administrative ones (targets 12 to 22) are announced by the counsellor.
        int whoSpeak = player.GetCounsellor();
        if (mission.target < 12) whoSpeak = player.GetChiefStaff();

        yield return StartCoroutine(owner.dialogueCtrl.TalkShort(whoSpeak, LanguageCollect.Instance.GetMenuName(2228, missionName)));  //对话：任务失败&currentMission
        // Each case shows its event text before it changes any state, so the player reads the
        // consequence before it takes effect.
        switch (mission.failType)
        {
            case 0:
                yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(2192, dynamicText1)));  //事件：防务点数&dynamicText1
                // The mission's sign is applied directly. Missions built in IStrategyMeeting carry
                // negative fail counts, so this lowers prestige.
                player.ModifyPrestige(mission.failCount);
                break;
            case 1:
                yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(2192, dynamicText1)));  //事件：防务点数&dynamicText1
                // Added raw with no floor, so gold can go below zero if failCount is larger than
                // the player's gold.
                player.gold += mission.failCount;
                break;
            case 2:
                yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(2192, dynamicText1)));  //事件：防务点数&dynamicText1
                player.supply += mission.failCount;
                break;
            case 3:
                // Type 3 makes the faction named by failCount hostile. How it does so depends on
                // the player's current ties, tested in this order: the player has a suzerain, the
                // target is the player's vassal, the target is an ally, or none of these.
                Faction enemy1 = Informations.Instance.GetFaction(mission.failCount);
                // A suzerain id above zero means the player is a vassal. Leaving that vassalage
                // costs 20 relation with the old suzerain and 50 prestige, the same figures the
                // event text shows as "20" and "50".
                if (player.suzerain > 0)
                {
                    yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(2202, LanguageCollect.Instance.GetMenuName(Informations.Instance.GetFaction(player.suzerain).name), LanguageCollect.Instance.GetMenuName(Informations.Instance.GetFaction(player.suzerain).name), "20", "50", LanguageCollect.Instance.GetMenuName(enemy1.name))));  //逆反目标
                    // When the target is itself the player's suzerain, the player breaks away and
                    // goes to war with that faction directly.
                    if (player.suzerain == enemy1.id)
                    {
                        enemy1.vassals.Remove(player.id);
                        player.ModifyRelation(player.suzerain, -20);
                        player.ModifyPrestige(-50);
                        player.suzerain = -1;
                        player.enemies.Add(enemy1.id);
                        enemy1.enemies.Add(player.id);
                    }
                    else
                    {
                        // Otherwise the player leaves its own suzerain first. The war is then
                        // declared on the target's suzerain if it has one, and on the target only
                        // if it is independent.
                        Informations.Instance.GetFaction(player.suzerain).vassals.Remove(player.id);
                        player.ModifyRelation(player.suzerain, -20);
                        player.ModifyPrestige(-50);
                        player.suzerain = -1;
                        // This goes to war with the overlord rather than the vassal target, and
                        // both sides record the war.
                        if (enemy1.suzerain > 0)
                        {
                            player.enemies.Add(enemy1.suzerain);
                            Informations.Instance.GetFaction(enemy1.suzerain).enemies.Add(player.id);
                        }
                        else
                        {
                            player.enemies.Add(enemy1.id);
                            enemy1.enemies.Add(player.id);
                        }
                    }
                }
                else if (player.vassals.Contains(enemy1.id))
                {
                    // A vassal target is released, suzerain -1, and at once becomes an enemy. Both
                    // lists are updated on both factions.
                    yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(2203, LanguageCollect.Instance.GetMenuName(enemy1.name))));  //独立
                    enemy1.suzerain = -1;
                    player.vassals.Remove(enemy1.id);
                    player.enemies.Add(enemy1.id);
                    enemy1.enemies.Add(player.id);
                }
                else if (player.allies.Contains(enemy1.id))
                {
                    // An ally target loses the alliance on both sides before war is recorded on
                    // both sides.
                    yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(2203, LanguageCollect.Instance.GetMenuName(enemy1.name))));  //独立
                    enemy1.allies.Remove(player.id);
                    player.allies.Remove(enemy1.id);
                    player.enemies.Add(enemy1.id);
                    enemy1.enemies.Add(player.id);
                }
                else
                {
                    // With no existing tie, the only change is a two-way war entry.
                    yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(2204, LanguageCollect.Instance.GetMenuName(enemy1.name))));  //结仇
                    player.enemies.Add(enemy1.id);
                    enemy1.enemies.Add(player.id);
                }
                break;
            case 4:
                // Type 4 makes peace. If the target's suzerain is at war with the player, that war
                // ends first. Then the war with the target itself ends if there is one. Both
                // events can fire in one call, each with its own message.
                Faction enemy2 = Informations.Instance.GetFaction(mission.failCount);
                if (enemy2.suzerain > 0 && player.enemies.Contains(enemy2.suzerain))
                {
                    yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(2205, LanguageCollect.Instance.GetMenuName(enemy2.name), LanguageCollect.Instance.GetMenuName(Informations.Instance.GetFaction(enemy2.suzerain).name))));  //逆反目标的宗主
                    player.enemies.Remove(enemy2.suzerain);
                    Informations.Instance.GetFaction(enemy2.suzerain).enemies.Remove(player.id);
                }
                // Checked on its own, not as an else, so peace with the overlord does not stop
                // peace with the target.
                if (player.enemies.Contains(enemy2.id) == true)
                {
                    yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(2206, LanguageCollect.Instance.GetMenuName(enemy2.name))));  //仇和解
                    player.enemies.Remove(enemy2.id);
                    enemy2.enemies.Remove(player.id);
                }
                break;
            case 5:
                // Type 5 turns the named faction into the player's vassal. The event text is shown
                // even if the faction is already the player's vassal, in which case nothing
                // changes.
                Faction enemy3 = Informations.Instance.GetFaction(mission.failCount);
                yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(2207, LanguageCollect.Instance.GetMenuName(enemy3.name))));  //宣战
                // Before the new bond, every tie the faction has is cut: its suzerain, its
                // vassals, its alliances and its wars. Each removal is mirrored on the other
                // faction, so no list on either side keeps a reference.
                if (enemy3.suzerain != Controller.playFaction)
                {
                    //解除宗主国
                    if (enemy3.suzerain > 0)
                    {
                        Informations.Instance.GetFaction(enemy3.suzerain).vassals.Remove(enemy3.id);
                        enemy3.suzerain = -1;
                    }
                    //解除附庸
                    for (int k = enemy3.vassals.Count - 1; k >= 0; k--)
                    {
                        // Each former vassal is made independent, suzerain -1. The list is cleared
                        // once after the loop, not inside it.
                        Informations.Instance.GetFaction(enemy3.vassals[k]).suzerain = -1;
                    }
                    enemy3.vassals.Clear();
                    //解除外交姿态
                    for (int k = enemy3.allies.Count - 1; k >= 0; k--)
                    {
                        // The faction is removed from each ally's list, walking backward; the
                        // faction's own list is then cleared in one step.
                        Informations.Instance.GetFaction(enemy3.allies[k]).allies.Remove(enemy3.id);
                    }
                    enemy3.allies.Clear();
                    //解除战争
                    for (int k = enemy3.enemies.Count - 1; k >= 0; k--)
                    {
                        // Every war with the absorbed faction ends on both sides, so the new
                        // vassal starts at peace with everyone.
                        Informations.Instance.GetFaction(enemy3.enemies[k]).enemies.Remove(enemy3.id);
                    }
                    enemy3.enemies.Clear();
                    // The bond is set on both sides: the faction points to the player and the
                    // player lists it as a vassal.
                    enemy3.suzerain = Controller.playFaction;
                    player.vassals.Add(enemy3.id);
                }
                break;
            case 6:
                yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(2208)));  //灭国结局
                // Type 6 sets the fade-out to go to the "StartGame" level and raises isBreak.
                // Because of the flag, the mission is not cleared below.
                isBreak = true;
                owner.fadeOut.SetLevelName("StartGame");
                break;
        }
        //结算
        if (!isBreak)
        {
            // Resets the progress counter together with the mission, so the next mission starts
            // from zero.
            Informations.Instance.strategyMissionCurrentCount = 0;
            Informations.Instance.strategyMission = null;
        }
    }
    /// <summary>
    /// Mirrors IMissionFail step for step, with the victory sound, successType and successCount,
    /// and the completion line key 2229 in place of 2228. Positive counts raise prestige, gold or
    /// supply, and types 3 to 6 change diplomacy exactly as on failure.
    /// </summary>
    IEnumerator IMissionSuccess()
    {
        SoundController.Instance.PlaySound("Effect/UI/battleWin");

        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        Mission mission = Informations.Instance.strategyMission;
        string missionName = LanguageCollect.Instance.GetMenuName(mission.missionName);
        string dynamicText1 = "";
        // The same key mapping as on failure. Example: successCount 40 under type 0 uses key 2183
        // with "40", and successType 4 uses key 2190 with the name of the faction whose id is
        // successCount.
        switch (mission.successType)
        {
            case 0:
                if (mission.successCount > 0) dynamicText1 = LanguageCollect.Instance.GetMenuName(2183, mission.successCount.ToString());
                else dynamicText1 = LanguageCollect.Instance.GetMenuName(2184, (-mission.successCount).ToString());
                break;
            case 1:
                if (mission.successCount > 0) dynamicText1 = LanguageCollect.Instance.GetMenuName(2185, mission.successCount.ToString());
                else dynamicText1 = LanguageCollect.Instance.GetMenuName(2186, (-mission.successCount).ToString());
                break;
            case 2:
                if (mission.successCount > 0) dynamicText1 = LanguageCollect.Instance.GetMenuName(2187, mission.successCount.ToString());
                else dynamicText1 = LanguageCollect.Instance.GetMenuName(2188, (-mission.successCount).ToString());
                break;
            case 3:
            case 4:
            case 5:
                dynamicText1 = LanguageCollect.Instance.GetMenuName(2186 + mission.successType, LanguageCollect.Instance.GetMenuName(Informations.Instance.GetFaction(mission.successCount).name));
                break;
            case 6:
                dynamicText1 = LanguageCollect.Instance.GetMenuName(2193);
                break;
            case -1:
                dynamicText1 = LanguageCollect.Instance.GetMenuName(1842);
                break;
        }

        // Targets below 12 are military and are reported by the chief of staff; all others by the
        // counsellor.
        int whoSpeak = player.GetCounsellor();
        if (mission.target < 12) whoSpeak = player.GetChiefStaff();

        yield return StartCoroutine(owner.dialogueCtrl.TalkShort(whoSpeak, LanguageCollect.Instance.GetMenuName(2229, missionName)));  //对话：任务完成&currentMission
        // Outcome types act the same as on failure; only the sign of the count differs in the
        // missions this file builds.
        switch (mission.successType)
        {
            case 0:
                yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(2192, dynamicText1)));  //事件：防务点数&dynamicText1
                player.ModifyPrestige(mission.successCount);
                break;
            case 1:
                yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(2192, dynamicText1)));  //事件：防务点数&dynamicText1
                player.gold += mission.successCount;
                break;
            case 2:
                yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(2192, dynamicText1)));  //事件：防务点数&dynamicText1
                player.supply += mission.successCount;
                break;
            case 3:
                Faction enemy1 = Informations.Instance.GetFaction(mission.successCount);
                // A "success" of type 3 still makes the player leave any suzerain, at the cost of
                // 20 relation and 50 prestige.
                if (player.suzerain > 0)
                {
                    yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(2202,LanguageCollect.Instance.GetMenuName(Informations.Instance.GetFaction(player.suzerain).name), LanguageCollect.Instance.GetMenuName(Informations.Instance.GetFaction(player.suzerain).name),"20", "50", LanguageCollect.Instance.GetMenuName(enemy1.name))));  //逆反目标
                    if (player.suzerain == enemy1.id)
                    {
                        enemy1.vassals.Remove(player.id);
                        player.ModifyRelation(player.suzerain, -20);
                        player.ModifyPrestige(-50);
                        player.suzerain = -1;
                        player.enemies.Add(enemy1.id);
                        enemy1.enemies.Add(player.id);
                    }
                    else
                    {
                        Informations.Instance.GetFaction(player.suzerain).vassals.Remove(player.id);
                        player.ModifyRelation(player.suzerain, -20);
                        player.ModifyPrestige(-50);
                        player.suzerain = -1;
                        if (enemy1.suzerain > 0)
                        {
                            player.enemies.Add(enemy1.suzerain);
                            Informations.Instance.GetFaction(enemy1.suzerain).enemies.Add(player.id);
                        }
                        else
                        {
                            player.enemies.Add(enemy1.id);
                            enemy1.enemies.Add(player.id);
                        }
                    }
                }
                else if (player.vassals.Contains(enemy1.id))
                {
                    yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(2203, LanguageCollect.Instance.GetMenuName(enemy1.name))));  //独立
                    enemy1.suzerain = -1;
                    player.vassals.Remove(enemy1.id);
                    player.enemies.Add(enemy1.id);
                    enemy1.enemies.Add(player.id);
                }
                else if (player.allies.Contains(enemy1.id))
                {
                    yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(2203, LanguageCollect.Instance.GetMenuName(enemy1.name))));  //独立
                    enemy1.allies.Remove(player.id);
                    player.allies.Remove(enemy1.id);
                    player.enemies.Add(enemy1.id);
                    enemy1.enemies.Add(player.id);
                }
                else {
                    yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(2204, LanguageCollect.Instance.GetMenuName(enemy1.name))));  //结仇
                    player.enemies.Add(enemy1.id);
                    enemy1.enemies.Add(player.id);
                }
                break;
            case 4:
                Faction enemy2 = Informations.Instance.GetFaction(mission.successCount);
                // Peace with the target's overlord is made first, then peace with the target,
                // exactly as in the failure branch.
                if (enemy2.suzerain > 0 && player.enemies.Contains(enemy2.suzerain))
                {
                    yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(2205, LanguageCollect.Instance.GetMenuName(enemy2.name), LanguageCollect.Instance.GetMenuName(Informations.Instance.GetFaction(enemy2.suzerain).name))));  //逆反目标的宗主
                    player.enemies.Remove(enemy2.suzerain);
                    Informations.Instance.GetFaction(enemy2.suzerain).enemies.Remove(player.id);
                }
                if (player.enemies.Contains(enemy2.id) == true)
                {
                    yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(2206, LanguageCollect.Instance.GetMenuName(enemy2.name))));  //仇和解
                    player.enemies.Remove(enemy2.id);
                    enemy2.enemies.Remove(player.id);
                }
                break;
            case 5:
                Faction enemy3 = Informations.Instance.GetFaction(mission.successCount);
                yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(2207, LanguageCollect.Instance.GetMenuName(enemy3.name))));  //宣战
                // A faction that is already the player's vassal is left untouched; any other
                // faction is detached from all its ties and bound to the player.
                if (enemy3.suzerain != Controller.playFaction)
                {
                    //解除宗主国
                    if (enemy3.suzerain > 0)
                    {
                        Informations.Instance.GetFaction(enemy3.suzerain).vassals.Remove(enemy3.id);
                        enemy3.suzerain = -1;
                    }
                    //解除附庸
                    for (int k = enemy3.vassals.Count - 1; k >= 0; k--)
                    {
                        Informations.Instance.GetFaction(enemy3.vassals[k]).suzerain = -1;
                    }
                    enemy3.vassals.Clear();
                    //解除外交姿态
                    for (int k = enemy3.allies.Count - 1; k >= 0; k--)
                    {
                        Informations.Instance.GetFaction(enemy3.allies[k]).allies.Remove(enemy3.id);
                    }
                    enemy3.allies.Clear();
                    //解除战争
                    for (int k = enemy3.enemies.Count - 1; k >= 0; k--)
                    {
                        Informations.Instance.GetFaction(enemy3.enemies[k]).enemies.Remove(enemy3.id);
                    }
                    enemy3.enemies.Clear();
                    enemy3.suzerain = Controller.playFaction;
                    player.vassals.Add(enemy3.id);
                }
                break;
            case 6:
                yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(2208)));  //灭国结局
                // Keeps the mission set so that CheckAction goes to the main state while the
                // fade-out level is set to "StartGame".
                isBreak = true;
                owner.fadeOut.SetLevelName("StartGame");
                break;
        }
        //结算
        if (!isBreak)
        {
            Informations.Instance.strategyMissionCurrentCount = 0;
            Informations.Instance.strategyMission = null;
        }
    }
    /// <summary>
    /// Runs the meeting as a scripted dialogue. It proceeds in a fixed order: the leader asks, the
    /// chief of staff reports on diplomacy and military strength, the counsellor reports on
    /// planets, economy and forts, and each adviser proposes a mission. It ends either on the
    /// advice panel or back in the main state.
    /// </summary>
    IEnumerator IStrategyMeeting()
    {
        SoundController.Instance.PlayBackgroundMusic("Music/02Event");
        Faction player = Informations.Instance.GetFaction(Controller.playFaction);

        yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(2123)));  //战略会议
        int counsellor = player.GetCounsellor();
        int chiefStaff = player.GetChiefStaff();
        // The event panel is placed at the top position first and then moved to the centre over
        // 0.2 seconds. The following half-second wait lets that move finish before anyone speaks.
        owner.dialogueCtrl.eventShowUI.anchoredPosition = owner.dialogueCtrl.menuTransformUp;
        owner.dialogueCtrl.eventShowUI.gameObject.SetActive(true);
        owner.dialogueCtrl.eventShow.Show(Controller.playFaction, player.leader, counsellor, chiefStaff, 0);
        owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformCenter, 0.2f);

        yield return new WaitForSeconds(0.5f);

        owner.dialogueCtrl.eventShow.Speak(player.leader);

        // The leader's question names the counsellor and the chief of staff, looked up as
        // commanders by their ids.
        yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.leader, LanguageCollect.Instance.GetMenuName(2101, LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommander(counsellor).name), LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommander(chiefStaff).name))));  //提问

        // The diplomatic report is assembled from fragments. Languages other than CN and TC get a
        // space between fragments, because those two scripts are written without word spaces.
        string speak1 = "";
        // Only ties that exist add a fragment. A faction with no suzerain, allies or vassals gets
        // only the enemy and strength fragments.
        if (player.suzerain > 0)
        {
            speak1 += LanguageCollect.Instance.GetMenuName(2102, LanguageCollect.Instance.GetMenuName(Informations.Instance.GetFaction(player.suzerain).name));  //宗主国对话
            if (Controller.languageSelect != "CN" && Controller.languageSelect != "TC") speak1 += " ";
        }
        // A single ally is named. With more allies, the first ally is named together with the
        // total count, using a different key.
        if (player.allies.Count == 1)
        {
            speak1 += LanguageCollect.Instance.GetMenuName(2103, LanguageCollect.Instance.GetMenuName(Informations.Instance.GetFaction(player.allies[0]).name));  //联盟国对话
            if (Controller.languageSelect != "CN" && Controller.languageSelect != "TC") speak1 += " ";
        }
        else if (player.allies.Count > 0)
        {
            speak1 += LanguageCollect.Instance.GetMenuName(2104, LanguageCollect.Instance.GetMenuName(Informations.Instance.GetFaction(player.allies[0]).name), player.allies.Count.ToString());  //联盟国对话（多国）
            if (Controller.languageSelect != "CN" && Controller.languageSelect != "TC") speak1 += " ";
        }

        // More than one vassal uses key 4605 with the count. Exactly one uses key 2105. No vassals
        // adds nothing.
        if (player.vassals.Count > 1)
        {
            speak1 += LanguageCollect.Instance.GetMenuName(4605, player.vassals.Count.ToString());  //属国对话
            if (Controller.languageSelect != "CN" && Controller.languageSelect != "TC") speak1 += " ";
        }
        else if (player.vassals.Count > 0)
        {
            speak1 += LanguageCollect.Instance.GetMenuName(2105, player.vassals.Count.ToString());  //属国对话
            if (Controller.languageSelect != "CN" && Controller.languageSelect != "TC") speak1 += " ";
        }
        // Unlike the other ties, having no enemies still adds a line (2108). One enemy is named.
        // With several, the first is named with the count.
        if (player.Enemies.Count == 0)
        {
            speak1 += LanguageCollect.Instance.GetMenuName(2108);  //仇敌对话
            if (Controller.languageSelect != "CN" && Controller.languageSelect != "TC") speak1 += " ";
        }
        else if (player.Enemies.Count == 1)
        {
            speak1 += LanguageCollect.Instance.GetMenuName(2106, LanguageCollect.Instance.GetMenuName(Informations.Instance.GetFaction(player.Enemies[0]).name));  //仇敌对话
             if (Controller.languageSelect != "CN" && Controller.languageSelect != "TC") speak1 += " ";
       }
        else if (player.Enemies.Count > 1)
        {
            speak1 += LanguageCollect.Instance.GetMenuName(2107,
                LanguageCollect.Instance.GetMenuName(Informations.Instance.GetFaction(player.Enemies[0]).name), player.Enemies.Count.ToString());  //仇敌对话（多国）
            if (Controller.languageSelect != "CN" && Controller.languageSelect != "TC") speak1 += " ";
        }
        // Strength is the summed cost of active fleets divided by the summed military rating of
        // their commanders. Fleets with a nonzero lost value are left out of both sums.
        int allCost = 0;
        int militaryCommand = 0;
        foreach (Fleet fleet in player.fleets)
        {
            if (fleet.lost == 0)
            {
                allCost += fleet.TotalCost;
                militaryCommand +=  Informations.Instance.GetCommander(fleet.commander).military;
            }
        }
        // Higher ratios pick weaker-force lines. Example: cost 450 over military 600 gives 0.75,
        // which is above 0.5 but not above 0.9, so key 2110 is used. With no active fleet both
        // sums are 0, the float division gives NaN, both tests are false and key 2111 is used.
        if ((float)allCost / (float)militaryCommand > 0.9f)
        {
            speak1 += LanguageCollect.Instance.GetMenuName(2109);   //军力低下对话
        }
        else if ((float)allCost / (float)militaryCommand > 0.5f)
        {
            speak1 +=  LanguageCollect.Instance.GetMenuName(2110);  //军力中等对话
        }
        else
        {
            speak1 += LanguageCollect.Instance.GetMenuName(2111);  //军力强大对话
            
        }
        // No separator follows the strength fragment, since it is always the last part of speak1.
        owner.dialogueCtrl.eventShow.Speak(chiefStaff);
        yield return StartCoroutine(owner.dialogueCtrl.TalkShort(chiefStaff, speak1));  //回答   

        string speak2 = "";
        // The counsellor's report opens with planet count, total trade and total industry in one
        // templated line.
        speak2 = LanguageCollect.Instance.GetMenuName(2112, player.planets.Count.ToString(), player.TotalTrade().ToString(), player.TotalIndustry().ToString());  //回答   
        if (Controller.languageSelect != "CN" && Controller.languageSelect != "TC") speak2 += " ";
        // A single owned planet with no forts is enough to switch the defence remark from 2114 to
        // 2113; the loop stops at the first one.
        bool needDefenceMission = false;
        foreach (int i in player.planets)
        {
            if (Informations.Instance.GetPlanet(i).FortCount() == 0)
            {
                needDefenceMission = true;
                break;
            }
        }
        if (needDefenceMission)
        {
            speak2 += LanguageCollect.Instance.GetMenuName(2113);  //内政回答
        }
        else
        {
            speak2 += LanguageCollect.Instance.GetMenuName(2114);  //内政回答
        }
        if (Controller.languageSelect != "CN" && Controller.languageSelect != "TC") speak2 += " ";
        // The hint header 2115 is added when any of the four target planets exists. Each hint
        // after it is added only when its own planet exists.
        if (player.GetTradeTargetPlanet() != null || player.GetIndustryTargetPlanet() != null || player.GetDefenceTargetPlanet() != null || player.GetLoyalTargetPlanet() != null)
        {
            speak2 += LanguageCollect.Instance.GetMenuName(2115);  //任务提示
            if (player.GetTradeTargetPlanet() != null)
            {
                speak2 += LanguageCollect.Instance.GetMenuName(2116, LanguageCollect.Instance.GetMenuName(player.GetTradeTargetPlanet().name));  //任务提示
            }
            if (player.GetIndustryTargetPlanet() != null)
            {
                speak2 += LanguageCollect.Instance.GetMenuName(2117, LanguageCollect.Instance.GetMenuName(player.GetIndustryTargetPlanet().name));  //任务提示
            }
            // The loyalty hint has an extra condition: loyalty must be below 70.
            if (player.GetLoyalTargetPlanet() != null && player.GetLoyalTargetPlanet().loyalty < 70)
            {
                speak2 += LanguageCollect.Instance.GetMenuName(2118, LanguageCollect.Instance.GetMenuName(player.GetLoyalTargetPlanet().name));  //任务提示
            }
            if (player.GetDefenceTargetPlanet() != null)
            {
                speak2 += LanguageCollect.Instance.GetMenuName(2119, LanguageCollect.Instance.GetMenuName(player.GetDefenceTargetPlanet().name));  //任务提示
            }
        }
        owner.dialogueCtrl.eventShow.Speak(counsellor);
        yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, speak2));  //回答   
        // Both proposal kinds are chosen before the leader asks for advice, so the question and
        // both answers always come in the same order.
        int militaryAdvise = GetMilitaryAdvise();
        int adminsterAdvise = GetAdministerAdvise();
        owner.dialogueCtrl.eventShow.Speak(player.leader);
        yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.leader, LanguageCollect.Instance.GetMenuName(2525)));  //提问
        string dynamicText1 = "";
        // Case 0 means no military proposal; militaryMission stays null and only the adviser's
        // remark is shown. Every other case builds a mission with a 12-month limit and prestige as
        // its reward and penalty.
        switch (militaryAdvise)
        {
            case 0:
                dynamicText1 = LanguageCollect.Instance.GetMenuName(2526);  //建议
                break;
            case 1:
                // The loop stops at the first enemy whose power times 1.3 is below the player's.
                // The list therefore holds one id, and the random pick always returns that enemy.
                List<int> ableFaction = new List<int>();
                for(int i = 0; i < player.Enemies.Count; i++)
                {
                    if(Informations.Instance.GetFaction(player.Enemies[i]).TotalPower()*1.3f < player.TotalPower())
                    {
                        ableFaction.Add(player.Enemies[i]);
                        break;
                    }
                }
                // Random.Range with int bounds excludes the upper bound, so it returns a valid
                // index. It relies on GetMilitaryAdvise having offered 1 only when such an enemy
                // exists.
                int faction1 = ableFaction[Random.Range(0, ableFaction.Count)];
                militaryMission = new Mission
                {
                    type = 1,
                    missionName = 2080,
                    target = 1,
                    targetCount = faction1,
                    monthLimit = Controller.month + 12,
                    successType = 0,
                    successCount = 50,
                    failType = 0,
                    failCount = -20
                };
                dynamicText1 = LanguageCollect.Instance.GetMenuName(2527, LanguageCollect.Instance.GetMenuName(Informations.Instance.GetFaction(faction1).name));  //建议
                break;
            // Case 2 has no target faction; targetCount is simply 1. It is offered whenever the
            // player has any enemy.
            case 2:
                militaryMission = new Mission
                {
                    type = 1,
                    missionName = 2081,
                    target = 2,
                    targetCount = 1,
                    monthLimit = Controller.month + 12,
                    successType = 0,
                    successCount = 20,
                    failType = 0,
                    failCount = -10
                };
                dynamicText1 = LanguageCollect.Instance.GetMenuName(2528);  //建议
                break;
            case 3:
                // Collects every enemy with at least two nearby pairs. Proximity counts each pair
                // of an active enemy fleet and an active player fleet closer than 16 units.
                // Example: one enemy fleet within range of two player fleets counts 2 and
                // qualifies.
                List<int> ableFaction3 = new List<int>();
                for(int i = 0; i < player.Enemies.Count;i++)
                {
                    int num = 0;
                    foreach(Fleet eFleet in Informations.Instance.GetFaction(player.Enemies[i]).fleets)
                    {
                        if(eFleet.lost ==0)
                        {
                            foreach(Fleet pFleet in player.fleets)
                            {
                                if(pFleet.lost ==0 && pFleet.point.Distance(eFleet.point) < 16f)
                                {
                                    num += 1;
                                }
                            }
                        }
                    }
                    if(num >= 2)
                    {
                        int faction = player.Enemies[i];
                        ableFaction3.Add(faction);
                    }
                }
                // One qualifying enemy is chosen at random, and targetCount2 holds the required
                // number, 2.
                int faction2 = ableFaction3[Random.Range(0, ableFaction3.Count)];
                militaryMission = new Mission
                {
                    type = 1,
                    missionName = 2082,
                    target = 3,
                    targetCount = faction2,
                    targetCount2 = 2,
                    monthLimit = Controller.month + 12,
                    successType = 0,
                    successCount = 40,
                    failType = 0,
                    failCount = -20
                };
                dynamicText1 = LanguageCollect.Instance.GetMenuName(2529, LanguageCollect.Instance.GetMenuName(Informations.Instance.GetFaction(faction2).name), LanguageCollect.Instance.GetMenuName(Informations.Instance.GetFaction(faction2).name));  //建议
                break;
            case 4:
                // Planet ids run from 1 to planetNum. A planet qualifies when its faction is 0 or
                // an enemy, and at least one active player fleet is within 16 units of it. The
                // inner break keeps each planet from being added more than once.
                List<int> ableFaction4 = new List<int>();
                for(int i = 1; i <= Informations.planetNum;i++)
                {
                    Planet planet = Informations.Instance.GetPlanet(i);
                    if(planet.faction ==0 || player.Enemies.Contains(planet.faction))
                    {
                        foreach(Fleet eFleet in player.fleets)
                        {
                            if(eFleet.lost ==0 && eFleet.point.Distance(planet.point) < 16f)
                            {
                                ableFaction4.Add(planet.id);
                                break;
                            }
                        }
                    }
                }
                // One qualifying planet is chosen at random, and its name fills both slots of key
                // 2530.
                int planet2 = ableFaction4[Random.Range(0, ableFaction4.Count)];
                militaryMission = new Mission
                {
                    type = 1,
                    missionName = 2083,
                    target = 4,
                    targetCount = planet2,
                    targetCount2 = 0,
                    monthLimit = Controller.month + 12,
                    successType = 0,
                    successCount = 30,
                    failType = 0,
                    failCount = -15
                };
                string dynamicText2 = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetPlanet(planet2).name);
                dynamicText1 = LanguageCollect.Instance.GetMenuName(2530, dynamicText2, dynamicText2);  //建议
                break;
            case 5:
                // The target is two planets more than the player owns now. Example: 9 planets
                // gives a target of 11.
                int needPlanet = player.planets.Count + 2;
                militaryMission = new Mission
                {
                    type = 1,
                    missionName = 2084,
                    target = 5,
                    targetCount = needPlanet,
                    targetCount2 = 0,
                    monthLimit = Controller.month + 12,
                    successType = 0,
                    successCount = 40,
                    failType = 0,
                    failCount = -20
                };
                dynamicText1 = LanguageCollect.Instance.GetMenuName(2531);  //建议
                break;
            case 6:
                // Starts at 5 and adds every unit in active fleets, so the target is 5 more units
                // than the player has now.
                int fleetCount6 = 5;
                foreach(Fleet fleet in player.fleets)
                {
                    if(fleet.lost ==0)
                    {
                        fleetCount6 += fleet.units.Count;
                    }
                }
                militaryMission = new Mission
                {
                    type = 1,
                    missionName = 2085,
                    target = 6,
                    targetCount = fleetCount6,
                    targetCount2 = 0,
                    monthLimit = Controller.month + 12,
                    successType = 0,
                    successCount = 35,
                    failType = 0,
                    failCount = -15
                };
                dynamicText1 = LanguageCollect.Instance.GetMenuName(2532);  //建议
                break;
            case 7:
                // Same pattern as cases 8 to 10: start at 3 and add one per active unit of the
                // matching Type (1 here, then 2, 3 and 4). The target is always 3 above the
                // current count.
                int needDD = 3;
                foreach(Fleet fleet in player.fleets)
                {
                    if(fleet.lost == 0)
                    {
                        foreach(Unit unit in fleet.units)
                        {
                            if(unit.Type == 1)
                            {
                                needDD++;
                            }
                        }
                    }
                }
                militaryMission = new Mission
                {
                    type = 1,
                    missionName = 2086,
                    target = 7,
                    targetCount = needDD,
                    targetCount2 = 0,
                    monthLimit = Controller.month + 12,
                    successType = 0,
                    successCount = 30,
                    failType = 0,
                    failCount = -15
                };
                dynamicText1 = LanguageCollect.Instance.GetMenuName(2533);  //建议
                break;
            case 8:
                int needCS = 3;
                foreach (Fleet fleet in player.fleets)
                {
                    if (fleet.lost == 0)
                    {
                        foreach (Unit unit in fleet.units)
                        {
                            if (unit.Type == 2)
                            {
                                needCS++;
                            }
                        }
                    }
                }
                militaryMission = new Mission
                {
                    type = 1,
                    missionName = 2087,
                    target = 8,
                    targetCount = needCS,
                    targetCount2 = 0,
                    monthLimit = Controller.month + 12,
                    successType = 0,
                    successCount = 30,
                    failType = 0,
                    failCount = -15
                };
                dynamicText1 = LanguageCollect.Instance.GetMenuName(2534);  //建议
                break;
            case 9:
                int needCA = 3;
                foreach (Fleet fleet in player.fleets)
                {
                    if (fleet.lost == 0)
                    {
                        foreach (Unit unit in fleet.units)
                        {
                            if (unit.Type == 3)
                            {
                                needCA++;
                            }
                        }
                    }
                }
                militaryMission = new Mission
                {
                    type = 1,
                    missionName = 2088,
                    target = 9,
                    targetCount = needCA,
                    targetCount2 = 0,
                    monthLimit = Controller.month + 12,
                    successType = 0,
                    successCount = 30,
                    failType = 0,
                    failCount = -15
                };
                dynamicText1 = LanguageCollect.Instance.GetMenuName(2535);  //建议
                break;
            case 10:
                int needBB = 3;
                foreach (Fleet fleet in player.fleets)
                {
                    if (fleet.lost == 0)
                    {
                        foreach (Unit unit in fleet.units)
                        {
                            if (unit.Type == 4)
                            {
                                needBB++;
                            }
                        }
                    }
                }
                militaryMission = new Mission
                {
                    type = 1,
                    missionName = 2089,
                    target = 10,
                    targetCount = needBB,
                    targetCount2 = 0,
                    monthLimit = Controller.month + 12,
                    successType = 0,
                    successCount = 30,
                    failType = 0,
                    failCount = -15
                };
                dynamicText1 = LanguageCollect.Instance.GetMenuName(2536);  //建议
                break;
            case 11:
                List<int> ableNewUnit = new List<int>();
                // Looks at the last three entries of buildableUnits. A unit mold qualifies when
                // the active fleets together hold fewer units of it than there are active fleets.
                // Example: 2 active fleets with 1 unit of mold M in total qualifies M.
                int unitNumber = player.buildableUnits.Count;
                for (int k = unitNumber-1; k>=unitNumber-3; k--)
                {
                    int num = 0;
                    int num2 = 0;
                    foreach(Fleet fleet in player.fleets)
                    {
                        if(fleet.lost ==0)
                        {
                            num++;
                            foreach(Unit unit in fleet.units)
                            {
                                if(unit.Mold == player.buildableUnits[k])
                                {
                                    num2++;
                                }
                            }
                        }
                    }
                    // num counts active fleets and num2 counts units of this mold among them. Both
                    // are rebuilt for each of the three molds.
                    if(num2 < num)
                    {
                        ableNewUnit.Add(player.buildableUnits[k]);
                    }
                }
                int unitMold = ableNewUnit[Random.Range(0,ableNewUnit.Count)];
                // The target count starts at 5 plus the existing units of the chosen mold.
                // Example: 1 existing unit gives a required total of 6, stored in targetCount2,
                // with the mold itself in targetCount.
                int num3 = 5;
                foreach(Fleet fleet in player.fleets)
                {
                    if(fleet.lost == 0)
                    {
                        foreach(Unit unit in fleet.units)
                        {
                            if(unit.Mold == unitMold)
                            {
                                num3++;
                            }
                        }
                    }
                }
                militaryMission = new Mission
                {
                    type = 1,
                    missionName = 2090,
                    target = 11,
                    targetCount = unitMold,
                    targetCount2 = num3,
                    monthLimit = Controller.month + 12,
                    successType = 0,
                    successCount = 40,
                    failType = 0,
                    failCount = -20
                };
                dynamicText1 = LanguageCollect.Instance.GetMenuName(2537, LanguageCollect.Instance.GetMenuName(Informations.Instance.GetUnitTypeData(unitMold).name));  //建议
                break;
        }
        owner.dialogueCtrl.eventShow.Speak(chiefStaff);
        yield return StartCoroutine(owner.dialogueCtrl.TalkShort(chiefStaff, dynamicText1));  //建议
        string dynamicText3 = "";
        // Case 0 leaves AdministerMission null. Cases 12 to 22 match the codes returned by
        // GetAdministerAdvise, and each builds a mission with needMissionResult 0 and a 12-month
        // limit.
        switch (adminsterAdvise)
        {
            case 0:
                dynamicText3 = LanguageCollect.Instance.GetMenuName(2538);  //建议
                break;
            case 12:
                // Five months of trade plus current gold, scaled down to thousands, truncated, and
                // scaled back, so the target is a whole thousand. Example: trade 800 and gold 3500
                // give 7500, then 7.5, then 7, so the target is 7000.
                int num3 = (int)((player.TotalTrade() * 5 + player.gold) * 0.001f) * 1000;
                AdministerMission = new Mission
                {
                    type = 1,
                    missionName = 2091,
                    needMissionResult = 0,
                    target = 12,
                    targetCount = num3,
                    targetCount2 = 0,
                    monthLimit = Controller.month + 12,
                    successType = 0,
                    successCount = 40,
                    failType = 0,
                    failCount = -20
                };
                dynamicText3 = LanguageCollect.Instance.GetMenuName(2539);  //建议
                break;
            case 13:
                // The same formula on industry and supply. Example: industry 600 and supply 2200
                // give 5200, so the target is 5000.
                int num4 = (int)((player.TotalIndustry() * 5 + player.supply) * 0.001f) * 1000;
                AdministerMission = new Mission
                {
                    type = 1,
                    missionName = 2092,
                    needMissionResult = 0,
                    target = 13,
                    targetCount = num4,
                    targetCount2 = 0,
                    monthLimit = Controller.month + 12,
                    successType = 0,
                    successCount = 40,
                    failType = 0,
                    failCount = -20
                };
                dynamicText3 = LanguageCollect.Instance.GetMenuName(2540);  //建议
                break;
            case 14:
                // Current trade plus 600, truncated to a multiple of ten. Example: trade 1234
                // gives 1834, then 183.4, so the target is 1830.
                int num5 = (int)((player.TotalTrade()+600) * 0.1f) * 10;
                AdministerMission = new Mission()
                {
                    type = 1,
                    missionName = 2093,
                    needMissionResult = 0,
                    target = 14,
                    targetCount = num5,
                    targetCount2 = 0,
                    monthLimit = Controller.month + 12,
                    successType = 0,
                    successCount = 35,
                    failType = 0,
                    failCount = -15
                };
                dynamicText3 = LanguageCollect.Instance.GetMenuName(2541);  //建议
                break;
            case 15:
                // The same as case 14 but for industry. Example: industry 905 gives 1505, so the
                // target is 1500.
                int num7 = (int)((player.TotalIndustry()+600) * 0.1f) * 10;
                AdministerMission = new Mission()
                {
                    type = 1,
                    missionName = 2094,
                    needMissionResult = 0,
                    target = 15,
                    targetCount = num7,
                    targetCount2 = 0,
                    monthLimit = Controller.month + 12,
                    successType = 0,
                    successCount = 35,
                    failType = 0,
                    failCount = -15
                };
                dynamicText3 = LanguageCollect.Instance.GetMenuName(2542);  //建议
                break;
            case 16:
                // The target is 10 more forts than the faction has in total. GetAdministerAdvise
                // offers this only when the five-forts-per-planet room is at least 10.
                int num9 = player.TotalFort() + 10;
                AdministerMission = new Mission()
                {
                    type = 1,
                    missionName = 2095,
                    needMissionResult = 0,
                    target = 16,
                    targetCount = num9,
                    targetCount2 = 0,
                    monthLimit = Controller.month + 12,
                    successType = 0,
                    successCount = 35,
                    failType = 0,
                    failCount = -15
                };
                dynamicText3 = LanguageCollect.Instance.GetMenuName(2543);  //建议
                break;
            case 17:
                // A policy is chosen at random from the available ones. The mission name is that
                // policy's name id rather than a fixed key, and targetCount holds the policy id.
                List<int> ableList17 = player.GetAblePolicy();
                int polic17 = ableList17[Random.Range(0, ableList17.Count)];
                AdministerMission = new Mission()
                {
                    type = 1,
                    missionName = Informations.Instance.GetPolicy(player.policyId, polic17).name,
                    needMissionResult = 0,
                    target = 17,
                    targetCount = polic17,
                    targetCount2 = 0,
                    monthLimit = Controller.month + 12,
                    successType = 0,
                    successCount = 30,
                    failType = 0,
                    failCount = -15
                };
                dynamicText3 = LanguageCollect.Instance.GetMenuName(2544, LanguageCollect.Instance.GetMenuName(Informations.Instance.GetPolicy(player.policyId, polic17).name));  //建议
                break;
            case 18:
                Planet planet18 = player.GetTradeTargetPlanet();
                int num18 = planet18.id;
                // The planet's trade plus 150, truncated to tens, and capped at tradeMax. Example:
                // trade 420 and tradeMax 600 give 570. With tradeMax 560 it would be capped at
                // 560.
                int need18 = (int)((planet18.trade + 150) * 0.1f) * 10;
                if (need18 > planet18.tradeMax) need18 = planet18.tradeMax;
                AdministerMission = new Mission()
                {
                    type = 1,
                    missionName = 2096,
                    needMissionResult = 0,
                    target = 18,
                    targetCount = num18,
                    targetCount2 = need18,
                    monthLimit = Controller.month + 12,
                    successType = 0,
                    successCount = 25,
                    failType = 0,
                    failCount = -10
                };
                string dynamicText5 = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetPlanet(num18).name);
                dynamicText3 = LanguageCollect.Instance.GetMenuName(2545, dynamicText5,dynamicText5);  //建议
                break;
            case 19:
                Planet planet20 = player.GetIndustryTargetPlanet();
                int num20 = planet20.id;
                // The same as case 18 for industry, capped at industryMax. Example: industry 333
                // gives 483, so the target is 480.
                int need20 = (int)((planet20.industry + 150) * 0.1f) * 10;
                if (need20 > planet20.industryMax) need20 = planet20.industryMax;
                AdministerMission = new Mission()
                {
                    type = 1,
                    missionName = 2097,
                    needMissionResult = 0,
                    target = 19,
                    targetCount = num20,
                    targetCount2 = need20,
                    monthLimit = Controller.month + 12,
                    successType = 0,
                    successCount = 25,
                    failType = 0,
                    failCount = -10
                };
                string dynamicText6 = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetPlanet(num20).name);
                dynamicText3 = LanguageCollect.Instance.GetMenuName(2546, dynamicText6, dynamicText6);  //建议
                break;
            case 20:
                Planet planet21 = player.GetLoyalTargetPlanet();
                int num21 = planet21.id;
                // Loyalty plus 40, truncated to a multiple of five, capped at 100. Example:
                // loyalty 57 gives 97, then 19.4, then 19, so the target is 95.
                int need21 = (int)((planet21.loyalty + 40) * 0.2f) * 5;
                if (need21 > 100) need21 = 100;
                AdministerMission = new Mission()
                {
                    type = 1,
                    missionName = 2098,
                    needMissionResult = 0,
                    target = 20,
                    targetCount = num21,
                    targetCount2 = need21,
                    monthLimit = Controller.month + 12,
                    successType = 0,
                    successCount = 30,
                    failType = 0,
                    failCount = -15
                };
                string dynamicText7 = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetPlanet(num21).name);
                dynamicText3 = LanguageCollect.Instance.GetMenuName(2547, dynamicText7, dynamicText7);  //建议
                break;
            case 21:
                Planet planet22 = player.GetDefenceTargetPlanet();
                int num22 = planet22.id;
                // Defence plus 300, truncated to tens, capped at defenceMax. Example: defence 415
                // and defenceMax 1000 give 715, so the target is 710.
                int need22 = (int)((planet22.defence + 300) * 0.1f) * 10;
                if (need22 > planet22.defenceMax) need22 = planet22.defenceMax;
                AdministerMission = new Mission()
                {
                    type = 1,
                    missionName = 2099,
                    needMissionResult = 0,
                    target = 21,
                    targetCount = num22,
                    targetCount2 = need22,
                    monthLimit = Controller.month + 12,
                    successType = 0,
                    successCount = 30,
                    failType = 0,
                    failCount = -15
                };
                string dynamicText8 = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetPlanet(num22).name);
                dynamicText3 = LanguageCollect.Instance.GetMenuName(2548, dynamicText8, dynamicText8);  //建议
                break;
            case 22:
                // Every owned planet with fewer than three forts is a candidate; one is chosen at
                // random and must reach 5 forts.
                List<int> ableList23 = new List<int>();
                foreach(int i in player.planets)
                {
                    if(Informations.Instance.GetPlanet(i).FortCount()<3)
                    {
                        ableList23.Add(i);
                    }
                }
                int planetid = ableList23[Random.Range(0, ableList23.Count)];
                AdministerMission = new Mission()
                {
                    type = 1,
                    missionName = 2100,
                    needMissionResult = 0,
                    target = 22,
                    targetCount = planetid,
                    targetCount2 = 5,
                    monthLimit = Controller.month + 12,
                    successType = 0,
                    successCount = 20,
                    failType = 0,
                    failCount = -10
                };
                string dynamicText9 = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetPlanet(planetid).name);
                dynamicText3 = LanguageCollect.Instance.GetMenuName(2549, dynamicText9, dynamicText9);  //建议
                break;
        }
        owner.dialogueCtrl.eventShow.Speak(counsellor);
        yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, dynamicText3));  //建议

        // With neither proposal, the meeting closes without the advice panel. skipMeeting is set
        // and the state goes straight back to the main strategy state.
        if (militaryMission == null && AdministerMission == null)
        {
            owner.dialogueCtrl.eventShow.Speak(player.leader);
            yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.leader, LanguageCollect.Instance.GetMenuName(2551)));  //决策
            owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformUp, 0.2f);
            yield return new WaitForSeconds(0.2f);
            owner.dialogueCtrl.eventShowUI.gameObject.SetActive(false);
            // Set on both exits of the meeting, and also in SelectMission.
            Informations.Instance.skipMeeting = true;
            owner.ChangeState<StrategyMainState>();
        }
        else
        {
            // The event panel slides up before the advice panel appears, and the two panels never
            // overlap on screen.
            owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformUp, 0.2f);
            yield return new WaitForSeconds(0.2f);
            // Waits for the panel to finish appearing before the buttons get their handlers, so a
            // click can only act once the panel is fully shown.
            yield return StartCoroutine(owner.adviseCtrl.Show(militaryMission, AdministerMission));
            if (militaryMission != null)
            {
                // Only a button whose proposal exists gets a handler. Each click starts
                // SelectMission, which reads the field at that moment.
                owner.adviseCtrl.leftButton.onClick.AddListener(() => { StartCoroutine(SelectMission(true)); });  //决策
            }
            if (AdministerMission != null)
            {
                owner.adviseCtrl.rightButton.onClick.AddListener(() => { StartCoroutine(SelectMission(false)); });  //决策
            }
        }
    }
    /// <summary>
    /// Commits one proposal: left is the military mission, right the administrative one. It shows
    /// the leader's decision line naming the adviser and the mission. It then resets the progress
    /// counter, stores the mission with the current month as its start, and switches to the short
    /// mission UI state.
    /// </summary>
    IEnumerator SelectMission(bool left)
    {
        SoundController.Instance.PlaySound("Effect/UI/buttonH");
        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformCenter, 0.2f);
        yield return StartCoroutine(owner.adviseCtrl.UIOut());
        // The adviser named in the decision line is looked up again here. It matches the one who
        // proposed the mission: the chief of staff for the left button, the counsellor for the
        // right.
        if(left == true)
        {
            string dynamicText1 = LanguageCollect.Instance.GetMenuName(2550, LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommander(player.GetChiefStaff()).name),LanguageCollect.Instance.GetMenuName(militaryMission.missionName));  //决策
            owner.dialogueCtrl.eventShow.Speak(player.leader);
            yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.leader, dynamicText1));  
            // The counter is reset before the mission is stored, so the new mission never sees
            // progress left over from the old one.
            Informations.Instance.strategyMissionCurrentCount = 0;
            Informations.Instance.strategyMission = militaryMission;
            Informations.Instance.strategyMissionBeginMonth = Controller.month;
        }
        else
        {
            string dynamicText1 = LanguageCollect.Instance.GetMenuName(2550, LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommander(player.GetCounsellor()).name), LanguageCollect.Instance.GetMenuName(AdministerMission.missionName));  //决策
            owner.dialogueCtrl.eventShow.Speak(player.leader);
            yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.leader, dynamicText1));  
            Informations.Instance.strategyMissionCurrentCount = 0;
            Informations.Instance.strategyMission = AdministerMission;
            Informations.Instance.strategyMissionBeginMonth = Controller.month;
        }
        Informations.Instance.skipMeeting = true;
        owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformUp, 0.2f);
        yield return new WaitForSeconds(0.2f);
        owner.dialogueCtrl.eventShowUI.gameObject.SetActive(false);
        // The state changes only after the event panel has slid up and been hidden.
        owner.ChangeState<StrategyMissionShortUIState>();
    }
    /// <summary>
    /// Returns a random code for a military proposal that is possible right now, or 0 if none is.
    /// Codes 1, 3 and 11 need Controller.Year to be at least 1022. The case code in
    /// IStrategyMeeting repeats each test, so the chosen case can find a target.
    /// </summary>
    int GetMilitaryAdvise()
    {
        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        List<int> listAble = new List<int>();
        //是否单挑
        if (Controller.Year >= 1022)
        {
            // Code 1 is added once if any enemy is weaker than the player by the 1.3 factor. Code
            // 3 is added once if any enemy has at least two close fleet pairs; each loop stops at
            // its first match.
            if (player.Enemies.Count > 0)
            {
                for(int i = 0; i < player.Enemies.Count; i++)
                {
                    if(Informations.Instance.GetFaction(player.Enemies[i]).TotalPower() * 1.3f < player.TotalPower())
                    {
                        listAble.Add(1);
                        break;
                    }
                }
                for(int i = 0; i < player.Enemies.Count; i++)
                {
                    int num = 0;
                    foreach(Fleet eFleet in Informations.Instance.GetFaction(player.Enemies[i]).fleets)
                    {
                        if(eFleet.lost ==0)
                        {
                            foreach(Fleet pFleet in player.fleets)
                            {
                                if(pFleet.lost ==0 && pFleet.point.Distance(eFleet.point)<16f)
                                {
                                    num++;
                                }
                            }
                        }
                    }
                    if(num >=2)
                    {
                        listAble.Add(3);
                        break;
                    }
                }
            }
        }
        //新单位
        if (Controller.Year >= 1022)
        {

            // Tests the last three buildable molds the same way case 11 does, and stops at the
            // first mold that qualifies.
            int unitNumber = player.buildableUnits.Count;
            bool listAble11 = false;
            for (int k = unitNumber - 1; k >= unitNumber - 3; k--)
            {
                int num = 0;
                int num2 = 0;
                foreach (Fleet fleet in player.fleets)
                {
                    if (fleet.lost == 0)
                    {
                        num++;
                        foreach (Unit unit in fleet.units)
                        {
                            if (unit.Mold == player.buildableUnits[k])
                            {
                                num2++;
                            }
                        }
                    }
                }
                if (num2 < num)
                {
                    listAble11 = true;
                    break;
                }
            }
            if (listAble11)
            {
                listAble.Add(11);
            }
        }
        //是否讨伐
        if (player.Enemies.Count > 0) listAble.Add(2);
        //是否征服
        for(int i = 1; i <= Informations.planetNum; i++)
        {
            // Code 4 is added once for every qualifying planet, not once in total, so conquest
            // gets more weight as more targets come into reach. Example: three such planets plus
            // codes 2 and 5 give {2,4,4,4,5}, so 4 is chosen with probability 3/5.
            Planet planet = Informations.Instance.GetPlanet(i);
            if (planet.faction == 0 || player.Enemies.Contains(planet.faction))
            {
                foreach(Fleet fleet in player.fleets)
                {
                    if(fleet.lost ==0 && fleet.point.Distance(planet.point)<16f)
                    {
                        listAble.Add(4);
                        break;
                    }
                }
            }
        }
        //是否扩张
        int fleetTotal = 0;
        int fleetDD = 0;
        int fleetCS = 0;
        int fleetCA = 0;
        int fleetBB = 0;
        int fleetNumber = 0;
        // Counts active fleets, their units, and the units of Types 1 to 4. The ratios below are
        // per fleet.
        foreach (Fleet fleet in player.fleets)
        {
            if (fleet.lost == 0)
            {
                fleetTotal += fleet.units.Count;
                fleetNumber++;
                foreach (Unit unit in fleet.units)
                {
                    if (unit.Type == 1) fleetDD++;
                    else if (unit.Type == 2) fleetCS++;
                    else if (unit.Type == 3) fleetCA++;
                    else if (unit.Type == 4) fleetBB++;
                }
            }
        }
        // Expansion (code 5) is offered while the player owns fewer than 68 planets.
        if (player.planets.Count < 68) listAble.Add(5);
        if (fleetNumber > 0)
        {
            // Integer division drops fractions. Example: 5 units of Type 1 over 2 fleets gives 2,
            // which is below 3, so code 7 is offered. Type 4 alone uses float division: 3 over 2
            // is 1.5, which is not below 1.5.
            if(fleetTotal / fleetNumber < 6)listAble.Add(6);
            if (fleetDD / fleetNumber < 3) listAble.Add(7);
            if(fleetCS/fleetNumber <3)listAble.Add(8);
            if(fleetCA/fleetNumber < 2)listAble.Add(9);
            if(((float)fleetBB / (float)fleetNumber) < 1.5f)listAble.Add(10);
        }
        //返回意见
        if (listAble.Count > 0) return listAble[Random.Range(0, listAble.Count)];
        // Reached only when no code was added; IStrategyMeeting then shows remark 2526 and
        // proposes nothing.
        return 0;
    }
    /// <summary>
    /// Returns a random code from 12 to 22 for an administrative proposal, or 0. Each code is added
    /// at most once, so all offered kinds are equally likely.
    /// </summary>
    int GetAdministerAdvise()
    {
        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        List<int> listAble = new List<int>();
        // The treasury, supply and total-growth codes (12 to 15) need Controller.Year to be at
        // least 1022. Gold or supply below 10000, or more than 800 room to grow, qualifies.
        if (Controller.Year >= 1022)
        {
            if (player.gold < 10000)
            {
                listAble.Add(12);
            }
            if (player.supply < 10000)
            {
                listAble.Add(13);
            }
            if(player.TotalTradeMax() - player.TotalTrade() > 800)
            {
                listAble.Add(14);
            }
            if(player.TotalIndustryMax() - player.TotalIndustry() > 800)
            {
                listAble.Add(15);
            }
        }
        // Room for forts is taken as five per planet. Example: 4 planets and 9 forts give 20 - 9 =
        // 11, which is at least 10, so code 16 is offered.
        if(player.planets.Count * 5 - player.TotalFort() >= 10)
        {
            listAble.Add(16);
        }
        // Offered only when the policy list is non-empty, so the random pick in case 17 always has
        // a candidate.
        if(player.GetAblePolicy().Count > 0)
        {
            listAble.Add(17);
        }
        // Each target-planet code needs that planet to exist and to have enough room: 150 for
        // trade and industry, 300 for defence, and loyalty at or below 60.
        if(player.GetTradeTargetPlanet()!=null)
        {
            Planet planet = player.GetTradeTargetPlanet();
            if(planet.tradeMax - planet.trade >= 150)
            {
                listAble.Add(18);
            }
        }
        if(player.GetIndustryTargetPlanet()!=null)
        {
            Planet planet = player.GetIndustryTargetPlanet();
            if(planet.industryMax - planet.industry>=150)
            {
                listAble.Add(19);
            }
        }
        if(player.GetLoyalTargetPlanet()!=null && player.GetLoyalTargetPlanet().loyalty <= 60)
        {
            listAble.Add(20);
        }
        if(player.GetDefenceTargetPlanet()!=null)
        {
            Planet planet = player.GetDefenceTargetPlanet();
            if(planet.defenceMax - planet.defence >= 300)
            {
                listAble.Add(21);
            }
        }
        // Code 22 needs one owned planet with fewer than three forts, the same test case 22 uses
        // to fill its candidate list.
        foreach(int i in player.planets)
        {
            if(Informations.Instance.GetPlanet(i).FortCount()<3)
            {
                listAble.Add(22);
                break;
            }
        }
        if (listAble.Count > 0) return listAble[Random.Range(0, listAble.Count)];
        // Zero leads to remark 2538 and leaves AdministerMission null.
        return 0;
    }
}
