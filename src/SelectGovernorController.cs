/*
 * Builds and drives a panel for choosing a planet's governor from the commanders of its faction's
 * fleets. Show collects those commanders, leaving out the sitting governor, and sorts them by
 * administer value, highest first. It then spawns one button per candidate into governorList and
 * selects the first one. SelectGov stores the chosen index in order, highlights that button, fills
 * the detail area through ShowCommander, and enables or disables appointButton with a matching
 * tooltip. IPageUp and IPageDown move through the candidates four at a time by scrolling
 * governorList.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


public class SelectGovernorController : MonoBehaviour
{
    public Planet planet;
    public Button pageUp;
    public Button pageDown;
    public Text pageCount;
    /// <summary>
    /// One-based page number, kept between 1 and totalPageCount by the two paging coroutines.
    /// </summary>
    public int currentPage = 1;
    /// <summary>
    /// Number of pages of four buttons each, computed in Show.
    /// </summary>
    private int totalPageCount = 1;

    public RectTransform governorList;
    public Button appointButton;
    public Button backButton;

    /// <summary>
    /// Holds the candidate buttons in display order, so an index here is the same as the position
    /// in the sorted candidate list.
    /// </summary>
    public List<Button> govButtons;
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
    /// Index into govButtons of the selected candidate. ShowCommander reads it, so SelectGov must
    /// set it before calling ShowCommander.
    /// </summary>
    public int order;

    public void Show()
    {
        militaryTitle.gameObject.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4447));
        administerTitle.gameObject.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4448));
        skillButton.gameObject.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4449));
        storyButton.gameObject.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4450));

        // Resets the selection, because the button list is about to be rebuilt.
        order = 0;

        // Removes the buttons left from the previous call, counting down so the indexes stay valid
        // while children are destroyed.
        for (int i = governorList.childCount - 1; i >= 0; i--)
            Destroy(governorList.GetChild(i).gameObject);
        Faction faction = Informations.Instance.GetFaction(planet.faction);
        List<int> candidates = new List<int>();
        // Adds each fleet's commander, so a commander who leads two fleets appears twice.
        foreach (var fleet in faction.fleets)
            candidates.Add(fleet.commander);
        // List.Remove drops only the first matching entry, and only when the planet has a governor
        // (a value above zero).
        if(planet.governor>0)
            candidates.Remove(planet.governor);
        List<int> candidatesSort = new List<int>();
        // No candidate (the only commander is the sitting governor): nobody to appoint.
        if (candidates.Count == 0)
        {
            govButtons = new List<Button>();
            appointButton.GetComponent<RightUIButton>().Enable(false);
            return;
        }
        // Seeds the sorted list with the first candidate.
        candidatesSort.Add(candidates[0]);
        // Insertion sort from the last candidate down to index 1, with index 0 already seeded.
        // Each candidate goes in front of the first entry whose administer value is less than or
        // equal to its own, which gives a descending order. For example, administer values [50,
        // 70, 60] produce [50], then [60, 50], then [70, 60, 50].
        for(int g=candidates.Count- 1; g > 0; g--)
        {
            // Set when the candidate was inserted. If it stays false, the candidate ranks below
            // every entry so far and is appended.
            bool billyBoy = false;
            for (int h = 0; h < candidatesSort.Count; h++)
            {
                if(Informations.Instance.GetCommander(candidates[g]).administer>= Informations.Instance.GetCommander(candidatesSort[h]).administer)
                {
                    candidatesSort.Insert(h, candidates[g]);
                    billyBoy = true;
                    break;
                }
            }
            if (!billyBoy) candidatesSort.Add(candidates[g]);
        }   
        govButtons = new List<Button>();
        for(int i=0;i< candidatesSort.Count;i++)
        {
            // Copies the value into a local before the button is set up with it.
            int candidate = candidatesSort[i];
            GameObject button = (GameObject)Instantiate(Resources.Load("Prefabs/UI/Strategy/governorButton"));
            button.GetComponent<GovernorButton>().Show(planet.faction, candidate);
            // Passing false keeps the prefab's local layout instead of its world position under
            // the list.
            button.transform.SetParent(governorList, false);
            govButtons.Add(button.GetComponent<Button>());
        }

        // Rounds up to whole pages of four. For example, 9 candidates give 9 / 4 = 2, and the
        // remainder adds 1, giving 3 pages.
        totalPageCount = candidatesSort.Count / 4;
        if (candidatesSort.Count % 4 > 0) totalPageCount++;
        currentPage = 1;
        pageUp.GetComponent<ArrowLeftRightButton>().Enable(false);
        if (currentPage >= totalPageCount)
            pageDown.GetComponent<ArrowLeftRightButton>().Enable(false);
        else
            pageDown.GetComponent<ArrowLeftRightButton>().Enable(true);
        // Scrolls back to the first page to match currentPage = 1.
        governorList.anchoredPosition = new Vector3(0, 0, 0);
        // Only reached with at least one candidate, so index 0 exists in govButtons.
        SelectGov(0);
    }

    public void SelectGov(int id)
    {
        order = id;
        // Highlights only the button at the new index and clears all the others.
        for (int i = 0; i < govButtons.Count; i++)
            govButtons[i].GetComponent<GovernorButton>().Select(i == order);
        ShowCommander();

        int commanderIndex = govButtons[order].GetComponent<GovernorButton>().candidate;
        Commander commander = Informations.Instance.GetCommander(commanderIndex);
        Faction faction = Informations.Instance.GetFaction(planet.faction);
        bool inParty = false;
        // Looks only at the first fleet led by this commander. The commander counts as in a party
        // only if that fleet's lost value is positive.
        foreach (var fleet in faction.fleets)
        {
            if (fleet.commander == commanderIndex)
            {
                if (fleet.lost > 0)
                {
                    inParty = true;
                    break;
                }
                else
                    break;
            }
        }
        string coName = LanguageCollect.Instance.GetMenuName(commander.name);
        // Either flag disables appointing. The tooltip explains the in-party case first, and the
        // busy case otherwise.
        if (commander.busying | inParty)
        {
            appointButton.GetComponent<RightUIButton>().Enable(false);
            if (inParty)
                appointButton.gameObject.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4529, coName));
            else
                appointButton.gameObject.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4530, coName));
        }
        else
        {
            appointButton.GetComponent<RightUIButton>().Enable(true);
            // When appointing is allowed, the tooltip carries the commander's localized name.
            appointButton.gameObject.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4528, coName));
        }
    }

    public IEnumerator IPageUp()
    {
        // Does nothing on the first page, so the page number never drops below 1.
        if (currentPage > 1)
        {
            SoundController.Instance.PlaySound("Effect/UI/buttonL");
            currentPage--;
            // Each page is 234 units tall, so page 3 scrolls to y = 468.
            int y = 234 * (currentPage - 1);
            // Updates both arrows so they reflect the new page at its bounds.
            if (currentPage <= 1)
                pageUp.GetComponent<ArrowLeftRightButton>().Enable(false);
            else
                pageUp.GetComponent<ArrowLeftRightButton>().Enable(true);
            if (currentPage >= totalPageCount)
                pageDown.GetComponent<ArrowLeftRightButton>().Enable(false);
            else
                pageDown.GetComponent<ArrowLeftRightButton>().Enable(true);
            governorList.AnchorTo(new Vector3(0, y, 0), 0.1f);
            // Formats the page label as, for example, "2 / 3".
            pageCount.text = LanguageCollect.Instance.GetMenuName(1841, currentPage.ToString() + " / " + totalPageCount.ToString());
            yield return 0.1f;
        }
    }

    public IEnumerator IPageDown()
    {
        // Does nothing on the last page, so the page number never goes past totalPageCount.
        if (currentPage < totalPageCount)
        {
            SoundController.Instance.PlaySound("Effect/UI/buttonL");
            currentPage++;
            // The same 234-unit page height as IPageUp. Going from page 1 to page 2 scrolls to y =
            // 234.
            int y = 234 * (currentPage - 1);
            if (currentPage <= 1)
                pageUp.GetComponent<ArrowLeftRightButton>().Enable(false);
            else
                pageUp.GetComponent<ArrowLeftRightButton>().Enable(true);
            if (currentPage >= totalPageCount)
                pageDown.GetComponent<ArrowLeftRightButton>().Enable(false);
            else
                pageDown.GetComponent<ArrowLeftRightButton>().Enable(true);
            // Moves the list over 0.1 time units to the new page offset.
            governorList.AnchorTo(new Vector3(0, y, 0), 0.1f);
            pageCount.text = LanguageCollect.Instance.GetMenuName(1841, currentPage.ToString() + " / " + totalPageCount.ToString());
            yield return 0.1f;
        }
    }

    public void ShowCommander()
    {
        // Requires govButtons to be non-empty and order to be a valid index within it.
        int commanderIndex = govButtons[order].GetComponent<GovernorButton>().candidate;
        Commander commander = Informations.Instance.GetCommander(commanderIndex);
        // Clears the previous portrait and star badge before loading new ones, so only one of each
        // is shown.
        for (int i = commanderHeadBack.childCount - 1; i >= 0; i--)
            Destroy(commanderHeadBack.GetChild(i).gameObject);
        for (int i = starBack.childCount - 1; i >= 0; i--)
            Destroy(starBack.GetChild(i).gameObject);
        // Prefab paths are built from the commander index and the star value, so a prefab must
        // exist for each value used.
        GameObject commanderHead = (GameObject)Instantiate(Resources.Load("Prefabs/UI/HeroHeadSmall/heroHeadSmall" + commanderIndex));
        commanderHead.transform.SetParent(commanderHeadBack, false);
        GameObject commanderStar = (GameObject)Instantiate(Resources.Load("Prefabs/UI/CommanderStar/commanderStar" + commander.star));
        commanderStar.transform.SetParent(starBack, false);

        coName.text = LanguageCollect.Instance.GetMenuName(commander.name);
        military.text = commander.military.ToString();
        administer.text = commander.administer.ToString();
        nextExpCount.text = commander.NextExp.ToString();

        titleSkillName.text = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommanderTalent(commander.talent).name);
        titleSkillName.GetComponent<HoverTipController>().SetData(TipType.Title, commander.talent);
        tacticsSkillName.text = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommanderTactics(commander.tactics).name);
        tacticsSkillName.GetComponent<HoverTipController>().SetData(TipType.Tactics, commander.tactics);
        // Fills nine fixed skill slots, so commander.skills, skillBacks and skillNames each need
        // at least nine entries. A skill id of zero or less hides its slot and clears its text.
        for (int i = 0; i < 9; i++)
        {
            if (commander.skills[i] > 0)
            {
                skillBacks[i].SetActive(true);
                skillNames[i].text = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommanderSkill(commander.skills[i]).name);
                skillNames[i].GetComponent<HoverTipController>().SetData(TipType.Skill, commander.skills[i]);
            }
            else
            {
                skillBacks[i].SetActive(false);
                skillNames[i].text = "";
            }
        }

        storyText.text = LanguageCollect.Instance.GetMenuName(commander.info);
        // The CN and TC language settings use full line spacing, and all other languages use
        // tighter 0.8 spacing.
        if (Controller.languageSelect == "CN" || Controller.languageSelect == "TC")
            storyText.lineSpacing = 1.0f;
        else
            storyText.lineSpacing = 0.8f;

        // Each new selection opens on the story panel with the skill panel hidden.
        skillUI.SetActive(false);
        storyUI.SetActive(true);
    }

}
