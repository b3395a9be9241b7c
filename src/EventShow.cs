/*
 * Rebuilds an event scene. It clears the room, shadow and NPC holders, picks a room layout from
 * the faction, then spawns up to four NPC models with shadows and records which id stands in each
 * slot. Speak later uses those ids to animate the matching model, so Show has to run with a
 * positive faction before Speak, because Speak reads the array Show creates.
 */
using UnityEngine;
using UnityEngine.UI;

public class EventShow : MonoBehaviour
{
	/// <summary>
	/// Start places for every layout, in blocks of four per family.
	/// </summary>
	public RectTransform[] npcPlaces = new RectTransform[28];

	public RectTransform roomBack;

	public RectTransform[] shadows;
	public RectTransform[] npcs;
	public RectTransform[] npcBeginPlaces;

	private int[] commanders;
	
	public void Show(int fa,int npc0,int npc1,int npc2,int npc3)
	{
		int family;
		for (int i = roomBack.childCount - 1; i >= 0; i--)
		{
			Destroy(roomBack.GetChild(i).gameObject);
		}

		for (int j = 0; j < 4; j++)
		{
			for (int i = shadows[j].childCount - 1; i >= 0; i--)
			{
				Destroy(shadows[j].GetChild(i).gameObject);
			}
		}
		
		for (int j = 0; j < 4; j++)
		{
			for (int i = npcs[j].childCount - 1; i >= 0; i--)
			{
				Destroy(npcs[j].GetChild(i).gameObject);
			}
		}
		
		// family starts as the faction's side and is set to 0 for factions 1 and 19, and for
		// factions 2 to 5 and 18 once their paired history flag is set; it selects the room
		// prefab, the shadow prefab and the block of start places.
		family = Informations.Instance.GetFaction(fa).factionSide;
		switch (fa)
		{
			case 1:
				family = 0;
				break;
			case 19:
				family = 0;
				break;
			default:
				if ((fa == 2 && Controller.historyEvents[7]) || (fa == 3 && Controller.historyEvents[8]) || (fa == 4 && Controller.historyEvents[9]) || (fa == 5 && Controller.historyEvents[10]) || (fa == 18 && Controller.historyEvents[6]))
				{
					family = 0;
				}
				break;
		}
		// With fa of zero or below, every slot stays empty and commanders is not replaced.
		if (fa > 0)
		{
			commanders = new int[4];
			string path1 = "Prefabs/UI/EventShow/Rooms/room";
			string path2 = "Prefabs/UI/EventShow/Shadows/shadow";
			string path3 = string.Concat(path1, family);
			path2 = string.Concat(path2, family);
			((GameObject) Instantiate(Resources.Load(path3))).transform.SetParent(roomBack, false);
			// Each family owns four consecutive entries: family 2 copies places 8 to 11 into the
			// four start slots, so with the default 28 entries, family values 0 to 6 fit.
			int start = family * 4;
			for (int posi = 0; posi < 4; posi++)
			{
				int nn = start + posi;
				npcBeginPlaces[posi].localPosition = npcPlaces[nn].localPosition;
			}

			string npcName = "Prefabs/UI/EventShow/NPCs/npcModel";
			// A positive id loads the model prefab named with that id, plus a shadow from the
			// family's prefab, and gives both the slot index that picks their sprite; slots 1 to 3
			// below repeat this.
			if (npc0 > 0)
			{
				GameObject p = (GameObject) Instantiate(Resources.Load(string.Concat(npcName, npc0)));
				p.transform.SetParent(npcs[0], false);
				p.GetComponent<EventNPC>().Show(0);
					
				GameObject u = (GameObject) Instantiate(Resources.Load(path2));
				u.transform.SetParent(shadows[0], false);
				u.GetComponent<EventShadow>().Show(0);
				commanders[0] = npc0;
			}

			if (npc1 > 0)
			{
				GameObject p = (GameObject) Instantiate(Resources.Load(string.Concat(npcName, npc1)));
				p.transform.SetParent(npcs[1], false);
				p.GetComponent<EventNPC>().Show(1);
					
				GameObject u = (GameObject) Instantiate(Resources.Load(path2));
				u.transform.SetParent(shadows[1], false);
				u.GetComponent<EventShadow>().Show(1);
				commanders[1] = npc1;
			}

			if (npc2 > 0)
			{
				GameObject p = (GameObject) Instantiate(Resources.Load(string.Concat(npcName, npc2)));
				p.transform.SetParent(npcs[2], false);
				p.GetComponent<EventNPC>().Show(2);
					
				GameObject u = (GameObject) Instantiate(Resources.Load(path2));
				u.transform.SetParent(shadows[2], false);
				u.GetComponent<EventShadow>().Show(2);
				commanders[2] = npc2;
			}

			if (npc3 > 0)
			{
				GameObject p = (GameObject) Instantiate(Resources.Load(string.Concat(npcName, npc3)));
				p.transform.SetParent(npcs[3], false);
				p.GetComponent<EventNPC>().Show(3);
					
				GameObject u = (GameObject) Instantiate(Resources.Load(path2));
				u.transform.SetParent(shadows[3], false);
				u.GetComponent<EventShadow>().Show(3);
				commanders[3] = npc3;
			}
		}
	}

	/// <summary>
	/// Finds the first slot holding this id that still has an EventNPC child and runs its speaking
	/// animation; ids of zero or below never match, and the coroutine runs on this component.
	/// </summary>
	public void Speak(int id)
	{
		for (int i = 0; i < 4; i++)
		{
			if (commanders[i] > 0 && commanders[i] == id && npcs[i].GetComponentInChildren<EventNPC>())
			{
				StartCoroutine(npcs[i].GetComponentInChildren<EventNPC>().SpeakShow(i));
				break;
			}
		}
	}
}
