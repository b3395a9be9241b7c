/*
 * Draws one fleet on the strategy map: its flagship sprite, a back bar and a fill bar for power,
 * an outline showing its relation to the player, and an end marker. Show runs SetFaction first
 * because it rebuilds the sprite object held in sr, which SortingOrder and CheckActOver then read.
 * CheckActOver runs last, so its animator and marker state replaces the defaults SetFaction sets,
 * and it ends by asking the strategy controller to redraw fog.
 */
using UnityEngine;

public class MapFleetController : MonoBehaviour
{
	public Transform fleetSprite;
	public Canvas canvas;
	public RectTransform fleetPowerBack;
	public RectTransform fleetPower;

	public Fleet fleet;

	public Material outLinePlayer;
	public Material outLineAlly;
	public Material outLineEnemy;
	public Material outLineNone;

	/// <summary>
	/// Sprite instance made by the latest SetFaction call; it stays null until SetFaction has run
	/// once.
	/// </summary>
	GameObject sr;
	public GameObject end;

	public StrategyController sCtrl;

	void Awake()
	{
		// Finds the scene object by its name, so an object named StrategyController must exist
		// when this component wakes.
		sCtrl = GameObject.Find("StrategyController").GetComponent<StrategyController>();
	}

	public void Show()
	{
		SetFaction();
		SetPower();
		SortingOrder();
		CheckActOver();
	}

	public void SetFaction()
	{
		int faction = fleet.faction;
		Faction fac = Informations.Instance.GetFaction(faction);

		// The back bar grows by 1 unit per 200 max power over a base of 12 and is capped at 112;
		// e.g. TotalPowerMax 4000 gives 32, and 20000 or more reaches the cap.
		int power = (fleet.TotalPowerMax / 200) + 12;
		if (power > 112)
			power = 112;

		// Old sprite and bar children are removed so that repeated calls replace the prefabs
		// instead of stacking them.
		for (int j = fleetSprite.childCount - 1; j >= 0; j--)
		{
			Object.Destroy(fleetSprite.GetChild(j).gameObject);
		}
		for (int j = fleetPowerBack.childCount - 1; j >= 0; j--)
		{
			Object.Destroy(fleetPowerBack.GetChild(j).gameObject);
		}

		int flagShip = Informations.Instance.GetCommander(fleet.commander).flagShip;
		// The prefab is picked by flagship number and the faction's colour style, so each such
		// pair needs a matching resource.
		string spritePath = "Prefabs/Strategy/FleetSprite/fleetSprite" + flagShip.ToString() + "F" + fac.colorStyle.ToString();
		sr = Instantiate(Resources.Load(spritePath)) as GameObject;
		sr.transform.SetParent(fleetSprite, false);


		GameObject powerBackLoad = Instantiate(Resources.Load("Prefabs/UI/Strategy/FleetPowerBack/fleetPowerBack" + fac.colorStyle.ToString())) as GameObject;
		powerBackLoad.transform.SetParent(fleetPowerBack, false);
		powerBackLoad.GetComponent<RectTransform>().sizeDelta = new Vector2(power, 14);

		Faction playFac = Informations.Instance.GetFaction(Controller.playFaction);

		// Outline material is checked in order: own faction, then friend, then listed enemy, else
		// the neutral material.
		if (faction == Controller.playFaction)
		{
			sr.GetComponent<SpriteRenderer>().material = outLinePlayer;
		}
		else
		{
			if (playFac.CheckFriend(faction))
				sr.GetComponent<SpriteRenderer>().material = outLineAlly;
			else
			{
				if (playFac.Enemies.Contains(faction))
					sr.GetComponent<SpriteRenderer>().material = outLineEnemy;
				else
					sr.GetComponent<SpriteRenderer>().material = outLineNone;
			}
		}

		end.SetActive(false);

		if(fleet.faction == Controller.playFaction)
		{
			sr.GetComponent<Animator>().enabled = true;
		}
		else
		{
			sr.GetComponent<Animator>().enabled = false;
			// Stopping the animator leaves the sprite wherever the animation had moved it, so it
			// is reset to its parent's origin.
			sr.transform.localPosition = new Vector3(0, 0, 0);
		}
	}

	public void SetPower()
	{
		// Fill width is power / 200 while that stays at or below 100; above that it becomes 100
		// times the ratio of current to max power, e.g. 30000 of 40000 gives 75.
		int power = fleet.TotalPower / 200;
		if (power > 100)
			power = (int)((float)100 * ((float)fleet.TotalPower / (float)fleet.TotalPowerMax));
		fleetPower.sizeDelta = new Vector2(power, 8);
	}

	public void SortingOrder()
	{
		// Sort value is x minus y: point (5,2) gives 3 and draws above (2,2) with 0; the canvas
		// gets the same value so the bars stay with the sprite.
		sr.GetComponent<SpriteRenderer>().sortingOrder = fleet.point.x - fleet.point.y;
		canvas.sortingOrder = fleet.point.x - fleet.point.y;
	}

	public void CheckActOver()
	{
		// Only player fleets animate, and only while they still have an action; a player fleet
		// that has acted shows the end marker.
		if(fleet.faction == Controller.playFaction)
		{
			if(fleet.actOver)
			{
				end.SetActive(true);
				sr.GetComponent<Animator>().enabled = false;
				sr.transform.localPosition = new Vector3(0, 0, 0);
			}
			else
			{
				end.SetActive(false);
				sr.GetComponent<Animator>().enabled = true;
			}
		}
		else
		{
			end.SetActive(false);
			sr.GetComponent<Animator>().enabled = false;
			sr.transform.localPosition = new Vector3(0, 0, 0);
		}

		sCtrl.ShowFog();
	}
}
