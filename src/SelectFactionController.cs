/*
 * Drives the faction-selection screen. Faction ids 2 to 15 are laid out six to a page over three
 * pages, and selectFaction is the one value every display step reads. The arrow coroutines change
 * the page and pick a faction on it, while SelectFactionState sets selectFaction directly. Both
 * paths then call Show. Show works out the page from the faction, moves the list, updates the
 * arrows and tooltips, and redraws the leader head, the data or story panel, the minimap
 * highlights and the button tints. The minimap icons are built on the first call and reused after
 * that.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// 阵营选择的主菜单。只有id=1的阵营无法选择，其余阵营都可以选。
/// </summary>
public class SelectFactionController : MonoBehaviour
{
	/// <summary>
	/// Indexed by faction id minus 2, so entry 0 is faction 2; this array and factionHeads each
	/// need at least factionCount entries.
	/// </summary>
	public Button[] factionButtons;
	public Image[] factionHeads;
	public Text pageText;
	public RectTransform leaderList;
	public GameObject dataBack;
	public GameObject storyBack;
	public Button leftButton, rightButton, startButton, backButton, storyButton, dataButton;
	public Text storyText, startGameText;
	/// <summary>
	/// Kept between 1 and 3; Show overwrites it from selectFaction whenever the two disagree.
	/// </summary>
	public int selectPage = 1;//当前选择的页数
	/// <summary>
	/// Only ids 2 and up map to a button, because Show and ShowSelectFaction both subtract 2 from
	/// it.
	/// </summary>
	public int selectFaction = 2;//当前选择的阵营，id=1的阵营（玩家阵营）无法选择的
	/// <summary>
	/// List offsets for pages 1, 2 and 3, read at index selectPage - 1.
	/// </summary>
	public Vector3[] pagePos = {new Vector3(0, 0, 0), new Vector3(-840, 0, 0), new Vector3(-1680, 0, 0)};

	/// <summary>
	/// Number of selectable factions (ids 2 to 15) and the length of the tint loop in
	/// ShowSelectFaction.
	/// </summary>
	private int factionCount = 14;

	//以下为阵营资料
	public Text factionName, leaderName, prestigeCount, planetCount, goldCount, supplyCount;
	public RectTransform[] exclusiveUnits;//专属部队
	/// <summary>
	/// True makes ShowStoryData show the story panel; false shows the numbers panel.
	/// </summary>
	public bool showStory;//是否显示介绍故事
	public RectTransform heroHeadBack;//当前玩家头像的容器
	public RectTransform planetIconBack;//行星图标容器
	/// <summary>
	/// Stays empty until the first ShowMap fills it with 70 slots; slot i holds the icon for planet
	/// i + 1.
	/// </summary>
	public PlanetIcon[] planetIcons;//行星图标
	public Text factionType, difficulty;
	public Text prestigeTitle, planetTitle, goldTitle, supplyTitle, factionTypeTitle, difficultyTitle, exclusiveUnitsTitle;
		
	//点击左箭头移动页面位置事件。总共3页
	public IEnumerator IPageUp()
	{
		if (selectPage > 1)
		{
			SoundController.Instance.PlaySound("Effect/UI/buttonL");
			selectPage--;
			// Picks the last faction of the new page: going back to page 2 gives 2 * 6 + 1 = 13.
			// Show's page check then gives (13 - 2) / 6 + 1 = 2, which matches, so Show does not
			// snap the list a second time.
			selectFaction = selectPage * 6 + 1;
			leaderList.AnchorTo(pagePos[selectPage - 1], 0.1f);
			// Unity treats a yielded plain float like null, so Show runs one frame later rather
			// than after 0.1 seconds.
			yield return 0.1f;
			Show();
		}
	}
	//点击右箭头移动页面位置事件。总共3页
	public IEnumerator IPageDown()
	{
		if (selectPage < 3)
		{
			SoundController.Instance.PlaySound("Effect/UI/buttonL");
			selectPage++;
			// Picks the first faction of the new page, e.g. page 3 gives 2 * 6 + 2 = 14.
			selectFaction = (selectPage - 1) * 6 + 2;
			leaderList.AnchorTo(pagePos[selectPage - 1], 0.1f);
			yield return 0.1f;
			Show();
		}
	}

	public void Show()
	{
		// Derives the page from the faction, six ids per page starting at id 2; faction 9 gives (9
		// - 2) / 6 + 1 = 2.
		if (selectPage != ((selectFaction - 2) / 6 + 1))//如果切换页数，则移动到切换后的页数位置（0=》1=》2）
		{
			selectPage = (selectFaction - 2) / 6 + 1;
			// Snaps straight to the page with no animation; this handles selections that change
			// page without an arrow click.
			leaderList.anchoredPosition = pagePos[selectPage - 1];
		}

		if (selectPage <= 1)//到了当前页数为1时，屏蔽左箭头
		{
			leftButton.GetComponent<ArrowLeftRightButton>().Enable(false);
		}
		else
		{
			leftButton.GetComponent<ArrowLeftRightButton>().Enable(true);
		}
		if (selectPage >= 3)//到了当前页数为3时，屏蔽右箭头
		{
			rightButton.GetComponent<ArrowLeftRightButton>().Enable(false);
		}
		else
		{
			rightButton.GetComponent<ArrowLeftRightButton>().Enable(true);
		}

		// Builds text such as "2 / 3", which is passed to menu text 1841 as its argument.
		string s = selectPage.ToString() + " / 3";
		pageText.text = LanguageCollect.Instance.GetMenuName(1841, s);

		// ShowPanel also redraws the story or data panel through ShowStoryData.
		ShowPanel();//展示阵营资料面板
		ShowMap();//展示星系图
		ShowSelectFaction();//选择阵营

		startButton.GetComponent<RightUIButton>().Enable(true);
		startGameText.text = LanguageCollect.Instance.GetMenuName(1834);

		storyButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4391));
		dataButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4392));
		prestigeTitle.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4393));
		planetTitle.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4395));
		goldTitle.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4394));
		supplyTitle.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4396));
		factionTypeTitle.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4397));
		difficultyTitle.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4398));
		exclusiveUnitsTitle.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4399));

		// The start button's tooltip names the faction that is about to be played.
		string facName = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetFaction(selectFaction).name);
		startButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4400, facName));
	}

	//选择阵营
	private void ShowSelectFaction()
	{
		// Turns the faction id into a button index, so faction 2 lights button 0.
		int selectNum = selectFaction - 2;
		for (int i = 0; i < factionCount; i++)
		{
			if (i == selectNum)
			{
				// The chosen faction is drawn at full brightness and every other one at half grey.
				factionButtons[i].image.color = new Color(1, 1, 1, 1);
				factionHeads[i].color = new Color(1, 1, 1, 1);
			}
			else
			{
				factionButtons[i].image.color = new Color(0.5f, 0.5f, 0.5f, 1);
				factionHeads[i].color = new Color(0.5f, 0.5f, 0.5f, 1);
			}
		}
	}

	//展示阵营资料面板
	private void ShowPanel()
	{
		int faceNum = Informations.Instance.GetFaction(selectFaction).leader;
		for (int i = heroHeadBack.childCount - 1; i >= 0; i--)
		{
			Destroy(heroHeadBack.GetChild(i).gameObject);
		}

		// The prefab name ends with the leader number, e.g. leader 5 loads heroHeadSmall5.
		GameObject face = (GameObject)Instantiate(Resources.Load("Prefabs/UI/HeroHeadSmall/heroHeadSmall" + faceNum));
		face.transform.SetParent(heroHeadBack, false);

		ShowStoryData();
	}

	//初始化星系图
	private void ShowMap()
	{
		//初始化展示星系图
		if (planetIcons.Length == 0)
		{
			// Runs only on the first call, while the array is still empty; later calls reuse the
			// icons and only update their highlight.
			planetIcons = new PlanetIcon[70];
			// Planet ids start at 1, so each icon goes into slot id - 1.
			for (int i = 1; i <= Informations.planetNum; i++)
			{
				Planet planet = Informations.Instance.GetPlanet(i);
				GameObject go = Instantiate(Resources.Load("Prefabs/UI/MiniMap/planetIcon")) as GameObject;
				go.transform.SetParent(planetIconBack, false);
				go.GetComponent<RectTransform>().anchoredPosition = new Vector3(planet.MiniMapPoint.x, planet.MiniMapPoint.y, 0);
				PlanetIcon planetIconScript = go.GetComponent<PlanetIcon>();

				planetIconScript.id = i;//根据行星id号加载行星图标，确定位置
				// Removes whatever the icon prefab's spriteBack holds before the colour overlay is
				// added.
				for (int j = planetIconScript.spriteBack.childCount - 1; j >= 0; j--)
				{
					Destroy(planetIconScript.spriteBack.GetChild(j).gameObject);
				}

				// The owning faction's colorStyle picks the overlay prefab, planetIconColor
				// followed by that number.
				int planetFacColor = Informations.Instance.GetFaction(planet.faction).colorStyle;//不同阵营用不同颜色的图标
				GameObject go2 =GameObject.Instantiate(Resources.Load("Prefabs/UI/MiniMap/PlanetIconColor/planetIconColor" + planetFacColor)) as GameObject;
				go2.transform.SetParent(planetIconScript.spriteBack, false);
				int num = i - 1;//line num 从0-69，所以需要倒退-1
				planetIcons[num] = planetIconScript;
			}
		}
		List<int> planets = Informations.Instance.GetFaction(selectFaction).planets;
		// Walks all 70 slots, so each one must have been filled by the first build; planet i + 1
		// is highlighted when it is in the chosen faction's planet list.
		for (int i = 0; i < 70; i++)
		{
			int num = i + 1;
			if (planets.Contains(num))//被选阵营是否在某行星上
			{
				planetIcons[i].selected.SetActive(true);
			}
			else
			{
				planetIcons[i].selected.SetActive(false);
			}
		}
	}

	//展示选定阵营资料面板
	public void ShowStoryData()
	{
		// Both branches read the same faction record, so toggling showStory and calling this again
		// swaps panels without touching the head or the map.
		Faction faction = Informations.Instance.GetFaction(selectFaction);
		if (showStory)//面板显示介绍故事
		{
			dataBack.SetActive(false);
			storyBack.SetActive(true);
			storyText.text = LanguageCollect.Instance.GetMenuName(faction.info);
		}
		else//面板显示阵营数据
		{
			dataBack.SetActive(true);
			storyBack.SetActive(false);
			factionName.text = LanguageCollect.Instance.GetMenuName(faction.name);
			leaderName.text = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommander(faction.leader).name);
			prestigeCount.text = faction.prestige.ToString();
			// The planet count is the length of the faction's planet list, not a separately stored
			// number.
			planetCount.text = faction.planets.Count.ToString();
			goldCount.text = faction.gold.ToString();
			supplyCount.text = faction.supply.ToString();
			// The text id follows factionSide, e.g. side 2 reads text 4087.
			factionType.text = LanguageCollect.Instance.GetMenuName(4085 + faction.factionSide);

			int tempid = faction.id;
			// Sorts ids into three difficulty texts, 4093, 4094 and 4095; an id outside every case
			// leaves the previous faction's text in place.
			switch (tempid)
			{
				case 1:
				case 2:
				case 3:
				case 4:
				case 5:
				case 16:
					difficulty.text = LanguageCollect.Instance.GetMenuName(4093);
					break;
				case 6:
				case 7:
				case 11:
				case 14:
				case 15:
					difficulty.text = LanguageCollect.Instance.GetMenuName(4094);
					break;
				case 8:
				case 9:
				case 10:
				case 12:
				case 13:
					difficulty.text = LanguageCollect.Instance.GetMenuName(4095);
					break;
			}		

			// Fills four fixed unit slots; slot i loads prefab faction<id>SPUnit<i+1>, e.g.
			// faction 3 in slot 0 loads faction3SPUnit1.
			for (int i = 0; i < 4; i++)
			{
				int name = i + 1;
				for (int j = exclusiveUnits[i].childCount - 1; j >= 0; j--)
				{
					Destroy(exclusiveUnits[i].GetChild(j).gameObject);
				}

				GameObject go = GameObject.Instantiate(Resources.Load("Prefabs/UI/FactionSPUnitIcon/faction" + faction.id + "SPUnit" + name)) as GameObject;
				go.transform.SetParent(exclusiveUnits[i], false);
			}
		}
	}
}
