/// <summary>
/// One effect on a troop: the effect's table row and the turns left. The row is the shared table
/// object, so Troop.AddEffect can match a repeat by reference.
/// </summary>
public class TroopEffect
{
    public const int DISARM = 3;
    public const int STUN = 5;
    public const int BARRIER = 8;
    public const int BEEM_FIELD = 9;
    public const int MAGNETIC_FIELD = 10;
    public const int GIDDY = 12;
    public const int DIVING = 15;
    public const int READY_ACTION = 34;
    public const int MORE_ACTION = 35;
    public const int CONCENTRATE = 37;
    public const int QUICKSHOOT = 38;
    public const int ASSASSIN_FLY = 39;
    public const int FIRE = 40;
    public const int LANDMINE = 41;
    public const int CELL_PRODUCTION = 42;
    public const int EW = 44;
    public const int DEFEND = 45;
    public const int BACKSTAGE = 46;
    public const int HIDE_TACTIC = 47;
    public const int QUICKSHOOT_BEEM = 48;
    public const int QUICKSHOOT_PHY = 49;
    public const int KEYENCHER = 50;
    public const int SWING = 51;
    public const int MOBILIZE = 52;
    public const int RETALIATION = 53;
    public const int RAILGUN = 54;
    public const int CONVERGING_GUARD = 55;
    public const int DAWN = 56;
    public const int GUIDE = 57;
    public const int LANDMINE_TACTICS = 58;
    public const int RAILGUN_EX = 59;
    public const int FLAGSHIP_GUIDE = 60;
    public const int AUTISM = 61;
    public const int PARASITIC = 62;
    public const int MENTALLY_POWER = 63;
    public const int BETRAY = 65;
    public const int DOOM = 67;
    public const int LOMBARDY = 68;
    public const int ALLSPEED_BOOST = 69;

    public UnitEffect effect;
    public int time;

    /// <summary>
    /// No duration: used for the buffs shown in a fight, where a time of 0 hides the turn count.
    /// </summary>
    public TroopEffect(int id) : this(id, 0)
    {
    }

    public TroopEffect(int id, int time)
    {
        effect = Informations.Instance.GetUnitEffect(id);
        this.time = time;
    }
}
