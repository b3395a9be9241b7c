/// <summary>
/// Effect ids used by the auto battle.
/// </summary>
public static class TroopEffectType
{
    /// <summary>
    /// Fire: -100 power at each upkeep.
    /// </summary>
    public const int NuclearHit = 1;

    /// <summary>
    /// -10% of max power at each upkeep.
    /// </summary>
    public const int Corrosion = 2;

    /// <summary>
    /// Added by the supply action.
    /// </summary>
    public const int Tag = 64;
}
