/*
 * Base for battle states: Awake fetches the BattleController on the same GameObject, which every
 * subclass uses as owner.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
using DG.Tweening;

public class BattleState : State
{
    protected BattleController owner;

    protected virtual void Awake()
    {
        owner = GetComponent<BattleController>();
    }
}
