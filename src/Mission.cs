/*
 * Holds one mission's settings as public integer fields and decides whether its goal has been met
 * for the player's faction. CheckSuccess reads the shared Informations instance and
 * Controller.playFaction, switches on target, and compares a live count or planet value with
 * targetCount or targetCount2. The meaning of those two fields changes with target: each is either
 * an id or a threshold.
 */
using UnityEngine;
public class Mission
{
    public int id;
    public int type;
    public int missionName;
    public int needMission;
    public int needMissionResult;

    /// <summary>
    /// target picks which of the checks numbered 0 to 22 CheckSuccess runs. targetCount is either a
    /// threshold or an id (faction, planet, unit Mold, policy number). targetCount2 is the
    /// threshold when targetCount is an id, and is also the threshold for case 3.
    /// </summary>
    public int target;
    public int targetCount;
    public int targetCount2;
    public int monthLimit;
    public int successType;
    public int successCount;
    public int failType;
    public int failCount;
    public int acceptDialogue;
    public int successDialogue;
    public int failDialogue;
    public int isEnding;
    /// <summary>
    /// Returns true when the check selected by target holds at the moment of the call. Every
    /// threshold test uses &gt;=, so reaching the value exactly counts as success, and the answer
    /// can change between calls as the game state changes.
    /// </summary>
    public bool CheckSuccess()
    {
        bool result = false;
        // Fetched before the switch for cases 5 to 17; cases 0 to 4 and 18 to 22 look things up
        // directly instead.
        Faction faction = Informations.Instance.GetFaction(Controller.playFaction);
        switch (target)
        {
            // result starts true and turns false at the first faction other than the player's
            // whose active equals 1. The loop starts at 1, so index 0 is never checked. For
            // example, with factionNum 4 and playFaction 2, only factions 1 and 3 are tested.
            case 0:
                result = true;
                for (int i = 1; i < Informations.factionNum; i++)
                {
                    if (i != Controller.playFaction && Informations.Instance.GetFaction(i).active == 1)
                    {
                        result = false;
                        break;
                    }
                }
                break;
            case 1:
                // Here targetCount is a faction id rather than a count.
                if (Informations.Instance.GetFaction(targetCount).active == 2)
                {
                    result = true;
                }
                break;
            case 2:
                if (Informations.Instance.strategyMissionCurrentCount >= targetCount)
                {
                    result = true;
                }
                break;
            case 3:
                // Uses the same counter as case 2 but compares it with targetCount2 instead of
                // targetCount.
                if (Informations.Instance.strategyMissionCurrentCount >= targetCount2)
                {
                    result = true;
                }
                break;
            case 4:
                // targetCount is a planet id; success needs only that the player's faction owns
                // it.
                if (Informations.Instance.GetPlanet(targetCount).faction == Controller.playFaction)
                {
                    result = true;
                }
                break;
            case 5:
                // Counts the entries in the faction's planets list against targetCount.
                if (faction.planets.Count >= targetCount)
                {
                    result = true;
                }
                break;
            case 6:
                // Only fleets whose lost is 0 contribute. For example, fleets of 3 and 5 units,
                // where the second has lost set to 1, give numb 3.
                int numb = 0;
                foreach (Fleet fleet in faction.fleets)
                {
                    if (fleet.lost == 0)
                    {
                        numb += fleet.units.Count;
                    }
                }
                if (numb >= targetCount)
                {
                    result = true;
                }
                break;
            case 7:
                // Cases 7 to 10 repeat this tally but count only units whose Type is 1, 2, 3 or 4
                // respectively.
                int numc = 0;
                foreach (Fleet fleet in faction.fleets)
                {
                    if (fleet.lost == 0)
                    {
                        foreach (Unit unit in fleet.units)
                        {
                            if (unit.Type == 1) numc++;
                        }
                    }
                }
                if (numc >= targetCount)
                {
                    result = true;
                }
                break;
            case 8:
                int numd = 0;
                foreach (Fleet fleet in faction.fleets)
                {
                    if (fleet.lost == 0)
                    {
                        foreach (Unit unit in fleet.units)
                        {
                            if (unit.Type == 2) numd++;
                        }
                    }
                }
                if (numd >= targetCount)
                {
                    result = true;
                }
                break;
            case 9:
                int nume = 0;
                foreach (Fleet fleet in faction.fleets)
                {
                    if (fleet.lost == 0)
                    {
                        foreach (Unit unit in fleet.units)
                        {
                            if (unit.Type == 3) nume++;
                        }
                    }
                }
                if (nume >= targetCount)
                {
                    result = true;
                }
                break;
            case 10:
                int numf = 0;
                foreach (Fleet fleet in faction.fleets)
                {
                    if (fleet.lost == 0)
                    {
                        foreach (Unit unit in fleet.units)
                        {
                            if (unit.Type == 4) numf++;
                        }
                    }
                }
                if (numf >= targetCount)
                {
                    result = true;
                }
                break;
            case 11:
                // targetCount is matched against each unit's Mold, and targetCount2 is the number
                // of matching units required.
                int numg = 0;
                foreach (Fleet fleet in faction.fleets)
                {
                    if (fleet.lost == 0)
                    {
                        foreach (Unit unit in fleet.units)
                        {
                            if (unit.Mold == targetCount) numg++;
                        }
                    }
                }
                if (numg >= targetCount2)
                {
                    result = true;
                }
                break;
            case 12:
                if (faction.gold >= targetCount)
                {
                    result = true;
                }
                break;
            case 13:
                if (faction.supply >= targetCount)
                {
                    result = true;
                }
                break;
            case 14:
                int numh = 0;
                // faction.planets holds ids that are resolved through GetPlanet. Cases 14 to 16
                // sum trade, industry or FortCount over them. An empty list sums to 0, which
                // passes only when targetCount is 0 or less.
                foreach (var p in faction.planets)
                {
                    numh += Informations.Instance.GetPlanet(p).trade;
                }
                if (numh >= targetCount)
                {
                    result = true;
                }
                break;
            case 15:
                int numi = 0;
                foreach (var p in faction.planets)
                {
                    numi += Informations.Instance.GetPlanet(p).industry;
                }
                if (numi >= targetCount)
                {
                    result = true;
                }
                break;
            case 16:
                int numj = 0;
                foreach (var p in faction.planets)
                {
                    numj += Informations.Instance.GetPlanet(p).FortCount();
                }
                if (numj >= targetCount)
                {
                    result = true;
                }
                break;
            case 17:
                // targetCount counts from one, so targetCount 3 reads policyStatus[2]; success
                // needs learned equal to 2.
                if (faction.policyStatus[targetCount - 1].learned == 2)
                {
                    result = true;
                }
                break;
            case 18:
                // Cases 18 to 22 need two things at once: the player must own planet targetCount,
                // and one of its values (trade, industry, loyalty, defence or FortCount) must
                // reach targetCount2. Owning the planet alone is not enough.
                Planet np = Informations.Instance.GetPlanet(targetCount);
                if (np.faction == Controller.playFaction && np.trade >= targetCount2)
                {
                    result = true;
                }
                break;
            case 19:
                Planet ni = Informations.Instance.GetPlanet(targetCount);
                if (ni.faction == Controller.playFaction && ni.industry >= targetCount2)
                {
                    result = true;
                }
                break;
            case 20:
                Planet nl = Informations.Instance.GetPlanet(targetCount);
                if (nl.faction == Controller.playFaction && nl.loyalty >= targetCount2)
                {
                    result = true;
                }
                break;
            case 21:
                Planet nd = Informations.Instance.GetPlanet(targetCount);
                if (nd.faction == Controller.playFaction && nd.defence >= targetCount2)
                {
                    result = true;
                }
                break;
            case 22:
                Planet nf = Informations.Instance.GetPlanet(targetCount);
                if (nf.faction == Controller.playFaction && nf.FortCount() >= targetCount2)
                {
                    result = true;
                }
                break;
        }
        // A target outside 0 to 22 matches no case and returns false.
        return result;
    }
}
