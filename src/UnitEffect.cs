using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Unit effect after weapon damaged.
/// </summary>
public class UnitEffect
{
    /// <summary>
    /// The id.
    /// </summary>
    public int id;

    /// <summary>
    /// Like info below, this is an int rather than text, so it names nothing by itself.
    /// </summary>
    public int name;

    public int info;

    /// <summary>
    /// <c>true</c> if is bad effect.
    /// </summary>
    public bool badEffect;

    /// <summary>
    /// Show the effect in battle.
    /// </summary>
    public bool showInBattle = false;

    /// <summary>
    /// Show the effect in fight.
    /// </summary>
    public bool showInFight = false;

    /// <summary>
    /// Both show flags stay false unless set after construction.
    /// </summary>
    public UnitEffect()
    {
    }
}
