/*
 * Draws one planet on the strategy map: its sprite, defence bars, faction flag, fort badge,
 * localised name and a siege flag. Show rebuilds the faction visuals, then sets the defence fill,
 * then checks for a siege through the StrategyController found in Awake. SortingOrder is called
 * separately and reads the sprite that SetFaction placed under planetSprite. Prefabs are picked by
 * the owner's colour style, while the outline and name colour follow the owner's relation to the
 * player faction.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapPlanetController : MonoBehaviour
{
	public Transform planetSprite;
	public Canvas canvas;
	public RectTransform planetDefenceBack;
	public RectTransform defence;
	public RectTransform seigeFlagBack;

	public Text fortText;
	public Text nameText;

	public Planet planet;

	public Material outLinePlayer;
	public Material outLineAlly;
	public Material outLineEnemy;
	public Material outLineNone;

	public RectTransform planetFlagBack;
	public RectTransform planetFortBack;

	public StrategyController sCtrl;

	void Awake()
	{
		sCtrl = GameObject.Find("StrategyController").GetComponent<StrategyController>();
	}

	public void Show()
	{
		SetFaction();
		SetDefence();
		CheckSeige();
	}

	public void SetFaction()
	{
		// Back bar width is max defence / 10 plus 12, e.g. defenceMax 500 gives 62; unlike the
		// fleet bar it has no cap.
		int defenceCount = planet.defenceMax / 10 + 12;
		// All four holders are emptied first, so a repeated call replaces the prefabs instead of
		// stacking them.
		for (int j = planetSprite.childCount - 1; j >= 0; j--)
		{
			Object.Destroy(planetSprite.GetChild(j).gameObject);
		}
		for(int j = planetDefenceBack.childCount - 1; j >= 0; j--)
		{
			Object.Destroy(planetDefenceBack.GetChild(j).gameObject);
		}
		for(int j = planetFlagBack.childCount - 1; j >= 0; j--)
		{
			Object.Destroy(planetFlagBack.GetChild(j).gameObject);
		}
		for (int j = planetFortBack.childCount - 1; j >= 0; j--)
		{
			Object.Destroy(planetFortBack.GetChild(j).gameObject);
		}

		int faction = planet.faction;
		int facInt = Informations.Instance.GetFaction(faction).colorStyle;

		// Fort badge and count appear only when the planet has forts; otherwise the text is
		// blanked so an earlier count does not linger.
		if (planet.FortCount() > 0)
		{
			GameObject fortBack = Instantiate(Resources.Load("Prefabs/UI/Strategy/PlanetFortBack/factionFort" + facInt)) as GameObject;
			fortBack.transform.SetParent(planetFortBack, false);
			fortText.text = planet.FortCount().ToString();
		}
		else
		{
			fortText.text = "";
		}

		nameText.text = LanguageCollect.Instance.GetMenuName(planet.name);

		// Sprite prefab is chosen by planet type and owner colour style, so every such pair needs
		// a resource.
		string spritePath = "Prefabs/Strategy/PlanetSprite/planetSprite" + planet.planetType.ToString() + "F" + facInt.ToString();
		GameObject sr = Instantiate(Resources.Load(spritePath)) as GameObject;
		sr.transform.SetParent(planetSprite, false);


		GameObject defenceBack = Instantiate(Resources.Load("Prefabs/UI/Strategy/PlanetFactionBack/planetFactionBack" + facInt)) as GameObject;
		defenceBack.transform.SetParent(planetDefenceBack, false);
		defenceBack.GetComponent<RectTransform>().sizeDelta = new Vector2(defenceCount, 12);

		GameObject flagRound = Instantiate(Resources.Load("Prefabs/UI/Strategy/FlagRound/flagRound" + facInt)) as GameObject;
		flagRound.transform.SetParent(planetFlagBack, false);

		Faction playFac = Informations.Instance.GetFaction(Controller.playFaction);

		// Name colour and outline each follow the owner's relation: player, faction 0, friend,
		// listed enemy, or anyone else.
		if (faction == Controller.playFaction)
		{
			nameText.color = new Color32(87, 138, 254, 255);
			sr.GetComponent<SpriteRenderer>().material = outLinePlayer;
		}
		else if (faction == 0)
		{
			nameText.color = new Color32(191, 201, 234, 255);
		}
		else
		{
			if (playFac.CheckFriend(faction))
			{
				nameText.color = new Color32(141, 234, 102, 255);
				sr.GetComponent<SpriteRenderer>().material = outLineAlly;
			}
			else
			{
				if (playFac.Enemies.Contains(faction))
				{
					nameText.color = new Color32(242, 75, 37, 255);
					sr.GetComponent<SpriteRenderer>().material = outLineEnemy;
				}
				else
				{
					nameText.color = new Color32(252, 199, 61, 255);
					sr.GetComponent<SpriteRenderer>().material = outLineNone;
				}
			}
		}
	}

	public void SetDefence()
	{
		// Fill width is defence / 10, e.g. 300 gives 30, drawn against the back bar sized in
		// SetFaction.
		int de = planet.defence / 10;
		defence.sizeDelta = new Vector2(de, 6);
	}

	public void CheckSeige()
	{
		// The holder is cleared first, so when a siege ends the old flag is gone.
		for (int j = seigeFlagBack.childCount - 1; j >= 0; j--)
		{
			Object.Destroy(seigeFlagBack.GetChild(j).gameObject);
		}

		// A negative result means no siege; otherwise the result is the besieging faction, whose
		// colour style picks the flag prefab.
		if (sCtrl.CheckSeige(planet) >= 0)
		{
			int faction = sCtrl.CheckSeige(planet);
			int facInt = Informations.Instance.GetFaction(faction).colorStyle;
			GameObject seigeFlag = Instantiate(Resources.Load("Prefabs/UI/Strategy/FlagRound/flagRound" + facInt.ToString())) as GameObject;
			seigeFlag.transform.SetParent(seigeFlagBack, false);
		}
	}

	public void SortingOrder()
	{
		// Uses the same x minus y order as fleets, read from the first SpriteRenderer found under
		// planetSprite.
		planetSprite.GetComponentInChildren<SpriteRenderer>().sortingOrder = planet.point.x - planet.point.y;
		canvas.sortingOrder = planet.point.x - planet.point.y;
	}
}
