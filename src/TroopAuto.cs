/*
 * Wraps a Unit for combat, with its current power, energy, morale and move and a list of active
 * effects. Maxima and most stats are read live from the unit, adjusted by faction policies from
 * Informations.Instance and by commander talents and skills. GetDamage, CheckHit (with the
 * target's DodgeAdd), GetAssassinRate and GetTemptRate turn those inputs into combat numbers.
 * AddEffect and EffectListContain maintain the effect list those calculations read, and CheckDead
 * reports defeat from current power and morale.
 */
using System.Collections.Generic;

public class TroopAuto
{
    public Unit unit;
    public int currentPower;
    public int currentEnergy;
    public int currentMorale;
    public int currentMove;
    public List<TroopEffect> effectList = new List<TroopEffect>();
    /// <summary>
    /// Read through Side, which returns it only while tempSide is None.
    /// </summary>
    private Sides side;

    /// <summary>
    /// While tempSide is not None, Side and Faction return tempSide and tempFaction, so every
    /// faction-policy lookup below then uses tempFaction instead of the unit's own faction.
    /// </summary>
    public Sides tempSide = Sides.None;
    public int tempFaction = 0;
    public List<TroopAuto> killTroops;

    /// <summary>
    /// Morale and move start at their computed maxima; tempSide is still None here, so MaxMorale
    /// uses the unit's own faction.
    /// </summary>
    public TroopAuto(Unit setUnit,Sides setSide)
    {
        unit = setUnit;
        side = setSide;
        currentPower = unit.power;
        currentEnergy = unit.energy;
        currentMorale = MaxMorale;
        currentMove = MaxMove;
        killTroops = new List<TroopAuto>();
    }

