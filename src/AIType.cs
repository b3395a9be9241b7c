/// <summary>
/// Behaviour of a computer-run side in battle.
/// </summary>
public enum AIType
{
    None,
    NormalAttack,
    NormalDefence,
    ActiveDefence
}
