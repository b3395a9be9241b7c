/*
 * Animates a fight unit of up to three soldiers: walking in, standing, charging off screen, and
 * taking enemy blows. SetTroop must run first; it stores the troop, sets soldierCount from the
 * troop's power and shows that many soldiers. Move, Stand and Attack tween every active soldier
 * between three position tables that share an index per soldier, and pass the isLeave flag between
 * them so that Stand after Attack brings the soldiers back in. EnemyHit picks one random active
 * soldier and plays the attack effect chosen by the enemy weapon id at that soldier's hit point.
 * If the blow is fatal, it plays an explosion and waits on ActiveFalse, which hides that soldier.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FightUnit31 : MonoBehaviour, IFightUnit
{
    #region UI
    /// <summary>
    /// Recoloured by faction in SetTroop through a SwapColor component, with indices 0 to 2 used
    /// directly, so all three slots must be filled.
    /// </summary>
    public SpriteRenderer[] bodys = new SpriteRenderer[3];

    /// <summary>
    /// soldiers, hitPoints and commonAnims are parallel arrays indexed by soldier, 0 to 2. SetTroop
    /// touches soldiers 0..2 directly, so each needs at least three entries.
    /// </summary>
    public GameObject[] soldiers;
    public Transform[] weaponPoints;
    public Transform[] hitPoints;
    public Animator[] commonAnims;

    /// <summary>
    /// Assigned only by SetTroop; SoldierNum reads it, so SoldierNum must not be called before
    /// SetTroop.
    /// </summary>
    private Troop troop = null;
    /// <summary>
    /// Between 1 and 3, and used as the loop bound for every soldier loop. Soldiers below this
    /// index can still be hidden later by ActiveFalse, which is why each loop also checks
    /// activeSelf.
    /// </summary>
    private int soldierCount;
    /// <summary>
    /// True after Attack has sent the soldiers to leavePoints, and cleared by Move or by Stand once
    /// they are back at standPoints.
    /// </summary>
    private bool isLeave = false;

    /// <summary>
    /// Entry positions. For each soldier, y and z are the same in all three tables, so every tween
    /// runs only along x. For example, soldier 1 goes from x 6.8 to -0.7, a distance of 7.5 in one
    /// second during Move.
    /// </summary>
    private Vector3[] beginPoints = new Vector3[]
   {
        new Vector3(6,-0.03f,0),
        new Vector3(6.8f,-0.46f,-0.2f),
        new Vector3(4.4f,0.43f,0.2f),
    };
    /// <summary>
    /// Resting positions. Stand and EnemyHit snap active soldiers here, and Move and Stand tween
    /// toward them.
    /// </summary>
    private Vector3[] standPoints = new Vector3[]
    {
        new Vector3(0,-0.03f,0),
        new Vector3(-0.7f,-0.46f,-0.2f),
        new Vector3(-0.6f,0.43f,0.2f),
    };
    /// <summary>
    /// Charge targets for Attack. For example, soldier 0 runs from x 0 to -12 in 1 second, and
    /// soldier 1 from -0.7 to -15.7.
    /// </summary>
    private Vector3[] leavePoints = new Vector3[]
{
        new Vector3(-12f,-0.03f,0),
        new Vector3(-15.7f,-0.46f,-0.2f),
        new Vector3(-10.6f,0.43f,0.2f),
};

    #endregion

    /// <summary>
    /// Places each active soldier at its entry point and starts a 1.0 second tween to its stand
    /// point. It then waits the same 1.0 seconds, so a caller yielding on Move resumes as the tween
    /// ends.
    /// </summary>
    public IEnumerator Move()
    {
        for (int i = 0; i < soldierCount; i++)
        {
            if (soldiers[i].activeSelf)
            {
                commonAnims[i].Play("move");
                soldiers[i].transform.localPosition = beginPoints[i];
                soldiers[i].transform.MoveToLocal(standPoints[i], 1.0f, EasingEquations.Linear);
            }
        }
        // Cleared here so that a Stand after Move does not replay the charge-in.
        isLeave = false;
        yield return new WaitForSeconds(1.0f);
    }

    /// <summary>
    /// After an Attack, it first replays the entry at double speed with the "assault" animation. In
    /// every case it then snaps active soldiers to standPoints with the "move" animation.
    /// </summary>
    public IEnumerator Stand()
    {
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
            // Waits exactly the 0.5 second tween length, so the snap below lands after the run-in
            // rather than cutting it short.
            yield return new WaitForSeconds(0.5f);
            isLeave = false;
        }

        // Runs whether or not the run-in happened. The hard set of localPosition removes any tween
        // drift.
        for (int i = 0; i < soldierCount; i++)
        {
            if (soldiers[i].activeSelf)
            {
                commonAnims[i].Play("move");
                soldiers[i].transform.localPosition = standPoints[i];
            }
        }

        // Yielding 0 waits a single frame.
        yield return 0;
    }

    /// <summary>
    /// Every active soldier charges from wherever it stands to its leave point over 1 second, and
    /// the coroutine waits that same second. The weaponOrder argument is not read here.
    /// </summary>
    public IEnumerator Attack(int weaponOrder)
    {
        for (int i = 0; i < soldierCount; i++)
        {
            if (soldiers[i].activeSelf)
            {
                commonAnims[i].Play("assault");
                soldiers[i].transform.MoveToLocal(leavePoints[i], 1.0f, EasingEquations.Linear);
                // Played inside the loop, so the charge sound starts once per active soldier, up
                // to three times at once.
                SoundController.Instance.PlaySound("Effect/Fight/assault");
            }
        }
        // Set after the tweens start, so the next Stand knows to bring the soldiers back from
        // beginPoints.
        isLeave = true;
        yield return new WaitForSeconds(1.0f);
    }


    /// <summary>
    /// Resets the squad, picks a random active soldier and plays the incoming attack for
    /// enemyWeapon.id at that soldier's hit point. If dead is true, the soldier then explodes and
    /// is hidden. The coroutine finishes only when its own waits end, though return tweens and
    /// effect cleanup keep running in started coroutines.
    /// </summary>
    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)
    {
        // Collects the indices of active soldiers while snapping them to standPoints. At least one
        // soldier must be active, because indexing an empty list below throws.
        List<int> normalSoldiers = new List<int>();
        for (int j = 0; j < soldierCount; j++)
        {
            if (soldiers[j].activeSelf)
            {
                commonAnims[j].Play("move");
                soldiers[j].transform.localPosition = standPoints[j];
                normalSoldiers.Add(j);
            }
        }

        // Factions above 16 are recoloured as 0. For example, 17 or 20 become 0 and 16 stays 16.
        // Only the melee cases pass this value to SwapColor.
        int faction = enemy.Faction;
        if (faction > 16)
            faction = 0;
        // The int overload of Random.Range excludes its upper bound. For example, if soldiers {0,
        // 2} are active, the range yields 0 or 1, which maps to soldier 0 or 2.
        int hitSoldier = normalSoldiers[Random.Range(0, normalSoldiers.Count)];
        Transform hitPoint = hitPoints[hitSoldier];

        // Ids 1 and 10 spawn an impact at once. Ids 6 to 9 fly a shell in from x -10. Ids 11 to 17
        // run a melee soldier in from x -7, and 19 and 20 ram a ship in from x -20. Any other id
        // plays no attack, but the death handling below still runs.
        switch (enemyWeapon.id)
        {
            case 1:
                {
                    // The beam effect appears directly at the hit point with its own "hit"
                    // animation, with no travel.
                    GameObject spear = GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit") as GameObject);
                    spear.transform.SetParent(hitPoint, false);
                    spear.transform.localScale = new Vector3(1, 1, 1);
                    spear.GetComponent<Animator>().Play("hit");
                    SoundController.Instance.PlaySound("Effect/Fight/spear");
                    // Started without waiting, so the spark plays alongside the beam and the
                    // soldier's hit pose.
                    StartCoroutine(HitEffect(hitPoint));
                    yield return new WaitForSeconds(0.1f);
                    // Cleanup is handed to FightController.SelfDestroy as a started coroutine, so
                    // EnemyHit does not wait on it.
                    StartCoroutine(FightController.SelfDestroy(spear, 1));
                    commonAnims[hitSoldier].Play("hit");

                    // The soldier holds the hit pose for 0.3 seconds, then returns to "move".
                    // These ids do not check dead, so a fatal blow briefly shows "move" before
                    // "dead".
                    yield return new WaitForSeconds(0.3f);
                    commonAnims[hitSoldier].Play("move");
                }
                break;
            case 6:
                {

                    // The shell is parented to the hit point and mirrored on x so it faces right.
                    GameObject cannon = GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell") as GameObject);
                    SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                    cannon.transform.SetParent(hitPoint, false);
                    cannon.transform.localScale = new Vector3(-1, 1, 1);
                    // The impact stop lies just short of the hit point. For example, with x -1.1
                    // and y 0.05, the shell flies from (-10, 0.05, 0) to (-1.1, 0.05, 0) in 0.5
                    // seconds.
                    float x = Random.Range(-1.2f, -1.0f);
                    float y = Random.Range(-0.1f, 0.1f);

                    cannon.transform.localPosition = new Vector3(-10, y, 0);
                    cannon.transform.MoveToLocal(new Vector3(x, y, 0), 0.5f, EasingEquations.Linear);
                    // The wait matches the flight time, so the spark and the shell's destruction
                    // coincide with arrival.
                    yield return new WaitForSeconds(0.5f);
                    StartCoroutine(HitEffect(hitPoint));
                    GameObject.Destroy(cannon);
                    commonAnims[hitSoldier].Play("hit");

                    yield return new WaitForSeconds(0.3f);
                    commonAnims[hitSoldier].Play("move");
                }
                break;
            case 7:
                {

                    // Same flight as the cannon, but the prefab plays a "fly" animation and stops
                    // closer, with x between -0.6 and -0.4.
                    GameObject missle = GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit") as GameObject);
                    SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                    missle.transform.SetParent(hitPoint, false);
                    missle.transform.localScale = new Vector3(-1, 1, 1);
                    float x = Random.Range(-0.6f, -0.4f);
                    float y = Random.Range(-0.1f, 0.1f);

                    missle.transform.localPosition = new Vector3(-10, y, 0);
                    missle.GetComponent<Animator>().Play("fly");
                    missle.transform.MoveToLocal(new Vector3(x, y, 0), 0.5f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.5f);
                    StartCoroutine(HitEffect(hitPoint));
                    GameObject.Destroy(missle);
                    commonAnims[hitSoldier].Play("hit");

                    yield return new WaitForSeconds(0.3f);
                    commonAnims[hitSoldier].Play("move");
                }
                break;

            case 8:
                {

                    // Same flight, timing and stop range as the cannon case, using a different
                    // shell prefab.
                    GameObject fort = GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell") as GameObject);
                    SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                    fort.transform.SetParent(hitPoint, false);
                    fort.transform.localScale = new Vector3(-1, 1, 1);
                    float x = Random.Range(-1.2f, -1.0f);
                    float y = Random.Range(-0.1f, 0.1f);

                    fort.transform.localPosition = new Vector3(-10, y, 0);
                    fort.transform.MoveToLocal(new Vector3(x, y, 0), 0.5f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.5f);
                    StartCoroutine(HitEffect(hitPoint));
                    GameObject.Destroy(fort);
                    commonAnims[hitSoldier].Play("hit");

                    yield return new WaitForSeconds(0.3f);
                    commonAnims[hitSoldier].Play("move");
                }
                break;

            case 9:
                {

                    // Same flight, timing and stop range as the cannon case, using a different
                    // shell prefab.
                    GameObject rail = GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell") as GameObject);
                    SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                    rail.transform.SetParent(hitPoint, false);
                    rail.transform.localScale = new Vector3(-1, 1, 1);
                    float x = Random.Range(-1.2f, -1.0f);
                    float y = Random.Range(-0.1f, 0.1f);

                    rail.transform.localPosition = new Vector3(-10, y, 0);
                    rail.transform.MoveToLocal(new Vector3(x, y, 0), 0.5f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.5f);
                    StartCoroutine(HitEffect(hitPoint));
                    GameObject.Destroy(rail);
                    commonAnims[hitSoldier].Play("hit");

                    yield return new WaitForSeconds(0.3f);
                    commonAnims[hitSoldier].Play("move");
                }
                break;
            case 10:
                {

                    // Same pattern as id 1: an instant impact effect with its own sound, followed
                    // by the same 0.3 second hit pose.
                    GameObject wave = GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit") as GameObject);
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
            case 11:
                {
                    // The attacker prefab path is built from the enemy's unit mold, so Mold 5
                    // loads ".../CloseSoldiers/unit5". Scale x -1 mirrors it toward the hit point,
                    // and SwapColor tints it with the clamped faction.
                    string prefabsPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;

                    GameObject bladeSoldier = GameObject.Instantiate(Resources.Load(prefabsPath)) as GameObject;
                    bladeSoldier.transform.SetParent(hitPoint, false);
                    bladeSoldier.transform.localScale = new Vector3(-1, 1, 1);
                    SwapColor swapColor = bladeSoldier.GetComponent<SwapColor>();
                    swapColor.Show(faction);

                    // The stop distance sets how close this attacker stands. The blade stops
                    // between -0.5 and -0.3, while the halberd below stops between -1.3 and -1.0.
                    float x = Random.Range(-0.5f, -0.3f);
                    float y = 0;


                    bladeSoldier.transform.localPosition = new UnityEngine.Vector3(-7, y, -0.01f);
                    // The prefab's first child must carry the Animator that plays "assault" and
                    // "attack".
                    bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    bladeSoldier.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.7f, EasingEquations.Linear);
                    // The wait matches the 0.7 second run-in, so the swing starts on arrival.
                    yield return new WaitForSeconds(0.7f);
                    bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
                    // For this weapon, the wind-up is 0.4 seconds and the hit pose 0.3 seconds.
                    // Adding the run-in and the final 0.1, EnemyHit reaches the death check 1.5
                    // seconds after this case starts.
                    yield return new WaitForSeconds(0.4f);
                    StartCoroutine(HitEffect(hitPoint));
                    commonAnims[hitSoldier].Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    // On a fatal blow, the soldier keeps the hit pose until "dead" is played after
                    // the switch.
                    if (!dead)
                        commonAnims[hitSoldier].Play("move");
                    yield return new WaitForSeconds(0.1f);

                    // Flipping x back to +1 turns the attacker around before it runs back to x -7.
                    // SelfDestroy gets the same 0.7 seconds as the return tween.
                    bladeSoldier.transform.localScale = new Vector3(1, 1, 1);
                    bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    bladeSoldier.transform.MoveToLocal(new UnityEngine.Vector3(-7, y, -0.01f), 0.7f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(bladeSoldier, 0.7f));
                }
                break;
            case 12:
                {
                    string prefabsPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;

                    GameObject axeSoldier = GameObject.Instantiate(Resources.Load(prefabsPath)) as GameObject;
                    axeSoldier.transform.SetParent(hitPoint, false);
                    axeSoldier.transform.localScale = new Vector3(-1, 1, 1);
                    SwapColor swapColor = axeSoldier.GetComponent<SwapColor>();
                    swapColor.Show(faction);

                    // Stop range is -0.6 to -0.45. This case and ids 14 to 16 use a 0.3 second
                    // wind-up and a 0.4 second hit pose, the reverse of id 11.
                    float x = Random.Range(-0.6f, -0.45f);
                    float y = 0;


                    axeSoldier.transform.localPosition = new UnityEngine.Vector3(-7, y, -0.01f);
                    axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    axeSoldier.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.7f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.7f);
                    axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/blade");
                    yield return new WaitForSeconds(0.3f);
                    StartCoroutine(HitEffect(hitPoint));
                    commonAnims[hitSoldier].Play("hit");
                    yield return new WaitForSeconds(0.4f);
                    if (!dead)
                        commonAnims[hitSoldier].Play("move");
                    yield return new WaitForSeconds(0.1f);

                    axeSoldier.transform.localScale = new Vector3(1, 1, 1);
                    axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    axeSoldier.transform.MoveToLocal(new UnityEngine.Vector3(-7, y, -0.01f), 0.7f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(axeSoldier, 0.7f));
                }
                break;
            case 13:
                {
                    string prefabsPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;

                    GameObject spearSoldier = GameObject.Instantiate(Resources.Load(prefabsPath)) as GameObject;
                    spearSoldier.transform.SetParent(hitPoint, false);
                    spearSoldier.transform.localScale = new Vector3(-1, 1, 1);
                    SwapColor swapColor = spearSoldier.GetComponent<SwapColor>();
                    swapColor.Show(faction);

                    // Stop range is -0.7 to -0.5, with the same 0.4 second wind-up and 0.3 second
                    // hit pose as id 11.
                    float x = Random.Range(-0.7f, -0.5f);
                    float y = 0;


                    spearSoldier.transform.localPosition = new UnityEngine.Vector3(-7, y, -0.01f);
                    spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    spearSoldier.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.7f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.7f);
                    spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/blade");
                    yield return new WaitForSeconds(0.4f);
                    StartCoroutine(HitEffect(hitPoint));
                    commonAnims[hitSoldier].Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    if (!dead)
                        commonAnims[hitSoldier].Play("move");
                    yield return new WaitForSeconds(0.1f);

                    spearSoldier.transform.localScale = new Vector3(1, 1, 1);
                    spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    spearSoldier.transform.MoveToLocal(new UnityEngine.Vector3(-7, y, -0.01f), 0.7f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(spearSoldier, 0.7f));
                }
                break;
            case 14:
                {
                    string prefabsPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;

                    GameObject daggerSoldier = GameObject.Instantiate(Resources.Load(prefabsPath)) as GameObject;
                    daggerSoldier.transform.SetParent(hitPoint, false);
                    daggerSoldier.transform.localScale = new Vector3(-1, 1, 1);
                    SwapColor swapColor = daggerSoldier.GetComponent<SwapColor>();
                    swapColor.Show(faction);

                    // Stop range is -0.65 to -0.5, with the same timing as id 12.
                    float x = Random.Range(-0.65f, -0.5f);
                    float y = 0;


                    daggerSoldier.transform.localPosition = new UnityEngine.Vector3(-7, y, -0.01f);
                    daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    daggerSoldier.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.7f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.7f);
                    daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/blade");
                    yield return new WaitForSeconds(0.3f);
                    StartCoroutine(HitEffect(hitPoint));
                    commonAnims[hitSoldier].Play("hit");
                    yield return new WaitForSeconds(0.4f);
                    if (!dead)
                        commonAnims[hitSoldier].Play("move");
                    yield return new WaitForSeconds(0.1f);

                    daggerSoldier.transform.localScale = new Vector3(1, 1, 1);
                    daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    daggerSoldier.transform.MoveToLocal(new UnityEngine.Vector3(-7, y, -0.01f), 0.7f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(daggerSoldier, 0.7f));
                }
                break;
            case 15:
                {
                    string prefabsPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;

                    GameObject halberdSoldier = GameObject.Instantiate(Resources.Load(prefabsPath)) as GameObject;
                    halberdSoldier.transform.SetParent(hitPoint, false);
                    halberdSoldier.transform.localScale = new Vector3(-1, 1, 1);
                    SwapColor swapColor = halberdSoldier.GetComponent<SwapColor>();
                    swapColor.Show(faction);

                    // The longest melee reach, stopping between -1.3 and -1.0, with the same
                    // timing as id 12.
                    float x = Random.Range(-1.3f, -1.0f);
                    float y = 0;


                    halberdSoldier.transform.localPosition = new UnityEngine.Vector3(-7, y, -0.01f);
                    halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    halberdSoldier.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.7f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.7f);
                    halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/blade");
                    yield return new WaitForSeconds(0.3f);
                    StartCoroutine(HitEffect(hitPoint));
                    commonAnims[hitSoldier].Play("hit");
                    yield return new WaitForSeconds(0.4f);
                    if (!dead)
                        commonAnims[hitSoldier].Play("move");
                    yield return new WaitForSeconds(0.1f);

                    halberdSoldier.transform.localScale = new Vector3(1, 1, 1);
                    halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    halberdSoldier.transform.MoveToLocal(new UnityEngine.Vector3(-7, y, -0.01f), 0.7f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(halberdSoldier, 0.7f));
                }
                break;
            case 16:
                {
                    string prefabsPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;

                    GameObject swordSoldier = GameObject.Instantiate(Resources.Load(prefabsPath)) as GameObject;
                    swordSoldier.transform.SetParent(hitPoint, false);
                    swordSoldier.transform.localScale = new Vector3(-1, 1, 1);
                    SwapColor swapColor = swordSoldier.GetComponent<SwapColor>();
                    swapColor.Show(faction);

                    // Stop range is -0.8 to -0.6, with the same timing as id 12.
                    float x = Random.Range(-0.8f, -0.6f);
                    float y = 0;


                    swordSoldier.transform.localPosition = new UnityEngine.Vector3(-7, y, -0.01f);
                    swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    swordSoldier.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.7f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.7f);
                    swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/blade");
                    yield return new WaitForSeconds(0.3f);
                    StartCoroutine(HitEffect(hitPoint));
                    commonAnims[hitSoldier].Play("hit");
                    yield return new WaitForSeconds(0.4f);
                    if (!dead)
                        commonAnims[hitSoldier].Play("move");
                    yield return new WaitForSeconds(0.1f);

                    swordSoldier.transform.localScale = new Vector3(1, 1, 1);
                    swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    swordSoldier.transform.MoveToLocal(new UnityEngine.Vector3(-7, y, -0.01f), 0.7f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(swordSoldier, 0.7f));
                }
                break;
            case 17:
                {
                    string prefabsPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;

                    GameObject titanSoldier = GameObject.Instantiate(Resources.Load(prefabsPath)) as GameObject;

                    titanSoldier.transform.SetParent(hitPoint, false);
                    // Drawn at 1.5 times scale and 0.2 lower. Its run-in and run-out take 0.8
                    // seconds instead of 0.7, stopping between -1.5 and -1.3.
                    titanSoldier.transform.localScale = new Vector3(-1.5f, 1.5f, 1f);
                    SwapColor swapColor = titanSoldier.GetComponent<SwapColor>();
                    swapColor.Show(faction);

                    float x = Random.Range(-1.5f, -1.3f);
                    float y = -0.2f;


                    titanSoldier.transform.localPosition = new UnityEngine.Vector3(-7, y, -0.01f);
                    titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    titanSoldier.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.8f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.8f);
                    titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/blade");
                    yield return new WaitForSeconds(0.4f);
                    StartCoroutine(HitEffect(hitPoint));
                    commonAnims[hitSoldier].Play("hit");
                    yield return new WaitForSeconds(0.4f);
                    if (!dead)
                        commonAnims[hitSoldier].Play("move");
                    yield return new WaitForSeconds(0.1f);

                    // Keeps the 1.5 magnitude when turning around, so only the facing changes.
                    titanSoldier.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
                    titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    titanSoldier.transform.MoveToLocal(new UnityEngine.Vector3(-7, y, -0.01f), 0.8f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(titanSoldier, 0.8f));
                }
                break;
            case 19:
                {
                    // Loads a full fight unit prefab rather than a close-combat effect.
                    // SetTroop(enemy) is called on it, so it is configured from the enemy troop
                    // the same way this class configures itself.
                    string prefabsPath = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;

                    GameObject ramShip = GameObject.Instantiate(Resources.Load(prefabsPath)) as GameObject;

                    ramShip.transform.SetParent(hitPoint, false);
                    // Mirrored and drawn at double size.
                    ramShip.transform.localScale = new Vector3(-2f, 2f, 1f);

                    IFightUnit iFightUnit = ramShip.GetComponent<IFightUnit>();
                    iFightUnit.SetTroop(enemy);


                    float x = Random.Range(-1.6f, -1.4f);
                    float y = 0.25f;


                    // Starts at x -20, farther out than the melee attackers, and covers about 18.5
                    // units in 0.8 seconds.
                    ramShip.transform.localPosition = new UnityEngine.Vector3(-20, y, -0.01f);
                    ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");

                    // The prefab must have a "lastFire" child under its first child. Every
                    // Animator beneath it plays the large exhaust animation.
                    Animator[] fires = ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                    foreach (Animator fire in fires)
                    {
                        fire.Play("lastFireBig");
                    }

                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    ramShip.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.8f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.8f);



                    GameObject ramEffect = GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect") as GameObject);
                    // The ram effect is attached under the first child of "weapon1", so it moves
                    // with the ship as it pulls back.
                    ramEffect.transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                    SoundController.Instance.PlaySound("Effect/Fight/ram");
                    yield return new WaitForSeconds(0.1f);
                    // Ship blows use the large explosion instead of the small spark.
                    StartCoroutine(HitEffectBig(hitPoint));
                    commonAnims[hitSoldier].Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    if (!dead)
                        commonAnims[hitSoldier].Play("move");
                    yield return new WaitForSeconds(0.1f);


                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    // The ship pulls back only to x -12, not to its start at -20. SelfDestroy gets
                    // the same 0.6 seconds as the tween.
                    ramShip.transform.MoveToLocal(new UnityEngine.Vector3(-12, y, -0.01f), 0.6f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));
                }
                break;
            case 20:
                {
                    string prefabsPath = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;

                    GameObject drillShip = GameObject.Instantiate(Resources.Load(prefabsPath)) as GameObject;

                    drillShip.transform.SetParent(hitPoint, false);
                    drillShip.transform.localScale = new Vector3(-2f, 2f, 1f);

                    IFightUnit iFightUnit = drillShip.GetComponent<IFightUnit>();
                    iFightUnit.SetTroop(enemy);


                    float x = Random.Range(-2.2f, -1.8f);
                    float y = 0.25f;


                    drillShip.transform.localPosition = new UnityEngine.Vector3(-20, y, -0.01f);
                    drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");

                    Animator[] fires = drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                    foreach (Animator fire in fires)
                    {
                        fire.Play("lastFireBig");
                    }

                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    drillShip.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.8f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.8f);



                    // Same as the ram case, but uses the drill effect, stops between -2.2 and
                    // -1.8, and waits 0.2 seconds before impact.
                    GameObject ramEffect = GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect") as GameObject);
                    ramEffect.transform.SetParent(drillShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                    SoundController.Instance.PlaySound("Effect/Fight/ram");
                    yield return new WaitForSeconds(0.2f);
                    StartCoroutine(HitEffectBig(hitPoint));
                    commonAnims[hitSoldier].Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    if (!dead)
                        commonAnims[hitSoldier].Play("move");
                    yield return new WaitForSeconds(0.1f);


                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    drillShip.transform.MoveToLocal(new UnityEngine.Vector3(-12, y, -0.01f), 0.6f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));
                }
                break;
        }

        // After any weapon, a fatal blow spawns the large explosion at the victim's hit point and
        // plays "dead".
        if (dead)
        {
            GameObject explode = GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")) as GameObject;
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            explode.transform.SetParent(hitPoint, false);
            explode.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
            explode.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            commonAnims[hitSoldier].Play("dead");
            // Waiting on ActiveFalse makes EnemyHit last a further 1.5 seconds, so the caller
            // resumes only once the soldier is hidden.
            yield return StartCoroutine(ActiveFalse(hitSoldier));
        }
    }

    /// <summary>
    /// Hides one soldier after 1.5 seconds. soldierCount is not changed, so later loops skip this
    /// soldier only through the activeSelf check.
    /// </summary>
    private IEnumerator ActiveFalse(int num)
    {
        yield return new WaitForSeconds(1.5f);
        soldiers[num].SetActive(false);
    }

    /// <summary>
    /// Picks how many soldiers to show from the share of MaxPower remaining. With MaxPower 300, the
    /// cut-offs are 200.1 and 100.2: currentPower 201 shows 3, 200 and 101 show 2, and 100 or less
    /// shows 1. Zero power still shows 1.
    /// </summary>
    public void SetTroop(Troop t)
    {
        troop = t;
        // All three are re-enabled first, so soldiers hidden by an earlier ActiveFalse or SetTroop
        // reappear before the count trims them.
        soldiers[0].SetActive(true);
        soldiers[1].SetActive(true);
        soldiers[2].SetActive(true);
        if (t.currentPower > t.MaxPower * 0.667)
            soldierCount = 3;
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
        for (int i = 0; i < 3; i++)
        {
            // All three bodies are recoloured, hidden ones included.
            bodys[i].GetComponent<SwapColor>().Show(troop.Faction);
        }

    }
    /// <summary>
    /// Uses the same power thresholds as SetTroop but reads the troop's current power, so it can
    /// differ from the visible count after damage.
    /// </summary>
    public int SoldierNum()
    {
        // Values exactly at a cut-off fall to the lower count. For example, with MaxPower 1000,
        // currentPower 667 returns 3 and 334 returns 1, since 667 > 667.0 and 334 > 334.0 are both
        // false.
        if (troop.currentPower > troop.MaxPower * 0.667)
            return 3;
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
    /// Spawns the small spark at a random offset of up to 0.1 on each axis from the hit point, then
    /// waits on SelfDestroy with 0.8. Callers start it without waiting.
    /// </summary>
    private IEnumerator HitEffect(Transform hitPoint)
    {
        GameObject blust = GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect")) as GameObject;
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        blust.transform.SetParent(hitPoint, false);
        blust.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
        float x = Random.Range(-0.1f, 0.1f);
        float y = Random.Range(-0.1f, 0.1f);
        blust.transform.localPosition = new Vector3(x, y, 0);
        blust.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        yield return StartCoroutine(FightController.SelfDestroy(blust, 0.8f));
    }
    /// <summary>
    /// Large-explosion version of HitEffect, used by the ship attacks. It uses the same prefab as
    /// the death explosion and passes 0.7 to SelfDestroy.
    /// </summary>
    private IEnumerator HitEffectBig(Transform hitPoint)
    {
        GameObject blust = GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")) as GameObject;
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        blust.transform.SetParent(hitPoint, false);
        blust.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
        float x = Random.Range(-0.1f, 0.1f);
        float y = Random.Range(-0.1f, 0.1f);
        blust.transform.localPosition = new Vector3(x, y, 0);
        blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        yield return StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
    }
}
