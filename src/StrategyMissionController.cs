/*
 * Drives a Unity panel set that shows the player's tutorial or timed history mission and the
 * current strategy mission, each as a compact menu entry plus a full detail panel. All four panels
 * slide between a centre and a left offset using menuTransformCenter and menuTransformLeft, and
 * each coroutine waits 0.2 seconds before deactivating whatever it moved out. CheckMission
 * refreshes the menu entries and closes any open detail panel. HistoryUIIn and StrategyUIIn open
 * one detail panel and hide the others, filling it through ShowHistoryUI or ShowStrategyUI just
 * before it slides in. The coroutines must be started with StartCoroutine so their waits take
 * effect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class StrategyMissionController : MonoBehaviour
{
	// 左侧固定区域

	public RectTransform historyMenu;

	/// <summary>
	/// Compact entry for the strategy mission. CheckMission activates it only while
	/// Informations.Instance.strategyMission is not null.
	/// </summary>
	public RectTransform strategyMenu;


	/// <summary>
	/// Mission title in the compact history entry. It shows either a tutorial step name or the
	/// timed mission name.
	/// </summary>
	public Text historyMissionName;

	/// <summary>
	/// Recoloured on every CheckMission: first colour when the mission already succeeds, red when
	/// its target planet is lost, and a neutral colour otherwise.
	/// </summary>
	public Text strategyMissionName;

	public Button historyButton;

	public Button strategyButton;


	// 右侧说明区域

	public RectTransform historyUI;


	/// <summary>
	/// Holds exactly one flag prefab instance at a time. ShowHistoryUI destroys every existing
	/// child before it adds a new one.
	/// </summary>
	public RectTransform historyFlag;

	public Text historyUIName;

	public Text historyTimeLimit;

	public Text historyMissionDetail;

	public Text historySuccessText;

	public Text historyFailText;

	public Text historyLeftMonth;

	public Button historyOKButton;

	/// <summary>
	/// Both text and colour are set by ShowHistoryUI. The three states are success, failure or in
	/// progress.
	/// </summary>
	public Text historyProgress;


	public RectTransform strategyUI;


	/// <summary>
	/// Parent for the faction flag shown in the strategy detail panel. ShowStrategyUI rebuilds it
	/// in the same way as historyFlag.
	/// </summary>
	public RectTransform strategyFlag;

	public Text strategyUIName;

	public Text strategyTimeLimit;

	public Text strategyMissionDetail;

	public Text strategySuccessText;

	public Text strategyFailText;

	public Text strategyLeftMonth;

	public Button strategyOKButton;

	/// <summary>
	/// Holds "current / required" text for the strategy mission. ShowStrategyUI sets its colour
	/// after the target switch.
	/// </summary>
	public Text strategyProgress;

	/// <summary>
	/// Turned on whenever a detail panel opens and turned off at the end of CheckMission.
	/// </summary>
	public GameObject mask;


	// 任务刷新动画

	public IEnumerator CheckMission()
	{
		// playerFaction is fetched but not read in this coroutine.
		Faction playerFaction = Informations.Instance.GetFaction(Controller.playFaction);
		bool hasAni = false;

		// 教程任务

		if (Controller.teachStep > 0)
		{
			// Tutorial steps 1 to 4 each have their own title id. Any other positive step leaves
			// the previous title text in place.
			switch (Controller.teachStep)
			{
				case 1:
				{
					historyMissionName.text = LanguageCollect.Instance.GetMenuName(3806);
					break;
				}
				case 2:
				{
					historyMissionName.text = LanguageCollect.Instance.GetMenuName(3807);
					break;
				}
				case 3:
				{
					historyMissionName.text = LanguageCollect.Instance.GetMenuName(3808);
					break;
				}
				case 4:
				{
					historyMissionName.text = LanguageCollect.Instance.GetMenuName(3809);
					break;
				}
			}
			// Months left before the tutorial deadline. For example, teachStepTime 5 in month 3
			// gives 2, which takes the plural branch. Zero and one use their own ids, and every
			// other value, including negatives, uses the third id.
			int leftMonth = Informations.Instance.teachStepTime - Controller.month;
			if (leftMonth == 0)
			{
				historyLeftMonth.text = LanguageCollect.Instance.GetMenuName(3850);
			}
			else if (leftMonth == 1)
			{
				historyLeftMonth.text = LanguageCollect.Instance.GetMenuName(2124, leftMonth.ToString());
			}
			else
			{
				historyLeftMonth.text = LanguageCollect.Instance.GetMenuName(2125, leftMonth.ToString());
			}
			// The menu slides in from the left only when it is hidden. An already visible menu
			// just gets its text refreshed, with no animation.
			if (!historyMenu.gameObject.activeSelf)
			{
				// Snapping to the left offset before activation makes the panel start off to the
				// side. Without it, the panel would flash at its last position before the slide.
				historyMenu.anchoredPosition = menuTransformLeft;
				historyMenu.gameObject.SetActive(true);
				// hasAni records whether anything is moving, so the single 0.2 second wait below
				// happens only when needed.
				hasAni = true;
				historyMenu.AnchorTo(menuTransformCenter, 0.2f);
			}
		}
		else if (Informations.Instance.towerHeavenTime >= Controller.month)
		{
			// 华丽的叶片

			historyMissionName.text = LanguageCollect.Instance.GetMenuName(2474);
			// This branch runs while towerHeavenTime is at or after the current month. It is only
			// reached when no tutorial step is active, because the tutorial takes priority.
			int leftMonth = Informations.Instance.towerHeavenTime - Controller.month;
			if (leftMonth == 0)
			{
				historyLeftMonth.text = LanguageCollect.Instance.GetMenuName(3850);
			}
			else if (leftMonth == 1)
			{
				historyLeftMonth.text = LanguageCollect.Instance.GetMenuName(2124, leftMonth.ToString());
			}
			else
			{
				historyLeftMonth.text = LanguageCollect.Instance.GetMenuName(2125, leftMonth.ToString());
			}
			if (!historyMenu.gameObject.activeSelf)
			{
				historyMenu.anchoredPosition = menuTransformLeft;
				historyMenu.gameObject.SetActive(true);
				hasAni = true;
				historyMenu.AnchorTo(menuTransformCenter, 0.2f);
			}
		}
		else if (historyMenu.gameObject.activeSelf)
		{
			// Neither mission kind applies, so a visible history menu is slid out here and
			// deactivated after the wait.
			hasAni = true;
			historyMenu.AnchorTo(menuTransformLeft, 0.2f);
		}

		// 战略任务

		if (Informations.Instance.strategyMission != null)
		{
			// missionName is a menu id resolved through LanguageCollect and is not literal text.
			strategyMissionName.text = LanguageCollect.Instance.GetMenuName(Informations.Instance.strategyMission.missionName);

			// Computed before the colour choice so that a success check can override the red
			// warning.
			bool isLoseRed = false;
			// Mission targets 18..22 read targetCount as a planet id. Once that planet is no longer
			// the player's, the name turns red even though the mission has not failed yet.
			if (Informations.Instance.strategyMission.target >= 18 && Informations.Instance.strategyMission.target <= 22 && Informations.Instance.GetPlanet(Informations.Instance.strategyMission.targetCount).faction != Controller.playFaction)
			{
				isLoseRed = true;
			}


			// Success wins over the loss warning. A mission that already meets its goal shows the
			// success colour even if the planet check set isLoseRed.
			if (Informations.Instance.strategyMission.CheckSuccess())
			{
				strategyMissionName.color = new Color32(141, 234, 102, 255);
			}
			else if (isLoseRed)
			{
				// 红色 失败预备
				strategyMissionName.color = new Color32(242, 51, 34, 255);
			}
			else
			{
				strategyMissionName.color = new Color32(206, 214, 241, 255);
			}



			// Uses the same three-way wording as the history menu, counted against the mission's
			// monthLimit.
			int leftMonth = Informations.Instance.strategyMission.monthLimit - Controller.month;
			if (leftMonth == 0)
			{
				strategyLeftMonth.text = LanguageCollect.Instance.GetMenuName(3850);
			}
			else if (leftMonth == 1)
			{
				strategyLeftMonth.text = LanguageCollect.Instance.GetMenuName(2124, leftMonth.ToString());
			}
			else
			{
				strategyLeftMonth.text = LanguageCollect.Instance.GetMenuName(2125, leftMonth.ToString());
			}
			// Same slide-in pattern as the history menu: snap to the left offset, activate, then
			// move to the centre.
			if (!strategyMenu.gameObject.activeSelf)
			{
				strategyMenu.anchoredPosition = menuTransformLeft;
				strategyMenu.gameObject.SetActive(true);
				hasAni = true;
				strategyMenu.AnchorTo(menuTransformCenter, 0.2f);
			}
		}
		else if (strategyMenu.gameObject.activeSelf)
		{
			hasAni = true;
			strategyMenu.AnchorTo(menuTransformLeft, 0.2f);
		}


		// Refreshing the menus always closes any open detail panel. Each open panel slides left
		// here and is deactivated after the wait.
		if (historyUI.gameObject.activeSelf)
		{
			hasAni = true;
			historyUI.AnchorTo(menuTransformLeft, 0.2f);
		}
		if (strategyUI.gameObject.activeSelf)
		{
			hasAni = true;
			strategyUI.AnchorTo(menuTransformLeft, 0.2f);
		}



		if (hasAni)
		{
			// One shared wait covers all slides started above, since each was given the same 0.2
			// duration.
			yield return new WaitForSeconds(0.2f);
		}


		// 战略任务
		if (Informations.Instance.strategyMission == null)
		{
			// This is checked again after the wait instead of reusing the earlier branch. The
			// strategy menu is only deactivated when there is no mission at all.
			strategyMenu.gameObject.SetActive(false);
		}
		// 华丽叶片
		if (Controller.teachStep == 0 && Informations.Instance.towerHeavenTime == 0)
		{
			// The history menu is deactivated only when no tutorial step is active and
			// towerHeavenTime is exactly 0.
			historyMenu.gameObject.SetActive(false);
		}


		// Detail panels that slid out above are now hidden, and the mask is removed so the map
		// underneath can be used again.
		if (historyUI.gameObject.activeSelf)
		{
			historyUI.gameObject.SetActive(false);
		}
		if (strategyUI.gameObject.activeSelf)
		{
			strategyUI.gameObject.SetActive(false);
		}
		if (mask.gameObject.activeSelf)
		{
			mask.gameObject.SetActive(false);
		}
	}

	// 一般动画

	private Vector3 menuTransformCenter = new Vector3(0, 0, 0);

	/// <summary>
	/// Horizontal anchored offset of -480 used as the hidden start and end position for all four
	/// panels, with menuTransformCenter at 0 as the visible position. When assigned to
	/// anchoredPosition, the Vector3 becomes a Vector2 and z is dropped.
	/// </summary>
	private Vector3 menuTransformLeft = new Vector3(-480, 0, 0);

	/// <summary>
	/// Slides every visible panel out, waits, then deactivates all four. The deactivation is
	/// unconditional, so even panels that were already hidden end up inactive.
	/// </summary>
	public IEnumerator UIOut()
	{
		bool hasAni = false;
		if (historyMenu.gameObject.activeSelf)
		{
			hasAni = true;
			historyMenu.AnchorTo(menuTransformLeft, 0.2f);
		}
		if (strategyMenu.gameObject.activeSelf)
		{
			hasAni = true;
			strategyMenu.AnchorTo(menuTransformLeft, 0.2f);
		}
		if (historyUI.gameObject.activeSelf)
		{
			hasAni = true;
			historyUI.AnchorTo(menuTransformLeft, 0.2f);
		}
		if (strategyUI.gameObject.activeSelf)
		{
			hasAni = true;
			strategyUI.AnchorTo(menuTransformLeft, 0.2f);
		}


		if (hasAni)
		{
			yield return new WaitForSeconds(0.2f);
		}

		// These run after the wait, so the slide animations finish before the objects disappear.
		strategyMenu.gameObject.SetActive(false);
		historyMenu.gameObject.SetActive(false);
		historyUI.gameObject.SetActive(false);
		strategyUI.gameObject.SetActive(false);
	}

	/// <summary>
	/// Opens the history detail panel only while a tutorial step or the timed history mission is
	/// running. Otherwise it does nothing, and neither the mask nor any panel changes.
	/// </summary>
	public IEnumerator HistoryUIIn()
	{
		Faction playerFaction = Informations.Instance.GetFaction(Controller.playFaction);
		bool hasAni = false;
		if (Controller.teachStep > 0 || Informations.Instance.towerHeavenTime >= Controller.month)
		{
			// The panel is refilled only on its first opening. If it is already active, its text
			// stays as it was and only the other panels move.
			if (!historyUI.gameObject.activeSelf)
			{
				historyUI.anchoredPosition = menuTransformLeft;
				historyUI.gameObject.SetActive(true);

				// The panel is filled before the slide starts, so it never appears with stale
				// text.
				ShowHistoryUI();

				hasAni = true;
				historyUI.AnchorTo(menuTransformCenter, 0.2f);
			}
			if (historyMenu.gameObject.activeSelf)
			{
				hasAni = true;
				historyMenu.AnchorTo(menuTransformLeft, 0.2f);
			}
			if (strategyMenu.gameObject.activeSelf)
			{
				hasAni = true;
				strategyMenu.AnchorTo(menuTransformLeft, 0.2f);
			}
			if (strategyUI.gameObject.activeSelf)
			{
				hasAni = true;
				strategyUI.AnchorTo(menuTransformLeft, 0.2f);
			}
			// The mask goes on at once, before the wait. This blocks input behind the panel during
			// the animation.
			mask.gameObject.SetActive(true);


			if (hasAni)
			{
				yield return new WaitForSeconds(0.2f);
			}

			// Only the three other panels are deactivated. historyUI itself stays open until
			// CheckMission or UIOut closes it.
			if (strategyMenu.gameObject.activeSelf)
			{
				strategyMenu.gameObject.SetActive(false);
			}
			if (historyMenu.gameObject.activeSelf)
			{
				historyMenu.gameObject.SetActive(false);
			}
			if (strategyUI.gameObject.activeSelf)
			{
				strategyUI.gameObject.SetActive(false);
			}

		}
	}

	/// <summary>
	/// Mirror of HistoryUIIn for the strategy detail panel, guarded by a non-null strategyMission
	/// instead of the history conditions.
	/// </summary>
	public IEnumerator StrategyUIIn()
	{
		Faction playerFaction = Informations.Instance.GetFaction(Controller.playFaction);
		bool hasAni = false;
		if (Informations.Instance.strategyMission != null)
		{
			if (!strategyUI.gameObject.activeSelf)
			{
				strategyUI.anchoredPosition = menuTransformLeft;
				strategyUI.gameObject.SetActive(true);

				// ShowStrategyUI reads the live faction and planet data, so progress numbers
				// reflect the moment the panel opens.
				ShowStrategyUI();

				hasAni = true;
				strategyUI.AnchorTo(menuTransformCenter, 0.2f);
			}
			if (historyMenu.gameObject.activeSelf)
			{
				hasAni = true;
				historyMenu.AnchorTo(menuTransformLeft, 0.2f);
			}
			if (strategyMenu.gameObject.activeSelf)
			{
				hasAni = true;
				strategyMenu.AnchorTo(menuTransformLeft, 0.2f);
			}
			if (historyUI.gameObject.activeSelf)
			{
				hasAni = true;
				historyUI.AnchorTo(menuTransformLeft, 0.2f);
			}
			mask.gameObject.SetActive(true);


			if (hasAni)
			{
				yield return new WaitForSeconds(0.2f);
			}


			// Leaves strategyUI active and hides the compact menus and the history panel once they
			// have slid out.
			if (strategyMenu.gameObject.activeSelf)
			{
				strategyMenu.gameObject.SetActive(false);
			}
			if (historyMenu.gameObject.activeSelf)
			{
				historyMenu.gameObject.SetActive(false);
			}
			if (historyUI.gameObject.activeSelf)
			{
				historyUI.gameObject.SetActive(false);
			}
		}
	}


	/// <summary>
	/// Rebuilds the history detail panel: flag, deadline, progress state and title, goal and fail
	/// text. Tutorial steps are checked first, and the timed mission applies only when teachStep is
	/// 0 or less.
	/// </summary>
	public void ShowHistoryUI()
	{
		// Iterating from the last child keeps indexes valid while every old flag is queued for
		// destruction. Destroy only takes effect at the end of the frame, so the old flag briefly
		// coexists with the new one.
		for (int i = historyFlag.childCount - 1; i >= 0; i--)
		{
			Destroy(historyFlag.GetChild(i).gameObject);
		}

		Faction playerFaction = Informations.Instance.GetFaction(Controller.playFaction);


		// The flag prefab path is built from the faction's colorStyle. A style with no matching
		// prefab makes Resources.Load return null, and Instantiate would then fail.
		GameObject dir = Instantiate(Resources.Load("Prefabs/UI/Strategy/FlagRound/flagRound" + playerFaction.colorStyle)) as GameObject;
		dir.transform.SetParent(historyFlag, false);
		// The hover tip here is given an extra argument of 1 compared with the strategy panel's
		// call.
		dir.gameObject.AddComponent<HoverTipController>().SetData(TipType.Faction, 1, Controller.playFaction);



		if (Controller.teachStep > 0)
		{
			historyTimeLimit.text = GetMissionTime(Informations.Instance.teachStepTime);
			// The progress check runs in this order: already succeeded, then deadline month
			// reached without success (failure), then still in progress.
			if (Informations.Instance.teachStepSuccess)
			{
				historyProgress.text = LanguageCollect.Instance.GetMenuName(3802);
				historyProgress.color = new Color32(34, 90, 17, 255);
			}
			else
			{
				if (Informations.Instance.teachStepTime == Controller.month)
				{
					historyProgress.text = LanguageCollect.Instance.GetMenuName(3804);
					historyProgress.color = new Color32(210, 17, 17, 255);
				}
				else
				{
					historyProgress.text = LanguageCollect.Instance.GetMenuName(3803);
					historyProgress.color = new Color32(17, 17, 17, 255);
				}
			}
			// 教程任务
			switch (Controller.teachStep)
			{
				case 1:
				{
					historyUIName.text = LanguageCollect.Instance.GetMenuName(3806);
					historyMissionDetail.text = LanguageCollect.Instance.GetMenuName(3810);
					// The numbers passed as strings are fixed per tutorial step and fill
					// placeholders in the localised success and failure texts.
					historySuccessText.text = LanguageCollect.Instance.GetMenuName(2185, "1000");
					historyFailText.text = LanguageCollect.Instance.GetMenuName(2184, "5");
					break;
				}
				case 2:
				{
					historyUIName.text = LanguageCollect.Instance.GetMenuName(3807);
					historyMissionDetail.text = LanguageCollect.Instance.GetMenuName(3820);
					historySuccessText.text = LanguageCollect.Instance.GetMenuName(2187, "1000");
					historyFailText.text = LanguageCollect.Instance.GetMenuName(2184, "5");
					break;
				}
				case 3:
				{
					historyUIName.text = LanguageCollect.Instance.GetMenuName(3808);
					historyMissionDetail.text = LanguageCollect.Instance.GetMenuName(3829);
					historySuccessText.text = LanguageCollect.Instance.GetMenuName(2183, "10");
					historyFailText.text = LanguageCollect.Instance.GetMenuName(2184, "5");
					break;
				}
				case 4:
				{
					historyUIName.text = LanguageCollect.Instance.GetMenuName(3809);
					historyMissionDetail.text = LanguageCollect.Instance.GetMenuName(3840);
					historySuccessText.text = LanguageCollect.Instance.GetMenuName(2183, "20");
					historyFailText.text = LanguageCollect.Instance.GetMenuName(2184, "10");
					break;
				}
			}
		}

		else if (Informations.Instance.towerHeavenTime >= Controller.month)
		{
			// 华丽的叶片

			historyUIName.text = LanguageCollect.Instance.GetMenuName(2474);
			historyTimeLimit.text = GetMissionTime(Informations.Instance.towerHeavenTime);
			// Faction 13 and every other faction get opposite goals around planet 40. Faction 13
			// has to keep it until the deadline, and the others win by holding it. Their success
			// and failure texts are swapped accordingly.
			if (Controller.playFaction == 13)
			{
				historyMissionDetail.text = LanguageCollect.Instance.GetMenuName(3791);
				historySuccessText.text = LanguageCollect.Instance.GetMenuName(2489);
				historyFailText.text = LanguageCollect.Instance.GetMenuName(2184, "50");

				// For faction 13, losing planet 40 at any time already shows failure. Holding it
				// in the deadline month shows success, and holding it earlier shows in progress.
				if (!playerFaction.planets.Contains(40))
				{
					historyProgress.text = LanguageCollect.Instance.GetMenuName(3804);
					historyProgress.color = new Color32(210, 17, 17, 255);
				}
				else
				{
					if (Informations.Instance.towerHeavenTime == Controller.month)
					{
						historyProgress.text = LanguageCollect.Instance.GetMenuName(3802);
						historyProgress.color = new Color32(34, 90, 17, 255);
					}
					else
					{
						historyProgress.text = LanguageCollect.Instance.GetMenuName(3803);
						historyProgress.color = new Color32(17, 17, 17, 255);
					}
				}
			}
			else
			{
				historyMissionDetail.text = LanguageCollect.Instance.GetMenuName(3792);
				historySuccessText.text = LanguageCollect.Instance.GetMenuName(2183, "50");
				historyFailText.text = LanguageCollect.Instance.GetMenuName(2489);
				// For other factions, holding planet 40 at any time shows success. Reaching the
				// deadline month without it shows failure.
				if (playerFaction.planets.Contains(40))
				{
					historyProgress.text = LanguageCollect.Instance.GetMenuName(3802);
					historyProgress.color = new Color32(34, 90, 17, 255);
				}
				else
				{
					if (Informations.Instance.towerHeavenTime == Controller.month)
					{
						historyProgress.text = LanguageCollect.Instance.GetMenuName(3804);
						historyProgress.color = new Color32(210, 17, 17, 255);
					}
					else
					{
						historyProgress.text = LanguageCollect.Instance.GetMenuName(3803);
						historyProgress.color = new Color32(17, 17, 17, 255);
					}
				}
			}

		}

	}


	/// <summary>
	/// Rebuilds the strategy detail panel from Informations.Instance.strategyMission. The steps
	/// are: replace the flag, set the title and deadline, describe the target with live progress,
	/// colour the progress, then write the success and failure texts. If the mission is null, only
	/// the old flag is cleared.
	/// </summary>
	public void ShowStrategyUI()
	{
		for (int i = strategyFlag.childCount - 1; i >= 0; i--)
		{
			Destroy(strategyFlag.GetChild(i).gameObject);
		}

		Faction playerFaction = Informations.Instance.GetFaction(Controller.playFaction);

		if (Informations.Instance.strategyMission != null)
		{
			Mission mission = Informations.Instance.strategyMission;

			GameObject dir = Instantiate(Resources.Load("Prefabs/UI/Strategy/FlagRound/flagRound" + playerFaction.colorStyle)) as GameObject;
			dir.transform.SetParent(strategyFlag, false);
			// This SetData call passes one argument fewer than the history panel's call.
			dir.gameObject.AddComponent<HoverTipController>().SetData(TipType.Faction, Controller.playFaction);



			strategyUIName.text = LanguageCollect.Instance.GetMenuName(mission.missionName);
			strategyTimeLimit.text = GetMissionTime(mission.monthLimit);


			bool isWarningRed = false;

			// mission.target selects how targetCount and targetCount2 are read. Depending on the
			// case, targetCount is a faction id, planet id, unit mold, policy index or a plain
			// amount.
			switch (mission.target)
			{
				case 0:
				{
					strategyMissionDetail.text = LanguageCollect.Instance.GetMenuName(1604);

					// Progress is 1 only if no faction other than the player, among ids 1 up to
					// factionNum - 1, still has active == 1. Faction id 0 is never checked.
					int winCount = 1;
					for (int i = 1; i < Informations.factionNum; i++)
					{
						if (i != Controller.playFaction)
						{
							if (Informations.Instance.GetFaction(i).active == 1)
							{
								winCount = 0;
								break;
							}
						}
					}

					strategyProgress.text = winCount + " / " + "1";
					break;
				}
				case 1:
				{
					// For target 1, targetCount is a faction id, and progress becomes 1 once that
					// faction's active value is 2.
					string targetFactionName = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetFaction(mission.targetCount).name);

					strategyMissionDetail.text = LanguageCollect.Instance.GetMenuName(1605, targetFactionName);

					int destroyID = 0;
					if (Informations.Instance.GetFaction(mission.targetCount).active == 2)
					{
						destroyID = 1;
					}

					strategyProgress.text = destroyID + " / " + "1";
					break;
				}
				case 2:
				{
					// A count above 1 uses the plural text id. A count of 1 or less uses the
					// singular one.
					if (mission.targetCount > 1)
					{
						strategyMissionDetail.text = LanguageCollect.Instance.GetMenuName(1607, mission.targetCount.ToString());
					}
					else
					{
						strategyMissionDetail.text = LanguageCollect.Instance.GetMenuName(1606, mission.targetCount.ToString());
					}

					// strategyMissionCurrentCount is maintained outside this class. This code only
					// displays it against the required count.
					strategyProgress.text = Informations.Instance.strategyMissionCurrentCount + " / " + mission.targetCount;
					break;
				}
				case 3:
				{
					// For target 3, targetCount names the faction and targetCount2 is the required
					// amount.
					string targetFactionName = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetFaction(mission.targetCount).name);
					if (mission.targetCount2 > 1)
					{
						strategyMissionDetail.text = LanguageCollect.Instance.GetMenuName(1609, mission.targetCount2.ToString(), targetFactionName);
					}
					else
					{
						strategyMissionDetail.text = LanguageCollect.Instance.GetMenuName(1608, mission.targetCount2.ToString(), targetFactionName);
					}

					strategyProgress.text = Informations.Instance.strategyMissionCurrentCount + " / " + mission.targetCount2;
					break;
				}
				case 4:
				{
					string targetPlanetName = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetPlanet(mission.targetCount).name);

					strategyMissionDetail.text = LanguageCollect.Instance.GetMenuName(1610, targetPlanetName);

					int destroyID = 0;
					// Progress is 1 only while the target planet belongs to the player.
					if (Informations.Instance.GetPlanet(mission.targetCount).faction == Controller.playFaction)
					{
						destroyID = 1;
					}

					strategyProgress.text = destroyID + " / " + "1";
					break;
				}
				case 5:
				{
					strategyMissionDetail.text = LanguageCollect.Instance.GetMenuName(1611, mission.targetCount.ToString());

					// Compares the number of planets the player owns with the required count.
					strategyProgress.text = playerFaction.planets.Count + " / " + mission.targetCount;
					break;
				}
				case 6:
				{
					// The text id is derived from the target. For example, target 6 gives 1606 + 6
					// = 1612, and targets 7 to 16 follow the same offset.
					strategyMissionDetail.text = LanguageCollect.Instance.GetMenuName(1606 + mission.target, mission.targetCount.ToString());

					int fleetCount = 0;
					// Counts every unit in fleets whose lost flag is 0. Lost fleets are skipped
					// entirely.
					foreach (Fleet fleet in playerFaction.fleets)
					{
						if (fleet.lost == 0)
						{
							fleetCount += fleet.units.Count;
						}
					}

					strategyProgress.text = fleetCount + " / " + mission.targetCount;
					break;
				}
				case 7:
				{
					strategyMissionDetail.text = LanguageCollect.Instance.GetMenuName(1606 + mission.target, mission.targetCount.ToString());

					// Targets 7 to 10 count only units whose Type equals the target minus 6. For
					// example, target 9 counts Type 3.
					int fleetCount = 0;
					foreach (Fleet fleet in playerFaction.fleets)
					{
						if (fleet.lost == 0)
						{
							foreach (Unit unit in fleet.units)
							{
								if (unit.Type == 1)
								{
									fleetCount++;
								}
							}
						}
					}

					strategyProgress.text = fleetCount + " / " + mission.targetCount;
					break;
				}
				case 8:
				{
					strategyMissionDetail.text = LanguageCollect.Instance.GetMenuName(1606 + mission.target, mission.targetCount.ToString());

					int fleetCount = 0;
					foreach (Fleet fleet in playerFaction.fleets)
					{
						if (fleet.lost == 0)
						{
							foreach (Unit unit in fleet.units)
							{
								if (unit.Type == 2)
								{
									fleetCount++;
								}
							}
						}
					}

					strategyProgress.text = fleetCount + " / " + mission.targetCount;
					break;
				}
				case 9:
				{
					strategyMissionDetail.text = LanguageCollect.Instance.GetMenuName(1606 + mission.target, mission.targetCount.ToString());

					int fleetCount = 0;
					foreach (Fleet fleet in playerFaction.fleets)
					{
						if (fleet.lost == 0)
						{
							foreach (Unit unit in fleet.units)
							{
								if (unit.Type == 3)
								{
									fleetCount++;
								}
							}
						}
					}

					strategyProgress.text = fleetCount + " / " + mission.targetCount;
					break;
				}
				case 10:
				{
					strategyMissionDetail.text = LanguageCollect.Instance.GetMenuName(1606 + mission.target, mission.targetCount.ToString());

					int fleetCount = 0;
					foreach (Fleet fleet in playerFaction.fleets)
					{
						if (fleet.lost == 0)
						{
							foreach (Unit unit in fleet.units)
							{
								if (unit.Type == 4)
								{
									fleetCount++;
								}
							}
						}
					}

					strategyProgress.text = fleetCount + " / " + mission.targetCount;
					break;
				}
				case 11:
				{
					// For target 11, targetCount is a unit mold id used both for the name and for
					// matching Unit.Mold, and targetCount2 is the required number.
					string unitType = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetUnitTypeData(mission.targetCount).name);

					strategyMissionDetail.text = LanguageCollect.Instance.GetMenuName(1617, mission.targetCount2.ToString(), unitType);

					int fleetCount = 0;
					foreach (Fleet fleet in playerFaction.fleets)
					{
						if (fleet.lost == 0)
						{
							foreach (Unit unit in fleet.units)
							{
								if (unit.Mold == mission.targetCount)
								{
									fleetCount++;
								}
							}
						}
					}

					strategyProgress.text = fleetCount + " / " + mission.targetCount2;
					break;
				}
				case 12:
				{
					strategyMissionDetail.text = LanguageCollect.Instance.GetMenuName(1606 + mission.target, mission.targetCount.ToString());
					// Gold and supply are shown as raw faction totals against the target amount.
					strategyProgress.text = playerFaction.gold + " / " + mission.targetCount;
					break;
				}
				case 13:
				{
					strategyMissionDetail.text = LanguageCollect.Instance.GetMenuName(1606 + mission.target, mission.targetCount.ToString());
					strategyProgress.text = playerFaction.supply + " / " + mission.targetCount;
					break;
				}
				case 14:
				{
					strategyMissionDetail.text = LanguageCollect.Instance.GetMenuName(1606 + mission.target, mission.targetCount.ToString());

					int tradeCount = 0;
					// Sums the trade value of every planet the player owns. An empty planet list
					// shows 0.
					foreach (int index in playerFaction.planets)
					{
						tradeCount += Informations.Instance.GetPlanet(index).trade;
					}

					strategyProgress.text = tradeCount + " / " + mission.targetCount;
					break;
				}
				case 15:
				{
					strategyMissionDetail.text = LanguageCollect.Instance.GetMenuName(1606 + mission.target, mission.targetCount.ToString());

					int factoryCount = 0;

					foreach (int index in playerFaction.planets)
					{
						factoryCount += Informations.Instance.GetPlanet(index).industry;
					}

					strategyProgress.text = factoryCount + " / " + mission.targetCount;
					break;
				}
				case 16:
				{
					strategyMissionDetail.text = LanguageCollect.Instance.GetMenuName(1606 + mission.target, mission.targetCount.ToString());

					int fortCount = 0;

					foreach (int index in playerFaction.planets)
					{
						// Sums FortCount over owned planets. Target 22 uses the same method on a
						// single planet.
						fortCount += Informations.Instance.GetPlanet(index).FortCount();
					}

					strategyProgress.text = fortCount + " / " + mission.targetCount;
					break;
				}
				case 17:
				{
					// targetCount is a 1-based policy index. It is passed as-is to GetPolicy, and
					// targetCount - 1 is used for the policyStatus array. A value of 0 would index
					// -1.
					string targetPolicy = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetPolicy(playerFaction.policyId, mission.targetCount).name);

					strategyMissionDetail.text = LanguageCollect.Instance.GetMenuName(1623, targetPolicy);



					int leanCount = 0;

					// Only learned == 2 counts as done. Any other learned value leaves progress at
					// 0.
					if (playerFaction.policyStatus[mission.targetCount - 1].learned == 2)
					{
						leanCount = 1;
					}

					strategyProgress.text = leanCount + " / " + "1";

					break;
				}
				// 据点
				case 18:
				{
					string targetPlanet = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetPlanet(mission.targetCount).name);

					// Targets 18 to 22 derive their text id as 1924 + target. For example, 18
					// gives 1942. The planet name and required amount fill the placeholders.
					strategyMissionDetail.text = LanguageCollect.Instance.GetMenuName(1924 + mission.target, targetPlanet, mission.targetCount2.ToString());

					var planet = Informations.Instance.GetPlanet(mission.targetCount);
					strategyProgress.text = planet.trade + " / " + mission.targetCount2;

					// Losing the target planet only flags the progress red. Failure itself is
					// decided elsewhere, and CheckSuccess can still override the colour below.
					if (planet.faction != Controller.playFaction)
					{
						isWarningRed = true;
					}
					break;
				}
				case 19:
				{
					string targetPlanet = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetPlanet(mission.targetCount).name);

					strategyMissionDetail.text = LanguageCollect.Instance.GetMenuName(1924 + mission.target, targetPlanet, mission.targetCount2.ToString());

					var planet = Informations.Instance.GetPlanet(mission.targetCount);
					strategyProgress.text = planet.industry + " / " + mission.targetCount2;

					if (planet.faction != Controller.playFaction)
					{
						isWarningRed = true;
					}
					break;
				}
				case 20:
				{
					string targetPlanet = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetPlanet(mission.targetCount).name);

					strategyMissionDetail.text = LanguageCollect.Instance.GetMenuName(1924 + mission.target, targetPlanet, mission.targetCount2.ToString());

					var planet = Informations.Instance.GetPlanet(mission.targetCount);
					strategyProgress.text = planet.loyalty + " / " + mission.targetCount2;

					if (planet.faction != Controller.playFaction)
					{
						isWarningRed = true;
					}
					break;
				}
				case 21:
				{
					string targetPlanet = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetPlanet(mission.targetCount).name);

					strategyMissionDetail.text = LanguageCollect.Instance.GetMenuName(1924 + mission.target, targetPlanet, mission.targetCount2.ToString());

					var planet = Informations.Instance.GetPlanet(mission.targetCount);
					strategyProgress.text = planet.defence + " / " + mission.targetCount2;

					if (planet.faction != Controller.playFaction)
					{
						isWarningRed = true;
					}
					break;
				}
				case 22:
				{
					string targetPlanet = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetPlanet(mission.targetCount).name);

					strategyMissionDetail.text = LanguageCollect.Instance.GetMenuName(1924 + mission.target, targetPlanet, mission.targetCount2.ToString());

					var planet = Informations.Instance.GetPlanet(mission.targetCount);
					// Unlike 18 to 21, which read a stored planet field, target 22 counts forts on
					// the single target planet.
					strategyProgress.text = planet.FortCount() + " / " + mission.targetCount2;

					if (planet.faction != Controller.playFaction)
					{
						isWarningRed = true;
					}
					break;
				}
			}

			// The colour priority matches the compact menu: success, then the red planet warning,
			// then the neutral in-progress colour.
			if (mission.CheckSuccess())
			{
				strategyProgress.color = new Color32(34, 90, 17, 255);
			}
			else if (isWarningRed)
			{
				strategyProgress.color = new Color32(210, 17, 17, 255);
			}
			else
			{
				strategyProgress.color = new Color32(17, 17, 17, 255);
			}


			// 成功、失败条件描述

			switch (mission.successType)
			{
				// For success types 0 to 2, a positive count selects a gain text and zero or less
				// selects the loss text with the sign flipped. For example, successCount -20 shows
				// "20".
				case 0:
				{
					if (mission.successCount > 0)
					{
						strategySuccessText.text = LanguageCollect.Instance.GetMenuName(2183, mission.successCount.ToString());
					}
					else
					{
						strategySuccessText.text = LanguageCollect.Instance.GetMenuName(2184, (-mission.successCount).ToString());
					}
					break;
				}
				case 1:
				{
					if (mission.successCount > 0)
					{
						strategySuccessText.text = LanguageCollect.Instance.GetMenuName(2185, mission.successCount.ToString());
					}
					else
					{
						strategySuccessText.text = LanguageCollect.Instance.GetMenuName(2186, (-mission.successCount).ToString());
					}
					break;
				}
				case 2:
				{
					if (mission.successCount > 0)
					{
						strategySuccessText.text = LanguageCollect.Instance.GetMenuName(2187, mission.successCount.ToString());
					}
					else
					{
						strategySuccessText.text = LanguageCollect.Instance.GetMenuName(2188, (-mission.successCount).ToString());
					}
					break;
				}
				case 3:
				case 4:
				case 5:
				{
					// Types 3 to 5 map to ids 2189 to 2191 via 2186 + successType, and here
					// successCount is read as a faction id whose name fills the text.
					strategySuccessText.text = LanguageCollect.Instance.GetMenuName(2186 + mission.successType, LanguageCollect.Instance.GetMenuName(Informations.Instance.GetFaction(mission.successCount).name));
					break;
				}
				case 6:
				{
					strategySuccessText.text = LanguageCollect.Instance.GetMenuName(2193);
					break;
				}
				// Type -1 selects its own fixed text. Any type not listed leaves the previous text
				// unchanged.
				case -1:
				{
					strategySuccessText.text = LanguageCollect.Instance.GetMenuName(1842);
					break;
				}
			}


			// The failure text uses the same mapping as the success switch, reading failType and
			// failCount instead.
			switch (mission.failType)
			{
				case 0:
				{
					if (mission.failCount > 0)
					{
						strategyFailText.text = LanguageCollect.Instance.GetMenuName(2183, mission.failCount.ToString());
					}
					else
					{
						strategyFailText.text = LanguageCollect.Instance.GetMenuName(2184, (-mission.failCount).ToString());
					}
					break;
				}
				case 1:
				{
					if (mission.failCount > 0)
					{
						strategyFailText.text = LanguageCollect.Instance.GetMenuName(2185, mission.failCount.ToString());
					}
					else
					{
						strategyFailText.text = LanguageCollect.Instance.GetMenuName(2186, (-mission.failCount).ToString());
					}
					break;
				}
				case 2:
				{
					if (mission.failCount > 0)
					{
						strategyFailText.text = LanguageCollect.Instance.GetMenuName(2187, mission.failCount.ToString());
					}
					else
					{
						strategyFailText.text = LanguageCollect.Instance.GetMenuName(2188, (-mission.failCount).ToString());
					}
					break;
				}
				case 3:
				case 4:
				case 5:
				{
					// As for success, failTypes 3 to 5 give ids 2189 to 2191, with failCount read
					// as a faction id.
					strategyFailText.text = LanguageCollect.Instance.GetMenuName(2186 + mission.failType, LanguageCollect.Instance.GetMenuName(Informations.Instance.GetFaction(mission.failCount).name));
					break;
				}
				case 6:
				{
					strategyFailText.text = LanguageCollect.Instance.GetMenuName(2193);
					break;
				}
				case -1:
				{
					strategyFailText.text = LanguageCollect.Instance.GetMenuName(1842);
					break;
				}
			}



		}
	}



	// 公共组件

	private string GetMissionTime(int missionMonth)
	{
		// Converts a mission month counted from 1 into a calendar year and month. For example,
		// missionMonth 25 gives beginYear + 2, month 1.
		int year = missionMonth / 12 + Informations.beginYear;
		int month = missionMonth % 12;
		// Multiples of 12 fall back to December of the previous year. For example, missionMonth 24
		// gives beginYear + 1, month 12, and missionMonth 0 gives beginYear - 1, month 12.
		if (missionMonth % 12 == 0)
		{
			year--;
			month = 12;
		}

		// The year and month are formatted into one localised string, then wrapped in the deadline
		// label text.
		string yearMonth = LanguageCollect.Instance.GetMenuName(1927, year.ToString(), month.ToString());
		return LanguageCollect.Instance.GetMenuName(1938, yearMonth);
	}

}
