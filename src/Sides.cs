/// <summary>
/// The four battle sides. None marks a troop that is not tempted (Troop.tempSide).
/// </summary>
public enum Sides
{
    None,
    Player,
    PlayerAid,
    Enemy,
    EnemyAid
}
