/*
 * Holds one commander's stats, star level and experience. Experience earned is scaled by faction
 * policies and a skill, and the faction is found by scanning fleets for this commander's id. When
 * experience reaches the threshold for the current star, the commander levels up: it gains a star,
 * some random skill choices, and increases to military and administer that depend on levelUpType.
 * The smaller classes are plain records whose constructors set default values of 1.
 */
using System.Collections.Generic;
using UnityEngine;

public class Commander
{
    // ID
	public int id;

    // Basic
	public int name;
	public int info;
	public int species;
	public int personality;
	public int needPrestige;

    // Growth
    public int military;
    public int administer;
    public int talent;
    public int tactics;
	public int levelUpType;
	public int flagShip;
    public int mostFaveourUnit;
    public int[] skills = new int[9];
    public int[] favourUnits = new int[9];

    // Alive
    public bool busying;
    public int exp;
    public int star = 1;
    /// <summary>
    /// Entry n is the experience needed to go from star n to star n+1. Entry 0 is never read
    /// because star starts at 1.
    /// </summary>
    public int[] StarExpTable = new int[]{0, 50, 200, 550, 1000, 1600, 2200, 3000, 4000, 5000};
    /// <summary>
    /// Example: star 3 with exp 400 gives 550 - 400 = 150. Once exp passes the threshold the result
    /// is 0, and at star 10 it is always 0.
    /// </summary>
    public int NextExp
    {
        get
        {
            int change = 0;
            if (star < 10)
            {
                change = StarExpTable[star] - exp;
                if (change < 0)
                    change = 0;
            }
            return change;
        }
    }
    
    /// <summary>
    /// Differences above 50 wrap around from 100. For example, personalities 10 and 90 differ by
    /// 80, so the result is 100 - 80 = 20.
    /// </summary>
    public int PersonalityDValue(int commanderId)
    {
        int personalityOther = Informations.Instance.GetCommander(commanderId).personality;
        int d_value = Mathf.Abs(this.personality - personalityOther);
        if (d_value > 50)
        {
            d_value = 100 - d_value;
        }
        return d_value;
    }

    /// <summary>
    /// Bonuses add up before the multiply. If both the faction-6 policy and skill 7 apply, the
    /// factor is 1.35, so add 100 gives 135. The product is truncated, so add 7 with factor 1.2
    /// gives 8.
    /// </summary>
    public void GetCommanderExp(int add)
    {
        double factor = 1;
        if (Faction == 6 && Informations.Instance.GetFaction(6).policyStatus[10].learned == 2)
        {
            factor += 0.15;
        }
        if (Faction == 15 && Informations.Instance.GetFaction(15).policyStatus[4].learned == 2)
        {
            factor += 0.2;
        }
        if (SkillsContain(7))
        {
            factor += 0.2;
        }
        exp += (int)(add * factor);
    }
    /// <summary>
    /// Scans factions from the highest id down to 1 and returns the first active one that has a
    /// fleet led by this id, or 0 if none does. Faction 0 is never checked.
    /// </summary>
    private int Faction
    {
        get
        {
            int actor = 0;
            for (int factionId = Informations.factionNum - 1; factionId > 0; factionId-- )
            {
                Faction faction = Informations.Instance.GetFaction(factionId);
                if (faction.active == 1 && faction.fleets.Count > 0)
                {
                    foreach (Fleet fleet in faction.fleets)
                    {
                        if (fleet.commander == id)
                        {
                            actor = factionId;
                            // This break leaves only the fleet loop; the check below stops the
                            // faction loop.
                            break;
                        }
                    }
                }
                if (actor > 0) { break; }
            }
            return actor;
        }
    }

