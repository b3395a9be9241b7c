/*
 * Every 15 seconds, if Steam is initialized, checks each event collection flag and unlocks the
 * Steam achievement "COLLECT" plus that index for every set flag not already marked complete.
 */
using UnityEngine;

public class AchievementController : MonoBehaviour {

    float timeTick;

	// Use this for initialization
	void Start () {
        timeTick = 15.0f;
	}
	
	// Update is called once per frame
	void Update () {
        if(timeTick > 0.0f)
        {
            timeTick -= Time.deltaTime;
        }
        else
        {
            // The timer is reset before the check, so any overshoot below zero is dropped and the
            // next check comes a full 15 seconds later.
            timeTick = 15.0f;
            CheckAchivement();
        }
    }

    void CheckAchivement()
    {
        if (!SteamManager.Initialized) return;

        for (int i = 0, n = Informations.eventCollectionCount; i < n; i++)
        {
            int j = i;

            if (Controller.eventCollections[j])
            {
                UnlockAchievment(j);
            }
        }
    }

    public void UnlockAchievment(int order)
    {
        if (!SteamManager.Initialized) return;

        // Index 3 gives the ID "COLLECT3".
        string achievementID = "COLLECT" + order;

        bool _completed;
        Steamworks.SteamUserStats.GetAchievement(achievementID, out _completed);

        if (!_completed)
        {
            Steamworks.SteamUserStats.SetAchievement(achievementID);
            Steamworks.SteamUserStats.StoreStats();
        }
    }
}
