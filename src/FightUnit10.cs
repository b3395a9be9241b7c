/*
 * Animates a troop on the battle screen as up to three soldiers. SetTroop decides how many are
 * visible from the troop's remaining power, and the coroutines Move, Stand, Attack and EnemyHit
 * then drive them through parallel per-soldier arrays indexed 0 to 2. Loops only visit the first
 * soldierCount entries, and within those only soldiers still active, so one hidden by ActiveFalse
 * after a fatal hit drops out of later calls without soldierCount changing. SetTroop must run
 * before any coroutine, since it sets troop and soldierCount. EnemyHit loads the attacker's visual
 * from Resources by weapon id, paces it with WaitForSeconds yields, and ends with the death
 * sequence when the hit is fatal.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Implements IFightUnit. The ship cases in EnemyHit also spawn other fight-unit prefabs and set
/// them up through this same interface.
/// </summary>
public class FightUnit10 : MonoBehaviour, IFightUnit
{
    /// <summary>
    /// The three soldier objects. Whether each is active records who is still standing, and the
    /// loops in Move, Stand, Attack and EnemyHit skip inactive ones.
    /// </summary>
    public GameObject[] soldiers;
    /// <summary>
    /// Per-soldier parents for the launch effect spawned in Attack, indexed like soldiers.
    /// </summary>
    public Transform[] weaponPoints;
    /// <summary>
    /// Per-soldier anchors that incoming effects and attackers in EnemyHit are parented to. Their
    /// local positions, such as x = -10 or x = -7, are therefore measured from the struck soldier.
    /// </summary>
    public Transform[] hitPoints;
    /// <summary>
    /// Per-soldier animators driven with the states "move", "attack", "hit" and "dead", indexed
    /// like soldiers.
    /// </summary>
    public Animator[] commonAnims;

    /// <summary>
    /// Local start positions for Move, one per soldier index. Each lies right of its stand point,
    /// so soldier 1 walks from x = 6.8 to x = -0.7.
    /// </summary>
    Vector3[] beginPoints = new Vector3[] { 
        new Vector3(6, -0.03f , 0),
        new Vector3(6.8f, -0.46f , -0.2f),
        new Vector3(4.4f, 0.43f , 0.2f),
    };
    /// <summary>
    /// Resting positions, one per soldier index. They are Move's target, Stand's snap position and
    /// the spot EnemyHit resets soldiers to.
    /// </summary>
    Vector3[] standPoints = new Vector3[]{
        new Vector3(0, -0.03f , 0),
        new Vector3(-0.7f, -0.46f , -0.2f),
        new Vector3(-0.6f, 0.43f , 0.2f),
    };
    Vector3[] leavePoints = new Vector3[]{
        new Vector3(-12, -0.03f , 0),
        new Vector3(-15.7f, -0.46f , -0.2f),
        new Vector3(-10.6f, 0.43f , 0.2f),
    };
    /// <summary>
    /// Set by SetTroop and read again by SoldierNum.
    /// </summary>
    private Troop troop;
    /// <summary>
    /// Number of leading soldier slots (1 to 3) the coroutines visit. It is set only in SetTroop.
    /// </summary>
    private int soldierCount;
    /// <summary>
    /// Sprites tinted by faction in SetTroop. SetTroop indexes all three, so each slot must be
    /// filled.
    /// </summary>
    public SpriteRenderer[] bodys = new SpriteRenderer[3];
    /// <summary>
    /// Entrance animation: each active soldier among the first soldierCount is placed at its begin
    /// point and sent toward its stand point.
    /// </summary>
    public IEnumerator Move()
    {
        for (int i = 0; i < soldierCount; i++)
        {
            if (soldiers[i].activeSelf)
            {
                commonAnims[i].Play("move");
                // Snapping to the begin point first makes every entrance start from the same
                // place, wherever the soldier was left.
                soldiers[i].transform.localPosition = beginPoints[i];
                soldiers[i].transform.MoveToLocal(standPoints[i], 1f, EasingEquations.Linear);
            }
        }
        // The wait matches the 1-second MoveToLocal duration, so a caller yielding on Move resumes
        // when the walk should be done.
        yield return new WaitForSeconds(1f);
    }
    /// <summary>
    /// Puts active soldiers straight at their stand points with no travel. It yields once, so it
    /// finishes on the next frame.
    /// </summary>
    public IEnumerator Stand()
    {
        for (int i = 0; i < soldierCount; i++)
        {
            if (soldiers[i].activeSelf)
            {
                commonAnims[i].Play("move");
                soldiers[i].transform.localPosition = standPoints[i];
            }
        }
        yield return 0;
    }
    /// <summary>
    /// Fires one beamLaunch effect from each active soldier in turn, then returns them to the
    /// "move" state a second later.
    /// </summary>
    public IEnumerator Attack(int weaponOrder)
    {
        for(int i = 0; i < soldierCount; i++)
        {
            if (soldiers[i].activeSelf)
            {
                commonAnims[i].Play("attack");
                // Each soldier gets its own effect instance, parented at its weapon point with
                // worldPositionStays false so it sits at that point's local origin.
                GameObject spear = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamLaunch"));
                spear.transform.SetParent(weaponPoints[i], false);
                spear.transform.localScale = new Vector3(1f, 1, 1);
                spear.GetComponent<Animator>().Play("launch");
                // This wait is inside the loop, so each later soldier launches 0.01 s after the
                // previous one. With three active soldiers the volley spreads over about 0.03 s.
                yield return new WaitForSeconds(0.01f);
                SoundController.Instance.PlaySound("Effect/Fight/spear");
                // Started without yielding, so the loop goes on to the next soldier at once. The 1
                // is the delay passed to FightController.SelfDestroy.
                StartCoroutine(FightController.SelfDestroy(spear, 1));
            }
        }
        // After the whole volley plus this second, the second loop below switches every active
        // soldier back to "move".
        yield return new WaitForSeconds(1f);
        for (int i = 0; i < soldierCount; i++)
        {
            if (soldiers[i].activeSelf)
            {
                commonAnims[i].Play("move");
            }
        }
    }
    /// <summary>
    /// Plays one incoming hit on a random surviving soldier. The attacker's visual is picked by
    /// enemyWeapon.id, and a fatal hit ends with the death sequence. It needs at least one active
    /// soldier: if alives is empty, Random.Range(0, 0) returns 0 and alives[0] throws.
    /// </summary>
    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)
    {
        List<int> alives = new List<int>();
        int factionNum;
        // Resets every active soldier to its stand point and "move" state, so each hit starts from
        // the same pose. The same pass gathers their indices as the pool for the random pick.
        for (int i = 0; i < soldierCount; i++)
        {
            if (soldiers[i].activeSelf)
            {
                commonAnims[i].Play("move");
                soldiers[i].transform.localPosition = standPoints[i];
                alives.Add(i);
            }
        }
        // Faction values above 16 are clamped to 0 before they tint the attacker, so 17 becomes 0
        // and 16 stays 16.
        factionNum = enemy.Faction;
        if(factionNum > 16)
        {
            factionNum = 0;
        }
        // The integer Random.Range excludes its upper bound. With alives = {0, 2}, it returns 0 or
        // 1, choosing soldier 0 or soldier 2.
        int hitSoldier = alives[UnityEngine.Random.Range(0,alives.Count)];
        Transform hitPoint = hitPoints[hitSoldier];
        // Ids with no case fall to default and play no attack. A dead flag still triggers the
        // block after the switch.
        switch (enemyWeapon.id)
        {
            case 1://长矛
                // Weapon id 1 plays beamHit on the struck soldier. It starts the small hit effect
                // alongside it and hands the effect to SelfDestroy after 0.1 s.
                GameObject spear = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit"));
                spear.transform.SetParent(hitPoint, false);
                spear.transform.localScale = new Vector3(1, 1, 1);
                spear.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/spear");
                StartCoroutine(HitEffect(hitPoint));
                yield return new WaitForSeconds(0.1f);
                StartCoroutine(FightController.SelfDestroy(spear,1));
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnims[hitSoldier].Play("move");
                break;
            case 6://火炮导弹
                // Ids 6, 8 and 9 share one pattern with different prefabs. A shell is mirrored by
                // scale x = -1, starts 10 units left of the hit point and travels right over 0.5
                // s.
                GameObject cannon = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                cannon.transform.SetParent(hitPoint, false);
                cannon.transform.localScale = new Vector3(-1, 1, 1);
                // The landing x is random in [-1.2, -1], just left of the soldier. The y offset in
                // [-0.1, 0.1] is used for both start and end, so the flight is level.
                float cannonx = Random.Range(-1.2f,-1);
                float cannony = Random.Range(-0.1f, 0.1f);
                cannon.transform.localPosition = new Vector3(-10, cannony , 0);
                cannon.transform.MoveToLocal(new Vector3(cannonx, cannony , 0), 0.5f, EasingEquations.Linear);
                // This wait equals the flight time, so the shell is destroyed with Destroy, not
                // SelfDestroy, as it arrives and the burst takes over.
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(cannon);
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                // Ranged cases restore "move" without checking dead. On a fatal hit, the block
                // after the switch then switches the soldier to "dead".
                commonAnims[hitSoldier].Play("move");
                break;
            case 7://轨道导弹
                // Id 7 follows the ranged pattern with a missleHit prefab, a nearer landing x in
                // [-0.6, -0.4], and an extra "fly" animation during flight.
                GameObject missle = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                missle.transform.SetParent(hitPoint, false);
                missle.transform.localScale = new Vector3(-1, 1, 1);
                float misslex = Random.Range(-0.6f, -0.4f);
                float missly = Random.Range(-0.1f, 0.1f);
                missle.transform.localPosition = new Vector3(-10, missly, 0);
                missle.GetComponent<Animator>().Play("fly");
                missle.transform.MoveToLocal(new Vector3(misslex, missly, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(missle);
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnims[hitSoldier].Play("move");
                break;
            case 8://聚焦攻城炮
                GameObject fort = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                fort.transform.SetParent(hitPoint, false);
                fort.transform.localScale = new Vector3(-1, 1, 1);
                float fortx = Random.Range(-1.2f, -1);
                float forty = Random.Range(-0.1f, 0.1f);
                fort.transform.localPosition = new Vector3(-10, forty, 0);
                fort.transform.MoveToLocal(new Vector3(fortx, forty, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(fort);
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnims[hitSoldier].Play("move");
                break;
            case 9://电磁磁轨炮
                GameObject rail = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                rail.transform.SetParent(hitPoint, false);
                rail.transform.localScale = new Vector3(-1, 1, 1);
                float railx = Random.Range(-1.2f, -1);
                float raily = Random.Range(-0.1f, 0.1f);
                rail.transform.localPosition = new Vector3(-10, raily, 0);
                rail.transform.MoveToLocal(new Vector3(railx, raily, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(rail);
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnims[hitSoldier].Play("move");
                break;
            case 10:
                // Id 10 mirrors id 1 with the waveHit prefab and its own sound.
                GameObject wave = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit"));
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
                break;
            case 11://大刀
                // Ids 11 to 17 spawn a melee attacker chosen by the enemy's Mold. For example,
                // Mold 5 loads "Prefabs/Battle/FightEffect/CloseSoldiers/unit5". Each melee prefab
                // needs a SwapColor on its root and an Animator on its first child.
                string spath11 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject bladeSoldier = (GameObject)Instantiate(Resources.Load(spath11));
                bladeSoldier.transform.SetParent(hitPoint, false);
                // Scale x = -1 faces the attacker toward the soldier as it runs in from x = -7.
                bladeSoldier.transform.localScale = new Vector3(-1, 1, 1);
                bladeSoldier.GetComponent<SwapColor>().Show(factionNum);
                // Each melee weapon stops at its own random distance left of the soldier. Here it
                // is [-0.5, -0.3], while the halberd (id 15) stays back at [-1.3, -1].
                float blade11x = UnityEngine.Random.Range(-0.5f,-0.3f);
                float blade11y = 0f;
                bladeSoldier.transform.localPosition = new Vector3(-7, blade11y, -0.01f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(blade11x, blade11y, -0.01f), 0.7f, EasingEquations.Linear);
                // The wait equals the 0.7 s run-in, so "attack" starts as the attacker arrives.
                // The hit then lands 0.4 s later.
                yield return new WaitForSeconds(0.7f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                // On a fatal hit the soldier stays in "hit" here, and the block after the switch
                // switches it to "dead".
                if (!dead)
                {
                    commonAnims[hitSoldier].Play("move");
                }
                yield return new WaitForSeconds(0.1f);
                // Flipping scale x back to +1 turns the attacker away before it runs back to x =
                // -7.
                bladeSoldier.transform.localScale = new Vector3(1, 1, 1);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(-7, blade11y, -0.01f), 0.7f, EasingEquations.Linear);
                // The 0.7 passed here equals the retreat duration. EnemyHit does not wait for the
                // retreat, so the dead block or the caller continues while the attacker is still
                // leaving.
                StartCoroutine(FightController.SelfDestroy(bladeSoldier, 0.7f));
                break;
            case 12://斧头
                // Id 12 uses the same sequence as 11 with a different stop range and the blade
                // sound. Its strike lands 0.3 s after "attack" and the soldier stays in "hit" for
                // 0.4 s.
                string spath12 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject axeSoldier = (GameObject)Instantiate(Resources.Load(spath12));
                axeSoldier.transform.SetParent(hitPoint, false);
                axeSoldier.transform.localScale = new Vector3(-1, 1, 1);
                axeSoldier.GetComponent<SwapColor>().Show(factionNum);
                float axe12x = UnityEngine.Random.Range(-0.6f, -0.45f);
                float axe12y = 0f;
                axeSoldier.transform.localPosition = new Vector3(-7, axe12y, -0.01f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(axe12x, axe12y, -0.01f), 0.7f, EasingEquations.Linear);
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
                axeSoldier.transform.MoveToLocal(new Vector3(-7, axe12y, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(axeSoldier, 0.7f));
                break;
            case 13://长枪
                // Id 13 follows the same sequence, stopping at [-0.7, -0.5].
                string spath13 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject spearSoldier = (GameObject)Instantiate(Resources.Load(spath13));
                spearSoldier.transform.SetParent(hitPoint, false);
                spearSoldier.transform.localScale = new Vector3(-1, 1, 1);
                spearSoldier.GetComponent<SwapColor>().Show(factionNum);
                float spear13x = UnityEngine.Random.Range(-0.7f, -0.5f);
                float spear13y = 0f;
                spearSoldier.transform.localPosition = new Vector3(-7, spear13y, -0.01f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(spear13x, spear13y, -0.01f), 0.7f, EasingEquations.Linear);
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
                spearSoldier.transform.MoveToLocal(new Vector3(-7, spear13y, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(spearSoldier, 0.7f));
                break;
            case 14://匕首
                // Id 14 follows the same sequence as 12, stopping at [-0.65, -0.5].
                string spath14 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject daggerSoldier = (GameObject)Instantiate(Resources.Load(spath14));
                daggerSoldier.transform.SetParent(hitPoint, false);
                daggerSoldier.transform.localScale = new Vector3(-1, 1, 1);
                daggerSoldier.GetComponent<SwapColor>().Show(factionNum);
                float dagger14x = UnityEngine.Random.Range(-0.65f, -0.5f);
                float dagger14y = 0f;
                daggerSoldier.transform.localPosition = new Vector3(-7, dagger14y, -0.01f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(dagger14x, dagger14y, -0.01f), 0.7f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.7f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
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
                daggerSoldier.transform.localScale = new Vector3(1, 1, 1);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(-7, dagger14y, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(daggerSoldier, 0.7f));
                break;
            case 15://戟
                // Id 15 follows the same sequence, with the widest stop range of the melee ids.
                string spath15 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject halberdSoldier = (GameObject)Instantiate(Resources.Load(spath15));
                halberdSoldier.transform.SetParent(hitPoint, false);
                halberdSoldier.transform.localScale = new Vector3(-1, 1, 1);
                halberdSoldier.GetComponent<SwapColor>().Show(factionNum);
                float halberd15x = UnityEngine.Random.Range(-1.3f, -1f);
                float halberd15y = 0f;
                halberdSoldier.transform.localPosition = new Vector3(-7, halberd15y, -0.01f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(halberd15x, halberd15y, -0.01f), 0.7f, EasingEquations.Linear);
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
                halberdSoldier.transform.MoveToLocal(new Vector3(-7, halberd15y, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(halberdSoldier, 0.7f));
                break;
            case 16://双手剑
                // Id 16 follows the same sequence, stopping at [-0.8, -0.6].
                string spath16 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject swordSoldier = (GameObject)Instantiate(Resources.Load(spath16));
                swordSoldier.transform.SetParent(hitPoint, false);
                swordSoldier.transform.localScale = new Vector3(-1, 1, 1);
                swordSoldier.GetComponent<SwapColor>().Show(factionNum);
                float sword16x = UnityEngine.Random.Range(-0.8f, -0.6f);
                float sword16y = 0f;
                swordSoldier.transform.localPosition = new Vector3(-7, sword16y, -0.01f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(sword16x, sword16y, -0.01f), 0.7f, EasingEquations.Linear);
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
                swordSoldier.transform.MoveToLocal(new Vector3(-7, sword16y, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(swordSoldier, 0.7f));
                break;
            case 17://泰坦之刃
                string spath17 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject titanSoldier = (GameObject)Instantiate(Resources.Load(spath17));
                titanSoldier.transform.SetParent(hitPoint, false);
                // Id 17's attacker is drawn at 1.5 times size and 0.2 lower. Its run-in, run-out
                // and destroy delay are 0.8 s each instead of 0.7.
                titanSoldier.transform.localScale = new Vector3(-1.5f, 1.5f, 1);
                titanSoldier.GetComponent<SwapColor>().Show(factionNum);
                float titan17x = UnityEngine.Random.Range(-1.5f, -1.3f);
                float titan17y = -0.2f;
                titanSoldier.transform.localPosition = new Vector3(-7, titan17y, -0.01f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(titan17x, titan17y, -0.01f), 0.8f, EasingEquations.Linear);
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
                // Only the x sign flips, so the attacker keeps its 1.5 size while retreating.
                titanSoldier.transform.localScale = new Vector3(1.5f, 1.5f, 1);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(-7, titan17y, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(titanSoldier, 0.8f));
                break;
            case 19://架构撞击舰
                // Ids 19 and 20 bring in a whole fight-unit prefab chosen by Mold. For example,
                // Mold 3 loads "Prefabs/Battle/Fight/fightUnit3".
                string spath18 = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject ramShip = (GameObject)Instantiate(Resources.Load(spath18));
                ramShip.transform.SetParent(hitPoint, false);
                ramShip.transform.localScale = new Vector3(-2, 2, 1);
                // Calling SetTroop with the enemy troop makes the spawned unit show the enemy's
                // soldier count and faction tint, by that unit's own rules.
                ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
                float ship18x = Random.Range(-1.6f, -1.4f);
                float ship18y = 0.25f;
                // The ship starts 20 units left at double size, mirrored. Its first child needs an
                // Animator with a "normal" state and a "lastFire" child.
                ramShip.transform.localPosition = new Vector3(-20, ship18y, -0.01f);
                ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                // Every Animator under the "lastFire" child, found through the first child, is
                // switched to "lastFireBig" for the charge.
                var ship18Anims = ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                foreach(Animator a in ship18Anims)
                {
                    a.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                ramShip.transform.MoveToLocal(new Vector3(ship18x, ship18y, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                // The ram effect is parented to the first child of "weapon1", found under the
                // ship's first child. A prefab without that child makes Find return null and this
                // line throw.
                GameObject ramEffect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect"));
                ramEffect.transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0),false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.1f);
                // Ship impacts use the larger blustS burst rather than the standard hit effect.
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                {
                    commonAnims[hitSoldier].Play("move");
                }
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // The ship leaves only to x = -12, not back to -20. SelfDestroy gets the same 0.6
                // s as the exit move.
                ramShip.transform.MoveToLocal(new Vector3(-12, ship18y, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));
                break;
            case 20://钻地舰
                string spath19 = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject drillShip = (GameObject)Instantiate(Resources.Load(spath19));
                drillShip.transform.SetParent(hitPoint, false);
                drillShip.transform.localScale = new Vector3(-2, 2, 1);
                drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
                // Id 20 matches 19 with drillEffect, a farther stop in [-2.2, -1.8] and a 0.2 s
                // delay before impact.
                float ship19x = Random.Range(-2.2f, -1.8f);
                float ship19y = 0.25f;
                drillShip.transform.localPosition = new Vector3(-20, ship19y, -0.01f);
                drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                var ship19Anims = drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                foreach (Animator a in ship19Anims)
                {
                    a.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(ship19x, ship19y, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                GameObject drillEffect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect"));
                drillEffect.transform.SetParent(drillShip.transform.GetChild(0).Find("weapon1").GetChild(0),false);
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
                drillShip.transform.MoveToLocal(new Vector3(-12, ship19y, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));
                break;
            default:
                break;
        }
        // A fatal hit adds a large burst and "dead" on the struck soldier. Yielding on ActiveFalse
        // means EnemyHit ends only after that soldier has been hidden, 1.5 s later.
        if (dead)
        {
            GameObject blust = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blust.transform.SetParent(hitPoint, false);
            blust.transform.localScale = new Vector3(1.5f, 1.5f, 1);
            blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            commonAnims[hitSoldier].Play("dead");
            yield return StartCoroutine(ActiveFalse(hitSoldier));
        }
    }
    /// <summary>
    /// Hides one soldier after the death animation's 1.5 s. From then on the activeSelf checks
    /// exclude it everywhere, and EnemyHit can no longer pick it.
    /// </summary>
    IEnumerator ActiveFalse(int num)
    {
        yield return new WaitForSeconds(1.5f);
        soldiers[num].SetActive(false);
    }
    /// <summary>
    /// Binds the troop and sets the visible soldier count from current power against maximum power.
    /// </summary>
    public void SetTroop(Troop t)
    {
        troop = t;
        // All three soldiers are turned on before the thresholds are applied.
        soldiers[0].SetActive(true);
        soldiers[1].SetActive(true);
        soldiers[2].SetActive(true);
        // With MaxPower = 300, power above 200.1 shows 3 soldiers, above 100.2 shows 2, and
        // anything else shows 1. Exactly 200 gives 2, since the comparisons are strict.
        if (t.currentPower > t.MaxPower * 0.667)//3个兵
        {
            soldierCount = 3;
        }
        else if (t.currentPower > t.MaxPower * 0.334)//2个兵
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
        // Tints all three bodies, including hidden ones. Here the raw Faction value is passed,
        // without the clamp used for enemies.
        for (int i = 0; i < 3; i++)
        {
            bodys[i].GetComponent<SwapColor>().Show(troop.Faction);
        }
    }

    #region soldierShow
    /// <summary>
    /// Recomputes the count from the stored troop with the same thresholds as SetTroop, so it
    /// reflects power changes made after SetTroop. It depends on troop having been set.
    /// </summary>
    public int SoldierNum()
    {
        if (troop.currentPower > troop.MaxPower * 0.667)//3个兵
        {
            return 3;
        }
        else if (troop.currentPower > troop.MaxPower * 0.334)//2个兵
        {
            return 2;
        }
        else
        {
            return 1;
        }
    }
    #endregion
    /// <summary>
    /// Spawns the standard hit burst on a hit point with a random offset of up to 0.1 in x and y,
    /// so repeated hits do not stack exactly. Callers start it without yielding, so their sequence
    /// runs on in parallel.
    /// </summary>
    IEnumerator HitEffect(Transform hitPoint)
    {
        GameObject bust = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect"));
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        bust.transform.SetParent(hitPoint, false);
        bust.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
        float myRandom1 = UnityEngine.Random.Range(-0.1f, 0.1f);
        float myRandom2 = UnityEngine.Random.Range(-0.1f, 0.1f);
        bust.transform.localPosition = new Vector3(myRandom1, myRandom2, 0f);
        bust.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        // The coroutine yields on SelfDestroy with a 0.7 delay, so it ends only when that
        // coroutine does.
        yield return StartCoroutine(FightController.SelfDestroy(bust, 0.7f));
    }

    /// <summary>
    /// Same as HitEffect but with the blustS prefab, the big sound and the "blust" state. The ship
    /// cases use it.
    /// </summary>
    IEnumerator HitEffectBig(Transform hitPoint)
    {
        GameObject bust = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        bust.transform.SetParent(hitPoint, false);
        bust.transform.localScale = new Vector3(1.5f, 1.5f, 1);
        float myRandom1 = UnityEngine.Random.Range(-0.1f, 0.1f);
        float myRandom2 = UnityEngine.Random.Range(-0.1f, 0.1f);
        bust.transform.localPosition = new Vector3(myRandom1, myRandom2, 0f);
        bust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        yield return StartCoroutine(FightController.SelfDestroy(bust, 0.7f));
    }
}
