/*
 * Plain data holder: a planet id, a sprite holder and a selection marker.
 */
using UnityEngine;

public class PlanetIcon : MonoBehaviour
{
	public int id;
	public RectTransform spriteBack;
	public GameObject selected;
}
