/*
 * Runs one faction's random-event step as a Unity coroutine that callers must drive with
 * StartCoroutine and wait on. It first tries two one-off scripted events: faction 4 breaking with
 * faction 1, and faction 1 splitting into factions 17 and 18. Next it settles a due trade, then
 * asks CheckRandomEvent for an event type and plays out cases 1 to 11. Every branch changes shared
 * state in Informations (factions, planets, fleets, commanders) and Controller (month, history
 * flags, event collections), then rebuilds the map through owner's FactionFleetOut, CreatePlanets
 * and CreateFleets. Player choices block by polling a local answer that button listeners set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class StrategyEnemyMonthState : StrategyState
{
	/// <summary>
	/// Plays the random events for the faction with id factionId. The first scripted block, the
	/// trade settlement and the random event can all run in the same call. The split event ends the
	/// call early with yield break, as do cases 1, 8, 9 and 10 when they find no target.
	/// </summary>
	private IEnumerator RandomEvent(int factionId)
	{
		Faction currentFaction = Informations.Instance.GetFaction(factionId);
		// These locals are declared without values because the split event and the random-event
		// part each fill them with different values. In the random-event part regentName and
		// loyalistName hold the player's leader title and the acting faction's name, not the names
		// of factions 17 and 18.
		Faction player;
		int counsellor;
		string playerName;
		string regentName;
		string loyalistName;
		// The first scripted event needs history flag 3 unset, a month past 12, the acting faction
		// 4 as a vassal of faction 1, and faction 1 still active. The chance is the month as a
		// percent: Random.Range(0, 100) returns 0..99, so at month 18 it passes for 18 of 100
		// rolls, and from month 100 on it always passes.
		if (!Controller.historyEvents[3] && Controller.month > 12 && factionId == 4 && currentFaction.suzerain == 1 && Informations.Instance.GetFaction(1).active == 1 && UnityEngine.Random.Range(0, 100) < Controller.month)
		{
			SoundController.Instance.PlayBackgroundMusic("Music/02Event");
			int leader = currentFaction.leader;
			counsellor = currentFaction.GetCounsellor();
			int chiefStaff = currentFaction.GetChiefStaff();
			// The panel is placed at menuTransformUp, shown, and slid to menuTransformCenter over
			// 0.2 s. The 0.5 s wait lets the slide finish before the first line appears.
			owner.dialogueCtrl.eventShowUI.anchoredPosition = owner.dialogueCtrl.menuTransformUp;
			owner.dialogueCtrl.eventShowUI.gameObject.SetActive(true);
			owner.dialogueCtrl.eventShow.Show(4, leader, counsellor, chiefStaff, 0);
			owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformCenter, 0.2f);
			yield return new WaitForSeconds(0.5f);
			// Each RoomTalkShort is awaited, so the localized lines play strictly one after
			// another, with speakers alternating between the leader, the chief of staff and the
			// counsellor.
			yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3245)));
			yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(chiefStaff, LanguageCollect.Instance.GetMenuName(3246)));
			yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3247)));
			yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3248)));
			yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3249)));
			yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3250)));
			yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3251)));
			yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3252)));
			// The panel slides back up and is hidden only after the same 0.2 s, then the dialogue
			// mask is cleared before the state changes.
			owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformUp, 0.2f);
			yield return new WaitForSeconds(0.2f);
			owner.dialogueCtrl.eventShowUI.gameObject.SetActive(value: false);
			owner.dialogueCtrl.mask.gameObject.SetActive(value: false);
			// Faction 4 declares war on faction 1. Both sides' fleets go out through
			// FactionFleetOut, then planets and fleets are rebuilt so the map shows the new war.
			currentFaction.DeclareWar(1);
			owner.FactionFleetOut(1);
			owner.FactionFleetOut(4);
			owner.CreatePlanets();
			owner.CreateFleets();
			// Setting history flag 3 keeps this event from firing again. Event collection 14 is
			// granted only if it is not owned yet.
			Controller.historyEvents[3] = true;
			if (!Controller.eventCollections[14])
			{
				RecordController.GainEventCollection(14);
			}
		}
		// The split event needs faction 1 acting, a month past 24, at least two planets including
		// planet 40, history flag 4 unset, and flags 7 to 20 all unset. The chance is month minus
		// 20 as a percent: at month 30, rolls 0..9 pass, so 10 in 100; from month 120 on it always
		// fires. Planet 40 plus at least one more planet are required, so the capital search below
		// always has another planet to consider.
		if (!Controller.historyEvents[4] && Controller.month > 24 && factionId == 1 && currentFaction.planets.Count >= 2 && !Controller.historyEvents[7] && !Controller.historyEvents[8] && !Controller.historyEvents[9] && !Controller.historyEvents[10] && !Controller.historyEvents[11] && !Controller.historyEvents[12] && !Controller.historyEvents[13] && !Controller.historyEvents[14] && !Controller.historyEvents[15] && !Controller.historyEvents[16] && !Controller.historyEvents[17] && !Controller.historyEvents[18] && !Controller.historyEvents[19] && !Controller.historyEvents[20] && currentFaction.planets.Contains(40) && UnityEngine.Random.Range(0, 100) < Controller.month - 20)
		{
			SoundController.Instance.PlayBackgroundMusic("Music/02Event");
			owner.dialogueCtrl.eventShowUI.anchoredPosition = owner.dialogueCtrl.menuTransformUp;
			owner.dialogueCtrl.eventShowUI.gameObject.SetActive(value: true);
			// The panel speakers here are fixed commander ids 1 and 7, who then alternate lines
			// with each other.
			owner.dialogueCtrl.eventShow.Show(1, 1, 0, 0, 7);
			owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformCenter, 0.2f);
			yield return new WaitForSeconds(0.5f);
			yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(1, LanguageCollect.Instance.GetMenuName(3253)));
			yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(7, LanguageCollect.Instance.GetMenuName(3254)));
			yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(1, LanguageCollect.Instance.GetMenuName(3255)));
			yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(7, LanguageCollect.Instance.GetMenuName(3256)));
			yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(1, LanguageCollect.Instance.GetMenuName(3257)));
			yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(7, LanguageCollect.Instance.GetMenuName(3258)));
			yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(1, LanguageCollect.Instance.GetMenuName(3259)));
			yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(7, LanguageCollect.Instance.GetMenuName(3260)));
			yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(1, LanguageCollect.Instance.GetMenuName(3261)));
			yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(7, LanguageCollect.Instance.GetMenuName(3262)));
			yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(1, LanguageCollect.Instance.GetMenuName(3263)));
			yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3264), null, false));
			// Finds the loyalist capital: the planet of faction 1, other than 40, with the highest
			// defence. maxDefence starts at -1 so a planet with defence 0 still qualifies. The
			// loop walks from the last index with a strict >, so on a tie the later planet in the
			// list wins. courtFaction is the same faction as currentFaction, since factionId is 1
			// here.
			int loyalistCapital = 0;
			int maxDefence = -1;
			Faction courtFaction = Informations.Instance.GetFaction(1);
			for (int i = courtFaction.planets.Count - 1; i >= 0; i--)
			{
				if (courtFaction.planets[i] != 40 && Informations.Instance.GetPlanet(courtFaction.planets[i]).defence > maxDefence)
				{
					maxDefence = Informations.Instance.GetPlanet(courtFaction.planets[i]).defence;
					loyalistCapital = courtFaction.planets[i];
				}
			}
			// The capital's localized name fills the placeholder of the announcement that follows.
			string capitalName = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetPlanet(loyalistCapital).name);
			yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3265, capitalName)));
			owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformUp, 0.2f);
			yield return new WaitForSeconds(0.2f);
			// Factions 17 and 18 take over. Each becomes active with a fixed leader (7 and 2) and
			// copies faction 1's policyStatus.
			Faction regent = Informations.Instance.GetFaction(17);
			Faction loyalist = Informations.Instance.GetFaction(18);
			// Faction 1 is set to active 2 before the relation loop. That loop only touches
			// factions whose active is 1, so faction 1 gets no entries for the new factions.
			currentFaction.active = 2;
			regent.active = 1;
			loyalist.active = 1;
			regent.leader = 7;
			loyalist.leader = 2;
			regent.policyStatus = currentFaction.policyStatus;
			loyalist.policyStatus = currentFaction.policyStatus;
			// Adds relation entries in both directions between each active faction and factions 17
			// and 18, using InitRelation for the starting value. Dictionary.Add throws on an
			// existing key, so this depends on 17 and 18 having no entries yet; the id checks keep
			// the two from adding themselves in this loop.
			for (int i = 1; i < Informations.factionNum; i++)
			{
				Faction other = Informations.Instance.GetFaction(i);
				if (other.active == 1 && other.id != 17 && other.id != 18)
				{
					other.relationTable.Add(17, other.InitRelation(17));
					other.relationTable.Add(18, other.InitRelation(18));
					regent.relationTable.Add(other.id, regent.InitRelation(other.id));
					loyalist.relationTable.Add(other.id, loyalist.InitRelation(other.id));
				}
			}
			// Factions 17 and 18 were skipped by the loop, so their entries for each other are
			// added here.
			regent.relationTable.Add(18, regent.InitRelation(18));
			loyalist.relationTable.Add(17, loyalist.InitRelation(17));
			// Splits the planets by walking faction 1's list from the end, so Remove only shifts
			// entries already visited. Planet 40 goes to 17, the capital to 18, and the rest
			// alternate starting with 17. The flag flips on every planet, including 40 and the
			// capital. Example: list [40, a, b] with b as capital gives b to 18 (flag now false),
			// a to 18 (flag now true), 40 to 17.
			bool toRegent = true;
			for (int i = currentFaction.planets.Count - 1; i >= 0; i--)
			{
				int planetId = currentFaction.planets[i];
				Planet planetData = Informations.Instance.GetPlanet(planetId);
				// Every split planet loses its governor, whichever side it goes to.
				planetData.governor = 0;
				if (planetId == 40)
				{
					planetData.faction = 17;
					regent.planets.Add(planetId);
				}
				else if (planetId == loyalistCapital)
				{
					planetData.faction = 18;
					loyalist.planets.Add(planetId);
				}
				else if (toRegent)
				{
					planetData.faction = 17;
					regent.planets.Add(planetId);
				}
				else
				{
					planetData.faction = 18;
					loyalist.planets.Add(planetId);
				}
				currentFaction.planets.Remove(planetId);
				toRegent = !toRegent;
			}
			// Fleets are dealt out with the same backward walk, but the alternation for ordinary
			// fleets starts with faction 18.
			toRegent = false;
			for (int i = currentFaction.fleets.Count - 1; i >= 0; i--)
			{
				Fleet fleet = currentFaction.fleets[i];
				currentFaction.fleets.Remove(fleet);
				// The fleet under commander 1 joins neither side. It is reset to NORMAL with lost
				// 0, its map cell is cleared, a planet on that cell gets CheckSeige, its point
				// becomes (-1, -1) and its map object is destroyed. The cell has to be cleared
				// before the point is reset, because the cell is looked up through the point.
				if (fleet.commander == 1)
				{
					fleet.status = FleetStatement.NORMAL;
					fleet.lost = 0;
					if (owner.CheckPoint(fleet.point))
					{
						StrategyPoint point = owner.GetStrategyPoint(fleet.point);
						point.fleet = null;
						if (point.planet != null)
						{
							point.planet.controller.CheckSeige();
						}
						fleet.point = new Point(-1, -1);
					}
					if (fleet.controller != null)
					{
						UnityEngine.Object.Destroy(fleet.controller.gameObject);
					}
					continue;
				}
				// The fleet under commander 2 goes to faction 18. If it is not lost, it moves onto
				// the capital's point, or onto the nearest free point when that one is taken.
				if (fleet.commander == 2)
				{
					fleet.faction = 18;
					loyalist.fleets.Add(fleet);
					if (fleet.lost == 0)
					{
						Planet capital = Informations.Instance.GetPlanet(loyalistCapital);
						// The old cell is cleared before the move so the fleet does not stay
						// registered on two cells.
						owner.GetStrategyPoint(fleet.point).fleet = null;
						if (owner.GetStrategyPoint(capital.point).fleet == null)
						{
							fleet.point = capital.point;
							// The map object is moved to the new point's position, and
							// SortingOrder is called on its MapFleetController after the move.
							fleet.controller.GetComponent<Transform>().localPosition = owner.PointtoPos(fleet.point);
							owner.GetStrategyPoint(fleet.point).fleet = fleet;
							fleet.controller.GetComponent<MapFleetController>().SortingOrder();
						}
						else
						{
							// Ring search: radius grows from 1, and the first point of
							// GetCircle(capital.point, radius, false) that holds no fleet is
							// taken. found stops both the foreach and the while. CheckPoint must
							// accept the point before the fleet moves there.
							Point freePoint = new Point(-1, -1);
							bool found = false;
							int radius = 0;
							while (!found)
							{
								radius++;
								foreach (Point circle in owner.GetCircle(capital.point, radius, false))
								{
									if (owner.GetStrategyPoint(circle).fleet == null)
									{
										freePoint = circle;
										found = true;
										break;
									}
								}
							}
							if (owner.CheckPoint(freePoint))
							{
								fleet.point = freePoint;
								fleet.controller.GetComponent<Transform>().localPosition = owner.PointtoPos(fleet.point);
								owner.GetStrategyPoint(fleet.point).fleet = fleet;
								fleet.controller.GetComponent<MapFleetController>().SortingOrder();
							}
						}
					}
					continue;
				}
				// The fleet under commander 7 goes to faction 17 and is moved onto planet 40's
				// point, or the nearest free point, by the same steps used for commander 2.
				if (fleet.commander == 7)
				{
					fleet.faction = 17;
					regent.fleets.Add(fleet);
					if (fleet.lost == 0)
					{
						Planet capital = Informations.Instance.GetPlanet(40);
						owner.GetStrategyPoint(fleet.point).fleet = null;
						if (owner.GetStrategyPoint(capital.point).fleet == null)
						{
							fleet.point = capital.point;
							fleet.controller.GetComponent<Transform>().localPosition = owner.PointtoPos(fleet.point);
							owner.GetStrategyPoint(fleet.point).fleet = fleet;
							fleet.controller.GetComponent<MapFleetController>().SortingOrder();
						}
						else
						{
							Point freePoint = new Point(-1, -1);
							bool found = false;
							int radius = 0;
							while (!found)
							{
								radius++;
								foreach (Point circle in owner.GetCircle(capital.point, radius, false))
								{
									if (owner.GetStrategyPoint(circle).fleet == null)
									{
										freePoint = circle;
										found = true;
										break;
									}
								}
							}
							if (owner.CheckPoint(freePoint))
							{
								fleet.point = freePoint;
								fleet.controller.GetComponent<Transform>().localPosition = owner.PointtoPos(fleet.point);
								owner.GetStrategyPoint(fleet.point).fleet = fleet;
								fleet.controller.GetComponent<MapFleetController>().SortingOrder();
							}
						}
					}
					continue;
				}
				// Every other fleet alternates between the sides, starting with 18 because the
				// flag was reset to false.
				if (toRegent)
				{
					fleet.faction = 17;
					regent.fleets.Add(fleet);
				}
				else
				{
					fleet.faction = 18;
					loyalist.fleets.Add(fleet);
				}
				toRegent = !toRegent;
			}
			// Loads the player's faction, counsellor and names for the prompts below; the
			// counsellor also speaks the AI outcome lines.
			player = Informations.Instance.GetFaction(Controller.playFaction);
			counsellor = player.GetCounsellor();
			playerName = LanguageCollect.Instance.GetMenuName(player.name);
			regentName = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetFaction(17).name);
			loyalistName = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetFaction(18).name);
			// Choice list for the player prompts: index 0 is menu text 3788, index 1 is faction
			// 17's name and index 2 is faction 18's name. The chosen index goes straight into the
			// switch cases below.
			List<int> optionsNames = new List<int>
			{
				3788,
				Informations.Instance.GetFaction(17).name,
				Informations.Instance.GetFaction(18).name
			};
			// Each ally of faction 1 drops the alliance in both directions. Walking backward with
			// an explicit index keeps the loop valid while Remove shrinks currentFaction.allies.
			int listIndex = currentFaction.allies.Count - 1;
			while (listIndex >= 0)
			{
				int allyId = currentFaction.allies[listIndex];
				Faction ally = Informations.Instance.GetFaction(allyId);
				ally.allies.Remove(1);
				currentFaction.allies.Remove(allyId);
				// When the ally is the player, the choice comes from a prompt; any other ally
				// decides by a roll.
				if (allyId == Controller.playFaction)
				{
					int answer = -1;
					owner.dialogueCtrl.eventShowUI.anchoredPosition = owner.dialogueCtrl.menuTransformUp;
					owner.dialogueCtrl.eventShowUI.gameObject.SetActive(value: true);
					owner.dialogueCtrl.eventShow.Show(Controller.playFaction, player.leader, counsellor, player.GetChiefStaff(), 0);
					owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformCenter, 0.2f);
					yield return new WaitForSeconds(0.5f);
					yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(player.leader, LanguageCollect.Instance.GetMenuName(3270)));
					owner.dialogueCtrl.eventShow.Speak(counsellor);
					// SelectOptionOneButton shows the three options. The listeners below are only
					// added after it returns.
					yield return StartCoroutine(owner.dialogueCtrl.SelectOptionOneButton(counsellor, LanguageCollect.Instance.GetMenuName(3271, LanguageCollect.Instance.GetMenuName(player.leaderTitle), LanguageCollect.Instance.GetMenuName(player.leaderTitle)), 1829, optionsNames));
					// optionIndex copies i because every closure made in a C# for loop shares the
					// single loop variable. Without the copy, each button would call Select with
					// 3, the value i has after the loop.
					for (int i = 0; i < 3; i++)
					{
						int optionIndex = i;
						owner.dialogueCtrl.selectOptionButtons[i].onClick.AddListener(delegate
						{
							owner.dialogueCtrl.Select(optionIndex);
						});
					}
					// Confirming copies dialogueCtrl.selectOrder into answer. The while loop
					// yields one frame at a time until answer is 0 or more; nothing else ends the
					// wait.
					owner.dialogueCtrl.checkButton.onClick.AddListener(delegate
					{
						answer = owner.dialogueCtrl.selectOrder;
					});
					while (answer < 0)
					{
						yield return 0;
					}
					// RemoveListeners runs as soon as the answer arrives, before any later prompt
					// adds its own handlers to the same buttons.
					RemoveListeners();
					SoundController.Instance.PlaySound("Effect/UI/buttonH");
					// 0 keeps the player unaligned. 1 allies with 17 and 2 allies with 18, and
					// either choice adds the alliance to both factions' lists.
					switch (answer)
					{
					case 0:
						yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(player.leader, LanguageCollect.Instance.GetMenuName(3275)));
						yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3281)));
						break;
					case 1:
						yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(player.leader, LanguageCollect.Instance.GetMenuName(3276)));
						yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3280, regentName)));
						ally.allies.Add(17);
						Informations.Instance.GetFaction(17).allies.Add(allyId);
						break;
					case 2:
						yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(player.leader, LanguageCollect.Instance.GetMenuName(3277)));
						yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3280, loyalistName)));
						ally.allies.Add(18);
						Informations.Instance.GetFaction(18).allies.Add(allyId);
						break;
					}
					owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformUp, 0.2f);
					yield return new WaitForSeconds(0.2f);
				}
				else
				{
					// AI allies roll: 0..19 (20%) stay unaligned, 20..59 (40%) join 17, and 60..99
					// (40%) join 18.
					int roll = UnityEngine.Random.Range(0, 100);
					if (roll < 20)
					{
						yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3269, LanguageCollect.Instance.GetMenuName(ally.name))));
					}
					else if (roll < 60)
					{
						ally.allies.Add(17);
						Informations.Instance.GetFaction(17).allies.Add(allyId);
						yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3268, LanguageCollect.Instance.GetMenuName(ally.name), regentName)));
					}
					else
					{
						ally.allies.Add(18);
						Informations.Instance.GetFaction(18).allies.Add(allyId);
						yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3268, LanguageCollect.Instance.GetMenuName(ally.name), loyalistName)));
					}
				}
				listIndex--;
			}
			// Vassals are freed first (suzerain set to -1) and then may take a new suzerain,
			// chosen the same way as for allies. The texts differ, and the player branch also
			// hides the panel at its end.
			listIndex = currentFaction.vassals.Count - 1;
			while (listIndex >= 0)
			{
				int vassalId = currentFaction.vassals[listIndex];
				Faction vassal = Informations.Instance.GetFaction(vassalId);
				currentFaction.vassals.Remove(vassalId);
				vassal.suzerain = -1;
				if (vassalId == Controller.playFaction)
				{
					int answer = -1;
					owner.dialogueCtrl.eventShowUI.anchoredPosition = owner.dialogueCtrl.menuTransformUp;
					owner.dialogueCtrl.eventShowUI.gameObject.SetActive(value: true);
					owner.dialogueCtrl.eventShow.Show(Controller.playFaction, player.leader, counsellor, player.GetChiefStaff(), 0);
					owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformCenter, 0.2f);
					yield return new WaitForSeconds(0.5f);
					yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(player.leader, LanguageCollect.Instance.GetMenuName(3270)));
					owner.dialogueCtrl.eventShow.Speak(counsellor);
					yield return StartCoroutine(owner.dialogueCtrl.SelectOptionOneButton(counsellor, LanguageCollect.Instance.GetMenuName(3271, LanguageCollect.Instance.GetMenuName(player.leaderTitle), LanguageCollect.Instance.GetMenuName(player.leaderTitle)), 1829, optionsNames));
					for (int i = 0; i < 3; i++)
					{
						int optionIndex = i;
						owner.dialogueCtrl.selectOptionButtons[i].onClick.AddListener(delegate
						{
							owner.dialogueCtrl.Select(optionIndex);
						});
					}
					owner.dialogueCtrl.checkButton.onClick.AddListener(delegate
					{
						answer = owner.dialogueCtrl.selectOrder;
					});
					while (answer < 0)
					{
						yield return 0;
					}
					RemoveListeners();
					SoundController.Instance.PlaySound("Effect/UI/buttonH");
					switch (answer)
					{
					case 0:
						yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(player.leader, LanguageCollect.Instance.GetMenuName(3272)));
						yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3279)));
						break;
					case 1:
						yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(player.leader, LanguageCollect.Instance.GetMenuName(3273, playerName)));
						yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3278, regentName)));
						// Taking 17 or 18 as suzerain sets the vassal's suzerain and adds it to
						// the new suzerain's vassal list, so both sides agree.
						vassal.suzerain = 17;
						Informations.Instance.GetFaction(17).vassals.Add(vassalId);
						break;
					case 2:
						yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(player.leader, LanguageCollect.Instance.GetMenuName(3274, playerName)));
						yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3278, loyalistName)));
						vassal.suzerain = 18;
						Informations.Instance.GetFaction(18).vassals.Add(vassalId);
						break;
					}
					owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformUp, 0.2f);
					yield return new WaitForSeconds(0.2f);
					owner.dialogueCtrl.eventShowUI.gameObject.SetActive(value: false);
				}
				else
				{
					// AI vassals use the same 20/40/40 split as the allies: stay free, serve 17,
					// or serve 18.
					int roll = UnityEngine.Random.Range(0, 100);
					if (roll < 20)
					{
						yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3267, LanguageCollect.Instance.GetMenuName(vassal.name))));
					}
					else if (roll < 60)
					{
						vassal.suzerain = 17;
						Informations.Instance.GetFaction(17).vassals.Add(vassalId);
						yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3266, LanguageCollect.Instance.GetMenuName(vassal.name), regentName)));
					}
					else
					{
						vassal.suzerain = 18;
						Informations.Instance.GetFaction(18).vassals.Add(vassalId);
						yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3266, LanguageCollect.Instance.GetMenuName(vassal.name), loyalistName)));
					}
				}
				listIndex--;
			}
			// Closing steps: DiplomacyDie tears down faction 1's diplomacy, 17 declares war on 18,
			// every active faction's fleets go out, and the map is rebuilt.
			owner.dialogueCtrl.mask.gameObject.SetActive(value: false);
			currentFaction.DiplomacyDie();
			regent.DeclareWar(18);
			for (int i = 1; i < Informations.factionNum; i++)
			{
				Faction other = Informations.Instance.GetFaction(i);
				if (other.active == 1)
				{
					owner.FactionFleetOut(other.id);
				}
			}
			owner.CreatePlanets();
			owner.CreateFleets();
			// History flag 4 blocks a second split, and collection 15 is granted on first sight.
			Controller.historyEvents[4] = true;
			if (!Controller.eventCollections[15])
			{
				RecordController.GainEventCollection(15);
			}
			// courtDead is set and the coroutine ends here, so the trade check and the random
			// event do not run in this call.
			courtDead = true;
			yield break;
		}
		// Trade settlement: tradeLog[0] above 0 marks a pending trade (case 4 sets it to 1 or 2),
		// and tradeLog[3] is its due month. Once the month reaches that value, CheckTradeResult
		// runs and is awaited before any random event.
		if (currentFaction.tradeLog[0] > 0 && currentFaction.tradeLog[3] <= Controller.month)
		{
			yield return StartCoroutine(CheckTradeResult(factionId));
		}
		// CheckRandomEvent chooses the event type, and 0 or less means no event this call. Types 1
		// to 11 are handled by the switch; any other value leaves the switch without effect.
		int eventType = currentFaction.CheckRandomEvent();
		if (eventType <= 0)
		{
			yield break;
		}
		LanguageCollect.Instance.GetMenuName(currentFaction.leaderTitle);
		// In this part loyalistName holds the acting faction's name, regentName the player's
		// leader title, playerName the player faction's name and playerLeaderName the player
		// leader's name. They fill the placeholders of the localized texts below.
		loyalistName = LanguageCollect.Instance.GetMenuName(currentFaction.name);
		player = Informations.Instance.GetFaction(Controller.playFaction);
		counsellor = player.GetCounsellor();
		regentName = LanguageCollect.Instance.GetMenuName(player.leaderTitle);
		playerName = LanguageCollect.Instance.GetMenuName(player.name);
		string playerLeaderName = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommander(player.leader).name);
		// A copy of Informations.assassinArrays, used only for Contains checks on commander ids in
		// cases 2 and 11.
		List<int> unitArraysTemp = new List<int>(Informations.assassinArrays);
		switch (eventType)
		{
		case 1:
		{
			// Case 1, sponsored war: candidates are active factions other than the actor that are
			// neither its enemies nor friends (by CheckFriend) and have no suzerain, meaning
			// suzerain is 0 or less.
			List<int> targets = new List<int>();
			Dictionary<int, List<int>> sponsorsByTarget = new Dictionary<int, List<int>>();
			for (int id = 1; id < Informations.factionNum; id++)
			{
				Faction candidate = Informations.Instance.GetFaction(id);
				if (candidate.active == 1 && factionId != id && !currentFaction.Enemies.Contains(id) && !currentFaction.CheckFriend(id) && candidate.suzerain <= 0)
				{
					targets.Add(id);
				}
			}
			if (targets.Count > 0)
			{
				// Walks backward so RemoveAt leaves the unvisited indices alone. A candidate is
				// kept only if one of its enemies can sponsor: active, not the actor or the
				// player, not at war with the actor, independent, and holding gold over 10000 or
				// supply over 12000.
				for (int i = targets.Count - 1; i >= 0; i--)
				{
					Faction target = Informations.Instance.GetFaction(targets[i]);
					if (target.enemies.Count <= 0)
					{
						targets.RemoveAt(i);
						continue;
					}
					List<int> sponsors = new List<int>();
					for (int j = target.enemies.Count - 1; j >= 0; j--)
					{
						Faction sponsor = Informations.Instance.GetFaction(target.enemies[j]);
						if (sponsor.active == 1 && sponsor.id != factionId && sponsor.id != Controller.playFaction && !currentFaction.Enemies.Contains(sponsor.id) && sponsor.suzerain <= 0 && (sponsor.gold > 10000 || sponsor.supply > 12000))
						{
							sponsors.Add(sponsor.id);
						}
					}
					if (sponsors.Count > 0)
					{
						sponsorsByTarget.Add(target.id, sponsors);
					}
					else
					{
						targets.RemoveAt(i);
					}
				}
			}
			// If no candidate has a sponsor, the call ends without an event.
			if (targets.Count <= 0)
			{
				yield break;
			}
			// The integer Random.Range excludes its upper bound, so it picks each list index with
			// equal chance; the sponsor is drawn the same way from that target's list.
			int targetId = targets[UnityEngine.Random.Range(0, targets.Count)];
			List<int> sponsorList = sponsorsByTarget[targetId];
			int sponsorId = sponsorList[UnityEngine.Random.Range(0, sponsorList.Count)];
			Faction sponsorFaction = Informations.Instance.GetFaction(sponsorId);
			// Payment kind: a sponsor rich in both gold and supply flips a coin, one rich only in
			// supply pays supply, and otherwise it pays gold. Example: gold 8000 and supply 15000
			// means payment in supply.
			bool isGold = true;
			if (sponsorFaction.gold > 10000 && sponsorFaction.supply > 12000)
			{
				if (UnityEngine.Random.Range(0, 2) == 0)
				{
					isGold = false;
				}
			}
			else if (sponsorFaction.supply > 12000)
			{
				isGold = false;
			}
			Faction targetFaction = Informations.Instance.GetFaction(targetId);
			// Price: (target TotalPower + 2000 per planet) / 500 * 100. Integer division rounds
			// down to a multiple of 100, and the result is clamped to 3000..10000. Example: power
			// 21000 with 4 planets gives 29000 / 500 = 58, so 5800.
			int moneyCount = targetFaction.TotalPower() + targetFaction.planets.Count * 2000;
			moneyCount = moneyCount / 500 * 100;
			moneyCount = Mathf.Clamp(moneyCount, 3000, 10000);
			Commander sponsorLeader = Informations.Instance.GetCommander(sponsorFaction.leader);
			string targetFactionName = LanguageCollect.Instance.GetMenuName(targetFaction.name);
			string askerFactionName = LanguageCollect.Instance.GetMenuName(sponsorFaction.name);
			LanguageCollect.Instance.GetMenuName(sponsorLeader.name);
			LanguageCollect.Instance.GetMenuName(sponsorFaction.leaderTitle);
			owner.dialogueCtrl.mask.SetActive(value: true);
			// Faction 11 announces with text 2948, which also names the sponsor; other factions
			// use 2947, which names only the target.
			if (factionId == 11)
			{
				yield return StartCoroutine(owner.dialogueCtrl.TalkShort(currentFaction.leader, LanguageCollect.Instance.GetMenuName(2948, askerFactionName, targetFactionName)));
			}
			else
			{
				yield return StartCoroutine(owner.dialogueCtrl.TalkShort(currentFaction.leader, LanguageCollect.Instance.GetMenuName(2947, targetFactionName)));
			}
			// The price moves from sponsor to actor in the chosen resource. The actor's relation
			// with the sponsor rises by 10 and the actor declares war on the target, then both
			// sides' fleets go out and the map is rebuilt.
			if (isGold)
			{
				sponsorFaction.gold -= moneyCount;
				currentFaction.gold += moneyCount;
			}
			else
			{
				sponsorFaction.supply -= moneyCount;
				currentFaction.supply += moneyCount;
			}
			currentFaction.ModifyRelation(sponsorId, 10);
			currentFaction.DeclareWar(targetId);
			owner.FactionFleetOut(factionId);
			owner.FactionFleetOut(targetId);
			owner.CreatePlanets();
			owner.CreateFleets();
			// A player target hears the counsellor and then gets an event notice; any other target
			// gets one counsellor line.
			if (targetId == Controller.playFaction)
			{
				yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(2953, regentName, askerFactionName, loyalistName, loyalistName)));
				yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(2954, loyalistName, loyalistName, "50"), null, blockColor: true));
			}
			else
			{
				yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(2952, regentName, askerFactionName, loyalistName, loyalistName, targetFactionName), null, blockColor: true));
			}
			break;
		}
		case 2:
		{
			// Case 2, sponsored assassination: for each active faction other than the actor that
			// has enemies, sponsors are gathered from those enemies. A sponsor is not the actor or
			// the player, is not at war with the actor, and holds gold over 5000 or supply over
			// 7000. Unlike case 1, sponsors need not be active or independent.
			List<int> targetFactions = new List<int>();
			Dictionary<int, List<int>> sponsorsByFaction = new Dictionary<int, List<int>>();
			Dictionary<int, List<Fleet>> targetFleetsByFaction = new Dictionary<int, List<Fleet>>();
			for (int id = 1; id < Informations.factionNum; id++)
			{
				Faction candidate = Informations.Instance.GetFaction(id);
				if (candidate.active != 1 || candidate.id == factionId || candidate.Enemies.Count <= 0)
				{
					continue;
				}
				List<int> sponsors = new List<int>();
				for (int i = candidate.Enemies.Count - 1; i >= 0; i--)
				{
					Faction sponsor = Informations.Instance.GetFaction(candidate.Enemies[i]);
					if (sponsor.id != factionId && sponsor.id != Controller.playFaction && !currentFaction.Enemies.Contains(sponsor.id) && (sponsor.gold > 5000 || sponsor.supply > 7000))
					{
						sponsors.Add(sponsor.id);
					}
				}
				if (sponsors.Count > 0)
				{
					sponsorsByFaction.Add(candidate.id, sponsors);
				}
			}
			// A sponsored faction becomes a target only if it has a fleet that is not lost within
			// distance 8 of a fleet of the actor that is not lost and not led by the actor's
			// leader. The break adds each such enemy fleet once, however many of the actor's
			// fleets are near it.
			foreach (int key in sponsorsByFaction.Keys)
			{
				Faction candidate = Informations.Instance.GetFaction(key);
				List<Fleet> reachable = new List<Fleet>();
				foreach (Fleet enemyFleet in candidate.fleets)
				{
					if (enemyFleet.lost != 0)
					{
						continue;
					}
					foreach (Fleet ownFleet in currentFaction.fleets)
					{
						if (ownFleet.commander != currentFaction.leader && ownFleet.lost == 0 && enemyFleet.point.Distance(ownFleet.point) <= 8f)
						{
							reachable.Add(enemyFleet);
							break;
						}
					}
				}
				if (reachable.Count > 0)
				{
					targetFactions.Add(candidate.id);
					targetFleetsByFaction.Add(candidate.id, reachable);
				}
			}
			// A target faction is drawn first, then one of its reachable fleets, so a faction with
			// one reachable fleet is as likely to be chosen as one with many.
			int targetFactionId = targetFactions[UnityEngine.Random.Range(0, targetFactions.Count)];
			List<Fleet> targetFleets = targetFleetsByFaction[targetFactionId];
			Fleet targetFleet = targetFleets[UnityEngine.Random.Range(0, targetFleets.Count)];
			float nearestDistance = 999f;
			// The acting faction's first fleet is the default assassin, replaced by the nearest
			// fleet that qualifies.
			Fleet assassinFleet = currentFaction.fleets[0];
			foreach (Fleet ownFleet in currentFaction.fleets)
			{
				// With <=, a later fleet at the same distance replaces an earlier one. The
				// leader's fleet and lost fleets never qualify, and the starting value of 999 lets
				// any fleet in range replace the default.
				if (ownFleet.commander != currentFaction.leader && ownFleet.lost == 0 && targetFleet.point.Distance(ownFleet.point) <= nearestDistance)
				{
					nearestDistance = targetFleet.point.Distance(ownFleet.point);
					assassinFleet = ownFleet;
				}
			}
			List<int> sponsorList = sponsorsByFaction[targetFactionId];
			int sponsorId = sponsorList[UnityEngine.Random.Range(0, sponsorList.Count)];
			Faction sponsorFaction = Informations.Instance.GetFaction(sponsorId);
			bool isGold = true;
			// Same payment rule as case 1, with lower thresholds of 5000 gold and 7000 supply.
			if (sponsorFaction.gold > 5000 && sponsorFaction.supply > 7000)
			{
				if (UnityEngine.Random.Range(0, 2) == 0)
				{
					isGold = false;
				}
			}
			else if (sponsorFaction.supply > 7000)
			{
				isGold = false;
			}
			// Price: (target fleet TotalPower + 1000) / 200 * 100, clamped to 2000..5000. Example:
			// power 5500 gives 6500 / 200 = 32, so 3200; power 12000 gives 6500, which is clamped
			// to 5000.
			int moneyCount = (Mathf.Clamp((targetFleet.TotalPower + 1000) / 200 * 100, 2000, 5000));
			Faction targetFaction = Informations.Instance.GetFaction(targetFactionId);
			int assassinId = assassinFleet.commander;
			int targetId = targetFleet.commander;
			Commander targetCommander = Informations.Instance.GetCommander(targetId);
			Commander assassinCommander = Informations.Instance.GetCommander(assassinId);
			Commander sponsorCounsellor = Informations.Instance.GetCommander(sponsorFaction.GetCounsellor());
			if (isGold)
			{
				sponsorFaction.gold -= moneyCount;
				currentFaction.gold += moneyCount;
			}
			else
			{
				sponsorFaction.supply -= moneyCount;
				currentFaction.supply += moneyCount;
			}
			// The actor is paid before the attempt, so the sponsor's money and the +10 relation
			// stay whatever the roll below gives.
			currentFaction.ModifyRelation(sponsorId, 10);
			string targetFactionName = LanguageCollect.Instance.GetMenuName(targetFaction.name);
			LanguageCollect.Instance.GetMenuName(sponsorFaction.name);
			string targetCommanderName = LanguageCollect.Instance.GetMenuName(targetCommander.name);
			string assassinCommanderName = LanguageCollect.Instance.GetMenuName(assassinCommander.name);
			LanguageCollect.Instance.GetMenuName(sponsorCounsellor.name);
			// Success starts at 50 percent, plus 15 if the assassin's commander id is in the
			// assassin list and minus 15 if the target's is, so it is 35, 50 or 65.
			int successRate = 50;
			if (unitArraysTemp.Contains(assassinId))
			{
				successRate += 15;
			}
			if (unitArraysTemp.Contains(targetId))
			{
				successRate -= 15;
			}
			bool success = UnityEngine.Random.Range(0, 100) < successRate;
			owner.dialogueCtrl.mask.SetActive(value: true);
			if (success)
			{
				// On success the target fleet is removed: lost becomes 3, deadPoint keeps where it
				// fell, and its map cell is cleared before the point becomes (-1, -1), because the
				// cell is found through that point. Its commander stops governing, the map object
				// is destroyed and the assassin gains 20 experience. CreatePlanets then rebuilds
				// the planets.
				targetFleet.status = FleetStatement.NORMAL;
				targetFleet.lost = 3;
				targetFleet.deadPoint = targetFleet.point;
				owner.GetStrategyPoint(targetFleet.point).fleet = null;
				targetFleet.point = new Point(-1, -1);
				targetFaction.RemoveGovernor(targetId);
				UnityEngine.Object.Destroy(targetFleet.controller.gameObject);
				assassinCommander.GetCommanderExp(20);
				owner.CreatePlanets();
				if (targetFactionId == Controller.playFaction)
				{
					SoundController.Instance.PlaySound("Effect/Fight/blade");
					// Commanders 28 and 31 speak text 4604, and any other assassin speaks 4603.
					if (assassinId == 28 || assassinId == 31)
					{
						yield return StartCoroutine(owner.dialogueCtrl.TalkShort(assassinId, LanguageCollect.Instance.GetMenuName(4604)));
					}
					else
					{
						yield return StartCoroutine(owner.dialogueCtrl.TalkShort(assassinId, LanguageCollect.Instance.GetMenuName(4603)));
					}
					yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(2993, regentName, targetCommanderName)));
					yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(2994, targetCommanderName), null, blockColor: true));
				}
				else
				{
					yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(2989, regentName, targetFactionName, targetCommanderName), null, blockColor: true));
				}
			}
			else
			{
				// On failure the roll decides. 0..29 (30%) only reports it. 30..69 (40%) lowers
				// the actor's relation with the target faction by 20. 70..99 (30%) removes the
				// assassin's fleet the same way a target is removed and also applies the -20.
				int roll = UnityEngine.Random.Range(0, 100);
				if (roll < 30)
				{
					if (targetFactionId == Controller.playFaction)
					{
						yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(2995, regentName, targetCommanderName, targetCommanderName), null, blockColor: true));
					}
					else
					{
						yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(2990, regentName, targetFactionName, targetCommanderName, targetCommanderName), null, blockColor: true));
					}
				}
				else if (roll < 70)
				{
					currentFaction.ModifyRelation(targetFactionId, -20);
					if (targetFactionId == Controller.playFaction)
					{
						yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(2996, regentName, loyalistName, assassinCommanderName, targetCommanderName, targetCommanderName)));
						yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(2079, loyalistName, "20"), null, blockColor: true));
					}
					else
					{
						yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(2991, regentName, loyalistName, assassinCommanderName, targetFactionName, targetCommanderName), null, blockColor: true));
					}
				}
				else
				{
					assassinFleet.status = FleetStatement.NORMAL;
					assassinFleet.lost = 3;
					assassinFleet.deadPoint = assassinFleet.point;
					owner.GetStrategyPoint(assassinFleet.point).fleet = null;
					assassinFleet.point = new Point(-1, -1);
					currentFaction.RemoveGovernor(assassinId);
					UnityEngine.Object.Destroy(assassinFleet.controller.gameObject);
					owner.CreatePlanets();
					currentFaction.ModifyRelation(targetFactionId, -20);
					if (targetFactionId == Controller.playFaction)
					{
						SoundController.Instance.PlaySound("Effect/UI/join");
						yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(2997, regentName, loyalistName, assassinCommanderName, targetCommanderName, targetCommanderName)));
						yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(2998, loyalistName, "20", assassinCommanderName), null, blockColor: true));
					}
					else
					{
						yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(2992, regentName, loyalistName, assassinCommanderName, targetFactionName, targetCommanderName), null, blockColor: true));
					}
				}
			}
			break;
		}
		case 3:
		{
			// Case 3, raid: for each active enemy with gold over 3000 or supply over 5000, each of
			// its planets with a qualifying fleet of the actor within distance 8 is a target. A
			// qualifying fleet is not lost and not the leader's, and every such fleet is kept as a
			// possible agent.
			List<int> targetPlanets = new List<int>();
			Dictionary<int, List<Fleet>> agentsByPlanet = new Dictionary<int, List<Fleet>>();
			for (int i = currentFaction.Enemies.Count - 1; i >= 0; i--)
			{
				Faction enemy = Informations.Instance.GetFaction(currentFaction.Enemies[i]);
				if (enemy.active != 1 || (enemy.gold <= 3000 && enemy.supply <= 5000))
				{
					continue;
				}
				foreach (int planetId in enemy.planets)
				{
					List<Fleet> agents = new List<Fleet>();
					Planet planet = Informations.Instance.GetPlanet(planetId);
					foreach (Fleet ownFleet in currentFaction.fleets)
					{
						if (ownFleet.commander != currentFaction.leader && ownFleet.lost == 0 && ownFleet.point.Distance(planet.point) <= 8f)
						{
							agents.Add(ownFleet);
						}
					}
					if (agents.Count > 0)
					{
						targetPlanets.Add(planetId);
						agentsByPlanet.Add(planetId, agents);
					}
				}
			}
			// A target planet is drawn first, then an agent from the fleets near it; the victim is
			// the planet's current owner.
			int targetPlanetId = targetPlanets[UnityEngine.Random.Range(0, targetPlanets.Count)];
			List<Fleet> agentList = agentsByPlanet[targetPlanetId];
			Fleet agentFleet = agentList[UnityEngine.Random.Range(0, agentList.Count)];
			int agentId = agentFleet.commander;
			Commander agent = Informations.Instance.GetCommander(agentId);
			Planet targetPlanet = Informations.Instance.GetPlanet(targetPlanetId);
			int targetFactionId = targetPlanet.faction;
			Faction targetFaction = Informations.Instance.GetFaction(targetFactionId);
			// Same payment-kind rule as before, applied to the victim, with thresholds of 3000
			// gold and 5000 supply.
			bool isGold = true;
			if (targetFaction.gold > 3000 && targetFaction.supply > 5000)
			{
				if (UnityEngine.Random.Range(0, 2) == 0)
				{
					isGold = false;
				}
			}
			else if (targetFaction.supply > 5000)
			{
				isGold = false;
			}
			// Amount: the planet's trade for gold, or its industry for supply, times a random
			// factor in 0.02..0.05. The product is truncated, multiplied by 100 and clamped to
			// 1000..3000. Example: trade 800 at 0.03 gives 24, so 2400; trade 200 gives at most
			// 10, so 1000 after the clamp.
			int moneyCount = (int)((float)targetPlanet.trade * UnityEngine.Random.Range(0.02f, 0.05f)) * 100;
			if (!isGold)
			{
				moneyCount = (int)((float)targetPlanet.industry * UnityEngine.Random.Range(0.02f, 0.05f)) * 100;
			}
			moneyCount = Mathf.Clamp(moneyCount, 1000, 3000);
			LanguageCollect.Instance.GetMenuName(targetFaction.name);
			string agentName = LanguageCollect.Instance.GetMenuName(agent.name);
			string targetPlanetName = LanguageCollect.Instance.GetMenuName(targetPlanet.name);
			int roll = UnityEngine.Random.Range(0, 100);
			// The relation with the victim drops by 10 before the roll, whatever the outcome.
			currentFaction.ModifyRelation(targetFactionId, -10);
			// Outcomes by roll: 0..29 steals cleanly, 30..54 steals but hurts the agent's fleet,
			// 55..79 only hurts the fleet, and 80..99 changes nothing.
			if (roll < 30)
			{
				if (isGold)
				{
					targetFaction.gold -= moneyCount;
					currentFaction.gold += moneyCount;
				}
				else
				{
					targetFaction.supply -= moneyCount;
					currentFaction.supply += moneyCount;
				}
				if (targetFactionId == Controller.playFaction)
				{
					SoundController.Instance.PlaySound("Effect/UI/trick");
					// When the player is robbed, the top resource display is refreshed, and the
					// loss is also subtracted from Informations.eventGold or eventSupply depending
					// on the resource.
					owner.upUICtrl.ShowResource();
					if (isGold)
					{
						Informations.Instance.eventGold -= moneyCount;
						yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3030, regentName, targetPlanetName, loyalistName, agentName, moneyCount.ToString())));
					}
					else
					{
						Informations.Instance.eventSupply -= moneyCount;
						yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3031, regentName, targetPlanetName, loyalistName, agentName, moneyCount.ToString())));
					}
				}
				else
				{
					yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3028, regentName, agentName, targetPlanetName), null, blockColor: true));
				}
			}
			else if (roll < 55)
			{
				// Each unit in the agent's fleet loses 10 to 30 percent of its PowerMax,
				// truncated, and is kept at 1 or more. Example: PowerMax 500 at a factor of 0.2
				// loses 100.
				foreach (Unit unit in agentFleet.units)
				{
					unit.power -= (int)((float)unit.PowerMax * UnityEngine.Random.Range(0.1f, 0.3f));
					if (unit.power <= 0)
					{
						unit.power = 1;
					}
				}
				if (isGold)
				{
					targetFaction.gold -= moneyCount;
					currentFaction.gold += moneyCount;
				}
				else
				{
					targetFaction.supply -= moneyCount;
					currentFaction.supply += moneyCount;
				}
				if (targetFactionId == Controller.playFaction)
				{
					SoundController.Instance.PlaySound("Effect/UI/trick");
					owner.upUICtrl.ShowResource();
					if (isGold)
					{
						Informations.Instance.eventGold -= moneyCount;
						yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3030, regentName, targetPlanetName, loyalistName, agentName, moneyCount.ToString())));
					}
					else
					{
						Informations.Instance.eventSupply -= moneyCount;
						yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3031, regentName, targetPlanetName, loyalistName, agentName, moneyCount.ToString())));
					}
				}
				else
				{
					yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3028, regentName, agentName, targetPlanetName), null, blockColor: true));
				}
			}
			else if (roll < 80)
			{
				foreach (Unit unit in agentFleet.units)
				{
					unit.power -= (int)((float)unit.PowerMax * UnityEngine.Random.Range(0.1f, 0.3f));
					if (unit.power <= 0)
					{
						unit.power = 1;
					}
				}
				if (targetFactionId == Controller.playFaction)
				{
					yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3033, regentName, loyalistName, agentName, targetPlanetName, agentName)));
				}
				else
				{
					yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3029, regentName, agentName, targetPlanetName), null, blockColor: true));
				}
			}
			else if (targetFactionId == Controller.playFaction)
			{
				yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3032, regentName, loyalistName, agentName, targetPlanetName)));
			}
			else
			{
				yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3029, regentName, agentName, targetPlanetName), null, blockColor: true));
			}
			// A player victim gets the relation notice after every outcome, with "10" as its text
			// argument.
			if (targetFactionId == Controller.playFaction)
			{
				yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(2079, loyalistName, "10"), null, blockColor: true));
			}
			break;
		}
		case 4:
		{
			// Case 4, trade order, builds a five-slot log. Slot 0 is 1 or 2, slot 1 a type from 1
			// to 7, slot 2 a grade from 1 to 3, slot 3 the due month and slot 4 one of the
			// player's planets. The gold price is paid now, and CheckTradeResult settles the trade
			// at the start of a later call.
			List<int> tradeTypes = new List<int> { 1, 2, 3, 4, 5, 6, 7 };
			int[] tradeLog = new int[5];
			tradeLog[0] = UnityEngine.Random.Range(1, 3);
			tradeLog[1] = tradeTypes[UnityEngine.Random.Range(0, tradeTypes.Count)];
			tradeTypes.Remove(tradeLog[1]);
			int roll = UnityEngine.Random.Range(0, 100);
			// Grade from the roll; higher types widen the grade 1 and grade 3 bands. Type 7: under
			// 30 gives 1, under 70 gives 2, otherwise 3. Types 5-6 use 25 and 75, types 3-4 use 20
			// and 80, and types 1-2 use 15 and 85. Example: type 4 with roll 85 gives grade 3.
			tradeLog[2] = ((tradeLog[1] > 6) ? ((roll >= 30) ? ((roll < 70) ? 2 : 3) : 1) : ((tradeLog[1] > 4) ? ((roll >= 25) ? ((roll < 75) ? 2 : 3) : 1) : ((tradeLog[1] > 2) ? ((roll >= 20) ? ((roll < 80) ? 2 : 3) : 1) : ((roll >= 15) ? ((roll < 85) ? 2 : 3) : 1))));
			// When slot 0 is 1 the due month is the current one, so the next call in which the
			// month has reached it settles the trade. When it is 2, the trade is due two months
			// later.
			if (tradeLog[0] == 1)
			{
				tradeLog[3] = Controller.month;
			}
			else
			{
				tradeLog[3] = Controller.month + 2;
			}
			tradeLog[4] = player.planets[UnityEngine.Random.Range(0, player.planets.Count)];
			// Price by type: types 1-2 cost 2000, 3-4 cost 3000, 5-6 cost 4000 and 7 costs 5000.
			int tradeCost = ((tradeLog[1] <= 2) ? 2000 : ((tradeLog[1] <= 4) ? 3000 : ((tradeLog[1] > 6) ? 5000 : 4000)));
			currentFaction.gold -= tradeCost;
			// The new log replaces the faction's previous tradeLog as a whole.
			currentFaction.tradeLog = tradeLog;
			break;
		}
		case 5:
		{
			// Case 5, stolen design: ids in commonTypes never count. From each enemy, the unit and
			// fort ids it can build that the actor cannot yet build become candidates, and enemies
			// with none are dropped.
			List<int> commonTypes = new List<int>
			{
				1, 2, 3, 4, 5, 6, 28, 29, 30, 31, 32, 42, 43, 44, 45, 46, 56, 57, 58, 59,
				60, 70, 71, 72, 73, 75, 80, 85, 86, 87, 88, 90, 95
			};
			Dictionary<int, List<int>> typesByFaction = new Dictionary<int, List<int>>();
			List<int> sourceFactions = new List<int>();
			foreach (int enemyId in currentFaction.Enemies)
			{
				Faction enemy = Informations.Instance.GetFaction(enemyId);
				List<int> newTypes = new List<int>();
				foreach (int unitType in enemy.buildableUnits)
				{
					if (!commonTypes.Contains(unitType) && !currentFaction.buildableUnits.Contains(unitType))
					{
						newTypes.Add(unitType);
					}
				}
				foreach (int fortType in enemy.buildableForts)
				{
					if (!commonTypes.Contains(fortType) && !currentFaction.buildableForts.Contains(fortType))
					{
						newTypes.Add(fortType);
					}
				}
				if (newTypes.Count > 0)
				{
					sourceFactions.Add(enemyId);
					typesByFaction.Add(enemyId, newTypes);
				}
			}
			// An enemy with new designs is drawn first, then one design from its list.
			int sourceId = sourceFactions[UnityEngine.Random.Range(0, sourceFactions.Count)];
			List<int> typeList = typesByFaction[sourceId];
			int unitTypeId = typeList[UnityEngine.Random.Range(0, typeList.Count)];
			Faction sourceFaction = Informations.Instance.GetFaction(sourceId);
			UnitTypeData unitTypeData = Informations.Instance.GetUnitTypeData(unitTypeId);
			// Price: 1.5 times build gold plus 1.5 times build supply, each truncated, plus 1000,
			// clamped to 4000..10000. Example: 1200 gold and 800 supply give 1800 + 1200 + 1000 =
			// 4000.
			int moneyCount = (int)((float)unitTypeData.buildGold * 1.5f) + (int)((float)unitTypeData.buildSupply * 1.5f) + 1000;
			moneyCount = Mathf.Clamp(moneyCount, 4000, 10000);
			LanguageCollect.Instance.GetMenuName(sourceFaction.name);
			string unitTypeName = LanguageCollect.Instance.GetMenuName(unitTypeData.name);
			// Paid in gold. The chosen id, whether it came from the unit list or the fort list,
			// goes to AddBuildableUnits.
			currentFaction.gold -= moneyCount;
			currentFaction.AddBuildableUnits(unitTypeId);
			// If the design came from the player, the counsellor reports it with text 3071 and a
			// trick sound; otherwise text 3070 is used.
			if (sourceId == Controller.playFaction)
			{
				SoundController.Instance.PlaySound("Effect/UI/trick");
				yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3071, regentName, loyalistName, unitTypeName), null, blockColor: true));
			}
			else
			{
				yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3070, regentName, loyalistName, unitTypeName, unitTypeName), null, blockColor: true));
			}
			break;
		}
		case 6:
		{
			// Case 6, lobbying: a level from 1 to 3 picks text 3082 + level and sets cost and
			// prestige. Level 1 costs 2000 for 5..9 prestige, level 2 costs 3000 for 11..19, and
			// level 3 costs 5000 for 21..29, since the integer Random.Range excludes its upper
			// bound.
			int lobbyLevel = UnityEngine.Random.Range(1, 4);
			int lobbyMoney = 2000;
			int lobbyPrestige = 10;
			string lobbyName = LanguageCollect.Instance.GetMenuName(3082 + lobbyLevel);
			switch (lobbyLevel)
			{
			case 1:
				lobbyMoney = 2000;
				lobbyPrestige = UnityEngine.Random.Range(5, 10);
				break;
			case 2:
				lobbyMoney = 3000;
				lobbyPrestige = UnityEngine.Random.Range(11, 20);
				break;
			case 3:
				lobbyMoney = 5000;
				lobbyPrestige = UnityEngine.Random.Range(21, 30);
				break;
			}
			// Rolls 0..59 (60%) pay gold and gain prestige. Otherwise nothing is paid and the
			// relation with faction 1 drops by 20.
			if (UnityEngine.Random.Range(0, 100) < 60)
			{
				currentFaction.gold -= lobbyMoney;
				currentFaction.ModifyPrestige(lobbyPrestige);
				yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3086, regentName, loyalistName, lobbyName, loyalistName), null, blockColor: true));
			}
			else
			{
				currentFaction.ModifyRelation(1, -20);
				yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3087, regentName, loyalistName, loyalistName), null, blockColor: true));
			}
			break;
		}
		case 7:
		{
			// Case 7, subversion: candidate planets belong to active enemies and either have
			// loyalty under 90 or an owner that holds more than one planet. Each candidate also
			// needs a qualifying fleet of the actor within distance 8.
			List<int> targetPlanets = new List<int>();
			Dictionary<int, List<Fleet>> agentsByPlanet = new Dictionary<int, List<Fleet>>();
			List<Planet> candidates = new List<Planet>();
			foreach (int enemyId in currentFaction.Enemies)
			{
				Faction enemy = Informations.Instance.GetFaction(enemyId);
				if (enemy.active != 1)
				{
					continue;
				}
				foreach (int planetId in enemy.planets)
				{
					Planet planet = Informations.Instance.GetPlanet(planetId);
					if (planet.loyalty < 90 || enemy.planets.Count > 1)
					{
						candidates.Add(planet);
					}
				}
			}
			foreach (Planet candidate in candidates)
			{
				List<Fleet> agents = new List<Fleet>();
				foreach (Fleet ownFleet in currentFaction.fleets)
				{
					if (ownFleet.commander != currentFaction.leader && ownFleet.lost == 0 && ownFleet.point.Distance(candidate.point) <= 8f)
					{
						agents.Add(ownFleet);
					}
				}
				if (agents.Count > 0)
				{
					targetPlanets.Add(candidate.id);
					agentsByPlanet.Add(candidate.id, agents);
				}
			}
			int targetPlanetId = targetPlanets[UnityEngine.Random.Range(0, targetPlanets.Count)];
			List<Fleet> agentList = agentsByPlanet[targetPlanetId];
			Fleet agentFleet = agentList[UnityEngine.Random.Range(0, agentList.Count)];
			int agentId = agentFleet.commander;
			Planet targetPlanet = Informations.Instance.GetPlanet(targetPlanetId);
			Commander agent = Informations.Instance.GetCommander(agentId);
			// Supply cost: loyalty * 5 + defence + 500, clamped to 1000..2500 and paid whatever
			// the outcome. Example: loyalty 60 and defence 400 give 1200.
			int cost = targetPlanet.loyalty * 5 + targetPlanet.defence + 500;
			cost = Mathf.Clamp(cost, 1000, 2500);
			Faction targetFaction = Informations.Instance.GetFaction(targetPlanet.faction);
			currentFaction.supply -= cost;
			string targetPlanetName = LanguageCollect.Instance.GetMenuName(targetPlanet.name);
			LanguageCollect.Instance.GetMenuName(agent.name);
			string targetFactionName = LanguageCollect.Instance.GetMenuName(targetFaction.name);
			// The planet changes hands when the agent's administer plus 20 reaches its loyalty and
			// the owner keeps at least one other planet. Example: administer 75 can take a planet
			// with loyalty up to 95. Both sides' fleets go out and the map is rebuilt.
			if (agent.administer + 20 >= targetPlanet.loyalty && targetFaction.planets.Count > 1)
			{
				targetFaction.GiveUpPlanet(targetPlanetId, factionId);
				owner.FactionFleetOut(factionId);
				owner.FactionFleetOut(targetFaction.id);
				owner.CreatePlanets();
				owner.CreateFleets();
				if (targetFaction.id == Controller.playFaction)
				{
					SoundController.Instance.PlaySound("Effect/UI/trick");
					yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3104, regentName, targetPlanetName, targetPlanetName, loyalistName), null, blockColor: true));
				}
				else
				{
					yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3101, regentName, targetPlanetName, targetPlanetName, loyalistName), null, blockColor: true));
				}
			}
			else
			{
				// Otherwise, half the time (rolls 0..49) trade, industry and defence each fall to
				// 50..70 percent, and loyalty falls by administer + 5, clamped to 0..100. Example:
				// loyalty 95 and administer 70 fall to 20. The other half changes nothing and is
				// only reported.
				if (UnityEngine.Random.Range(0, 100) < 50)
				{
					targetPlanet.trade = (int)((float)targetPlanet.trade * UnityEngine.Random.Range(0.5f, 0.7f));
					targetPlanet.industry = (int)((float)targetPlanet.industry * UnityEngine.Random.Range(0.5f, 0.7f));
					targetPlanet.defence = (int)((float)targetPlanet.defence * UnityEngine.Random.Range(0.5f, 0.7f));
					int loyaltyLoss = agent.administer + 5;
					targetPlanet.loyalty = Mathf.Clamp(targetPlanet.loyalty - loyaltyLoss, 0, 100);
					if (targetFaction.id == Controller.playFaction)
					{
						SoundController.Instance.PlaySound("Effect/UI/trick");
						yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3105, regentName, targetPlanetName, targetPlanetName), null, blockColor: true));
					}
					else
					{
						yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3102, regentName, targetPlanetName, targetFactionName, targetPlanetName), null, blockColor: true));
					}
				}
				else if (targetFaction.id == Controller.playFaction)
				{
					yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3106, regentName, targetPlanetName), null, blockColor: true));
				}
				else
				{
					yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3103, regentName, targetPlanetName, targetFactionName), null, blockColor: true));
				}
			}
			break;
		}
		case 8:
		{
			// Case 8, pressure on a vassal: with no vassals the call ends; otherwise one vassal is
			// drawn at random.
			if (currentFaction.vassals.Count <= 0)
			{
				yield break;
			}
			int vassalId = currentFaction.vassals[UnityEngine.Random.Range(0, currentFaction.vassals.Count)];
			Faction vassal = Informations.Instance.GetFaction(vassalId);
			string vassalName = LanguageCollect.Instance.GetMenuName(vassal.name);
			if (vassalId != Controller.playFaction)
			{
				// An AI vassal with fewer than 3 planets has a 20% chance of IFactionFallResult
				// running for the actor and the vassal, followed by a map rebuild. Otherwise a
				// relation of 50 or more only drops by 30, and a lower relation means war.
				if (vassal.planets.Count < 3 && UnityEngine.Random.Range(0, 100) < 20)
				{
					yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3124, regentName, vassalName, vassalName), null, blockColor: true));
					yield return StartCoroutine(owner.IFactionFallResult(factionId, vassalId, true));
					owner.FactionFleetOut(factionId);
					owner.CreatePlanets();
					owner.CreateFleets();
					break;
				}
				if (currentFaction.relationTable[vassalId] >= 50)
				{
					yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3125, regentName, vassalName, vassalName), null, blockColor: true));
					currentFaction.ModifyRelation(vassalId, -30);
				}
				else
				{
					yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3126, regentName, vassalName, vassalName, vassalName), null, blockColor: true));
					currentFaction.DeclareWar(vassalId);
					owner.FactionFleetOut(factionId);
					owner.FactionFleetOut(vassalId);
					owner.CreatePlanets();
					owner.CreateFleets();
				}
				break;
			}
			// A player vassal gets a scene instead: panel type 2, with commander 2 speaking for
			// the actor, ending in a two-button prompt.
			owner.dialogueCtrl.eventShowUI.anchoredPosition = owner.dialogueCtrl.menuTransformUp;
			owner.dialogueCtrl.eventShowUI.gameObject.SetActive(value: true);
			owner.dialogueCtrl.eventShow.Show(Controller.playFaction, player.leader, counsellor, player.GetChiefStaff(), 2);
			owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformCenter, 0.2f);
			yield return new WaitForSeconds(0.5f);
			yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3107, regentName)));
			yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(player.leader, LanguageCollect.Instance.GetMenuName(3108, regentName, playerLeaderName)));
			yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(2, LanguageCollect.Instance.GetMenuName(3109, regentName)));
			yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(player.leader, LanguageCollect.Instance.GetMenuName(3110)));
			yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(2, LanguageCollect.Instance.GetMenuName(3111)));
			yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(player.leader, LanguageCollect.Instance.GetMenuName(3112, playerLeaderName)));
			yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(2, LanguageCollect.Instance.GetMenuName(3113, regentName, playerName, playerName)));
			yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(player.leader, LanguageCollect.Instance.GetMenuName(3114, playerName)));
			yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(2, LanguageCollect.Instance.GetMenuName(3115, regentName)));
			owner.dialogueCtrl.eventShow.Speak(2);
			yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(2, LanguageCollect.Instance.GetMenuName(3116, regentName), 3175, 3176));
			// OK sets answer to 1 and Cancel sets it to 0. The loop yields one frame at a time
			// until one of them is pressed.
			int answer = -1;
			owner.dialogueCtrl.okButton.onClick.AddListener(delegate
			{
				answer = 1;
			});
			owner.dialogueCtrl.cancelButton.onClick.AddListener(delegate
			{
				answer = 0;
			});
			while (answer < 0)
			{
				yield return 0;
			}
			RemoveListeners();
			if (answer > 0)
			{
				SoundController.Instance.PlaySound("Effect/UI/buttonH");
				yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(player.leader, LanguageCollect.Instance.GetMenuName(3117)));
				yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3118, playerName), null, blockColor: true));
			}
			else
			{
				SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
				yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(player.leader, LanguageCollect.Instance.GetMenuName(3119, playerName)));
				// Refusing follows the same relation rule as for AI vassals. At 50 or more the
				// relation drops by 30; below 50 the actor declares war. The notice shows "30" or
				// "50".
				if (currentFaction.relationTable[vassalId] >= 50)
				{
					yield return StartCoroutine(owner.dialogueCtrl.TalkShort(2, LanguageCollect.Instance.GetMenuName(3120)));
					currentFaction.ModifyRelation(vassalId, -30);
					yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3121, "30"), null, blockColor: true));
				}
				else
				{
					yield return StartCoroutine(owner.dialogueCtrl.TalkShort(2, LanguageCollect.Instance.GetMenuName(3122, regentName)));
					currentFaction.DeclareWar(vassalId);
					owner.FactionFleetOut(factionId);
					owner.FactionFleetOut(vassalId);
					owner.CreatePlanets();
					owner.CreateFleets();
					yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3123, "50"), null, blockColor: true));
				}
			}
			owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformUp, 0.2f);
			yield return new WaitForSeconds(0.2f);
			owner.dialogueCtrl.eventShowUI.gameObject.SetActive(value: false);
			// Accepting ends the game: gameOver is set, the fail music and fail text play, and
			// fadeOut is given "StartGame". The collection check below still runs afterwards.
			if (answer > 0)
			{
				owner.gameOver = true;
				SoundController.Instance.PlayBackgroundMusic("Music/19Fail");
				string failText = LanguageCollect.Instance.GetMenuName(2208);
				yield return StartCoroutine(owner.dialogueCtrl.EventShort(failText, null, blockColor: true));
				owner.fadeOut.SetLevelName("StartGame");
			}
			if (!Controller.eventCollections[7])
			{
				RecordController.GainEventCollection(7);
			}
			break;
		}
		case 9:
		{
			// Case 9, pressure on an ally: with no allies the call ends; otherwise one ally is
			// drawn at random.
			if (currentFaction.allies.Count <= 0)
			{
				yield break;
			}
			int allyId = currentFaction.allies[UnityEngine.Random.Range(0, currentFaction.allies.Count)];
			Faction ally = Informations.Instance.GetFaction(allyId);
			string allyName = LanguageCollect.Instance.GetMenuName(ally.name);
			if (allyId != Controller.playFaction)
			{
				// An AI ally with fewer than 3 planets has a 30% chance of the actor calling
				// AskSubmitPeace on it, then its fleets go out. Otherwise the same rule as in case
				// 8 applies: a relation of 50 or more drops by 30, and a lower one means war.
				if (ally.planets.Count < 3 && UnityEngine.Random.Range(0, 100) < 30)
				{
					yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3144, regentName, allyName, allyName), null, blockColor: true));
					currentFaction.AskSubmitPeace(allyId);
					owner.FactionFleetOut(allyId);
					owner.CreatePlanets();
					owner.CreateFleets();
					break;
				}
				if (currentFaction.relationTable[allyId] >= 50)
				{
					yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3145, regentName, allyName, allyName), null, blockColor: true));
					currentFaction.ModifyRelation(allyId, -30);
				}
				else
				{
					yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3146, regentName, allyName, allyName, allyName), null, blockColor: true));
					currentFaction.DeclareWar(allyId);
					owner.FactionFleetOut(factionId);
					owner.FactionFleetOut(allyId);
					owner.CreatePlanets();
					owner.CreateFleets();
				}
				break;
			}
			// A player ally gets the same kind of scene as case 8. Accepting calls AskSubmitPeace,
			// and refusing uses the relation rule. Collection 8 is granted afterwards.
			owner.dialogueCtrl.eventShowUI.anchoredPosition = owner.dialogueCtrl.menuTransformUp;
			owner.dialogueCtrl.eventShowUI.gameObject.SetActive(value: true);
			owner.dialogueCtrl.eventShow.Show(Controller.playFaction, player.leader, counsellor, player.GetChiefStaff(), 2);
			owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformCenter, 0.2f);
			yield return new WaitForSeconds(0.5f);
			yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3127, regentName)));
			yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(player.leader, LanguageCollect.Instance.GetMenuName(3128, regentName, playerLeaderName)));
			yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(2, LanguageCollect.Instance.GetMenuName(3129, regentName)));
			yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(player.leader, LanguageCollect.Instance.GetMenuName(3130)));
			yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(2, LanguageCollect.Instance.GetMenuName(3131)));
			yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(player.leader, LanguageCollect.Instance.GetMenuName(3132, playerLeaderName)));
			yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(2, LanguageCollect.Instance.GetMenuName(3133, regentName, playerName, regentName)));
			yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(player.leader, LanguageCollect.Instance.GetMenuName(3134, playerName)));
			yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(2, LanguageCollect.Instance.GetMenuName(3135, regentName, playerName)));
			owner.dialogueCtrl.eventShow.Speak(2);
			yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(2, LanguageCollect.Instance.GetMenuName(3136, regentName), 3175, 3176));
			int answer = -1;
			owner.dialogueCtrl.okButton.onClick.AddListener(delegate
			{
				answer = 1;
			});
			owner.dialogueCtrl.cancelButton.onClick.AddListener(delegate
			{
				answer = 0;
			});
			while (answer < 0)
			{
				yield return 0;
			}
			RemoveListeners();
			if (answer > 0)
			{
				SoundController.Instance.PlaySound("Effect/UI/buttonH");
				yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(player.leader, LanguageCollect.Instance.GetMenuName(3137, playerName)));
				currentFaction.AskSubmitPeace(allyId);
				owner.FactionFleetOut(allyId);
				owner.CreatePlanets();
				owner.CreateFleets();
				yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3138), null, blockColor: true));
			}
			else
			{
				SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
				yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(player.leader, LanguageCollect.Instance.GetMenuName(3139)));
				if (currentFaction.relationTable[allyId] >= 50)
				{
					yield return StartCoroutine(owner.dialogueCtrl.TalkShort(2, LanguageCollect.Instance.GetMenuName(3140, regentName, regentName)));
					currentFaction.ModifyRelation(allyId, -30);
					yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3141, "30"), null, blockColor: true));
				}
				else
				{
					yield return StartCoroutine(owner.dialogueCtrl.TalkShort(2, LanguageCollect.Instance.GetMenuName(3142, regentName, playerName)));
					currentFaction.DeclareWar(allyId);
					owner.FactionFleetOut(factionId);
					owner.FactionFleetOut(allyId);
					owner.CreatePlanets();
					owner.CreateFleets();
					yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3143, "50"), null, blockColor: true));
				}
			}
			owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformUp, 0.2f);
			yield return new WaitForSeconds(0.2f);
			owner.dialogueCtrl.eventShowUI.gameObject.SetActive(value: false);
			if (!Controller.eventCollections[8])
			{
				RecordController.GainEventCollection(8);
			}
			break;
		}
		case 10:
		{
			// Case 10, demand for a planet: candidates are the actor's vassals and then its allies
			// that hold more than one planet. A faction found in both lists is added twice, which
			// doubles its chance.
			List<int> candidates = new List<int>();
			if (currentFaction.vassals.Count > 0)
			{
				foreach (int vassalId in currentFaction.vassals)
				{
					Faction vassal = Informations.Instance.GetFaction(vassalId);
					if (vassal.planets.Count > 1)
					{
						candidates.Add(vassal.id);
					}
				}
			}
			if (currentFaction.allies.Count > 0)
			{
				foreach (int allyId in currentFaction.allies)
				{
					Faction ally = Informations.Instance.GetFaction(allyId);
					if (ally.planets.Count > 1)
					{
						candidates.Add(ally.id);
					}
				}
			}
			if (candidates.Count <= 0)
			{
				yield break;
			}
			int targetId = candidates[UnityEngine.Random.Range(0, candidates.Count)];
			Faction targetFaction = Informations.Instance.GetFaction(targetId);
			// Any planet of the chosen faction may be demanded, whatever its loyalty.
			int planetId = targetFaction.planets[UnityEngine.Random.Range(0, targetFaction.planets.Count)];
			Planet targetPlanet = Informations.Instance.GetPlanet(planetId);
			string targetFactionName = LanguageCollect.Instance.GetMenuName(targetFaction.name);
			string targetPlanetName = LanguageCollect.Instance.GetMenuName(targetPlanet.name);
			if (targetId != Controller.playFaction)
			{
				// planets.Count > 1 always holds here because candidates were filtered on it, so
				// the 40% roll alone decides whether the AI faction gives up the planet.
				if (targetFaction.planets.Count > 1 && UnityEngine.Random.Range(0, 100) < 40)
				{
					yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3164, regentName, targetFactionName, targetPlanetName), null, blockColor: true));
					targetFaction.GiveUpPlanet(planetId, factionId);
					owner.FactionFleetOut(factionId);
					owner.CreatePlanets();
					owner.CreateFleets();
					break;
				}
				if (currentFaction.relationTable[targetId] >= 50)
				{
					yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3165, regentName, targetFactionName, targetPlanetName, targetFactionName), null, blockColor: true));
					currentFaction.ModifyRelation(targetId, -30);
				}
				else
				{
					yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3166, regentName, targetFactionName, targetPlanetName, targetFactionName, targetFactionName), null, blockColor: true));
					currentFaction.DeclareWar(targetId);
					owner.FactionFleetOut(factionId);
					owner.FactionFleetOut(targetId);
					owner.CreatePlanets();
					owner.CreateFleets();
				}
				break;
			}
			// A player target gets a scene with panel type 3 and commander 3 speaking. Accepting
			// gives the planet to the actor through GiveUpPlanet, refusing uses the relation rule,
			// and collection 9 is granted afterwards.
			owner.dialogueCtrl.eventShowUI.anchoredPosition = owner.dialogueCtrl.menuTransformUp;
			owner.dialogueCtrl.eventShowUI.gameObject.SetActive(value: true);
			owner.dialogueCtrl.eventShow.Show(Controller.playFaction, player.leader, counsellor, player.GetChiefStaff(), 3);
			owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformCenter, 0.2f);
			yield return new WaitForSeconds(0.5f);
			yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3147, regentName)));
			yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(player.leader, LanguageCollect.Instance.GetMenuName(3148, regentName, playerLeaderName)));
			yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(3, LanguageCollect.Instance.GetMenuName(3149, regentName)));
			yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(player.leader, LanguageCollect.Instance.GetMenuName(3150)));
			yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(3, LanguageCollect.Instance.GetMenuName(3151, playerName, regentName)));
			yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(player.leader, LanguageCollect.Instance.GetMenuName(3152)));
			yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(3, LanguageCollect.Instance.GetMenuName(3153, regentName, targetPlanetName, regentName, targetPlanetName)));
			yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(player.leader, LanguageCollect.Instance.GetMenuName(3154, targetPlanetName)));
			yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(3, LanguageCollect.Instance.GetMenuName(3155, regentName, targetPlanetName)));
			owner.dialogueCtrl.eventShow.Speak(3);
			yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(3, LanguageCollect.Instance.GetMenuName(3156, regentName, targetPlanetName), 3175, 3176));
			int answer = -1;
			owner.dialogueCtrl.okButton.onClick.AddListener(delegate
			{
				answer = 1;
			});
			owner.dialogueCtrl.cancelButton.onClick.AddListener(delegate
			{
				answer = 0;
			});
			while (answer < 0)
			{
				yield return 0;
			}
			RemoveListeners();
			if (answer > 0)
			{
				SoundController.Instance.PlaySound("Effect/UI/buttonH");
				yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(player.leader, LanguageCollect.Instance.GetMenuName(3157, targetPlanetName)));
				targetFaction.GiveUpPlanet(planetId, factionId);
				owner.FactionFleetOut(factionId);
				owner.CreatePlanets();
				owner.CreateFleets();
				yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3158, targetPlanetName), null, blockColor: true));
			}
			else
			{
				SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
				yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(player.leader, LanguageCollect.Instance.GetMenuName(3159, targetPlanetName, targetPlanetName)));
				if (currentFaction.relationTable[targetId] >= 50)
				{
					yield return StartCoroutine(owner.dialogueCtrl.TalkShort(3, LanguageCollect.Instance.GetMenuName(3160, regentName, regentName)));
					currentFaction.ModifyRelation(targetId, -30);
					yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3161, targetPlanetName, "30"), null, blockColor: true));
				}
				else
				{
					yield return StartCoroutine(owner.dialogueCtrl.TalkShort(3, LanguageCollect.Instance.GetMenuName(3162, regentName, playerName)));
					currentFaction.DeclareWar(targetId);
					owner.FactionFleetOut(factionId);
					owner.FactionFleetOut(targetId);
					owner.CreatePlanets();
					owner.CreateFleets();
					yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3163, targetPlanetName, "50"), null, blockColor: true));
				}
			}
			owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformUp, 0.2f);
			yield return new WaitForSeconds(0.2f);
			owner.dialogueCtrl.eventShowUI.gameObject.SetActive(value: false);
			if (!Controller.eventCollections[9])
			{
				RecordController.GainEventCollection(9);
			}
			break;
		}
		case 11:
		{
			// Case 11, direct assassination: targets are enemy fleets that are not lost and lie
			// within distance 8 of a fleet of the actor that is not lost, not the leader's, and
			// led by a commander in the assassin list.
			List<Fleet> targetFleets = new List<Fleet>();
			Dictionary<int, List<Fleet>> assassinsByCommander = new Dictionary<int, List<Fleet>>();
			foreach (int enemyId in currentFaction.Enemies)
			{
				Faction enemy = Informations.Instance.GetFaction(enemyId);
				for (int i = enemy.fleets.Count - 1; i >= 0; i--)
				{
					List<Fleet> assassins = new List<Fleet>();
					if (enemy.fleets[i].lost == 0)
					{
						Fleet enemyFleet = enemy.fleets[i];
						foreach (Fleet ownFleet in currentFaction.fleets)
						{
							if (ownFleet.commander != currentFaction.leader && ownFleet.lost == 0 && unitArraysTemp.Contains(ownFleet.commander) && enemyFleet.point.Distance(ownFleet.point) <= 8f)
							{
								assassins.Add(ownFleet);
							}
						}
					}
					if (assassins.Count > 0)
					{
						targetFleets.Add(enemy.fleets[i]);
						// Assassins are keyed by the target fleet's commander id, and
						// Dictionary.Add throws if the same commander appears again.
						assassinsByCommander.Add(enemy.fleets[i].commander, assassins);
					}
				}
			}
			Fleet targetFleet = targetFleets[UnityEngine.Random.Range(0, targetFleets.Count)];
			List<Fleet> assassinList = assassinsByCommander[targetFleet.commander];
			Fleet assassinFleet = assassinList[UnityEngine.Random.Range(0, assassinList.Count)];
			int targetId = targetFleet.commander;
			int assassinId = assassinFleet.commander;
			Commander targetCommander = Informations.Instance.GetCommander(targetId);
			Commander assassinCommander = Informations.Instance.GetCommander(assassinId);
			int targetFactionId = targetFleet.faction;
			Faction targetFaction = Informations.Instance.GetFaction(targetFactionId);
			string targetCommanderName = LanguageCollect.Instance.GetMenuName(targetCommander.name);
			string assassinName = LanguageCollect.Instance.GetMenuName(assassinCommander.name);
			string targetFactionName = LanguageCollect.Instance.GetMenuName(targetFaction.name);
			// Every assassin here passed the assassin-list check, so the +15 always applies: 65
			// percent, or 50 if the target's commander is listed too.
			int successRate = 50;
			if (unitArraysTemp.Contains(assassinId))
			{
				successRate += 15;
			}
			if (unitArraysTemp.Contains(targetId))
			{
				successRate -= 15;
			}
			bool success = UnityEngine.Random.Range(0, 100) < successRate;
			owner.dialogueCtrl.mask.SetActive(value: true);
			// Outcomes, removal steps and texts match case 2's attempt, but there is no sponsor
			// and no payment.
			if (success)
			{
				targetFleet.status = FleetStatement.NORMAL;
				targetFleet.lost = 3;
				targetFleet.deadPoint = targetFleet.point;
				owner.GetStrategyPoint(targetFleet.point).fleet = null;
				targetFleet.point = new Point(-1, -1);
				UnityEngine.Object.Destroy(targetFleet.controller.gameObject);
				targetFaction.RemoveGovernor(targetId);
				assassinCommander.GetCommanderExp(20);
				owner.CreatePlanets();
				if (targetFactionId == Controller.playFaction)
				{
					SoundController.Instance.PlaySound("Effect/Fight/blade");
					if (assassinId == 28 || assassinId == 31)
					{
						yield return StartCoroutine(owner.dialogueCtrl.TalkShort(assassinId, LanguageCollect.Instance.GetMenuName(4604)));
					}
					else
					{
						yield return StartCoroutine(owner.dialogueCtrl.TalkShort(assassinId, LanguageCollect.Instance.GetMenuName(4603)));
					}
					yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(2993, regentName, targetCommanderName)));
					yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(2994, targetCommanderName), null, blockColor: true));
				}
				else
				{
					yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(2989, regentName, targetFactionName, targetCommanderName), null, blockColor: true));
				}
			}
			else
			{
				int roll = UnityEngine.Random.Range(0, 100);
				if (roll < 30)
				{
					if (targetFactionId == Controller.playFaction)
					{
						yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(2995, regentName, targetCommanderName, targetCommanderName), null, blockColor: true));
					}
					else
					{
						yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(2990, regentName, targetFactionName, targetCommanderName, targetCommanderName), null, blockColor: true));
					}
				}
				else if (roll < 70)
				{
					currentFaction.ModifyRelation(targetFactionId, -20);
					if (targetFactionId == Controller.playFaction)
					{
						yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(2996, regentName, loyalistName, assassinName, targetCommanderName, targetCommanderName)));
						yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(2079, loyalistName, "20"), null, blockColor: true));
					}
					else
					{
						yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(2991, regentName, loyalistName, assassinName, targetFactionName, targetCommanderName), null, blockColor: true));
					}
				}
				else
				{
					assassinFleet.status = FleetStatement.NORMAL;
					assassinFleet.lost = 3;
					assassinFleet.deadPoint = assassinFleet.point;
					owner.GetStrategyPoint(assassinFleet.point).fleet = null;
					assassinFleet.point = new Point(-1, -1);
					currentFaction.RemoveGovernor(assassinId);
					UnityEngine.Object.Destroy(assassinFleet.controller.gameObject);
					owner.CreatePlanets();
					currentFaction.ModifyRelation(targetFactionId, -20);
					if (targetFactionId == Controller.playFaction)
					{
						SoundController.Instance.PlaySound("Effect/UI/join");
						yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(2997, regentName, loyalistName, assassinName, targetCommanderName, targetCommanderName)));
						yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(2998, loyalistName, "20", assassinName), null, blockColor: true));
					}
					else
					{
						yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(2992, regentName, loyalistName, assassinName, targetFactionName, targetCommanderName), null, blockColor: true));
					}
				}
			}
			break;
		}
		}
	}
}
