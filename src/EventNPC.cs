/*
 * Swaps a portrait between its normal and speaking sprite sets, indexed by the slot it stands in.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class EventNPC : MonoBehaviour
{
	private int currentStand;
	public Sprite[] normalSprites;
	public Sprite[] speakSprites;
	
	public void Show(int stand)
	{
		GetComponent<Image>().sprite = normalSprites[stand];
	}

	/// <summary>
	/// Shows the speaking sprite for one second and then returns to the normal one; it has to be
	/// run as a coroutine.
	/// </summary>
	public IEnumerator SpeakShow(int stand)
	{
		GetComponent<Image>().sprite = speakSprites[stand];
		yield return new WaitForSeconds(1);
		GetComponent<Image>().sprite = normalSprites[stand];
	}
}
