/// <summary>
/// Weapon ids (UnitWeapon.id) that the fight animations switch on.
/// </summary>
public enum UnitWeaponType
{
    Beam = 1,
    CannonMissile = 6,
    MissileMissile = 7,
    FortifyMissile = 8,
    RailgunMissile = 9,
    Wave = 10,
    EdgedSoldier = 11,
    AxeSoldier = 12,
    SpearSoldier = 13,
    DaggerSoldier = 14,
    HalberdSoldier = 15,
    SwordSoldier = 16,
    TitanSoldier = 17,
    RamShip = 19,
    DrillShip = 20
}
