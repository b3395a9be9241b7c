/*
 * Sets a shadow image from its sprite array by slot index.
 */
using UnityEngine;
using UnityEngine.UI;

public class EventShadow : MonoBehaviour
{
	public Sprite[] shadowSprites;
	
	public void Show(int stand)
	{
		GetComponent<Image>().sprite = shadowSprites[stand];
	}
}
