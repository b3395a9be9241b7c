/*
 * Plays the battle visuals of one fight unit: it switches its animator between diving and normal
 * poses, spawns effect prefabs from Resources, plays sounds and paces all of it with coroutines.
 * SetTroop must run before Move, Stand or Attack, because those three read the troop's effect list
 * to pick a pose. EnemyHit chooses an incoming-attack sequence by the enemy weapon id. Each
 * sequence is timed with WaitForSeconds, and the helper coroutines HitEffect and HitEffectBig add
 * impact bursts. When the hit is fatal, EnemyHit starts the death animations and explosion
 * coroutines and then deactivates the GameObject after 1.5 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Implements IFightUnit. Every coroutine here takes its timing only from WaitForSeconds, so a
/// caller that yields on one of them waits for the sum of its waits.
/// </summary>
public class FightUnit40 : MonoBehaviour, IFightUnit
{
    /// <summary>
    /// One beamLaunch effect is spawned under each point in turn when Attack runs, so the length of
    /// this array sets how many launches happen.
    /// </summary>
    public Transform[] weaponPoints;
    /// <summary>
    /// EnemyHit and both death coroutines pick an index with Random.Range(0, hitPoints.Length). The
    /// array must hold at least one entry, since Random.Range(0, 0) returns 0 and indexing an empty
    /// array throws.
    /// </summary>
    public Transform[] hitPoints;   //受击点
    /// <summary>
    /// These animators stay disabled from Awake until a fatal hit, which enables them and plays
    /// "hurt".
    /// </summary>
    public Animator[] breakPart;
    /// <summary>
    /// They are shown in the normal pose and hidden while diving. EnemyHit restarts them with
    /// "lastFire", and a fatal hit disables these animators.
    /// </summary>
    public Animator[] lastFire;
    /// <summary>
    /// Main animator for the unit's own states. The code plays "diving", "normal", "hit" and "dead"
    /// on it.
    /// </summary>
    public Animator commonAnim;

    //unit
    Troop troop;
    public SpriteRenderer body;

    /// <summary>
    /// Active only in the diving pose. Move, Stand and Attack set it from the DIVING check, and
    /// EnemyHit always turns it off.
    /// </summary>
    public GameObject dive;

    /// <summary>
    /// Awake runs before any coroutine, so the damage animators cannot play until EnemyHit enables
    /// them on death.
    /// </summary>
    private void Awake()
    {
        for (int i = 0; i < breakPart.Length; i++)
        {
            breakPart[i].enabled = false;
        }
        // Forces the common animator on in case the prefab has it disabled, because every pose
        // change goes through it.
        commonAnim.enabled = true;
    }

    /// <summary>
    /// Spawn position used by Move. The unit is placed 5 units to the right of standPoint and
    /// travels from there.
    /// </summary>
    private Vector3 beginPoint = new Vector3(5f, 0f, 0f); //进入位置
    private Vector3 standPoint = new Vector3(0f, 0f, 0);//站立时的位置

    /// <summary>
    /// 移动
    /// </summary>
    /// <returns></returns>
    public IEnumerator Move()
    {
        // The same diving/normal branch appears in Move, Stand and Attack. troop must already be
        // set through SetTroop, or this call dereferences null.
        if (troop.EffectListContain(TroopEffect.DIVING))
        {
            dive.SetActive(true);

            // While diving, the lastFire objects below are switched off entirely, not just paused.
            commonAnim.Play("diving");

            for (int i = 0; i < lastFire.Length; i++)
            {
                lastFire[i].gameObject.SetActive(false);
            }
        }
        else
        {
            dive.SetActive(false);
            commonAnim.Play("normal");
            for (int i = 0; i < lastFire.Length; i++)
            {
                lastFire[i].gameObject.SetActive(true);
            }
        }

        // Move always restarts from beginPoint, so calling it again snaps the unit back to x = 5
        // before the move.
        transform.localPosition = beginPoint;

        // Starts the move toward standPoint with 1.0 as the duration argument; the wait below has
        // the same 1.0 s length.
        transform.MoveToLocal(standPoint, 1.0f, EasingEquations.Linear);

        // Holding the coroutine for 1.0 s lets a caller that yields on Move continue only after
        // the entry has had its full time.
        yield return new WaitForSeconds(1.0f);
    }

    /// <summary>
    /// 候场状态
    /// </summary>
    /// <returns></returns>
    public IEnumerator Stand()
    {
        // Stand repeats Move's pose selection but skips the entry travel, so it can be used to
        // place an already-present unit.
        if (troop.EffectListContain(TroopEffect.DIVING))
        {
            dive.SetActive(true);

            commonAnim.Play("diving");


            for (int i = 0; i < lastFire.Length; i++)
            {
                lastFire[i].gameObject.SetActive(false);
            }
        }
        else
        {
            dive.SetActive(false);
            commonAnim.Play("normal");
            for (int i = 0; i < lastFire.Length; i++)
            {
                lastFire[i].gameObject.SetActive(true);
            }
        }

        // Snaps directly to standPoint with no tween.
        transform.localPosition = standPoint;

        // Yields once so the method can be run as a coroutine; the caller resumes on the next
        // frame.
        yield return 0;
    }

    //普通攻击
    public IEnumerator Attack(int weaponOrder)
    {
        // Attack refreshes the pose as well, so a DIVING effect gained since Stand is shown before
        // firing.
        if (troop.EffectListContain(TroopEffect.DIVING))
        {
            dive.SetActive(true);

            commonAnim.Play("diving");


            for (int i = 0; i < lastFire.Length; i++)
            {
                lastFire[i].gameObject.SetActive(false);
            }
        }
        else
        {
            dive.SetActive(false);
            commonAnim.Play("normal");
            for (int i = 0; i < lastFire.Length; i++)
            {
                lastFire[i].gameObject.SetActive(true);
            }
        }

        //普通攻击
        for (int i = 0; i < weaponPoints.Length; i++)
        {
            //发射特效
            GameObject spear = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamLaunch"));
            // Passing false keeps the prefab's local values, so the effect sits at the weapon
            // point's origin instead of keeping its world position.
            spear.transform.SetParent(weaponPoints[i], false);
            // Half size in x and y. Depth scale stays at 1.
            spear.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
            spear.GetComponent<Animator>().Play("launch");
            //播放音效
            yield return new WaitForSeconds(0.01f);//延迟一下再播放音效
            SoundController.Instance.PlaySound("Effect/Fight/spear");
            // The 0.01 s wait above spaces the launches. With 3 weapon points, each launch and its
            // sound comes 0.01 s after the previous one, so the loop takes 0.03 s.
            StartCoroutine(FightController.SelfDestroy(spear, 1f));
        }

        // Adds a fixed 1.0 s after the last launch; with 3 weapon points Attack takes about 1.03 s
        // in total.
        yield return new WaitForSeconds(1.0f);
    }

    //受击
    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)
    {
        // Whatever the current pose, a hit always returns the unit to the normal pose and restarts
        // the lastFire animators.
        dive.SetActive(false);
        commonAnim.Play("normal");
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].gameObject.SetActive(true);
            lastFire[i].Play("lastFire");
        }

        //随机攻击点
        Transform hitPoint = hitPoints[Random.Range(0, hitPoints.Length)];

        // Copied so the enemy troop's own Faction is not changed by the clamp below.
        int faction = enemy.Faction;
        // Factions above 16 use colour 0 when the enemy soldiers are recoloured: 20 becomes 0,
        // while 16 stays 16. The clamped value is used only by the SwapColor calls in the melee
        // cases.
        if (faction > 16)
        {
            faction = 0;
        }

        // An id with no case here, 18 for instance, plays no attack sequence; execution goes
        // straight to the death check below.
        switch (enemyWeapon.id)
        {
            // Beam-type hit: the impact effect appears immediately at the hit point, with no
            // projectile travel.
            case 1:     //贯穿   激光

                GameObject beamHit = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit"));
                beamHit.transform.SetParent(hitPoint, false);
                beamHit.transform.localScale = new Vector3(1f, 0.5f, 1f);
                beamHit.GetComponent<Animator>().Play("hit");
                //播放音效
                SoundController.Instance.PlaySound("Effect/Fight/spear");
                StartCoroutine(HitEffect(hitPoint));//子弹冲击效果

                // The beam effect lives 0.1 s before being handed to SelfDestroy with a further 1
                // s delay, so the unit starts its hit pose while the beam is still showing.
                yield return new WaitForSeconds(0.1f);

                StartCoroutine(FightController.SelfDestroy(beamHit, 1f));

                commonAnim.Play("hit");

                // In the ranged cases "normal" is restored even when dead is true; the death block
                // below then replaces it with "dead".
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");

                break;

            // Cases 6, 7, 8 and 9 share one pattern: a projectile starts 10 units to the left of
            // the hit point and travels to a random spot near it in 0.5 s. The impact and hit pose
            // come only after that flight.
            case 6:     //炮弹

                GameObject cannonShell = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                cannonShell.transform.SetParent(hitPoint, false);
                // A negative x scale mirrors the sprite horizontally, so the shell faces right,
                // toward the unit.
                cannonShell.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);

                // x is drawn from [-0.7, -0.5] and y from [-0.1, 0.1]; the y value is used for
                // both the start and the end, so the shell flies level.
                float cannonX = Random.Range(-0.7f, -0.5f);
                float cannonY = Random.Range(-0.1f, 0.1f);

                cannonShell.transform.localPosition = new Vector3(-10f, cannonY, 0f);
                cannonShell.transform.MoveToLocal(new Vector3(cannonX, cannonY, 0f), 0.5f, EasingEquations.Linear);

                // The wait equals the flight's duration argument, so the impact fires when the
                // shell arrives.
                yield return new WaitForSeconds(0.5f);

                StartCoroutine(HitEffect(hitPoint));//子弹冲击效果

                // Destroyed on impact with no delay, unlike the beam effects, which get a 1 s
                // SelfDestroy delay.
                Destroy(cannonShell);

                commonAnim.Play("hit");

                yield return new WaitForSeconds(0.3f);

                commonAnim.Play("normal");

                break;

            // Unlike the shell cases, this prefab has its own Animator, which plays "fly" during
            // flight.
            case 7:     //导弹     

                GameObject missleFly = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                missleFly.transform.SetParent(hitPoint, false);
                missleFly.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);

                // The target x lies in [-0.2, 0], closer to the hit point than the shells' [-0.7,
                // -0.5] range.
                float missleTargetX = Random.Range(-0.2f, 0f);
                float missleTargetY = Random.Range(-0.1f, 0.1f);

                missleFly.transform.localPosition = new Vector3(-10f, missleTargetY, 0f);
                missleFly.GetComponent<Animator>().Play("fly");

                missleFly.transform.MoveToLocal(new Vector3(missleTargetX, missleTargetY, 0f), 0.5f, EasingEquations.Linear);

                yield return new WaitForSeconds(0.5f);

                StartCoroutine(HitEffect(hitPoint));//子弹冲击效果

                Destroy(missleFly);

                commonAnim.Play("hit");

                yield return new WaitForSeconds(0.3f);

                commonAnim.Play("normal");

                break;

            // Same flow and ranges as case 6, using the fortShell prefab.
            case 8:     //大子弹   
                GameObject fortBullet = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                fortBullet.transform.SetParent(hitPoint, false);
                fortBullet.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);

                float lightTargetX = Random.Range(-0.7f, -0.5f);
                float lightTargetY = Random.Range(-0.1f, 0.1f);

                fortBullet.transform.localPosition = new Vector3(-10f, lightTargetY, 0f);
                fortBullet.transform.MoveToLocal(new Vector3(lightTargetX, lightTargetY, 0f), 0.5f, EasingEquations.Linear);

                yield return new WaitForSeconds(0.5f);

                StartCoroutine(HitEffect(hitPoint));//子弹冲击效果

                Destroy(fortBullet);

                commonAnim.Play("hit");

                yield return new WaitForSeconds(0.3f);

                commonAnim.Play("normal");


                break;

            // Same flow and ranges as case 6, using the railgunShell prefab.
            case 9:     //穿甲弹  

                GameObject railgunFly = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                railgunFly.transform.SetParent(hitPoint, false);
                railgunFly.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);


                float railgunX = Random.Range(-0.7f, -0.5f);
                float railgunY = Random.Range(-0.1f, 0.1f);

                railgunFly.transform.localPosition = new Vector3(-10f, railgunY, 0f);
                railgunFly.transform.MoveToLocal(new Vector3(railgunX, railgunY, 0f), 0.5f, EasingEquations.Linear);

                yield return new WaitForSeconds(0.5f);

                StartCoroutine(HitEffect(hitPoint));//子弹冲击效果

                Destroy(railgunFly);

                commonAnim.Play("hit");

                yield return new WaitForSeconds(0.3f);

                commonAnim.Play("normal");


                break;

            // Follows case 1's timing with the waveHit prefab and its own sound.
            case 10:    //电磁脉冲

                //播放特效
                GameObject waveEffect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit"));
                waveEffect.transform.SetParent(hitPoint, false);
                waveEffect.transform.localScale = new Vector3(1f, 0.5f, 1f);
                waveEffect.GetComponent<Animator>().Play("hit");
                //播放音效
                SoundController.Instance.PlaySound("Effect/Fight/wave");
                StartCoroutine(HitEffect(hitPoint));//子弹冲击效果
                yield return new WaitForSeconds(0.1f);

                StartCoroutine(FightController.SelfDestroy(waveEffect, 1f));
                commonAnim.Play("hit");

                yield return new WaitForSeconds(0.3f);

                commonAnim.Play("normal");

                break;


            //近战兵
            case 11:    //刀

                // Cases 11 to 17 all spawn a soldier prefab chosen by the enemy's unit Mold,
                // appended to the CloseSoldiers path. Each soldier runs in from x = -7, plays
                // "attack", waits for the hit, then turns around and runs back to x = -7.
                GameObject blade = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold));
                blade.transform.SetParent(hitPoint, false);
                blade.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                // Tints the soldier with the clamped faction computed above.
                blade.GetComponent<SwapColor>().Show(faction);
                // The stopping x is random per weapon. Here it is in [-0.3, -0.2]; the other melee
                // cases use wider or further ranges, and case 15's [-0.75, -0.6] stops furthest
                // from the hit point.
                float bladeX = Random.Range(-0.3f, -0.2f);
                float bladeY = 0f;
                // A z of -0.01 keeps the soldier just in front of other children of the hit point
                // at z = 0.
                blade.transform.localPosition = new Vector3(-7f, bladeY, -0.01f);
                blade.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                //播放音效
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                blade.transform.MoveToLocal(new Vector3(bladeX, bladeY, -0.01f), 0.8f, EasingEquations.Linear);
                // Matches the 0.8 s run-in, so "attack" starts on arrival.
                yield return new WaitForSeconds(0.8f);
                blade.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                //播放音效
                SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
                //插入受击动作
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));//子弹冲击效果
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                // On a fatal hit the unit stays in "hit" until the death block plays "dead",
                // instead of flickering back to normal.
                if (!dead)
                    commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);
                // Flipping x back to positive turns the soldier around for the retreat.
                blade.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                blade.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                //播放音效
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                blade.transform.MoveToLocal(new Vector3(-7f, bladeY, -0.01f), 0.8f, EasingEquations.Linear);
                // The retreat is not awaited. Its 0.8 s duration matches the SelfDestroy delay,
                // and EnemyHit moves on to the death check at once. For case 11 the awaited part
                // is 0.8 + 0.4 + 0.3 + 0.1 = 1.6 s.
                StartCoroutine(FightController.SelfDestroy(blade, 0.8f));
                break;

            // Case 12 swaps the 0.4 s and 0.3 s waits around the impact relative to case 11 and
            // uses a different attack sound.
            case 12:    //刀光

                GameObject blade2 = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold));
                blade2.transform.SetParent(hitPoint, false);
                blade2.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                blade2.GetComponent<SwapColor>().Show(faction);
                float blade2X = Random.Range(-0.3f, -0.2f);
                float blade2Y = 0f;
                blade2.transform.localPosition = new Vector3(-7f, blade2Y, -0.01f);
                blade2.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                //播放音效
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                blade2.transform.MoveToLocal(new Vector3(blade2X, blade2Y, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                blade2.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                //播放音效
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                // The impact comes 0.3 s into the attack, and the hit pose is then held for 0.4 s.
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));//子弹冲击效果
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead)
                    commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);
                blade2.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                blade2.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                //播放音效
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                blade2.transform.MoveToLocal(new Vector3(-7f, blade2Y, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(blade2, 0.8f));
                break;

            // Same timing as case 11 with a stopping x in [-0.4, -0.2].
            case 13:    //斧头
                GameObject axe = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold));
                axe.transform.SetParent(hitPoint, false);
                axe.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                axe.GetComponent<SwapColor>().Show(faction);
                // Each melee case only changes this range, the sound and, for some cases, the
                // order of the 0.3 s and 0.4 s waits.
                float axeX = Random.Range(-0.4f, -0.2f);
                float axeY = 0f;
                axe.transform.localPosition = new Vector3(-7f, axeY, -0.01f);
                axe.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                //播放音效
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axe.transform.MoveToLocal(new Vector3(axeX, axeY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                axe.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                //播放音效
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));//子弹冲击效果
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                    commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);
                axe.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                axe.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                //播放音效
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axe.transform.MoveToLocal(new Vector3(-7f, axeY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(axe, 0.8f));
                break;

            // Same timing as case 11 with a stopping x in [-0.35, -0.2].
            case 14:    //头盔
                GameObject helmet = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold));
                helmet.transform.SetParent(hitPoint, false);
                helmet.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                helmet.GetComponent<SwapColor>().Show(faction);
                float helmetX = Random.Range(-0.35f, -0.2f);
                float helmetY = 0f;
                helmet.transform.localPosition = new Vector3(-7f, helmetY, -0.01f);
                helmet.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                //播放音效
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                helmet.transform.MoveToLocal(new Vector3(helmetX, helmetY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                helmet.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                //播放音效
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));//子弹冲击效果
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                    commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);
                helmet.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                helmet.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                //播放音效
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                helmet.transform.MoveToLocal(new Vector3(-7f, helmetY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(helmet, 0.8f));
                break;

            // Uses case 12's timing, 0.3 s then 0.4 s, with the furthest stopping range.
            case 15:    //剑
                GameObject sword = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold));
                sword.transform.SetParent(hitPoint, false);
                sword.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                sword.GetComponent<SwapColor>().Show(faction);
                // x in [-0.75, -0.6] keeps this soldier further from the hit point than the other
                // melee cases.
                float swordX = Random.Range(-0.75f, -0.6f);
                float swordY = 0f;
                sword.transform.localPosition = new Vector3(-7f, swordY, -0.01f);
                sword.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                //播放音效
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                sword.transform.MoveToLocal(new Vector3(swordX, swordY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                sword.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                //播放音效
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));//子弹冲击效果
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead)
                    commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);
                sword.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                sword.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                //播放音效
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                sword.transform.MoveToLocal(new Vector3(-7f, swordY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(sword, 0.8f));
                break;

            // The local name spear is scoped to this case block, so it does not clash with the
            // loop variable in Attack.
            case 16:    //蛇矛
                GameObject spear = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold));
                spear.transform.SetParent(hitPoint, false);
                spear.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                spear.GetComponent<SwapColor>().Show(faction);
                float spearX = Random.Range(-0.45f, -0.25f);
                float spearY = 0f;
                spear.transform.localPosition = new Vector3(-7f, spearY, -0.01f);
                spear.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                //播放音效
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spear.transform.MoveToLocal(new Vector3(spearX, spearY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                spear.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                //播放音效
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));//子弹冲击效果
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead)
                    commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);
                spear.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                spear.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                //播放音效
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spear.transform.MoveToLocal(new Vector3(-7f, spearY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(spear, 0.8f));
                break;

            // A larger soldier: the scale is 0.75 instead of 0.5, and it sits slightly lower at y
            // = -0.1.
            case 17:    //盾牌
                GameObject shieldSoldier = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold));
                shieldSoldier.transform.SetParent(hitPoint, false);
                // The negative x scale keeps the same facing rule as the other soldiers while
                // enlarging the sprite.
                shieldSoldier.transform.localScale = new Vector3(-0.75f, 0.75f, 1f);
                shieldSoldier.GetComponent<SwapColor>().Show(faction);
                float shieldX = Random.Range(-0.6f, -0.5f);
                // The fixed y is used for the run-in, the stop and the retreat, so the soldier
                // stays on one line.
                float shieldY = -0.1f;
                shieldSoldier.transform.localPosition = new Vector3(-7f, shieldY, -0.01f);
                shieldSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                //播放音效
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                shieldSoldier.transform.MoveToLocal(new Vector3(shieldX, shieldY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                shieldSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                //播放音效
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                //插入受击动作
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));//子弹冲击效果
                commonAnim.Play("hit");
                // It waits 0.4 s both before and after the impact, so the awaited part is 0.8 +
                // 0.4 + 0.4 + 0.1 = 1.7 s.
                yield return new WaitForSeconds(0.4f);
                if (!dead)
                    commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);
                shieldSoldier.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
                shieldSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                //播放音效
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                shieldSoldier.transform.MoveToLocal(new Vector3(-7f, shieldY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(shieldSoldier, 0.8f));
                break;

            //重型攻坚
            case 19:    //冲撞

                // Cases 19 and 20 spawn a full fight unit prefab chosen by the enemy Mold, not a
                // soldier effect. The prefab needs a first child holding an Animator, a "lastFire"
                // child and a "weapon1" child with at least one child of its own; Find returns
                // null otherwise and the calls below throw.
                GameObject shockUnit = (GameObject)(Instantiate(Resources.Load("Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold)));
                shockUnit.transform.SetParent(hitPoint, false);
                shockUnit.transform.localScale = new Vector3(-1f, 1f, 1f);
                // Hands the enemy troop to the spawned unit through IFightUnit.SetTroop before any
                // of its other methods are used.
                shockUnit.GetComponent<IFightUnit>().SetTroop(enemy);
                float shockUnitX = Random.Range(-1.0f, -0.8f);
                float shockUnitY = 0.16f;
                shockUnit.transform.localPosition = new Vector3(-10f, shockUnitY, -0.01f);
                shockUnit.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                // Collects every Animator under the spawned unit's lastFire and plays
                // "lastFireBig" on each.
                Animator[] shockUnitAnims = shockUnit.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                foreach (Animator anim in shockUnitAnims)
                {
                    anim.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");

                shockUnit.transform.MoveToLocal(new Vector3(shockUnitX, shockUnitY, -0.01f), 0.8f, EasingEquations.Linear);

                yield return new WaitForSeconds(0.8f);

                //播放特效
                GameObject shock = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect"));
                // The ram effect is parented to the spawned unit's weapon child, so it follows the
                // unit for the rest of the sequence.
                shock.transform.SetParent(shockUnit.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                //播放音效
                SoundController.Instance.PlaySound("Effect/Fight/ram");

                yield return new WaitForSeconds(0.1f);

                // Heavy hits use HitEffectBig, which spawns blustS with a bigger sound than the
                // ordinary impact.
                StartCoroutine(HitEffectBig(hitPoint));//重击冲击效果

                commonAnim.Play("hit");

                yield return new WaitForSeconds(0.3f);

                if (!dead)
                    commonAnim.Play("normal");

                yield return new WaitForSeconds(0.1f);

                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // The retreat stops at x = -6, not back at the -10 start, and runs over 0.6 s, the
                // same delay given to SelfDestroy.
                shockUnit.transform.MoveToLocal(new Vector3(-6f, shockUnitY, -0.01f), 0.6f, EasingEquations.Linear);

                StartCoroutine(FightController.SelfDestroy(shockUnit, 0.6f));


                break;

            // Same flow as case 19, but with the drill effect, a 0.2 s wait before impact and a
            // stop in [-1.2, -1.0].
            case 20:    //钻地    

                GameObject drillUnit = (GameObject)(Instantiate(Resources.Load("Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold)));
                drillUnit.transform.SetParent(hitPoint, false);
                drillUnit.transform.localScale = new Vector3(-1f, 1f, 1f);
                drillUnit.GetComponent<IFightUnit>().SetTroop(enemy);
                // It stops 0.2 units further back than the ram unit, whose range is [-1.0, -0.8].
                float drillUnitX = Random.Range(-1.2f, -1.0f);
                float drillUnitY = 0.16f;
                drillUnit.transform.localPosition = new Vector3(-10f, drillUnitY, -0.01f);
                drillUnit.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                Animator[] drillUnitAnims = drillUnit.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                foreach (Animator anim in drillUnitAnims)
                {
                    anim.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");

                drillUnit.transform.MoveToLocal(new Vector3(drillUnitX, drillUnitY, -0.01f), 0.8f, EasingEquations.Linear);

                yield return new WaitForSeconds(0.8f);

                GameObject drill = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect"));
                drill.transform.SetParent(drillUnit.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                //播放音效
                SoundController.Instance.PlaySound("Effect/Fight/ram");

                // The drill runs 0.2 s before the impact, twice case 19's 0.1 s.
                yield return new WaitForSeconds(0.2f);

                StartCoroutine(HitEffectBig(hitPoint));//重击冲击效果

                commonAnim.Play("hit");

                yield return new WaitForSeconds(0.3f);

                if (!dead)
                    commonAnim.Play("normal");

                yield return new WaitForSeconds(0.1f);

                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillUnit.transform.MoveToLocal(new Vector3(-6f, drillUnitY, -0.01f), 0.6f, EasingEquations.Linear);

                StartCoroutine(FightController.SelfDestroy(drillUnit, 0.6f));


                break;


        }

        // The death block runs after the weapon sequence has finished its awaited steps, so the
        // explosion follows the last impact.
        if (dead)
        {
            //爆炸效果
            GameObject blustL = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustL"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blustL.transform.SetParent(hitPoint, false);
            blustL.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
            blustL.transform.GetChild(0).GetComponent<Animator>().Play("blust");

            // Replaces whatever pose the weapon case left, whether "hit" or "normal".
            commonAnim.Play("dead");

            // Turns on the damage animators that Awake disabled and plays "hurt" on each.
            for (int i = 0; i < breakPart.Length; i++)
            {
                breakPart[i].enabled = true;
                breakPart[i].Play("hurt");
            }

            StartCoroutine(DeadEffect());
            StartCoroutine(DeadBlust());

            // Disabling the lastFire animators freezes them in place; their objects stay active.
            for (int i = 0; i < lastFire.Length; i++)
            {
                lastFire[i].enabled = false;
            }
            // Deactivation comes 1.5 s later. DeadEffect's fifth burst comes at 1.25 s and
            // DeadBlust's third at 1.2 s, so both finish before the GameObject, and with it their
            // coroutines, is switched off.
            StartCoroutine(ActiveFalse());
        }
    }

    /// <summary>
    /// 关闭gameobject
    /// </summary>
    /// <returns></returns>
    private IEnumerator ActiveFalse()
    {
        // The wait lets the death animation and explosion coroutines play before the unit
        // disappears.
        yield return new WaitForSeconds(1.5f);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Must be called before Move, Stand or Attack. It also recolours the body through its
    /// SwapColor component with the raw troop Faction, which is not clamped as in EnemyHit.
    /// </summary>
    public void SetTroop(Troop t)
    {
        troop = t;

        //船体
        body.GetComponent<SwapColor>().Show(troop.Faction);
    }


    /// <summary>
    /// Returns a constant 1 whatever troop is set.
    /// </summary>
    public int SoldierNum() { return 1; }

    /// <summary>
    /// 子弹冲击效果
    /// </summary>
    /// <param name="hitPoint"></param>
    /// <returns></returns>
    private IEnumerator HitEffect(Transform hitPoint)
    {
        // The burst is placed under the given hit point. Callers that start this with
        // StartCoroutine without yielding on it do not wait for it.
        GameObject hit = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect"));
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        hit.transform.SetParent(hitPoint, false);
        hit.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
        // A random offset of up to ±0.1 on each axis keeps repeated bursts on the same point from
        // overlapping exactly.
        float hitX = Random.Range(-0.1f, 0.1f);
        float hitY = Random.Range(-0.1f, 0.1f);
        hit.transform.localPosition = new Vector3(hitX, hitY, 0f);
        hit.transform.GetChild(0).GetComponent<Animator>().Play("hit");

        // Yielding on the SelfDestroy coroutine means this coroutine ends only when that one does.
        yield return StartCoroutine(FightController.SelfDestroy(hit, 0.7f));
    }

    /// <summary>
    /// 重击冲击效果
    /// </summary>
    /// <param name="hitPoint"></param>
    /// <returns></returns>
    private IEnumerator HitEffectBig(Transform hitPoint)
    {
        // Same placement and offset as HitEffect, but with the blustS prefab, the "blust" clip and
        // the big explosion sound.
        GameObject hit = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        hit.transform.SetParent(hitPoint, false);
        hit.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
        float hitX = Random.Range(-0.1f, 0.1f);
        float hitY = Random.Range(-0.1f, 0.1f);
        hit.transform.localPosition = new Vector3(hitX, hitY, 0f);
        hit.transform.GetChild(0).GetComponent<Animator>().Play("blust");

        // Uses the same 0.7 s SelfDestroy delay as HitEffect.
        yield return StartCoroutine(FightController.SelfDestroy(hit, 0.7f));
    }

    /// <summary>
    /// 死亡爆炸特效
    /// </summary>
    /// <returns></returns>
    private IEnumerator DeadEffect()
    {
        // Five small bursts, one every 0.25 s, at 0.25, 0.5, 0.75, 1.0 and 1.25 s after the fatal
        // hit.
        for (int i = 0; i < 5; i++)
        {
            {
                yield return new WaitForSeconds(0.25f);

                // Each burst draws a new random hit point, so several can land on the same point.
                StartCoroutine(HitEffect(hitPoints[Random.Range(0, hitPoints.Length)]));//子弹冲击效果
            }

        }
    }

    /// <summary>
    /// 死亡爆炸效果
    /// </summary>
    /// <returns></returns>
    private IEnumerator DeadBlust()
    {
        // Three big bursts, one every 0.4 s, at 0.4, 0.8 and 1.2 s. They run alongside
        // DeadEffect's small ones.
        for (int j = 0; j < 3; j++)//执行3次
        {
            {
                yield return new WaitForSeconds(0.4f);
                // The same point can be drawn more than once across the three rounds.
                Transform hitPoint = hitPoints[Random.Range(0, hitPoints.Length)];
                GameObject blust = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
                SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
                blust.transform.SetParent(hitPoint, false);
                blust.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
                float blustX = Random.Range(-0.1f, 0.1f);
                float blustY = Random.Range(-0.1f, 0.1f);
                blust.transform.localPosition = new Vector3(blustX, blustY, 0f);
                blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");

                // Unlike HitEffect, this loop does not wait for SelfDestroy, so the next round's
                // 0.4 s wait starts at once.
                StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
            }
        }
    }
}
