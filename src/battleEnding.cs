/// <summary>
/// Battle results passed as int to BattleController.DoBattleReport: 0 the defender lost, 2 the
/// attacker lost.
/// </summary>
public enum battleEnding
{
    defenceFailed = 0,
    attackFailed = 2
}
