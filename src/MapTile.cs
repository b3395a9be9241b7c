/// <summary>
/// One cell of the battle map and the troop standing on it.
/// </summary>
public class MapTile
{
    public Point point;
    public Troop troop;
    public bool discover;

    /// <summary>
    /// Reefs give 0.1.
    /// </summary>
    public float cover;

    /// <summary>
    /// Share of max power and energy restored each turn; orbit cells give 0.05.
    /// </summary>
    public float powerRecover;
    public float energyRecover;
    public bool isReef;
    public bool orbit;
}
