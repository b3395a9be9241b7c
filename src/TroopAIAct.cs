/// <summary>
/// Holds one candidate action for a troop: its score, position, action type, skill order, direction
/// and target. The score-only constructor leaves position and target at (-1, -1) and direction at
/// -1. Check overwrites every field with another candidate's only when that one scores strictly
/// higher, so passing candidates in turn keeps the best and a tie keeps the earlier one.
/// </summary>
public class TroopAIAct
{
    public int score;//分数
    public Troop troop;//使用者
    public Point point = new Point(-1, -1);//位置
    public int actType;//行动类型
    public int actOrder;//技能序号
    public int dir = -1;//方向
    public Point target = new Point(-1, -1);//目标

    public TroopAIAct(int scoreIn)
    {
        score = scoreIn;
    }
     
    public TroopAIAct(int scoreIn, Troop troopIn, Point pointIn, int actTypeIn, int actOrderIn, int dirIn, Point targetIn)
    {
        score = scoreIn;
        troop = troopIn;
        point = pointIn;
        actType = actTypeIn;
        actOrder = actOrderIn;
        dir = dirIn;
        target = targetIn;
    }

    public void Check(TroopAIAct act)
    {
        if(act.score > score)
        {
            score = act.score;
            troop = act.troop;
            point = act.point;
            actType = act.actType;
            actOrder = act.actOrder;
            dir = act.dir;
            target = act.target;
        }
    }
}
