/*
 * Plays the battle visuals for one fight unit: Move brings it from local x = 5 to its stand point,
 * Stand places it there at once, and EnemyHit stages how an enemy weapon reaches it, then plays
 * the unit's reaction. EnemyHit picks one entry of hitPoints per call and parents every effect,
 * soldier or ship it spawns under that point, so everything for one hit plays at the same spot.
 * The unit's own Animator is switched between states by name while the coroutine waits fixed
 * delays, so the order and length of the yields set the timing. On a fatal hit, EnemyHit also
 * starts three coroutines that scatter more explosions and deactivate the unit after 1.5 seconds.
 * SetTroop stores the owning troop and recolors the body by its faction.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

//X行星移动
public class FightUnit83 : MonoBehaviour,IFightUnit
{
    /// <summary>
    /// Must hold at least one Transform. Every pick uses Random.Range(0, hitPoints.Length), which
    /// yields an index from 0 to Length - 1, so an empty array makes index 0 out of range.
    /// </summary>
    public Transform[] hitPoints;//命中点
    public Animator commonAnim;//通用动画器
    private Troop troop;
    /// <summary>
    /// Recolored in SetTroop through its SwapColor component, so this object must carry one.
    /// </summary>
    public SpriteRenderer body;//主体，用于染色

    private void Awake()
    {
        // Enabled here, before any coroutine below calls Play on it, so the states they request
        // take effect.
        commonAnim.enabled = true;//开启动画
    }

    /// <summary>
    /// Local-space start of the entry. Move places the unit here, then calls MoveToLocal toward
    /// standPoint.
    /// </summary>
    private Vector3 beginPoint = new Vector3(5, 0, 0);//起始点
    /// <summary>
    /// Local origin of the parent. Both Move and Stand leave the unit here.
    /// </summary>
    private Vector3 standPoint = new Vector3(0, 0, 0);//待机点
    public IEnumerator Move()//移动
    {
        commonAnim.Play("move");
        // Position is reset first, so each Move starts from the same spot wherever the unit was
        // left.
        transform.localPosition = beginPoint;
        // MoveToLocal is given 1 second with linear easing, and the next line waits the same 1
        // second, so a caller yielding on Move resumes after that second.
        transform.MoveToLocal(standPoint, 1f, EasingEquations.Linear);
        yield return new WaitForSeconds(1f);
    }

    public IEnumerator Stand()//待机
    {
        commonAnim.Play("move");
        // Places the unit with no travel and yields one frame. It still plays the move state.
        transform.localPosition = standPoint;
        yield return 0;
    }

    public IEnumerator Attack(int weaponOrder)//攻击
    {
        yield return 0;
    }

    /// <summary>
    /// Stages one incoming attack, chosen by enemyWeapon.id, then the reaction. Ids with no case
    /// (for example 2 to 5, or 18) only set the move state and go on to the death check. A true
    /// dead keeps the unit from returning to an idle state after the blow and adds the death
    /// sequence.
    /// </summary>
    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)//敌人命中
    {
        // Chosen once per call, so the projectile, hit flash and any death explosion of this hit
        // all attach to the same point.
        Transform hitPoint = hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)];
        int faction = enemy.Faction;
        // Faction values above 16 are folded to 0 before they color close-combat soldiers. For
        // example, 17 becomes 0, while 16 and lower pass unchanged, negatives included.
        if (faction > 16)
        {
            faction = 0;
        }
        // Sets the base state before any weapon staging. For ids with no case, this is the only
        // animation change before the death check.
        commonAnim.Play("move");
        switch (enemyWeapon.id)
        {
            case 1://单体枪
                // Instant hit with no travel: the effect is created directly on the hit point and
                // plays at once.
                GameObject spear = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit"));
                spear.transform.SetParent(hitPoint, false);
                // Scale (1, 0.5, 1) halves the effect's height and keeps its width.
                spear.transform.localScale = new Vector3(1, 0.5f, 1);
                spear.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/spear");
                // The flash starts in the same frame as the effect. The unit's hit state follows
                // 0.1 second later, so this case waits 0.1 + 0.3 = 0.4 second in all.
                StartCoroutine(HitEffect(hitPoint));
                yield return new WaitForSeconds(0.1f);
                // Handed to FightController.SelfDestroy with a 1 second delay and not awaited, so
                // this coroutine does not wait for its removal.
                StartCoroutine(FightController.SelfDestroy(spear, 1f));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("move");
                break;
            case 6://炮弹
                // Projectile case: the shell starts at local x = -10 and flies 0.5 second to a
                // random x in [-0.7, -0.5]. It is destroyed in the same frame the hit flash
                // starts.
                GameObject cannon = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                cannon.transform.SetParent(hitPoint, false);
                // Negative x scale mirrors the shell horizontally, and 0.5 halves its size.
                cannon.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                float cx = UnityEngine.Random.Range(-0.7f, -0.5f);
                // The same random y is used for start and end, so the flight is level. For
                // example, cy = 0.05 gives a path from (-10, 0.05) to about (-0.6, 0.05).
                float cy = UnityEngine.Random.Range(-0.1f, 0.1f);
                cannon.transform.localPosition = new Vector3(-10, cy, 0);
                cannon.transform.MoveToLocal(new Vector3(cx,cy,0), 0.5f, EasingEquations.Linear);
                // Waits the same 0.5 second given to MoveToLocal, so the flash starts once the
                // flight time is over. The case totals 0.8 second.
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(cannon);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("move");
                break;
            case 7://导弹
                // Same flight as the shell but ends closer, at x between -0.2 and 0. It plays the
                // fly state on the missile's own Animator during travel.
                GameObject missle = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                missle.transform.SetParent(hitPoint, false);
                missle.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                float mx = UnityEngine.Random.Range(-0.2f, 0f);
                float my = UnityEngine.Random.Range(-0.1f, 0.1f);
                missle.transform.localPosition = new Vector3(-10, my, 0);
                missle.GetComponent<Animator>().Play("fly");
                missle.transform.MoveToLocal(new Vector3(mx, my, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(missle);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("move");
                break;
            case 8://要塞炮
                // Same staging and timing as the cannon shell, differing only in prefab.
                GameObject fort = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                fort.transform.SetParent(hitPoint, false);
                fort.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                float fx = UnityEngine.Random.Range(-0.7f, -0.5f);
                float fy = UnityEngine.Random.Range(-0.1f, 0.1f);
                fort.transform.localPosition = new Vector3(-10, fy, 0);
                fort.transform.MoveToLocal(new Vector3(fx, fy, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(fort);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("move");
                break;
            case 9://轨道炮
                // Same staging and timing as the cannon shell, differing only in prefab.
                GameObject rail = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                rail.transform.SetParent(hitPoint, false);
                rail.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                float rx = UnityEngine.Random.Range(-0.7f, -0.5f);
                float ry = UnityEngine.Random.Range(-0.1f, 0.1f);
                rail.transform.localPosition = new Vector3(-10, ry, 0);
                rail.transform.MoveToLocal(new Vector3(rx, ry, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(rail);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("move");
                break;
            case 10://双罩炮
                // Staged like case 1 with a different prefab and sound: an instant effect, the
                // reaction after 0.1 second, and 0.4 second in all.
                GameObject wave = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit"));
                wave.transform.SetParent(hitPoint, false);
                wave.transform.localScale = new Vector3(1, 0.5f, 1);
                wave.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/wave");
                StartCoroutine(HitEffect(hitPoint));
                yield return new WaitForSeconds(0.1f);
                StartCoroutine(FightController.SelfDestroy(wave, 1f));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("move");
                break;
            case 11://短刀
                // Cases 11 to 17 share one pattern: a soldier chosen by the enemy unit's Mold runs
                // in from local x = -7 over 0.8 second and attacks, the unit flashes and reacts,
                // then the soldier turns back out. Here the waits add up to 0.8 + 0.4 + 0.3 + 0.1
                // = 1.6 seconds, and the run back is not waited on. For example, Mold 3 loads
                // CloseSoldiers/unit3. A Mold with no such prefab makes Resources.Load return
                // null, and Instantiate then throws.
                string name1 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject bladeSoldier = (GameObject)Instantiate(Resources.Load(name1));
                bladeSoldier.transform.SetParent(hitPoint, false);
                bladeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                // Colored with the folded faction value from above, so the prefab root must carry
                // SwapColor.
                bladeSoldier.GetComponent<SwapColor>().Show(faction);
                // The stop point is random per hit, here x in [-0.3, -0.2]. y is fixed at 0, so
                // the run is level.
                float blx = UnityEngine.Random.Range(-0.3f, -0.2f);
                float bly = 0;
                bladeSoldier.transform.localPosition = new Vector3(-7, bly, -0.01f);
                // The soldier's animations live on its first child's Animator, so the prefab's
                // child order matters.
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(blx, bly, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                // On a fatal blow the unit stays in hit instead of returning to move. The dead
                // state set after the switch is its next change.
                if (!dead)
                {
                    commonAnim.Play("move");
                }
                yield return new WaitForSeconds(0.1f);
                // Flipping x scale from -0.5 to 0.5 mirrors the soldier for the run back to x =
                // -7.
                bladeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(-7, bly, -0.01f), 0.8f, EasingEquations.Linear);
                // Uses the same 0.8 second as the return move and is not awaited, so EnemyHit
                // reaches the death check while the soldier is still leaving.
                StartCoroutine(FightController.SelfDestroy(bladeSoldier, 0.8f));
                break;
            case 12://战斧
                // Same as case 11, except the flash comes 0.3 second after the swing and the
                // reaction holds 0.4 second. The total is still 1.6 seconds.
                string name2 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject axeSoldier = (GameObject)Instantiate(Resources.Load(name2));
                axeSoldier.transform.SetParent(hitPoint, false);
                axeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                axeSoldier.GetComponent<SwapColor>().Show(faction);
                float axx = UnityEngine.Random.Range(-0.3f, -0.2f);
                float axy = 0;
                axeSoldier.transform.localPosition = new Vector3(-7, axy, -0.01f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(axx, axy, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");               
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead)
                {
                    commonAnim.Play("move");
                }
                yield return new WaitForSeconds(0.1f);
                axeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(-7, axy, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(axeSoldier, 0.8f));
                break;
            case 13://枪
                // Stops in [-0.4, -0.2], with the same timing as case 11.
                string name3 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject spearSoldier = (GameObject)Instantiate(Resources.Load(name3));
                spearSoldier.transform.SetParent(hitPoint, false);
                spearSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                spearSoldier.GetComponent<SwapColor>().Show(faction);
                float spx = UnityEngine.Random.Range(-0.4f, -0.2f);
                float spy = 0;
                spearSoldier.transform.localPosition = new Vector3(-7, spy, -0.01f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(spx, spy, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");                
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                {
                    commonAnim.Play("move");
                }
                yield return new WaitForSeconds(0.1f);
                spearSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(-7, spy, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(spearSoldier, 0.8f));
                break;
            case 14://小刀
                // Stops in [-0.35, -0.2], with the same timing as case 11.
                string name4 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject daggerSoldier = (GameObject)Instantiate(Resources.Load(name4));
                daggerSoldier.transform.SetParent(hitPoint, false);
                daggerSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                daggerSoldier.GetComponent<SwapColor>().Show(faction);
                float dox = UnityEngine.Random.Range(-0.35f, -0.2f);
                float doy = 0;
                daggerSoldier.transform.localPosition = new Vector3(-7, doy, -0.01f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(dox, doy, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");                
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                {
                    commonAnim.Play("move");
                }
                yield return new WaitForSeconds(0.1f);
                daggerSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(-7, doy, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(daggerSoldier, 0.8f));
                break;
            case 15://大矛
                // Stops further out, in [-0.75, -0.6], with the same timing as case 12.
                string name5 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject halberdSoldier = (GameObject)Instantiate(Resources.Load(name5));
                halberdSoldier.transform.SetParent(hitPoint, false);
                halberdSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                halberdSoldier.GetComponent<SwapColor>().Show(faction);
                float hax = UnityEngine.Random.Range(-0.75f, -0.6f);
                float hay = 0;
                halberdSoldier.transform.localPosition = new Vector3(-7, hay, -0.01f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(hax, hay, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");                
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead)
                {
                    commonAnim.Play("move");
                }
                yield return new WaitForSeconds(0.1f);
                halberdSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(-7, hay, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(halberdSoldier, 0.8f));
                break;
            case 16://剑
                // Stops in [-0.45, -0.25], with the same timing as case 12.
                string name6 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject swordSoldier = (GameObject)Instantiate(Resources.Load(name6));
                swordSoldier.transform.SetParent(hitPoint, false);
                swordSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                swordSoldier.GetComponent<SwapColor>().Show(faction);
                float swx = UnityEngine.Random.Range(-0.45f, -0.25f);
                float swy = 0;
                swordSoldier.transform.localPosition = new Vector3(-7, swy, -0.01f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(swx, swy, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");                
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead)
                {
                    commonAnim.Play("move");
                }
                yield return new WaitForSeconds(0.1f);
                swordSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(-7, swy, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(swordSoldier, 0.8f));
                break;
            case 17://双手剑
                // Larger soldier at scale 0.75. It runs slightly lower at y = -0.1 and stops in
                // [-0.6, -0.5]. A 0.4 second swing wait and a 0.4 second reaction make 0.8 + 0.4 +
                // 0.4 + 0.1 = 1.7 seconds.
                string name7 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject titanSoldier = (GameObject)Instantiate(Resources.Load(name7));
                titanSoldier.transform.SetParent(hitPoint, false);
                titanSoldier.transform.localScale = new Vector3(-0.75f, 0.75f, 1);
                titanSoldier.GetComponent<SwapColor>().Show(faction);
                float tax = UnityEngine.Random.Range(-0.6f, -0.5f);
                float tay = -0.1f;
                titanSoldier.transform.localPosition = new Vector3(-7, tay, -0.01f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(tax, tay, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");                
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead)
                {
                    commonAnim.Play("move");
                }
                yield return new WaitForSeconds(0.1f);
                titanSoldier.transform.localScale = new Vector3(0.75f, 0.75f, 1);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(-7, tay, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(titanSoldier, 0.8f));
                break;
            case 19://冲角
                // Ship cases load a full fight unit prefab by Mold from Prefabs/Battle/Fight and
                // pass it the enemy troop through IFightUnit.SetTroop. The ship enters from x =
                // -10 at y = 0.16, stops at x in [-1, -0.8], and after the strike backs off to x =
                // -6 over 0.6 second. Its waits total 0.8 + 0.1 + 0.3 + 0.1 = 1.3 seconds.
                string name8 = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject ramShip = (GameObject)Instantiate(Resources.Load(name8));
                ramShip.transform.SetParent(hitPoint, false);
                ramShip.transform.localScale = new Vector3(-1, 1, 1);
                ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
                float rsx = UnityEngine.Random.Range(-1f, -0.8f);
                float rsy = 0.16f;
                ramShip.transform.localPosition = new Vector3(-10, rsy, -0.01f);
                ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                // Requires the ship's first child to have a child named lastFire. Every Animator
                // under it is switched to lastFireBig while the ship closes in. If lastFire is
                // missing, Find returns null and this line throws.
                Animator[] ramFires = ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                for (int i = 0; i < ramFires.Length; i++)
                {
                     ramFires[i].Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                ramShip.transform.MoveToLocal(new Vector3(rsx, rsy, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                GameObject ramEffect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect"));
                // Attached under the first child of weapon1, so the effect moves with the ship's
                // weapon. The prefab must provide that path.
                ramEffect.transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.1f);
                // Uses the larger flash, HitEffectBig, instead of HitEffect.
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                ramShip.transform.MoveToLocal(new Vector3(-6, rsy, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));
                break;
            case 20://钻头
                // Same as case 19, with a drill effect, a stop point in [-1.2, -1] and a 0.2
                // second wait before the flash, for 1.4 seconds in all.
                string name9 = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject drillShip = (GameObject)Instantiate(Resources.Load(name9));
                drillShip.transform.SetParent(hitPoint, false);
                drillShip.transform.localScale = new Vector3(-1, 1, 1);
                drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
                float dsx = UnityEngine.Random.Range(-1.2f, -1f);
                float dsy = 0.16f;
                drillShip.transform.localPosition = new Vector3(-10, dsy, -0.01f);
                drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                Animator[] drillFires = drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                for (int i = 0; i < drillFires.Length; i++)
                {
                    drillFires[i].Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(dsx, dsy, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                GameObject drillEffect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect"));
                drillEffect.transform.SetParent(drillShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.2f);
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(-6, dsy, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));
                break;
		}
        // Runs after whichever staging finished, so the death explosion follows the reaction and
        // reuses this call's hit point.
        if (dead)
        {
            GameObject blust = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustL"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blust.transform.SetParent(hitPoint, false);
            blust.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            // The non-fatal recovery lines above were skipped on this path, so the unit goes from
            // hit straight to dead.
            commonAnim.Play("dead");
            // These three run in parallel. DeadEffect gives five small flashes at 0.25 second
            // spacing (last at 1.25 s), DeadBlust three large blasts at 0.4 second spacing (last
            // at 1.2 s), and ActiveFalse deactivates at 1.5 s, after both loops have spawned their
            // last effect.
            StartCoroutine(DeadEffect());
            StartCoroutine(DeadBlust());
            StartCoroutine(ActiveFalse());
        }
    }

    /// <summary>
    /// Hides the unit 1.5 seconds after a fatal hit. Deactivating the GameObject also stops any
    /// coroutines still running on this MonoBehaviour, as Unity does for inactive objects.
    /// </summary>
    IEnumerator ActiveFalse()
    {
        yield return new WaitForSeconds(1.5f);
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Stores the troop and recolors body by its Faction. This faction is passed unfolded, unlike
    /// the value EnemyHit folds for enemy soldiers. A null t throws on the Faction read.
    /// </summary>
    public void SetTroop(Troop t)//设置设置战斗单元所属的兵团
    {
        troop = t;
        body.GetComponent<SwapColor>().Show(troop.Faction);
    }

    /// <summary>
    /// Reports a fixed count of 1.
    /// </summary>
    public int SoldierNum()
    {
        return 1;
    }

    /// <summary>
    /// Small hit flash at a random offset of up to 0.1 in x and y from the given point. The first
    /// SpriteRenderer found on it is tinted (0, 255, 70). Yielding on the SelfDestroy coroutine
    /// makes this coroutine end only when that one ends.
    /// </summary>
    IEnumerator HitEffect(Transform hitPoint)
    {
        GameObject blust = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect"));
        blust.GetComponentInChildren<SpriteRenderer>().color = new Color32(0, 255, 70, 255);
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        blust.transform.SetParent(hitPoint, false);
        blust.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        float hitx = UnityEngine.Random.Range(-0.1f, 0.1f);
        float hity = UnityEngine.Random.Range(-0.1f, 0.1f);
        blust.transform.localPosition = new Vector3(hitx, hity, 0);
        blust.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        yield return StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
    }

    /// <summary>
    /// Larger counterpart of HitEffect, with its own prefab, the bigBlust sound and the blust
    /// state. The tint, offset and 0.7 second SelfDestroy delay are the same.
    /// </summary>
    IEnumerator HitEffectBig(Transform hitPoint)
    {
        GameObject blust = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
        blust.GetComponentInChildren<SpriteRenderer>().color = new Color32(0, 255, 70, 255);
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        blust.transform.SetParent(hitPoint, false);
        blust.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        float hitx = UnityEngine.Random.Range(-0.1f, 0.1f);
        float hity = UnityEngine.Random.Range(-0.1f, 0.1f);
        blust.transform.localPosition = new Vector3(hitx, hity, 0);
        blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        yield return StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
    }

    /// <summary>
    /// The first flash comes after 0.25 second, then one every 0.25 second, each at a newly chosen
    /// hit point, independent of the point EnemyHit picked.
    /// </summary>
    IEnumerator DeadEffect()
    {
        for (int i = 0; i < 5; i++)
        {
            yield return new WaitForSeconds(0.25f);
            StartCoroutine(HitEffect(hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)]));
        }
    }

    /// <summary>
    /// Inline form of HitEffectBig at a new random hit point each round. SelfDestroy is started
    /// without waiting, so the 0.4 second spacing holds: blasts come at 0.4, 0.8 and 1.2 seconds.
    /// </summary>
    IEnumerator DeadBlust()
    {
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(0.4f);
            Transform hitPoint = hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)];
            GameObject blust = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
            blust.GetComponentInChildren<SpriteRenderer>().color = new Color32(0, 255, 70, 255);
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blust.transform.SetParent(hitPoint, false);
            blust.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            float hitx = UnityEngine.Random.Range(-0.1f, 0.1f);
            float hity = UnityEngine.Random.Range(-0.1f, 0.1f);
            blust.transform.localPosition = new Vector3(hitx, hity, 0);
            blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
        }
    }

}
