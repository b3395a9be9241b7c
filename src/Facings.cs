/// <summary>
/// Where an attacker stands relative to the target's facing (FacingsExtensions.GetFacing).
/// </summary>
public enum Facings
{
    Front,
    Side,
    Back
}
