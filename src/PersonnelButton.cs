/*
 * Fills one commander row of the personnel list from a fleet: head portrait, localised labels,
 * military and administer values, a rank title and a fleeing banner. Select swaps the background
 * sprite to mark the row as chosen.
 */
using UnityEngine;
using UnityEngine.UI;

public class PersonnelButton : MonoBehaviour
{
	public Image image;
	public Sprite buttonSelected;
	public Sprite buttonNone;

	public RectTransform headBack;
	public Text titleName;
	public Text titleText;
	public Text militaryName;
	public Text militaryCount;
	public Text adminsterName;
	public Text adminsterCount;

	public Image lostBack;
	public Text fleeingText;

	/// <summary>
	/// Commander id of the fleet last shown; the list controller reads it to find which commander a
	/// row stands for.
	/// </summary>
	public int co;

	public void Show(Fleet fleet)
	{
		for (int j = headBack.childCount - 1; j >= 0; j--)
		{
			Object.Destroy(headBack.GetChild(j).gameObject);
		}
		Faction fac = Informations.Instance.GetFaction(Controller.playFaction);
		co = fleet.commander;
		// Head prefab is loaded by commander id, so every commander needs a matching resource.
		string headPath = "Prefabs/UI/Strategy/FleetHead/fleetHead" + co;
		GameObject headLoad = Instantiate(Resources.Load(headPath)) as GameObject;
		headLoad.transform.SetParent(headBack, false);

		titleName.text = LanguageCollect.Instance.GetMenuName(2495);
		militaryName.text = LanguageCollect.Instance.GetMenuName(1894);
		adminsterName.text = LanguageCollect.Instance.GetMenuName(1895);


		Commander com = Informations.Instance.GetCommander(co);

		militaryCount.text = com.military.ToString();
		adminsterCount.text = com.administer.ToString();

		// Titles are checked against the player faction in this order: leader, then counsellor,
		// then chief of staff, else the default title.
		if (fac.leader == co)
		{
			titleText.text = LanguageCollect.Instance.GetMenuName(2493);
		}
		else if (fac.GetCounsellor() == co)
		{
			titleText.text = LanguageCollect.Instance.GetMenuName(2454);
		}
		else if (fac.GetChiefStaff() == co)
		{
			titleText.text = LanguageCollect.Instance.GetMenuName(2453);
		}
		else
		{
			titleText.text = LanguageCollect.Instance.GetMenuName(2496);
		}

		// A positive lost value shows the banner; its sprite comes from the factionLine sheet,
		// indexed by the fleet owner's colour style.
		if(fleet.lost > 0)
		{
			lostBack.gameObject.SetActive(true);
			Sprite[] facBackIcon;
			facBackIcon = Resources.LoadAll<Sprite>("factionLine/" + "factionLine");
			int faction = Informations.Instance.GetFaction(fleet.faction).colorStyle;
			fleeingText.text = LanguageCollect.Instance.GetMenuName(2377);
			lostBack.sprite = facBackIcon[faction];
		}
		else
		{
			lostBack.gameObject.SetActive(false);
		}

	}

	public void Select(bool select)
	{
		if (select)
		{
			image.sprite = buttonSelected;
		}
		else
		{
			image.sprite = buttonNone;
		}
	}
}