    public string Name { get { return unit.Name; } }
    public int MaxPower { get {return unit.PowerMax; } }
    public int MaxEnergy { get { return unit.EnergyMax; } }
    /// <summary>
    /// Recomputed on every read: start from baseMorale, subtract 70 or 30 by FleetStatus, add at
    /// most one faction-policy bonus and up to 20 from the commander. For example FleetStatus 2
    /// with commander skill 32 gives baseMorale - 60.
    /// </summary>
    public int MaxMorale
    {
        get
        {
            int maxNumber = Informations.baseMorale;

            if (unit.FleetStatus == 2)
                maxNumber -= 70;
            else if (unit.FleetStatus == 1)
                maxNumber -= 30;

            // Only the branch for the current faction runs, and a policy counts only when its
            // learned value is 2.
            Faction faction = Informations.Instance.GetFaction(Faction);
            if (Faction == 2)
            {
                if (faction.policyStatus[20].learned == 2)
                    maxNumber += 15;
            }
            else if (Faction == 3)
            {
                if (faction.policyStatus[25].learned == 2)
                    maxNumber += 20;
            }
            else if (Faction == 8)
            {
                if (faction.policyStatus[11].learned == 2)
                    maxNumber += 10;
            }
            else if (Faction == 11)
            {
                if (faction.policyStatus[12].learned == 2)
                    maxNumber += 15;
            }
            if (unit.Commander != null)
            {
                if (unit.Commander.SkillsContain(32))
                    maxNumber += 10;
                if (unit.Commander.talent == 57)
                    maxNumber += 10;
            }
            // Any result of zero or below becomes 5, so later divisions by MaxMorale never see
            // zero from this path.
            if (maxNumber <= 0)
                maxNumber = 5;
            return maxNumber;
        }
    }
    public int MaxMove { get { return unit.Move; } }
    /// <summary>
    /// FLAGSHIP_GUIDE adds 20 only when the unit is also a flagship; without the flag the effect
    /// gives nothing here.
    /// </summary>
    public int Agile
    {
        get
        {
            int number = unit.Agile;
            if (EffectListContain(TroopEffect.FLAGSHIP_GUIDE))
            {
                if (unit.flagShip)
                    number += 20;
            }
            return number;
        }
    }
    public Sides Side { get { if (tempSide == Sides.None) return side; else return tempSide; } }
    public int Faction { get { if (tempSide == Sides.None) return unit.Faction; else return tempFaction; } }
    public int DestroyExp {get{ return unit.DestoryExp; } }
    /// <summary>
    /// Checks for a full block first, then sums modifiers into searef starting at 1, applies shield
    /// 21 as a multiplier, truncates and clamps. Example: damage 100, ambush (+0.3), enemy morale
    /// 50 (+0.2) gives searef 1.5; a plain shield 21 halves it to 0.75, so 75, then capped by the
    /// enemy's power.
    /// </summary>
    public int GetDamage(TroopAuto enemy,Weapon weapon,UnitWeapon enemyShield,bool countAttack,bool ambush,int autoFacing)
    {
        // MENTALLY_POWER on the defender cancels all damage before any shield or modifier is
        // considered.
        if (enemy.EffectListContain(TroopEffect.MENTALLY_POWER))
        {
            return 0;
        }
        if (enemyShield != null)
        {
            // Shield 22 fully blocks damageType 3, and shield 23 fully blocks damageType 4.
            if (enemyShield.id == 22 && weapon.ability.damageType == 3)
            {
                return 0;
            }
            if (enemyShield.id == 23 && weapon.ability.damageType == 4)
            {
                return 0;
            }
        }
        Faction faction = Informations.Instance.GetFaction(Faction);
        Faction factionEnemy = Informations.Instance.GetFaction(enemy.Faction);
        int damage = weapon.ability.damage;
        double searef = 1;
        // Effect 43 adds its bonus only on an ambush.
        if (ambush)
        {
            searef += 0.3;
            if (EffectListContain(43))
                searef += 0.6;
        }
        if (EffectListContain(TroopEffect.QUICKSHOOT) && weapon.ability.id == 1)
            searef += 0.5;
        if (enemy.EffectListContain(TroopEffect.CONCENTRATE))
            searef -= 0.3;
        if (EffectListContain(TroopEffect.CELL_PRODUCTION) && unit.Type == 1)
            searef += 0.3;
        // DEFEND lowers damage only on counterattacks.
        if (enemy.EffectListContain(TroopEffect.DEFEND) && countAttack)
            searef -= 0.7;
        if (EffectListContain(TroopEffect.BACKSTAGE) && unit.Type == 2)
            searef += 0.4;
        if (EffectListContain(TroopEffect.HIDE_TACTIC) && unit.Type == 3)
            searef += 0.5;
        if (EffectListContain(TroopEffect.RETALIATION) && unit.Type == 1)
            searef += 0.3;
        if (EffectListContain(TroopEffect.RAILGUN) && weapon.ability.damageType == 2)
            searef += 0.5;
        if (EffectListContain(TroopEffect.DAWN))
            searef += 0.5;
        if (EffectListContain(TroopEffect.GUIDE) && weapon.ability.id == 4)
            searef += 0.5;
        if (EffectListContain(TroopEffect.LANDMINE_TACTICS) && weapon.ability.id == 10)
            searef += 0.5;
        if (EffectListContain(TroopEffect.RAILGUN_EX))
            searef += 0.2;
        // As in Agile, this bonus needs both the effect and a flagship unit.
        if (EffectListContain(TroopEffect.FLAGSHIP_GUIDE))
        {
            if (unit.flagShip)
                searef += 1;
        }
        if (EffectListContain(TroopEffect.DOOM))
            searef += 0.5;
        if (EffectListContain(TroopEffect.ALLSPEED_BOOST))
            searef += 0.2;

        //阵营政策
        if (factionEnemy.factionSide == 3 && Faction == 2)
        {
            if (faction.policyStatus[3].learned == 2)
                searef += 0.1;
        }
        // Bonuses read the attacker's policies through faction, while reductions like this one
        // read the defender's through factionEnemy.
        if (weapon.ability.damageType == 1 && enemy.Faction == 2)
        {
            if (factionEnemy.policyStatus[10].learned == 2)
                searef -= 0.1;
        }
        if (factionEnemy.factionSide != 1 && Faction == 3)
        {
            if (faction.policyStatus[1].learned == 2)
                searef += 0.05;
        }
        if (enemy.unit.Type == 5 && Faction == 4)
        {
            if (faction.policyStatus[11].learned == 2)
                searef += 0.2;
        }
        
        if (factionEnemy.factionSide == 1 && Faction == 8)
        {
            if (faction.policyStatus[0].learned == 2)
                searef += 0.1;
            if (faction.policyStatus[18].learned == 2)
                searef += 0.15;
        }
        // Applies only against enemy unit types 2 to 4.
        if (unit.Type == 1&&enemy.unit.Type>1&&enemy.unit.Type<5&& Faction == 8)
        {
            if (faction.policyStatus[22].learned == 2)
                searef += 0.2;
        }
        if (unit.Type == 1 && enemy.unit.Type == 5 && Faction == 8)
        {
            if (faction.policyStatus[24].learned == 2)
                searef += 0.2;
        }
        if (enemy.unit.Type == 5 && Faction == 10)
        {
            if (faction.policyStatus[10].learned == 2)
                searef += 0.15;
        }
        if (weapon.ability.damageType == 1 || weapon.ability.damageType == 2)
        {
            if (enemy.unit.Type == 1 && enemy.Faction == 11)
            {
                if (factionEnemy.policyStatus[19].learned == 2)
                    searef -= 0.3;
            }
        }

        if (enemy.Faction == 15 && Faction == 14)
        {
            if(faction.policyStatus[3].learned == 2)
                searef += 0.15;
        }
        if (weapon.ability.damageType == 3 && enemy.Faction==14)
        {
            if (factionEnemy.policyStatus[23].learned == 2)
                searef -= 0.15;
        }
        
        //角色特长
        if (unit.Commander != null)
        {
            // The talent chain is else-if, so at most one talent bonus applies, while the skill
            // checks below are independent and stack.
            if (unit.Commander.talent == 9 && factionEnemy.factionSide == 3)
                searef += 0.2;
            else if (unit.Commander.talent == 18 && factionEnemy.factionSide == 4)
                searef += 0.2;
            else if (unit.Commander.talent == 28 && factionEnemy.factionSide == 1)
                searef += 0.2;
            else if (unit.Commander.talent == 60 && factionEnemy.factionSide == 5)
                searef += 0.2;

            if (unit.Commander.SkillsContain(26) && enemy.unit.Type == 5)
                searef += 0.1;
            if (unit.Commander.SkillsContain(27) && enemy.unit.Type == 1)
                searef += 0.1;
            if (unit.Commander.SkillsContain(28) && enemy.unit.Type == 2)
                searef += 0.1;
            if (unit.Commander.SkillsContain(29) && enemy.unit.Type == 3)
                searef += 0.1;
            if (unit.Commander.SkillsContain(30) && enemy.unit.Organism)
                searef += 0.2;
        }
        
        // Low enemy morale raises damage: 30 or below adds 0.4, 31 to 70 adds 0.2.
        if(enemy.currentMorale<=30)
            searef += 0.4;
        else if (enemy.currentMorale <= 70)
            searef += 0.2;

        if (enemyShield != null)
        {
            if (enemyShield.id == 21)
            {
                // Fraction of damage removed by shield 21: 0.5 base plus the defender's policy and
                // talent 52 bonuses. Faction 11 with its policy and talent 52 reaches 0.85,
                // leaving 15%.
                double searef2 = 0.5;
                if (enemy.Faction == 1)
                {
                        if(factionEnemy.policyStatus[15].learned == 2)
                        searef2 += 0.1;
                }
                if (enemy.Faction == 2)
                {
                    if (factionEnemy.policyStatus[16].learned == 2)
                        searef2 += 0.1;
                }
                if (enemy.Faction == 4)
                {
                    if (factionEnemy.policyStatus[16].learned == 2)
                        searef2 += 0.1;
                }
                if (enemy.Faction == 10)
                {
                    if (factionEnemy.policyStatus[15].learned == 2)
                        searef2 += 0.1;
                }
                if (enemy.Faction == 11)
                {
                    if (factionEnemy.policyStatus[15].learned == 2)
                        searef2 += 0.15;
                }
                if (enemy.unit.Commander != null && enemy.unit.Commander.talent == 52)
                {
                    searef2 += 0.2;
                }
                // Multiplied after all additive terms, so the reduction scales every bonus and
                // penalty together.
                searef *= (1 - searef2);
            }
         }

        // The cast truncates toward zero, so 74.9 becomes 74.
        damage = (int)(damage * searef);


        // A team unit takes at most about a third of its MaxPower per hit; any other unit takes at
        // most its full MaxPower.
        if (enemy.unit.Team)
        {
            if (damage > (int)(enemy.MaxPower * 0.334))
                damage = (int)(enemy.MaxPower * 0.334);
        }else if (damage > enemy.MaxPower)
            damage = enemy.MaxPower;
        // Stacked penalties can push searef below zero, giving negative damage; it is clamped to 0
        // here.
        if (damage < 0)
            damage = 0;

        return damage;
    }
    /// <summary>
    /// Evaluated on the defender by CheckHit. Half the agility lead counts, by integer division and
    /// only when positive: Agile 50 against 41 gives 4. Policy bonuses apply only against
    /// damageType 4.
    /// </summary>
    public int DodgeAdd(TroopAuto enemy, Weapon enemyWeapon,bool auto)
    {
        int add = 0;
        int mLevel = (Agile - enemy.Agile)/2;
        if (mLevel > 0)
            add += mLevel;

        Faction faction = Informations.Instance.GetFaction(Faction);

        if(enemyWeapon.ability.damageType==4 && Faction==2)
        {
            if (faction.policyStatus[18].learned == 2)
                add += 5;
        }
        if (enemyWeapon.ability.damageType == 4 && Faction == 4)
        {
            if (faction.policyStatus[19].learned == 2)
                add += 5;
        }
        if (enemyWeapon.ability.damageType == 4 && unit.Type == 1 && Faction == 8)
        {
            if (faction.policyStatus[23].learned == 2)
                add += 10;
        }
        if(enemyWeapon.ability.damageType == 4 && Faction == 12)
        {
            if (faction.policyStatus[23].learned == 2)
                add += 10;
        }


        // Each matching entry adds its own amount, so several effects stack; the result can be
        // negative.
        foreach(TroopEffect t in effectList)
        {
            if (t.effect.id == TroopEffectType.Tag)
                add += -20;

            if (t.effect.id == TroopEffect.ASSASSIN_FLY && unit.Type == 1)
                add += 30;

            if (t.effect.id == TroopEffect.EW)
                add += 20;
            if (t.effect.id == TroopEffect.SWING)
            {
                if (unit.Type == 2 || unit.Type == 3 || unit.Type == 4)
                    add += 30;
            }
        }
        
        return add;
    }
    public int Vision { get { return unit.Vision; } }
    /// <summary>
    /// Always returns a two-element array with null for an empty slot. Each read builds new Weapon
    /// objects, so count changes from CheckWeapon land on those objects.
    /// </summary>
    public Weapon[] Weapons
    {
        get
        {
            Weapon[] weapons = new Weapon[2];
            if(unit.Weapons[0]!=null)
            {
                weapons[0] = CheckWeapon(new Weapon(unit.Weapons[0], unit.WeaponCounts[0]));
            }
            else
            {
                weapons[0] = null;
            }
            if (unit.Weapons[1] != null)
            {
                weapons[1] = CheckWeapon(new Weapon(unit.Weapons[1], unit.WeaponCounts[1]));
            }
            else
            {
                weapons[1] = null;
            }
            return weapons;
        }
    }
    /// <summary>
    /// For team units, count follows remaining power in thirds. With MaxPower 300, power 201 gives
    /// 3 (above 200.1), 150 gives 2 (above 100.2), and 100 gives 1.
    /// </summary>
    private Weapon CheckWeapon(Weapon weapon)
    {
        if (unit.Team)
        {
            if(currentPower > MaxPower * 0.667f)
            {
                weapon.count = 3;
            }
            else if (currentPower > MaxPower * 0.334f)
            {
                weapon.count = 2;
            }
            else
            {
                weapon.count = 1;
            }
        }
        return weapon;
    }

