/*
 * Runs the personnel screen for the player faction: one PersonnelButton per fleet, four to a page,
 * and a detail panel for the selected commander. Show rebuilds the list, resets to page 1 and
 * selects the first entry. SelectCommander highlights that row, redraws the panel through
 * ShowCommander and turns the banish, marshal and counsellor buttons off for the leader, chief of
 * staff and counsellor. IPageUp and IPageDown are coroutines that step the page, refresh both
 * arrows and slide the list. The selected index in order is shared by these methods and indexes
 * commanderButtons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PersonnelUIController : MonoBehaviour
{
	public Planet planet;
	public Button pageUp;
	public Button pageDown;
	public Text pageCount;
	public RectTransform commanderList;

	public Button banishButton;
	public Button marshalButton;
	public Button counsellorButton;
	public Button backButton;

	/// <summary>
	/// Built in the same order as the faction's fleets, so index n is the nth fleet;
	/// SelectCommander's id is such an index.
	/// </summary>
	public List<Button> commanderButtons;

	/// <summary>
	/// Page number counted from 1, kept between 1 and totalPageCount by the page coroutines.
	/// </summary>
	public int currentPage = 1;
	private int totalPageCount = 1;

	public RectTransform commanderHeadBack;
	public RectTransform starBack;
	public Text coName;
	public Text military;
	public Text administer;
	public Text nextExpCount;
	public Text titleSkillName;
	public Text tacticsSkillName;

	public GameObject skillUI;
	public GameObject storyUI;
	public GameObject[] skillBacks;
	public Text[] skillNames;
	public Text storyText;

	public Button skillButton;
	public Button storyButton;

	public Text militaryTitle;
	public Text administerTitle;

	/// <summary>
	/// Index into commanderButtons of the selected commander.
	/// </summary>
	public int order;

	public GameObject hireHelp;
	public Text helpText;

	public void Show()
	{
		// order is reset before the rebuild so the old index is not kept for the new list.
		order = 0;
		for (int j = commanderList.childCount - 1; j >= 0; j--)
		{
			Object.Destroy(commanderList.GetChild(j).gameObject);
		}
		Faction fac = Informations.Instance.GetFaction(Controller.playFaction);

		commanderButtons = new List<Button>();
		foreach(Fleet fleet in fac.fleets)
		{
			GameObject commander = Instantiate(Resources.Load("Prefabs/UI/Strategy/personnelButton")) as GameObject;
			commander.GetComponent<PersonnelButton>().Show(fleet);
			commander.transform.SetParent(commanderList, false);
			commanderButtons.Add(commander.GetComponent<Button>());
		}

		// Division rounded up at four entries per page: 9 fleets give 9 / 4 = 2, plus 1 for the
		// remainder, so 3 pages.
		totalPageCount = fac.fleets.Count / 4;
		if (fac.fleets.Count % 4 > 0)
		{
			totalPageCount++;
		}

		currentPage = 1;
		// The list always opens on page 1, so the up arrow starts disabled and the down arrow is
		// enabled only when more pages exist.
		pageUp.GetComponent<ArrowLeftRightButton>().Enable(false);
		if (currentPage >= totalPageCount)
		{
			pageDown.GetComponent<ArrowLeftRightButton>().Enable(false);
		}
		else
		{
			pageDown.GetComponent<ArrowLeftRightButton>().Enable(true);
		}

		// Scroll offset is reset to match page 1.
		commanderList.anchoredPosition = new Vector3(0, 0, 0);
		SelectCommander(0);

		banishButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4444));
		marshalButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4446));
		counsellorButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4445));
		militaryTitle.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4447));
		administerTitle.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4448));
		skillButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4449));
		storyButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4450));


		// Hire help is shown only when Controller.needHelp is set; its tooltip joins three
		// localised lines with CRLF breaks.
		hireHelp.SetActive(Controller.needHelp);
		helpText.text = LanguageCollect.Instance.GetMenuName(4582);
		string help = LanguageCollect.Instance.GetMenuName(4583) + "\r\n" + LanguageCollect.Instance.GetMenuName(4584) + "\r\n" + LanguageCollect.Instance.GetMenuName(4585);
		helpText.GetComponent<HoverTipController>().SetData(TipType.Help, help);
	}

	public void SelectCommander(int id)
	{
		order = id;
		for (int j = 0; j < commanderButtons.Count; j++)
		{
			// Exactly one row, the one at order, gets the selected sprite; all others get the
			// plain one.
			commanderButtons[j].GetComponent<PersonnelButton>().Select(j == order);
		}

		ShowCommander();

		// The commander id comes from the selected row, so commanderButtons must be built before
		// this call.
		int co = commanderButtons[order].GetComponent<PersonnelButton>().co;
		Commander selectedCo = Informations.Instance.GetCommander(co);
		Faction fac = Informations.Instance.GetFaction(Controller.playFaction);
		// The leader, chief of staff and counsellor get all three action buttons disabled; any
		// other commander gets all three enabled.
		if (co == fac.leader || co == fac.GetChiefStaff() || co == fac.GetCounsellor())
		{
			banishButton.GetComponent<RightUIButton>().Enable(false);
			marshalButton.GetComponent<RightUIButton>().Enable(false);
			counsellorButton.GetComponent<RightUIButton>().Enable(false);
		}
		else
		{
			banishButton.GetComponent<RightUIButton>().Enable(true);
			marshalButton.GetComponent<RightUIButton>().Enable(true);
			counsellorButton.GetComponent<RightUIButton>().Enable(true);
		}
	}

	public IEnumerator IPageUp()
	{
		// Does nothing on the first page; otherwise it plays the click, steps back one page and
		// recomputes both arrows from the new page.
		if (currentPage > 1)
		{
			SoundController.Instance.PlaySound("Effect/UI/buttonL");
			currentPage--;

			// Each page moves the list by 234 units: page 3 gives 234 * 2 = 468, and page 1 gives
			// 0.
			int percent = 234 * (currentPage - 1);
			if (currentPage <= 1)
			{
				pageUp.GetComponent<ArrowLeftRightButton>().Enable(false);
			}
			else
			{
				pageUp.GetComponent<ArrowLeftRightButton>().Enable(true);
			}

			if (currentPage >= totalPageCount)
			{
				pageDown.GetComponent<ArrowLeftRightButton>().Enable(false);
			}
			else
			{
				pageDown.GetComponent<ArrowLeftRightButton>().Enable(true);
			}

			// Slides the list to the new offset over 0.1 seconds instead of jumping.
			commanderList.AnchorTo(new Vector3(0, percent, 0), 0.1f);

			pageCount.text = LanguageCollect.Instance.GetMenuName(1841, currentPage.ToString() + " / " + totalPageCount.ToString());
			yield return 0.1f;
		}
	}

	public IEnumerator IPageDown()
	{
		// Mirror of IPageUp: does nothing on the last page, otherwise steps forward one page.
		if (currentPage < totalPageCount)
		{
			SoundController.Instance.PlaySound("Effect/UI/buttonL");
			currentPage++;

			// Same offset rule as IPageUp, e.g. moving to page 2 gives 234.
			int percent = 234 * (currentPage - 1);
			if (currentPage <= 1)
			{
				pageUp.GetComponent<ArrowLeftRightButton>().Enable(false);
			}
			else
			{
				pageUp.GetComponent<ArrowLeftRightButton>().Enable(true);
			}

			if (currentPage >= totalPageCount)
			{
				pageDown.GetComponent<ArrowLeftRightButton>().Enable(false);
			}
			else
			{
				pageDown.GetComponent<ArrowLeftRightButton>().Enable(true);
			}

			commanderList.AnchorTo(new Vector3(0, percent, 0), 0.1f);

			pageCount.text = LanguageCollect.Instance.GetMenuName(1841, currentPage.ToString() + " / " + totalPageCount.ToString());
			yield return 0.1f;
		}
	}

	public void ShowCommander()
	{
		// Reads the id from the selected row, so order must point at a valid entry of
		// commanderButtons.
		int co = commanderButtons[order].GetComponent<PersonnelButton>().co;
		Commander com = Informations.Instance.GetCommander(co);
		for (int j = commanderHeadBack.childCount - 1; j >= 0; j--)
		{
			Object.Destroy(commanderHeadBack.GetChild(j).gameObject);
		}
		for (int j = starBack.childCount - 1; j >= 0; j--)
		{
			Object.Destroy(starBack.GetChild(j).gameObject);
		}

		string headPath = "Prefabs/UI/HeroHeadSmall/heroHeadSmall" + co;
		GameObject headLoad = Instantiate(Resources.Load(headPath)) as GameObject;
		headLoad.transform.SetParent(commanderHeadBack, false);

		// Star prefab is picked by the commander's star value, so each value needs its own
		// resource.
		string starPath = "Prefabs/UI/CommanderStar/commanderStar" + com.star;
		GameObject starLoad = Instantiate(Resources.Load(starPath)) as GameObject;
		starLoad.transform.SetParent(starBack, false);


		coName.text = LanguageCollect.Instance.GetMenuName(com.name);
		military.text = com.military.ToString();
		administer.text = com.administer.ToString();

		nextExpCount.text = com.NextExp.ToString();

		titleSkillName.text = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommanderTalent(com.talent).name);
		titleSkillName.GetComponent<HoverTipController>().SetData(TipType.Title, com.talent);

		tacticsSkillName.text = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommanderTactics(com.tactics).name);
		tacticsSkillName.GetComponent<HoverTipController>().SetData(TipType.Tactics, com.tactics);

		// Nine skill slots are read; an id of 0 or less hides the slot and clears its text and
		// tooltip so nothing from the previous commander remains.
		for (int j = 0; j < 9; j++)
		{
			if (com.skills[j] > 0)
			{
				skillBacks[j].SetActive(true);
				skillNames[j].text = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommanderSkill(com.skills[j]).name);
				skillNames[j].GetComponent<HoverTipController>().SetData(TipType.Skill, com.skills[j]);
			}
			else
			{
				skillBacks[j].SetActive(false);
				skillNames[j].text = "";
				skillNames[j].GetComponent<HoverTipController>().SetData(TipType.Null, 0);
			}
		}

		storyText.text = LanguageCollect.Instance.GetMenuName(com.info);
		// Language codes CN and TC get line spacing 1; any other code gets 0.8.
		if(Controller.languageSelect == "CN" || Controller.languageSelect == "TC")
		{
			storyText.lineSpacing = 1;
		}
		else
		{
			storyText.lineSpacing = 0.8f;
		}
		// The panel always opens on the story view with the skill view hidden.
		skillUI.SetActive(false);
		storyUI.SetActive(true);
	}
	
}
