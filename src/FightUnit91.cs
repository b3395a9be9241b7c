/*
 * Animates a group of up to three soldiers in a battle scene: putting them in place, sliding them
 * in, and showing how they take a hit from an enemy troop. SetTroop must run first. It stores the
 * troop, sets soldierCount from the troop's current share of MaxPower, and switches surplus
 * soldiers off. Move, Stand and EnemyHit then loop over the first soldierCount slots and act only
 * on active soldiers. EnemyHit picks one active soldier at random and, by enemy weapon id, spawns
 * an impact effect, a shell, a melee soldier or a whole ship under that soldier's hit point, then
 * plays the hit reaction and, when dead is set, a death sequence. The arrays soldiers, hitPoints
 * and commonAnims and the two position tables are all indexed by the same soldier slot, 0 to 2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Move, Stand, Attack and EnemyHit return IEnumerator, so a caller can run them as Unity
/// coroutines and wait out the delays they yield.
/// </summary>
public class FightUnit91 : MonoBehaviour, IFightUnit
{
    //转场动画中的位置
    private Vector3[] beginPoints = new[]
    {
        new Vector3(6.0f,-0.03f,0),
        new Vector3(6.8f,-0.46f,-0.2f),
        new Vector3(4.4f,0.43f,0.2f),
    };
    //站立位置
    private Vector3[] standPoints = new[]
    {
        new Vector3(0,-0.03f,0),
        new Vector3(-0.7f,-0.46f,-0.2f),
        new Vector3(-0.6f,0.43f,0.2f),
    };
    /// <summary>
    /// One GameObject per soldier slot; its activeSelf decides whether the slot takes part in Move,
    /// Stand and EnemyHit, and slots 0 to 2 must all be assigned because SetTroop switches each of
    /// them.
    /// </summary>
    public GameObject[] soldiers;
    public Transform[] weaponPoints;
    /// <summary>
    /// Per-slot anchors; every effect, shell, attacker and ship in EnemyHit is parented to the
    /// chosen slot's hit point with worldPositionStays false, so the local coordinates used there
    /// are measured from that point.
    /// </summary>
    public Transform[] hitPoints;
    //通用动画控制器器
    public Animator[] commonAnims;
    //机体
    public SpriteRenderer[] bodys = new SpriteRenderer[3];
    //兵对象
    private Troop troop;
    //兵的数量
    private int soldierCount;

    /// <summary>
    /// Slides each active soldier from its beginPoints entry to its standPoints entry; for slot 0
    /// that is local (6.0, -0.03, 0) to (0, -0.03, 0), a 6-unit run. MoveToLocal is given a 1.0 s
    /// duration, and the single 1.0 s wait after the loop means a caller waiting on this coroutine
    /// resumes once all soldiers have had their full second.
    /// </summary>
    public IEnumerator Move()
    {
        for (int i = 0; i < soldierCount; i++)
        {
            // Slots switched off by SetTroop or by a death in ActiveFalse are skipped, so they are
            // neither animated nor moved.
            if (soldiers[i].activeSelf)
            {
                commonAnims[i].Play("move");
                // Snapping to the start point before the move makes every run begin from the same
                // place, wherever the soldier was left.
                soldiers[i].transform.localPosition = beginPoints[i];
                soldiers[i].transform.MoveToLocal(standPoints[i], 1.0f, EasingEquations.Linear);
            }
        }
        yield return new WaitForSeconds(1.0f);
    }

    /// <summary>
    /// Puts active soldiers straight onto their stand points with no motion, for when the unit
    /// should appear already in place.
    /// </summary>
    public IEnumerator Stand()
    {
        for (int i = 0; i < soldierCount; i++)
        {
            if (soldiers[i].activeSelf)
            {
                // The state named move serves as the resting state here and after every hit
                // reaction in EnemyHit.
                commonAnims[i].Play("move");
                soldiers[i].transform.localPosition = standPoints[i];
            }
        }
        // yield return 0 only defers completion to the next frame.
        yield return 0;
    }

    public IEnumerator Attack(int weaponOrder)
    {
        // Completes after a single frame without touching any soldier, effect or sound.
        yield return 0;
    }

    /// <summary>
    /// Plays one incoming attack from enemy with enemyWeapon against this unit and ends only after
    /// the whole sequence has been waited out, including the death when dead is true.
    /// </summary>
    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)
    {
        // Every active soldier is first reset to its stand point and resting animation, and its
        // slot index is collected, so the target is chosen only among soldiers still shown.
        List<int> hitSoldiers = new List<int>();
        int hitSoldier;
        for (hitSoldier = 0; hitSoldier < soldierCount; hitSoldier++)
        {
            if (soldiers[hitSoldier].activeSelf)
            {
                commonAnims[hitSoldier].Play("move");
                soldiers[hitSoldier].transform.localPosition = standPoints[hitSoldier];
                hitSoldiers.Add(hitSoldier);
            }
        }
        // Faction values above 16 become 0 before being passed to SwapColor.Show for melee
        // attackers; the enemy's own Faction is left unchanged.
        int faction = enemy.Faction;
        if (faction > 16) faction = 0;
        // Random.Range with int arguments excludes the upper bound, so this picks a uniform index
        // into the list: with slots 0 and 2 active the list is [0, 2], Range(0, 2) yields 0 or 1,
        // and the target is slot 0 or slot 2.
        hitSoldier = hitSoldiers[Random.Range(0, hitSoldiers.Count)];
        // hitPoint is the parent for everything spawned below, including the death blast.
        Transform hitPoint = hitPoints[hitSoldier];
        //采用不同的武器进行不同的攻击
        float ranX;
        // ranX and ranY are shared by all cases, and each case sets both before use; the melee and
        // ship cases reuse ranY for the retreat, so the attacker leaves on the same row it arrived
        // on.
        float ranY;
        // Weapon ids fall into groups: 1 and 10 play an impact effect on the spot, 6 to 9 fly a
        // shell in from local x -10, 11 to 17 bring in a melee soldier that charges, strikes and
        // retreats, and 19 and 20 bring in a whole ship. Any other id matches no case, so nothing
        // is shown and only the death block below can run.
        switch (enemyWeapon.id)
        {
            //远距离攻击类型
            case 1: //矛
                // The hit prefab plays in place with no travel. The 0.1 s wait gives it a head
                // start on the soldier's hit reaction, and the object is handed to
                // FightController.SelfDestroy with a 1.0 s delay.
                GameObject spear = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit"));
                spear.transform.SetParent(hitPoint, false);
                spear.transform.localScale = new Vector3(1, 1, 1);
                spear.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/spear");
                // HitEffect is started but not waited on, so its burst plays alongside the rest of
                // this case.
                StartCoroutine(HitEffect(hitPoint));
                yield return new WaitForSeconds(0.1f);
                StartCoroutine(FightController.SelfDestroy(spear, 1.0f));

                // The target plays hit for 0.3 s and then returns to move. In the impact and shell
                // cases move is played even when dead is true, and the dead state is set
                // afterwards in the block below.
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnims[hitSoldier].Play("move");
                break;
            //这个是远程单体攻击
            case 6: //鞭炮
                // The shell is parented to the hit point, mirrored by the -1 x scale, and placed
                // at local x -10 on a random row between -0.1 and 0.1.
                GameObject cannon = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                cannon.transform.SetParent(hitPoint, false);
                cannon.transform.localScale = new Vector3(-1, 1, 1);
                // The landing x is drawn per shot: for example, -1.1 puts the shell 1.1 units
                // short of the hit point, on the same row it was launched from, because ranY is
                // used at both ends.
                ranX = Random.Range(-1.2f, -1f);
                ranY = Random.Range(-0.1f, 0.1f);
                cannon.transform.localPosition = new Vector3(-10, ranY, 0);
                cannon.transform.MoveToLocal(new Vector3(ranX, ranY, 0), 0.5f, EasingEquations.Linear);
                // The 0.5 s wait equals the 0.5 s given to MoveToLocal, so the burst and the
                // Destroy happen when the shell reaches its landing point.
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(cannon);

                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnims[hitSoldier].Play("move");
                break;
            case 7: //箭矢
                GameObject missle = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                missle.transform.SetParent(hitPoint, false);
                missle.transform.localScale = new Vector3(-1, 1, 1);
                ranX = Random.Range(-0.6f, -0.4f);
                ranY = Random.Range(-0.1f, 0.1f);
                missle.transform.localPosition = new Vector3(-10, ranY, 0);
                // Unlike the other shells, this prefab has its own animator, which plays fly
                // during travel; its landing range of -0.6 to -0.4 is closer to the hit point.
                missle.GetComponent<Animator>().Play("fly");
                missle.transform.MoveToLocal(new Vector3(ranX, ranY, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(missle);

                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnims[hitSoldier].Play("move");
                break;
            case 8: //臼炮
                // Same flight as case 6 with a different prefab: spawn at x -10, land between -1.2
                // and -1.0 after 0.5 s, then burst and remove.
                GameObject fort = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                fort.transform.SetParent(hitPoint, false);
                fort.transform.localScale = new Vector3(-1, 1, 1);
                ranX = Random.Range(-1.2f, -1f);
                ranY = Random.Range(-0.1f, 0.1f);
                fort.transform.localPosition = new Vector3(-10, ranY, 0);
                fort.transform.MoveToLocal(new Vector3(ranX, ranY, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(fort);

                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnims[hitSoldier].Play("move");
                break;
            case 9: //炮箭
                // Again the case 6 flight and timing, only with the railgunShell prefab.
                GameObject rail = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                rail.transform.SetParent(hitPoint, false);
                rail.transform.localScale = new Vector3(-1, 1, 1);
                ranX = Random.Range(-1.2f, -1f);
                ranY = Random.Range(-0.1f, 0.1f);
                rail.transform.localPosition = new Vector3(-10, ranY, 0);
                rail.transform.MoveToLocal(new Vector3(ranX, ranY, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(rail);

                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnims[hitSoldier].Play("move");
                break;
            case 10://波动炮
                // Mirrors case 1 with the waveHit prefab and the wave sound.
                GameObject wave = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit"));
                wave.transform.SetParent(hitPoint, false);
                wave.transform.localScale = new Vector3(1, 1, 1);
                wave.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/wave");
                StartCoroutine(HitEffect(hitPoint));
                yield return new WaitForSeconds(0.1f);
                StartCoroutine(FightController.SelfDestroy(wave, 1.0f));

                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnims[hitSoldier].Play("move");
                break;
            //近距离类型
            case 11://关刀
                // The attacker prefab is picked by the enemy unit's Mold, so a matching unit
                // prefab must exist under CloseSoldiers for every mold that can carry this weapon,
                // or Resources.Load finds nothing to instantiate.
                string bladePath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject bladeSoldier = (GameObject)Instantiate(Resources.Load(bladePath));
                bladeSoldier.transform.SetParent(hitPoint, false);
                // The -1 x scale mirrors the soldier for the approach; the scale is set back to 1
                // before the retreat so the sprite turns around.
                bladeSoldier.transform.localScale = new Vector3(-1, 1, 1);
                // SwapColor.Show receives the faction value adjusted above, not the enemy's raw
                // Faction.
                bladeSoldier.GetComponent<SwapColor>().Show(faction);
                // ranX sets where the attacker stops: -0.4, for example, leaves it 0.4 units short
                // of the hit point. ranY is fixed at 0, so the charge stays level with the hit
                // point.
                ranX = Random.Range(-0.5f, -0.3f);
                ranY = 0;
                bladeSoldier.transform.localPosition = new Vector3(-7, ranY, -0.01f);
                // The animator sits on the prefab's first child, so the prefab must keep it at
                // child index 0.
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.7f, EasingEquations.Linear);
                // Waiting the full 0.7 s of the charge means the attack animation starts only on
                // arrival.
                yield return new WaitForSeconds(0.7f);

                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
                // 0.4 s into the swing, the burst and the target's hit reaction start together.
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));

                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                // When dead is true the target stays in hit until the death block switches it to
                // dead.
                if (!dead) commonAnims[hitSoldier].Play("move");
                yield return new WaitForSeconds(0.1f);

                // The retreat runs back to the spawn x of -7 over 0.7 s, and SelfDestroy gets the
                // same 0.7 s. This coroutine does not wait for it, so the death block can begin
                // while the attacker is still leaving.
                bladeSoldier.transform.localScale = new Vector3(1, 1, 1);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(-7, ranY, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(bladeSoldier, 0.7f));
                break;
            // Same sequence as case 11, but it stops between -0.6 and -0.45, uses the blade sound,
            // and splits the 0.7 s after the strike into 0.3 s before the burst and 0.4 s in hit.
            // Cases 15 and 16 split it the same way; cases 11, 13 and 14 use 0.4 s and 0.3 s.
            case 12://战斧
                string axePath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject axeSoldier = (GameObject)Instantiate(Resources.Load(axePath));
                axeSoldier.transform.SetParent(hitPoint, false);
                axeSoldier.transform.localScale = new Vector3(-1, 1, 1);
                axeSoldier.GetComponent<SwapColor>().Show(faction);
                ranX = Random.Range(-0.6f, -0.45f);
                ranY = 0;
                axeSoldier.transform.localPosition = new Vector3(-7, ranY, -0.01f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.7f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.7f);

                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));

                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead) commonAnims[hitSoldier].Play("move");
                yield return new WaitForSeconds(0.1f);

                axeSoldier.transform.localScale = new Vector3(1, 1, 1);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(-7, ranY, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(axeSoldier, 0.7f));
                break;
            case 13://长枪
                // Spear soldier: same steps and timing as case 11 apart from the blade sound,
                // stopping between 0.5 and 0.7 units short.
                string spearPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject spearSoldier = (GameObject)Instantiate(Resources.Load(spearPath));
                spearSoldier.transform.SetParent(hitPoint, false);
                spearSoldier.transform.localScale = new Vector3(-1, 1, 1);
                spearSoldier.GetComponent<SwapColor>().Show(faction);
                ranX = Random.Range(-0.7f, -0.5f);
                ranY = 0;
                spearSoldier.transform.localPosition = new Vector3(-7, ranY, -0.01f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.7f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.7f);

                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));

                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead) commonAnims[hitSoldier].Play("move");
                yield return new WaitForSeconds(0.1f);

                spearSoldier.transform.localScale = new Vector3(1, 1, 1);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(-7, ranY, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(spearSoldier, 0.7f));
                break;
            case 14://匕首
                string daggerPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject daggerSoldier = (GameObject)Instantiate(Resources.Load(daggerPath));
                daggerSoldier.transform.SetParent(hitPoint, false);
                daggerSoldier.transform.localScale = new Vector3(-1, 1, 1);
                daggerSoldier.GetComponent<SwapColor>().Show(faction);
                // The dagger soldier stops between 0.5 and 0.65 units short; the rest matches case
                // 13.
                ranX = Random.Range(-0.65f, -0.5f);
                ranY = 0;
                daggerSoldier.transform.localPosition = new Vector3(-7, ranY, -0.01f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.7f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.7f);

                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));

                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead) commonAnims[hitSoldier].Play("move");
                yield return new WaitForSeconds(0.1f);

                daggerSoldier.transform.localScale = new Vector3(1, 1, 1);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(-7, ranY, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(daggerSoldier, 0.7f));
                break;
            case 15://戟
                string halberdPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject halberdSoldier = (GameObject)Instantiate(Resources.Load(halberdPath));
                halberdSoldier.transform.SetParent(hitPoint, false);
                halberdSoldier.transform.localScale = new Vector3(-1, 1, 1);
                halberdSoldier.GetComponent<SwapColor>().Show(faction);
                // The halberd soldier stops between 1.0 and 1.3 units short, farther out than any
                // other soldier attacker except case 17.
                ranX = Random.Range(-1.3f, -1f);
                ranY = 0;
                halberdSoldier.transform.localPosition = new Vector3(-7, ranY, -0.01f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.7f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.7f);

                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));

                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead) commonAnims[hitSoldier].Play("move");
                yield return new WaitForSeconds(0.1f);

                halberdSoldier.transform.localScale = new Vector3(1, 1, 1);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(-7, ranY, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(halberdSoldier, 0.7f));
                break;
            case 16://朴刀
                string swordPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject swordSoldier = (GameObject)Instantiate(Resources.Load(swordPath));
                swordSoldier.transform.SetParent(hitPoint, false);
                swordSoldier.transform.localScale = new Vector3(-1, 1, 1);
                swordSoldier.GetComponent<SwapColor>().Show(faction);
                // The sword soldier stops between 0.6 and 0.8 units short, with the case 12
                // timing.
                ranX = Random.Range(-0.8f, -0.6f);
                ranY = 0;
                swordSoldier.transform.localPosition = new Vector3(-7, ranY, -0.01f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.7f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.7f);

                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));

                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead) commonAnims[hitSoldier].Play("move");
                yield return new WaitForSeconds(0.1f);

                swordSoldier.transform.localScale = new Vector3(1, 1, 1);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(-7, ranY, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(swordSoldier, 0.7f));
                break;
            case 17://大槊
                string titanPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject titanSoldier = (GameObject)Instantiate(Resources.Load(titanPath));
                titanSoldier.transform.SetParent(hitPoint, false);
                // The ±1.5 scale draws this attacker half again as large. It starts and stays 0.2
                // below the hit point, and its charge and retreat each take 0.8 s instead of 0.7
                // s.
                titanSoldier.transform.localScale = new Vector3(-1.5f, 1.5f, 1);
                titanSoldier.GetComponent<SwapColor>().Show(faction);
                ranX = Random.Range(-1.5f, -1.3f);
                ranY = -0.2f;
                titanSoldier.transform.localPosition = new Vector3(-7, ranY, -0.01f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);

                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));

                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead) commonAnims[hitSoldier].Play("move");
                yield return new WaitForSeconds(0.1f);

                // For the retreat only the sign of x is flipped, so the enlarged 1.5 size is kept.
                titanSoldier.transform.localScale = new Vector3(1.5f, 1.5f, 1);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(-7, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(titanSoldier, 0.8f));
                break;
            case 19:
                // Cases 19 and 20 load a full fight unit prefab for the enemy's Mold from the
                // Fight folder rather than a melee soldier, and call its SetTroop with enemy so
                // the ship is set up from the enemy troop.
                string ramShipPath = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject ramShip = (GameObject)Instantiate(Resources.Load(ramShipPath));
                ramShip.transform.SetParent(hitPoint, false);
                // The -2/2 scale mirrors the ship and doubles its size. It starts at x -20,
                // farther out than the soldiers, and stops between 1.4 and 1.6 units short.
                ramShip.transform.localScale = new Vector3(-2, 2, 1);
                ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
                ranX = Random.Range(-1.6f, -1.4f);
                ranY = 0.25f;
                ramShip.transform.localPosition = new Vector3(-20, ranY, -0.01f);
                ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                // Every animator under the lastFire child of the ship's first child plays
                // lastFireBig during the approach, so the prefab needs a child named lastFire at
                // that spot for Find to return it.
                Animator[] anis = ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                foreach (Animator item in anis)
                {
                    item.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                ramShip.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                GameObject ramEffect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect"));
                // The ram effect is parented under the first child of weapon1, which is looked up
                // by name on the ship's first child, so the effect sits at the ship's weapon.
                ramEffect.transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.1f);
                // The ship cases use HitEffectBig rather than HitEffect for the burst.
                StartCoroutine(HitEffectBig(hitPoint));

                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead) commonAnims[hitSoldier].Play("move");
                yield return new WaitForSeconds(0.1f);

                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // The ship retreats only to x -12, not back to -20, over 0.6 s, the same delay
                // handed to SelfDestroy.
                ramShip.transform.MoveToLocal(new Vector3(-12, ranY, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));
                break;
            case 20:
                string drillShipPath = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject drillShip = (GameObject)Instantiate(Resources.Load(drillShipPath));
                drillShip.transform.SetParent(hitPoint, false);
                drillShip.transform.localScale = new Vector3(-2, 2, 1);
                drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
                // Case 20 differs from case 19 only in its prefab, its drill effect, a stop range
                // of 1.8 to 2.2 units short and a 0.2 s wait before the burst.
                ranX = Random.Range(-2.2f, -1.8f);
                ranY = 0.25f;
                drillShip.transform.localPosition = new Vector3(-20, ranY, -0.01f);
                drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                Animator[] anis1 = drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                foreach (Animator item in anis1)
                {
                    item.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                GameObject drillEffect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect"));
                drillEffect.transform.SetParent(drillShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.2f);
                StartCoroutine(HitEffectBig(hitPoint));

                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead) commonAnims[hitSoldier].Play("move");
                yield return new WaitForSeconds(0.1f);

                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(-12, ranY, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));
                break;
        }
        // The death block runs after whichever case matched, or on its own when the weapon id
        // matched none, and reuses the hitPoint and hitSoldier chosen above.
        if (dead)
        {
            // blustS is also the prefab HitEffectBig uses; here it plays with the bigBlust sound
            // at the same 1.5 scale, but at the hit point's origin with no random offset.
            GameObject blust = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blust.transform.SetParent(hitPoint, false);
            blust.transform.localScale = new Vector3(1.5f, 1.5f, 1);
            blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");

            commonAnims[hitSoldier].Play("dead");
            // Waiting on ActiveFalse makes EnemyHit last another 1.5 s after the dead animation
            // starts, so a caller waiting on EnemyHit finds the soldier already switched off.
            yield return StartCoroutine(ActiveFalse(hitSoldier));
        }
    }

    private IEnumerator ActiveFalse(int num)
    {
        // The 1.5 s delay lets the dead animation play before the soldier is switched off.
        // soldierCount is not lowered, so later loops still visit this slot but skip it through
        // activeSelf.
        yield return new WaitForSeconds(1.5f);
        soldiers[num].SetActive(false);
    }
    //给unit赋值兵
    public void SetTroop(Troop t)
    {
        // The stored troop is what SoldierNum reads later.
        troop = t;
        // All three soldiers are switched on first, and only the surplus ones are switched off.
        soldiers[0].SetActive(true);
        soldiers[1].SetActive(true);
        soldiers[2].SetActive(true);
        // The count follows the share of MaxPower left. With MaxPower 100, power 70 is above 66.7
        // and gives 3, power 50 is above 33.4 and gives 2, and power 30 gives 1. The comparisons
        // are strict, so exactly 66.7 gives 2, and any share at or below 33.4, zero power
        // included, still shows one soldier.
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
        // All three bodies are recoloured, including inactive ones.
        for (int i = 0; i < 3; i++)
        {
            // Each of the three bodys entries must be on an object with a SwapColor component.
            // Here the Faction is passed as is, without the over-16 replacement EnemyHit applies.
            bodys[i].GetComponent<SwapColor>().Show(troop.Faction);
        }
    }
    //让外界知道士兵的数量，方便伤害显示
    public int SoldierNum()
    {
        // Recomputes the count from the stored troop's current power, using the same thresholds as
        // SetTroop. If the troop has lost power since, the result can differ from soldierCount,
        // which changes only on the next SetTroop call.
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
    //近距离攻击效果
    private IEnumerator HitEffect(Transform hitPoint)
    {
        // 大概处理一下近距离战斗的显示效果
        GameObject smallBlust = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect"));
        // Spawns hitEffect at the hit point with a random offset of up to 0.1 in x and y, e.g.
        // (0.05, -0.08), so repeated hits do not land exactly on top of each other.
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        smallBlust.transform.SetParent(hitPoint, false);
        smallBlust.transform.localScale = new Vector3(1.5f, 1.5f, 1);
        float ranX = Random.Range(-0.1f, 0.1f);
        float ranY = Random.Range(-0.1f, 0.1f);
        smallBlust.transform.localPosition = new Vector3(ranX, ranY, 0);
        smallBlust.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        // Yielding on SelfDestroy with 0.7 s keeps this coroutine running until that call
        // finishes; EnemyHit starts it without waiting, so the delay never holds up the attack
        // sequence.
        yield return StartCoroutine(FightController.SelfDestroy(smallBlust, 0.7f));
    }
    //近距离攻击效果
    private IEnumerator HitEffectBig(Transform hitPoint)
    {
        // 大概处理一下近距离战斗的显示效果
        GameObject smallBlust = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
        // Same as HitEffect but with the blustS prefab, the bigBlust sound and the blust state;
        // the ship cases 19 and 20 use this one.
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        smallBlust.transform.SetParent(hitPoint, false);
        smallBlust.transform.localScale = new Vector3(1.5f, 1.5f, 1);
        float ranX = Random.Range(-0.1f, 0.1f);
        float ranY = Random.Range(-0.1f, 0.1f);
        smallBlust.transform.localPosition = new Vector3(ranX, ranY, 0);
        smallBlust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        yield return StartCoroutine(FightController.SelfDestroy(smallBlust, 0.7f));
    }
}
