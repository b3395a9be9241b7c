/*
 * Animates a unit of up to three soldiers in a Unity battle scene: marching in, charging off, and
 * reacting to an enemy attack. SetTroop must run first, because it sets the troop and soldierCount
 * that every coroutine reads, and it shows one, two or three soldiers according to the troop's
 * power ratio. Move, Stand and Attack slide the active soldiers between three per-soldier position
 * tables, and isLeave records whether Attack last sent them off-screen. EnemyHit chooses a random
 * active soldier and plays an incoming effect chosen by the enemy weapon id, spawning prefabs
 * under that soldier's hit point. On a kill it hides that soldier 1.5 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FightUnit49 : MonoBehaviour, IFightUnit
{
    /// <summary>
    /// Index i in this array lines up with index i in commonAnims, weaponPoints, hitPoints, bodys
    /// and the three position tables. The loops index these arrays up to soldierCount, so each
    /// needs at least three entries.
    /// </summary>
    public GameObject[] soldiers;
    public Transform[] weaponPoints;
    /// <summary>
    /// Spawned hit effects, shells and attackers are parented under one of these transforms with
    /// worldPositionStays false. Their localPosition and localScale are therefore measured from the
    /// hit soldier's point.
    /// </summary>
    public Transform[] hitPoints;

    /// <summary>
    /// Each soldier plays the states "move", "assault", "hit" and "dead" through its animator here.
    /// </summary>
    public Animator[] commonAnims;

	/// <summary>
	/// beginPoints (x about 6), standPoints (x about 0) and leavePoints (x about -12) share the
	/// same y and z per index. For example, soldier 1 stays at y -0.46, z -0.2 in all three, so
	/// every tween between them is purely horizontal, moving right to left.
	/// </summary>
	Vector3[] beginPoints = new Vector3[] { new Vector3(6f, -0.03f, 0f), new Vector3(6.8f, -0.46f, -0.2f), new Vector3(4.4f, 0.43f, 0.2f) };
	Vector3[] standPoints = new Vector3[] { new Vector3(0f, -0.03f, 0f), new Vector3(-0.7f, -0.46f, -0.2f), new Vector3(-0.6f, 0.43f, 0.2f) };
	Vector3[] leavePoints = new Vector3[] { new Vector3(-12f, -0.03f, 0f), new Vector3(-15.7f, -0.46f, -0.2f), new Vector3(-10.6f, 0.43f, 0.2f) };
	/// <summary>
	/// Sized to three so the inspector shows three slots. SetTroop tints all three.
	/// </summary>
	public SpriteRenderer[] bodys = new SpriteRenderer[3];

	/// <summary>
	/// Kept from SetTroop and read again by SoldierNum for its power thresholds.
	/// </summary>
	Troop troop;
    /// <summary>
    /// Set only by SetTroop, to 1, 2 or 3. Soldiers at or above this index were deactivated there.
    /// </summary>
    int soldierCount;
    /// <summary>
    /// True after Attack has moved the soldiers to leavePoints. Stand uses it to bring them back
    /// in, and Move clears it.
    /// </summary>
    bool isLeave;
    /// <summary>
    /// Places each active soldier at its begin point and tweens it to its stand point over 1
    /// second, then waits that same second so the caller resumes after the soldiers arrive. The
    /// activeSelf check skips soldiers hidden by SetTroop or killed through ActiveFalse.
    /// </summary>
    public IEnumerator Move()
    {
        for (int i = 0; i < soldierCount; i++)
        {
            if (soldiers[i].activeSelf)
            {
                commonAnims[i].Play("move");
                // The position is reset before the tween, so the march always starts from the
                // right edge, wherever the soldier was before.
                soldiers[i].transform.localPosition = beginPoints[i];
                soldiers[i].transform.MoveToLocal(standPoints[i], 1, EasingEquations.Linear);
            }
        }
        // Cleared here because the soldiers now end at standPoints, not off-screen.
        isLeave = false;
        yield return new WaitForSeconds(1);
    }
    /// <summary>
    /// Returns the soldiers to their idle positions. If Attack sent them off, they first re-enter
    /// from beginPoints over 0.5 seconds, playing "assault". In every case each active soldier then
    /// snaps to its stand point and plays "move".
    /// </summary>
    public IEnumerator Stand()
    {
        // The re-entry starts from beginPoints on the right, not from the leavePoints where Attack
        // left them, so the soldiers come back from the opposite edge.
        if (isLeave)
        {
            for (int i = 0; i < soldierCount; i++)
            {
                if (soldiers[i].activeSelf)
                {
                    commonAnims[i].Play("assault");
                    soldiers[i].transform.localPosition = beginPoints[i];
                    soldiers[i].transform.MoveToLocal(standPoints[i], 0.5f, EasingEquations.Linear);
                }
            }
            // isLeave is cleared only after the 0.5 second wait. A Stand started during that wait
            // would still see it true.
            yield return new WaitForSeconds(0.5f);
            isLeave = false;
        }
        // This snap also runs after the re-entry, correcting any position the tween had not quite
        // reached.
        for (int i = 0; i < soldierCount; i++)
        {
            if (soldiers[i].activeSelf)
            {
                commonAnims[i].Play("move");
                soldiers[i].transform.localPosition = standPoints[i];
            }
        }

        // Yielding 0 waits a single frame before the coroutine ends.
        yield return 0;
    }

    /// <summary>
    /// Sends every active soldier charging left to its leave point over 1 second. The assault sound
    /// is played once per active soldier, so up to three times at once.
    /// </summary>
    public IEnumerator Attack(int weaponOrder)
    {
        for (int i = 0; i < soldierCount; i++)
        {
            if (soldiers[i].activeSelf)
            {
                commonAnims[i].Play("assault");
                soldiers[i].transform.MoveToLocal(leavePoints[i], 1, EasingEquations.Linear);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
            }
        }
        // Marks the soldiers as off-screen, so the next Stand re-enters them from beginPoints.
        isLeave = true;
        yield return new WaitForSeconds(1);
    }

    /// <summary>
    /// Plays one enemy attack landing on this unit. First all active soldiers are reset to their
    /// stand points and collected. Then one is picked at random, and the switch on enemyWeapon.id
    /// spawns that weapon's projectile or attacker at the soldier's hit point. Ids 1 and 6–10 fly
    /// or flash an effect onto the point, ids 11–17 bring a close-combat soldier that charges in,
    /// strikes and walks away, and ids 19–20 bring a ship that rams and pulls back. An id with no
    /// case plays nothing. When dead is true, the soldier then explodes and is hidden.
    /// </summary>
    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)
    {

        // Holds indices into soldiers, not counts. For example, if soldier 1 was killed earlier
        // and soldierCount is 3, this becomes [0, 2].
        List<int> activeSoldier = new List<int>();
        int side;
        for (int i = 0; i < soldierCount; i++)
        {
            if (soldiers[i].activeSelf)
            {
                commonAnims[i].Play("move");
                soldiers[i].transform.localPosition = standPoints[i];
                activeSoldier.Add(i);
            }
        }

        // Faction values above 16 are replaced by 0 before being passed to SwapColor.Show. For
        // example, Faction 20 becomes 0, while Faction 16 is kept.
        side = enemy.Faction;
        if(side > 16)
		{
            side = 0;
		}

        // The integer overload of Random.Range excludes its upper bound, so with list [0, 2] the
        // index drawn is 0 or 1, giving soldier 0 or 2.
        int hitSoldier = activeSoldier[Random.Range(0, activeSoldier.Count)];

        Transform hitPoint = hitPoints[hitSoldier];

        // Each case ends by playing "hit" on the chosen soldier. The close-combat and ship cases
        // only return it to "move" when it survives. Cases 1 and 6–10 return it to "move"
        // regardless, and the dead block below then overrides that with "dead".
        switch (enemyWeapon.id)
        {
            // A beam flash appears directly on the hit point, with no travel. The hit effect
            // starts at once, and the whole case takes 0.4 seconds.
            case 1:
                GameObject beam = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit")) as GameObject;

                beam.transform.SetParent(hitPoint, false);
                beam.transform.localScale = new Vector3(1, 1, 1);
                beam.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/spear");
                StartCoroutine(HitEffect(hitPoint));
                // The 0.1 second pause comes before the beam is handed to
                // FightController.SelfDestroy with a delay of 1, so the flash stays up about 1.1
                // seconds.
                yield return new WaitForSeconds(0.1f);
                StartCoroutine(FightController.SelfDestroy(beam, 1));

                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnims[hitSoldier].Play("move");
                break;
            // Shell cases 6, 8 and 9 differ only in prefab. Each shell flies from x -10 to a
            // random point just left of the hit point in 0.5 seconds, and is destroyed at impact.
            case 6:
                {
                    GameObject cannon = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell")) as GameObject;
                    SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                    cannon.transform.SetParent(hitPoint, false);
                    // An x scale of -1 mirrors the shell horizontally.
                    cannon.transform.localScale = new Vector3(-1, 1, 1);
                    // The shell lands 1 to 1.2 units left of the hit point, with up to 0.1 units
                    // of vertical jitter. ry is used for both the start and the end, so the flight
                    // stays level.
                    float rx = Random.Range(-1.2f, -1);
                    float ry = Random.Range(-0.1f, 0.1f);

                    cannon.transform.localPosition = new Vector3(-10, ry, 0);
                    cannon.transform.MoveToLocal(new Vector3(rx, ry, 0), 0.5f, EasingEquations.Linear);

                    // This wait matches the 0.5 second tween, so the hit effect and Destroy happen
                    // when the shell arrives.
                    yield return new WaitForSeconds(0.5f);
                    StartCoroutine(HitEffect(hitPoint));
                    Destroy(cannon);

                    commonAnims[hitSoldier].Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    commonAnims[hitSoldier].Play("move");
                }
                break;
            // The same flight as the shells, but the missile plays its "fly" animation and lands
            // nearer, 0.4 to 0.6 units left of the hit point.
            case 7:
                {
                    GameObject missle = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit")) as GameObject;
                    SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                    missle.transform.SetParent(hitPoint, false);
                    missle.transform.localScale = new Vector3(-1, 1, 1);
                    float rx = Random.Range(-0.6f, -0.4f);
                    float ry = Random.Range(-0.1f, 0.1f);

                    missle.transform.localPosition = new Vector3(-10, ry, 0);
                    missle.GetComponent<Animator>().Play("fly");
                    missle.transform.MoveToLocal(new Vector3(rx, ry, 0), 0.5f, EasingEquations.Linear);

                    yield return new WaitForSeconds(0.5f);
                    StartCoroutine(HitEffect(hitPoint));
                    Destroy(missle);

                    commonAnims[hitSoldier].Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    commonAnims[hitSoldier].Play("move");
                }
                break;
            // Fort shell: same timing and landing range as case 6, with a different prefab.
            case 8:
                {
                    GameObject fort = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell")) as GameObject;
                    SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                    fort.transform.SetParent(hitPoint, false);
                    fort.transform.localScale = new Vector3(-1, 1, 1);
                    float rx = Random.Range(-1.2f, -1);
                    float ry = Random.Range(-0.1f, 0.1f);

                    fort.transform.localPosition = new Vector3(-10, ry, 0);
                    fort.transform.MoveToLocal(new Vector3(rx, ry, 0), 0.5f, EasingEquations.Linear);

                    yield return new WaitForSeconds(0.5f);
                    StartCoroutine(HitEffect(hitPoint));
                    Destroy(fort);

                    commonAnims[hitSoldier].Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    commonAnims[hitSoldier].Play("move");
                }
                break;
            // Railgun shell: same timing and landing range as case 6, with a different prefab.
            case 9:
                {
                    GameObject rail = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell")) as GameObject;
                    SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                    rail.transform.SetParent(hitPoint, false);
                    rail.transform.localScale = new Vector3(-1, 1, 1);
                    float rx = Random.Range(-1.2f, -1);
                    float ry = Random.Range(-0.1f, 0.1f);

                    rail.transform.localPosition = new Vector3(-10, ry, 0);
                    rail.transform.MoveToLocal(new Vector3(rx, ry, 0), 0.5f, EasingEquations.Linear);

                    yield return new WaitForSeconds(0.5f);
                    StartCoroutine(HitEffect(hitPoint));
                    Destroy(rail);

                    commonAnims[hitSoldier].Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    commonAnims[hitSoldier].Play("move");
                }
                break;
            // Like case 1, the wave appears in place, with its own prefab and sound, and is
            // removed about 1.1 seconds later.
            case 10:
                {
                    GameObject wave = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit")) as GameObject;

                    wave.transform.SetParent(hitPoint, false);
                    wave.transform.localScale = new Vector3(1, 1, 1);
                    wave.GetComponent<Animator>().Play("hit");
                    SoundController.Instance.PlaySound("Effect/Fight/wave");
                    StartCoroutine(HitEffect(hitPoint));
                    yield return new WaitForSeconds(0.1f);
                    StartCoroutine(FightController.SelfDestroy(wave, 1));

                    commonAnims[hitSoldier].Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    commonAnims[hitSoldier].Play("move");
                }

                break;
            // Cases 11–16 share one sequence. The attacker runs in from x -7 over 0.7 seconds,
            // attacks, the hit lands 0.3 or 0.4 seconds later, and then the attacker turns and
            // runs back to -7. The cases differ only in where the attacker stops, in that delay
            // and in the blade sound.
            case 11:
                {
                    // The attacker prefab is chosen by the enemy unit's Mold, so a prefab must
                    // exist under CloseSoldiers for every Mold that can use weapons 11–17.
                    string soldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject bladeSoldier = Instantiate(Resources.Load(soldierPath)) as GameObject;
                    bladeSoldier.transform.SetParent(hitPoint, false);
                    // The x scale of -1 mirrors the attacker so it faces the hit point while
                    // charging.
                    bladeSoldier.transform.localScale = new Vector3(-1, 1, 1);
                    // The attacker is tinted with the clamped faction from above, not the raw
                    // enemy.Faction.
                    bladeSoldier.GetComponent<SwapColor>().Show(side);

                    float rx = Random.Range(-0.5f, -0.3f);
                    float ry = 0;

                    // A z of -0.01 places the attacker slightly in front of the hit point's local
                    // plane.
                    bladeSoldier.transform.localPosition = new Vector3(-7, ry, -0.01f);
                    bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    bladeSoldier.transform.MoveToLocal(new Vector3(rx, ry, -0.01f), 0.7f, EasingEquations.Linear);

                    // Waits out the 0.7 second run so the attack starts on arrival.
                    yield return new WaitForSeconds(0.7f);

                    bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/bigBlade");

                    yield return new WaitForSeconds(0.4f);
                    StartCoroutine(HitEffect(hitPoint));

                    commonAnims[hitSoldier].Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    // A dying soldier keeps its "hit" pose here until the dead block plays "dead".
                    if (!dead)
                    {
                        commonAnims[hitSoldier].Play("move");
                    }
                    yield return new WaitForSeconds(0.1f);

                    // The scale goes back to +1, turning the attacker around for the walk back to
                    // x -7.
                    bladeSoldier.transform.localScale = new Vector3(1, 1, 1);
                    bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    bladeSoldier.transform.MoveToLocal(new Vector3(-7, ry, -0.01f), 0.7f, EasingEquations.Linear);
                    // The SelfDestroy delay matches the 0.7 second walk back. Control continues at
                    // once, so the dead block starts while the attacker is still leaving.
                    StartCoroutine(FightController.SelfDestroy(bladeSoldier, 0.7f));

                }
                break;
            // The hit lands 0.3 seconds after the attack, and the attacker stops 0.45 to 0.6 units
            // left of the hit point.
            case 12:
                {
                    string soldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject axeSoldier = Instantiate(Resources.Load(soldierPath)) as GameObject;
                    axeSoldier.transform.SetParent(hitPoint, false);
                    axeSoldier.transform.localScale = new Vector3(-1, 1, 1);
                    axeSoldier.GetComponent<SwapColor>().Show(side);

                    float rx = Random.Range(-0.6f, -0.45f);
                    float ry = 0;

                    axeSoldier.transform.localPosition = new Vector3(-7, ry, -0.01f);
                    axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    axeSoldier.transform.MoveToLocal(new Vector3(rx, ry, -0.01f), 0.7f, EasingEquations.Linear);

                    yield return new WaitForSeconds(0.7f);

                    axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/blade");
                    yield return new WaitForSeconds(0.3f);
                    StartCoroutine(HitEffect(hitPoint));

                    commonAnims[hitSoldier].Play("hit");
                    yield return new WaitForSeconds(0.4f);
                    if (!dead)
                    {
                        commonAnims[hitSoldier].Play("move");
                    }
                    yield return new WaitForSeconds(0.1f);

                    axeSoldier.transform.localScale = new Vector3(1, 1, 1);
                    axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    axeSoldier.transform.MoveToLocal(new Vector3(-7, ry, -0.01f), 0.7f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(axeSoldier, 0.7f));

                }
                break;
            // The attacker stops 0.5 to 0.7 units left of the hit point, with a 0.4 second attack
            // delay.
            case 13:
                {
                    string soldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject spearSoldier = Instantiate(Resources.Load(soldierPath)) as GameObject;
                    spearSoldier.transform.SetParent(hitPoint, false);
                    spearSoldier.transform.localScale = new Vector3(-1, 1, 1);
                    spearSoldier.GetComponent<SwapColor>().Show(side);

                    float rx = Random.Range(-0.7f, -0.5f);
                    float ry = 0;

                    spearSoldier.transform.localPosition = new Vector3(-7, ry, -0.01f);
                    spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    spearSoldier.transform.MoveToLocal(new Vector3(rx, ry, -0.01f), 0.7f, EasingEquations.Linear);

                    yield return new WaitForSeconds(0.7f);

                    spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/blade");
                    yield return new WaitForSeconds(0.4f);
                    StartCoroutine(HitEffect(hitPoint));

                    commonAnims[hitSoldier].Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    if (!dead)
                    {
                        commonAnims[hitSoldier].Play("move");
                    }
                    yield return new WaitForSeconds(0.1f);

                    spearSoldier.transform.localScale = new Vector3(1, 1, 1);
                    spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    spearSoldier.transform.MoveToLocal(new Vector3(-7, ry, -0.01f), 0.7f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(spearSoldier, 0.7f));

                }
                break;
            // The attacker stops 0.5 to 0.65 units left of the hit point, with a 0.4 second attack
            // delay.
            case 14:
                {
                    string soldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject daggerSoldier = Instantiate(Resources.Load(soldierPath)) as GameObject;
                    daggerSoldier.transform.SetParent(hitPoint, false);
                    daggerSoldier.transform.localScale = new Vector3(-1, 1, 1);
                    daggerSoldier.GetComponent<SwapColor>().Show(side);

                    float rx = Random.Range(-0.65f, -0.5f);
                    float ry = 0;

                    daggerSoldier.transform.localPosition = new Vector3(-7, ry, -0.01f);
                    daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    daggerSoldier.transform.MoveToLocal(new Vector3(rx, ry, -0.01f), 0.7f, EasingEquations.Linear);

                    yield return new WaitForSeconds(0.7f);

                    daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/blade");
                    yield return new WaitForSeconds(0.4f);
                    StartCoroutine(HitEffect(hitPoint));

                    commonAnims[hitSoldier].Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    if (!dead)
                    {
                        commonAnims[hitSoldier].Play("move");
                    }
                    yield return new WaitForSeconds(0.1f);

                    daggerSoldier.transform.localScale = new Vector3(1, 1, 1);
                    daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    daggerSoldier.transform.MoveToLocal(new Vector3(-7, ry, -0.01f), 0.7f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(daggerSoldier, 0.7f));

                }
                break;
            // Longest reach among cases 11–16: the attacker stops 1 to 1.3 units left of the hit
            // point.
            case 15:
                {
                    string soldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject halberdSoldier = Instantiate(Resources.Load(soldierPath)) as GameObject;
                    halberdSoldier.transform.SetParent(hitPoint, false);
                    halberdSoldier.transform.localScale = new Vector3(-1, 1, 1);
                    halberdSoldier.GetComponent<SwapColor>().Show(side);

                    float rx = Random.Range(-1.3f, -1);
                    float ry = 0;

                    halberdSoldier.transform.localPosition = new Vector3(-7, ry, -0.01f);
                    halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    halberdSoldier.transform.MoveToLocal(new Vector3(rx, ry, -0.01f), 0.7f, EasingEquations.Linear);

                    yield return new WaitForSeconds(0.7f);

                    halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/blade");
                    yield return new WaitForSeconds(0.3f);
                    StartCoroutine(HitEffect(hitPoint));

                    commonAnims[hitSoldier].Play("hit");
                    yield return new WaitForSeconds(0.4f);
                    if (!dead)
                    {
                        commonAnims[hitSoldier].Play("move");
                    }
                    yield return new WaitForSeconds(0.1f);

                    halberdSoldier.transform.localScale = new Vector3(1, 1, 1);
                    halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    halberdSoldier.transform.MoveToLocal(new Vector3(-7, ry, -0.01f), 0.7f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(halberdSoldier, 0.7f));

                }
                break;
            // The attacker stops 0.6 to 0.8 units left of the hit point, with a 0.3 second attack
            // delay.
            case 16:
                {
                    string soldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject swordSoldier = Instantiate(Resources.Load(soldierPath)) as GameObject;
                    swordSoldier.transform.SetParent(hitPoint, false);
                    swordSoldier.transform.localScale = new Vector3(-1, 1, 1);
                    swordSoldier.GetComponent<SwapColor>().Show(side);

                    float rx = Random.Range(-0.8f, -0.6f);
                    float ry = 0;

                    swordSoldier.transform.localPosition = new Vector3(-7, ry, -0.01f);
                    swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    swordSoldier.transform.MoveToLocal(new Vector3(rx, ry, -0.01f), 0.7f, EasingEquations.Linear);

                    yield return new WaitForSeconds(0.7f);

                    swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/blade");
                    yield return new WaitForSeconds(0.3f);
                    StartCoroutine(HitEffect(hitPoint));

                    commonAnims[hitSoldier].Play("hit");
                    yield return new WaitForSeconds(0.4f);
                    if (!dead)
                    {
                        commonAnims[hitSoldier].Play("move");
                    }
                    yield return new WaitForSeconds(0.1f);

                    swordSoldier.transform.localScale = new Vector3(1, 1, 1);
                    swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    swordSoldier.transform.MoveToLocal(new Vector3(-7, ry, -0.01f), 0.7f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(swordSoldier, 0.7f));

                }
                break;
            // A larger variant. The scale is 1.5, the attacker stands 0.2 units lower, and its
            // runs in and out take 0.8 seconds. That makes 0.8 + 0.4 + 0.4 + 0.1 = 1.7 seconds
            // before it leaves.
            case 17:
                {
                    string soldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject titanSoldier = Instantiate(Resources.Load(soldierPath)) as GameObject;
                    titanSoldier.transform.SetParent(hitPoint, false);
                    titanSoldier.transform.localScale = new Vector3(-1.5f, 1.5f, 1);
                    titanSoldier.GetComponent<SwapColor>().Show(side);

                    float rx = Random.Range(-1.5f, -1.3f);
                    float ry = -0.2f;

                    titanSoldier.transform.localPosition = new Vector3(-7, ry, -0.01f);
                    titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    titanSoldier.transform.MoveToLocal(new Vector3(rx, ry, -0.01f), 0.8f, EasingEquations.Linear);

                    yield return new WaitForSeconds(0.8f);

                    titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/blade");
                    yield return new WaitForSeconds(0.4f);
                    StartCoroutine(HitEffect(hitPoint));

                    commonAnims[hitSoldier].Play("hit");
                    yield return new WaitForSeconds(0.4f);
                    if (!dead)
                    {
                        commonAnims[hitSoldier].Play("move");
                    }
                    yield return new WaitForSeconds(0.1f);

                    titanSoldier.transform.localScale = new Vector3(1.5f, 1.5f, 1);
                    titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    titanSoldier.transform.MoveToLocal(new Vector3(-7, ry, -0.01f), 0.8f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(titanSoldier, 0.8f));
                }
                break;
            // Cases 19 and 20 bring in a whole enemy fight-unit prefab at double scale. It flies
            // from x -20 to just left of the hit point, shows an impact effect on its weapon, and
            // backs off to x -12 over 0.6 seconds.
            case 19:
                {
                    string soldierPath = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                    GameObject ramShip = Instantiate(Resources.Load(soldierPath)) as GameObject;
                    ramShip.transform.SetParent(hitPoint, false);
                    ramShip.transform.localScale = new Vector3(-2, 2, 1);
                    // The spawned unit receives the enemy troop through its own SetTroop before
                    // any of its children are used.
                    ramShip.GetComponent<IFightUnit>().SetTroop(enemy);

                    float rx = Random.Range(-1.6f, -1.4f);
                    float ry = 0.25f;

                    // The ship expects a first child with an Animator and a child named "lastFire"
                    // under it. Every Animator found below "lastFire" switches to "lastFireBig"
                    // during the approach.
                    ramShip.transform.localPosition = new Vector3(-20, ry, -0.01f);
                    ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
					var lastFires = ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
					foreach (Animator lastFire in lastFires)
					{
                        lastFire.Play("lastFireBig");
					}

                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    ramShip.transform.MoveToLocal(new Vector3(rx, ry, -0.01f), 0.8f, EasingEquations.Linear);

                    yield return new WaitForSeconds(0.8f);
                    // The ram effect is parented to the first child of "weapon1" on the ship's
                    // first child, so it moves with the ship and goes when the ship is destroyed.
                    GameObject mask = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect")) as GameObject;
                    mask.transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                    SoundController.Instance.PlaySound("Effect/Fight/ram");

                    yield return new WaitForSeconds(0.1f);
                    // Ship impacts use the larger explosion effect instead of HitEffect.
                    StartCoroutine(HitEffectBig(hitPoint));

                    commonAnims[hitSoldier].Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    if (!dead)
                    {
                        commonAnims[hitSoldier].Play("move");
                    }
                    yield return new WaitForSeconds(0.1f);

                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    // The ship retreats only to x -12, not back to its start at -20.
                    ramShip.transform.MoveToLocal(new Vector3(-12, ry, -0.01f), 0.6f, EasingEquations.Linear);

                    StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));
                }
                break;
            // Same as case 19, but the ship stops 1.8 to 2.2 units left of the hit point, and the
            // impact comes 0.2 seconds after the drill effect instead of 0.1.
            case 20:
                {
                    string soldierPath = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                    GameObject drillShip = Instantiate(Resources.Load(soldierPath)) as GameObject;
                    drillShip.transform.SetParent(hitPoint, false);
                    drillShip.transform.localScale = new Vector3(-2, 2, 1);
                    drillShip.GetComponent<IFightUnit>().SetTroop(enemy);

                    float rx = Random.Range(-2.2f, -1.8f);
                    float ry = 0.25f;

                    drillShip.transform.localPosition = new Vector3(-20, ry, -0.01f);
                    drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                    var lastFires = drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                    foreach (Animator lastFire in lastFires)
                    {
                        lastFire.Play("lastFireBig");
                    }

                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    drillShip.transform.MoveToLocal(new Vector3(rx, ry, -0.01f), 0.8f, EasingEquations.Linear);

                    yield return new WaitForSeconds(0.8f);
                    GameObject mask = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect")) as GameObject;
                    mask.transform.SetParent(drillShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                    SoundController.Instance.PlaySound("Effect/Fight/ram");

                    yield return new WaitForSeconds(0.2f);
                    StartCoroutine(HitEffectBig(hitPoint));

                    commonAnims[hitSoldier].Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    if (!dead)
                    {
                        commonAnims[hitSoldier].Play("move");
                    }
                    yield return new WaitForSeconds(0.1f);

                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    drillShip.transform.MoveToLocal(new Vector3(-12, ry, -0.01f), 0.6f, EasingEquations.Linear);

                    StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));
                }
                break;
        }
        // Runs after any case, including an unknown weapon id, so a kill always produces the
        // explosion and the hidden soldier.
        if (dead)
        {

            // Unlike the effects in the cases above, this explosion is not handed to SelfDestroy
            // here.
            GameObject blust = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")) as GameObject;
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blust.transform.SetParent(hitPoint, false);
            blust.transform.localScale = new Vector3(1.5f, 1.5f, 1);
            blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            commonAnims[hitSoldier].Play("dead");
            // Yielding on ActiveFalse makes EnemyHit finish only after the soldier is hidden, 1.5
            // seconds after "dead" starts.
            yield return StartCoroutine(ActiveFalse(hitSoldier));
        }
    }

    /// <summary>
    /// Deactivating the soldier removes it from later Move, Stand, Attack and EnemyHit loops,
    /// because they all check activeSelf.
    /// </summary>
    IEnumerator ActiveFalse(int num)
    {
        yield return new WaitForSeconds(1.5f);
        soldiers[num].SetActive(false);
    }

    /// <summary>
    /// Sets the troop, the shown soldiers and soldierCount from the troop's power ratio. Soldiers
    /// killed earlier by EnemyHit become visible again here if they fall within the new count.
    /// </summary>
    public void SetTroop(Troop t)
    {
        troop = t;
        // Every soldier is re-enabled first. The branches below then hide the ones beyond the new
        // count.
        soldiers[0].SetActive(true);
        soldiers[1].SetActive(true);
        soldiers[2].SetActive(true);

        // The comparisons are strict. With MaxPower 300, currentPower 201 gives 3 soldiers, 200
        // gives 2 (200 is not above 200.1), and 100 gives 1 (100 is not above 100.2).
        if (t.currentPower > t.MaxPower * 0.667)
        {
            soldierCount = 3;
        }
        else if (t.currentPower > t.MaxPower * 0.334)
        {
            soldierCount = 2;
            soldiers[2].SetActive(false);
        }
        else
        {
            soldierCount = 1;
            soldiers[1].SetActive(false);
            soldiers[2].SetActive(false);
        }

		// All three bodies are tinted, even hidden ones. This indexes bodys[0..2], so the array
		// needs three entries.
		for (int i = 0; i < 3; i++)
		{
			bodys[i].GetComponent<SwapColor>().Show(troop.Faction);
		}

    }

    /// <summary>
    /// Recomputes the count from the stored troop with the same thresholds as SetTroop, so the two
    /// stay in step only if the thresholds are changed together. It depends on SetTroop having
    /// stored troop first.
    /// </summary>
    public int SoldierNum()
    {
        if (troop.currentPower > troop.MaxPower * 0.667)
        {
            return 3;
        }
        else if (troop.currentPower > troop.MaxPower * 0.334)
        {
            return 2;
        }
        else
        {
            return 1;
        }
    }

    /// <summary>
    /// Spawns the small hit explosion at a random offset of up to 0.1 units around the hit point.
    /// Callers start it without waiting, so it plays alongside their own timing.
    /// </summary>
    IEnumerator HitEffect(Transform hitPoint)
    {
        GameObject hitEffect = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect")) as GameObject;
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        hitEffect.transform.SetParent(hitPoint, false);
        hitEffect.transform.localScale = new Vector3(1.5f, 1.5f, 1);
        float rx = Random.Range(-0.1f, 0.1f);
        float ry = Random.Range(-0.1f, 0.1f);

        hitEffect.transform.localPosition = new Vector3(rx, ry, 0);
        hitEffect.transform.GetChild(0).GetComponent<Animator>().Play("hit");

        // This waits for the SelfDestroy coroutine with a 0.7 delay, so this coroutine ends with
        // it.
        yield return StartCoroutine(FightController.SelfDestroy(hitEffect, 0.7f));
    }

    /// <summary>
    /// Same as HitEffect, but with the "blustS" prefab playing "blust" and the big explosion sound,
    /// for ship impacts.
    /// </summary>
    IEnumerator HitEffectBig(Transform hitPoint)
    {
        GameObject hitEffect = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")) as GameObject;
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        hitEffect.transform.SetParent(hitPoint, false);
        hitEffect.transform.localScale = new Vector3(1.5f, 1.5f, 1);
        float rx = Random.Range(-0.1f, 0.1f);
        float ry = Random.Range(-0.1f, 0.1f);

        hitEffect.transform.localPosition = new Vector3(rx, ry, 0);
        hitEffect.transform.GetChild(0).GetComponent<Animator>().Play("blust");

        yield return StartCoroutine(FightController.SelfDestroy(hitEffect, 0.7f));
    }
}
