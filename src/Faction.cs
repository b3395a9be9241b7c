/*
 * Keeps one faction's state and the rules that change it: learning policies, costs, diplomacy,
 * prestige, governors and AI event checks. Other factions, planets, commanders and policies are
 * looked up by id through Informations.Instance. Diplomatic methods edit both sides' allies,
 * vassals, enemies, suzerain, relationTable and peaceTime so that the two factions agree. A policy
 * of order n (1 to 30) lives at policyStatus[n - 1], and learned == 2 means learned, so most
 * id-specific bonuses test that value. When the player's faction pays or receives gold or supply,
 * the running totals on Informations (policyGold, diplomacyGold, diplomacySupply) change with it.
 */
using System.Collections.Generic;
using UnityEngine;

//文件说明：势力相关数据类
//文件名：Faction

public class Faction
{
    //id
    public int id;
    //名称
    public int name;
    //简介
    public int info;
    //存在标志 0不存在，1存在
    public int active;
    //势力定位
    public int factionSide;
    //隶属势力
    public List<int> vassals = new List<int>();
    //同盟势力
    public List<int> allies = new List<int>();
    //敌对势力
    public List<int> enemies = new List<int>();
    //上主势力
    public int suzerain;
    //声誉 0~999
    public int prestige;
    //黄金储备
    public int gold;
    //军需储备
    public int supply;
    //舰队列表
    public List<Fleet> fleets = new List<Fleet>();
    //领袖指挥官
    public int leader;
    //领袖头衔
    public int leaderTitle;
    //所属星域列表
    public List<int> planets = new List<int>();
    //政策id
    public int policyId;
    //政策学识情况
    public PolicyStatus[] policyStatus;
    //建筑队列（要塞等）
    public List<int> buildableForts = new List<int>();
    //建造队列（舰船）
    public List<int> buildableUnits = new List<int>();
    //势力间好感度
    public Dictionary<int, int> relationTable = new Dictionary<int, int>();
    //旗舰
    public int flagShip;
    /// <summary>
    /// One flag per faction id, sized by Informations.factionNum when the object is built, like
    /// peaceTime below; any faction id used as an index must stay below that count.
    /// </summary>
    public bool[] diplomacyOver = new bool[Informations.factionNum];
    //和平协议剩余时间
    public int[] peaceTime = new int[Informations.factionNum];
    //开局对话
    public int startDialogue;
    //战败后剧情
    public int battleFallDialogue;
    //俘虏
    public List<int> prisoners = new List<int>();
    //贸易记录
    public int[] tradeLog = new int[5];
    //主持内政官
    public int counsellor;
    //主持军务官
    public int marshal;
    //样式
    public int colorStyle;
    /// <summary>
    /// 获取能学的政策
    /// </summary>
    /// <returns></returns>
    public List<int> GetAblePolicy()

