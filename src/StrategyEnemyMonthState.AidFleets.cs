/*
 * Adds to the enemy-month state a list of fleets, which starts empty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class StrategyEnemyMonthState : StrategyState
{
    private List<Fleet> aidFleets = new List<Fleet>();
}