    /// <summary>
    /// Used as the AI's level-up path: it adds a star without checking experience or the 10-star
    /// limit.
    /// </summary>
    public void AIGetLevelUp()
    {
        star += 1;
        List<int> rndSkills = new List<int>();
        for (int i = 1; i <= Informations.commanderSkillNum; i++)
        {
            rndSkills.Add(i);
        }
        // Only skills in slots before the first empty one (value 0 or less) are excluded from the
        // pool. The first empty slot gets a random skill, and then the loop stops.
        for (int s = 0; s < 9; s++)
        {
            if (skills[s] > 0)
            {
                rndSkills.Remove(skills[s]);
            }
            else
            {
                skills[s] = rndSkills[Random.Range(0, rndSkills.Count)];
                break;
            }
        }
        // Uses integer division, so military 70 gives 4, and a roll from 0 to 3 is then added to
        // the fixed bonus from levelUpType.
        int incA = Random.Range(0, Mathf.RoundToInt(military / 15));
        int incB = Random.Range(0, Mathf.RoundToInt(administer / 15));
        switch (levelUpType)
        {
            case 1:
                incA += 3;
                incB += 1;
                break;
            case 2:
                incA += 1;
                incB += 3;
                break;
            case 3:
                incA += 2;
                incB += 2;
                break;
            case 4:
                incA += 4;
                incB += 4;
                break;
            default:
                break;
        }
        military += incA;
        administer += incB;
    }
    /// <summary>
    /// Adds at most one star per call, and returns null when experience is short or star is already
    /// 10.
    /// </summary>
    public CommanderLevelUpReport CommanderLevelUp(int co)
    {
        if (star < 10 && exp >= StarExpTable[star])
        {
            // Star +1
            star += 1;

            // New Skills
            List<int> rndSkills = new List<int>();
            for (int i = 1; i <= Informations.commanderSkillNum; i++)
            {
                rndSkills.Add(i);
            }
            for (int s = 0; s < 9; s++)
            {
                if (skills[s] > 0)
                {
                    rndSkills.Remove(skills[s]);
                }
            }
            // These three distinct skills are only offered in the report; skills itself is not
            // changed here. The pool must hold at least three unlearned skills.
            int[] templatenewSkills = new int[3];
            for (int i = 0; i < 3; i++)
            {
                int randm = Random.Range(0, rndSkills.Count);
                templatenewSkills[i] = rndSkills[randm];
                rndSkills.RemoveAt(randm);
            }
            // Old stats are captured before the increase so the report can show the gain.
            CommanderLevelUpReport templateReport = new CommanderLevelUpReport()
            {
                commanderId = co,
                oldMilitary = military,
                oldAdminister = administer,
                newSkills = templatenewSkills
            };

            // New Military Administer
            int incA = Random.Range(0, Mathf.RoundToInt(military / 15));
            int incB = Random.Range(0, Mathf.RoundToInt(administer / 15));
            switch (levelUpType)
            {
                case 1:
                    incA += 3;
                    incB += 1;
                    break;
                case 2:
                    incA += 1;
                    incB += 3;
                    break;
                case 3:
                    incA += 2;
                    incB += 2;
                    break;
                case 4:
                    incA += 4;
                    incB += 4;
                    break;
                default:
                    break;
            }
            military += incA;
            administer += incB;
            return templateReport;
        }
        return null;
    }
    public bool SkillsContain(int skill)
    {
        bool result = false;
        for (int s = 0; s < 9; s++)
        {
            if (skills[s] == skill)
            {
                return true;
            }
        }
        return result;
    }
}

public class CommanderLevelUpReport
{
    public int commanderId;
    public int oldMilitary;
    public int oldAdminister;
    public int[] newSkills;
}

public class CommanderSkill
{
	public int id;
	public int name;
	public int info;
    public CommanderSkill()
    {
        id = 1;
        name = 1;
        info = 1;
    }
}

public class CommanderTactics
{
	public int id;
	public int name;
	public int info;
	public int speaking;
    public CommanderTactics()
    {
        id = 1;
        name = 1;
        info = 1;
        speaking = 1;
    }
}

public class CommanderTalent
{
	public int id;
	public int name;
	public int info;
    public CommanderTalent()
    {
        id = 1;
        name = 1;
        info = 1;
    }
}

public class Dialogue
{
	public int id;
	public int speaker;
	public int dialogue;
	public int nextId;

	public int type;
    public int[] roomData;

    public Dialogue()
    {
        id = 1;
        speaker = 0;
        dialogue = 1;
        nextId = 0;
        type = 0;
        // Five slots, all zero until set.
        roomData = new int[5];
    }
}
