/// <summary>
/// Effect ids checked by the fight scenes.
/// </summary>
public static class SideSceneState
{
    /// <summary>
    /// Diving, the same id as TroopEffect.DIVING.
    /// </summary>
    public const int DiveControl = 15;
}
