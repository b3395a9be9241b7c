using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public partial class StrategyEnemyMonthState: StrategyState
{
	/// <summary>
	/// factionId must name a faction with a valid leader, and the faction in Controller.playFaction
	/// is read even when the player is not involved. Because the method yields between targets,
	/// whatever an earlier target's action changed (gold, supply, relations, planet lists, enemies)
	/// is already in place when the next target is tested in the same pass. A player-accepted
	/// annexation stops the pass part-way.
	/// </summary>
	private IEnumerator ICheckAIDiplomacy(int factionId)
	{
		// The acting faction's leader, chief staff and counsellor ids, and its translated names,
		// are looked up once here. They are reused as speakers and text arguments for every target
		// in the loop.
		Faction faction = Informations.Instance.GetFaction(factionId);
		Commander leader = Informations.Instance.GetCommander(faction.leader);
		int chiefStaff = faction.GetChiefStaff();
		int counsellor = faction.GetCounsellor();
		string leaderName = LanguageCollect.Instance.GetMenuName(leader.name);
		string leaderTitle = LanguageCollect.Instance.GetMenuName(faction.leaderTitle);
		string factionName = LanguageCollect.Instance.GetMenuName(faction.name);
		// player is the faction in Controller.playFaction. Its title and counsellor are used for
		// the report lines whenever the target is an AI faction, so the player hears about deals
		// between other factions through their own counsellor.
		Faction player = Informations.Instance.GetFaction(Controller.playFaction);
		string playerTitle = LanguageCollect.Instance.GetMenuName(player.leaderTitle);
		// answer is shared by every two-button prompt below. The click delegates capture this
		// local, and each prompt sets it to -1 and then waits until a click writes 1 for ok or 0
		// for cancel. Every read of it comes after such a reset, so its starting value of 0 is not
		// used.
		int answer = 0;
		// Faction ids run from 1 to factionNum - 1, so id 0 is not visited. The acting faction
		// itself, and any faction whose active flag is not 1, are skipped by the test just below.
		for (int i = 1; i < Informations.factionNum; i++)
		{
			Faction targetFaction = Informations.Instance.GetFaction(i);
			if (targetFaction.id != factionId && targetFaction.active == 1)
			{
				// Relation entries are created in pairs the first time the two factions meet, each
				// built by its own side's InitRelation. Lookups later in this method, such as
				// targetFaction.relationTable[factionId] and
				// faction.relationTable[targetFaction.id], index these entries directly and need
				// the keys to exist. Only the acting faction's table is tested before both adds.
				if(!faction.relationTable.ContainsKey(targetFaction.id))
				{
					faction.relationTable.Add(targetFaction.id, faction.InitRelation(targetFaction.id));
					targetFaction.relationTable.Add(factionId, targetFaction.InitRelation(factionId));
				}
				// When the target is the player's faction, the target's leader, chief staff and
				// counsellor fill the player's side of the event panel and speak the reply lines.
				// The translated names and title are used as text arguments.
				Commander targetLeader = Informations.Instance.GetCommander(targetFaction.leader);
				int targetChiefStaff = targetFaction.GetChiefStaff();
				int targetCounsellor = targetFaction.GetCounsellor();
				string targetLeaderName = LanguageCollect.Instance.GetMenuName(targetLeader.name);
				string targetLeaderTitle = LanguageCollect.Instance.GetMenuName(targetFaction.leaderTitle);
				string targetName = LanguageCollect.Instance.GetMenuName(targetFaction.name);
				// A target whose suzerain is above 0 is a vassal. Every path through this block
				// ends in continue, or in yield break after a game over. As a result, a vassal is
				// only dealt with by its own overlord and never reaches the vassal, ally, war or
				// neutral sections further down.
				if (targetFaction.suzerain > 0)
				{
					// Overlord section: the acting faction owns this vassal. The tests run in a
					// fixed order: a gold gift, then a supply gift, then at most one of a gold
					// request, a supply request or a demand based on strength. A gift that goes
					// through skips the rest through continue.
					if (targetFaction.suzerain == factionId)
					{
                        // A gift is considered when the overlord holds more than 20000 gold and
                        // the vassal less than 3000. Example: with 25000 against 2000 the test
                        // passes. If the random roll below then fails, control falls through to
                        // the supply gift test rather than leaving this vassal.
                        if (faction.gold > 20000 && targetFaction.gold < 3000)
                        {
							// ran is the percent chance of the gift. It is 5 normally and 10 when
							// the vassal's relation toward the overlord is below 90.
							// Random.Range(0, 100) with int bounds returns 0 to 99, so with ran =
							// 10 the ten values 0 to 9 succeed.
							int ran = 5;
							if(targetFaction.relationTable[factionId] < 90)
							{
								ran = 10;
							}
                            if (UnityEngine.Random.Range(0, 100) < ran)
                            {
								// The gift is carried out before any dialogue, whoever receives
								// it. needGold is read from the giver's GetOfferGold first.
								// OfferGoldModifyRelation is then called with the receiver's id,
								// and its return value, relationAdd, is only used in the summary
								// text.
								int needGold = faction.GetOfferGold();
								int relationAdd = faction.OfferGoldModifyRelation(targetFaction.id);
								// If the receiver is the player's faction, the exchange is staged
								// as a scene in the event panel, but the player has no choice to
								// make. For an AI receiver, only the player's counsellor reports
								// it.
								if (targetFaction.id == Controller.playFaction)
								{
									// The panel is placed at menuTransformUp before it is switched
									// on, and AnchorTo then slides it to menuTransformCenter over
									// 0.2 seconds. The 0.5 second wait lets the slide finish
									// before the first line appears. The same opening, and the
									// matching close further down, wrap every staged exchange in
									// this method.
									owner.dialogueCtrl.eventShowUI.anchoredPosition = owner.dialogueCtrl.menuTransformUp;
									owner.dialogueCtrl.eventShowUI.gameObject.SetActive(true);
									// Show receives the player's faction, the target's leader,
									// chief staff and counsellor, and one speaker for the acting
									// side. Gift and request scenes pass the acting counsellor,
									// demands pass chiefStaff, and approaches from a vassal or
									// peace seeker pass the acting leader.
									owner.dialogueCtrl.eventShow.Show(Controller.playFaction, targetFaction.leader, targetChiefStaff, targetCounsellor, counsellor);
									owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformCenter, 0.2f);
									yield return new WaitForSeconds(0.5f);
									// Each RoomTalkShort is started and awaited in turn, so the
									// lines appear one after another rather than at once.
									// GetMenuName fills each text id with the titles, names and
									// the gift amount (needGold) as strings.
									yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetCounsellor, LanguageCollect.Instance.GetMenuName(3851, targetLeaderTitle, factionName), null, false));
									yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(3852), null, false));
									yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3853, targetName, targetLeaderTitle, needGold.ToString(), targetName), null, false));
									yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(3854, factionName), null, false));
									yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3855, factionName, needGold.ToString(), relationAdd.ToString()), null, false));
									// ShowResource is called once the lines have played, after the
									// offer call above, so the resource display is refreshed only
									// after the exchange is complete.
									owner.upUICtrl.ShowResource();
									// Closing mirrors the opening. The panel slides back to
									// menuTransformUp over 0.2 seconds, the coroutine waits the
									// same 0.2 seconds, and then both the panel and the mask are
									// deactivated.
									owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformUp, 0.2f);
									yield return new WaitForSeconds(0.2f);
									owner.dialogueCtrl.eventShowUI.gameObject.SetActive(false);
									owner.dialogueCtrl.mask.gameObject.SetActive(false);
								}
								else
								{
									// An AI receiver gets no scene. The player's counsellor
									// announces a gift that has already been applied above, and
									// TalkShort is awaited so the next target waits for this line.
									yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(3856, playerTitle, factionName, targetName), null, true));
								}
								// continue ends work on this vassal, so a gold gift rules out a
								// supply gift or any request in the same pass.
								continue;
							}
                        }
						// This test has the same shape as the gold gift but uses supply: more than
						// 20000 on the overlord's side and less than 3000 on the vassal's, with a
						// 5 or 10 percent chance depending on relation. It is reached only when
						// the gold test or its roll failed.
						if (faction.supply > 20000 && targetFaction.supply < 3000)
						{
							int ran = 5;
							if(targetFaction.relationTable[factionId] < 90)
							{
								ran = 10;
							}
							if (UnityEngine.Random.Range(0, 100) < ran)
							{
								// GetOfferSupply and OfferSupplyModifyRelation run before any
								// dialogue, as in the gold gift. relationAdd is used only in the
								// summary line.
								int needSupply = faction.GetOfferSupply();
								int relationAdd = faction.OfferSupplyModifyRelation(targetFaction.id);

								if (targetFaction.id == Controller.playFaction)
								{
									owner.dialogueCtrl.eventShowUI.anchoredPosition = owner.dialogueCtrl.menuTransformUp;
									owner.dialogueCtrl.eventShowUI.gameObject.SetActive(true);
									// The last argument is again the acting counsellor, who voices
									// the offer in the third line.
									owner.dialogueCtrl.eventShow.Show(Controller.playFaction, targetFaction.leader, targetChiefStaff, targetCounsellor, counsellor);
									owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformCenter, 0.2f);
									yield return new WaitForSeconds(0.5f);
									yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetCounsellor, LanguageCollect.Instance.GetMenuName(3857, targetLeaderTitle, factionName), null, false));
									yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(3858), null, false));
									yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3859, targetName, targetLeaderTitle, needSupply.ToString(), targetName), null, false));
									yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(3860, factionName), null, false));
									yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3861, factionName, needSupply.ToString(), relationAdd.ToString()), null, false));
									owner.upUICtrl.ShowResource();
									owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformUp, 0.2f);
									yield return new WaitForSeconds(0.2f);
									owner.dialogueCtrl.eventShowUI.gameObject.SetActive(false);
									owner.dialogueCtrl.mask.gameObject.SetActive(false);
								}
								else
								{
									yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(3862, playerTitle, factionName, targetName), null, true));
								}
								// A supply gift also ends this vassal's turn.
								continue;
							}
						}
                        // Requests are an else-if chain, so at most one of the gold request,
                        // supply request or strength demand is tried. A gold request needs
                        // overlord gold under 10000, vassal gold over 10000 and a 10 percent roll.
                        // Because the roll is the last operand of &&, it is only drawn when both
                        // amounts qualify.
                        if (faction.gold < 10000 && targetFaction.gold > 10000 && UnityEngine.Random.Range(0, 100) < 10)
                        {
							// When the vassal is the player's faction, the player chooses through
							// the buttons. When it is an AI faction, faction.CheckAskGold decides
							// and no panel is shown.
							if (targetFaction.id == Controller.playFaction)
							{
								// The amount comes from the payer's side: the vassal's
								// GetOfferGold, since the player's faction would pay. It appears
								// only in the prompt, and OfferGoldModifyRelation is called only
								// if the player accepts.
								int needGold = targetFaction.GetOfferGold();
                                owner.dialogueCtrl.eventShowUI.anchoredPosition = owner.dialogueCtrl.menuTransformUp;
                                owner.dialogueCtrl.eventShowUI.gameObject.SetActive(true);
                                owner.dialogueCtrl.eventShow.Show(Controller.playFaction, targetFaction.leader, targetChiefStaff, targetCounsellor, counsellor);
                                owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformCenter, 0.2f);
                                yield return new WaitForSeconds(0.5f);
                                yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetCounsellor, LanguageCollect.Instance.GetMenuName(3887, targetLeaderTitle, factionName), null, false));
                                yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(3888), null, false));
                                // TalkTwoButton is awaited first. The ok and cancel handlers are
                                // attached only after it returns, and the loop below then waits
                                // for one of them to fire.
                                yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(counsellor, LanguageCollect.Instance.GetMenuName(3889, factionName, targetLeaderTitle, targetName, needGold.ToString()), 3175, 3176));
                                // These delegates write the shared answer local. UnityEvent
                                // listeners stay attached until they are removed, so
                                // RemoveListeners is called right after an answer arrives, before
                                // any later prompt adds its own pair.
                                owner.dialogueCtrl.okButton.onClick.AddListener(delegate { answer = 1; });
                                owner.dialogueCtrl.cancelButton.onClick.AddListener(delegate { answer = 0; });
                                // answer is set to -1 after both listeners exist and before the
                                // wait starts. A click overwrites it with 0 or 1, and the loop
                                // ends at its next check.
                                answer = -1;
                                // yield return 0 waits one frame per check, so the coroutine idles
                                // here without holding up the rest of the game until a button is
                                // clicked.
                                while (answer < 0)
                                {
                                    yield return 0;
                                }
                                RemoveListeners();
                                SoundController.Instance.PlaySound("Effect/UI/buttonH");
                                // answer 1 means ok was clicked. 0, from cancel, takes the refusal
                                // branch.
                                if (answer > 0)
                                {
                                    // This call is the mirror of the gift call: it runs on the
                                    // vassal with the overlord's id, so the player's faction is
                                    // the giver. The returned relationAdd is shown together with
                                    // needGold.
                                    int relationAdd = targetFaction.OfferGoldModifyRelation(factionId);

                                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(3890), null, false));
                                    yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3891, factionName, needGold.ToString(), relationAdd.ToString()), null, false));

                                    owner.upUICtrl.ShowResource();
                                }
                                else
                                {
                                    // Refusal lowers the vassal's relation toward the overlord by
                                    // 10 through ModifyRelation. The literal "10" passed to the
                                    // summary text has to be kept equal to this amount.
                                    targetFaction.ModifyRelation(factionId, -10);

                                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(3892), null, false));
                                    yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3893, factionName, "10"), null, false));
                                }
                                owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformUp, 0.2f);
                                yield return new WaitForSeconds(0.2f);
                                owner.dialogueCtrl.eventShowUI.gameObject.SetActive(false);
                                owner.dialogueCtrl.mask.gameObject.SetActive(false);
                            }
                            else
                            {
                                // For an AI vassal, a 0 from CheckAskGold is treated as agreement
                                // and any other value as refusal. The return value of the paying
                                // call is discarded, because only the counsellor's report follows.
                                if (faction.CheckAskGold(targetFaction.id) == 0)
                                {
                                    targetFaction.OfferGoldModifyRelation(factionId);
                                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(3894, playerTitle, factionName, targetName), null, true));
                                }
                                else
                                {
                                    // An AI refusal carries the same -10 relation change as a
                                    // player refusal.
                                    targetFaction.ModifyRelation(factionId, -10);

                                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(3895, playerTitle, factionName, targetName), null, true));
                                }
                            }
						}
                        else if (faction.supply < 10000 && targetFaction.supply > 10000 && UnityEngine.Random.Range(0, 100) < 10)
						{
                            // Supply request: overlord supply under 10000, vassal supply over
                            // 10000 and a 10 percent roll, tried only when the gold request's
                            // amounts or roll failed. The flow copies the gold request, using
                            // GetOfferSupply and OfferSupplyModifyRelation.
                            if (targetFaction.id == Controller.playFaction)
                            {
                                int needSupply = targetFaction.GetOfferSupply();
                                owner.dialogueCtrl.eventShowUI.anchoredPosition = owner.dialogueCtrl.menuTransformUp;
                                owner.dialogueCtrl.eventShowUI.gameObject.SetActive(true);
                                owner.dialogueCtrl.eventShow.Show(Controller.playFaction, targetFaction.leader, targetChiefStaff, targetCounsellor, counsellor);
                                owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformCenter, 0.2f);
                                yield return new WaitForSeconds(0.5f);
                                yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetCounsellor, LanguageCollect.Instance.GetMenuName(3896, targetLeaderTitle, factionName), null, false));
                                yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(3897), null, false));
                                yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(counsellor, LanguageCollect.Instance.GetMenuName(3898, factionName, targetLeaderTitle, targetName, needSupply.ToString()), 3175, 3176));
                                owner.dialogueCtrl.okButton.onClick.AddListener(delegate { answer = 1; });
                                owner.dialogueCtrl.cancelButton.onClick.AddListener(delegate { answer = 0; });
                                answer = -1;
                                while (answer < 0)
                                {
                                    yield return 0;
                                }
                                RemoveListeners();
                                SoundController.Instance.PlaySound("Effect/UI/buttonH");
                                if (answer > 0)
                                {
                                    // The payer is the player's vassal faction, with the
                                    // overlord's id as the receiver. relationAdd is shown beside
                                    // needSupply.
                                    int relationAdd = targetFaction.OfferSupplyModifyRelation(factionId);

                                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(3899), null, false));
                                    yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3900, factionName, needSupply.ToString(), relationAdd.ToString()), null, false));

                                    owner.upUICtrl.ShowResource();
                                }
                                else
                                {
                                    // Refusing supply also costs 10 relation, which matches the
                                    // "10" written into the summary.
                                    targetFaction.ModifyRelation(factionId, -10);

                                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(3901), null, false));
                                    yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3902, factionName, "10"), null, false));
                                }
                                owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformUp, 0.2f);
                                yield return new WaitForSeconds(0.2f);
                                owner.dialogueCtrl.eventShowUI.gameObject.SetActive(false);
                                owner.dialogueCtrl.mask.gameObject.SetActive(false);
                            }
                            else
                            {
                                // CheckAskSupply follows the CheckAskGold convention: 0 means the
                                // AI vassal pays, and anything else costs 10 relation.
                                if (faction.CheckAskSupply(targetFaction.id) == 0)
                                {
                                    targetFaction.OfferSupplyModifyRelation(factionId);
                                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(3903, playerTitle, factionName, targetName), null, true));
                                }
                                else
                                {
                                    targetFaction.ModifyRelation(factionId, -10);

                                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(3904, playerTitle, factionName, targetName), null, true));
                                }
                            }
                        }
                        else if (faction.TotalPower() > 50000 && faction.planets.Count * 2000 + faction.TotalPower() > (targetFaction.planets.Count * 2000 + targetFaction.TotalPower()) * 3)
						{
							// Reached through the else-if when neither request ran. The overlord
							// needs TotalPower over 50000 and a score of planets × 2000 +
							// TotalPower more than three times the vassal's. Example: 3 planets
							// and 60000 power score 66000, while 2 planets and 10000 power score
							// 14000, and 3 × 14000 = 42000 is below 66000. A planet is demanded
							// only if the vassal holds more than one planet and a 5 percent roll
							// passes.
							if (targetFaction.planets.Count > 1 && UnityEngine.Random.Range(0, 100) < 5)
							{
								// The planet comes from faction.GetNearestTargetPlanet with the
								// vassal's id. The same id is later passed to GiveUpPlanet on the
								// vassal, and its translated name is reused in every line of this
								// exchange.
								int planet = faction.GetNearestTargetPlanet(targetFaction.id);
								Planet planetObj = Informations.Instance.GetPlanet(planet);
								string planetName = LanguageCollect.Instance.GetMenuName(planetObj.name);

								if (targetFaction.id == Controller.playFaction)
								{
                                    owner.dialogueCtrl.eventShowUI.anchoredPosition = owner.dialogueCtrl.menuTransformUp;
                                    owner.dialogueCtrl.eventShowUI.gameObject.SetActive(true);
                                    // Demands are voiced by the acting chief of staff, passed here
                                    // and to TalkTwoButton, rather than by the counsellor.
                                    owner.dialogueCtrl.eventShow.Show(Controller.playFaction, targetFaction.leader, targetChiefStaff, targetCounsellor, chiefStaff);
                                    owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformCenter, 0.2f);
                                    yield return new WaitForSeconds(0.5f);
                                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetCounsellor, LanguageCollect.Instance.GetMenuName(3941, targetLeaderTitle, factionName), null, false));
                                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(3942), null, false));
                                    yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(chiefStaff, LanguageCollect.Instance.GetMenuName(3943, targetName, planetName, targetName, planetName, targetName), 3175, 3176));
									owner.dialogueCtrl.okButton.onClick.AddListener(delegate { answer = 1; });
									owner.dialogueCtrl.cancelButton.onClick.AddListener(delegate { answer = 0; });
									answer = -1;
									while (answer < 0)
									{
										yield return 0;
									}
									RemoveListeners();
									SoundController.Instance.PlaySound("Effect/UI/buttonH");
									if (answer > 0)
									{
                                        // On acceptance, GiveUpPlanet is called on the vassal with
                                        // the planet and the overlord's id.
                                        // ModifyRelation(factionId, 20) on the vassal then raises
                                        // its relation by 20, the figure written into the summary
                                        // text.
                                        targetFaction.GiveUpPlanet(planet, factionId);
										targetFaction.ModifyRelation(factionId, 20);

                                        yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(3944, planetName), null, false));
                                        yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3945, factionName, planetName, "20"), null, false));

                                        // Ownership has changed, so both factions go through
                                        // FactionFleetOut and then CreatePlanets and CreateFleets
                                        // run. A similar sequence follows most changes of
                                        // territory or status in this method.
                                        owner.FactionFleetOut(targetFaction.id);
										owner.FactionFleetOut(factionId);
										owner.CreatePlanets();
										owner.CreateFleets();
                                    }
									else
									{
										// Refusing the planet demand costs 10 relation.
										targetFaction.ModifyRelation(factionId, -10);

                                        yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(3946, planetName), null, false));
                                        yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3947, factionName, planetName, "10"), null, false));
									}
                                    owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformUp, 0.2f);
                                    yield return new WaitForSeconds(0.2f);
                                    owner.dialogueCtrl.eventShowUI.gameObject.SetActive(false);
                                    owner.dialogueCtrl.mask.gameObject.SetActive(false);
								}
								else
								{
                                    // For an AI vassal, CheckAskPlanet decides with the same
                                    // 0-means-yes convention. The accepted path repeats the
                                    // handover, the +20 relation and the refresh used in the
                                    // player's path, and the report is shown before the refresh.
                                    if (faction.CheckAskPlanet(planet, targetFaction.id) == 0)
                                    {
                                        targetFaction.GiveUpPlanet(planet, factionId);
                                        targetFaction.ModifyRelation(factionId, 20);

                                        yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(3948, playerTitle, factionName, targetName, planetName), null, true));

                                        owner.FactionFleetOut(targetFaction.id);
                                        owner.FactionFleetOut(factionId);
                                        owner.CreatePlanets();
                                        owner.CreateFleets();
                                    }
                                    else
                                    {
                                        targetFaction.ModifyRelation(factionId, -10);

                                        yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(3949, playerTitle, factionName, targetName, planetName), null, true));
                                    }
								}
								// After a planet demand, accepted or not, the vassal is done for
								// this pass.
								continue;
							}
                            else if(UnityEngine.Random.Range(0, 100) < 5)
							{
                                // Annexation is the fallback when the planet demand was skipped
                                // (one planet or fewer, or a failed roll) and its own 5 percent
                                // roll passes. For Count of at least 1, Random.Range(0, Count)
                                // with int bounds gives an index from 0 to Count - 1.
                                Planet planetObj = Informations.Instance.GetPlanet(targetFaction.planets[UnityEngine.Random.Range(0, targetFaction.planets.Count)]);
								string planetName = LanguageCollect.Instance.GetMenuName(planetObj.name);
                                if (targetFaction.id == Controller.playFaction)
                                {
                                    owner.dialogueCtrl.eventShowUI.anchoredPosition = owner.dialogueCtrl.menuTransformUp;
                                    owner.dialogueCtrl.eventShowUI.gameObject.SetActive(true);
                                    owner.dialogueCtrl.eventShow.Show(Controller.playFaction, targetFaction.leader, targetChiefStaff, targetCounsellor, chiefStaff);
                                    owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformCenter, 0.2f);
                                    yield return new WaitForSeconds(0.5f);
                                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetCounsellor, LanguageCollect.Instance.GetMenuName(4011, targetLeaderTitle, factionName), null, false));
                                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(4012), null, false));
                                    yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(chiefStaff, LanguageCollect.Instance.GetMenuName(4013, targetLeaderTitle, factionName, targetName, factionName), 3175, 3176));
                                    owner.dialogueCtrl.okButton.onClick.AddListener(delegate { answer = 1; });
                                    owner.dialogueCtrl.cancelButton.onClick.AddListener(delegate { answer = 0; });
                                    answer = -1;
                                    while (answer < 0)
                                    {
                                        yield return 0;
                                    }
                                    RemoveListeners();
                                    SoundController.Instance.PlaySound("Effect/UI/buttonH");
                                    // If the player's faction accepts annexation, the game ends.
                                    // The fail music starts, the outcome lines play, gameOver is
                                    // set on the owner, one more message is awaited, and the level
                                    // name StartGame is handed to owner.fadeOut.
                                    if (answer > 0)
                                    {
                                        SoundController.Instance.PlayBackgroundMusic("Music/19Fail");

                                        yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(4014, targetName, factionName), null, false));
                                        yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(4015, factionName), null, false));

                                        owner.gameOver = true;

                                        yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(2208), null, true));

                                        owner.fadeOut.SetLevelName("StartGame");
                                        // yield break stops this coroutine at once. No further
                                        // targets are checked and the panel is not slid away.
                                        yield break;
                                    }
                                    else
                                    {
                                        // Refusing annexation costs 20 relation, twice the change
                                        // for a refused request.
                                        targetFaction.ModifyRelation(factionId, -20);

                                        yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(4016, targetName), null, false));
                                        yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(4017, factionName), null, false));
                                    }
                                    owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformUp, 0.2f);
                                    yield return new WaitForSeconds(0.2f);
                                    owner.dialogueCtrl.eventShowUI.gameObject.SetActive(false);
                                    owner.dialogueCtrl.mask.gameObject.SetActive(false);
                                }
                                else
                                {
                                    // For an AI vassal, a 0 from CheckAnnex means annexation goes
                                    // ahead. owner.IFactionFallResult is awaited with the
                                    // overlord's id, the vassal's id and true. Only the acting
                                    // faction then goes through FactionFleetOut before planets and
                                    // fleets are recreated, and the player's counsellor reports
                                    // the result last.
                                    if (faction.CheckAnnex(targetFaction.id) == 0)
                                    {
                                        yield return StartCoroutine(owner.IFactionFallResult(faction.id, targetFaction.id, true));
                                        owner.FactionFleetOut(factionId);
                                        owner.CreatePlanets();
                                        owner.CreateFleets();
                                        yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(4018, playerTitle, factionName, targetName), null, true));
                                    }
                                    else
                                    {
                                        // An AI vassal's refusal also costs 20 relation.
                                        targetFaction.ModifyRelation(factionId, -20);

                                        yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(4019, playerTitle, factionName, targetName, targetName), null, true));
                                    }
                                }
                                // An annexation attempt ends this vassal's turn as well.
                                continue;
                            }
						}
						// This continue is also reached when no gift, request or demand fired, so
						// an overlord never carries its own vassal into the sections below.
						continue;
					}
					// The target is a vassal of some third faction and is left alone entirely.
					continue;
				}
				
                // Vassal section: the target is the acting faction's suzerain. Gifts to the
                // overlord come first, then at most one of a gold request, a supply request or a
                // bid for independence. If the acting faction is a vassal of some other faction,
                // neither this block nor the else-if below runs, so it takes no action toward this
                // target.
                if(faction.suzerain == targetFaction.id)
				{
                    // A vassal's gift to its overlord uses the gift thresholds, more than 20000
                    // against less than 3000. The chance is 5 or 10 percent depending on whether
                    // the overlord's relation toward the vassal is below 90.
                    if (faction.gold > 20000 && targetFaction.gold < 3000)
                    {
                        int ran = 5;
                        if (targetFaction.relationTable[factionId] < 90)
                        {
                            ran = 10;
                        }
                        if (UnityEngine.Random.Range(0, 100) < ran)
                        {
                            // As in the overlord's gift, the offer is applied before the dialogue,
                            // and a player overlord only watches.
                            int needGold = faction.GetOfferGold();
                            int relationAdd = faction.OfferGoldModifyRelation(targetFaction.id);
                            if (targetFaction.id == Controller.playFaction)
                            {
                                owner.dialogueCtrl.eventShowUI.anchoredPosition = owner.dialogueCtrl.menuTransformUp;
                                owner.dialogueCtrl.eventShowUI.gameObject.SetActive(true);
                                // Here the acting faction's leader speaks for it in person, on the
                                // panel and in the offer line, and leaderName is added to the
                                // opening line's arguments.
                                owner.dialogueCtrl.eventShow.Show(Controller.playFaction, targetFaction.leader, targetChiefStaff, targetCounsellor, faction.leader);
                                owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformCenter, 0.2f);
                                yield return new WaitForSeconds(0.5f);
                                yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetCounsellor, LanguageCollect.Instance.GetMenuName(4029, targetLeaderTitle, factionName, leaderName), null, false));
                                yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(4030), null, false));
                                yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(faction.leader, LanguageCollect.Instance.GetMenuName(4031, targetName, needGold.ToString(), factionName), null, false));
                                yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(4032, factionName), null, false));
                                yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(4033, factionName, needGold.ToString(), relationAdd.ToString()), null, false));
                                owner.upUICtrl.ShowResource();
                                owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformUp, 0.2f);
                                yield return new WaitForSeconds(0.2f);
                                owner.dialogueCtrl.eventShowUI.gameObject.SetActive(false);
                                owner.dialogueCtrl.mask.gameObject.SetActive(false);
                            }
                            else
                            {
                                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(4034, playerTitle, factionName, targetName), null, true));
                            }
                            // A gift to the overlord ends this target's turn.
                            continue;
                        }
                    }
                    // The supply gift to the overlord follows the same thresholds and chance, and
                    // is reached only when the gold gift test or roll failed.
                    if (faction.supply > 20000 && targetFaction.supply < 3000)
                    {
                        int ran = 5;
                        if (targetFaction.relationTable[factionId] < 90)
                        {
                            ran = 10;
                        }
                        if (UnityEngine.Random.Range(0, 100) < ran)
                        {
                            int needSupply = faction.GetOfferSupply();
                            int relationAdd = faction.OfferSupplyModifyRelation(targetFaction.id);

                            if (targetFaction.id == Controller.playFaction)
                            {
                                owner.dialogueCtrl.eventShowUI.anchoredPosition = owner.dialogueCtrl.menuTransformUp;
                                owner.dialogueCtrl.eventShowUI.gameObject.SetActive(true);
                                owner.dialogueCtrl.eventShow.Show(Controller.playFaction, targetFaction.leader, targetChiefStaff, targetCounsellor, faction.leader);
                                owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformCenter, 0.2f);
                                yield return new WaitForSeconds(0.5f);
                                yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetCounsellor, LanguageCollect.Instance.GetMenuName(4035, targetLeaderTitle, factionName, leaderName), null, false));
                                yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(4036), null, false));
                                yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(faction.leader, LanguageCollect.Instance.GetMenuName(4037, targetName, needSupply.ToString(), factionName), null, false));
                                yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(4038, factionName), null, false));
                                yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(4039, factionName, needSupply.ToString(), relationAdd.ToString()), null, false));
                                owner.upUICtrl.ShowResource();
                                owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformUp, 0.2f);
                                yield return new WaitForSeconds(0.2f);
                                owner.dialogueCtrl.eventShowUI.gameObject.SetActive(false);
                                owner.dialogueCtrl.mask.gameObject.SetActive(false);
                            }
                            else
                            {
                                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(4040, playerTitle, factionName, targetName), null, true));
                            }
                            continue;
                        }
                    }
                    // A vassal's request uses stricter thresholds than an overlord's: own gold
                    // under 3000, overlord gold over 10000 and only a 5 percent roll. Example: a
                    // vassal at 2500 against an overlord at 12000 qualifies, but a vassal at
                    // exactly 3000 does not.
                    if (faction.gold < 3000 && targetFaction.gold > 10000 && UnityEngine.Random.Range(0, 100) < 5)
                    {
                        if (targetFaction.id == Controller.playFaction)
                        {
                            // The amount again comes from the payer's side, here the player
                            // overlord's GetOfferGold.
                            int needGold = targetFaction.GetOfferGold();
                            owner.dialogueCtrl.eventShowUI.anchoredPosition = owner.dialogueCtrl.menuTransformUp;
                            owner.dialogueCtrl.eventShowUI.gameObject.SetActive(true);
                            owner.dialogueCtrl.eventShow.Show(Controller.playFaction, targetFaction.leader, targetChiefStaff, targetCounsellor, faction.leader);
                            owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformCenter, 0.2f);
                            yield return new WaitForSeconds(0.5f);
                            yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetCounsellor, LanguageCollect.Instance.GetMenuName(4041, targetLeaderTitle, factionName, leaderName), null, false));
                            yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(4042), null, false));
                            // The vassal's leader puts the request in the two-button prompt.
                            yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(faction.leader, LanguageCollect.Instance.GetMenuName(4043, factionName, targetLeaderTitle, needGold.ToString()), 3175, 3176));
                            owner.dialogueCtrl.okButton.onClick.AddListener(delegate { answer = 1; });
                            owner.dialogueCtrl.cancelButton.onClick.AddListener(delegate { answer = 0; });
                            answer = -1;
                            while (answer < 0)
                            {
                                yield return 0;
                            }
                            RemoveListeners();
                            SoundController.Instance.PlaySound("Effect/UI/buttonH");
                            if (answer > 0)
                            {
                                int relationAdd = targetFaction.OfferGoldModifyRelation(factionId);

                                yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(4044), null, false));
                                yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(4045, factionName, needGold.ToString(), relationAdd.ToString()), null, false));

                                owner.upUICtrl.ShowResource();
                            }
                            else
                            {
                                // Refusal costs 10 relation of the overlord toward the vassal. The
                                // reply line names the vassal's leader.
                                targetFaction.ModifyRelation(factionId, -10);

                                yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(4046, leaderName), null, false));
                                yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(4047, factionName, "10"), null, false));
                            }
                            owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformUp, 0.2f);
                            yield return new WaitForSeconds(0.2f);
                            owner.dialogueCtrl.eventShowUI.gameObject.SetActive(false);
                            owner.dialogueCtrl.mask.gameObject.SetActive(false);
                        }
                        else
                        {
                            // An AI overlord decides through CheckAskGold, with 0 meaning it pays.
                            if (faction.CheckAskGold(targetFaction.id) == 0)
                            {
                                targetFaction.OfferGoldModifyRelation(factionId);
                                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(4048, playerTitle, factionName, targetName), null, true));
                            }
                            else
                            {
                                targetFaction.ModifyRelation(factionId, -10);

                                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(4049, playerTitle, factionName, targetName), null, true));
                            }
                        }
                    }
                    else if (faction.supply < 3000 && targetFaction.supply > 10000 && UnityEngine.Random.Range(0, 100) < 5)
                    {
                        // The vassal's supply request uses the same thresholds as its gold
                        // request: own supply under 3000, overlord supply over 10000, 5 percent.
                        if (targetFaction.id == Controller.playFaction)
                        {
                            int needSupply = targetFaction.GetOfferSupply();
                            owner.dialogueCtrl.eventShowUI.anchoredPosition = owner.dialogueCtrl.menuTransformUp;
                            owner.dialogueCtrl.eventShowUI.gameObject.SetActive(true);
                            owner.dialogueCtrl.eventShow.Show(Controller.playFaction, targetFaction.leader, targetChiefStaff, targetCounsellor, faction.leader);
                            owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformCenter, 0.2f);
                            yield return new WaitForSeconds(0.5f);
                            yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetCounsellor, LanguageCollect.Instance.GetMenuName(4050, targetLeaderTitle, factionName, leaderName), null, false));
                            yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(4051), null, false));
                            yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(faction.leader, LanguageCollect.Instance.GetMenuName(4052, factionName, targetLeaderTitle, needSupply.ToString()), 3175, 3176));
                            owner.dialogueCtrl.okButton.onClick.AddListener(delegate { answer = 1; });
                            owner.dialogueCtrl.cancelButton.onClick.AddListener(delegate { answer = 0; });
                            answer = -1;
                            while (answer < 0)
                            {
                                yield return 0;
                            }
                            RemoveListeners();
                            SoundController.Instance.PlaySound("Effect/UI/buttonH");
                            if (answer > 0)
                            {
                                int relationAdd = targetFaction.OfferSupplyModifyRelation(factionId);

                                yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(4053), null, false));
                                yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(4054, factionName, needSupply.ToString(), relationAdd.ToString()), null, false));

                                owner.upUICtrl.ShowResource();
                            }
                            else
                            {
                                targetFaction.ModifyRelation(factionId, -10);

                                yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(4055, leaderName), null, false));
                                yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(4056, factionName, "10"), null, false));
                            }
                            owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformUp, 0.2f);
                            yield return new WaitForSeconds(0.2f);
                            owner.dialogueCtrl.eventShowUI.gameObject.SetActive(false);
                            owner.dialogueCtrl.mask.gameObject.SetActive(false);
                        }
                        else
                        {
                            // CheckAskSupply decides for an AI overlord, and a refusal costs 10
                            // relation as in the player path.
                            if (faction.CheckAskSupply(targetFaction.id) == 0)
                            {
                                targetFaction.OfferSupplyModifyRelation(factionId);
                                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(4057, playerTitle, factionName, targetName), null, true));
                            }
                            else
                            {
                                targetFaction.ModifyRelation(factionId, -10);

                                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(4058, playerTitle, factionName, targetName), null, true));
                            }
                        }
                    }
                    else if (faction.relationTable[targetFaction.id] < leader.PersonalityDValue(targetFaction.leader) + 10 &&
                        faction.planets.Count * 2000 + faction.TotalPower() > targetFaction.planets.Count * 2000 + targetFaction.TotalPower() && UnityEngine.Random.Range(0, 100) < 10)
                    {
                        // The independence bid is tried only when no request ran. The vassal's
                        // relation toward its overlord must be below
                        // leader.PersonalityDValue(overlord leader) + 10. Its planets × 2000 +
                        // TotalPower must exceed the overlord's, a plain comparison rather than
                        // the threefold margin of demands, and a 10 percent roll must pass.
                        // Example: a PersonalityDValue of 25 sets the limit at 35, so a relation
                        // of 30 qualifies.
                        if (targetFaction.id == Controller.playFaction)
                        {
                            owner.dialogueCtrl.eventShowUI.anchoredPosition = owner.dialogueCtrl.menuTransformUp;
                            owner.dialogueCtrl.eventShowUI.gameObject.SetActive(true);
                            owner.dialogueCtrl.eventShow.Show(Controller.playFaction, targetFaction.leader, targetChiefStaff, targetCounsellor, faction.leader);
                            owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformCenter, 0.2f);
                            yield return new WaitForSeconds(0.5f);
                            yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetCounsellor, LanguageCollect.Instance.GetMenuName(4059, targetLeaderTitle, factionName, leaderName), null, false));
                            yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(4060), null, false));
                            yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(faction.leader, LanguageCollect.Instance.GetMenuName(4061, targetLeaderTitle, factionName, factionName, targetName, targetName), 3175, 3176));
                            owner.dialogueCtrl.okButton.onClick.AddListener(delegate { answer = 1; });
                            owner.dialogueCtrl.cancelButton.onClick.AddListener(delegate { answer = 0; });
                            answer = -1;
                            while (answer < 0)
                            {
                                yield return 0;
                            }
                            RemoveListeners();
                            SoundController.Instance.PlaySound("Effect/UI/buttonH");
                            // The vassal leaves either way: acceptance calls IndependencePeace and
                            // refusal calls IndependenceWar. The "20" and "50" passed to the
                            // summaries are fixed text arguments, and what each call changes is
                            // decided inside Faction.
                            if (answer > 0)
                            {
                                yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(4062, leaderTitle, factionName), null, false));
                                yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(4063, factionName, "20"), null, false));
                                faction.IndependencePeace();
                                owner.FactionFleetOut(targetFaction.id);
                                owner.FactionFleetOut(factionId);
                                owner.CreatePlanets();
                                owner.CreateFleets();
                            }
                            else
                            {
                                yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(4064, leaderTitle), null, false));
                                yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(4065, factionName, "50"), null, false));
                                // A refusal refreshes fleets and planets the same way as
                                // acceptance, because the vassal's status changes in both cases.
                                faction.IndependenceWar();
                                owner.FactionFleetOut(targetFaction.id);
                                owner.FactionFleetOut(factionId);
                                owner.CreatePlanets();
                                owner.CreateFleets();
                            }
                            owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformUp, 0.2f);
                            yield return new WaitForSeconds(0.2f);
                            owner.dialogueCtrl.eventShowUI.gameObject.SetActive(false);
                            owner.dialogueCtrl.mask.gameObject.SetActive(false);
                        }
                        else
                        {
                            // For an AI overlord, CheckIndependence returning true leads to
                            // IndependencePeace and false to IndependenceWar. The bid itself is
                            // not blocked.
                            if (faction.CheckIndependence())
                            {
                                // The report differs when the player is also a vassal of the same
                                // overlord, tested through player.suzerain. The line is shown
                                // before the change is made.
                                if (player.suzerain == targetFaction.id)
                                {
                                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(4068, playerTitle, factionName, targetName), null, true));
                                }
                                else
                                {
                                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(4066, playerTitle, factionName, targetName), null, true));
                                }
                                faction.IndependencePeace();
                                owner.FactionFleetOut(targetFaction.id);
                                owner.FactionFleetOut(factionId);
                                owner.CreatePlanets();
                                owner.CreateFleets();
                            }
                            else
                            {
                                // The war outcome picks its line by the same test. The
                                // player-vassal variant also receives factionName a second time.
                                if (player.suzerain == targetFaction.id)
                                {
                                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(4069, playerTitle, factionName, targetName, factionName), null, true));
                                }
                                else
                                {
                                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(4067, playerTitle, factionName, targetName), null, true));
                                }
                                faction.IndependenceWar();
                                owner.FactionFleetOut(targetFaction.id);
                                owner.FactionFleetOut(factionId);
                                owner.CreatePlanets();
                                owner.CreateFleets();
                            }
                        }
                    }
                }
				else if(faction.suzerain <= 0)
				{
					// Independent section: only factions whose suzerain is 0 or below act here.
					// The alliance is tested from the target's side, by targetFaction.allies
					// containing this faction.
					if (targetFaction.allies.Contains(factionId))
					{
                        // Gifts to an ally use the same thresholds and relation-based chance as
                        // the gifts between overlord and vassal.
                        if (faction.gold > 20000 && targetFaction.gold < 3000)
                        {
                            int ran = 5;
                            if (targetFaction.relationTable[factionId] < 90)
                            {
                                ran = 10;
                            }
                            if (UnityEngine.Random.Range(0, 100) < ran)
                            {
                                int needGold = faction.GetOfferGold();
                                int relationAdd = faction.OfferGoldModifyRelation(targetFaction.id);
                                if (targetFaction.id == Controller.playFaction)
                                {
                                    owner.dialogueCtrl.eventShowUI.anchoredPosition = owner.dialogueCtrl.menuTransformUp;
                                    owner.dialogueCtrl.eventShowUI.gameObject.SetActive(true);
                                    // Gifts and requests between allies are voiced by the acting
                                    // counsellor.
                                    owner.dialogueCtrl.eventShow.Show(Controller.playFaction, targetFaction.leader, targetChiefStaff, targetCounsellor, counsellor);
                                    owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformCenter, 0.2f);
                                    yield return new WaitForSeconds(0.5f);
                                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetCounsellor, LanguageCollect.Instance.GetMenuName(3863, targetLeaderTitle, factionName), null, false));
                                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(3864), null, false));
                                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3865, targetName, needGold.ToString(), targetName), null, false));
                                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(3866, factionName), null, false));
                                    yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3867, factionName, needGold.ToString(), relationAdd.ToString()), null, false));
                                    owner.upUICtrl.ShowResource();
                                    owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformUp, 0.2f);
                                    yield return new WaitForSeconds(0.2f);
                                    owner.dialogueCtrl.eventShowUI.gameObject.SetActive(false);
                                    owner.dialogueCtrl.mask.gameObject.SetActive(false);
                                }
                                else
                                {
                                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(3868, playerTitle, factionName, targetName), null, true));
                                }
                                // continue after a gift skips every other action with this ally.
                                continue;
                            }
                        }
                        // The supply gift to an ally is reached only when the gold gift test or
                        // its roll failed.
                        if (faction.supply > 20000 && targetFaction.supply < 3000)
                        {
                            int ran = 5;
                            if (targetFaction.relationTable[factionId] < 90)
                            {
                                ran = 10;
                            }
                            if (UnityEngine.Random.Range(0, 100) < ran)
                            {
                                int needSupply = faction.GetOfferSupply();
                                int relationAdd = faction.OfferSupplyModifyRelation(targetFaction.id);

                                if (targetFaction.id == Controller.playFaction)
                                {
                                    owner.dialogueCtrl.eventShowUI.anchoredPosition = owner.dialogueCtrl.menuTransformUp;
                                    owner.dialogueCtrl.eventShowUI.gameObject.SetActive(true);
                                    owner.dialogueCtrl.eventShow.Show(Controller.playFaction, targetFaction.leader, targetChiefStaff, targetCounsellor, counsellor);
                                    owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformCenter, 0.2f);
                                    yield return new WaitForSeconds(0.5f);
                                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetCounsellor, LanguageCollect.Instance.GetMenuName(3869, targetLeaderTitle, factionName), null, false));
                                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(3870), null, false));
                                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3871, targetName, needSupply.ToString(), targetName), null, false));
                                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(3872, factionName), null, false));
                                    yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3873, factionName, needSupply.ToString(), relationAdd.ToString()), null, false));
                                    owner.upUICtrl.ShowResource();
                                    owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformUp, 0.2f);
                                    yield return new WaitForSeconds(0.2f);
                                    owner.dialogueCtrl.eventShowUI.gameObject.SetActive(false);
                                    owner.dialogueCtrl.mask.gameObject.SetActive(false);
                                }
                                else
                                {
                                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(3874, playerTitle, factionName, targetName), null, true));
                                }
                                continue;
                            }
                        }
                        // Requests to an ally fall between the vassal and overlord thresholds: own
                        // gold under 5000, ally gold over 10000 and a 10 percent chance.
                        if (faction.gold < 5000 && targetFaction.gold > 10000 && UnityEngine.Random.Range(0, 100) < 10)
                        {
                            if (targetFaction.id == Controller.playFaction)
                            {
                                // needGold comes from the ally's GetOfferGold, because the
                                // player's faction would be the payer.
                                int needGold = targetFaction.GetOfferGold();
                                owner.dialogueCtrl.eventShowUI.anchoredPosition = owner.dialogueCtrl.menuTransformUp;
                                owner.dialogueCtrl.eventShowUI.gameObject.SetActive(true);
                                owner.dialogueCtrl.eventShow.Show(Controller.playFaction, targetFaction.leader, targetChiefStaff, targetCounsellor, counsellor);
                                owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformCenter, 0.2f);
                                yield return new WaitForSeconds(0.5f);
                                yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetCounsellor, LanguageCollect.Instance.GetMenuName(3905, targetLeaderTitle, factionName), null, false));
                                yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(3906), null, false));
                                yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(counsellor, LanguageCollect.Instance.GetMenuName(3907, factionName, targetLeaderTitle, targetName, needGold.ToString()), 3175, 3176));
                                owner.dialogueCtrl.okButton.onClick.AddListener(delegate { answer = 1; });
                                owner.dialogueCtrl.cancelButton.onClick.AddListener(delegate { answer = 0; });
                                answer = -1;
                                while (answer < 0)
                                {
                                    yield return 0;
                                }
                                RemoveListeners();
                                SoundController.Instance.PlaySound("Effect/UI/buttonH");
                                if (answer > 0)
                                {
                                    int relationAdd = targetFaction.OfferGoldModifyRelation(factionId);

                                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(3908), null, false));
                                    yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3909, factionName, needGold.ToString(), relationAdd.ToString()), null, false));

                                    owner.upUICtrl.ShowResource();
                                }
                                else
                                {
                                    // Refusal costs 10 relation, as with the other requests.
                                    targetFaction.ModifyRelation(factionId, -10);

                                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(3910), null, false));
                                    yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3911, factionName, "10"), null, false));
                                }
                                owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformUp, 0.2f);
                                yield return new WaitForSeconds(0.2f);
                                owner.dialogueCtrl.eventShowUI.gameObject.SetActive(false);
                                owner.dialogueCtrl.mask.gameObject.SetActive(false);
                            }
                            else
                            {
                                // An AI ally decides through CheckAskGold. 0 means it pays, and
                                // anything else brings a 10 point relation loss.
                                if (faction.CheckAskGold(targetFaction.id) == 0)
                                {
                                    targetFaction.OfferGoldModifyRelation(factionId);
                                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(3912, playerTitle, factionName, targetName), null, true));
                                }
                                else
                                {
                                    targetFaction.ModifyRelation(factionId, -10);

                                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(3913, playerTitle, factionName, targetName), null, true));
                                }
                            }
                        }
                        else if (faction.supply < 5000 && targetFaction.supply > 10000 && UnityEngine.Random.Range(0, 100) < 10)
                        {
                            // The supply request to an ally uses the same 5000/10000/10 percent
                            // rule on supply.
                            if (targetFaction.id == Controller.playFaction)
                            {
                                int needSupply = targetFaction.GetOfferSupply();
                                owner.dialogueCtrl.eventShowUI.anchoredPosition = owner.dialogueCtrl.menuTransformUp;
                                owner.dialogueCtrl.eventShowUI.gameObject.SetActive(true);
                                owner.dialogueCtrl.eventShow.Show(Controller.playFaction, targetFaction.leader, targetChiefStaff, targetCounsellor, counsellor);
                                owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformCenter, 0.2f);
                                yield return new WaitForSeconds(0.5f);
                                yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetCounsellor, LanguageCollect.Instance.GetMenuName(3914, targetLeaderTitle, factionName), null, false));
                                yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(3915), null, false));
                                yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(counsellor, LanguageCollect.Instance.GetMenuName(3916, factionName, targetLeaderTitle, targetName, needSupply.ToString()), 3175, 3176));
                                owner.dialogueCtrl.okButton.onClick.AddListener(delegate { answer = 1; });
                                owner.dialogueCtrl.cancelButton.onClick.AddListener(delegate { answer = 0; });
                                answer = -1;
                                while (answer < 0)
                                {
                                    yield return 0;
                                }
                                RemoveListeners();
                                SoundController.Instance.PlaySound("Effect/UI/buttonH");
                                if (answer > 0)
                                {
                                    // The relation gain comes from OfferSupplyModifyRelation on
                                    // the player's faction. This summary text takes the supply
                                    // amount, as the other summaries do.
                                    int relationAdd = targetFaction.OfferSupplyModifyRelation(factionId);

                                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(3917), null, false));
                                    yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3918, factionName, needSupply.ToString(), relationAdd.ToString()), null, false));

                                    owner.upUICtrl.ShowResource();
                                }
                                else
                                {
                                    targetFaction.ModifyRelation(factionId, -10);

                                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(3919), null, false));
                                    yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3920, factionName, "10"), null, false));
                                }
                                owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformUp, 0.2f);
                                yield return new WaitForSeconds(0.2f);
                                owner.dialogueCtrl.eventShowUI.gameObject.SetActive(false);
                                owner.dialogueCtrl.mask.gameObject.SetActive(false);
                            }
                            else
                            {
                                // CheckAskSupply uses the same 0-means-yes rule for an AI ally.
                                if (faction.CheckAskSupply(targetFaction.id) == 0)
                                {
                                    targetFaction.OfferSupplyModifyRelation(factionId);
                                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(3921, playerTitle, factionName, targetName), null, true));
                                }
                                else
                                {
                                    targetFaction.ModifyRelation(factionId, -10);

                                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(3922, playerTitle, factionName, targetName), null, true));
                                }
                            }
                        }
                        else if (faction.relationTable[targetFaction.id] < leader.PersonalityDValue(targetFaction.leader) + 10 &&
                            faction.planets.Count * 2000 + faction.TotalPower() > (targetFaction.planets.Count * 2000 + targetFaction.TotalPower()) * 3 && UnityEngine.Random.Range(0, 100) < 5)
                        {
                            // Ending the alliance is tried when no request ran. It needs the
                            // faction's relation toward the ally below PersonalityDValue(ally
                            // leader) + 10, a score more than three times the ally's, and a 5
                            // percent roll. There is no prompt: a player ally only hears the
                            // lines.
                            if (targetFaction.id == Controller.playFaction)
                            {
                                owner.dialogueCtrl.eventShowUI.anchoredPosition = owner.dialogueCtrl.menuTransformUp;
                                owner.dialogueCtrl.eventShowUI.gameObject.SetActive(true);
                                owner.dialogueCtrl.eventShow.Show(Controller.playFaction, targetFaction.leader, targetChiefStaff, targetCounsellor, counsellor);
                                owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformCenter, 0.2f);
                                yield return new WaitForSeconds(0.5f);
                                yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetCounsellor, LanguageCollect.Instance.GetMenuName(3996, targetLeaderTitle, factionName), null, false));
                                yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(3997), null, false));
                                yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3998, targetLeaderTitle, targetName), null, false));
                                yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(3999, factionName), null, false));
                                yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(4000, factionName), null, false));
                                // BreakUp runs after the player has seen the announcement. No
                                // FactionFleetOut or Create calls follow it here.
                                faction.BreakUp(targetFaction.id);

                                owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformUp, 0.2f);
                                yield return new WaitForSeconds(0.2f);
                                owner.dialogueCtrl.eventShowUI.gameObject.SetActive(false);
                                owner.dialogueCtrl.mask.gameObject.SetActive(false);
                            }
                            else
                            {
                                // For an AI ally, the break happens first and the report follows.
                                faction.BreakUp(targetFaction.id);
                                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(4001, playerTitle, factionName, targetName), null, true));
                            }
                        }
                        else if (faction.TotalPower() > 50000 && faction.planets.Count * 2000 + faction.TotalPower() > (targetFaction.planets.Count * 2000 + targetFaction.TotalPower()) * 3 && UnityEngine.Random.Range(0, 100) < 5)
                        {
                            // Demanding submission from an ally needs TotalPower over 50000, the
                            // threefold score margin and a 5 percent roll. It is reached only when
                            // the break-up test failed.
                            if (targetFaction.id == Controller.playFaction)
                            {
                                int needSupply = targetFaction.GetOfferSupply();
                                owner.dialogueCtrl.eventShowUI.anchoredPosition = owner.dialogueCtrl.menuTransformUp;
                                owner.dialogueCtrl.eventShowUI.gameObject.SetActive(true);
                                // Demands are voiced by the chief of staff, as with the planet
                                // demand.
                                owner.dialogueCtrl.eventShow.Show(Controller.playFaction, targetFaction.leader, targetChiefStaff, targetCounsellor, chiefStaff);
                                owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformCenter, 0.2f);
                                yield return new WaitForSeconds(0.5f);
                                yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetCounsellor, LanguageCollect.Instance.GetMenuName(4002, targetLeaderTitle, factionName), null, false));
                                yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(4003), null, false));
                                yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(chiefStaff, LanguageCollect.Instance.GetMenuName(4004, targetLeaderTitle, factionName, targetName, factionName), 3175, 3176));
                                owner.dialogueCtrl.okButton.onClick.AddListener(delegate { answer = 1; });
                                owner.dialogueCtrl.cancelButton.onClick.AddListener(delegate { answer = 0; });
                                answer = -1;
                                while (answer < 0)
                                {
                                    yield return 0;
                                }
                                RemoveListeners();
                                SoundController.Instance.PlaySound("Effect/UI/buttonH");
                                if (answer > 0)
                                {
                                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(4005, targetName, factionName), null, false));
                                    yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(4006, factionName), null, false));
                                    // On acceptance, AskSubmitPeace is called after the closing
                                    // lines. Both factions then go through FactionFleetOut, and
                                    // fleets are recreated before planets, the reverse of the
                                    // planet-demand order.
                                    faction.AskSubmitPeace(targetFaction.id);
                                    owner.FactionFleetOut(factionId);
                                    owner.FactionFleetOut(targetFaction.id);
                                    owner.CreateFleets();
                                    owner.CreatePlanets();
                                   
                                }
                                else
                                {
                                    // A refused submission costs 20 relation, the same as a
                                    // refused annexation.
                                    targetFaction.ModifyRelation(factionId, -20);

                                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(4007, targetName), null, false));
                                    yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(4008, factionName), null, false));
                                }
                                owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformUp, 0.2f);
                                yield return new WaitForSeconds(0.2f);
                                owner.dialogueCtrl.eventShowUI.gameObject.SetActive(false);
                                owner.dialogueCtrl.mask.gameObject.SetActive(false);
                            }
                            else
                            {
                                // CheckAskSubmitPeace returning 0 means the AI ally submits. The
                                // counsellor's line depends on the player's link to that ally,
                                // tested in order: the player is its vassal, its enemy, its ally,
                                // or none of these. The first three text ids receive targetName
                                // before factionName, and the neutral one receives the reverse.
                                if (faction.CheckAskSubmitPeace(targetFaction.id) == 0)
                                {
                                    if (player.suzerain == targetFaction.id)
                                    {
                                        yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(4070, playerTitle, targetName, factionName), null, true));
                                    }else if (player.enemies.Contains(targetFaction.id))
                                    {
                                        yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(4071, playerTitle, targetName, factionName), null, true));
                                    }
                                    else if (player.allies.Contains(targetFaction.id))
                                    {
                                        yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(4072, playerTitle, targetName, factionName), null, true));
                                    }
                                    else
                                    {
                                        yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(4009, playerTitle, factionName, targetName), null, true));
                                    }
                                    // The submission is applied after the report here, the
                                    // opposite order from the AI break-up above.
                                    faction.AskSubmitPeace(targetFaction.id);
                                    owner.FactionFleetOut(factionId);
                                    owner.FactionFleetOut(targetFaction.id);
                                    owner.CreateFleets();
                                    owner.CreatePlanets();
                                }
                                else
                                {
                                    // Refusal by an AI ally in this path brings no relation
                                    // change.
                                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(4010, playerTitle, factionName, targetName, targetName), null, true));
                                }
                            }
                        }
                        else if (targetFaction.TotalPower() > 50000 && targetFaction.planets.Count * 2000 + targetFaction.TotalPower() > (faction.planets.Count * 2000 + faction.TotalPower()) * 3)
                        {
                            // Bowing down is the last option with an ally and applies when the
                            // ally is the strong side: ally TotalPower over 50000 and an ally
                            // score more than three times the acting faction's. ran is 2 percent,
                            // or 5 when the acting faction has any enemy and its own TotalPower is
                            // under 10000.
                            int ran = 2;
                            if (faction.enemies.Count > 0 && faction.TotalPower() < 10000)
                            {
                                ran = 5;
                            }
                            if (UnityEngine.Random.Range(0, 100) < ran)
                            {
                                if (targetFaction.id == Controller.playFaction)
                                {
                                    owner.dialogueCtrl.eventShowUI.anchoredPosition = owner.dialogueCtrl.menuTransformUp;
                                    owner.dialogueCtrl.eventShowUI.gameObject.SetActive(true);
                                    // The acting leader speaks for this offer, passed as leader.id
                                    // both here and to TalkTwoButton.
                                    owner.dialogueCtrl.eventShow.Show(Controller.playFaction, targetFaction.leader, targetChiefStaff, targetCounsellor, leader.id);
                                    owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformCenter, 0.2f);
                                    yield return new WaitForSeconds(0.5f);
                                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetCounsellor, LanguageCollect.Instance.GetMenuName(4020, targetLeaderTitle, factionName, leaderName), null, false));
                                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(4021), null, false));
                                    yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(leader.id, LanguageCollect.Instance.GetMenuName(4022, targetLeaderTitle, targetName), 3175, 3176));
                                    owner.dialogueCtrl.okButton.onClick.AddListener(delegate { answer = 1; });
                                    owner.dialogueCtrl.cancelButton.onClick.AddListener(delegate { answer = 0; });
                                    answer = -1;
                                    while (answer < 0)
                                    {
                                        yield return 0;
                                    }
                                    RemoveListeners();
                                    SoundController.Instance.PlaySound("Effect/UI/buttonH");
                                    if (answer > 0)
                                    {
                                        yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(4023, leaderTitle, factionName), null, false));
                                        yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(4024, factionName), null, false));

                                        // BowDown is called only on acceptance, followed by the
                                        // usual refresh. A refusal carries no relation change
                                        // here.
                                        faction.BowDown(targetFaction.id);

                                        owner.FactionFleetOut(factionId);
                                        owner.FactionFleetOut(targetFaction.id);
                                        owner.CreateFleets();
                                        owner.CreatePlanets();
                                    }
                                    else
                                    {
                                        yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(4025, factionName), null, false));
                                        yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(4026, factionName), null, false));
                                    }
                                    owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformUp, 0.2f);
                                    yield return new WaitForSeconds(0.2f);
                                    owner.dialogueCtrl.eventShowUI.gameObject.SetActive(false);
                                    owner.dialogueCtrl.mask.gameObject.SetActive(false);
                                }
                                else
                                {
                                    // CheckBowDown returns a bool for an AI target, and true leads
                                    // to BowDown. The report line depends on the player's link to
                                    // the faction bowing down: the player is its vassal, its
                                    // enemy, its ally, or none of these.
                                    if (faction.CheckBowDown(targetFaction.id))
                                    {
                                        if (player.suzerain == factionId)
                                        {
                                            yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(4070, playerTitle, factionName, targetName), null, true));
                                        }else if (player.enemies.Contains(factionId))
                                        {
                                            yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(4071, playerTitle, factionName, targetName), null, true));
                                        }
                                        else if (player.allies.Contains(factionId))
                                        {
                                            yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(4072, playerTitle, factionName, targetName), null, true));
                                        }
                                        else
                                        {
                                            yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(4027, playerTitle, factionName, targetName), null, true));
                                        }
                                        // The report comes first, then BowDown and the refresh.
                                        faction.BowDown(targetFaction.id);

                                        owner.FactionFleetOut(factionId);
                                        owner.FactionFleetOut(targetFaction.id);
                                        owner.CreateFleets();
                                        owner.CreatePlanets();
                                    }
                                    else
                                    {
                                        // The refusal line passes targetName twice. No state
                                        // changes.
                                        yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(4028, playerTitle, factionName, targetName, targetName), null, true));
                                    }
                                }
                            }
                        }
                    }
					else
					{
						// War section: the target counts this faction among its enemies. Only
						// peace terms are tried here.
						if (targetFaction.enemies.Contains(factionId))
						{
							//求和
							int power = faction.TotalPower();
							// power and targetpower add the TotalPower of each vassal to the
							// faction's own, looking each vassal id up through Informations. The
							// Count checks only skip the loops when the lists are empty.
							if (faction.vassals.Count > 0)
							{
								foreach(int v in faction.vassals)
								{
									power += Informations.Instance.GetFaction(v).TotalPower();
								}
							}
							int targetpower = targetFaction.TotalPower();
							if (targetFaction.vassals.Count > 0)
							{
								foreach(int v in targetFaction.vassals)
								{
									targetpower += Informations.Instance.GetFaction(v).TotalPower();
								}
							}
							// Peace is sought when the faction's own TotalPower, vassals excluded,
							// is under 10000, its combined power times 1.5 is below the enemy's
							// combined power, and a 15 percent roll passes. Example: own power
							// 8000 plus a vassal at 4000 gives 12000, and 12000 × 1.5 = 18000 is
							// below an enemy total of 20000, so the test passes.
							if (faction.TotalPower() < 10000 && power * 1.5f < targetpower && UnityEngine.Random.Range(0, 100) < 15)
							{
								// AICheckMakePeace picks the terms before either path starts: 1
								// leads to gold terms, 2 to supply, 3 to a planet and 4 to
								// submission. Any other value matches no case. The player then
								// sees only the opening four lines, and for an AI target nothing
								// follows.
								int ask = faction.AICheckMakePeace();

								if (targetFaction.id == Controller.playFaction)
								{
                                    owner.dialogueCtrl.eventShowUI.anchoredPosition = owner.dialogueCtrl.menuTransformUp;
                                    owner.dialogueCtrl.eventShowUI.gameObject.SetActive(true);
                                    // The acting leader speaks for the peace offer throughout, and
                                    // the opening line includes leaderName.
                                    owner.dialogueCtrl.eventShow.Show(Controller.playFaction, targetFaction.leader, targetChiefStaff, targetCounsellor, leader.id);
                                    owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformCenter, 0.2f);
                                    yield return new WaitForSeconds(0.5f);
                                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetCounsellor, LanguageCollect.Instance.GetMenuName(3950, targetLeaderTitle, factionName, leaderName), null, false));
                                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(3951), null, false));
                                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(leader.id, LanguageCollect.Instance.GetMenuName(3952, targetLeaderTitle, targetName), null, false));
                                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(3953, leaderTitle), null, false));

                                    // Each case runs its own prompt and its own wait on answer,
                                    // then shares the panel close after the switch.
                                    switch (ask)
									{
										case 1:
											{
												// The gold figure is half the faction's gold,
												// truncated to int and clamped to the range 3000 to
												// 10000. Example: 4000 gold gives 2000, raised to
												// 3000, and 30000 gives 15000, lowered to 10000.
												// MakePeace receives only the type 1, so this figure
												// is the one shown in the text.
												int needGold = Mathf.Clamp((int)(faction.gold * 0.5), 3000, 10000);

												yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(leader.id, LanguageCollect.Instance.GetMenuName(3954, targetName, needGold.ToString(), targetName), 3175, 3176));
												owner.dialogueCtrl.okButton.onClick.AddListener(delegate { answer = 1; });
												owner.dialogueCtrl.cancelButton.onClick.AddListener(delegate { answer = 0; });
												answer = -1;
												while (answer < 0)
												{
													yield return 0;
												}
												RemoveListeners();
												SoundController.Instance.PlaySound("Effect/UI/buttonH");
												if (answer > 0)
												{
													yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(3955, leaderTitle), null, false));
													yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3956, factionName, needGold.ToString()), null, false));

													// MakePeace with type 1 is called after the
													// acceptance lines. Both factions go through
													// FactionFleetOut, fleets and planets are recreated,
													// and ShowResource refreshes the resource display
													// last.
													faction.MakePeace(targetFaction.id, 1);
													owner.FactionFleetOut(factionId);
													owner.FactionFleetOut(targetFaction.id);
													owner.CreateFleets();
													owner.CreatePlanets();

													owner.upUICtrl.ShowResource();
												}
												else
												{
													// A refusal leaves the war as it is and brings no
													// relation change.
													yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(3957, leaderTitle), null, false));
													yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3958, factionName), null, false));
												}
											}

											break;
										case 2:
											{
												// Supply terms use the same half-and-clamp rule on
												// supply. For example, 9000 supply gives 4500, which
												// is inside the range and kept.
												int needSupply = Mathf.Clamp((int)(faction.supply * 0.5), 3000, 10000);

												yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(leader.id, LanguageCollect.Instance.GetMenuName(3959, targetName, needSupply.ToString(), targetName), 3175, 3176));
												owner.dialogueCtrl.okButton.onClick.AddListener(delegate { answer = 1; });
												owner.dialogueCtrl.cancelButton.onClick.AddListener(delegate { answer = 0; });
												answer = -1;
												while (answer < 0)
												{
													yield return 0;
												}
												RemoveListeners();
												SoundController.Instance.PlaySound("Effect/UI/buttonH");
												if (answer > 0)
												{
													yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(3960, leaderTitle), null, false));
													yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3961, factionName, needSupply.ToString()), null, false));

													// MakePeace receives type 2, and the refresh runs as
													// for gold terms.
													faction.MakePeace(targetFaction.id, 2);
													owner.FactionFleetOut(factionId);
													owner.FactionFleetOut(targetFaction.id);
													owner.CreateFleets();
													owner.CreatePlanets();

													owner.upUICtrl.ShowResource();
												}
												else
												{
													yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(3962, leaderTitle), null, false));
													yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3963, factionName), null, false));
												}
											}
											break;
										case 3:
											{
												// Calling GetNearestTargetPlanet on the enemy with
												// the acting faction's id reverses the call in the
												// planet demand above, where the returned planet
												// belonged to the faction named in the argument. The
												// name is read from Informations for the prompt.
												int planetId = targetFaction.GetNearestTargetPlanet(factionId);
												string planetName = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetPlanet(planetId).name);

												yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(leader.id, LanguageCollect.Instance.GetMenuName(3964, targetName, planetName, targetName), 3175, 3176));
												owner.dialogueCtrl.okButton.onClick.AddListener(delegate { answer = 1; });
												owner.dialogueCtrl.cancelButton.onClick.AddListener(delegate { answer = 0; });
												answer = -1;
												while (answer < 0)
												{
													yield return 0;
												}
												RemoveListeners();
												SoundController.Instance.PlaySound("Effect/UI/buttonH");
												if (answer > 0)
												{
													yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(3965, leaderTitle), null, false));
													yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3966, factionName, planetName), null, false));

													// MakePeace receives type 3, and the planet is not
													// passed in, so planetId serves only the text here.
													faction.MakePeace(targetFaction.id, 3);
													owner.FactionFleetOut(factionId);
													owner.FactionFleetOut(targetFaction.id);
													owner.CreateFleets();
													owner.CreatePlanets();

													owner.upUICtrl.ShowResource();
												}
												else
												{
													yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(3967, leaderTitle), null, false));
													yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3968, factionName), null, false));
												}
											}

											break;
										case 4:
											{
												// Submission terms need no amount. On acceptance,
												// faction.BowDown is called with the enemy's id.
												yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(leader.id, LanguageCollect.Instance.GetMenuName(3969, targetName, targetName), 3175, 3176));
												owner.dialogueCtrl.okButton.onClick.AddListener(delegate { answer = 1; });
												owner.dialogueCtrl.cancelButton.onClick.AddListener(delegate { answer = 0; });
												answer = -1;
												while (answer < 0)
												{
													yield return 0;
												}
												RemoveListeners();
												SoundController.Instance.PlaySound("Effect/UI/buttonH");
												if (answer > 0)
												{
													yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(3970, leaderTitle), null, false));
													yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3971, factionName), null, false));

													faction.BowDown(targetFaction.id);
													owner.FactionFleetOut(factionId);
													owner.FactionFleetOut(targetFaction.id);
													owner.CreatePlanets();
													owner.CreateFleets();
												}
												else
												{
													yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(3972, factionName, leaderTitle), null, false));
													yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3973, factionName), null, false));
												}
											}
											break;
									}

									// The panel closes after whichever case ran, including when
									// ask matched no case.
									owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformUp, 0.2f);
                                    yield return new WaitForSeconds(0.2f);
                                    owner.dialogueCtrl.eventShowUI.gameObject.SetActive(false);
                                    owner.dialogueCtrl.mask.gameObject.SetActive(false);
								}
								else
								{
									switch (ask)
									{
										case 1:
											{
                                                if (faction.CheckMakePeace(targetFaction.id) == ask)
                                                {
                                                    // needGold is recomputed with the same formula, here
                                                    // only for the report that follows the peace.
                                                    int needGold = Mathf.Clamp((int)(faction.gold * 0.5), 3000, 10000);

                                                    faction.MakePeace(targetFaction.id, 1);
                                                    owner.FactionFleetOut(factionId);
                                                    owner.FactionFleetOut(targetFaction.id);
                                                    owner.CreateFleets();
                                                    owner.CreatePlanets();

                                                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(3974, playerTitle, factionName, targetName, needGold.ToString()), null, true));
												}
                                                else
                                                {
                                                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(3978, playerTitle, factionName, targetName, targetName), null, true));
                                                }
											}
											break;
										case 2:
											{
                                                if (faction.CheckMakePeace(targetFaction.id) == ask)
                                                {
                                                    // Supply terms repeat the clamp on supply for the
                                                    // report, and MakePeace is called with type 2 before
                                                    // the line.
                                                    int needSupply = Mathf.Clamp((int)(faction.supply * 0.5), 3000, 10000);

                                                    faction.MakePeace(targetFaction.id, 2);
                                                    owner.FactionFleetOut(factionId);
                                                    owner.FactionFleetOut(targetFaction.id);
                                                    owner.CreateFleets();
                                                    owner.CreatePlanets();

                                                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(3975, playerTitle, factionName, targetName, needSupply.ToString()), null, true));
												}
                                                else
                                                {
                                                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(3978, playerTitle, factionName, targetName, targetName), null, true));
                                                }
											}
											break;
										case 3:
											{
                                                if (faction.CheckMakePeace(targetFaction.id) == ask)
                                                {
                                                    // The planet name is taken from the same
                                                    // GetNearestTargetPlanet call as in the player path,
                                                    // and it is read before MakePeace and the refresh
                                                    // run.
                                                    int planetId = targetFaction.GetNearestTargetPlanet(factionId);
                                                    string planetName = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetPlanet(planetId).name);

                                                    faction.MakePeace(targetFaction.id, 3);
                                                    owner.FactionFleetOut(factionId);
                                                    owner.FactionFleetOut(targetFaction.id);
                                                    owner.CreateFleets();
                                                    owner.CreatePlanets();
                                                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(3976, playerTitle, factionName, targetName, planetName), null, true));
                                                }
                                                else
                                                {
                                                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(3978, playerTitle, factionName, targetName, targetName), null, true));
                                                }
                                            }
											break;
										case 4:
											{
                                                // Submission to an AI enemy goes through no Check
                                                // method. It goes ahead when
                                                // leader.PersonalityDValue(enemy leader) is 20 or
                                                // less and is refused otherwise. The report line
                                                // again depends on whether the player is the acting
                                                // faction's vassal, enemy or ally.
                                                if (leader.PersonalityDValue(targetFaction.leader) <= 20)
                                                {
                                                    if (player.suzerain == factionId)
                                                    {
                                                        yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(4070, playerTitle, factionName, targetName), null, true));
                                                    }else if (player.enemies.Contains(factionId))
                                                    {
                                                        yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(4071, playerTitle, factionName, targetName), null, true));
                                                    }
                                                    else if (player.allies.Contains(factionId))
                                                    {
                                                        yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(4072, playerTitle, factionName, targetName), null, true));
                                                    }
                                                    else
                                                    {
                                                        yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(3977, playerTitle, factionName, targetName), null, true));
                                                    }
                                                    // The report is shown before BowDown and the
                                                    // refresh.
                                                    faction.BowDown(targetFaction.id);
                                                    owner.FactionFleetOut(factionId);
                                                    owner.FactionFleetOut(targetFaction.id);
                                                    owner.CreatePlanets();
                                                    owner.CreateFleets();
                                                }
                                                else
                                                {
                                                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(3978, playerTitle, factionName, targetName, targetName), null, true));
                                                }
                                            }
											break;
									}
								}
							}
						}
						else
						{
							// Neutral section: there is no vassal, alliance or war tie between the
							// two. go becomes true when the factions share at least one enemy. The
							// inner break stops at the first match, and the outer check then
							// leaves the outer loop.
							bool go = false;
							foreach(int enemy in faction.enemies)
							{
								foreach(int enemy2 in targetFaction.enemies)
								{
									if (enemy == enemy2)
									{
										go = true;
										break;
									}
								}
								if (go)
								{
									break;
								}
							}
                            // A gift to a neutral needs a shared enemy, the usual 20000 and 3000
                            // thresholds, and a flat 5 percent roll; relation does not change the
                            // chance here. The roll is last in the && chain, so it is only drawn
                            // when the other tests pass.
                            if (go && faction.gold > 20000 && targetFaction.gold < 3000 && UnityEngine.Random.Range(0, 100) < 5)
                            {
                                // As with the other gifts, the offer is applied before the
                                // dialogue, and a player receiver only watches.
                                int needGold = faction.GetOfferGold();
                                int relationAdd = faction.OfferGoldModifyRelation(targetFaction.id);
                                if (targetFaction.id == Controller.playFaction)
                                {
                                    owner.dialogueCtrl.eventShowUI.anchoredPosition = owner.dialogueCtrl.menuTransformUp;
                                    owner.dialogueCtrl.eventShowUI.gameObject.SetActive(true);
                                    owner.dialogueCtrl.eventShow.Show(Controller.playFaction, targetFaction.leader, targetChiefStaff, targetCounsellor, counsellor);
                                    owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformCenter, 0.2f);
                                    yield return new WaitForSeconds(0.5f);
                                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetCounsellor, LanguageCollect.Instance.GetMenuName(3875, targetLeaderTitle, factionName), null, false));
                                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(3876), null, false));
                                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3877, targetName, needGold.ToString(), targetName), null, false));
                                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(3878, factionName), null, false));
                                    yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3879, factionName, needGold.ToString(), relationAdd.ToString()), null, false));
                                    owner.upUICtrl.ShowResource();
                                    owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformUp, 0.2f);
                                    yield return new WaitForSeconds(0.2f);
                                    owner.dialogueCtrl.eventShowUI.gameObject.SetActive(false);
                                    owner.dialogueCtrl.mask.gameObject.SetActive(false);
                                }
                                else
                                {
                                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(3880, playerTitle, factionName, targetName), null, true));
                                }
                            }
                            else if (go && faction.supply > 20000 && targetFaction.supply < 3000 && UnityEngine.Random.Range(0, 100) < 5)
                            {
                                // The supply gift to a neutral also needs a shared enemy and is
                                // tried only when the gold gift's conditions or roll failed.
                                int needSupply = faction.GetOfferSupply();
                                int relationAdd = faction.OfferSupplyModifyRelation(targetFaction.id);

                                if (targetFaction.id == Controller.playFaction)
                                {
                                    owner.dialogueCtrl.eventShowUI.anchoredPosition = owner.dialogueCtrl.menuTransformUp;
                                    owner.dialogueCtrl.eventShowUI.gameObject.SetActive(true);
                                    owner.dialogueCtrl.eventShow.Show(Controller.playFaction, targetFaction.leader, targetChiefStaff, targetCounsellor, counsellor);
                                    owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformCenter, 0.2f);
                                    yield return new WaitForSeconds(0.5f);
                                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetCounsellor, LanguageCollect.Instance.GetMenuName(3881, targetLeaderTitle, factionName), null, false));
                                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(3882), null, false));
                                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3883, targetName, needSupply.ToString(), targetName), null, false));
                                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(3884, factionName), null, false));
                                    yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3885, factionName, needSupply.ToString(), relationAdd.ToString()), null, false));
                                    owner.upUICtrl.ShowResource();
                                    owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformUp, 0.2f);
                                    yield return new WaitForSeconds(0.2f);
                                    owner.dialogueCtrl.eventShowUI.gameObject.SetActive(false);
                                    owner.dialogueCtrl.mask.gameObject.SetActive(false);
                                }
                                else
                                {
                                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(3886, playerTitle, factionName, targetName), null, true));
                                }
                            }
                            else if (faction.gold < 5000 && targetFaction.gold > 10000 && UnityEngine.Random.Range(0, 100) < 5)
                            {
                                // A gold request to a neutral needs own gold under 5000, neutral
                                // gold over 10000 and a 5 percent roll. The flow and the 10 point
                                // refusal change match the request to an ally.
                                if (targetFaction.id == Controller.playFaction)
                                {
                                    int needGold = targetFaction.GetOfferGold();
                                    owner.dialogueCtrl.eventShowUI.anchoredPosition = owner.dialogueCtrl.menuTransformUp;
                                    owner.dialogueCtrl.eventShowUI.gameObject.SetActive(true);
                                    owner.dialogueCtrl.eventShow.Show(Controller.playFaction, targetFaction.leader, targetChiefStaff, targetCounsellor, counsellor);
                                    owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformCenter, 0.2f);
                                    yield return new WaitForSeconds(0.5f);
                                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetCounsellor, LanguageCollect.Instance.GetMenuName(3923, targetLeaderTitle, factionName), null, false));
                                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(3924), null, false));
                                    yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(counsellor, LanguageCollect.Instance.GetMenuName(3925, factionName, targetLeaderTitle, targetName, needGold.ToString()), 3175, 3176));
                                    owner.dialogueCtrl.okButton.onClick.AddListener(delegate { answer = 1; });
                                    owner.dialogueCtrl.cancelButton.onClick.AddListener(delegate { answer = 0; });
                                    answer = -1;
                                    while (answer < 0)
                                    {
                                        yield return 0;
                                    }
                                    RemoveListeners();
                                    SoundController.Instance.PlaySound("Effect/UI/buttonH");
                                    if (answer > 0)
                                    {
                                        int relationAdd = targetFaction.OfferGoldModifyRelation(factionId);

                                        yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(3926), null, false));
                                        yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3927, factionName, needGold.ToString(), relationAdd.ToString()), null, false));

                                        owner.upUICtrl.ShowResource();
                                    }
                                    else
                                    {
                                        targetFaction.ModifyRelation(factionId, -10);

                                        yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(3928), null, false));
                                        yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3929, factionName, "10"), null, false));
                                    }
                                    owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformUp, 0.2f);
                                    yield return new WaitForSeconds(0.2f);
                                    owner.dialogueCtrl.eventShowUI.gameObject.SetActive(false);
                                    owner.dialogueCtrl.mask.gameObject.SetActive(false);
                                }
                                else
                                {
                                    // An AI neutral decides through CheckAskGold, with 0 meaning
                                    // it pays.
                                    if (faction.CheckAskGold(targetFaction.id) == 0)
                                    {
                                        targetFaction.OfferGoldModifyRelation(factionId);
                                        yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(3930, playerTitle, factionName, targetName), null, true));
                                    }
                                    else
                                    {
                                        targetFaction.ModifyRelation(factionId, -10);

                                        yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(3931, playerTitle, factionName, targetName), null, true));
                                    }
                                }
                            }
                            else if (faction.supply < 5000 && targetFaction.supply > 10000 && UnityEngine.Random.Range(0, 100) < 5)
                            {
                                // The supply request to a neutral uses the same 5000/10000/5
                                // percent rule on supply.
                                if (targetFaction.id == Controller.playFaction)
                                {
                                    int needSupply = targetFaction.GetOfferSupply();
                                    owner.dialogueCtrl.eventShowUI.anchoredPosition = owner.dialogueCtrl.menuTransformUp;
                                    owner.dialogueCtrl.eventShowUI.gameObject.SetActive(true);
                                    owner.dialogueCtrl.eventShow.Show(Controller.playFaction, targetFaction.leader, targetChiefStaff, targetCounsellor, counsellor);
                                    owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformCenter, 0.2f);
                                    yield return new WaitForSeconds(0.5f);
                                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetCounsellor, LanguageCollect.Instance.GetMenuName(3932, targetLeaderTitle, factionName), null, false));
                                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(3933), null, false));
                                    yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(counsellor, LanguageCollect.Instance.GetMenuName(3934, factionName, targetLeaderTitle, targetName, needSupply.ToString()), 3175, 3176));
                                    owner.dialogueCtrl.okButton.onClick.AddListener(delegate { answer = 1; });
                                    owner.dialogueCtrl.cancelButton.onClick.AddListener(delegate { answer = 0; });
                                    answer = -1;
                                    while (answer < 0)
                                    {
                                        yield return 0;
                                    }
                                    RemoveListeners();
                                    SoundController.Instance.PlaySound("Effect/UI/buttonH");
                                    if (answer > 0)
                                    {
                                        int relationAdd = targetFaction.OfferSupplyModifyRelation(factionId);

                                        yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(3935), null, false));
                                        yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3936, factionName, needSupply.ToString(), relationAdd.ToString()), null, false));

                                        owner.upUICtrl.ShowResource();
                                    }
                                    else
                                    {
                                        targetFaction.ModifyRelation(factionId, -10);

                                        yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(3937), null, false));
                                        yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3938, factionName, "10"), null, false));
                                    }
                                    owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformUp, 0.2f);
                                    yield return new WaitForSeconds(0.2f);
                                    owner.dialogueCtrl.eventShowUI.gameObject.SetActive(false);
                                    owner.dialogueCtrl.mask.gameObject.SetActive(false);
                                }
                                else
                                {
                                    // CheckAskSupply decides for an AI neutral, and a refusal
                                    // costs 10 relation.
                                    if (faction.CheckAskSupply(targetFaction.id) == 0)
                                    {
                                        targetFaction.OfferSupplyModifyRelation(factionId);
                                        yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(3939, playerTitle, factionName, targetName), null, true));
                                    }
                                    else
                                    {
                                        targetFaction.ModifyRelation(factionId, -10);

                                        yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(3940, playerTitle, factionName, targetName), null, true));
                                    }
                                }
                            }
                            else
							{
								// Reached only when no gift or request was tried. power and
								// targetpower are recomputed with vassals, in the same way as in
								// the war section.
								int power = faction.TotalPower();
								if (faction.vassals.Count > 0)
								{
									foreach (int v in faction.vassals)
									{
										power += Informations.Instance.GetFaction(v).TotalPower();
									}
								}
								int targetpower = targetFaction.TotalPower();
								if (targetFaction.vassals.Count > 0)
								{
									foreach (int v in targetFaction.vassals)
									{
										targetpower += Informations.Instance.GetFaction(v).TotalPower();
									}
								}
								// War is possible only when the faction's combined power beats the
								// target's, it has fewer than two entries in Enemies, the target's
								// relation toward it is below 70, and targetFaction.peaceTime for
								// it is 0.
								if (power > targetpower && faction.Enemies.Count < 2 && targetFaction.relationTable[factionId] < 70 && targetFaction.peaceTime[factionId] == 0)
								{
									// maxChance is 5 percent with no current enemies and 2 percent
									// with one. Example: a roll of 3 declares war in the first
									// case but not in the second.
									int maxChance = 5;
									if(faction.Enemies.Count == 1)
									{
										maxChance = 2;
									}
									if (UnityEngine.Random.Range(0, 100) < maxChance)
									{
										if (targetFaction.id == Controller.playFaction)
										{
                                            owner.dialogueCtrl.eventShowUI.anchoredPosition = owner.dialogueCtrl.menuTransformUp;
                                            owner.dialogueCtrl.eventShowUI.gameObject.SetActive(true);
                                            // The chief of staff announces the war on the panel
                                            // and speaks the third line.
                                            owner.dialogueCtrl.eventShow.Show(Controller.playFaction, targetFaction.leader, targetChiefStaff, targetCounsellor, chiefStaff);
                                            owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformCenter, 0.2f);
                                            yield return new WaitForSeconds(0.5f);
                                            yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetCounsellor, LanguageCollect.Instance.GetMenuName(3979, targetLeaderTitle, factionName), null, false));
                                            yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(3980), null, false));
                                            yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(chiefStaff, LanguageCollect.Instance.GetMenuName(3981, targetLeaderTitle, factionName), null, false));
                                            yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(3982, factionName, targetName), null, false));
                                            yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3983, factionName), null, false));

                                            // DeclareWar is called after the announcement, with no
                                            // choice for the player, and both factions are then
                                            // refreshed.
                                            faction.DeclareWar(targetFaction.id);
                                            owner.FactionFleetOut(factionId);
                                            owner.FactionFleetOut(targetFaction.id);
                                            owner.CreatePlanets();
                                            owner.CreateFleets();

                                            owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformUp, 0.2f);
                                            yield return new WaitForSeconds(0.2f);
                                            owner.dialogueCtrl.eventShowUI.gameObject.SetActive(false);
                                            owner.dialogueCtrl.mask.gameObject.SetActive(false);
                                        }
                                        else
                                        {
                                            // For an AI target, the war is declared and refreshed
                                            // first and reported afterward.
                                            faction.DeclareWar(targetFaction.id);
                                            owner.FactionFleetOut(factionId);
                                            owner.FactionFleetOut(targetFaction.id);
                                            owner.CreatePlanets();
                                            owner.CreateFleets();
                                            // The report depends on the player's overlord: the
                                            // attacker, the target, or neither.
                                            if (player.suzerain == factionId)
                                            {
                                                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(3985, playerTitle, factionName, targetName, targetName), null, true));
                                            }else if(player.suzerain == targetFaction.id)
                                            {
                                                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(3986, playerTitle, factionName, targetName), null, true));
                                            }
                                            else
                                            {
                                                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(3984, playerTitle, factionName, targetName), null, true));
                                            }

                                        }
                                        // A declaration ends this target's turn, so the alliance
                                        // and strength tests below are skipped. If the war
                                        // conditions or the roll fail, control falls to those
                                        // tests instead.
                                        continue;
                                    }
                                }
								// An alliance offer needs the target's relation toward the faction
								// above 80, leader.PersonalityDValue(target leader) of 30 or less,
								// the faction's own TotalPower doubled above the target's, and a 5
								// percent roll. Example: a power of 12000 against a target of
								// 20000 passes, since 24000 > 20000.
								if(targetFaction.relationTable[factionId] > 80 && leader.PersonalityDValue(targetFaction.leader) <= 30 && faction.TotalPower() * 2 > targetFaction.TotalPower() && UnityEngine.Random.Range(0, 100) < 5)
								{
									if (targetFaction.id == Controller.playFaction)
									{
                                        targetFaction.GetOfferSupply();
                                        owner.dialogueCtrl.eventShowUI.anchoredPosition = owner.dialogueCtrl.menuTransformUp;
                                        owner.dialogueCtrl.eventShowUI.gameObject.SetActive(true);
                                        // The acting leader makes the offer in person, both on the
                                        // panel and in the prompt.
                                        owner.dialogueCtrl.eventShow.Show(Controller.playFaction, targetFaction.leader, targetChiefStaff, targetCounsellor, leader.id);
                                        owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformCenter, 0.2f);
                                        yield return new WaitForSeconds(0.5f);
                                        yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetCounsellor, LanguageCollect.Instance.GetMenuName(3987, targetLeaderTitle, factionName, leaderName), null, false));
                                        yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(3988), null, false));
                                        yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(leader.id, LanguageCollect.Instance.GetMenuName(3989, targetLeaderTitle, targetName), 3175, 3176));
                                        owner.dialogueCtrl.okButton.onClick.AddListener(delegate { answer = 1; });
                                        owner.dialogueCtrl.cancelButton.onClick.AddListener(delegate { answer = 0; });
                                        answer = -1;
                                        while (answer < 0)
                                        {
                                            yield return 0;
                                        }
                                        RemoveListeners();
                                        SoundController.Instance.PlaySound("Effect/UI/buttonH");
                                        if (answer > 0)
                                        {
                                            yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(3990, leaderTitle, targetName, factionName), null, false));
                                            yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3991, factionName, "10"), null, false));
                                            // On acceptance, Alliance is called and CreateFleets
                                            // and CreatePlanets run. The FactionFleetOut calls
                                            // used after wars and territory changes are not made
                                            // here.
                                            faction.Alliance(targetFaction.id);
                                            owner.CreateFleets();
                                            owner.CreatePlanets();

                                        }
                                        else
                                        {
                                            // Refusing the alliance costs 10 relation.
                                            targetFaction.ModifyRelation(factionId, -10);

                                            yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(3992, leaderTitle, factionName), null, false));
                                            yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3993, factionName), null, false));
                                        }
                                        owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformUp, 0.2f);
                                        yield return new WaitForSeconds(0.2f);
                                        owner.dialogueCtrl.eventShowUI.gameObject.SetActive(false);
                                        owner.dialogueCtrl.mask.gameObject.SetActive(false);
                                    }
                                    else
                                    {
                                        // CheckAlliance returning 0 means the AI target agrees. A
                                        // refusal here brings no relation change, and only the
                                        // counsellor's line follows.
                                        if (faction.CheckAlliance(targetFaction.id) == 0)
                                        {
                                            faction.Alliance(targetFaction.id);
                                            owner.CreateFleets();
                                            owner.CreatePlanets();
                                            yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(3994, playerTitle, factionName, targetName), null, true));

                                        }
                                        else
                                        {
                                            yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(3995, playerTitle, factionName, targetName, targetName), null, true));
                                        }

                                    }
                                }
							    else if (faction.TotalPower() > 50000 && faction.planets.Count * 2000 + faction.TotalPower() > (targetFaction.planets.Count * 2000 + targetFaction.TotalPower()) * 3 && UnityEngine.Random.Range(0, 100) < 5)
							    {
                                    // A submission demand to a neutral repeats the ally version:
                                    // TotalPower over 50000, the threefold score and a 5 percent
                                    // roll, with the same text ids and the same 20 relation cost
                                    // on refusal. It is reached only when the alliance test
                                    // failed.
                                    if (targetFaction.id == Controller.playFaction)
                                    {
                                        int needSupply = targetFaction.GetOfferSupply();
                                        owner.dialogueCtrl.eventShowUI.anchoredPosition = owner.dialogueCtrl.menuTransformUp;
                                        owner.dialogueCtrl.eventShowUI.gameObject.SetActive(true);
                                        owner.dialogueCtrl.eventShow.Show(Controller.playFaction, targetFaction.leader, targetChiefStaff, targetCounsellor, chiefStaff);
                                        owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformCenter, 0.2f);
                                        yield return new WaitForSeconds(0.5f);
                                        yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetCounsellor, LanguageCollect.Instance.GetMenuName(4002, targetLeaderTitle, factionName), null, false));
                                        yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(4003), null, false));
                                        yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(chiefStaff, LanguageCollect.Instance.GetMenuName(4004, targetLeaderTitle, factionName, targetName, factionName), 3175, 3176));
                                        owner.dialogueCtrl.okButton.onClick.AddListener(delegate { answer = 1; });
                                        owner.dialogueCtrl.cancelButton.onClick.AddListener(delegate { answer = 0; });
                                        answer = -1;
                                        while (answer < 0)
                                        {
                                            yield return 0;
                                        }
                                        RemoveListeners();
                                        SoundController.Instance.PlaySound("Effect/UI/buttonH");
                                        if (answer > 0)
                                        {
                                            yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(4005, targetName, factionName), null, false));
                                            yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(4006, factionName), null, false));
                                            // The acceptance order matches the ally version:
                                            // AskSubmitPeace, both factions through
                                            // FactionFleetOut, then fleets before planets.
                                            faction.AskSubmitPeace(targetFaction.id);
                                            owner.FactionFleetOut(factionId);
                                            owner.FactionFleetOut(targetFaction.id);
                                            owner.CreateFleets();
                                            owner.CreatePlanets();
                                        }
                                        else
                                        {
                                            targetFaction.ModifyRelation(factionId, -20);

                                            yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(4007, targetName), null, false));
                                            yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(4008, factionName), null, false));
                                        }
                                        owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformUp, 0.2f);
                                        yield return new WaitForSeconds(0.2f);
                                        owner.dialogueCtrl.eventShowUI.gameObject.SetActive(false);
                                        owner.dialogueCtrl.mask.gameObject.SetActive(false);
                                    }
                                    else
                                    {
                                        // CheckAskSubmitPeace returning 0 means the AI neutral
                                        // submits. The report is picked by the player's link to
                                        // it, in the same order as for an ally.
                                        if (faction.CheckAskSubmitPeace(targetFaction.id) == 0)
                                        {
                                            if (player.suzerain == targetFaction.id)
                                            {
                                                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(4070, playerTitle, targetName, factionName), null, true));
                                            }
                                            else if (player.enemies.Contains(targetFaction.id))
                                            {
                                                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(4071, playerTitle, targetName, factionName), null, true));
                                            }
                                            else if (player.allies.Contains(targetFaction.id))
                                            {
                                                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(4072, playerTitle, targetName, factionName), null, true));
                                            }
                                            else
                                            {
                                                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(4009, playerTitle, factionName, targetName), null, true));
                                            }
                                            faction.AskSubmitPeace(targetFaction.id);
                                            owner.FactionFleetOut(factionId);
                                            owner.FactionFleetOut(targetFaction.id);
                                            owner.CreateFleets();
                                            owner.CreatePlanets();
                                        }
                                        else
                                        {
                                            yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(4010, playerTitle, factionName, targetName, targetName), null, true));
                                        }
                                    }
                                }
							    else if (targetFaction.TotalPower() > 50000 && targetFaction.planets.Count * 2000 + targetFaction.TotalPower() > (faction.planets.Count * 2000 + faction.TotalPower()) * 3)
							    {
									// Bowing down to a much stronger neutral uses the same 2 or 5
									// percent chance as bowing down to an ally. It is reached only
									// when both the alliance test and the submission demand
									// failed.
									int ran = 2;
									if(faction.enemies.Count > 0 && faction.TotalPower() < 10000)
									{
										ran = 5;
									}
                                    if (UnityEngine.Random.Range(0, 100) < ran)
                                    {
                                        // If the stronger side is the player's faction, the player
                                        // decides through the prompt. For an AI target,
                                        // CheckBowDown decides.
                                        if (targetFaction.id == Controller.playFaction)
                                        {
                                            owner.dialogueCtrl.eventShowUI.anchoredPosition = owner.dialogueCtrl.menuTransformUp;
                                            owner.dialogueCtrl.eventShowUI.gameObject.SetActive(true);
                                            owner.dialogueCtrl.eventShow.Show(Controller.playFaction, targetFaction.leader, targetChiefStaff, targetCounsellor, leader.id);
                                            owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformCenter, 0.2f);
                                            yield return new WaitForSeconds(0.5f);
                                            yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetCounsellor, LanguageCollect.Instance.GetMenuName(4020, targetLeaderTitle, factionName, leaderName), null, false));
                                            yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(4021), null, false));
                                            yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(leader.id, LanguageCollect.Instance.GetMenuName(4022, targetLeaderTitle, targetName), 3175, 3176));
                                            owner.dialogueCtrl.okButton.onClick.AddListener(delegate { answer = 1; });
                                            owner.dialogueCtrl.cancelButton.onClick.AddListener(delegate { answer = 0; });
                                            answer = -1;
                                            while (answer < 0)
                                            {
                                                yield return 0;
                                            }
                                            RemoveListeners();
                                            SoundController.Instance.PlaySound("Effect/UI/buttonH");
                                            if (answer > 0)
                                            {
                                                yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(4023, leaderTitle, factionName), null, false));
                                                yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(4024, factionName), null, false));

                                                faction.BowDown(targetFaction.id);

                                                owner.FactionFleetOut(factionId);
                                                owner.FactionFleetOut(targetFaction.id);
                                                owner.CreateFleets();
                                                owner.CreatePlanets();
                                            }
                                            else
                                            {
                                                yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(targetFaction.leader, LanguageCollect.Instance.GetMenuName(4025, factionName), null, false));
                                                yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(4026, factionName), null, false));
                                            }
                                            owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformUp, 0.2f);
                                            yield return new WaitForSeconds(0.2f);
                                            owner.dialogueCtrl.eventShowUI.gameObject.SetActive(false);
                                            owner.dialogueCtrl.mask.gameObject.SetActive(false);
                                        }
                                        else
                                        {
                                            // CheckBowDown returning true leads to the report and
                                            // then BowDown. False gives only the refusal line,
                                            // with no change to state.
                                            if (faction.CheckBowDown(targetFaction.id))
                                            {
                                                if (player.suzerain == factionId)
                                                {
                                                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(4070, playerTitle, factionName, targetName), null, true));
                                                }
                                                else if (player.enemies.Contains(factionId))
                                                {
                                                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(4071, playerTitle, factionName, targetName), null, true));
                                                }
                                                else if (player.allies.Contains(factionId))
                                                {
                                                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(4072, playerTitle, factionName, targetName), null, true));
                                                }
                                                else
                                                {
                                                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(4027, playerTitle, factionName, targetName), null, true));
                                                }
                                                // BowDown is followed by FactionFleetOut for both
                                                // factions, then fleets and planets are recreated.
                                                faction.BowDown(targetFaction.id);

                                                owner.FactionFleetOut(factionId);
                                                owner.FactionFleetOut(targetFaction.id);
                                                owner.CreateFleets();
                                                owner.CreatePlanets();
                                            }
                                            else
                                            {
                                                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(4028, playerTitle, factionName, targetName, targetName), null, true));
                                            }
                                        }
                                    }
                                }
							}
						}
					}
                }
			}
		}
	}
}
