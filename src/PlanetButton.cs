/*
 * Fills one planet entry in a list: a big icon chosen by planet type and owner colour, the
 * governor's head, the name, a fort count and four fill bars. Select toggles the highlight
 * overlay.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlanetButton : MonoBehaviour
{
	public RectTransform spriteBack;
	public GameObject selectScreen;
	public Text planetName;
	public Text fortCount;
	public Image trade;
	public Image industry;
	public Image discontent;
	public Image defence;
	public RectTransform govHeadBack;

	public void Show(int planetId)
	{
		for (int j = spriteBack.childCount - 1; j >= 0; j--)
		{
			Object.Destroy(spriteBack.GetChild(j).gameObject);
		}
		// The governor head is refreshed on every Show, separately from the icon cleared above.
		CheckGovHead(planetId);
		Planet planet = Informations.Instance.GetPlanet(planetId);
		int faction = Informations.Instance.GetFaction(planet.faction).colorStyle;
		string planetPath = "Prefabs/UI/PlanetIconBig/planetIconBig" + planet.planetType + "F" + faction;
		GameObject imageLoad = Instantiate(Resources.Load(planetPath)) as GameObject;
		imageLoad.transform.SetParent(spriteBack, false);

		planetName.text = LanguageCollect.Instance.GetMenuName(planet.name);
		int fc = 0;
		// Counts the first five fort slots that hold a positive value; e.g. slots 2, 0, 1, 0, 0
		// give 2.
		for(int j = 0; j < 5; j++)
		{
			if(planet.forts[j] > 0)
			{
				fc++;
			}
		}
		fortCount.text = fc.ToString();

		// Each bar shows current over max: trade 30 of 120 fills 0.25. Loyalty is read on a 0 to
		// 100 scale, so 80 fills the discontent bar to 0.8.
		trade.fillAmount = (float)planet.trade / (float)planet.tradeMax;
		industry.fillAmount = (float)planet.industry / (float)planet.industryMax;
		discontent.fillAmount = planet.loyalty / 100f;
		defence.fillAmount = (float)planet.defence / (float)planet.defenceMax;
	}

	public void CheckGovHead(int planetId)
	{
		for (int j = govHeadBack.childCount - 1; j >= 0; j--)
		{
			Object.Destroy(govHeadBack.GetChild(j).gameObject);
		}
		Planet planet = Informations.Instance.GetPlanet(planetId);
		// A governor id of 0 or below hides the holder and loads no head; old heads are removed
		// first either way.
		govHeadBack.gameObject.SetActive(planet.governor > 0);
		if(planet.governor > 0)
		{
			string headPath = "Prefabs/UI/HeroHeadBattle/heroHeadBattle" + planet.governor;
			GameObject headLoad = Instantiate(Resources.Load(headPath)) as GameObject;
			headLoad.transform.SetParent(govHeadBack, false);
		}
	}


	public void Select(bool s)
	{
		selectScreen.SetActive(s);
	}
}