    {
        // Policies sit on a grid given by pos.x (column) and pos.y (row), and orders 1 to 4 are
        // treated as the first layer. An unlearned first-layer policy is offered. A learned one
        // opens row-2 policies whose column is within one of its own. From row 3 on, only the same
        // column below a learned policy is checked. Example: learned root at x=2 with an unlearned
        // row-2 policy at x=3 adds that row-2 order. The list is not deduplicated, so a row-2
        // policy next to two learned roots is added once for each.
        List<int> list = new List<int>();
        for (int i = 1; i <= 4; i++)
        {
            // i is the policy order and ii its index into policyStatus; the deeper loops keep the
            // same order/index pairing.
            int ii = i - 1;
            Policy p1 = Informations.Instance.GetPolicy(policyId, i);
            //已学
            if (policyStatus[ii].learned == 2)
            {
                //第二层
                for (int j = 5; j <= 30; j++)
                {
                    // Each deeper layer scans from a higher start order (5, 9, 13, 17, 21) up to
                    // 30 and keeps only entries whose pos.y matches that layer.
                    int jj = j - 1;
                    Policy p2 = Informations.Instance.GetPolicy(policyId, j);
                    //第二行  大于等于-1 小于等于1相邻都算
                    if (p2.pos.y == 2 && p2.pos.x >= p1.pos.x - 1 && p2.pos.x <= p1.pos.x + 1)
                    {
                        // A learned row-2 policy is not offered itself; instead the search goes
                        // down its column into row 3.
                        if (policyStatus[jj].learned == 2)
                        {
                            //第三层
                            for (int k = 9; k <= 30; k++)
                            {
                                int kk = k - 1;
                                Policy p3 = Informations.Instance.GetPolicy(policyId, k);
                                //第三行   仅依赖上层联动
                                if (p3.pos.y == 3 && p3.pos.x == p2.pos.x)
                                {
                                    if (policyStatus[kk].learned == 2)
                                    {

                                        //第四层
                                        for (int l = 13; l <= 30; l++)
                                        {
                                            int ll = l - 1;
                                            Policy p4 = Informations.Instance.GetPolicy(policyId, l);
                                            if (p4.pos.y == 4 && p4.pos.x == p3.pos.x)
                                            {
                                                if (policyStatus[ll].learned == 2)
                                                {
                                                    //第5层
                                                    for (int m = 17; m <= 30; m++)
                                                    {
                                                        int mm = m - 1;
                                                        Policy p5 = Informations.Instance.GetPolicy(policyId, m);
                                                        if (p5.pos.y == 5 && p5.pos.x == p4.pos.x)
                                                        {
                                                            if (policyStatus[mm].learned == 2)
                                                            {

                                                                //第6层
                                                                for (int n = 21; n <= 30; n++)
                                                                {
                                                                    int nn = n - 1;
                                                                    Policy p6 = Informations.Instance.GetPolicy(policyId, n);
                                                                    // Row 6 is the last layer, so a learned row-6 policy
                                                                    // adds nothing and only unlearned ones are offered.
                                                                    if (p6.pos.y == 6 && p6.pos.x == p5.pos.x && policyStatus[nn].learned != 2)
                                                                    {
                                                                        list.Add(n);
                                                                    }
                                                                }

                                                            }
                                                            else
                                                            {
                                                                list.Add(m);
                                                            }
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    list.Add(l);
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        list.Add(k);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // The first unlearned policy on a branch is the frontier, so it is
                            // offered and nothing below it is searched.
                            list.Add(j);
                        }
                    }
                }
            }
            else
            {
                // An unlearned first-layer policy is offered, and the policies beneath it are not
                // looked at.
                list.Add(i);
            }
        }

        // Orders come out in search order, not sorted, and may repeat as described above.
        return list;
    }
    /// <summary>
    /// 传入势力id 返回是否盟友
    /// </summary>
    public bool CheckFriend(int target)
    {
        // Every check runs even after one has matched, and the result only moves from false to
        // true. Friends are direct allies, vassals, the suzerain, anything the suzerain counts as
        // a friend, and vassals of any ally. Example: A is a vassal of B and B is allied with C,
        // so A.CheckFriend(C) is true through B's CheckFriend.
        bool stop = false;
        // The target > 0 guard keeps a suzerain value of 0 or -1 (no suzerain) from matching an
        // id.
        if (allies.Contains(target) || vassals.Contains(target) || (target > 0 && suzerain == target))
        {
            stop = true;
        }

        // This recursive call walks up the chain of suzerains, so a vassal inherits its overlord's
        // friends.
        if (suzerain > 0 && Informations.Instance.GetFaction(suzerain).CheckFriend(target))
        {
            stop = true;
        }

        if (allies.Count > 0)
        {
            for (int i = allies.Count - 1; i >= 0; i--)
            {
                if (Informations.Instance.GetFaction(allies[i]).vassals.Contains(target))
                {
                    stop = true;
                }
            }
        }

        return stop;
    }
    /// <summary>
    /// 获取敌对势力ID(包括上主)
    /// </summary>
    /// <value></value>
    public List<int> Enemies
    {
        get
        {
            // Built fresh on every read. A faction with a suzerain uses only the suzerain's
            // Enemies, found recursively, and its own enemies list is ignored. Without one, it is
            // its own enemies plus each enemy's vassals, and an id can appear twice if it is both.
            List<int> list = new List<int>();
            // suzerain <= 0 means independent; the diplomacy methods use -1 for this.
            if (suzerain > 0)
            {
                Faction f = Informations.Instance.GetFaction(suzerain);
                for (int i = f.Enemies.Count - 1; i >= 0; i--)
                {
                    list.Add(f.Enemies[i]);
                }
            }
            else
            {
                for (int i = 0; i < enemies.Count; i++)
                {
                    list.Add(enemies[i]);
                    if (Informations.Instance.GetFaction(enemies[i]).vassals.Count > 0)
                    {
                        for (int j = Informations.Instance.GetFaction(enemies[i]).vassals.Count - 1; j >= 0; j--)
                        {
                            list.Add(Informations.Instance.GetFaction(enemies[i]).vassals[j]);
                        }
                    }
                }
            }
            return list;
        }
    }
    /// <summary>
    /// 获取地方(有开发权)最大恒星系
    /// </summary>
    public int GetGreatestPlanet()
    {
        // Picks the owned planet with the largest tradeMax + industryMax + defenceMax. Strict >
        // keeps the first of tied planets. Example: sums 300, 500, 500 give the second planet.
        // Returns 0 when the faction has no planets.
        int r = 0;
        int max = 0;
        for (int i = 0; i < planets.Count; i++)
        {
            Planet p = Informations.Instance.GetPlanet(planets[i]);
            int s = p.tradeMax + p.industryMax + p.defenceMax;
            if (max < s)
            {
                max = s;
                r = planets[i];
            }
        }

        return r;
    }
    /// <summary>
    /// 获取主持内政官
    /// </summary>
    /// <returns></returns>
    public int GetCounsellor()
    {
        // A faction with exactly one fleet uses its leader. Otherwise an appointed counsellor (>
        // 0) wins. Failing that, the non-leader fleet commander with the highest administer is
        // picked.
        if (fleets.Count == 1)
        {
            return leader;
        }
        else if (counsellor > 0)
        {
            return counsellor;
        }
        else
        {
            // Both start at 1, so a commander needs administer above 1 to be picked. With no such
            // commander, or no fleets at all, the result is commander id 1.
            int rt = 1;
            int max = 1;
            // The scan runs from the last fleet back, and strict > means that among ties the later
            // fleet in the list wins.
            for (int i = fleets.Count - 1; i >= 0; i--)
            {
                int c = fleets[i].commander;
                if (c != leader && Informations.Instance.GetCommander(c).administer > max)
                {
                    rt = c;
                    max = Informations.Instance.GetCommander(c).administer;
                }
            }
            return rt;
        }
    }
    /// <summary>
    /// 获取主持军务官
    /// </summary>
    /// <returns></returns>
    public int GetChiefStaff()
    {
        // Follows the same order as GetCounsellor but ranks by military. It also skips whoever
        // GetCounsellor returns, so the two roles go to different commanders when there are enough
        // fleets.
        if (fleets.Count == 1)
        {
            return leader;
        }
        else if (marshal > 0)
        {
            return marshal;
        }
        else
        {
            int co = GetCounsellor();
            // Same start values as in GetCounsellor: military must exceed 1, and the fallback
            // result is id 1.
            int rt = 1;
            int max = 1;
            for (int i = fleets.Count - 1; i >= 0; i--)
            {
                int c = fleets[i].commander;
                if (c != leader && c != co && Informations.Instance.GetCommander(c).military > max)
                {
                    rt = c;
                    max = Informations.Instance.GetCommander(c).military;
                }
            }
            return rt;
        }
    }
    /// <summary>
    /// 获取要塞建设费用
    /// </summary>
    public int GetFortCost(int fortId)
    {
        // Base cost is the unit type's buildGold. Each check pairs one faction id with one learned
        // policy, and the ids 2, 6, 8, 9 and 14 differ, so at most one discount applies. Example:
        // buildGold 1000 for faction 9 with policy order 1 learned gives 1000 * 0.85 = 850. The
        // cast truncates.
        int c = Informations.Instance.GetUnitTypeData(fortId).buildGold;
        double n = 1.00;
        if (id == 2 && policyStatus[4].learned == 2)
        {
            n -= 0.20;
        }
        if (id == 6 && policyStatus[5].learned == 2)
        {
            n -= 0.20;
        }
        if (id == 8 && policyStatus[12].learned == 2)
        {
            n -= 0.20;
        }
        if (id == 9 && policyStatus[0].learned == 2)
        {
            n -= 0.15;
        }
        if (id == 14 && policyStatus[18].learned == 2)
        {
            n -= 0.20;
        }
        return (int)(c * n);
    }
    /// <summary>
    /// 获取商贸费用
    /// </summary>
    public int GetTradeCost() {
         // Flat discount of 100 from Informations.costTrade: faction 6 with policy order 1, or
         // faction 7 with policy order 5. Only one can apply, since the ids differ.
         int c = Informations.costTrade;
        if (id == 6 && policyStatus[0].learned == 2)
        {
            c -= 100;
        }
        if (id == 7 && policyStatus[4].learned == 2)
        {
            c -= 100;
        }
        return c;
    }
    /// <summary>
    /// 获取工业费用
    /// </summary>
    public int GetIndustryCost()
    {
        // Faction 14 with policy order 6 learned pays 100 less than Informations.costIndustry.
        int c = Informations.costIndustry;
        if (id == 14 && policyStatus[5].learned == 2)
        {
            c -= 100;
        }
        return c;
    }
    /// <summary>
    /// 获取抚民费用
    /// </summary>
    public int GetLoyaltyCost()
    {
        // Faction 5 with policy order 12 learned pays 300 less than Informations.costLoyalty.
        int c = Informations.costLoyalty;
        if (id == 5 && policyStatus[11].learned == 2)
        {
            c -= 300;
        }
        return c;
    }
    /// <summary>
    /// 获取防务费用
    /// </summary>
    public int GetDefenceCost()
    {
        // Faction 4 with policy order 13 learned pays 300 less than Informations.costdefence.
        int c = Informations.costdefence;
        if (id == 4 && policyStatus[12].learned == 2)
        {
            c -= 300;
        }
        return c;
    }
    /// <summary>
    /// 获取政策耗时
    /// </summary>
    public int GetPolicyNeedMonth(int order)
    {
        // Base months come from the policy's needTime. Factions 7, 13 and 15 each lose one month
        // with their own learned policy, so the total cut is at most one month.
        int n = Informations.Instance.GetPolicy(policyId, order).needTime;
        if (id == 7 && policyStatus[12].learned == 2)
        {
            n--;
        }
        if (id == 13 && policyStatus[12].learned == 2)
        {
            n--;
        }
        if (id == 15 && policyStatus[19].learned == 2)
        {
            n--;
        }
        return n;
    }
    /// <summary>
    /// 获取政策价格
    /// </summary>
    public int GetPolicyNeedGold(int order)
    {
        // Multiplier d starts at 1.0. Factions 1, 9 and 14 lose 0.3, 0.2 or 0.3 with their own
        // learned policy. Then every fleet whose commander has talent 5 takes another 0.10, lost
        // fleets included. Example: cost 2000, faction 1 with policy order 19, one such fleet
        // gives d = 0.6 and 1200.
        int n = Informations.Instance.GetPolicy(policyId, order).cost;
        double d = 1.00;
        if (id == 1 && policyStatus[18].learned == 2)
        {
            d -= 0.3;
        }
        if (id == 9 && policyStatus[11].learned == 2)
        {
            d -= 0.2;
        }
        if (id == 14 && policyStatus[12].learned == 2)
        {
            d -= 0.3;
        }
        foreach (Fleet f in fleets)
        {
            if (Informations.Instance.GetCommander(f.commander).talent==5)
            {
                d -= 0.10;
            }
        }
        // Truncated to an int before the AI division, so an AI faction in the example above pays
        // 1200 / 10 = 120.
        n = (int)(n * d);
        // Only the player's faction pays the full price; every other faction pays a tenth, using
        // integer division.
        if (id != Controller.playFaction)
        {
            n = n / 10;
        }
        return n;
    }
    /// <summary>
    /// 学习政策
    /// </summary>
    public void StartPolicy(int order)
    {
        // The price and duration come from GetPolicyNeedGold and GetPolicyNeedMonth at start time.
        // Gold is taken with no balance check, so callers decide whether the faction can afford
        // it.
        int n = GetPolicyNeedGold(order);
        gold -= n;
        // learned = 1 marks the policy as in progress, with learningTime set from the month cost.
        // It only counts for the bonuses in this class once something sets it to 2.
        policyStatus[order - 1].learned = 1;
        policyStatus[order - 1].learningTime = GetPolicyNeedMonth(order);
        // The player's policy spending is also taken off Informations.policyGold.
        if (id == Controller.playFaction)
        {
            Informations.Instance.policyGold -= n;
        }
    }
    /// <summary>
    /// 获取势力总兵力
    /// </summary>
    /// <returns></returns>
    public int TotalPower()
    {
        // Only fleets with lost == 0 add their TotalPower.
        int r = 0;
        for (int i = fleets.Count - 1; i >= 0; i--)
        {
            if (fleets[i].lost == 0)
            {
                r += fleets[i].TotalPower;
            }
        }
        return r;
    }
    /// <summary>
    /// 获取联合势力（隶属）兵力
    /// </summary>
    /// <returns></returns>
    public int TotalAlliancePower()
    {
        // Adds each direct vassal's own TotalPower. Vassals of vassals are not counted.
        int r = TotalPower();
        if (vassals.Count > 0)
        {
            foreach (int v in vassals)
            {
                r += Informations.Instance.GetFaction(v).TotalPower();
            }
        }
        return r;
    }
    /// <summary>
    /// 获取势力总资源
    /// </summary>
    /// <returns></returns>
    public int TotalResource()
    {
        // Gold and supply summed one to one.
        return gold + supply;
    }
    /// <summary>
    /// 初始化势力关系
    /// </summary>
    public int InitRelation(int facionId)
    {
        // Starting relation is 80 minus the leader's PersonalityDValue toward the other faction's
        // leader. Example: a value of 30 gives 50. The result is not clamped here.
        Commander c = Informations.Instance.GetCommander(leader);
        return 80 - c.PersonalityDValue(Informations.Instance.GetFaction(facionId).leader);
    }
    /// <summary>
    /// 修改势力间关系
    /// </summary>
    public void ModifyRelation(int factionId, int value)
    {
        // Nothing happens unless this faction already has a relationTable entry for factionId. The
        // same value is then applied to both sides, each clamped to 0 to 100. The other side
        // changes only if it has an entry for this id.
        if (relationTable.ContainsKey(factionId))
        {
            relationTable[factionId] = Mathf.Clamp(relationTable[factionId] + value, 0, 100);
            Faction f = Informations.Instance.GetFaction(factionId);
            if (f.relationTable.ContainsKey(id))
            {
                f.relationTable[id] = Mathf.Clamp(f.relationTable[id] + value, 0, 100);
            }
        }
    }
    /// <summary>
    /// 修改势力声望
    /// </summary>
    public void ModifyPrestige(int value)
    {
        // Prestige is kept within 0 to 999.
        prestige = Mathf.Clamp(prestige + value, 0, 999);
    }
    /// <summary>
    /// 获取赠款
    /// </summary>
    public int GetOfferGold()
    {
        // Only a faction with at least 1000 gold offers anything; below that the result is 0.
        int num = 0;
        if (gold >= 1000)
        {
            // gold * 0.001 * 100 is a tenth of the gold, then clamped to 500 to 5000. Example:
            // 1000 gold gives 100, raised to 500. 20000 gives 2000. 80000 gives 5000.
            num = (int)(gold * 0.001 * 100);
            num = Mathf.Clamp(num, 500, 5000);
        }
        return num;
    }
    /// <summary>
    /// 获取赠款
    /// </summary>
    public int GetOfferSupply()
    {
        // Same rule as GetOfferGold applied to supply: 0 below 1000, otherwise a tenth clamped to
        // 500 to 5000.
        int num = 0;
        if (supply >= 1000)
        {
            num = (int)(supply * 0.001 * 100);
            num = Mathf.Clamp(num, 500, 5000);
        }
        return num;
    }
    /// <summary>
    /// 赠款势力改变好感度
    /// </summary>
    public int OfferGoldModifyRelation(int factionId)
    {
        // Moves GetOfferGold's amount from this faction to the target, then raises the relation by
        // an amount that grows with the gift.
        int num = GetOfferGold();
        gold -= num;
        Informations.Instance.GetFaction(factionId).gold += num;
        // Both sides of the player check can run only if a faction gives to itself. Otherwise the
        // player's diplomacyGold total moves by the amount given or received.
        if (id == Controller.playFaction)
        {
            Informations.Instance.diplomacyGold -= num;
        }
        if (factionId == Controller.playFaction)
        {
            Informations.Instance.diplomacyGold += num;
        }
        // Relation gain is 5 plus 1 per 500 above 500, capped at 15. Example: 2000 gives 5 + 3 =
        // 8, and 5000 gives 14. With under 1000 gold, num is 0 and v works out to 4.
        int v = 5 + (num - 500) / 500;
        if (v > 15)
        {
            v = 15;
        }
        // Multiplier c adds 1.0 for faction 1 with policy order 5, and 1.0 per fleet whose
        // commander has talent 21. In the example, 8 becomes 16 with the policy. ModifyRelation
        // still clamps the stored value.
        double c = 1.0;
        if (id == 1 && policyStatus[4].learned == 2)
        {
            c += 1.0;
        }
        foreach (Fleet f in fleets)
        {
            if (Informations.Instance.GetCommander(f.commander).talent == 21)
            {
                c += 1.0;
            }
        }
        v = (int)(v * c);
        ModifyRelation(factionId, v);
        return v;
    }
    /// <summary>
    /// 赠款势力改变好感度
    /// </summary>
    public int OfferSupplyModifyRelation(int factionId)
    {
        // Supply version of OfferGoldModifyRelation: same transfer, same player-total tracking on
        // diplomacySupply, and the same gain formula and multipliers.
        int num = GetOfferSupply();
        supply -= num;
        Informations.Instance.GetFaction(factionId).supply += num;
        if (id == Controller.playFaction)
        {
            Informations.Instance.diplomacySupply -= num;
        }
        if (factionId == Controller.playFaction)
        {
            Informations.Instance.diplomacySupply += num;
        }
        int v = 5 + (num - 500) / 500;
        if (v > 15)
        {
            v = 15;
        }
        double c = 1.0;
        if (id == 1 && policyStatus[4].learned == 2)
        {
            c += 1.0;
        }
        foreach (Fleet f in fleets)
        {
            if (Informations.Instance.GetCommander(f.commander).talent == 21)
            {
                c += 1.0;
            }
        }
        v = (int)(v * c);
        ModifyRelation(factionId, v);
        return v;
    }
    /// <summary>
    /// 对特定势力索要黄金
    /// </summary>
    public int CheckAskGold(int factionId)
    {
        // Returns 0 when the target agrees to give gold, 1 when it has under 1000 gold, and 2 when
        // it refuses. relationTable must hold factionId, because the indexer is read directly.
        int num = 0;
        Faction f = Informations.Instance.GetFaction(factionId);
        int a = 0;
        // Faction 3 with policy order 11 learned adds 20 to its score.
        if (id == 3 && policyStatus[10].learned == 2)
        {
            a += 20;
        }
        if (f.gold >= 1000)
        {
            // Score is prestige / 10 + relation + bonus. The threshold is 120 for an ally, 100 for
            // the suzerain, 80 for a vassal, and 150 otherwise. A tie that misses its own
            // threshold still gets the 150 test. Example: prestige 500, relation 60 gives 110 for
            // an ally, so it ends in 2.
            if (allies.Contains(factionId) && (prestige * 0.1 + relationTable[factionId] + a) >= 120)
            {
                num = 0;
            }
            else if (suzerain == factionId && (prestige * 0.1 + relationTable[factionId] + a) >= 100)
            {
                num = 0;
            }
            else if (vassals.Contains(factionId) && (prestige * 0.1 + relationTable[factionId] + a) >= 80)
            {
                num = 0;
            }
            else if ((prestige * 0.1 + relationTable[factionId] + a) >= 150)
            {
                num = 0;
            }
            else
            {
                num = 2;
            }
        }
        else
        {
            num = 1;
        }//失败
        return num;
    }
    /// <summary>
    /// 从特定势力索要黄金
    /// </summary>
    public int AskGoldModifyRelation(int factionId)
    {
        // The amount is what the target would offer under GetOfferGold (0, or 500 to 5000). It is
        // moved to this faction, and the relation always drops by 10, even when the amount is 0.
        int num = Informations.Instance.GetFaction(factionId).GetOfferGold();
        gold += num;
        Informations.Instance.GetFaction(factionId).gold -= num;
        if (id == Controller.playFaction)
        {
            Informations.Instance.diplomacyGold += num;
        }
        if (factionId == Controller.playFaction)
        {
            Informations.Instance.diplomacyGold -= num;
        }
        ModifyRelation(factionId, -10);
        return num;
    }
    /// <summary>
    /// 对特定势力索要军需
    /// </summary>
    public int CheckAskSupply(int factionId)
    {
        // Supply version of CheckAskGold with the same codes, thresholds and faction-3 bonus,
        // tested against the target's supply.
        int num = 0;
        Faction f = Informations.Instance.GetFaction(factionId);
        int a = 0;
        if (id == 3 && policyStatus[10].learned == 2)
        {
            a += 20;
        }
        if (f.supply >= 1000)
        {
            if (allies.Contains(factionId) && (prestige * 0.1 + relationTable[factionId] + a) >= 120)
            {
                num = 0;
            }
            else if (suzerain == factionId && (prestige * 0.1 + relationTable[factionId] + a) >= 100)
            {
                num = 0;
            }
            else if (vassals.Contains(factionId) && (prestige * 0.1 + relationTable[factionId] + a) >= 80)
            {
                num = 0;
            }
            else if ((prestige * 0.1 + relationTable[factionId] + a) >= 150)
            {
                num = 0;
            }
            else
            {
                num = 2;
            }
        }
        else
        {
            num = 1;
        }//失败
        return num;
    }
    /// <summary>
    /// 从特定势力索要军需
    /// </summary>
    public int AskSupplModifyRelation(int factionId)
    {
        // Supply version of AskGoldModifyRelation: takes the target's GetOfferSupply amount,
        // adjusts diplomacySupply for the player, and lowers the relation by 10.
        int num = Informations.Instance.GetFaction(factionId).GetOfferSupply();
        supply += num;
        Informations.Instance.GetFaction(factionId).supply -= num;
        if (id == Controller.playFaction)
        {
            Informations.Instance.diplomacySupply += num;
        }
        if (factionId == Controller.playFaction)
        {
            Informations.Instance.diplomacySupply -= num;
        }
        ModifyRelation(factionId, -10);
        return num;
    }
    /// <summary>
    /// 进行独立判定
    /// </summary>
    public bool CheckIndependence()
    {
        // True only when there is a suzerain and it is strictly weaker in both total power and
        // prestige.
        bool check = false;
        if (suzerain > 0)
        {
            Faction f = Informations.Instance.GetFaction(suzerain);
            if (f.TotalPower() < this.TotalPower() && f.prestige < this.prestige)
            {
                check = true;
            }
        }
        return check;
    }
    /// <summary>
    /// 独立和平
    /// </summary>
    public void IndependencePeace()
    {
        // The relation and prestige penalties are applied while suzerain still holds the old id.
        // Clearing it to -1 must come last, because ModifyRelation reads it.
        if (suzerain > 0)
        {
            Informations.Instance.GetFaction(suzerain).vassals.Remove(id);
            ModifyRelation(suzerain, -20);
            ModifyPrestige(-50);
            suzerain = -1;
        }
    }
    /// <summary>
    /// 独立战争
    /// </summary>
    public void IndependenceWar()
    {
        // Like IndependencePeace with larger penalties, plus a war. Each side adds the other as an
        // enemy and both peace timers reset to 0. Every step reads suzerain, so it is cleared only
        // at the end. enemies.Add does not check for duplicates.
        if (suzerain > 0)
        {
            Informations.Instance.GetFaction(suzerain).vassals.Remove(id);
            ModifyRelation(suzerain, -50);
            ModifyPrestige(-100);
            Informations.Instance.GetFaction(suzerain).enemies.Add(id);
            enemies.Add(suzerain);
            Informations.Instance.GetFaction(suzerain).peaceTime[id] = 0;
            peaceTime[suzerain] = 0;
            suzerain = -1;
        }
    }
    /// <summary>
    /// 请求合并
    /// </summary>
    /// <returns></returns>
    public int CheckAnnex(int factionId)
    {
        // Returns 0 if annexing factionId may go ahead, 1 for too little strength, 2 for too
        // little goodwill. Weight is planets * 2000 + TotalPower. Own power must be at least
        // 50000, and the target's weight times 3 must not exceed ours. Example: 5 planets and
        // 60000 power give 70000. A target with 2 planets and 15000 gives 57000, which passes.
        int num = 0;
        Faction f = Informations.Instance.GetFaction(factionId);
        int a = 0;
        if (id == 5 && policyStatus[0].learned == 2)
        {
            a += 20;
        }
        if (this.TotalPower() < 50000 || (f.planets.Count * 2000 + f.TotalPower()) * 3 > planets.Count * 2000 + this.TotalPower())
        {
            num = 1;
        }//没兵
        else if ((prestige * 0.1 + relationTable[factionId] + a) < 150)
        {
            // The goodwill score is prestige / 10 + relation + 20 for faction 5 with policy order
            // 1. It must reach 150.
            num = 2;
        }//好感不够
        return num;
    }
    /// <summary>
    /// 释放隶属势力
    /// </summary>
    public void Release(int factionId)
    {
        Faction f = Informations.Instance.GetFaction(factionId);
        // Only works when this faction is the target's suzerain. It then ends the tie on both
        // sides and rewards relation +50 and prestige +10.
        if (f.suzerain == id)
        {
            vassals.Remove(factionId);
            f.suzerain = -1;

            ModifyRelation(factionId, 50);
            ModifyPrestige(10);
        }
    }
    /// <summary>
    /// 合并和平请求判定
    /// </summary>
    /// <returns></returns>
    public int CheckAskSubmitPeace(int factionId)
    {
        // Same codes and tests as CheckAnnex, but it first refuses with 2 whenever faction 13 is
        // involved and Informations.towerHeavenTime is above 0.
        int num = 0;
        Faction f = Informations.Instance.GetFaction(factionId);
        int a = 0;
        if (id == 5 && policyStatus[0].learned == 2)
        {
            a += 20;
        }
        if (id == 13 || factionId == 13)
        {
            if (Informations.Instance.towerHeavenTime > 0)
            {
                num = 2;
                return num;
            }
        }
        if (this.TotalPower() < 50000 || (f.planets.Count * 2000 + f.TotalPower()) * 3 > planets.Count * 2000 + this.TotalPower())
        {
            num = 1;
        }//没兵
        else if ((prestige * 0.1 + relationTable[factionId] + a) < 150)
        {
            num = 2;
        }//好感不够
        return num;
    }
    /// <summary>
    /// 合并和平请求
    /// </summary>
    public void AskSubmitPeace(int factionId)
    {
        Faction f = Informations.Instance.GetFaction(factionId);
        // DiplomacyDie runs first: it removes the target from its old suzerain, allies, vassals
        // and enemies and sets its suzerain to -1. Only after that is the new suzerain written, so
        // the order cannot be swapped.
        f.DiplomacyDie();
        f.suzerain = id;
        vassals.Add(factionId);
        ModifyRelation(factionId, -50);
        ModifyPrestige(-20);
    }
    /// <summary>
    /// 合并战争请求判定
    /// </summary>
    /// <returns></returns>
    public int CheckAskSubmitWar(int factionId)
    {
        // Codes: 0 go ahead, 1 strength, 2 refusal. The faction-13 rule comes first as in
        // CheckAskSubmitPeace, and the policy bonus here is 10.
        int num = 0;
        Faction f = Informations.Instance.GetFaction(factionId);
        int a = 0;
        if (id == 5 && policyStatus[0].learned == 2)
        {
            a += 10;
        }
        if (id == 13 || factionId == 13)
        {
            if (Informations.Instance.towerHeavenTime > 0)
            {
                num = 2;
                return num;
            }
        }
        // Passes only when the target plus its vassals have no active fleet power, and this
        // faction plus its vassals have at least 20000.
        if (f.TotalAlliancePower() > 0 || this.TotalAlliancePower() < 20000)
        {
            num = 1;
        }//没兵
        else if ((Informations.Instance.GetCommander(leader).PersonalityDValue(Informations.Instance.GetFaction(factionId).leader) - a) > 30)
        {
            // Refused when the leaders' PersonalityDValue minus the bonus is above 30. Example: 35
            // - 10 = 25 is accepted.
            num = 2;
        }//好感不够
        return num;
    }
    /// <summary>
    /// 合并战争请求
    /// </summary>
    public void AskSubmitWar(int factionId)
    {
        // Same steps as AskSubmitPeace, but with no relation or prestige cost.
        Faction f = Informations.Instance.GetFaction(factionId);
        f.DiplomacyDie();
        f.suzerain = id;
        vassals.Add(factionId);
    }
    /// <summary>
    /// 觐见
    /// </summary>
    public bool CheckBowDown(int factionId)
    {
        // Tests whether this faction will submit to factionId. Refused while the faction-13 rule
        // is active, and for faction 15 once Controller.historyEvents[0] is set. Otherwise it
        // accepts when the leaders' PersonalityDValue is 30 or less.
        bool check = false;
        if (id == 13 || factionId == 13)
        {
            if (Informations.Instance.towerHeavenTime > 0)
            {
                return false;
            }
        }
        if (id == 15 && Controller.historyEvents[0])
        {
            return false;
        }
        if (Informations.Instance.GetCommander(leader).PersonalityDValue(Informations.Instance.GetFaction(factionId).leader) <= 30)
        {
            check = true;
        }
        return check;
    }
    /// <summary>
    /// 觐见
    /// </summary>
    public void BowDown(int factionId)
    {
        Faction f = Informations.Instance.GetFaction(factionId);
        // This faction drops all its own ties before becoming factionId's vassal, so it leaves any
        // previous suzerain, allies and wars.
        DiplomacyDie();
        suzerain = factionId;
        f.vassals.Add(id);
    }
    /// <summary>
    /// 取消同盟
    /// </summary>
    public void BreakUp(int factionId)
    {
        // Ends the alliance on both sides, then takes relation -30 and prestige -20.
        Faction f = Informations.Instance.GetFaction(factionId);
        allies.Remove(factionId);
        f.allies.Remove(id);
        ModifyRelation(factionId, -30);
        ModifyPrestige(-20);
    }
    /// <summary>
    /// AI判定和赔偿
    /// </summary>
    public int AICheckMakePeace()
    {
        // Picks the reparation type MakePeace understands: 1 gold at 5000 or more, 2 supply at
        // 5000 or more, 3 a planet if more than one is owned. 4 means nothing, since MakePeace has
        // no case for it.
        int number = 0;
        if (gold >= 5000)
        {
            number = 1;
        }

        else if (supply >= 5000)
        {
            number = 2;
        }
        else if (planets.Count > 1)
        {
            number = 3;
        }
        else
        {
            number = 4;
        }
        return number;
    }
    /// <summary>
    /// 判定和平协议
    /// </summary>
    public int CheckMakePeace(int factionId)
    {
        // Codes: 0 peace without payment, 1 to 4 reparation types as in AICheckMakePeace, 5
        // refused, 6 a separate code for a much weaker faction. The faction-13 rule gives 5
        // straight away.
        if (id == 13 || factionId == 13)
        {
            if (Informations.Instance.towerHeavenTime > 0)
            {
                return 5;
            }
        }
        int num = 0;
        Faction f = Informations.Instance.GetFaction(factionId);
        // ft is this faction's power plus its vassals', and rt the same for the other side, so
        // each compares its whole bloc.
        int ft = this.TotalPower();
        if (vassals.Count > 0)
        {
            foreach (int i in vassals)
            {
                ft += Informations.Instance.GetFaction(i).TotalPower();
            }
        }
        int rt = f.TotalPower();
        if (f.vassals.Count > 0)
        {
            foreach (int v in f.vassals)
            {
                rt += Informations.Instance.GetFaction(v).TotalPower();
            }

        }
        // Terms are offered only when the leaders' PersonalityDValue is 20 or less; otherwise the
        // result is 5.
        if (Informations.Instance.GetCommander(leader).PersonalityDValue(Informations.Instance.GetFaction(factionId).leader) <= 20)
        {
            // Example: ft 30000 against rt 10000 gives 0, because this side is more than twice as
            // strong and above 20000.
            if (rt * 2 < ft && ft > 20000)
            {
                num = 0;
            }
            else if (ft * 2 < rt && ft < 5000)
            {
                // This side is under half the other's strength and below 5000 power.
                num = 6;
            }
            else if (gold >= 5000)
            {
                // With neither extreme, the reparation type depends on this faction's own gold,
                // supply and planet count, in the same order as AICheckMakePeace.
                num = 1;
            }
            else if (supply >= 5000)
            {
                num = 2;
            }
            else if (planets.Count > 1)
            {
                num = 3;
            }
            else
            {
                num = 4;
            }
        }
        else
        {
            num = 5;
        }
        return num;
    }
    /// <summary>
    /// 缔结和平协议
    /// </summary>
    public void MakePeace(int factionId, int type)
    {
        // Ends the war on both sides and sets both peace timers to 6. The type from CheckMakePeace
        // or AICheckMakePeace then picks what this faction pays; other values pay nothing.
        Faction f = Informations.Instance.GetFaction(factionId);
        enemies.Remove(factionId);
        f.enemies.Remove(id);
        f.peaceTime[id] = 6;
        peaceTime[factionId] = 6;
        switch (type)
        {
            case 1:
                // Pays half its gold, clamped to 3000 to 10000. Example: 4000 gold pays 3000, and
                // 30000 pays 10000. The supply case below uses the same rule.
                int num1 = Mathf.Clamp((int)(gold * 0.5), 3000, 10000);
                gold -= num1;
                f.gold += num1;
                if (id == Controller.playFaction)
                {
                    Informations.Instance.diplomacyGold -= num1;
                }
                if (factionId == Controller.playFaction)
                {
                    Informations.Instance.diplomacyGold += num1;
                }
                break;
            case 2:
                int num2 = Mathf.Clamp((int)(supply * 0.5), 3000, 10000);
                supply -= num2;
                f.supply += num2;
                if (id == Controller.playFaction)
                {
                    Informations.Instance.diplomacySupply -= num2;
                }
                if (factionId == Controller.playFaction)
                {
                    Informations.Instance.diplomacySupply += num2;
                }
                break;
            case 3:
                // The receiving faction picks this faction's planet nearest to the centre of the
                // receiver's own planets. GiveUpPlanet does nothing if that id is 0 or this
                // faction owns only one planet.
                int p = f.GetNearestTargetPlanet(id);
                GiveUpPlanet(p, factionId);                
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 缔结同盟协议判定
    /// </summary>
    public int CheckAlliance(int factionId)
    {
        // Returns 1 when half the target's weight (planets * 2000 + power) exceeds ours. Returns 2
        // when prestige / 10 + relation is below 120. Otherwise 0.
        int num = 0;
        Faction f = Informations.Instance.GetFaction(factionId);
        if ((f.planets.Count * 2000 + f.TotalPower()) * 0.5 > planets.Count * 2000 + this.TotalPower())
        {
            num = 1;
        }//没兵
        else if (prestige * 0.1 + relationTable[factionId] < 120)
        {
            num = 2;
        }//好感不够
        return num;
    }
    /// <summary>
    /// 缔结同盟
    /// </summary>
    public void Alliance(int factionId)
    {
        // Adds the alliance on both sides without a duplicate check, so callers should test allies
        // first; relation +10.
        allies.Add(factionId);
        Informations.Instance.GetFaction(factionId).allies.Add(id);
        ModifyRelation(factionId, 10);
    }
    /// <summary>
    /// 宣战
    /// </summary>
    public void DeclareWar(int factionId)
    {
        // Cuts every vassal, ally and suzerain tie in both directions, adds each side as an enemy
        // once, drops the relation by 50, and sets both peace timers to 0.
        if (vassals.Contains(factionId))
        {
            vassals.Remove(factionId);
        }
        if (allies.Contains(factionId))
        {
            allies.Remove(factionId);
        }
        if (suzerain == factionId)
        {
            suzerain = -1;
        }
        if (!enemies.Contains(factionId))
        {
            enemies.Add(factionId);
        }
        Faction f = Informations.Instance.GetFaction(factionId);
        if (f.vassals.Contains(id))
        {
            f.vassals.Remove(id);
        }
        if (f.allies.Contains(id))
        {
            f.allies.Remove(id);
        }
        if (f.suzerain == id)
        {
            f.suzerain = -1;
        }
        if (!f.enemies.Contains(id))
        {
            f.enemies.Add(id);
        }
        ModifyRelation(factionId, -50);
        f.peaceTime[id] = 0;
        peaceTime[factionId] = 0;
    }
    /// <summary>
    /// 请求割让判定
    /// </summary>
    public int CheckAskPlanet(int planetId, int factionId)
    {
        // Same strength codes as CheckAnnex. Goodwill must reach the planet's (defence + industry
        // + trade) / 30 + 100. Example: a sum of 900 needs 130. The target must also keep more
        // than one planet, or the answer is 2.
        int num = 0;
        Planet p = Informations.Instance.GetPlanet(planetId);
        Faction f = Informations.Instance.GetFaction(factionId);
        if (TotalPower() < 50000 || (f.planets.Count * 2000 + f.TotalPower()) * 3 > planets.Count * 2000 + this.TotalPower())
        {
            num = 1;
        }//没兵
        else if (prestige * 0.1 + relationTable[factionId] < (p.defence + p.industry + p.trade) / 30 + 100)
        {
            num = 2;
        }//好感不够
        else if (f.planets.Count <= 1)
        {
            num = 2;
        }//保留一个恒星系
        return num;
    }
    /// <summary>
    /// 割让恒星系
    /// </summary>
    public void GiveUpPlanet(int planetId, int target)
    {
        // Ignored unless this faction owns the planet and has at least one more left, so a faction
        // never gives away its last planet here.
        if (planets.Contains(planetId) && planets.Count > 1)
        {
            planets.Remove(planetId);
            Planet p = Informations.Instance.GetPlanet(planetId);
            p.faction = target;
            // Any governor is released (busying = false) and removed, so the commander is free for
            // its old faction.
            if (p.governor > 0)
            {
                Informations.Instance.GetCommander(p.governor).busying = false;
            }
            p.governor = 0;
            // The four ActOver flags are cleared so the planet starts clean for its new owner.
            p.tradeActOver = false;
            p.industryActOver = false;
            p.discontentActOver = false;
            p.defenceActOver = false;
            Informations.Instance.GetFaction(target).planets.Add(planetId);
        }
    }
    /// <summary>
    /// 战斗胜利后修改声望
    /// </summary>
    public void BattleModifyPrestige(bool win)
    {
        // A win adds Informations.winPrestige, times 1.5 for faction 4 with policy order 6. A loss
        // subtracts failPrestige. Both go through ModifyPrestige's 0 to 999 clamp.
        if (win)
        {
            int num = Informations.winPrestige;
            if (id == 4 && policyStatus[5].learned == 2)
            {
                num = (int)(num * 1.5);
            }
            ModifyPrestige(num);
        }
        else
        {
            ModifyPrestige(-1 * Informations.failPrestige);
        }
    }
    /// <summary>
    /// 获取战斗胜利后声望变化
    /// </summary>
    public int GetBattlePrestige(bool win)
    {
        // Returns the size of the prestige change, always 0 or more, for a win or a loss. A win
        // doubles for faction 4 with policy order 6. Both are capped to what the 0 to 999 range
        // allows. Example: prestige 990 with winPrestige 20 gives 9.
        int p = 0;
        if (win)
        {
            p = Informations.winPrestige;
            if (id == 4 && policyStatus[5].learned == 2)
            {
                p *= 2;
            }
            if ((999 - prestige) < p)
            {
                p = 999 - prestige;
            }
        }
        else
        {
            p = Informations.failPrestige;
            if (prestige < p)
            {
                p = prestige;
            }
        }
        return p;
    }
    /// <summary>
    /// 添加建造队列中可生产的类型
    /// </summary>
    public void AddBuildableUnits(int dataId)
    {
        // Unit types of type 5 go to buildableForts and every other type to buildableUnits. After
        // the append, the list is rebuilt in order, and duplicates are kept.
        if (Informations.Instance.GetUnitTypeData(dataId).type == 5)
        {
            buildableForts.Add(dataId);
            // Insertion sort: each id goes before the first entry with a higher value, or the same
            // value and a larger id. The result is ascending by value, then by id. The new list
            // replaces the field.
            List<int> list = new List<int>();
            for (int i = 0; i < buildableForts.Count; i++)
            {
                UnitTypeData tmpData = Informations.Instance.GetUnitTypeData(buildableForts[i]);
                if (list.Count == 0)
                {
                    list.Add(tmpData.id);
                }
                else
                {
                    bool add = false;
                    for (int j = 0; j < list.Count; j++)
                    {
                        if (tmpData.value < Informations.Instance.GetUnitTypeData(list[j]).value || (tmpData.value == Informations.Instance.GetUnitTypeData(list[j]).value && tmpData.id < list[j]))
                        {
                            list.Insert(j, tmpData.id);
                            add = true;
                            break;
                        }
                    }
                    if (!add)
                    {
                        list.Add(tmpData.id);
                    }
                }
            }
            buildableForts = list;
        }
        else
        {
            buildableUnits.Add(dataId);
            List<int> list = new List<int>();
            for (int i = 0; i < buildableUnits.Count; i++)
            {
                UnitTypeData tmpData = Informations.Instance.GetUnitTypeData(buildableUnits[i]);
                if (list.Count == 0)
                {
                    list.Add(tmpData.id);
                }
                else
                {
                    bool add = false;
                    for (int j = 0; j < list.Count; j++)
                    {
                        if (tmpData.value < Informations.Instance.GetUnitTypeData(list[j]).value || (tmpData.value == Informations.Instance.GetUnitTypeData(list[j]).value && tmpData.id < list[j]))
                        {
                            list.Insert(j, tmpData.id);
                            add = true;
                            break;
                        }
                    }
                    if (!add)
                    {
                        list.Add(tmpData.id);
                    }
                }
            }
            buildableUnits = list;
        }
        // For the player's faction, the unit type is also added to the collection record at index
        // dataId - 1 the first time it becomes buildable.
        if (id == Controller.playFaction)
        {
            int tmp = dataId - 1;
            if (!Controller.unitCollections[tmp])
            {
                RecordController.GainUnitCollection(tmp);
            }
        }
    }
    /// <summary>
    /// 获取当前总贸易量
    /// </summary>
    public int TotalTrade()
    {
        // Current trade summed over owned planets; the three totals below follow the same pattern
        // for their own fields.
        int n = 0;
        foreach (int c in planets)
        {
            n += Informations.Instance.GetPlanet(c).trade;
        }
        return n;
    }
    /// <summary>
    /// 获取总贸易力上限
    /// </summary>
    public int TotalTradeMax()
    {
        int n = 0;
        foreach (int c in planets)
        {
            n += Informations.Instance.GetPlanet(c).tradeMax;
        }
        return n;
    }
    /// <summary>
    /// 获取当前总工业量
    /// </summary>
    public int TotalIndustry()
    {
        int n = 0;
        foreach (int c in planets)
        {
            n += Informations.Instance.GetPlanet(c).industry;
        }
        return n;
    }
    /// <summary>
    /// 获取总工业力上限
    /// </summary>
    public int TotalIndustryMax()
    {
        int n = 0;
        foreach (int c in planets)
        {
            n += Informations.Instance.GetPlanet(c).industryMax;
        }
        return n;
    }
    /// <summary>
    /// 获取总据点数量
    /// </summary>
    public int TotalFort()
    {
        // Sums each owned planet's FortCount.
        int n = 0;
        foreach (int c in planets)
        {
            n += Informations.Instance.GetPlanet(c).FortCount();
        }
        return n;
    }
    /// <summary>
    /// 声望判定
    /// </summary>
    public void CheckPrestige(bool AI = false)
    {
        // Adds 1 for faction 5 with policy order 20. Adds 1 for each fleet whose commander has
        // talent 1 or 61, lost fleets included, and 1 for each planet with feature 13. AI factions
        // add a random 0 to 4. The total is clamped to 0 to 999.
        int value = 0;
        if (id == 5 && policyStatus[19].learned == 2)
        {
            value++;
        }
        foreach (Fleet f in fleets)
        {
            Commander c = Informations.Instance.GetCommander(f.commander);
            if (c.talent == 1)
            {
                value++;
            }
            else if (c.talent == 61)
            {
                value++;
            }
        }
        foreach (int p in planets)
        {
            if (Informations.Instance.GetPlanet(p).feature == 13)
            {
                value++;
            }
        }
        if (AI)
        {
            // The int overload of Random.Range excludes the upper bound, so this adds 0 to 4.
            value += Random.Range(0, 5);
        }
        prestige = Mathf.Clamp(prestige + value, 0, 999);
    }
    /// <summary>
    /// 外交关系重置
    /// </summary>
    public void DiplomacyDie()
    {
        // Clears the suzerain, allies, vassals and enemies, and removes this faction from the
        // other side of each. Vassals get suzerain -1. Peace timers and relationTable are left as
        // they are.
        if (suzerain > 0)
        {
            Informations.Instance.GetFaction(suzerain).vassals.Remove(id);
            suzerain = -1;
        }
        if (allies.Count > 0)
        {
            foreach (int a in allies)
            {
                Informations.Instance.GetFaction(a).allies.Remove(id);
            }
            allies.Clear();
        }
        if (vassals.Count > 0)
        {
            foreach (int v in vassals)
            {
                Informations.Instance.GetFaction(v).suzerain = -1;
            }
            vassals.Clear();
        }
        if (enemies.Count > 0)
        {
            foreach (int e in enemies)
            {
                Informations.Instance.GetFaction(e).enemies.Remove(id);
            }
            enemies.Clear();
        }
    }
    /// <summary>
    /// 获取需要提升贸易力的恒星系
    /// </summary>
    public Planet GetTradeTargetPlanet()
    {
        // StrategyController is found by object name on every call. Only planets that are not
        // under siege (CheckSeige returns -1) and whose trade action is not yet done count.
        Planet p = null;
        StrategyController a = GameObject.Find("StrategyController").GetComponent<StrategyController>();
        if (planets.Count > 0)
        {
            int max = 0;
            for (int i = 0; i < planets.Count; i++)
            {
                Planet t = Informations.Instance.GetPlanet(planets[i]);
                if (a.CheckSeige(t) == -1)
                {
                    if (!t.tradeActOver)
                    {
                        // Picks the widest gap between tradeMax and trade. max starts at 0 with
                        // strict >, so planets already at their maximum are never chosen and the
                        // result can be null.
                        if (t.tradeMax - t.trade > max)
                        {
                            max = t.tradeMax - t.trade;
                            p = t;
                        }
                    }
                }
            }
        }
        return p;
    }
    /// <summary>
    /// 获取需要提升工业力的恒星系
    /// </summary>
    public Planet GetIndustryTargetPlanet()
    {
        // Same selection as GetTradeTargetPlanet, using the industry gap and industryActOver.
        Planet p = null;
        StrategyController a = GameObject.Find("StrategyController").GetComponent<StrategyController>();
        if (planets.Count > 0)
        {
            int max = 0;
            for (int i = 0; i < planets.Count; i++)
            {
                Planet t = Informations.Instance.GetPlanet(planets[i]);
                if (a.CheckSeige(t) == -1)
                {
                    if (!t.industryActOver)
                    {
                        if (t.industryMax - t.industry > max)
                        {
                            max = t.industryMax - t.industry;
                            p = t;
                        }
                    }
                }
            }
        }
        return p;
    }
    /// <summary>
    /// 获取需要提升防务力的恒星系
    /// </summary>
    public Planet GetDefenceTargetPlanet()
    {
        // Among planets not under siege, with their defence action not done and defence below
        // defenceMax, picks the lowest current defence. The start value 999 means a defence of 999
        // or more is never chosen. Returns null if nothing qualifies.
        Planet p = null;
        StrategyController a = GameObject.Find("StrategyController").GetComponent<StrategyController>();
        if (planets.Count > 0)
        {
            int max = 999;
            for (int i = 0; i < planets.Count; i++)
            {
                Planet t = Informations.Instance.GetPlanet(planets[i]);
                if (a.CheckSeige(t) == -1)
                {
                    if (!t.defenceActOver)
                    {
                        if (t.defence < t.defenceMax)
                        {
                            if (t.defence < max)
                            {
                                max = t.defence;
                                p = t;
                            }
                        }
                    }
                }
            }
        }
        return p;
    }
    /// <summary>
    /// 获取需要提升忠诚度的恒星系
    /// </summary>
    public Planet GetLoyalTargetPlanet()
    {
        // Same pattern for loyalty: the lowest loyalty below 100 among planets not under siege
        // whose discontent action is not done.
        Planet p = null;
        StrategyController a = GameObject.Find("StrategyController").GetComponent<StrategyController>();
        if (planets.Count > 0)
        {
            int max = 999;
            for (int i = 0; i < planets.Count; i++)
            {
                Planet t = Informations.Instance.GetPlanet(planets[i]);
                if (a.CheckSeige(t) == -1)
                {
                    if (!t.discontentActOver)
                    {
                        if (t.loyalty < 100)
                        {
                            if (t.loyalty < max)
                            {
                                max = t.loyalty;
                                p = t;
                            }
                        }
                    }
                }
            }
        }
        return p;
    }
    /// <summary>
    /// 移除总督
    /// </summary>
    public void RemoveGovernor(int gov)
    {
        // Clears only the first planet found, scanning from the end, whose governor is gov. The
        // commander's own record is not touched here.
        for (int i = planets.Count - 1; i >= 0; i--)
        {
            if (Informations.Instance.GetPlanet(planets[i]).governor == gov)
            {
                Informations.Instance.GetPlanet(planets[i]).governor = 0;
                return;
            }
        }
    }
    /// <summary>
    /// 获取未被任命的行政力最高的指挥官
    /// </summary>
    public int GetAdminsterestNoBusy()
    {
        // The highest administer among commanders of fleets not lost and not busy. Returns 0 if
        // there are none or all have administer 0.
        int max = 0;
        int com = 0;
        foreach (Fleet f in fleets)
        {
            Commander c = Informations.Instance.GetCommander(f.commander);
            if (f.lost == 0 && !c.busying)
            {
                if (c.administer > max)
                {
                    max = c.administer;
                    com = f.commander;
                }
            }
        }
        return com;
    }
    /// <summary>
    /// 填充总督
    /// </summary>
    public void FillGovernor()
    {
        // Candidates are commanders of fleets that are not lost and not busy. Planets without a
        // governor are collected, and any candidate already governing a planet is dropped, so no
        // one is given two planets. Pairs are made from the ends of both lists until either runs
        // out.
        List<Planet> planetList = new List<Planet>();
        List<int> govList = new List<int>();
        foreach (Fleet f in fleets)
        {
            Commander c = Informations.Instance.GetCommander(f.commander);
            if (f.lost == 0 && !c.busying)
            {
                govList.Add(f.commander);
            }
        }
        foreach (int p in planets)
        {
            Planet pp = Informations.Instance.GetPlanet(p);
            if (pp.governor == 0)
            {
                planetList.Add(pp);
            }
            else if (govList.Contains(pp.governor))
            {
                govList.Remove(pp.governor);
            }
        }
        while (govList.Count > 0 && planetList.Count > 0)
        {
            planetList[planetList.Count - 1].governor = govList[govList.Count - 1];
            govList.RemoveAt(govList.Count - 1);
            planetList.RemoveAt(planetList.Count - 1);
        }
    }
    /// <summary>
    /// 获取AI估计最近的被攻击目标恒星系
    /// </summary>
    public int GetNearestTargetPlanet(int target)
    {
        // Takes the integer average position of this faction's planets, then returns target's
        // planet nearest to it. This faction must own at least one planet, because the average
        // divides by its count. Returns 0 if the target is inactive or has no planets.
        int n = 0;
        Faction f = Informations.Instance.GetFaction(target);
        if (f.active == 1 && f.planets.Count > 0)
        {
            int x = 0;
            int y = 0;
            int p = planets.Count;
            for (int j = 0; j < planets.Count; j++)
            {
                Planet pp = Informations.Instance.GetPlanet(planets[j]);
                x += pp.point.x;
                y += pp.point.y;
            }
            x = x / p;
            y = y / p;
            Point point = new Point(x, y);
            // Start distance 999: a target planet at least that far away is never picked.
            float dis = 999;
            for (int i = f.planets.Count - 1; i >= 0; i--)
            {
                Point pt = Informations.Instance.GetPlanet(f.planets[i]).point;
                if (pt.Distance(point) < dis)
                {
                    dis = pt.Distance(point);
                    n = f.planets[i];
                }
            }
        }
        return n;
    }
    /// <summary>
    /// 随机事件引发判定
    /// </summary>
    public int CheckRandomEvent()
    {
        // Returns an event code; the first block whose conditions and random roll succeed wins.
        // Range(0, 100) gives 0 to 99, so "< 10" is a 10% chance. This block is for factionSide 4
        // with no suzerain. It looks at active, independent factions that are neither enemies nor
        // friends and checks whether any has a rich enemy.
        if (factionSide == 4 && suzerain <= 0)
        {
            List<int> list = new List<int>();
            for (int i = 1; i < Informations.factionNum; i++)
            {
                Faction f = Informations.Instance.GetFaction(i);
                if (f.active == 1 && id != i && !Enemies.Contains(i) && !CheckFriend(i) && f.suzerain <= 0)
                {
                    list.Add(i);
                }
            }
            if (list.Count > 0)
            {
                bool stop = false;
                for (int i = list.Count - 1; i >= 0; i--)
                {
                    if (stop)
                    {
                        break;
                    }
                    Faction f = Informations.Instance.GetFaction(list[i]);
                    if (f.enemies.Count > 0)
                    {
                        for (int j = f.enemies.Count - 1; j >= 0; j--)
                        {
                            Faction ff = Informations.Instance.GetFaction(f.enemies[j]);
                            // A rich enemy is active, not this faction, not already our enemy, not
                            // the player, with no suzerain, and holds over 10000 gold or over
                            // 12000 supply.
                            if (ff.active == 1 && ff.id != id && !Enemies.Contains(ff.id) && ff.id != Controller.playFaction && ff.suzerain <= 0)
                            {
                                if (ff.gold > 10000 || ff.supply > 12000)
                                {
                                    stop = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                // Chance of code 1 is 10% with no enemies, 5% with one or two, and 0% with more
                // than two.
                int v = 10;
                if (Enemies.Count > 0)
                {
                    v = 5;
                    if (Enemies.Count > 2)
                    {
                        v = 0;
                    }
                }
                if (stop)
                {
                    if (UnityEngine.Random.Range(0, 100) < v)
                    {
                        return 1;
                    }
                }
            }
        }
        // Faction 12 only. It looks for another faction at war with a rich third party (over 5000
        // gold or over 7000 supply, not the player and not our enemy). One of that faction's
        // active fleets must be within distance 8 of one of our non-leader active fleets. Then
        // code 2 has a 10% chance.
        if (id == 12)
        {
            bool b2 = false;
            for (int i = 1; i < Informations.factionNum; i++)
            {
                Faction f = Informations.Instance.GetFaction(i);
                if (f.active == 1 && f.id != id && f.Enemies.Count > 0)
                {
                    bool stop = false;
                    for (int j = f.Enemies.Count - 1; j >= 0; j--)
                    {
                        Faction ff = Informations.Instance.GetFaction(f.Enemies[j]);
                        if (ff.id != id && !Enemies.Contains(ff.id) && ff.id != Controller.playFaction)
                        {
                            if (ff.gold > 5000 || ff.supply > 7000)
                            {
                                stop = true;
                                break;
                            }
                        }
                    }
                    if (stop)
                    {
                        foreach (Fleet ff in f.fleets)
                        {
                            if (b2)
                            {
                                break;
                            }
                            if (ff.lost == 0)
                            {
                                foreach (Fleet fff in fleets)
                                {
                                    if (fff.commander != leader && fff.lost == 0 && ff.point.Distance(fff.point) <= 8)
                                    {
                                        b2 = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    if (b2)
                    {
                        break;
                    }
                }
            }
            if (b2)
            {
                if (UnityEngine.Random.Range(0, 100) < 10)
                {
                    return 2;
                }
            }

        }
        //军阀
        if (factionSide == 3)
        {
            // factionSide 3: an active enemy with over 3000 gold or over 5000 supply whose planet
            // is within 8 of a non-leader active fleet of ours gives a 15% chance of code 3.
            if (Enemies.Count > 0)
            {
                bool stop = false;
                for (int i = Enemies.Count - 1; i >= 0; i--)
                {
                    Faction f = Informations.Instance.GetFaction(Enemies[i]);
                    if (f.active == 1)
                    {
                        if (f.gold > 3000 || f.supply > 5000)
                        {
                            foreach (int p in f.planets)
                            {
                                Planet pp = Informations.Instance.GetPlanet(p);
                                foreach (Fleet ff in fleets)
                                {
                                    if (ff.commander != leader && ff.lost == 0 && ff.point.Distance(pp.point) <= 8)
                                    {
                                        stop = true;
                                        break;
                                    }
                                }
                                if (stop)
                                {
                                    break;
                                }
                            }
                        }
                    }
                    if (stop)
                    {
                        break;
                    }
                }
                if (stop)
                {
                    if (UnityEngine.Random.Range(0, 100) < 15)
                    {
                        return 3;
                    }
                }
            }
        }
        //商人公司
        if (factionSide == 2)
        {
            // factionSide 2: with tradeLog[0] at 0 and over 5000 gold, code 4 has a 15% chance.
            if (tradeLog[0] == 0)
            {
                if (gold > 5000)
                {
                    if (UnityEngine.Random.Range(0, 100) < 15)
                    {
                        return 4;
                    }
                }

            }
        }
        //工匠联合
        if (factionSide == 6)
        {
            //处于战争状态时 触发
            if (Enemies.Count > 0)
            {
                // factionSide 6 at war with over 10000 gold. Code 5 (7%) needs an enemy able to
                // build a unit or fort type that is neither in the fixed list below nor already
                // buildable here.
                if (gold > 10000)
                {
                    List<int> list = new List<int>() { 1, 2, 3, 4, 5, 6, 28, 29, 30, 31, 32, 42, 43, 44, 45, 46, 56, 57, 58, 59, 60, 70, 71, 72, 73, 75, 80, 85, 86, 87, 88, 90, 95 };
                    bool contain = false;
                    foreach (int p in Enemies)
                    {
                        Faction f = Informations.Instance.GetFaction(p);
                        foreach (int i in f.buildableUnits)
                        {
                            if (!list.Contains(i) && !buildableUnits.Contains(i))
                            {
                                contain = true;
                                break;
                            }
                        }
                        if (contain)
                        {
                            break;
                        }
                        foreach (int i in f.buildableForts)
                        {
                            if (!list.Contains(i) && !buildableForts.Contains(i))
                            {
                                contain = true;
                                break;
                            }
                        }
                        if (contain)
                        {
                            break;
                        }
                    }
                    if (contain)
                    {
                        if (UnityEngine.Random.Range(0, 100) < 7)
                        {
                            return 5;
                        }
                    }

                }
            }
        }
        // factionSide 1 whose suzerain is faction 1, with over 5000 gold: 10% chance of code 6.
        if (factionSide == 1)
        {
            if (suzerain == 1)
            {
                if (gold > 5000)
                {
                    if (UnityEngine.Random.Range(0, 100) < 10)
                    {
                        return 6;
                    }
                }
            }
        }
        // Faction 13 with over 3000 supply and at war. Enemy planets count if loyalty is below 90
        // or their owner has more than one planet. A non-leader active fleet within 8 of one gives
        // a 12% chance of code 7.
        if (id == 13)
        {
            if (supply > 3000 && Enemies.Count > 0 && supply > 3000)
            {
                bool stop = false;
                // This local list hides the planets field inside this block only.
                List<Planet> planets = new List<Planet>();
                foreach (int i in Enemies)
                {
                    Faction f = Informations.Instance.GetFaction(i);
                    if (f.active == 1)
                    {
                        foreach (int j in f.planets)
                        {
                            Planet p = Informations.Instance.GetPlanet(j);
                            if (p.loyalty < 90 || f.planets.Count > 1)
                            {
                                planets.Add(p);
                            }
                        }
                    }
                }
                foreach (Planet p in planets)
                {
                    foreach (Fleet ff in fleets)
                    {
                        if (ff.commander != leader && ff.lost == 0 && ff.point.Distance(p.point) <= 8)
                        {
                            stop = true;
                            break;
                        }
                    }
                    if (stop)
                    {
                        break;
                    }
                }
                if (stop)
                {
                    if (UnityEngine.Random.Range(0, 100) < 12)
                    {
                        return 7;
                    }
                }
            }
        }
        //直臣
        if (id == 1 && Enemies.Count == 0)
        {
            // Faction 1 at peace. Options are 8 with vassals, 9 with allies, and 10 if any vassal,
            // or failing that any ally, owns more than one planet.
            List<int> list = new List<int>();
            bool vassalWar = false;
            if (vassals.Count > 0)
            {
                list.Add(8);
                foreach (int i in vassals)
                {
                    Faction f = Informations.Instance.GetFaction(i);
                    if (f.planets.Count > 1)
                    {
                        vassalWar = true;
                        break;
                    }
                }
            }
            if (allies.Count > 0)
            {
                list.Add(9);
                if (!vassalWar)
                {
                    foreach (int i in allies)
                    {
                        Faction f = Informations.Instance.GetFaction(i);
                        if (f.planets.Count > 1)
                        {
                            vassalWar = true;
                            break;
                        }
                    }
                }

            }
            if (vassalWar)
            {
                list.Add(10);
            }
            if (list.Count > 0)
            {

                // A 15% roll, then a uniform pick among the gathered options; Range's upper bound
                // is exclusive, so every index is reachable.
                if (UnityEngine.Random.Range(0, 100) < 15)
                {
                    return list[UnityEngine.Random.Range(0, list.Count)];
                }
            }
        }
        //刺客联盟
        if (Enemies.Count > 0)
        {
            // Any faction at war. A non-leader active fleet whose commander id is in
            // Informations.assassinArrays, within 8 of an active enemy fleet, gives a 7% chance of
            // code 11.
            List<int> list = new List<int>(Informations.assassinArrays);
            bool enemy = false;
            List<Fleet> eList = new List<Fleet>();
            foreach (int i in Enemies)
            {
                Faction f = Informations.Instance.GetFaction(i);
                if (f.active == 1)
                {
                    foreach (Fleet ff in f.fleets)
                    {
                        if (ff.lost == 0)
                        {
                            eList.Add(ff);
                        }
                    }
                }
            }
            foreach (Fleet ff in fleets)
            {
                if (ff.commander != leader && ff.lost == 0 && list.Contains(ff.commander))
                {
                    foreach (Fleet fff in eList)
                    {
                        if (ff.point.Distance(fff.point) <= 8)
                        {
                            enemy = true;
                            break;
                        }
                    }
                }
                if (enemy)
                {
                    break;
                }
            }
            if (enemy)
            {
                if (UnityEngine.Random.Range(0, 100) < 7)
                {
                    return 11;
                }
            }
        }
        // 0 means no event this check.
        return 0;
    }
    /// <summary>
    /// 获取总维护费
    /// </summary>
    /// <returns></returns>
    public int TotalUpkeep()
    {
        // Upkeep is summed only over fleets with lost == 0.
        int n = 0;
        foreach (Fleet f in fleets)
        {
            if (f.lost == 0)
            {
                n += f.TotalUpKeep;
            }
        }
        return n;
    }
    /// <summary>
    ///任命主持内政官
    /// </summary>
    public void AppiontCounsellor(int target)
    {
        // A value above 0 overrides the automatic pick in GetCounsellor, except when the faction
        // has exactly one fleet.
        counsellor = target;
    }
    /// <summary>
    ///任命主持军务官
    /// </summary>
    public void AppiontMarshal(int target)
    {
        // A value above 0 overrides the automatic pick in GetChiefStaff, except when the faction
        // has exactly one fleet.
        marshal = target;
    }
    /// <summary>
    /// 排序领土领土
    /// </summary>
    public void SortPlanets()
    {
        // Insertion sort into a new list, highest NeedDevelopPlanet first; a tie puts the later
        // planet before the earlier one. planets must be non-empty, because planets[0] is read
        // before any count check.
        int r = planets.Count;
        List<int> l = new List<int>();
        l.Add(planets[0]);
        if (r > 1)
        {
            for (int i = 1; i < r; i++)
            {
                bool stop = false;
                // On pass i the new list holds exactly i entries, so j < i covers it all.
                for (int j = 0; j < i; j++)
                {
                    if (NeedDevelopPlanet(planets[i]) >= NeedDevelopPlanet(l[j]))
                    {
                        stop = true;
                        l.Insert(j, planets[i]);
                        break;
                    }

                }
                if (!stop)
                {
                    l.Add(planets[i]);
                }
            }
        }
        // The field is replaced by the new list, so any earlier reference to the old list stays in
        // the old order.
        planets = l;
    }
    /// <summary>
    /// A planet with feature 0 scores 0 and sorts toward the end. Otherwise the score is twice the
    /// trade and industry gaps, four times the loyalty shortfall from 100, and the defence gap.
    /// Example: trade 100/200, industry 50/100, loyalty 80, defence 40/50 gives 200 + 100 + 80 + 10
    /// = 390.
    /// </summary>
    private int NeedDevelopPlanet(int p)
    {
        int r = 0;
        Planet pp = Informations.Instance.GetPlanet(p);
        if (pp.feature == 0)
        {
            return 0;
        }
        r += (pp.tradeMax - pp.trade) * 2;
        r += (pp.industryMax - pp.industry) * 2;
        r += (100 - pp.loyalty) * 4;
        r += (pp.defenceMax - pp.defence);
        return r;
    }
    /// <summary>
    /// 获取最高可行动指挥官
    /// </summary>
    /// <returns></returns>
    public Fleet GetActFleet()
    {
        // Returns the fleet, not lost and not done acting, whose commander has the highest
        // military. Strict > from 0 means the earliest of tied fleets wins, and the result is null
        // when none has military above 0.
        Fleet f = null;
        int max = 0;
        foreach (Fleet ff in this.fleets)
        {
            if (ff.lost == 0 && ff.actOver == false)
            {
                Commander c = Informations.Instance.GetCommander(ff.commander);
                if (c.military > max)
                {
                    max = c.military;
                    f = ff;
                }
            }
        }
        return f;
    }
}
