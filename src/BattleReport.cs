/// <summary>
/// A battle handed between the strategy map and the battle. result: 0 the attacker won, 1 the
/// defender held, 2 the attacker lost or fled.
/// </summary>
public class BattleReport
{
    public Fleet attackFleet;
    public Fleet defenceFleet;
    public Fleet attackAidFleet;
    public Fleet defenceAidFleet;
    public int planetId;
    public int result;
    public int noPlanetFleetType;
}
