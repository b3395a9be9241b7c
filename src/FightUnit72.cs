/*
 * Drives the on-screen battle animation for one single-body ship unit (its soldier count is 1)
 * through the IFightUnit coroutines. Move, Stand, Attack and EnemyHit each replay the exhaust
 * animators first, then place or animate the unit and spawn effect prefabs loaded from Resources.
 * They yield WaitForSeconds so that a caller yielding on them resumes only when the scripted
 * timing is done. EnemyHit picks an incoming-attack animation by the attacker's weapon id and,
 * when the hit is fatal, runs a death sequence. That sequence enables the damage animators,
 * staggers explosions across the hit points and finally deactivates the GameObject. Awake must run
 * before these coroutines so that breakPart starts disabled and commonAnim starts in "normal".
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

/// <summary>
/// Scene component implementing IFightUnit, so the battle code can drive this unit and can also
/// spawn it as an attacker prefab (cases 19 and 20 call SetTroop on such an instance through the
/// interface).
/// </summary>
public class FightUnit72 : MonoBehaviour,IFightUnit
{
    /// <summary>
    /// Local start position for the entry animation, 5 units along x from standPoint; Move snaps
    /// here and then travels to standPoint.
    /// </summary>
    private Vector3 beginPoint = new Vector3(5, 0, 0);
    /// <summary>
    /// Local resting position, the local origin, used as the Move destination and the position
    /// Stand snaps to.
    /// </summary>
    private Vector3 standPoint = new Vector3(0, 0, 0);

    /// <summary>
    /// Muzzle transforms; Attack fires one shell and one smoke puff from each, in array order.
    /// </summary>
    public Transform[] weaponPoints;

    /// <summary>
    /// Impact anchors; EnemyHit and the death effects pick one at random per effect, so the array
    /// must hold at least one element or indexing throws.
    /// </summary>
    public Transform[] hitPoints;

    /// <summary>
    /// Damage animators kept disabled by Awake and enabled only in the death branch of EnemyHit,
    /// where each plays "hurt".
    /// </summary>
    public Animator[] breakPart;

    /// <summary>
    /// Engine-flame animators; every public coroutine replays "lastFire" on them, and the death
    /// branch disables them.
    /// </summary>
    public Animator[] lastFire;

    /// <summary>
    /// Main body animator switched between the "normal", "hit" and "dead" states.
    /// </summary>
    public Animator commonAnim;

    /// <summary>
    /// Set only by SetTroop and read there for the faction colour.
    /// </summary>
    private Troop troop;

    /// <summary>
    /// Body sprite whose GameObject must carry a SwapColor component, which SetTroop recolours by
    /// faction.
    /// </summary>
    public SpriteRenderer body;

    /// <summary>
    /// Resets the animator flags before any battle coroutine runs. With breakPart disabled, the
    /// damage frames stay frozen until death. With lastFire and commonAnim enabled, the first Play
    /// calls take effect.
    /// </summary>
    private void Awake()
    {
        for (int i = 0; i < breakPart.Length; i++)
        {
            breakPart[i].enabled = false;
        }
        for(int i = 0;i < lastFire.Length;i++)
        {
            lastFire[i].enabled = true;
        }
        commonAnim.enabled = true;
        commonAnim.Play("normal");
    }

    /// <summary>
    /// Entry animation: snaps to beginPoint, then MoveToLocal travels to standPoint in 1 second
    /// with linear easing. The 1 second wait matches the travel time, so a caller yielding on Move
    /// continues once the unit has arrived.
    /// </summary>
    public IEnumerator Move()
    {
        for (int i=0;i < lastFire.Length;i++)
        {
            lastFire[i].Play("lastFire");//尾焰
        }
        // Position must be set before MoveToLocal starts, otherwise the move would begin from
        // wherever the unit last was.
        transform.localPosition = beginPoint;
        transform.MoveToLocal(standPoint, 1f, EasingEquations.Linear);
        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// Instant alternative to Move: places the unit at standPoint and yields once, so a caller
    /// yielding on it resumes on the next frame.
    /// </summary>
    public IEnumerator Stand()
    {
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");//尾焰
        }
        transform.localPosition = standPoint;
        yield return 0;
    }

    /// <summary>
    /// Own-attack animation; only weaponOrder 0 has an effect, and any other value just replays the
    /// exhaust and returns at once. With 3 weapon points the sequence takes 3 × 0.1 + 0.3 = 0.6
    /// seconds; with none it is only the 0.3 second tail.
    /// </summary>
    public IEnumerator Attack(int weaponOrder)
    {
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");//尾焰
        }
        if (weaponOrder == 0)
        {
            for (int i = 0; i < weaponPoints.Length; i++)//每个武器点各发射一次
            {
                // The cast assumes the Resources path exists and holds a GameObject prefab; a
                // missing asset makes Instantiate fail.
                GameObject fog = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/gunFog")); //发射烟雾特效
                // SetParent with worldPositionStays false keeps the prefab's local transform, so
                // the smoke appears at the muzzle's origin and moves with it.
                fog.transform.SetParent(weaponPoints[i], false);
                fog.transform.localScale = new Vector3(.75f, .75f, 1);
                fog.GetComponentInChildren<Animator>().Play("fog");
                StartCoroutine(FightController.SelfDestroy(fog, 0.5f));

                // The shell starts 0.5 to the left of the muzzle and flies to x = -10 in the
                // muzzle's local space, so the shot always travels toward negative local x.
                GameObject gunFire = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));//发射炮弹
                gunFire.transform.SetParent(weaponPoints[i],false);
                gunFire.transform.localScale = new Vector3(.5f, .5f, 1);
                gunFire.transform.localPosition = new Vector3(-0.5f, 0, 0);
                gunFire.transform.MoveToLocal(new Vector3(-10, 0, 0), 1f, EasingEquations.Linear);
                SoundController.Instance.PlaySound("Effect/Fight/cannon");
                // The 1 second delay matches the 1 second flight, so the shell is handed to
                // SelfDestroy as it reaches x = -10.
                StartCoroutine(FightController.SelfDestroy(gunFire,1f));
                // Staggers the muzzles by 0.1 seconds so the shots fire in sequence instead of all
                // at once.
                yield return new WaitForSeconds(.1f);
            }
            // Extra pause after the last shot before the caller's turn continues.
            yield return new WaitForSeconds(.3f);
        }

    }

    /// <summary>
    /// Plays the incoming attack from enemy, chosen by enemyWeapon.id, then the death sequence if
    /// dead is true. Ids without a case (for example 2–5 or 18) spawn nothing and leave commonAnim
    /// unchanged, so only the death branch can run for them. Every effect is parented to one hit
    /// point, so all parts of a single attack land at the same anchor.
    /// </summary>
    public IEnumerator EnemyHit(Troop enemy,UnitWeapon enemyWeapon,bool dead,bool shield, bool dodge)
    {
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");//尾焰
        }
        // Random.Range with int arguments excludes the upper bound, so the index spans 0 to Length
        // - 1; with 4 hit points it is 0, 1, 2 or 3.
        Transform hitPoint = hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)];//随机选择一个受击点

        // Only values above 16 are replaced, by 0; negative values pass through unchanged. The
        // result is used only by the SwapColor.Show calls in the close-soldier cases 11–17.
        int faction = enemy.Faction;//势力值越界矫正
        if (faction > 16)
        {
            faction = 0;
        }
        switch (enemyWeapon.id)//对应敌方武器兵种的对应导弹/攻击方式
        {
            // Beam-style hit: the effect plays at the hit point with no flight phase, so the
            // impact flash and sound start immediately. The effect object is handed to SelfDestroy
            // after 0.1 seconds with a further 1 second delay, outliving the 0.4 second shake.
            case 1://长矛步兵
                GameObject spear = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit"));
                spear.transform.SetParent(hitPoint, false);
                spear.transform.localScale = new Vector3(1, .5f, 1);
                spear.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/spear");
                // Started as a separate coroutine so the impact flash runs alongside this sequence
                // instead of blocking it.
                StartCoroutine(HitEffect(hitPoint));
                yield return new WaitForSeconds(.1f);
                StartCoroutine(FightController.SelfDestroy(spear, 1f));
                // In the beam and projectile cases commonAnim returns to "normal" even when dead
                // is true; the death branch below then switches it to "dead".
                commonAnim.Play("hit");
                yield return new WaitForSeconds(.3f);
                commonAnim.Play("normal");
                break;
            // Projectile hit: the shell is mirrored by the negative x scale and starts 10 units to
            // the left. It flies for 0.5 seconds to a random x between -0.7 and -0.5 at the same
            // random y, so the path is horizontal. Impact flash and shake follow, and the shell is
            // destroyed directly instead of through SelfDestroy because it has already arrived.
            case 6://MR-3 130
                GameObject cannon = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                cannon.transform.SetParent(hitPoint, false);
                cannon.transform.localScale = new Vector3(-.5f, .5f, 1);
                float cannonX = UnityEngine.Random.Range(-0.7f, -0.5f);
                float cannonY = UnityEngine.Random.Range(-0.1f, 0.1f);
                cannon.transform.localPosition = new Vector3(-10, cannonY,0);
                cannon.transform.MoveToLocal(new Vector3(cannonX, cannonY, 0), .5f, EasingEquations.Linear);
                // The wait equals the flight time, so the impact effect fires when the projectile
                // reaches its end point.
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(cannon);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(.3f);
                commonAnim.Play("normal");
                break;
            // Same flight as case 6 but with a missile prefab that plays its own "fly" animation,
            // and it ends closer to the hit point, at x between -0.2 and 0.
            case 7://高爆炸弹
                GameObject missle = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                missle.transform.SetParent(hitPoint, false);
                missle.transform.localScale = new Vector3(-.5f, .5f, 1);
                float missleX = UnityEngine.Random.Range(-0.2f, 0f);
                float missleY = UnityEngine.Random.Range(-0.1f, 0.1f);
                missle.transform.localPosition = new Vector3(-10, missleY, 0);
                missle.GetComponent<Animator>().Play("fly");
                missle.transform.MoveToLocal(new Vector3(missleX, missleY, 0), .5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(missle);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(.3f);
                commonAnim.Play("normal");
                break;
            // Same flight, timing and cleanup as case 6, differing only in the fortShell prefab.
            case 8://导弹驱逐舰
                GameObject fort = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                fort.transform.SetParent(hitPoint, false);
                fort.transform.localScale = new Vector3(-.5f, .5f, 1);
                float fortX = UnityEngine.Random.Range(-0.7f, -0.5f);
                float fortY = UnityEngine.Random.Range(-0.1f, 0.1f);
                fort.transform.localPosition = new Vector3(-10, fortY, 0);
                fort.transform.MoveToLocal(new Vector3(fortX, fortY, 0), .5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(fort);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(.3f);
                commonAnim.Play("normal");
                break;
            // Same flight, timing and cleanup as case 6, differing only in the railgunShell
            // prefab.
            case 9://电磁炮
                GameObject rail = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                rail.transform.SetParent(hitPoint, false);
                rail.transform.localScale = new Vector3(-.5f, .5f, 1);
                float railX = UnityEngine.Random.Range(-0.7f, -0.5f);
                float railY = UnityEngine.Random.Range(-0.1f, 0.1f);
                rail.transform.localPosition = new Vector3(-10, railY, 0);
                rail.transform.MoveToLocal(new Vector3(railX, railY, 0), .5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(rail);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(.3f);
                commonAnim.Play("normal");
                break;
            // Same timing as case 1 (immediate flash, 0.1 seconds, SelfDestroy after 1 second)
            // with the waveHit prefab and its own sound.
            case 10://战列舰波动炮
                GameObject wave = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit"));
                wave.transform.SetParent(hitPoint, false);
                wave.transform.localScale = new Vector3(1, .5f, 1);
                wave.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/wave");
                StartCoroutine(HitEffect(hitPoint));
                yield return new WaitForSeconds(.1f);
                StartCoroutine(FightController.SelfDestroy(wave, 1f));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(.3f);
                commonAnim.Play("normal");
                break;
            // Close-combat soldier: the prefab path is built from the attacker's unit Mold, so a
            // "unit" prefab must exist for every Mold that uses this weapon. The soldier is tinted
            // with the corrected faction, charges from x = -7 to a random x between -0.3 and -0.2
            // in 0.8 seconds, and strikes. It then flips and retreats. Time before the retreat
            // starts is 0.8 + 0.4 + 0.3 + 0.1 = 1.6 seconds. The 0.8 second retreat is not
            // awaited, so EnemyHit returns while the soldier is still leaving.
            case 11://轮斩近卫军
                string bladeSoldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject bladeSoldier = (GameObject)GameObject.Instantiate(Resources.Load(bladeSoldierPath));
                bladeSoldier.transform.SetParent(hitPoint, false);
                bladeSoldier.transform.localScale = new Vector3(-.5f, .5f, 1);
                // GetComponent here and GetChild(0) below assume the prefab carries SwapColor on
                // its root and an Animator on its first child.
                bladeSoldier.GetComponent<SwapColor>().Show(faction);
                float bladeX = UnityEngine.Random.Range(-0.3f, -0.2f);
                float bladeY = 0;
                // z of -0.01 is kept on both legs of the move so the soldier's depth relative to
                // the hit point does not change.
                bladeSoldier.transform.localPosition = new Vector3(-7, bladeY, -0.01f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(bladeX, bladeY, -0.01f), .8f, EasingEquations.Linear);
                yield return new WaitForSeconds(.8f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
                yield return new WaitForSeconds(.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(.3f);
                // When the hit is fatal the return to "normal" is skipped, so "hit" leads straight
                // into the "dead" state set after the switch.
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(.1f);
                // Flipping the x scale to positive turns the soldier around for the retreat to x =
                // -7.
                bladeSoldier.transform.localScale = new Vector3(.5f, .5f, 1);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(-7f, bladeY, -0.01f), .8f, EasingEquations.Linear);
                // The delay equals the 0.8 second retreat, so the soldier is handed off as it
                // reaches the start point.
                StartCoroutine(FightController.SelfDestroy(bladeSoldier, 0.8f));
                break;
            // Same sequence as case 11, but the strike lands after 0.3 seconds and the shake lasts
            // 0.4, so the total before the retreat is still 1.6 seconds. It also uses the lighter
            // blade sound.
            case 12://斩马近卫军
                string axeSoldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject axeSoldier = (GameObject)GameObject.Instantiate(Resources.Load(axeSoldierPath));
                axeSoldier.transform.SetParent(hitPoint, false);
                axeSoldier.transform.localScale = new Vector3(-.5f, .5f, 1);
                axeSoldier.GetComponent<SwapColor>().Show(faction);
                float axeX = UnityEngine.Random.Range(-0.3f, -0.2f);
                float axeY = 0;
                axeSoldier.transform.localPosition = new Vector3(-7, axeY, -0.01f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(axeX, axeY, -0.01f), .8f, EasingEquations.Linear);
                yield return new WaitForSeconds(.8f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(.3f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(.4f);
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(.1f);
                axeSoldier.transform.localScale = new Vector3(.5f, .5f, 1);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(-7f, axeY, -0.01f), .8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(axeSoldier, 0.8f));
                break;
            // Same timing as case 11 (0.4 then 0.3), with the stop point drawn from -0.4 to -0.2.
            case 13://持盾近卫军
                string spearSoldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject spearSoldier = (GameObject)GameObject.Instantiate(Resources.Load(spearSoldierPath));
                spearSoldier.transform.SetParent(hitPoint, false);
                spearSoldier.transform.localScale = new Vector3(-.5f, .5f, 1);
                spearSoldier.GetComponent<SwapColor>().Show(faction);
                float spearX = UnityEngine.Random.Range(-0.4f, -0.2f);
                float spearY = 0;
                spearSoldier.transform.localPosition = new Vector3(-7, spearY, -0.01f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(spearX, spearY, -0.01f), .8f, EasingEquations.Linear);
                yield return new WaitForSeconds(.8f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(.3f);
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(.1f);
                spearSoldier.transform.localScale = new Vector3(.5f, .5f, 1);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(-7f, spearY, -0.01f), .8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(spearSoldier, 0.8f));
                break;
            // Same timing as case 11, stopping between -0.35 and -0.2.
            case 14://交锋近卫军
                string daggerSoldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject daggerSoldier = (GameObject)GameObject.Instantiate(Resources.Load(daggerSoldierPath));
                daggerSoldier.transform.SetParent(hitPoint, false);
                daggerSoldier.transform.localScale = new Vector3(-.5f, .5f, 1);
                daggerSoldier.GetComponent<SwapColor>().Show(faction);
                float daggerX = UnityEngine.Random.Range(-0.35f, -0.2f);
                float daggerY = 0;
                daggerSoldier.transform.localPosition = new Vector3(-7, daggerY, -0.01f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(daggerX, daggerY, -0.01f), .8f, EasingEquations.Linear);
                yield return new WaitForSeconds(.8f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(.3f);
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(.1f);
                daggerSoldier.transform.localScale = new Vector3(.5f, .5f, 1);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(-7f, daggerY, -0.01f), .8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(daggerSoldier, 0.8f));
                break;
            // Same timing as case 12 (0.3 then 0.4) but stopping farther out, between -0.75 and
            // -0.6, so the soldier strikes from a distance.
            case 15://支撑近卫军
                string halberdSoldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject halberdSoldier = (GameObject)GameObject.Instantiate(Resources.Load(halberdSoldierPath));
                halberdSoldier.transform.SetParent(hitPoint, false);
                halberdSoldier.transform.localScale = new Vector3(-.5f, .5f, 1);
                halberdSoldier.GetComponent<SwapColor>().Show(faction);
                float halberdX = UnityEngine.Random.Range(-0.75f, -0.6f);
                float halberdY = 0;
                halberdSoldier.transform.localPosition = new Vector3(-7, halberdY, -0.01f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(halberdX, halberdY, -0.01f), .8f, EasingEquations.Linear);
                yield return new WaitForSeconds(.8f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(.3f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(.4f);
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(.1f);
                halberdSoldier.transform.localScale = new Vector3(.5f, .5f, 1);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(-7f, halberdY, -0.01f), .8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(halberdSoldier, 0.8f));
                break;
            // Same timing as case 12, stopping between -0.45 and -0.25.
            case 16://单刃近卫军
                string swordSoldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject swordSoldier = (GameObject)GameObject.Instantiate(Resources.Load(swordSoldierPath));
                swordSoldier.transform.SetParent(hitPoint, false);
                swordSoldier.transform.localScale = new Vector3(-.5f, .5f, 1);
                swordSoldier.GetComponent<SwapColor>().Show(faction);
                float swordX = UnityEngine.Random.Range(-0.45f, -0.25f);
                float swordY = 0;
                swordSoldier.transform.localPosition = new Vector3(-7, swordY, -0.01f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(swordX, swordY, -0.01f), .8f, EasingEquations.Linear);
                yield return new WaitForSeconds(.8f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(.3f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(.4f);
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(.1f);
                swordSoldier.transform.localScale = new Vector3(.5f, .5f, 1);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(-7f, swordY, -0.01f), .8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(swordSoldier, 0.8f));
                break;
            // Larger variant: scale 0.75 instead of 0.5, and it runs 0.1 below the hit point. It
            // also waits 0.4 seconds for both the strike and the shake, so it takes 1.7 seconds
            // before the retreat starts.
            case 17://钛钢重甲步兵
                string titanSoldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject titanSoldier = (GameObject)GameObject.Instantiate(Resources.Load(titanSoldierPath));
                titanSoldier.transform.SetParent(hitPoint, false);
                titanSoldier.transform.localScale = new Vector3(-.75f, .75f, 1);
                titanSoldier.GetComponent<SwapColor>().Show(faction);
                float titanX = UnityEngine.Random.Range(-0.6f, -0.5f);
                float titanY = -0.1f;
                titanSoldier.transform.localPosition = new Vector3(-7, titanY, -0.01f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(titanX, titanY, -0.01f), .8f, EasingEquations.Linear);
                yield return new WaitForSeconds(.8f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(.4f);
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(.1f);
                // The retreat flip must keep the 0.75 magnitude, otherwise the soldier would
                // shrink as it turns.
                titanSoldier.transform.localScale = new Vector3(.75f, .75f, 1);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(-7f, titanY, -0.01f), .8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(titanSoldier, 0.8f));
                break;
            // Ramming ship: a full fightUnit prefab for the attacker's Mold is spawned mirrored (x
            // scale -1) and coloured through its own IFightUnit.SetTroop. Its Awake runs on
            // Instantiate, like this unit's. It flies in from x = -10, triggers a ram effect and a
            // large explosion, then backs off to x = -6 in 0.6 seconds, where it is handed to
            // SelfDestroy.
            case 19://冲撞
                string ramShipPath = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject ramShip = (GameObject)GameObject.Instantiate(Resources.Load(ramShipPath));
                ramShip.transform.SetParent(hitPoint, false);
                ramShip.transform.localScale = new Vector3(-1, 1, 1);
                // The spawned unit's IFightUnit.SetTroop recolours it with the attacker's faction.
                ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
                float ramX = UnityEngine.Random.Range(-1f, -0.8f);
                float ramY = 0.16f;
                ramShip.transform.localPosition = new Vector3(-10, ramY, -0.01f);
                ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                // The prefab must have a first child containing a "lastFire" object; Find returns
                // null otherwise and the call chain fails.
                Animator[] ramLastFire = ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();//播放所有尾焰
                foreach (Animator flame in ramLastFire)
                {
                    // All flames switch to the larger "lastFireBig" state for the charge.
                    flame.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                ramShip.transform.MoveToLocal(new Vector3(ramX, ramY, -0.01f), .8f, EasingEquations.Linear);
                yield return new WaitForSeconds(.8f);
                GameObject ramEffect = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect"));
                // The effect is parented under the attacker's first weapon mount, found at child
                // 0/"weapon1"/child 0, so it appears at the ship's nose and moves away with it on
                // retreat.
                ramEffect.transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(.1f);
                // Uses the larger explosion instead of HitEffect, matching the heavier impact of a
                // ship collision.
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(.3f);
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                ramShip.transform.MoveToLocal(new Vector3(-6f, ramY, -0.01f), .6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));
                break;
            // Same as case 19 but with the drill effect, a stop point between -1.2 and -1, and a
            // 0.2 second lead before the impact explosion.
            case 20://钻地突击
                string drillShipPath = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject drillShip = (GameObject)GameObject.Instantiate(Resources.Load(drillShipPath));
                drillShip.transform.SetParent(hitPoint, false);
                drillShip.transform.localScale = new Vector3(-1, 1, 1);
                drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
                float drillX = UnityEngine.Random.Range(-1.2f, -1f);
                float drillY = 0.16f;
                drillShip.transform.localPosition = new Vector3(-10, drillY, -0.01f);
                drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                Animator[] drillLastFire = drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();//播放所有尾焰
                foreach (Animator flame in drillLastFire)
                {
                    flame.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(drillX, drillY, -0.01f), .8f, EasingEquations.Linear);
                yield return new WaitForSeconds(.8f);
                GameObject drillEffect = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect"));
                drillEffect.transform.SetParent(drillShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(.2f);
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(.3f);
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(-6f, drillY, -0.01f), .6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));
                break;
        }
        // Runs after whichever case played, including unknown ids, so a fatal hit always ends in
        // the death sequence. The explosions, DeadEffect, DeadBlust and ActiveFalse are started as
        // coroutines, so EnemyHit returns without waiting for the 1.5 second deactivation.
        if (dead)
        {
            GameObject boomBig = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustL"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            boomBig.transform.SetParent(hitPoint, false);
            boomBig.transform.localScale = new Vector3(.75f, .75f, 1);
            boomBig.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            commonAnim.Play("dead");
            // Damage animators are enabled only now; being disabled since Awake kept them from
            // animating before death.
            for (int i = 0; i < breakPart.Length; i++)
            {
                breakPart[i].enabled = true; //开启损伤动画
                breakPart[i].Play("hurt");
            }
            // Both run in parallel: DeadEffect adds 5 small flashes at 0.25 second spacing (the
            // last at 1.25 seconds), and DeadBlust adds 3 larger ones at 0.4 second spacing (the
            // last at 1.2 seconds). Both finish before ActiveFalse fires.
            StartCoroutine(DeadEffect()); //中小型爆炸
            StartCoroutine(DeadBlust());
            // Disabling rather than stopping freezes the flames, so later Play calls from other
            // coroutines have no visible effect.
            for (int i = 0; i < lastFire.Length; i++)
            {
                lastFire[i].enabled = false;//关闭尾焰
            }
            StartCoroutine(ActiveFalse());
        }
    }

    /// <summary>
    /// Waits 1.5 seconds and then hides the whole unit, ending the death sequence started by
    /// EnemyHit.
    /// </summary>
    IEnumerator ActiveFalse()//由于炸完一波之后debris会兜一大圈回来，所以延长了gameObject的关闭时间
    {
        yield return new WaitForSeconds(1.5f);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Stores the troop and tints the body with the troop's Faction, unaltered by the correction
    /// used in EnemyHit; t must not be null.
    /// </summary>
    public void SetTroop(Troop t)
    {
        this.troop = t;
        body.GetComponent<SwapColor>().Show(troop.Faction);
    }

    /// <summary>
    /// Reports that this unit counts as a single soldier.
    /// </summary>
    public int SoldierNum()
    {
        return 1;
    }

    /// <summary>
    /// Small impact flash at a random offset of up to 0.1 in x and y around the hit point, so
    /// repeated hits on the same anchor don't overlap exactly. Yielding on the SelfDestroy
    /// coroutine keeps this coroutine alive until that one completes.
    /// </summary>
    IEnumerator HitEffect(Transform hitPoint)
    {
        GameObject hit = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect"));
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        hit.transform.SetParent(hitPoint, false);
        hit.transform.localScale = new Vector3(.75f, .75f, 1);
        float randomX = UnityEngine.Random.Range(-0.1f, 0.1f);
        float randomY = UnityEngine.Random.Range(-0.1f, 0.1f);
        hit.transform.localPosition = new Vector3(randomX, randomY, 0);
        hit.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        yield return StartCoroutine(FightController.SelfDestroy(hit,0.7f));
    }

    /// <summary>
    /// Same placement and lifetime as HitEffect but with the larger blustS prefab, its "blust"
    /// state and the big explosion sound; used for ship collisions.
    /// </summary>
    IEnumerator HitEffectBig(Transform hitPoint)
    {
        GameObject hit = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        hit.transform.SetParent(hitPoint, false);
        hit.transform.localScale = new Vector3(.75f, .75f, 1);
        float randomX = UnityEngine.Random.Range(-0.1f, 0.1f);
        float randomY = UnityEngine.Random.Range(-0.1f, 0.1f);
        hit.transform.localPosition = new Vector3(randomX, randomY, 0);
        hit.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        yield return StartCoroutine(FightController.SelfDestroy(hit, 0.7f));
    }

    /// <summary>
    /// Five small flashes, each at an independently chosen random hit point, 0.25 seconds apart,
    /// starting 0.25 seconds after the call.
    /// </summary>
    IEnumerator DeadEffect()//产生中小型爆炸
    {
        for (int i = 0; i < 5; i++)
        {
            yield return new WaitForSeconds(.25f);
            StartCoroutine(HitEffect(hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)]));
        }
    }

    /// <summary>
    /// Three large explosions at random hit points, 0.4 seconds apart. This repeats HitEffectBig's
    /// steps inline but without waiting on SelfDestroy, so the loop's spacing isn't stretched by
    /// the 0.7 second lifetime.
    /// </summary>
    IEnumerator DeadBlust()//产生大型爆炸
    {
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(.4f);
            Transform hitPoint = hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)];
            GameObject boomBig = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            boomBig.transform.SetParent(hitPoint, false);
            boomBig.transform.localScale = new Vector3(.75f, .75f, 1);
            float randomX = UnityEngine.Random.Range(-0.1f, 0.1f);
            float randomY = UnityEngine.Random.Range(-0.1f, 0.1f);
            boomBig.transform.localPosition = new Vector3(randomX, randomY, 0);
            boomBig.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            StartCoroutine(FightController.SelfDestroy(boomBig, 0.7f));
        }
    }
}
