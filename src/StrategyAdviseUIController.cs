/*
 * Fills up to two mission panels side by side and moves them in and out. Show takes two missions.
 * For each one that is not null, it resets that panel to its side position, rebuilds its flag,
 * turns the mission's numeric codes into localized text through LanguageCollect lookups, and sends
 * the panel to the center. A null mission leaves its panel hidden. UIOut reverses this for
 * whichever panels are active, then turns off the mask that Show turned on. Both methods are
 * coroutines that wait 0.2 seconds, so a caller that yields on them resumes only after the panels
 * have moved. Whether a panel is active is the only state passed from Show to UIOut.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The two panels share one layout: each set of Text fields receives one mission. Show dereferences
/// every panel reference without checks, including leftUI and rightUI on the null-mission path, so
/// all of them must be assigned.
/// </summary>
public class StrategyAdviseUIController : MonoBehaviour {

	public RectTransform leftUI;
	public RectTransform leftFlag;
	public Text leftMissionName, leftProgress, leftTimeLimit, leftDetail, leftSuccessResult, leftFailResult;
	public Button leftButton;

	public RectTransform rightUI;
	public RectTransform rightFlag;
	public Text rightMissionName, rightProgress, rightTimeLimit, rightDetail, rightSuccessResult, rightFailResult;
	public Button rightButton;
	/// <summary>
	/// The mask changes in only two places. Show turns it on when at least one panel opens, and
	/// UIOut turns it off after it has closed at least one panel.
	/// </summary>
	public GameObject mask;

	/// <summary>
	/// Panels rest at the side positions, 480 anchored units left or right of the center. Show
	/// sends them to the center, and UIOut sends them back to the side.
	/// </summary>
	private Vector3 menuTransformCenter = new Vector3(0,0,0);
	private Vector3 menuTransformLeft = new Vector3(-480,0,0);
	private Vector3 menuTransformRight = new Vector3(480,0,0);

	/// <summary>
	/// The left and right halves run the same steps on their own fields, one after the other. The
	/// shared mask and wait are handled once at the end, only if at least one mission was given.
	/// </summary>
	public IEnumerator Show (Mission left, Mission right)
	{
		// A null mission parks its panel and deactivates it. UIOut then sees activeSelf as false
		// and does not touch that panel.
		if (left == null) {
			leftUI.anchoredPosition = menuTransformLeft;
			leftUI.gameObject.SetActive (false);
		} else {
			// The panel is reset to the side even if it is already showing, so each call starts
			// the move from the same place instead of from where the last call left it.
			leftUI.anchoredPosition = menuTransformLeft;
			leftUI.gameObject.SetActive (true);
			// This removes handlers left by earlier uses of the panel. Show adds none back.
			leftButton.onClick.RemoveAllListeners ();
			//隐藏军旗
			for (int i = leftFlag.childCount - 1; i >= 0; i--) {
				Destroy (leftFlag.GetChild (i).gameObject);
			}

			// The loop above queues every old flag for Destroy, which Unity carries out at the end
			// of the frame. Walking down from childCount therefore sees a stable count. The new
			// flag always uses the playing faction's colorStyle, so both panels show the same flag
			// whatever the mission.
			Faction player = Informations.Instance.GetFaction (Controller.playFaction);
			// The prefab path is built from the colour style. For example, colorStyle 3 loads
			// "Prefabs/UI/Strategy/FlagRound/flagRound3".
			GameObject flagObj = Instantiate (Resources.Load ("Prefabs/UI/Strategy/FlagRound/flagRound" + player.colorStyle)) as GameObject;
			// Passing false keeps the prefab's local layout under the flag container instead of
			// keeping its world position.
			flagObj.transform.SetParent (leftFlag, false);
			flagObj.gameObject.AddComponent<HoverTipController> ().SetData (TipType.Faction, 1, Controller.playFaction);

			// missionName is a key into the localization table, not display text.
			leftMissionName.text = LanguageCollect.Instance.GetMenuName (left.missionName);

			// monthLimit is a month index, and GetMissionTime turns it into a localized date.
			leftTimeLimit.text = GetMissionTime (left.monthLimit);

			//进度
			leftProgress.text = LanguageCollect.Instance.GetMenuName (2159);
			// target picks the template. targetCount is either an id or a plain number, depending
			// on the case: a faction id in cases 1 and 3, a planet id in cases 4 and 18–22, a unit
			// type id in case 11, and a policy index in case 17. Any target outside 0–22 assigns
			// nothing, so the detail text keeps whatever an earlier call set.
			switch (left.target) {
			case 0:
				leftDetail.text = LanguageCollect.Instance.GetMenuName (1604);
				break;
			case 1:
				string factionName = LanguageCollect.Instance.GetMenuName (Informations.Instance.GetFaction (left.targetCount).name);
				leftDetail.text = LanguageCollect.Instance.GetMenuName (1605, factionName);
				break;
			case 2:
				// Key 1607 is used for counts above 1, and key 1606 for 1 or less, including zero.
				if(left.targetCount > 1)
					leftDetail.text = LanguageCollect.Instance.GetMenuName (1607, left.targetCount.ToString ());
				else
					leftDetail.text = LanguageCollect.Instance.GetMenuName (1606, left.targetCount.ToString ());
				break;
			case 3:
				string targetFactionName = LanguageCollect.Instance.GetMenuName (Informations.Instance.GetFaction (left.targetCount).name);
				// Here targetCount names the faction, and targetCount2 is the number that chooses
				// between key 1609 (above 1) and key 1608.
				if(left.targetCount2 > 1)
					leftDetail.text = LanguageCollect.Instance.GetMenuName (1609, left.targetCount2.ToString (), targetFactionName);
				else
					leftDetail.text = LanguageCollect.Instance.GetMenuName (1608, left.targetCount2.ToString (), targetFactionName);
				break;
			case 4:
				string planetName = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetPlanet(left.targetCount).name);
				leftDetail.text = LanguageCollect.Instance.GetMenuName (1610, planetName);
				break;
			case 5:
				leftDetail.text = LanguageCollect.Instance.GetMenuName (1611, left.targetCount.ToString ());
				break;
			case 6:
				// Cases 6–10 and 12–16 derive the key from target. For example, target 7 gives
				// 1613 and target 13 gives 1619. Targets 11 and 17 fall between these ranges and
				// use keys 1617 and 1623 directly, with different arguments.
				leftDetail.text = LanguageCollect.Instance.GetMenuName (1606 + left.target, left.targetCount.ToString ());
				break;
			case 7:
				leftDetail.text = LanguageCollect.Instance.GetMenuName (1606 + left.target, left.targetCount.ToString ());
				break;
			case 8:
				leftDetail.text = LanguageCollect.Instance.GetMenuName (1606 + left.target, left.targetCount.ToString ());
				break;
			case 9:
				leftDetail.text = LanguageCollect.Instance.GetMenuName (1606 + left.target, left.targetCount.ToString ());
				break;
			case 10:
				leftDetail.text = LanguageCollect.Instance.GetMenuName (1606 + left.target, left.targetCount.ToString ());
				break;
			case 11:
				// targetCount is the unit type id and targetCount2 is the number. The template
				// gets the number first and the unit name second.
				string ununitName = LanguageCollect.Instance.GetMenuName (Informations.Instance.GetUnitTypeData (left.targetCount).name);
				leftDetail.text = LanguageCollect.Instance.GetMenuName (1617, left.targetCount2.ToString (), ununitName);
				break;
			case 12:
				leftDetail.text = LanguageCollect.Instance.GetMenuName (1606 + left.target, left.targetCount.ToString ());
				break;
			case 13:
				leftDetail.text = LanguageCollect.Instance.GetMenuName (1606 + left.target, left.targetCount.ToString ());
				break;
			case 14:
				leftDetail.text = LanguageCollect.Instance.GetMenuName (1606 + left.target, left.targetCount.ToString ());
				break;
			case 15:
				leftDetail.text = LanguageCollect.Instance.GetMenuName (1606 + left.target, left.targetCount.ToString ());
				break;
			case 16:
				leftDetail.text = LanguageCollect.Instance.GetMenuName (1606 + left.target, left.targetCount.ToString ());
				break;
			case 17:
				// The policy is looked up with the player's policyId together with targetCount.
				string policyName = LanguageCollect.Instance.GetMenuName (Informations.Instance.GetPolicy (player.policyId, left.targetCount).name);
				leftDetail.text = LanguageCollect.Instance.GetMenuName (1623, policyName);
				break;
			case 18:
				string planetName18 = LanguageCollect.Instance.GetMenuName (Informations.Instance.GetPlanet (left.targetCount).name);
				// Cases 18–22 use key 1924 + target, so target 20 gives 1944. The planet name is
				// passed first, then targetCount2.
				leftDetail.text = LanguageCollect.Instance.GetMenuName (1924 + left.target, planetName18, left.targetCount2.ToString ());
				break;
			case 19:
				string planetName19 = LanguageCollect.Instance.GetMenuName (Informations.Instance.GetPlanet (left.targetCount).name);
				leftDetail.text = LanguageCollect.Instance.GetMenuName (1924 + left.target, planetName19, left.targetCount2.ToString ());
				break;
			case 20:
				string planetName20 = LanguageCollect.Instance.GetMenuName (Informations.Instance.GetPlanet (left.targetCount).name);
				leftDetail.text = LanguageCollect.Instance.GetMenuName (1924 + left.target, planetName20, left.targetCount2.ToString ());
				break;
			case 21:
				string planetName21 = LanguageCollect.Instance.GetMenuName (Informations.Instance.GetPlanet (left.targetCount).name);
				leftDetail.text = LanguageCollect.Instance.GetMenuName (1924 + left.target, planetName21, left.targetCount2.ToString ());
				break;
			case 22:
				string planetName22 = LanguageCollect.Instance.GetMenuName (Informations.Instance.GetPlanet (left.targetCount).name);
				leftDetail.text = LanguageCollect.Instance.GetMenuName (1924 + left.target, planetName22, left.targetCount2.ToString ());
				break;
			}
				
			//成功条件
			switch (left.successType) {
			// Types 0–2 each have a key pair chosen by sign. A positive count uses the first key.
			// Zero or a negative count uses the second key with the count negated, so -300 shows
			// "300" under 2184, and 0 shows "0".
			case 0:
				if (left.successCount > 0)
					leftSuccessResult.text = LanguageCollect.Instance.GetMenuName (2183, left.successCount.ToString ());
					else
						leftSuccessResult.text = LanguageCollect.Instance.GetMenuName (2184, (-left.successCount).ToString ());
					break;
				case 1:
					if (left.successCount > 0)
						leftSuccessResult.text = LanguageCollect.Instance.GetMenuName (2185, left.successCount.ToString ());
					else
						leftSuccessResult.text = LanguageCollect.Instance.GetMenuName (2186, (-left.successCount).ToString ());
						break;
					case 2:
						if (left.successCount > 0)
							leftSuccessResult.text = LanguageCollect.Instance.GetMenuName (2187, left.successCount.ToString ());
						else
							leftSuccessResult.text = LanguageCollect.Instance.GetMenuName (2188, (-left.successCount).ToString ());
							break;
					case 3:
					case 4:
					case 5:
						// Types 3–5 map to 2186 + type, giving 2189, 2190 and 2191. successCount
						// is read as a faction id, and that faction's localized name becomes the
						// argument.
						leftSuccessResult.text = LanguageCollect.Instance.GetMenuName (2186 + left.successType, LanguageCollect.Instance.GetMenuName (Informations.Instance.GetFaction (left.successCount).name));
						break;
					case 6:
						leftSuccessResult.text = LanguageCollect.Instance.GetMenuName (2193);
						break;
					// Types 6 and -1 take no argument. Any other successType assigns nothing and
					// leaves the previous text.
					case -1:
						leftSuccessResult.text = LanguageCollect.Instance.GetMenuName (1842);
						break;
					}

			//失败条件
					switch (left.failType) {
					// The fail text uses the same key table and sign rule as the success text,
					// driven by failType and failCount.
					case 0:
						if (left.failCount > 0)
							leftFailResult.text = LanguageCollect.Instance.GetMenuName (2183, left.failCount.ToString ());
						else
							leftFailResult.text = LanguageCollect.Instance.GetMenuName (2184, (-left.failCount).ToString ());
						break;
					case 1:
						if (left.failCount > 0)
							leftFailResult.text = LanguageCollect.Instance.GetMenuName (2185, left.failCount.ToString ());
						else
							leftFailResult.text = LanguageCollect.Instance.GetMenuName (2186, (-left.failCount).ToString ());
							break;
						case 2:
							if (left.failCount > 0)
								leftFailResult.text = LanguageCollect.Instance.GetMenuName (2187, left.failCount.ToString ());
							else
								leftFailResult.text = LanguageCollect.Instance.GetMenuName (2188, (-left.failCount).ToString ());
								break;
						case 3:
						case 4:
						case 5:
							leftFailResult.text = LanguageCollect.Instance.GetMenuName (2186 + left.failType, LanguageCollect.Instance.GetMenuName (Informations.Instance.GetFaction (left.failCount).name));
							break;
						case 6:
							leftFailResult.text = LanguageCollect.Instance.GetMenuName (2193);
							break;
						case -1:
							leftFailResult.text = LanguageCollect.Instance.GetMenuName (1842);
							break;
						}

						// The panel is sent to the center over 0.2, the same time Show waits at
						// its end.
						leftUI.AnchorTo (menuTransformCenter, 0.2f);
					}

					// The right panel repeats the left steps on its own fields, parking at the
					// right position instead of the left.
					if (right == null) {
						rightUI.anchoredPosition = menuTransformRight;
						rightUI.gameObject.SetActive (false);
					} else {
						rightUI.anchoredPosition = menuTransformRight;
						rightUI.gameObject.SetActive (true);
						rightButton.onClick.RemoveAllListeners ();
						//隐藏军旗
						for (int i = rightFlag.childCount - 1; i >= 0; i--) {
							Destroy (rightFlag.GetChild (i).gameObject);
						}
						// The player faction is fetched again for this scope, so the right flag
						// matches the left one.
						Faction player = Informations.Instance.GetFaction (Controller.playFaction);
						GameObject flagObj = Instantiate (Resources.Load ("Prefabs/UI/Strategy/FlagRound/flagRound" + player.colorStyle)) as GameObject;
						flagObj.transform.SetParent (rightFlag, false);
						flagObj.gameObject.AddComponent<HoverTipController> ().SetData (TipType.Faction, 1, Controller.playFaction);

						rightMissionName.text = LanguageCollect.Instance.GetMenuName (right.missionName);

						rightTimeLimit.text = GetMissionTime (right.monthLimit);

						//进度
						rightProgress.text = LanguageCollect.Instance.GetMenuName (2159);
						// This uses the same target-to-key mapping as the left panel, including
						// the unchanged text for unlisted targets.
						switch (right.target) {
						case 0:
							rightDetail.text = LanguageCollect.Instance.GetMenuName (1604);
							break;
						case 1:
							string factionName = LanguageCollect.Instance.GetMenuName (Informations.Instance.GetFaction (right.targetCount).name);
							rightDetail.text = LanguageCollect.Instance.GetMenuName (1605, factionName);
							break;
						case 2:
							if(right.targetCount > 1)
								rightDetail.text = LanguageCollect.Instance.GetMenuName (1607, right.targetCount.ToString ());
							else
								rightDetail.text = LanguageCollect.Instance.GetMenuName (1606, right.targetCount.ToString ());
							break;
						case 3:
							string targetFactionName = LanguageCollect.Instance.GetMenuName (Informations.Instance.GetFaction (right.targetCount).name);
							if(right.targetCount2 > 1)
								rightDetail.text = LanguageCollect.Instance.GetMenuName (1609, right.targetCount2.ToString (), targetFactionName);
							else
								rightDetail.text = LanguageCollect.Instance.GetMenuName (1608, right.targetCount2.ToString (), targetFactionName);
							break;
						case 4:
							string planetName = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetPlanet(right.targetCount).name);
							rightDetail.text = LanguageCollect.Instance.GetMenuName (1610, planetName);
							break;
						case 5:
							rightDetail.text = LanguageCollect.Instance.GetMenuName (1611, right.targetCount.ToString ());
							break;
						case 6:
							rightDetail.text = LanguageCollect.Instance.GetMenuName (1606 + right.target, right.targetCount.ToString ());
							break;
						case 7:
							rightDetail.text = LanguageCollect.Instance.GetMenuName (1606 + right.target, right.targetCount.ToString ());
							break;
						case 8:
							rightDetail.text = LanguageCollect.Instance.GetMenuName (1606 + right.target, right.targetCount.ToString ());
							break;
						case 9:
							rightDetail.text = LanguageCollect.Instance.GetMenuName (1606 + right.target, right.targetCount.ToString ());
							break;
						case 10:
							rightDetail.text = LanguageCollect.Instance.GetMenuName (1606 + right.target, right.targetCount.ToString ());
							break;
						case 11:
							string unitName = LanguageCollect.Instance.GetMenuName (Informations.Instance.GetUnitTypeData (right.targetCount).name);
							rightDetail.text = LanguageCollect.Instance.GetMenuName (1617, right.targetCount2.ToString (), unitName);
							break;
						case 12:
							rightDetail.text = LanguageCollect.Instance.GetMenuName (1606 + right.target, right.targetCount.ToString ());
							break;
						case 13:
							rightDetail.text = LanguageCollect.Instance.GetMenuName (1606 + right.target, right.targetCount.ToString ());
							break;
						case 14:
							rightDetail.text = LanguageCollect.Instance.GetMenuName (1606 + right.target, right.targetCount.ToString ());
							break;
						case 15:
							rightDetail.text = LanguageCollect.Instance.GetMenuName (1606 + right.target, right.targetCount.ToString ());
							break;
						case 16:
							rightDetail.text = LanguageCollect.Instance.GetMenuName (1606 + right.target, right.targetCount.ToString ());
							break;
						case 17:
							string policyName = LanguageCollect.Instance.GetMenuName (Informations.Instance.GetPolicy (player.policyId, right.targetCount).name);
							rightDetail.text = LanguageCollect.Instance.GetMenuName (1623, policyName);
							break;
						case 18:
							string planetName18 = LanguageCollect.Instance.GetMenuName (Informations.Instance.GetPlanet (right.targetCount).name);
							rightDetail.text = LanguageCollect.Instance.GetMenuName (1924 + right.target, planetName18, right.targetCount2.ToString ());
							break;
						case 19:
							string planetName19 = LanguageCollect.Instance.GetMenuName (Informations.Instance.GetPlanet (right.targetCount).name);
							rightDetail.text = LanguageCollect.Instance.GetMenuName (1924 + right.target, planetName19, right.targetCount2.ToString ());
							break;
						case 20:
							string planetName20 = LanguageCollect.Instance.GetMenuName (Informations.Instance.GetPlanet (right.targetCount).name);
							rightDetail.text = LanguageCollect.Instance.GetMenuName (1924 + right.target, planetName20, right.targetCount2.ToString ());
							break;
						case 21:
							string planetName21 = LanguageCollect.Instance.GetMenuName (Informations.Instance.GetPlanet (right.targetCount).name);
							rightDetail.text = LanguageCollect.Instance.GetMenuName (1924 + right.target, planetName21, right.targetCount2.ToString ());
							break;
						case 22:
							string planetName22 = LanguageCollect.Instance.GetMenuName (Informations.Instance.GetPlanet (right.targetCount).name);
							rightDetail.text = LanguageCollect.Instance.GetMenuName (1924 + right.target, planetName22, right.targetCount2.ToString ());
							break;
						}
					
						//成功条件
						switch (right.successType) {
						// This uses the same success mapping and sign rule as the left panel.
						case 0:
							if (right.successCount > 0)
								rightSuccessResult.text = LanguageCollect.Instance.GetMenuName (2183, right.successCount.ToString ());
							else
								rightSuccessResult.text = LanguageCollect.Instance.GetMenuName (2184, (-right.successCount).ToString ());
							break;
						case 1:
							if (right.successCount > 0)
								rightSuccessResult.text = LanguageCollect.Instance.GetMenuName (2185, right.successCount.ToString ());
							else
								rightSuccessResult.text = LanguageCollect.Instance.GetMenuName (2186, (-right.successCount).ToString ());
							break;
						case 2:
							if (right.successCount > 0)
								rightSuccessResult.text = LanguageCollect.Instance.GetMenuName (2187, right.successCount.ToString ());
							else
								rightSuccessResult.text = LanguageCollect.Instance.GetMenuName (2188, (-right.successCount).ToString ());
							break;
						case 3:
						case 4:
						case 5:
							rightSuccessResult.text = LanguageCollect.Instance.GetMenuName (2186 + right.successType, LanguageCollect.Instance.GetMenuName (Informations.Instance.GetFaction (right.successCount).name));
							break;
						case 6:
							rightSuccessResult.text = LanguageCollect.Instance.GetMenuName (2193);
							break;
						case -1:
							rightSuccessResult.text = LanguageCollect.Instance.GetMenuName (1842);
							break;
						}
					
						//失败条件
						switch (right.failType) {
						// This uses the same fail mapping as the left panel.
						case 0:
							if (right.failCount > 0)
								rightFailResult.text = LanguageCollect.Instance.GetMenuName (2183, right.failCount.ToString ());
							else
								rightFailResult.text = LanguageCollect.Instance.GetMenuName (2184, (-right.failCount).ToString ());
							break;
						case 1:
							if (right.failCount > 0)
								rightFailResult.text = LanguageCollect.Instance.GetMenuName (2185, right.failCount.ToString ());
							else
								rightFailResult.text = LanguageCollect.Instance.GetMenuName (2186, (-right.failCount).ToString ());
							break;
						case 2:
							if (right.failCount > 0)
								rightFailResult.text = LanguageCollect.Instance.GetMenuName (2187, right.failCount.ToString ());
							else
								rightFailResult.text = LanguageCollect.Instance.GetMenuName (2188, (-right.failCount).ToString ());
							break;
						case 3:
						case 4:
						case 5:
							rightFailResult.text = LanguageCollect.Instance.GetMenuName (2186 + right.failType, LanguageCollect.Instance.GetMenuName (Informations.Instance.GetFaction (right.failCount).name));
							break;
						case 6:
							rightFailResult.text = LanguageCollect.Instance.GetMenuName (2193);
							break;
						case -1:
							rightFailResult.text = LanguageCollect.Instance.GetMenuName (1842);
							break;
						}

						// The right panel moves to the center over the same 0.2 as the left, so
						// both arrive together.
						rightUI.AnchorTo (menuTransformCenter, 0.2f);
					}

					// If both missions are null, the coroutine ends at once without touching the
					// mask.
					if (left != null || right != null) {
						mask.SetActive (true);

						// The wait equals the move time, so a caller yielding on Show continues
						// once the panels have arrived.
						yield return new WaitForSeconds (0.2f);
					}
				}

				/// <summary>
				/// UIOut works only from each panel's activeSelf, so it closes exactly what the
				/// last Show opened.
				/// </summary>
				public IEnumerator UIOut ()
				{
					// These record which panels were active before the move starts, so that only
					// those are deactivated after the wait.
					bool left = false;
					bool right = false;
					if (leftUI.gameObject.activeSelf) {
						left = true;
						leftUI.AnchorTo (menuTransformLeft, 0.2f);
					}

					if (rightUI.gameObject.activeSelf) {
						right = true;
						rightUI.AnchorTo (menuTransformRight, 0.2f);
					}

					// If neither panel is active, UIOut neither waits nor changes the mask.
					if (left || right) {
						yield return new WaitForSeconds (0.2f);
					
						// Deactivation waits until the move has had its 0.2 seconds; deactivating
						// earlier would hide the panel before it reaches the side.
						if (left) {
							leftUI.gameObject.SetActive (false);
						}
						if (right) {
							rightUI.gameObject.SetActive (false);
						}
					
						// The mask is hidden only after the panels are deactivated.
						mask.SetActive (false);
					}
				}

				/// <summary>
				/// Both panels use this to build the time-limit text from a mission's month index.
				/// </summary>
				private string GetMissionTime (int missionMonth)
				{
					// Month index to calendar date: index 14 gives year beginYear+1, month 2. An
					// exact multiple of 12 maps to December of the year before the division, e.g.
					// index 12 gives year beginYear, month 12, since month 0 is shown as 12
					// with the year lowered by one.
					int year = missionMonth / 12 + Informations.beginYear;
					int month = missionMonth % 12;
					if (month == 0) {
						month = 12;
						year--;
					}
					// The text is formatted in two stages. Key 1927 turns the year and month into
					// a date, and that result is the single argument of key 1938.
					string yearString = LanguageCollect.Instance.GetMenuName (1927, year.ToString (), month.ToString ());
					return LanguageCollect.Instance.GetMenuName (1938, yearString);
				}
			}