    /// <summary>
    /// Null when the unit has no shield; GetDamage checks for null before reading the id.
    /// </summary>
    public UnitWeapon Shield
    {
        get
        {
            UnitWeapon weapon = null;
            if (unit.Shield != null)
            {
                weapon = new UnitWeapon(unit.Shield);
            }
            return weapon;
        }
    }

    public List<UnitAbility> Ablitys { get { return unit.Ablitys; } }

    //查看是否含制定效果
    public bool EffectListContain(int id)
    {
        foreach (TroopEffect t in effectList)
        {
            if(t.effect.id == id)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The order of the early returns matters. damageType 1, 2 and 6 always hit, even against
    /// CONVERGING_GUARD, and CONVERGING_GUARD is checked before READY_ACTION and LOMBARDY, so those
    /// cannot override it. Example: hit 80, dodge bonus 4 and dodge true give 66; RAILGUN_EX raises
    /// that to 76.
    /// </summary>
    public int CheckHit(TroopAuto target, Weapon weapon,bool dodge,bool auto)
    {
        if (weapon.ability.damageType == 1 || weapon.ability.damageType == 2 || weapon.ability.damageType == 6)
            return 100;
        if (weapon.ability.id == 1 && EffectListContain(18))
            return 100;
        if (weapon.ability.damageType == 4 && target.EffectListContain(TroopEffect.CONVERGING_GUARD))
            return 0;
        if (EffectListContain(TroopEffect.READY_ACTION))
            return 100;
        if (EffectListContain(TroopEffect.LOMBARDY))
            return 100;
        int hit = weapon.ability.hit - target.DodgeAdd(this, weapon,auto);
        // Talent 53 deepens the penalty only when dodging; talent 59 applies either way.
        if (dodge)
        {
            hit -= 10;
            if (target.unit.Commander != null)
            {
                if (target.unit.Commander.talent == 53)
                    hit -= 10;
            }
        }
        if (target.unit.Commander != null)
        {
            if (target.unit.Commander.talent == 59)
                hit -= 5;
        }
        if (EffectListContain(TroopEffect.RAILGUN_EX))
            hit += 10;
        // The result is clamped to the 0 to 100 range.
        if (hit < 0)
            hit = 0;
        else if (hit > 100)
            hit = 100;
        return hit;
    }

    /// <summary>
    /// Power is checked first, so a troop with both at zero reports 1.
    /// </summary>
    public int CheckDead()
    {
        if (currentPower <= 0)
            return 1;
        else if (currentMorale <= 0)
            return 2;
        else
            return 0;
    }
    
    /// <summary>
    /// Matches by effect object reference; the object casts force reference comparison even if ==
    /// is overloaded. A repeat only refreshes time on the existing entry, so the list holds one
    /// entry per effect object.
    /// </summary>
    public void AddEffect(TroopEffect troopEffect)
    {
        bool repeat = false;

        foreach (TroopEffect t in effectList)
        {
            if ((object)t.effect == (object)troopEffect.effect)
            {
                repeat = true;
                t.time = troopEffect.time;
            }
        }
        if (!repeat)
            effectList.Add(troopEffect);
    }

    /// <summary>
    /// Base 15 plus policy, talent and effect bonuses, plus up to 15 for the target's missing
    /// power. Power 40 of 100 gives 600/100 = 6, so plus 9. Target Limit 1, 3 or 5 subtracts 15, 10
    /// or 5. The result is floored at 0 but has no upper cap.
    /// </summary>
    public int GetAssassinRate(TroopAuto target)
    {
        int baseNumber = 15;
        if(target.Faction==2 && Informations.Instance.GetFaction(target.Faction).policyStatus[19].learned == 2)
        {
            baseNumber -= 10;
        }
        if(Faction==8 && Informations.Instance.GetFaction(Faction).policyStatus[29].learned == 2)
        {
            baseNumber += 10;
        }
        if(Faction==12 && Informations.Instance.GetFaction(Faction).policyStatus[29].learned == 2)
        {
            baseNumber += 10;
        }

        if (unit.Commander != null)
        {
            if (unit.Commander.talent == 39)
                baseNumber += 10;
        }
        if (EffectListContain(TroopEffect.KEYENCHER))
            baseNumber += 20;

        int plus = 15 - target.currentPower * 15 / target.MaxPower;
        baseNumber += plus;
        if (target.unit.Limit == 1)
            baseNumber -= 15;
        else if (target.unit.Limit == 3)
            baseNumber -= 10;
        else if (target.unit.Limit == 5)
            baseNumber -= 5;
        if (baseNumber < 0)
            baseNumber = 0;
        return baseNumber;
    }

    /// <summary>
    /// MOBILIZE guarantees 100. Otherwise base 20 plus bonuses, plus up to 20 for the target's
    /// missing morale: morale 30 of 120 gives 600/120 = 5, so plus 15. Limit reductions and the
    /// floor at 0 mirror GetAssassinRate.
    /// </summary>
    public int GetTemptRate(TroopAuto target)
    {
        if (EffectListContain(TroopEffect.MOBILIZE))
            return 100;
        int baseNumber = 20;

        if(Faction==9 && Informations.Instance.GetFaction(Faction).policyStatus[23].learned == 2)
        {
            baseNumber += 10;
        }
        if(Faction==12 && Informations.Instance.GetFaction(Faction).policyStatus[27].learned == 2)
        {
            baseNumber += 10;
        }

        if (unit.Commander != null)
        {
            if (unit.Commander.talent == 40)
                baseNumber += 15;
        }
        int plus = 20 - target.currentMorale * 20 / target.MaxMorale;
        baseNumber += plus;
        if (target.unit.Limit == 1)
            baseNumber -= 15;
        else if (target.unit.Limit == 3)
            baseNumber -= 10;
        else if (target.unit.Limit == 5)
            baseNumber -= 5;
        if (baseNumber < 0)
            baseNumber = 0;
        return baseNumber;
    }
}
