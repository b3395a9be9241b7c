/*
 * Holds one planet's economy, defence, loyalty, owner faction and governor, and computes its
 * per-turn growth, action costs, monthly taxes and battle damage. Every calculation reads faction
 * and commander records through the Informations singleton. Each one then adds flat or percentage
 * bonuses chosen by faction number, policies whose learned value is 2, governor traits, fleet
 * commander talents and the planet's feature. The four Act methods spend faction gold and set a
 * matching ActOver flag. The Get*Change methods read that flag to add a larger bonus, so an action
 * taken earlier changes the growth reported afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Planet
{
    public int id;
    public int name;
    public int planetType;
    public int battleField;

    public Point point;
    public Point MiniMapPoint;

    public int faction;

    public int trade;
    public int tradeMax;
    public int industry;
    public int industryMax;

    public int defence;
    public int defenceMax;
    /// <summary>
    /// Five fort slots; FortCount counts only positive entries as built forts.
    /// </summary>
    public int[] forts = new int[5];
    public int loyalty;

    public MapPlanetController controller;

    /// <summary>
    /// Each flag is set by its Act method once the gold is paid. When set, it adds the larger bonus
    /// block in the matching Get*Change method, and it makes a newly appointed governor busy.
    /// </summary>
    public bool tradeActOver, industryActOver, discontentActOver, defenceActOver;
    /// <summary>
    /// Commander id of the governor; every check here treats 0 or less as no governor.
    /// </summary>
    public int governor;
    /// <summary>
    /// Feature id; 0 forces all four Get*Change results to 0, and several other values select
    /// bonuses in growth, costs and taxes.
    /// </summary>
    public int feature;

    /// <summary>
    /// Counts occupied slots, e.g. forts {3, 0, 1, 0, 0} gives 2; zero or negative entries are
    /// skipped.
    /// </summary>
    public int FortCount()
    {
        int count = 0;
        for (int i=0; i<5; i++)
        {
            if (forts[i] > 0)
                count++;
        }
        return count;
    }

    /// <summary>
    /// Trade growth is a base of 5, plus 10% of a governor's administer, plus a bonus block only
    /// when tradeActOver is set, plus per-fleet talent bonuses. For example, administer 80 adds 8
    /// for 13. With tradeActOver, 10 + 40 = 50 is scaled by 1.2 when feature is 2, giving 60 and a
    /// total of 73 before fleet bonuses.
    /// </summary>
    public int GetTradeChange()
    {
        int gain = 5;
        var faction = Informations.Instance.GetFaction(this.faction);
        if (this.governor>0)
        {
            var gov = Informations.Instance.GetCommander(this.governor);
            gain += Mathf.RoundToInt(gov.administer * 0.1f);
            if (this.faction == 3 && faction.policyStatus[4].learned == 2)
                gain += 3;
            if (this.faction == 7 && faction.policyStatus[20].learned == 2)
                gain += 5;
            if (gov.SkillsContain(21))
                gain += 2;
        }

        int gloryGain = 0;
        // The action bonus is scaled by 1 plus any policy or feature increments and then
        // truncated, e.g. 33 × 1.2 = 39.6 becomes 39.
        if (this.tradeActOver)
        {
            gloryGain += 10;
            if (this.governor>0)
                gloryGain += Mathf.RoundToInt(Informations.Instance.GetCommander(this.governor).administer * 0.5f);

            double rate = 1;
            if (this.faction==1 && faction.policyStatus[12].learned == 2)
                rate += 0.2;
            if (this.faction == 6 && faction.policyStatus[18].learned == 2)
                rate += 0.3;
            if (this.feature == 2)
                rate += 0.2;

            gloryGain = (int)(gloryGain * rate);
        }
        gain += gloryGain;

        if (this.faction == 6 && faction.policyStatus[4].learned == 2)
            gain++;

        // Each fleet of the owning faction whose commander has talent 4 adds 2, so the bonus
        // stacks per fleet.
        foreach(var fleet in faction.fleets)
        {
            var commander = Informations.Instance.GetCommander(fleet.commander);
            if (commander.talent == 4)
                gain += 2;
        }

        // Applied last, so a feature of 0 overrides every bonus above.
        if (this.feature==0)
            gain = 0;
        return gain;
    }

    /// <summary>
    /// Same layout as GetTradeChange, with its own governor talent and skill checks,
    /// industryActOver and the feature 3 rate bonus. Fleet commanders with talent 6 add 2 each.
    /// </summary>
    public int GetIndustryChange()
    {
        int gain = 5;
        var faction = Informations.Instance.GetFaction(this.faction);
        if (this.governor > 0)
        {
            var gov = Informations.Instance.GetCommander(this.governor);
            gain += Mathf.RoundToInt(gov.administer * 0.1f);
            if (gov.talent == 13)
                gain += 5;
            if (gov.SkillsContain(20))
                gain += 2;
        }

        int gloryGain = 0;
        if (this.industryActOver)
        {
            gloryGain += 10;
            if (this.governor > 0)
                gloryGain += Mathf.RoundToInt(Informations.Instance.GetCommander(this.governor).administer * 0.5f);

            double rate = 1;
            if (this.faction == 3 && faction.policyStatus[12].learned == 2)
                rate += 0.2;
            if (this.feature == 3)
                rate += 0.2;

            gloryGain = (int)(gloryGain * rate);
        }
        gain += gloryGain;

        if (this.faction == 1 && faction.policyStatus[0].learned == 2)
            gain++;
        if (this.faction == 3 && faction.policyStatus[0].learned == 2)
            gain++;
        if (this.faction == 9 && faction.policyStatus[3].learned == 2)
            gain++;
        if (this.faction == 15 && faction.policyStatus[12].learned == 2)
            gain+=2;

        foreach (var fleet in faction.fleets)
        {
            var commander = Informations.Instance.GetCommander(fleet.commander);
            if (commander.talent == 6)
                gain += 2;
        }

        if (this.feature==0)
            gain = 0;

        return gain;
    }

    /// <summary>
    /// Loyalty growth starts at 1 with a smaller governor share (5% of administer) and adds a
    /// prestige term. Two faction policies here subtract 1 instead of adding.
    /// </summary>
    public int GetLoyaltyChange()
    {
        int gain = 1;
        var faction = Informations.Instance.GetFaction(this.faction);
        if (this.governor > 0)
        {
            var gov = Informations.Instance.GetCommander(this.governor);
            gain += Mathf.RoundToInt(gov.administer * 0.05f);
            if (this.faction == 9 && faction.policyStatus[20].learned == 2)
                gain += 2;
            if (this.faction == 10 && faction.policyStatus[27].learned == 2)
                gain += 3;
            if (gov.SkillsContain(23))
                gain += 1;
        }

        // Faction prestige divided by 100 is added before the action bonus, e.g. prestige 250 adds
        // 2.
        gain += Mathf.FloorToInt((float)(faction.prestige / 100));

        int gloryGain = 0;
        // The action bonus here is 5 plus 12.5% of the governor's administer, e.g. administer 80
        // gives 5 + 10 = 15 before the rate.
        if (this.discontentActOver)
        {
            gloryGain += 5;
            if (this.governor > 0)
                gloryGain += Mathf.RoundToInt(Informations.Instance.GetCommander(this.governor).administer * 0.125f);

            double rate = 1;
            if (this.faction == 6 && faction.policyStatus[17].learned == 2)
                rate += 0.2;
            if (this.faction == 9 && faction.policyStatus[13].learned == 2)
                rate += 0.2;

            gloryGain = (int)(gloryGain * rate);
        }
        gain += gloryGain;


        if (this.faction == 1 && faction.policyStatus[11].learned == 2)
            gain ++;
        if (this.faction == 2 && faction.policyStatus[5].learned == 2)
            gain ++;
        if (this.faction == 4 && faction.policyStatus[0].learned == 2)
            gain--;
        if (this.faction == 6 && faction.policyStatus[11].learned == 2)
            gain++;
        if (this.faction == 7 && faction.policyStatus[0].learned == 2)
            gain--;
        if (this.faction == 12 && faction.policyStatus[5].learned == 2)
            gain++;
        if (this.faction == 13 && faction.policyStatus[0].learned == 2)
            gain++;

        foreach (var fleet in faction.fleets)
        {
            var commander = Informations.Instance.GetCommander(fleet.commander);
            if (commander.talent == 3)
                gain++;
        }

        if (this.feature == 0)
            gain = 0;
        return gain;
    }

    /// <summary>
    /// Defence growth has the largest base, 10, and a governor share of 20% of administer.
    /// </summary>
    public int GetDefenceChange()
    {
        int gain = 10;
        var faction = Informations.Instance.GetFaction(this.faction);
        if (this.governor > 0)
        {
            var gov = Informations.Instance.GetCommander(this.governor);
            gain += Mathf.RoundToInt(gov.administer * 0.2f);
            if (this.faction == 13 && faction.policyStatus[5].learned == 2)
                gain += 5;
            if (gov.talent == 45)
                gain += 10;
            if (gov.SkillsContain(22))
                gain += 4;
        }

        int gloryGain = 0;
        if (this.defenceActOver)
        {
            gloryGain += 15;
            if (this.governor > 0)
                gloryGain += Informations.Instance.GetCommander(this.governor).administer;

            double rate = 1;
            if (this.faction == 2 && faction.policyStatus[12].learned == 2)
                rate += 0.3;
            if (this.faction == 5 && faction.policyStatus[4].learned == 2)
                rate += 0.15;
            if (this.faction == 14 && faction.policyStatus[0].learned == 2)
                rate += 0.15;
            if (this.feature == 4)
                rate += 0.2;

            gloryGain = (int)(gloryGain * rate);
        }
        gain += gloryGain;


        if (this.faction == 1 && faction.policyStatus[5].learned == 2)
            gain += 2;
        if (this.faction == 2 && faction.policyStatus[11].learned == 2)
            gain += 3;
        if (this.faction == 5 && faction.policyStatus[18].learned == 2)
            gain += 5;
        if (this.faction == 9 && faction.policyStatus[5].learned == 2)
            gain += 2;
        if (this.faction == 12 && faction.policyStatus[12].learned == 2)
            gain += 3;
        if (this.faction == 15 && faction.policyStatus[5].learned == 2)
            gain += 2;

        if (this.feature == 0)
            gain = 0;
        return gain;
    }

    /// <summary>
    /// 商贸发展
    /// </summary>
    public void TradeAct()
    {
        // Charges the faction the per-planet trade cost only if its gold covers it; with too
        // little gold nothing changes. After paying, the flag is set, and the governor, if any,
        // gains experience and is marked busy.
        var faction = Informations.Instance.GetFaction(this.faction);
        var cost = this.GetTradeCost();
        if (faction.gold >= cost)
        {
            faction.gold -= cost;
            this.tradeActOver = true;
            // manageGold records the spend only for the player's faction.
            if (this.faction == Controller.playFaction)
                Informations.Instance.manageGold -= cost;
            if (this.governor > 0)
            {
                Informations.Instance.GetCommander(this.governor).GetCommanderExp(Informations.tradeExp);
                Informations.Instance.GetCommander(this.governor).busying = true;
            }
        }
    }

    /// <summary>
    /// 生产开发
    /// </summary>
    public void IndustryAct()
    {
        // Same flow as TradeAct, using the industry cost, flag and experience amount.
        var faction = Informations.Instance.GetFaction(this.faction);
        var cost = this.GetIndustryCost();
        if (faction.gold >= cost)
        {
            faction.gold -= cost;
            this.industryActOver = true;
            if (this.faction == Controller.playFaction)
                Informations.Instance.manageGold -= cost;
            if (this.governor > 0)
            {
                Informations.Instance.GetCommander(this.governor).GetCommanderExp(Informations.industyExp);
                Informations.Instance.GetCommander(this.governor).busying = true;
            }
        }
    }

    /// <summary>
    /// 政治工作
    /// </summary>
    public void LoyaltyAct()
    {
        // Same flow as TradeAct, using the loyalty cost, discontentActOver and loyalty experience.
        var faction = Informations.Instance.GetFaction(this.faction);
        var cost = this.GetLoyaltyCost();
        if (faction.gold >= cost)
        {
            faction.gold -= cost;
            this.discontentActOver = true;
            if (this.faction == Controller.playFaction)
                Informations.Instance.manageGold -= cost;
            if (this.governor > 0)
            {
                Informations.Instance.GetCommander(this.governor).GetCommanderExp(Informations.loyaltyExp);
                Informations.Instance.GetCommander(this.governor).busying = true;
            }
        }
    }

    /// <summary>
    /// 防御工事
    /// </summary>
    public void DefenceAct()
    {
        // Same flow as TradeAct, using the defence cost, flag and experience amount.
        var faction = Informations.Instance.GetFaction(this.faction);
        var cost = this.GetDefenceCost();
        if (faction.gold >= cost)
        {
            faction.gold -= cost;
            this.defenceActOver = true;
            if (this.faction == Controller.playFaction)
                Informations.Instance.manageGold -= cost;
            if (this.governor > 0)
            {
                Informations.Instance.GetCommander(this.governor).GetCommanderExp(Informations.defenseExp);
                Informations.Instance.GetCommander(this.governor).busying = true;
            }
        }
    }

    /// <summary>
    /// 生产开发成本
    /// </summary>
    public int GetIndustryCost()
    {
        // Starts from the faction-wide cost and subtracts a flat 100 when the governor has skill
        // 36.
        var cost = Informations.Instance.GetFaction(this.faction).GetIndustryCost();
        if (this.governor>0 && Informations.Instance.GetCommander(this.governor).SkillsContain(36))
            cost -= 100;
        return cost;
    }

    /// <summary>
    /// 商贸发展成本
    /// </summary>
    public int GetTradeCost()
    {
        // Same as GetIndustryCost, with skill 37 giving the 100 reduction.
        var cost = Informations.Instance.GetFaction(this.faction).GetTradeCost();
        if (this.governor > 0 && Informations.Instance.GetCommander(this.governor).SkillsContain(37))
            cost -= 100;
        return cost;
    }

    /// <summary>
    /// 政治工作成本
    /// </summary>
    public int GetLoyaltyCost()
    {
        // Two flat reductions stack: 200 for a governor with skill 39 and 300 for feature 1, so a
        // base of 1000 drops to 500.
        var cost = Informations.Instance.GetFaction(this.faction).GetLoyaltyCost();
        if (this.governor > 0 && Informations.Instance.GetCommander(this.governor).SkillsContain(39))
            cost -= 200;
        if (this.feature == 1)
            cost -= 300;
        return cost;
    }

    /// <summary>
    /// 防御工事成本
    /// </summary>
    public int GetDefenceCost()
    {
        // Subtracts 200 from the faction's defence cost when the governor has skill 38.
        var cost = Informations.Instance.GetFaction(this.faction).GetDefenceCost();
        if (this.governor > 0 && Informations.Instance.GetCommander(this.governor).SkillsContain(38))
            cost -= 200;
        return cost;
    }

    /// <summary>
    /// 战斗阶段-突击攻击
    /// </summary>
    public IEnumerator Asault(Fleet fleet) 
    {
        // Runs as a coroutine, and the defence loss happens on the first step, before the single
        // yield. The clamp keeps defence between 0 and defenceMax, e.g. defence 300 against
        // assault 500 ends at 0.
        int damage = fleet.TotalAssault;
        defence = Mathf.Clamp(defence - damage, 0, defenceMax);
        yield return 0;
    }

    /// <summary>
    /// 战斗阶段-轰炸攻击
    /// </summary>
    public IEnumerator Bombing(Fleet fleet)
    {
        // Bombing subtracts the same damage from defence, trade and industry, each clamped to its
        // own maximum.
        int damage = fleet.TotalBombing;
        defence = Mathf.Clamp(defence - damage, 0, defenceMax);
        trade = Mathf.Clamp(trade - damage, 0, tradeMax);
        industry = Mathf.Clamp(industry - damage, 0, industryMax);
        yield return 0;
    }

    /// <summary>
    /// 战斗阶段-核弹攻击
    /// </summary>
    public IEnumerator Nuclear(Fleet fleet)
    {
        // Wipes defence, trade and industry and sets loyalty to 100. The attacking fleet's
        // faction, not the owner, loses 30 prestige.
        this.defence = 0;
        this.trade = 0;
        this.industry = 0;
        this.loyalty = 100;
        Informations.Instance.GetFaction(fleet.faction).ModifyPrestige(-30);
        yield return 0;
    }

    /// <summary>
    /// 战斗阶段-瘟疫攻击
    /// </summary>
    public IEnumerator Plague(Fleet fleet)
    {
        // Like Nuclear, but trade and industry are left untouched.
        this.defence = 0;
        this.loyalty = 100;
        Informations.Instance.GetFaction(fleet.faction).ModifyPrestige(-30);
        yield return 0;
    }

    /// <summary>
    /// 月末结算-本行星的金钱收益
    /// </summary>
    public int GetGoldTaxCount()
    {
        // Base income is trade × (loyalty + 10) / 100, truncated, so trade 500 at loyalty 50 gives
        // about 300 before modifiers.
        int moneyAmount = (int)(this.trade * (this.loyalty + 10) * 0.01f);
        var faction = Informations.Instance.GetFaction(this.faction);
        double modifyAmount = 1.0;
        if (this.faction == 1 && faction.policyStatus[19].learned == 2)
            modifyAmount += 0.1;
        if (this.faction == 3 && faction.policyStatus[20].learned == 2)
            modifyAmount += 0.1;
        if (this.faction == 7 && faction.policyStatus[0].learned == 2)
            modifyAmount += 0.1;
        // Each of the faction's fleets whose commander has talent 20 adds 0.1 to the multiplier,
        // so the bonus stacks.
        foreach(var fleet in faction.fleets)
        {
            if (Informations.Instance.GetCommander(fleet.commander).talent == 20)
                modifyAmount += 0.1;
        }
        // Only one feature bonus applies because of the else-if chain.
        if (this.feature == 10)
            modifyAmount += 0.2;
        else if (this.feature == 12)
            modifyAmount += 0.10;
        else if (this.feature == 13)
            modifyAmount += 0.15;
        // Truncated after scaling, e.g. 300 × 1.3 gives 390.
        moneyAmount = (int)(moneyAmount * modifyAmount);
        return moneyAmount;
    }
    /// <summary>
    /// 月末结算，获得该行星的金钱
    /// </summary>
    public void MonthGoldTax()
    {
        // Applies a size penalty on top of GetGoldTaxCount. The multiplier is 1 − (0.05 + 0.005 ×
        // planets owned), so a faction with 10 planets keeps 90% and 390 becomes 351.
        int moneyAmount = this.GetGoldTaxCount();
        var faction = Informations.Instance.GetFaction(this.faction);
        double modifyAmount = 1.0 - (faction.planets.Count * 0.005 + 0.05);
        moneyAmount = (int)(moneyAmount * modifyAmount);
        faction.gold += moneyAmount;

        // planetGold accumulates planet income for the player's faction only.
        if (this.faction == Controller.playFaction)
            Informations.Instance.planetGold += moneyAmount;
    }

    /// <summary>
    /// 月末结算-本行星资源收益
    /// </summary>
    public int GetSupplyTaxCount()
    {
        // Supply uses industry in place of trade, with the same loyalty formula. MonthSupplyTax
        // adds it without the planet-count penalty that gold gets.
        int supplyAmount = (int)(this.industry * (this.loyalty + 10) * 0.01f);
        var faction = Informations.Instance.GetFaction(this.faction);
        double Multiple = 1.0;
        if (this.faction == 4 && faction.policyStatus[0].learned == 2)
            Multiple += 0.1;
        if (this.faction == 13 && faction.policyStatus[18].learned == 2)
            Multiple += 0.1;
        if (this.faction == 14 && faction.policyStatus[19].learned == 2)
            Multiple += 0.1;
        // This bonus needs a governor as well as the faction policy.
        if (this.governor > 0 && this.faction == 4 && faction.policyStatus[4].learned == 2)
            Multiple += 0.2;
        foreach(var fleet in faction.fleets)
        {
            if (Informations.Instance.GetCommander(fleet.commander).talent == 23)
                Multiple += 0.1;
        }
        if (this.feature == 11)
            Multiple += 0.2;
        else if (this.feature == 12)
            Multiple += 0.10;
        else if (this.feature == 13)
            Multiple += 0.15;
        supplyAmount = (int)(supplyAmount * Multiple);
        return supplyAmount;
    }
    /// <summary>
    /// 月末结算，获得该行星的资源
    /// </summary>
    public void MonthSupplyTax()
    {
        int supplyAmount = this.GetSupplyTaxCount();
        var faction = Informations.Instance.GetFaction(this.faction);
        faction.supply += supplyAmount;

        if (this.faction == Controller.playFaction)
            Informations.Instance.planetSupply += supplyAmount;
    }

    /// <summary>
    /// 设置占领该行星后的不满度
    /// </summary>
    public void CaptureDiscontent(Fleet fleet)
    {
        // Loyalty becomes 50 minus half the old value, truncated, before bonuses: 80 becomes 10
        // and 75 becomes 13.
        this.loyalty = 50 - (int)(this.loyalty * 0.5f);
        // Bonuses come from the capturing fleet's faction and commander, not from this.faction.
        var faction = Informations.Instance.GetFaction(fleet.faction);
        if (fleet.faction == 3 && faction.policyStatus[11].learned == 2)
            this.loyalty += 15;
        if (fleet.faction == 4 && faction.policyStatus[18].learned == 2)
            this.loyalty += 20;
        if (fleet.faction == 13 && faction.policyStatus[19].learned == 2)
            this.loyalty += 20;
        if (Informations.Instance.GetCommander(fleet.commander).talent == 41)
            this.loyalty += 30;
        // Caps the stacked bonuses so loyalty ends between 0 and 100, e.g. 25 + 20 + 30 = 75 stays
        // while a larger sum is cut to 100.
        this.loyalty = Mathf.Clamp(this.loyalty, 0, 100);
    }

    /// <summary>
    /// 设置行星的政府领导
    /// </summary>
    public void AppointGovernor(int gov)
    {
        // The new governor is removed from the faction's governor records first, then the old one,
        // before the assignment. Passing 0 leaves the planet without a governor.
        Informations.Instance.GetFaction(this.faction).RemoveGovernor(gov);
        Informations.Instance.GetFaction(this.faction).RemoveGovernor(this.governor);
        this.governor = gov;
        if (this.governor>0)
        {
            // A governor appointed after an action was already paid this turn is marked busy too,
            // as the Act methods do.
            if (this.tradeActOver || this.industryActOver || this.defenceActOver || this.discontentActOver)
                Informations.Instance.GetCommander(this.governor).busying = true;
        }
    }
}
