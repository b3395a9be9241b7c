using UnityEngine;

/// <summary>
/// Fog over one battle tile, shown until the tile is discovered.
/// </summary>
public class Fog : MonoBehaviour
{
    public Point point;
    private BattleController battleCtrl;

    private void Awake()
    {
        battleCtrl = GameObject.Find("Board").GetComponent<BattleController>();
    }

    public void CheckSprite()
    {
        GetComponent<SpriteRenderer>().enabled = !battleCtrl.GetTile(point).discover;
    }
}
