/*
 * Fills the player faction's top bar: the policy under study, flag and name, prestige, gold and
 * supply with hover breakdowns, the in-game time, a minimap and the help toggle. Show sets the
 * hover help texts and then calls each part in turn. Each Show method can also be called alone to
 * refresh one part. Values are read from Informations for Controller.playFaction, and siege checks
 * go through sCtrl. SetMinmapBox and HelpCheck run separately, keeping the minimap frame and
 * Controller.needHelp in step with the camera and the help scrollbar.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class StrategyUpController : MonoBehaviour
{
	public GameObject policyScreen;
	public Text policyText;
	public Text policyTime;
	public RectTransform factionFlagBack;
	public Text factionName;
	public Text prestigeCount;
	public Text goldCount;
	public Text supplyCount;
	public Text histroyTime;
	public Button policyButton;
	public Button diplomacyButton;
	public Button manageButton;
	public Button systemButton;
	public Button personnelButton;
	public RectTransform systemListBack;
	public Button saveButton;
	public Button loadButton;
	public Button exitButton;
	public RectTransform minmapBack;
	public RectTransform minmapBox;
	public GameObject box3;
	public GameObject box4;
	public GameObject box5;
	public Scrollbar helpBar;
	public Image prestigeIcon;
	public Image goldIcon;
	public Image supplyIcon;
	
	/// <summary>
	/// Used only by ShowResource to test for sieges; CheckSeige returning -1 counts as not
	/// besieged.
	/// </summary>
	public StrategyController sCtrl;
	
	public void Show()
	{
		SetTipData();
		ShowPolicy();
		ShowFacion();
		ShowResource();
		ShowHistroyTime();
		ShowMinmap();
		
		HelpShow();
	}
	
	void SetTipData()
	{
		policyButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4405));
		diplomacyButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4406));
		manageButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4407));
		personnelButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4408));
		systemButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4409));
		
		prestigeIcon.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4393));
		goldIcon.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4394));
		supplyIcon.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4396));
		
	}
	
	public void ShowPolicy()
	{
		bool isStudy = false;
		Faction faction = Informations.Instance.GetFaction(Controller.playFaction);
		// Scans 30 fixed slots, and slot i maps to policy order i + 1. A slot with learningTime
		// above 0 is shown. If several qualify, the last one scanned stays on screen.
		for(int i = 0; i < 30; i ++)
		{
			if(faction.policyStatus[i].learningTime > 0)
			{
				isStudy = true;
				
				int policyOrder = i + 1;
				Policy policy = Informations.Instance.GetPolicy(faction.policyId, policyOrder);
				
				policyText.color = new Color32(17, 17, 17, 255);
				policyText.text = LanguageCollect.Instance.GetMenuName(policy.name);
				policyScreen.SetActive(true);
				
				int studyTime = faction.policyStatus[i].learningTime;
				// A remaining time of exactly 1 uses text id 1930, and any other value uses id
				// 1931; both are filled in with the number.
				if(studyTime == 1)
				{
					policyTime.text = LanguageCollect.Instance.GetMenuName(1930, studyTime.ToString());
				}
				else
				{
					policyTime.text = LanguageCollect.Instance.GetMenuName(1931, studyTime.ToString());
				}
			}
		}
		// With nothing under study, the label gets the placeholder text in a light colour and the
		// policy screen is hidden.
		if(!isStudy)
		{
			policyText.text = LanguageCollect.Instance.GetMenuName(1932);
			policyText.color = new Color32(240, 240, 240, 255);
			policyScreen.SetActive(false);
		}
	}
	
	public void ShowFacion()
	{
		Faction faction = Informations.Instance.GetFaction(Controller.playFaction);
		
		// Removes the old flag first so repeated calls do not stack flags. For example, colorStyle
		// 3 then loads the prefab whose path ends in flag3.
		for(int i = factionFlagBack.childCount - 1; i >= 0; i --)
		{
			Destroy(factionFlagBack.GetChild(i).gameObject);
		}
		
		GameObject prefab = Instantiate(Resources.Load("Prefabs/UI/Strategy/Flag/flag" + faction.colorStyle)) as GameObject;
		prefab.transform.SetParent(factionFlagBack, false);
		
		factionName.text = LanguageCollect.Instance.GetMenuName(faction.name);
	}
	
	public void ShowResource()
	{
		Faction faction = Informations.Instance.GetFaction(Controller.playFaction);
		
		prestigeCount.text = faction.prestige.ToString();
		goldCount.text = faction.gold.ToString();
		supplyCount.text = faction.supply.ToString();
		
		Dictionary<string, string> textPresitge = new Dictionary<string, string>();
		Dictionary<string, string> textGold = new Dictionary<string, string>();
		Dictionary<string, string> textSupply = new Dictionary<string, string>();
		
		// Total prestige gain counts 1 for faction 5 once policy slot 19 has learned equal to 2.
		// It adds 1 per fleet whose commander has talent 1 or 61, and 1 per owned planet with
		// feature 13.
		int prestigeAdd = 0;
		
		if(Controller.playFaction == 5 && faction.policyStatus[19].learned == 2)
		{
			prestigeAdd ++;
		}
		foreach(Fleet fleet in faction.fleets)
		{
			Commander com = Informations.Instance.GetCommander(fleet.commander);
			if(com.talent == 1)
			{
				prestigeAdd ++;
			}
			else if(com.talent == 61)
			{
				prestigeAdd ++;
			}
		}
		foreach(int planetId in faction.planets)
		{
			Planet planet = Informations.Instance.GetPlanet(planetId);
			if(planet.feature == 13)
			{
				prestigeAdd ++;
			}
		}
		
		textPresitge.Add(LanguageCollect.Instance.GetMenuName(4410), "+ " + prestigeAdd);
		if(Controller.playFaction == 5 && faction.policyStatus[19].learned == 2)
		{
			// Dictionary keys must be unique: a second fleet whose commander has the same talent,
			// or a second planet with feature 13, adds its 1 to the existing line.
			textPresitge.Add(LanguageCollect.Instance.GetMenuName(713), "+ 1");
		}
		// Writing through the indexer creates the line on the first match and overwrites it later
		// with the running count. Two talent-1 commanders therefore end as + 2.
		int talent1Add = 0;
		int talent61Add = 0;
		foreach(Fleet fleet in faction.fleets)
		{
			Commander com = Informations.Instance.GetCommander(fleet.commander);
			if(com.talent == 1)
			{
				talent1Add ++;
				textPresitge[LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommanderTalent(1).name)] = "+ " + talent1Add;
			}
			else if(com.talent == 61)
			{
				talent61Add ++;
				textPresitge[LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommanderTalent(61).name)] = "+ " + talent61Add;
			}
		}
		int featureAdd = 0;
		foreach(int planetId in faction.planets)
		{
			Planet planet = Informations.Instance.GetPlanet(planetId);
			if(planet.feature == 13)
			{
				featureAdd ++;
				textPresitge[LanguageCollect.Instance.GetMenuName(2776)] = "+ " + featureAdd;
			}
		}
		
		// Gold kept per unbesieged planet shrinks as the faction grows. With 10 planets the factor
		// is 1 - (0.05 + 0.05) = 0.9, so a tax of 55 gives (int)49.5 = 49 gained and 6 lost.
		var factionNumChange = 1 - (faction.planets.Count * 0.005 + 0.05);
		int goldGot = Informations.baseResouce;
		int goldTax = 0;
		int goldSeige = 0;
		int goldLost = 0;
		foreach(int planetId in faction.planets)
		{
			Planet planet = Informations.Instance.GetPlanet(planetId);
			int getSum = planet.GetGoldTaxCount();
			goldTax += getSum;
			// A besieged planet adds nothing to goldGot. Its whole tax goes to the siege line,
			// while goldTax still counts it.
			if(sCtrl.CheckSeige(planet) == -1)
			{
				int getAdd = (int)(getSum * factionNumChange);
				int getLost = getSum - getAdd;
				
				goldGot += getAdd;
				goldLost += getLost;
			}
			else
			{
				goldSeige += getSum;
			}
		}
		
		
		textGold.Add(LanguageCollect.Instance.GetMenuName(4411), "+ " + goldGot);
		textGold.Add(LanguageCollect.Instance.GetMenuName(4413), "+ " + Informations.baseResouce);
		textGold.Add(LanguageCollect.Instance.GetMenuName(4414), "+ " + goldTax);
		// The siege and loss lines appear only when non-zero, after the total, base and tax lines.
		if(goldSeige > 0)
		{
			textGold.Add(LanguageCollect.Instance.GetMenuName(4415), "- " + goldSeige);
		}
		if(goldLost > 0)
		{
			textGold.Add(LanguageCollect.Instance.GetMenuName(4598), "- " + goldLost);
		}
		
		// Supply has no size factor: unbesieged planets add their full supply tax, and upkeep is
		// subtracted afterwards.
		int supplyGot = Informations.baseResouce;
		int supplyTax = 0;
		int supplySeige = 0;
		foreach(int planetId in faction.planets)
		{
			Planet planet = Informations.Instance.GetPlanet(planetId);
			int getSum = planet.GetSupplyTaxCount();
			supplyTax += getSum;
			if(sCtrl.CheckSeige(planet) == -1)
			{
				supplyGot += getSum;
			}
			else
			{
				supplySeige += getSum;
			}
		}
		int costSum = faction.TotalUpkeep();
		supplyGot -= costSum;
		// A negative net is shown as "- " plus its magnitude, so -30 becomes - 30.
		if(supplyGot >= 0)
		{
			textSupply.Add(LanguageCollect.Instance.GetMenuName(4412), "+ " + supplyGot);
		}
		else
		{
			textSupply.Add(LanguageCollect.Instance.GetMenuName(4412), "- " + (-supplyGot));
		}
		
		textSupply.Add(LanguageCollect.Instance.GetMenuName(4413), "+ " + Informations.baseResouce);
		textSupply.Add(LanguageCollect.Instance.GetMenuName(4414), "+ " + supplyTax);
		if(supplySeige > 0)
		{
			textSupply.Add(LanguageCollect.Instance.GetMenuName(4415), "- " + supplySeige);
		}
		textSupply.Add(LanguageCollect.Instance.GetMenuName(1888), "- " + costSum);
		
		
		prestigeCount.GetComponent<HoverTipController>().SetData(TipType.TextList, textPresitge);
		goldCount.GetComponent<HoverTipController>().SetData(TipType.TextList, textGold);
		supplyCount.GetComponent<HoverTipController>().SetData(TipType.TextList, textSupply);
	}
	
	public void ShowHistroyTime()
	{
		histroyTime.text = LanguageCollect.Instance.ShowTime();
	}
	
	public void ShowMinmap()
	{
		for(int i = minmapBack.childCount - 1; i >= 0; i --)
		{
			Destroy(minmapBack.GetChild(i).gameObject);
		}
		
		// Icons are stored at planet id minus one, so the second pass can reach them by slot.
		PlanetIcon[] iconList = new PlanetIcon[70];
		for(int planetIndex = 1; planetIndex <= Informations.planetNum; planetIndex ++)
		{
			Planet planet = Informations.Instance.GetPlanet(planetIndex);
			
			GameObject prefab = Instantiate(Resources.Load("Prefabs/UI/MiniMap/smallPlanetIcon")) as GameObject;
			prefab.transform.SetParent(minmapBack, false);
			prefab.GetComponent<RectTransform>().anchoredPosition = GetMinMapPoint(planet.point);
			PlanetIcon planetIconCtrl = prefab.GetComponent<PlanetIcon>();
			planetIconCtrl.id = planetIndex;
			
			// The prefab's own colour children are cleared and replaced by the sprite for the
			// owning faction's colorStyle.
			for(int i = planetIconCtrl.spriteBack.childCount - 1; i >= 0; i --)
			{
				Destroy(planetIconCtrl.spriteBack.GetChild(i).gameObject);
			}
			int colorStyle = Informations.Instance.GetFaction(planet.faction).colorStyle;
			GameObject spritePrefab = Instantiate(Resources.Load("Prefabs/UI/MiniMap/SmallPlanetColor/smallPlanetColor" + colorStyle)) as GameObject;
			spritePrefab.transform.SetParent(planetIconCtrl.spriteBack, false);
			
			int iconNum = planetIndex - 1;
			iconList[iconNum] = planetIconCtrl;
		}
		
		List<int> myPlanets = Informations.Instance.GetFaction(Controller.playFaction).planets;
		// Slot i holds planet i + 1. Its selected marker is on exactly when the player owns that
		// planet.
		for(int i = 0; i < 70; i ++)
		{
			int num = i + 1;
			if(myPlanets.Contains(num))
			{
				iconList[i].selected.SetActive(true);
				continue;
			}
			iconList[i].selected.SetActive(false);
		}

	}
	
	public Vector2 GetMinMapPoint(Point point)
	{
		// Scales map coordinates by 1.66 and shifts them, truncating toward zero. Point (100, 50)
		// gives (86, 38), and x = 10 gives (int)-63.4 = -63.
		int x = (int)(point.x * 1.66f - 80);
		int y = (int)(point.y * 1.66f - 45);
		
		return new Vector2(x, y);
	}
	
	public void SetMinmapBox()
	{
		// Orthographic sizes 3 and 4 each pick their own frame; any other size shows box5.
		if(Camera.main.orthographicSize == 3)
		{
			box3.SetActive(true);
			box4.SetActive(false);
			box5.SetActive(false);
		}
		else if(Camera.main.orthographicSize == 4)
		{
			box3.SetActive(false);
			box4.SetActive(true);
			box5.SetActive(false);
		}
		else
		{
			box3.SetActive(false);
			box4.SetActive(false);
			box5.SetActive(true);
		}
		// The frame follows the camera at three times its world position, so a camera at (2, -1)
		// puts it at (6, -3).
		minmapBox.anchoredPosition = new Vector2(Camera.main.transform.position.x * 3, Camera.main.transform.position.y * 3);
	}
	
	public void HelpShow()
	{
		if(Controller.needHelp)
		{
			helpBar.value = 1;
		}
		else
		{
			helpBar.value = 0;
		}
	}
	
	public void HelpCheck()
	{
		// Only a value of exactly 1 turns help on; any lower scrollbar position turns it off.
		if(helpBar.value == 1)
		{
			Controller.needHelp = true;
		}
		else
		{
			Controller.needHelp = false;
		}
	}

}
