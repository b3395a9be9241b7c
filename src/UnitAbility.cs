using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Actived skill of the unit.
/// </summary>
public class UnitAbility
{
    /// <summary>
    /// The id.
    /// </summary>
    public int id;

    /// <summary>
    /// Stored as an int, so it holds a number such as an id, not display text.
    /// </summary>
    public int name;

    public int info;

    /// <summary>
    /// Energy cost.
    /// </summary>
    public int energy;

    /// <summary>
    /// The range type.
    /// </summary>
    public int rangeType;

    /// <summary>
    /// The range.
    /// </summary>
    public int range;

    /// <summary>
    /// Target type.
    /// </summary>
    public int target;

    /// <summary>
    /// Effect range .
    /// </summary>
    public int effectRange;

    /// <summary>
    /// <c>true</c> if is act; <c>false</c> otherwise.
    /// </summary>
    public bool isAct;

    /// <summary>
    /// Leaves every field at its default: zero for the ints and false for isAct.
    /// </summary>
    public UnitAbility()
    {
    }

    /// <summary>
    /// Field-by-field copy of every field, so the new ability can be changed without touching the
    /// source; a null copy throws before any field is set.
    /// </summary>
    public UnitAbility(UnitAbility copy)
    {
        id = copy.id;
        name = copy.name;
        info = copy.info;
        energy = copy.energy;
        rangeType = copy.rangeType;
        range = copy.range;
        target = copy.target;
        effectRange = copy.effectRange;
        isAct = copy.isAct;
    }
}
