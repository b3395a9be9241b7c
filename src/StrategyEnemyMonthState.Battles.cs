using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public partial class StrategyEnemyMonthState : StrategyState
{
    //救援
    IEnumerator GoHelpBattle(bool isAttack)
    {
        SoundController.Instance.PlaySound("Effect/UI/buttonH");

        yield return StartCoroutine(owner.dialogueCtrl.MoveOut());


        string speak = "";
        string speak2 = "";
        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        // Without a defence fleet the defender is the planet's owner, and its faction leader
        // speaks for it.
        int defenceFa = 0;
        int defenceCo = 0;
        if (BattleController.defenceFleet != null)
        {
            defenceFa = BattleController.defenceFleet.faction;
            defenceCo = BattleController.defenceFleet.commander;
        }
        else
        {
            defenceFa = Informations.Instance.GetPlanet(BattleController.planetId).faction;
            defenceCo = Informations.Instance.GetFaction(defenceFa).leader;
        }
        if (isAttack)
        {
            // The commander's line depends on whether the attacking faction is the player's
            // suzerain, the player's vassal, or neither. In every case joining the battle raises
            // the relation by 5, which matches the "5" shown in the event text.
            if (player.suzerain == BattleController.attackFleet.faction)
            {
                speak = LanguageCollect.Instance.GetMenuName(2259);
                speak2 = LanguageCollect.Instance.GetMenuName(2051, LanguageCollect.Instance.GetMenuName(Informations.Instance.GetFaction(BattleController.attackFleet.faction).name), "5");
                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(BattleController.attackFleet.commander, speak, null));
                yield return StartCoroutine(owner.dialogueCtrl.EventShort(speak2, null));

                player.ModifyRelation(BattleController.attackFleet.faction, 5);
            }
            else if (player.vassals.Contains(BattleController.attackFleet.faction))
            {
                speak = LanguageCollect.Instance.GetMenuName(2261, LanguageCollect.Instance.GetMenuName(player.leaderTitle));
                speak2 = LanguageCollect.Instance.GetMenuName(2051, LanguageCollect.Instance.GetMenuName(Informations.Instance.GetFaction(BattleController.attackFleet.faction).name), "5");
                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(BattleController.attackFleet.commander, speak, null));
                yield return StartCoroutine(owner.dialogueCtrl.EventShort(speak2, null));

                player.ModifyRelation(BattleController.attackFleet.faction, 5);
            }
            else
            {
                speak = LanguageCollect.Instance.GetMenuName(2263, LanguageCollect.Instance.GetMenuName(player.leaderTitle));
                speak2 = LanguageCollect.Instance.GetMenuName(2051, LanguageCollect.Instance.GetMenuName(Informations.Instance.GetFaction(BattleController.attackFleet.faction).name), "5");
                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(BattleController.attackFleet.commander, speak, null));
                yield return StartCoroutine(owner.dialogueCtrl.EventShort(speak2, null));

                player.ModifyRelation(BattleController.attackFleet.faction, 5);
            }

            // This value is replaced below before the battle starts.
            if (BattleController.defenceFleet != null)
                BattleController.noPlanetFleetType = 0;
            else
                BattleController.noPlanetFleetType = 1;

            //守軍への防御プロフ
            string speak4 = LanguageCollect.Instance.GetMenuName(2242, LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommander(defenceCo).name));
            // This requires an attacking aid fleet to be set when the player joins on the
            // attacking side.
            yield return StartCoroutine(owner.dialogueCtrl.TalkShort(BattleController.attackAidFleet.commander, speak4, null));
        }
        else
        {
            // This mirrors the attack branch, with the defending faction and commander taking the
            // place of the attacker's.
            if (player.suzerain == defenceFa)
            {
                speak = LanguageCollect.Instance.GetMenuName(2259);
                speak2 = LanguageCollect.Instance.GetMenuName(2051, LanguageCollect.Instance.GetMenuName(Informations.Instance.GetFaction(defenceFa).name), "5");
                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(defenceCo, speak, null));
                yield return StartCoroutine(owner.dialogueCtrl.EventShort(speak2, null));

                player.ModifyRelation(defenceFa, 5);
            }
            else if (player.vassals.Contains(defenceFa))
            {
                speak = LanguageCollect.Instance.GetMenuName(2261, LanguageCollect.Instance.GetMenuName(player.leaderTitle));
                speak2 = LanguageCollect.Instance.GetMenuName(2051, LanguageCollect.Instance.GetMenuName(Informations.Instance.GetFaction(defenceFa).name), "5");
                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(defenceCo, speak, null));
                yield return StartCoroutine(owner.dialogueCtrl.EventShort(speak2, null));

                player.ModifyRelation(defenceFa, 5);
            }
            else
            {
                speak = LanguageCollect.Instance.GetMenuName(2263, LanguageCollect.Instance.GetMenuName(player.leaderTitle));
                speak2 = LanguageCollect.Instance.GetMenuName(2051, LanguageCollect.Instance.GetMenuName(Informations.Instance.GetFaction(defenceFa).name), "5");
                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(defenceCo, speak, null));
                yield return StartCoroutine(owner.dialogueCtrl.EventShort(speak2, null));

                player.ModifyRelation(defenceFa, 5);
            }

            //攻軍への救援プロフ
            string speak4 = LanguageCollect.Instance.GetMenuName(2241, LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommander(BattleController.attackFleet.commander).name));
            // This requires a defending aid fleet to be set when the player joins on the defence
            // side.
            yield return StartCoroutine(owner.dialogueCtrl.TalkShort(BattleController.defenceAidFleet.commander, speak4, null));
        }
        // This overrides the noPlanetFleetType set in the attack branch, so the battle always
        // starts with type 0 when there is a defence fleet and 3 when there is not.
        if (BattleController.defenceFleet != null)
        {
            BattleController.systemId = owner.GetSystem(BattleController.defenceFleet.point);
            BattleController.noPlanetFleetType = 0;
        }
        else
        {
            BattleController.systemId = BattleController.planetId;
            BattleController.noPlanetFleetType = 3;
        }


        // Planet battles count into planetWarCount and space battles into spaceWarCount. Both
        // arrays are indexed from zero while the ids start at 1, so planet 1 uses slot 0. In a
        // space battle systemId must already be set, which is why the block above runs first.
        if (BattleController.planetId > 0)
            Informations.Instance.planetWarCount[BattleController.planetId - 1]++;
        else
            Informations.Instance.spaceWarCount[BattleController.systemId - 1]++;


        // The camera move is started without waiting for it, so it runs alongside the fade.
        // Setting isBreak and the level name hands control to the Battle scene, and nothing after
        // this point runs in the current flow.
        StartCoroutine(owner.ICameraGoToWar());
        isBreak = true;
        owner.fadeOut.SetLevelName("Battle");
    }

    /// <summary>
    /// Refusing lowers the relation with the side that asked by 5. No battle report is written and
    /// no war is counted here.
    /// </summary>
    IEnumerator NoHelpBattle(bool isAttack)
    {
        SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
        yield return StartCoroutine(owner.dialogueCtrl.MoveOut());

        string speak = "";
        string speak2 = "";
        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        if (isAttack)
        {
            // The line depends on whether the asking faction is the player's suzerain, the
            // player's vassal, or neither. The penalty is the same in every case.
            if (player.suzerain == BattleController.attackFleet.faction)
            {
                speak = LanguageCollect.Instance.GetMenuName(2260, LanguageCollect.Instance.GetMenuName(player.leaderTitle));
                speak2 = LanguageCollect.Instance.GetMenuName(2079, LanguageCollect.Instance.GetMenuName(Informations.Instance.GetFaction(BattleController.attackFleet.faction).name), "5");
                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(BattleController.attackFleet.commander, speak, null));
                yield return StartCoroutine(owner.dialogueCtrl.EventShort(speak2, null));

                player.ModifyRelation(BattleController.attackFleet.faction, -5);
            }
            else if (player.vassals.Contains(BattleController.attackFleet.faction))
            {
                speak = LanguageCollect.Instance.GetMenuName(2262, LanguageCollect.Instance.GetMenuName(player.leaderTitle));
                speak2 = LanguageCollect.Instance.GetMenuName(2079, LanguageCollect.Instance.GetMenuName(Informations.Instance.GetFaction(BattleController.attackFleet.faction).name), "5");
                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(BattleController.attackFleet.commander, speak, null));
                yield return StartCoroutine(owner.dialogueCtrl.EventShort(speak2, null));

                player.ModifyRelation(BattleController.attackFleet.faction, -5);
            }
            else
            {
                speak = LanguageCollect.Instance.GetMenuName(2264, LanguageCollect.Instance.GetMenuName(player.leaderTitle));
                speak2 = LanguageCollect.Instance.GetMenuName(2079, LanguageCollect.Instance.GetMenuName(Informations.Instance.GetFaction(BattleController.attackFleet.faction).name), "5");
                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(BattleController.attackFleet.commander, speak, null));
                yield return StartCoroutine(owner.dialogueCtrl.EventShort(speak2, null));

                player.ModifyRelation(BattleController.attackFleet.faction, -5);
            }
        }
        else
        {
            int defenceFa = 0;
            int defenceCo = 0;
            if (BattleController.defenceFleet != null)
            {
                defenceFa = BattleController.defenceFleet.faction;
                defenceCo = BattleController.defenceFleet.commander;
            }
            else
            {
                defenceFa = Informations.Instance.GetPlanet(BattleController.planetId).faction;
                defenceCo = Informations.Instance.GetFaction(defenceFa).leader;
            }
            if (player.suzerain == defenceFa)
            {
                speak = LanguageCollect.Instance.GetMenuName(2260, LanguageCollect.Instance.GetMenuName(player.leaderTitle));
                speak2 = LanguageCollect.Instance.GetMenuName(2079, LanguageCollect.Instance.GetMenuName(Informations.Instance.GetFaction(defenceFa).name), "5");
                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(defenceCo, speak, null));
                yield return StartCoroutine(owner.dialogueCtrl.EventShort(speak2, null));

                player.ModifyRelation(defenceFa, -5);
            }
            else if (player.vassals.Contains(defenceFa))
            {
                speak = LanguageCollect.Instance.GetMenuName(2262, LanguageCollect.Instance.GetMenuName(player.leaderTitle));
                speak2 = LanguageCollect.Instance.GetMenuName(2079, LanguageCollect.Instance.GetMenuName(Informations.Instance.GetFaction(defenceFa).name), "5");
                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(defenceCo, speak, null));
                yield return StartCoroutine(owner.dialogueCtrl.EventShort(speak2, null));

                player.ModifyRelation(defenceFa, -5);
            }
            else
            {
                speak = LanguageCollect.Instance.GetMenuName(2264, LanguageCollect.Instance.GetMenuName(player.leaderTitle));
                speak2 = LanguageCollect.Instance.GetMenuName(2079, LanguageCollect.Instance.GetMenuName(Informations.Instance.GetFaction(defenceFa).name), "5");
                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(defenceCo, speak, null));
                yield return StartCoroutine(owner.dialogueCtrl.EventShort(speak2, null));

                player.ModifyRelation(defenceFa, -5);
            }

        }
        // The short pause lets the last event text settle before the caller continues.
        yield return new WaitForSeconds(0.2f);
    }

    IEnumerator AutoBattle(bool playerFight)
    {
        // The dialogue panel may already be closed when this is entered, and moving it out again
        // is skipped.
        if (owner.dialogueCtrl.gameObject.activeSelf)
            yield return StartCoroutine(owner.dialogueCtrl.MoveOut());

        Planet planet = null;
        int defenceFaction = 0;
        int defenceCommander = 0;

        // planet stays null for a space battle, and the auto battle receives null in that case.
        if (BattleController.planetId > 0)
        {
            planet = Informations.Instance.GetPlanet(BattleController.planetId);
        }

        if (BattleController.defenceFleet != null)
        {
            BattleController.systemId = owner.GetSystem(BattleController.defenceFleet.point);
            BattleController.noPlanetFleetType = 0;
            defenceFaction = BattleController.defenceFleet.faction;
            defenceCommander = BattleController.defenceFleet.commander;
        }
        else
        {
            // When there is no defence fleet, this needs planet to have been loaded above, so
            // planetId must be greater than 0 here.
            BattleController.systemId = BattleController.planetId;
            defenceFaction = planet.faction;
            defenceCommander = Informations.Instance.GetFaction(defenceFaction).GetCounsellor();

            // The type records the player's role in a planet defence: 1 when the player sent the
            // attacking aid fleet, 2 when the player owns the planet, 3 otherwise.
            if (BattleController.attackAidFleet != null && BattleController.attackAidFleet.faction == Controller.playFaction)
                BattleController.noPlanetFleetType = 1;
            else if (planet.faction == Controller.playFaction)
                BattleController.noPlanetFleetType = 2;
            else
                BattleController.noPlanetFleetType = 3;
        }

        if (BattleController.planetId > 0)
            Informations.Instance.planetWarCount[BattleController.planetId - 1]++;
        else
            Informations.Instance.spaceWarCount[BattleController.systemId - 1]++;

        //結果
        int result = owner.autoCtrl.AutoBattle(BattleController.attackFleet, BattleController.defenceFleet, BattleController.attackAidFleet, BattleController.defenceAidFleet, planet);

        string playPlayerLeaderTitle;
        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        playPlayerLeaderTitle = LanguageCollect.Instance.GetMenuName(player.leaderTitle);
        // The same result code gets mirrored lines depending on the player's side. Result 0 gives
        // line 4078 to the attacking aid commander but line 4081 to the defender, and result 2
        // gives the reverse. Any other result shows no line, and the report is still written.
        if (BattleController.attackAidFleet != null && BattleController.attackAidFleet.faction == Controller.playFaction)
        {
            // Only the first matching role speaks, so a player who is both the defender and the
            // aid fleet's owner hears the defending commander.
            if (result == 0)
                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(BattleController.attackAidFleet.commander, LanguageCollect.Instance.GetMenuName(4078, playPlayerLeaderTitle), null));
            else if (result == 2)
                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(BattleController.attackAidFleet.commander, LanguageCollect.Instance.GetMenuName(4081, playPlayerLeaderTitle), null));
            else if (result == 1)
                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(BattleController.attackAidFleet.commander, LanguageCollect.Instance.GetMenuName(4079, playPlayerLeaderTitle), null));
        }
        else if (defenceFaction == Controller.playFaction)
        {
            if (result == 0)
                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(defenceCommander, LanguageCollect.Instance.GetMenuName(4081, playPlayerLeaderTitle), null));
            else if (result == 2)
                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(defenceCommander, LanguageCollect.Instance.GetMenuName(4078, playPlayerLeaderTitle), null));
            else if (result == 1)
                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(defenceCommander, LanguageCollect.Instance.GetMenuName(4080, playPlayerLeaderTitle), null));
        }
        else if (BattleController.defenceAidFleet != null && BattleController.defenceAidFleet.faction == Controller.playFaction)
        {
            if (result == 0)
                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(BattleController.defenceAidFleet.commander, LanguageCollect.Instance.GetMenuName(4081, playPlayerLeaderTitle), null));
            else if (result == 2)
                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(BattleController.defenceAidFleet.commander, LanguageCollect.Instance.GetMenuName(4078, playPlayerLeaderTitle), null));
            else if (result == 1)
                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(BattleController.defenceAidFleet.commander, LanguageCollect.Instance.GetMenuName(4080, playPlayerLeaderTitle), null));
        }

        //戦闘レポート
        Informations.Instance.battleReport = new BattleReport()
        {
            attackFleet = BattleController.attackFleet,
            defenceFleet = BattleController.defenceFleet,
            attackAidFleet = BattleController.attackAidFleet,
            defenceAidFleet = BattleController.defenceAidFleet,
            planetId = BattleController.planetId,
            result = result,
            noPlanetFleetType = BattleController.noPlanetFleetType
        };

        // The report must be stored before this check, which reads
        // Informations.Instance.battleReport.
        yield return StartCoroutine(AutoBattleCheckBattleReport(playerFight));
    }

    IEnumerator AutoBattleWithAid(int order)
    {
        SoundController.Instance.PlaySound("Effect/UI/buttonH");
        string speak;
        string speak2;
        Faction player = Informations.Instance.GetFaction(Controller.playFaction);

        //選択した援軍が参加するか判定
        if (order > 0)
        {
            string aidSpeak;
            string aidSpeak2;
            // order is 1-based into aidFleets, and 0 means no aid fleet was chosen. With order 0
            // the battle is resolved by the defenders alone.
            Fleet selectFleet = aidFleets[order - 1];
            Faction selectFaction = Informations.Instance.GetFaction(selectFleet.faction);
            int distance = 0;
            // Distance is truncated to an int and reduced by one, so 0 means the fleet is already
            // next to the battle. For example, a distance of 3.0 gives 2 and picks the plural
            // line.
            if (BattleController.defenceFleet != null)
                distance = (int)selectFleet.point.Distance(BattleController.defenceFleet.point) - 1;
            else
                distance = (int)selectFleet.point.Distance(Informations.Instance.GetPlanet(BattleController.planetId).point) - 1;

            //自フリートか
            if (selectFleet.faction == Controller.playFaction)
            {
                if (distance == 0)
                    aidSpeak = LanguageCollect.Instance.GetMenuName(2251);
                else if (distance == 1)
                    aidSpeak = LanguageCollect.Instance.GetMenuName(2518, distance.ToString());
                else
                    aidSpeak = LanguageCollect.Instance.GetMenuName(2519, distance.ToString());

                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(selectFleet.commander, aidSpeak, null));
                // Every fleet that joins is placed on the defence side, because in this flow the
                // player is the one under attack.
                BattleController.defenceAidFleet = selectFleet;
            }
            //敵対勢力か
            else if (selectFaction.CheckFriend(BattleController.attackFleet.faction))
            {
                aidSpeak = LanguageCollect.Instance.GetMenuName(2245);
                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(selectFleet.commander, aidSpeak, null));
            }
            //宗主
            else if (player.suzerain == selectFleet.faction)
            {
                if (distance == 0)
                    aidSpeak = LanguageCollect.Instance.GetMenuName(2246);
                else if (distance == 1)
                    aidSpeak = LanguageCollect.Instance.GetMenuName(2520, distance.ToString());
                else
                    aidSpeak = LanguageCollect.Instance.GetMenuName(2521, distance.ToString());

                aidSpeak2 = LanguageCollect.Instance.GetMenuName(2051, LanguageCollect.Instance.GetMenuName(selectFaction.name), "5");
                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(selectFleet.commander, aidSpeak, null));
                yield return StartCoroutine(owner.dialogueCtrl.EventShort(aidSpeak2, null));
                BattleController.defenceAidFleet = selectFleet;
                // The shift of 5 matches the "5" passed into the event text, so change both
                // together.
                player.ModifyRelation(selectFleet.faction, 5);
            }
            //属国
            else if (selectFaction.suzerain == Controller.playFaction)
            {
                if (distance == 0)
                    aidSpeak = LanguageCollect.Instance.GetMenuName(2247, LanguageCollect.Instance.GetMenuName(player.leaderTitle));
                else if (distance == 1)
                    aidSpeak = LanguageCollect.Instance.GetMenuName(2522, LanguageCollect.Instance.GetMenuName(player.leaderTitle), distance.ToString());
                else
                    aidSpeak = LanguageCollect.Instance.GetMenuName(2523, LanguageCollect.Instance.GetMenuName(player.leaderTitle), distance.ToString());

                aidSpeak2 = LanguageCollect.Instance.GetMenuName(2051, LanguageCollect.Instance.GetMenuName(selectFaction.name), "5");
                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(selectFleet.commander, aidSpeak, null));
                yield return StartCoroutine(owner.dialogueCtrl.EventShort(aidSpeak2, null));
                BattleController.defenceAidFleet = selectFleet;
                player.ModifyRelation(selectFleet.faction, 5);
            }
            //外交高位なら参戦
            else if (player.prestige * 0.1f + player.relationTable[selectFleet.faction] >= 100)
            {
                //距離で発言を分ける
                if (distance == 0)
                    aidSpeak = LanguageCollect.Instance.GetMenuName(2248);
                else if (distance == 1)
                    aidSpeak = LanguageCollect.Instance.GetMenuName(1726, distance.ToString());
                else
                    aidSpeak = LanguageCollect.Instance.GetMenuName(1727, distance.ToString());

                aidSpeak2 = LanguageCollect.Instance.GetMenuName(2051, LanguageCollect.Instance.GetMenuName(selectFaction.name), "5");
                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(selectFleet.commander, aidSpeak, null));
                yield return StartCoroutine(owner.dialogueCtrl.EventShort(aidSpeak2, null));
                BattleController.defenceAidFleet = selectFleet;
                player.ModifyRelation(selectFleet.faction, 5);
            }
            else
            {
                aidSpeak = LanguageCollect.Instance.GetMenuName(2249, LanguageCollect.Instance.GetMenuName(player.leaderTitle));
                aidSpeak2 = LanguageCollect.Instance.GetMenuName(2079, LanguageCollect.Instance.GetMenuName(selectFaction.name), "5");
                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(selectFleet.commander, aidSpeak, null));
                yield return StartCoroutine(owner.dialogueCtrl.EventShort(aidSpeak2, null));
                // A refusal clears any aid fleet left from before, so a refused fleet never
                // fights.
                BattleController.defenceAidFleet = null;
                player.ModifyRelation(selectFleet.faction, -5);
            }
        }

        speak = LanguageCollect.Instance.GetMenuName(2253);
        int defenceCo = 0;
        Planet planet = null;
        if (BattleController.defenceFleet != null)
        {
            defenceCo = BattleController.defenceFleet.commander;
            BattleController.systemId = owner.GetSystem(BattleController.defenceFleet.point);
            BattleController.noPlanetFleetType = 0;
        }
        else
        {
            // Without a defence fleet this is a planet battle, and the planet's counsellor speaks
            // for the defenders.
            planet = Informations.Instance.GetPlanet(BattleController.planetId);
            defenceCo = Informations.Instance.GetFaction(planet.faction).GetCounsellor();
            BattleController.systemId = BattleController.planetId;
            // Auto battles with aid always record type 2 for a planet defence, unlike the type 3
            // used when the player goes to the battle in person.
            BattleController.noPlanetFleetType = 2;
        }
        yield return StartCoroutine(owner.dialogueCtrl.TalkShort(defenceCo, speak, null));

        if (BattleController.planetId > 0)
            Informations.Instance.planetWarCount[BattleController.planetId - 1]++;
        else
            Informations.Instance.spaceWarCount[BattleController.systemId - 1]++;

        //結果
        int result = owner.autoCtrl.AutoBattle(BattleController.attackFleet, BattleController.defenceFleet, BattleController.attackAidFleet, BattleController.defenceAidFleet, planet);

        speak2 = LanguageCollect.Instance.GetMenuName(player.leaderTitle);
        // Here the player is always the defender, so the defender's lines are used: 4081 for
        // result 0, 4078 for result 2 and 4080 for result 1.
        if (result == 0)
        {
            speak = LanguageCollect.Instance.GetMenuName(4081, speak2);
            yield return StartCoroutine(owner.dialogueCtrl.TalkShort(defenceCo, speak, null));
        }
        else if (result == 2)
        {
            speak = LanguageCollect.Instance.GetMenuName(4078, speak2);
            yield return StartCoroutine(owner.dialogueCtrl.TalkShort(defenceCo, speak, null));
        }
        else if (result == 1)
        {
            speak = LanguageCollect.Instance.GetMenuName(4080, speak2);
            yield return StartCoroutine(owner.dialogueCtrl.TalkShort(defenceCo, speak, null));
        }

        //戦闘レポート
        Informations.Instance.battleReport = new BattleReport()
        {
            attackFleet = BattleController.attackFleet,
            defenceFleet = BattleController.defenceFleet,
            attackAidFleet = BattleController.attackAidFleet,
            defenceAidFleet = BattleController.defenceAidFleet,
            planetId = BattleController.planetId,
            result = result,
            noPlanetFleetType = BattleController.noPlanetFleetType
        };

        // The report is always checked with true, because the player took part on the defence
        // side.
        yield return StartCoroutine(AutoBattleCheckBattleReport(true));
    }

    /// <summary>
    /// Retreat runs no battle. It records a report with result 0 and passes it through the same
    /// report check as an auto battle.
    /// </summary>
    IEnumerator Retreat()
    {
        SoundController.Instance.PlaySound("Effect/UI/buttonH");
        string speak;
        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        string playerLeaderTitle = LanguageCollect.Instance.GetMenuName(player.leaderTitle);
        int councellor = player.GetCounsellor();
        // With a defence fleet the counsellor names its commander, and the name fills both slots
        // of line 4077. Otherwise the planet is named instead.
        if (BattleController.defenceFleet != null)
        {
            BattleController.noPlanetFleetType = 0;
            string name = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommander(BattleController.defenceFleet.commander).name);
            speak = LanguageCollect.Instance.GetMenuName(4077, name, name);
            yield return StartCoroutine(owner.dialogueCtrl.TalkShort(councellor, speak, null));
        }
        else
        {
            // A retreat from a planet records type 2, the same type as a planet defence held by
            // the player.
            BattleController.noPlanetFleetType = 2;
            Planet planet = Informations.Instance.GetPlanet(BattleController.planetId);
            string planetName = LanguageCollect.Instance.GetMenuName(planet.name);
            speak = LanguageCollect.Instance.GetMenuName(4083, planetName);
            yield return StartCoroutine(owner.dialogueCtrl.TalkShort(councellor, speak, null));
        }

        //戦闘レポート
        Informations.Instance.battleReport = new BattleReport()
        {
            attackFleet = BattleController.attackFleet,
            defenceFleet = BattleController.defenceFleet,
            attackAidFleet = BattleController.attackAidFleet,
            defenceAidFleet = BattleController.defenceAidFleet,
            planetId = BattleController.planetId,
            result = 0,
            noPlanetFleetType = BattleController.noPlanetFleetType
        };

        yield return StartCoroutine(AutoBattleCheckBattleReport(true));
    }
}
