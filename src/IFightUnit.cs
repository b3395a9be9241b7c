using System.Collections;

/// <summary>
/// The fight-view animation of one unit type (FightUnit1..99), found on the fight prefab.
/// </summary>
public interface IFightUnit
{
    void SetTroop(Troop t);
    IEnumerator Move();
    IEnumerator Stand();
    IEnumerator Attack(int weaponOrder);
    IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge);
    int SoldierNum();
}
