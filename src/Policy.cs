/*
 * Plain record for a policy: learning time, cost, icon and layout position.
 */
using UnityEngine;

public class Policy
{
    public int id;
    public int name;
    public int info;
    public int icon;
    public int needTime;
    public int cost;
    public Point pos;
    public int unitPaper;
}
